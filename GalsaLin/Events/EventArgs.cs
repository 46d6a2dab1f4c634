namespace GalsaLin.Events
{
    /// <summary>
    /// Event arguments carrying one value of any type
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// Set once in the constructor; subscribers can read it but not replace it.
        /// </summary>
        public T theArgument { get; private set; }

        public EventArgs(T theArgument)
        {
            this.theArgument = theArgument;
        }
    }
}
