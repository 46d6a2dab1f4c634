using GalsaLin.Extensions;
using GalsaLin.Logging;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Reflection;

namespace GalsaLin.CSV
{
    /// <summary>
    /// The generic Parse overloads chain file, then StreamReader, then list of rows. Failures are
    /// logged and reported as null.
    /// </summary>
    public class CsvParser
    {
        /// <summary>
        /// Returns null for a missing file or any exception while reading or parsing. An empty list
        /// means a file with a headline only.
        /// </summary>
        public static List<T> Parse<T>(string filename, char[] seperator, bool firstLineIsHeadline, Encoding encoding, bool ignoreUndersize, Log log, string dateTimeFormat=null) where T : CsvItem
        {
            
            if (!File.Exists(filename))
            {                
                log.Add($"The file [{filename}] does not exist. Unable to parse anything.", EnumLogLevel.Error, CsvParserMessage.FileNotFound);
                return null;
            }

            // read the data, even if it's UNICODE containing
            try
            {
                // The reader is disposed even when parsing throws. Such exceptions are logged with
                // the ReadFile code.
                using (StreamReader streamReader = new StreamReader(filename, encoding))
                {
                    return Parse<T>(streamReader, seperator, firstLineIsHeadline, ignoreUndersize, log, dateTimeFormat); 
                }
            }
            catch (Exception e)
            {
                log.Add($"CsvParser was unable to open file [{filename}]: {e.GetBaseException().Message}", EnumLogLevel.Error, CsvParserMessage.ReadFile);
                return null;
            }
        }

        public static List<T> Parse<T>(StreamReader stream, char[] seperator, bool firstLineIsHeadline, bool ignoreUndersize, Log log, string dateTimeFormat = null) where T : CsvItem
        {

            // A null reader is reported under the FileNotFound code.
            if (stream == null)
            {
                log.Add($"Stream was empty", EnumLogLevel.Error, CsvParserMessage.FileNotFound);
                return null;
            }

            List<string> rows = new List<string>();

            // it doesn't matter if filename contains unicode. We read reaw data anyway
            // we just need to take in account the corret encoding in order to get 
            // the next methode decode and parse the data correctly
            // stream.ReadLine returns a default oriented string

            string row;
            while ((row = stream.ReadLine()) != null) rows.Add(row);
            return Parse<T>(rows, seperator, firstLineIsHeadline, ignoreUndersize, log, dateTimeFormat);
        }

