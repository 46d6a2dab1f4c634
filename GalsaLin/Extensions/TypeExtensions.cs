using System;
using GalsaLin.Attributes;

namespace GalsaLin.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Same result as GetDisplay; both read the DisplayAttribute of the value.
        /// </summary>
        public static string Description(this Enum value)
        {
            return DisplayAttribute.GetDisplay(value);
        }

        public static string GetDisplay(this Enum value)
        {
            return DisplayAttribute.GetDisplay(value);
        }

        /// <summary>
        /// Primitive types, enums, strings, decimals, dates and their nullable forms
        /// </summary>
        public static bool IsSimpleType(this Type type)
        {
            // A nullable type is judged by its underlying type, so int? counts like int.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        /// <summary>
        /// True when the type derives from the given open generic type, e.g. typeof(List&lt;&gt;)
        /// </summary>
        public static bool IsSubClassOfGeneric(this Type type, Type genericType)
        {
            // The walk starts at the base type and skips interfaces. So List<int> checked against
            // List<> gives false. genericType must be the open definition.
            for (Type current = type?.BaseType; current != null; current = current.BaseType)
                if (current.IsGenericType && current.GetGenericTypeDefinition() == genericType) return true;
            return false;
        }
    }
}
