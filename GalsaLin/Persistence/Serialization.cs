/*
 * Writes objects of type T to XML files and reads them back. Every exception is caught and logged
 * as an error instead of being thrown, so callers learn of a failure only from the log or, when
 * reading, from the default(T) result.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GalsaLin.Logging;

namespace GalsaLin.Persistence
{
    /// <summary>
    /// Writes objects to and reads them from XML files
    /// </summary>
    public static class Serialization
    {
        public static void SerializeObject<T>(T item, string fileName, Log log)
        {
            try
            {
                // StreamWriter replaces an existing file.
                using (StreamWriter writer = new StreamWriter(fileName))
                    new XmlSerializer(typeof(T)).Serialize(writer, item);
            }
            catch (Exception e)
            {
                // GetBaseException gives the innermost message, since the XmlSerializer wraps its
                // errors in an InvalidOperationException.
                log.Add($"Unable to write file [{fileName}]: {e.GetBaseException().Message}", EnumLogLevel.Error);
            }
        }

        public static T DeserializeObject<T>(string fileName, Log log)
        {
            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            catch (Exception e)
            {
                log.Add($"Unable to read file [{fileName}]: {e.GetBaseException().Message}", EnumLogLevel.Error);
                // For reference types this is null, which callers have to check.
                return default(T);
            }
        }
    }
}