        public static List<T> Parse<T>(List<string> rows, char[] seperator, bool firstLineIsHeadline, bool ignoreUndersize, Log log, string dateTimeFormat = null) where T : CsvItem
        {
            // Null or no rows returns null without a log entry.
            if (rows == null || rows.Count == 0) return null; 

            List<T> result = new List<T>();

            // check the Attributes in the given Generic-Type T to determine, which
            // position  in the  csv file data line have to be mapped to
            // and which type (logically) they have to be converted to 
            List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> csvDataDescription = GetCsvFieldDescription<T>(log);

            // The reason for a null description has already been logged.
            if (csvDataDescription == null) return null;
            int lineCnt = 0;
            foreach (var row in rows)
            {
                lineCnt++;
                if (lineCnt == 1 && firstLineIsHeadline)
                {
                    // just ignorce that
                }
                else
                {
                    // create a new type and read
                    var csvItem = (T)Activator.CreateInstance(typeof(T));
                    if (csvItem != null)
                    {
                        // Invalid items are still added to the result. Callers must check Valid to
                        // filter them.
                        csvItem.ParseLine(row, lineCnt, seperator, ignoreUndersize, csvDataDescription, log, dateTimeFormat);

                        // line parsing done. Take the error found (if any) for the line and add them to the parent logger
                        result.Add(csvItem);
                    }
                    else
                    {
                        log.Add($"Unable to create an instance of class [{typeof(T).Name}] when parsing line [{lineCnt.ToString()}].", EnumLogLevel.Error, CsvParserMessage.Internal);
                        return null;
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// This does not map anten csv-file to any particular forman class but a char-array
        /// </summary>
        /// <param name="stream">A streamreader that represents the data source</param>
        /// <param name="seperator">The delimiter itself, like "," or ";" or... you name it</param>
        /// <param name="ignoreFirstLine">Should be set to TRUE in order to ignore the headline if any</param>
        /// <returns>A list of stringarrays containing the splitted data</returns>
        public static List<String[]> Parse(StreamReader stream, char[] seperator, bool ignoreFirstLine)
        {

            if (stream == null) throw new ArgumentNullException("stream");
            if (seperator == null) throw new ArgumentNullException("seperator");

            List<string[]> result = new List<string[]>();

            // Lines are cut with string.Split, so quotes are not honoured: "a,b" gives two fields
            // with the quotes kept. A trailing separator yields an empty last field.
            if (ignoreFirstLine) stream.ReadLine();

            while (!stream.EndOfStream) result.Add(stream.ReadLine().Split(seperator));

            return result;
        }

        public static List<String[]> Parse(List<string> rows, char[] seperator, bool ignoreFirstLine)
        {
            if (rows == null) throw new ArgumentNullException("rows");
            if (seperator == null) throw new ArgumentNullException("seperator");

            List<string[]> result = new List<string[]>();

            // Starting at 1 drops the headline.
            for (int i = ignoreFirstLine ? 1 : 0;  i < rows.Count; i++) result.Add(rows[i].Split(seperator));
            return result;
        }

        public static void Write<T>(IEnumerable<T> data, string fileName, string seperator, bool hasHeadline,  Encoding encoding, Log log) where T : CsvItem
        {
            try
            {
                // The whole file is built in memory first. If that fails, the target file is
                // neither created nor truncated.
                var memoryStream = CreateCsv<T>(data, seperator, hasHeadline, encoding, log);

                if (memoryStream != null)
                {
                    // Writing left the position at the end; without rewinding, ReadToEnd would
                    // return an empty string.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    StreamReader sr = new StreamReader(memoryStream, encoding);
                    string myStr = sr.ReadToEnd();

                    // Overwrites any existing file.
                    using (StreamWriter file = new StreamWriter(fileName, false, encoding))
                    {
                        file.Write(myStr);
                    }
                }
                
            }
            catch (Exception e)
            {
                log.Add($"Error writing csv-file [{fileName}]: {e.GetBaseException().Message}", EnumLogLevel.Error, CsvParserMessage.Write);
            }
        }
        
        public static MemoryStream CreateCsv<T>(IEnumerable<T> data, string seperator, bool hasHeadline, Encoding encoding, Log log) where T : CsvItem
        {

            List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> csvDataDescription = GetCsvFieldDescription<T>(log);

            if (csvDataDescription == null) return null;
            try
            {
                // Returned positioned at its end, so readers must seek to the start first.
                MemoryStream result = new MemoryStream();

                if (hasHeadline)
                {
                    var line = CreateHeadline(csvDataDescription, seperator, log);
                    // Environment.NewLine makes line endings platform dependent, "\r\n" on
                    // Windows.
                    var lineBytes = encoding.GetBytes(line + Environment.NewLine);
                    result.Write(lineBytes, 0, lineBytes.Length);
                }


                foreach (T line in data)
                {
                    var lineBytes = encoding.GetBytes(GetCsvLine<T>(line, seperator, csvDataDescription) + Environment.NewLine);
                    result.Write(lineBytes, 0, lineBytes.Length);
                }
                return result;
            }
            catch (Exception e)
            {
                log.Add($"Error creating csv-stream: {e.GetBaseException().Message}", EnumLogLevel.Error, CsvParserMessage.Write);
            }

            return null;
        }

        public static void Append<T>(IEnumerable<T> data, string fileName, string seperator, bool hasHeadline,  System.Text.Encoding encoding, Log log) where T : CsvItem
        {
            List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> csvDataDescription = GetCsvFieldDescription<T>(log);

            if (csvDataDescription == null) return;

            // Checked before the writer is created, because opening in append mode creates the
            // file. This keeps a headline out of the middle of an existing file.
            bool fileExists = File.Exists(fileName);

            try
            {
                using (StreamWriter writer = new StreamWriter(fileName, true, encoding))
                {
                    // Non-short-circuit &, which gives the same result as && for two bools.
                    if (!fileExists & hasHeadline)
                    {
                        var line = CreateHeadline(csvDataDescription, seperator, log);
                        writer.WriteLine(line);
                    }

                    // Same field format as GetCsvLine, but the line ending comes from the writer's
                    // NewLine.
                    foreach (T line in data) WriteCsvLine<T>(writer, line, seperator, csvDataDescription, log);
                }
            }
            catch (Exception e)
            {
                log.Add($"Error writing csv-file [{fileName}]: {e.GetBaseException().Message}", EnumLogLevel.Error, CsvParserMessage.Write);
            }
        }

        #region Private methods

        /// <summary>
        /// Creates the headline line for the csv file. Called by Write routines 
        /// before they write the actual data
        /// </summary>
        /// <param name="csvDataDescription">What does the main class look like</param>
        /// <param name="seperator">How are the fields seperated in the csv file</param>
        /// <param name="log">Log</param>
        /// <returns></returns>
        private static string CreateHeadline(List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> csvDataDescription, string seperator, Log log)
        {
            // Columns follow ascending FieldPosition, and gaps are not filled. Positions 0, 2 and
            // 5 give three adjacent columns.
            string result = string.Empty;

            foreach (var csvItem in csvDataDescription)
            {
                // the property name as it is in the main class
                CsvColumnNameAttribute csvColumnNameAttribute = csvItem.Value.GetCustomAttribute<CsvColumnNameAttribute>();
                
                if (csvColumnNameAttribute != null) result += csvColumnNameAttribute.ColumnName + seperator;
                else result += csvItem.Value.Name + seperator;
            }
            
            // Every name was appended with a trailing separator, so one separator length is passed
            // to Shorten for the last one.
            return result.Shorten(seperator.Length);
        }

        private static void WriteCsvLine<T>(StreamWriter writer, T element, string seperator, List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> attributes, Log log) where T : CsvItem
        {
            string resultLine = string.Empty;

            foreach(var pair in attributes)
            {
                // A null value is written as an empty field. ToString uses the current culture,
                // matching the current-culture parsing in CsvItem.
                resultLine += ToCsvString(pair.Value.GetValue(element)?.ToString() ?? "", seperator) + seperator;
            }
            resultLine = resultLine.Shorten(seperator.Length);
            writer.WriteLine(resultLine);
        }

        private static string GetCsvLine<T>(T element, string seperator, List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> attributes) where T : CsvItem
        {
            var resultLine = string.Empty;

            foreach (var pair in attributes)
            {
                resultLine += ToCsvString(pair.Value.GetValue(element)?.ToString() ?? "", seperator) + seperator;
            }
            resultLine = resultLine.Shorten(seperator.Length);
            return resultLine;
        }

        /// <summary>
        /// Takes a string and creates the corresponding cv encoded form
        /// </summary>
        /// <param name="item">Item to be escaped</param>
        /// <param name="seperator">The chars being used for delimiter. Remember, a string may contain
        /// the seperator char without violating the csv definition</param>
        /// <returns>The item now escaped for use in a csv file. An empty field is representzed as "" in csv files</returns>
        private static string ToCsvString(string item, string seperator)
        {
            
            // double every double quote contained in item, if any
            if (item.Contains("\""))
            {
                // Doubling comes first. The result still contains a quote, so the check below
                // always encloses it: he said "hi" becomes "he said ""hi""".
                item = item.Replace("\"", "\"\"");
            }

            // does item need to be enclosed with double quotes
            if (item.Contains(seperator) || item.Contains('"') || item.Contains('\r') || item.Contains('\n'))
            {
                // if so then surround item with double quotes
                item = string.Format("\"{0}\"", item);
            }

            // An empty item stays empty, not "". An item like a,b is returned as "a,b".
            return item;
        }

        private static List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> GetCsvFieldDescription<T>(Log log) where T : CsvItem
        {
            // check the Attributes in the given Generic-Type T to determine, which
            // position  in the  csv file data line have to be mapped to
            // and which type (logically) they have to be converted to 
            Dictionary<CsvFieldDescriptionAttribute, PropertyInfo> csvDataDescription = new Dictionary<CsvFieldDescriptionAttribute, PropertyInfo>();
            // Only public properties are examined. CsvItem's own properties carry no field
            // attribute and are skipped.
            foreach (PropertyInfo info in typeof(T).GetProperties())
            {
                CsvFieldDescriptionAttribute csvFieldDescriptionAttribute = (CsvFieldDescriptionAttribute)
                    Attribute.GetCustomAttribute(info, typeof(CsvFieldDescriptionAttribute));

                if (csvFieldDescriptionAttribute != null) csvDataDescription.Add(csvFieldDescriptionAttribute, info);
            }

            // sort the description according to the field positions
            List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> csvDataDescriptionSorted = new List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>>();
            // Parsing and writing both depend on this ascending order.
            foreach (var item in csvDataDescription.OrderBy(x => x.Key.FieldPosition)) csvDataDescriptionSorted.Add(item);

            if (csvDataDescriptionSorted.Count == 0)
            {
                log.Add($"There are no properties marked with the [CsvDataDescription] attribute in class [{typeof(T).Name}]", EnumLogLevel.Error, CsvParserMessage.Internal);
                return null;
            }

            // check for duplicted field indexes. It's just a matter of the index not being unique
            int lastIndex = -1;
            // After sorting, equal positions are neighbours, so comparing each with its
            // predecessor finds every duplicate.
            foreach (var item in csvDataDescriptionSorted)
            {
                if (item.Key.FieldPosition == lastIndex)
                {
                    log.Add($"There are more than one properties configured for position [{lastIndex.ToString()}] in the [CsvDataDescription] attribute in class [{typeof(T).Name}]", EnumLogLevel.Error, CsvParserMessage.Internal);
                    return null;
                }
                lastIndex = item.Key.FieldPosition;
            }

            return csvDataDescriptionSorted;
        }



        #endregion

    }
}
