/*
 * Declares attribute types that attach RDF metadata to code. Most take one constructor string: a
 * property name, reverse property, individual, enum value or language tag. RdfClassAttribute
 * instead parses its string into a Uri. The conditional attributes hold resolver delegates. Three
 * marker attributes carry no data, so only their presence counts. Nothing here reads the
 * attributes; each one only stores what it is given.
 */
using System;

namespace DevFsSparql.RdfCreation
{
    /// <summary>
    /// Limits this attribute to one per class; the other attributes here declare no AttributeUsage,
    /// so they take the defaults.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RdfClassAttribute : Attribute
    {
        public RdfClassAttribute(string className)
        {
            // Parsing here means a relative or malformed string throws UriFormatException, and
            // null throws ArgumentNullException, when the attribute is instantiated via
            // reflection.
            ClassName = new Uri(className);
        }
        public Uri ClassName { get; private set; }
    }

    public class RdfPropertyAttribute : Attribute
    {
        public RdfPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
        public string PropertyName { get; private set; }
    }

    public class RdfReversePropertyAttribute : Attribute
    {
        public RdfReversePropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
        public string PropertyName { get; private set; }
    }

    public class RdfIndividualAttribute : Attribute
    {
        public RdfIndividualAttribute(string individualName)
        {
            IndividualName = individualName;
        }
        public string IndividualName { get; private set; }
    }

    public class RdfIndividualEnumValueAttribute : Attribute
    {
        public RdfIndividualEnumValueAttribute(string individualValue)
        {
            IndividualValue = individualValue;
        }
        public string IndividualValue { get; private set; }
    }

    public class RdfLanguageTagAttribute : Attribute
    {
        public RdfLanguageTagAttribute(string languageTag)
        {
            LanguageTag = languageTag;
        }
        public string LanguageTag { get; private set; }
    }

    public class RdfConditionalClassAttribute : Attribute
    {
        /// <summary>
        /// Has no constructor argument, so it stays null until code assigns a function from object
        /// to Uri.
        /// </summary>
        public Func<object, Uri> ConditionalClassResolverMethod { get; set; }
    }

    public class RdfConditionalPropertyAttribute : Attribute
    {
        public Func<object, string> ConditionalPropertyResolverMethod { get; set; }
    }

    public class RdfConditionalIndividualAttribute : Attribute
    {
        public Func<object, object> ConditionalIndividualResolverMethod { get; set; }
    }

    /// <summary>
    /// Carries no data; only its presence on a target matters.
    /// </summary>
    public class RdfUriAttribute : Attribute
    {
    }

    public class RdfUnrecognizedEntriesAttribute : Attribute
    {
    }

    public class RdfLanguagePropertyAttribute : Attribute
    {
    }
}
