/*
 * Maps an enum value to readable text, trying DisplayAttribute's text first, then a
 * DescriptionAttribute's description, then the member name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace GalsaLin.Attributes
{
    public class DisplayAttribute : System.Attribute
    {
        public string Text { get; private set; }

        public DisplayAttribute(string text)
        {
            this.Text = text;
        }

        public static string GetDisplay(Enum enumValue)
        {
            if (enumValue == null) return "[null]";

            // For an undefined value such as (EnumLogLevel)99, GetField finds no member, so both
            // checks fall through to ToString.
            if (enumValue.GetType().GetField(enumValue.ToString())?.GetCustomAttribute(typeof(DisplayAttribute)) is DisplayAttribute attribute) return attribute.Text;
            if (enumValue.GetType().GetField(enumValue.ToString())?.GetCustomAttribute(typeof(DescriptionAttribute)) is DescriptionAttribute descrAttribute) return descrAttribute.Description;

            return enumValue.ToString();
        }
    }
}
