/*
 * Abstract base for wrappers exposing a typed Value, a Valid flag and an optional FormatString.
 */
namespace BelnoLin
{
    public abstract class ValueWrapperBase<T>
    {
        public string FormatString { get; set; } = null;

        protected ValueWrapperBase()
        {
        }

        public abstract T Value { get; set; }

        public abstract bool Valid { get; }
    }
}
