using GalsaLin.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace GalsaLin.CSV
{
    /// <summary>
    /// The CSV Item is the base class from which all other 
    /// classes that are going to be parsed or will be written
    /// to the csv file
    /// </summary>
    public class CsvItem
    {

        #region Private Members

        private string _raw;

        private Log _parserLog;

        private bool _valid;

        private int _lineNumber;

        #endregion

        #region Public properties

        /// <summary>
        /// The raw data as they have been read from the file
        /// </summary>
        public string Raw
        {
            get { return _raw; }
        }

        /// <summary>
        /// Holds the data of the parsing activity for this particular line
        /// </summary>
        public Log ParserLog
        {
            get { return _parserLog; }
        }

        /// <summary>
        /// Is TRUE if the data this item holds is valid. 
        /// For instance, if it has been successfully parsed 
        /// </summary>
        public bool Valid
        {
            get { return _valid; }
        }

        /// <summary>
        /// The number of the line this item has been read from
        /// </summary>
        public int LineNumber
        {
            get { return _lineNumber; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Base constructor
        /// </summary>
        public CsvItem()
        {
        }

        /// <summary>
        /// This is the main parsing algorithm. It's a generic one, make sure, that the
        /// properties of the class that inherits this class are set up according to
        /// the needs of your csv file.
        /// </summary>
        /// <param name="currentLine">The line to be parsed. Passed on from the CSV-Parser class</param>
        /// <param name="lineNumber">The line's number in the file</param>
        /// <param name="seperator">The seperator chars used to split the line into fields</param>
        /// <param name="ignoreUndersize">
        /// If false there will be an error generated should the number
        /// of properties exceed the number of read data fields
        /// </param>
        /// <param name="csvDataDescription">Describes the properties and their positions within the CSV-File</param>
        /// <param name="log">The parent parser's log. Messages generated will be copied over into it</param>
        /// <param name="dateTimeFormat">Allows to describe the format according to which DateTime fields are parsed</param>
        public void ParseLine(string currentLine, int lineNumber, char[] seperator, bool ignoreUndersize, List<KeyValuePair<CsvFieldDescriptionAttribute, PropertyInfo>> csvDataDescription, Log log, string dateTimeFormat = null)
        {
            // A fresh log on every call, so parsing the same item again does not pile up old
            // messages. The entries reach the parent log only at the end.
            _parserLog = new Log();

            _raw = currentLine;
            // Starts true and is only ever cleared below. One failed field marks the whole line
            // invalid, but the remaining fields are still parsed and logged.
            _valid = true;
            _lineNumber = lineNumber;

            // Decoding errors are written straight to the parent log, not to ParserLog. A null or
            // empty line fails here with no message at all.
            if (!DecodeLine(currentLine, out string[] data, seperator, log))
            {
                _valid = false;
                return;
            }


            // check the readData
            // now try to convert the readData to the properties
            foreach (var propAndAttributeSet in csvDataDescription)
            {

                // Value is the PropertyInfo for the target class this csv-file needs to be parsed into
                // Key is the attribute the original class needs to be described with to tell where
                // in the csv file to find the desired data

                ParseProperty(propAndAttributeSet.Value, propAndAttributeSet.Key, data, ignoreUndersize, dateTimeFormat, log);
            }

            // Reached only when decoding succeeded. The parent gets this line's messages in
            // ascending field position.
            foreach (var item in ParserLog.Data) log.Data.Add(item);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fields are trimmed of spaces only, so "  42 " becomes "42" while tabs stay. A position
        /// beyond the field count is an error unless ignoreUndersize is set.
        /// </summary>
        private void ParseProperty(PropertyInfo property, CsvFieldDescriptionAttribute attribute, string[] fields, bool ignoreUndersize, string dateTimeFormat, Log log)
        {

            // with the property in the target class and the corresponding csv-filed description being found
            // we can try to convert the items in the csv line being passed as [fiels] in 
            // a particular line to their logically corresponsing type in the taget class

            if (attribute.FieldPosition >= fields.Length)
            {
                // With ignoreUndersize, missing trailing fields leave the property at its default
                // and the item stays valid.
                if (!ignoreUndersize)
                {
                    _parserLog.Add($"Unable to read data for property [{property.Name}]. It is configured to take data from field [{attribute.FieldPosition.ToString()}] but there are only [{fields.Length.ToString()}] fields in line number [{_lineNumber.ToString()}].", EnumLogLevel.Error, CsvParserMessage.FieldPositionError);
                    _valid = false;
                }

                return;
            }

            // link the desired filed value from the fields
            string rawField = fields[attribute.FieldPosition].Trim(" ".ToCharArray());

            // by delcaration we know the type of the value to read from attribute.Type: 
            switch (attribute.FieldType)
            {
                case CsvFieldType.Alphanumeric:
                    ParseAlphanumeric(property, rawField); 
                    break;
                case CsvFieldType.Integer:
                    ParseInteger(property, rawField);
                    break;
                case CsvFieldType.Double:
                    ParseDouble(property, rawField);
                    break;
                case CsvFieldType.DateTime:
                    ParseDateTime(property, rawField, dateTimeFormat);
                    break;

            }

            
        }

        /// <summary>
        /// DateTime conversion needs to reflect the problem of how to intrpret a string field sourced 
        /// from the csv-File. To do so we need to check if we have been given format definitions
        /// e.g. "YYYYMMDD" etc. If not the system is using internally defined formats, which are questionable.
        /// But the currently chosen approach is save in that it shouldnt throw errors unless it really
        /// really cant decide on any particular format
        /// </summary>
        /// <param name="property">The target property in the class the the parser is mapping the line data to</param>
        /// <param name="rawField">The raw field as read from the file</param>
        /// <param name="format">The date format description</param>
        private void ParseDateTime(PropertyInfo property, string rawField, string format)
        {
            // was the field found?
            if (string.IsNullOrWhiteSpace(rawField)) rawField = DateTime.MinValue.ToString(format);

            // if was found, try to parse the value into the property
            bool parsed = false;
            // A blank field was replaced above by DateTime.MinValue rendered in the same format.
            // It parses back to MinValue instead of failing.
            DateTime result;

            // A given format is matched exactly under the current culture. Without one, TryParse
            // accepts whatever the current culture recognises.
            if (!string.IsNullOrWhiteSpace(format))
            {
                if (DateTime.TryParseExact(rawField.Trim(),
                    format,
                    System.Globalization.CultureInfo.CurrentCulture,
                    System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result)) parsed = true;

            }
            else
            {
                if (DateTime.TryParse(rawField.Trim(), out result)) parsed = true;
            }

            if (parsed)
            {
                try
                {
                    // Throws if the property is not DateTime-assignable or has no usable setter.
                    // That is logged as SetValueException rather than CantConvert.
                    property.SetValue(this, result);
                }
                catch (Exception e)
                {
                    _parserLog.Add($"Error trying to set the DateTime data [{rawField}] for property [{property.Name}] in line number [{_lineNumber.ToString()}]: {e.Message}", EnumLogLevel.Error, CsvParserMessage.SetValueException);
                    _valid = false;
                }
            }
            else
            {
                _parserLog.Add($"Unable to convert value [{rawField}] to DateTime for property [{property.Name}] in line number [{_lineNumber.ToString()}].", EnumLogLevel.Error, CsvParserMessage.CantConvert);
                _valid = false;
            }
        }

        /// <summary>
        /// Sets a String for an alphanumeric field as parsed from the csv-file
        /// </summary>
        /// <param name="property">The target property in the class the the parser is mapping the line data to</param>
        /// <param name="rawField">The raw field as read from the file</param>
        private void ParseAlphanumeric(PropertyInfo property, string rawField)
        {

            try
            {
                // Blank input is not replaced here, so an empty field sets an empty string.
                property.SetValue(this, rawField);
            }
            catch (Exception e)
            {
                _parserLog.Add($"Error trying to set the alphanumeric data [{rawField}] for property [{property.Name}] in line number [{_lineNumber.ToString()}]: {e.Message}", EnumLogLevel.Error, CsvParserMessage.SetValueException);
                _valid = false;
            }
        }

        /// <summary>
        /// Sets an integer value 
        /// </summary>
        /// <param name="property">The target property in the class the the parser is mapping the line data to</param>
        /// <param name="rawField">The raw field as read from the file</param>
        private void ParseInteger(PropertyInfo property, string rawField)
        {
            // An empty integer field becomes 0 rather than an error.
            if (string.IsNullOrWhiteSpace(rawField)) rawField = "0";

            // Only int and long targets are handled. "3000000000" fails the int parse with
            // CantConvert but fits a long property.
            if (property.PropertyType == typeof(int))
            {
                // Integer style under the current culture: a sign and surrounding white space are
                // allowed, thousands separators are not, so "1,000" fails.
                if (int.TryParse(rawField, out int result))
                {
                    try
                    {
                        property.SetValue(this, result);
                    }
                    catch (Exception e)
                    {
                        _parserLog.Add($"Error trying to set the numeric data [{rawField}] for property [{property.Name}] in line number [{_lineNumber.ToString()}]: {e.Message}", EnumLogLevel.Error, CsvParserMessage.SetValueException);
                        _valid = false;
                    }
                }
                else
                {
                    _parserLog.Add($"Unable to convert value [{rawField}] to integer for property [{property.Name}] in line number [{_lineNumber.ToString()}].", EnumLogLevel.Error, CsvParserMessage.CantConvert);
                    _valid = false;
                }
            }
            else if (property.PropertyType == typeof(long))
            {
                if (long.TryParse(rawField, out long result))
                {
                    try
                    {
                        property.SetValue(this, result);
                    }
                    catch (Exception e)
                    {
                        _parserLog.Add($"Error trying to set the numeric data [{rawField}] for property [{property.Name}] in line number [{_lineNumber.ToString()}]: {e.Message}", EnumLogLevel.Error, CsvParserMessage.SetValueException);
                        _valid = false;
                    }
                }
                else
                {
                    _parserLog.Add($"Unable to convert value [{rawField}] to long integer for property [{property.Name}] in line number [{_lineNumber.ToString()}].", EnumLogLevel.Error, CsvParserMessage.CantConvert);
                    _valid = false;
                }
            }
            else
            {
                _parserLog.Add($"The property [{property.Name}] is of type [{property.PropertyType.ToString()}]. Not a recognized numeric value (only [int] and [long]).", EnumLogLevel.Error, CsvParserMessage.CantConvert);
                _valid = false;
            }
        }

        /// <summary>
        /// Sets a double value 
        /// </summary>
        /// <param name="property">The target property in the class the the parser is mapping the line data to</param>
        /// <param name="rawField">The raw field as read from the file</param>
        private void ParseDouble(PropertyInfo property, string rawField)
        {

            // An empty number field becomes 0 rather than an error.
            if (string.IsNullOrWhiteSpace(rawField)) rawField = "0";

            // NumberStyles.Number accepts the current culture's thousands and decimal separators
            // but no exponent. "1.234,5" is 1234.5 under de-DE, and "1e3" fails.
            if (double.TryParse(rawField,
                System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.CurrentCulture, out double result))
            {
                try
                {
                    property.SetValue(this, result);
                }
                catch (Exception e)
                {
                    _parserLog.Add($"Error trying to set the numeric data [{rawField}] for property [{property.Name}] in line number [{_lineNumber.ToString()}]: {e.Message}", EnumLogLevel.Error, CsvParserMessage.SetValueException);
                    _valid = false;
                }
            }
            else
            {
                _parserLog.Add($"Unable to convert value [{rawField}] to double for property [{property.Name}] in line number [{_lineNumber.ToString()}].", EnumLogLevel.Error, CsvParserMessage.CantConvert);
                _valid = false;
            }
        }



        /// <summary>
        /// State machine: 0 field start, 1 unquoted, 4 inside quotes, 3 after the first quote of a
        /// doubled pair, 5 after the closing quote. On success, index points past the consumed
        /// separator.
        /// </summary>
        private bool ReadField(string line, ref int index, out string field, char[] seperator, Log log)
        {

            field = null;
            if (index >= line.Length)
                return false;

            // Initial capacity only; the builder grows for longer fields.
            StringBuilder sb = new StringBuilder(512);
            int state = 0;
            while (true)
            {
                var currentChar = line[index];
                char? nextChar = index + 1 >= line.Length - 1 ? (char?)null : line[index + 1];

                // Advanced before the switch, so every return leaves index past the character just
                // read, including the separator.
                index++;

                switch (state)
                {
                    case 0:
                        // The opening quote is not kept in the field value.
                        if (currentChar == '"')
                        {
                            state = 4;
                            break;
                        }
                        // A separator at the very start yields an empty field "".
                        if (seperator.Contains(currentChar))
                        {
                            field = sb.ToString();
                            return true;
                        }

                        // state 1 happens to be a valid state for unquoted fields
                        state = 1;
                        sb.Append(currentChar);
                        break;
                    case 1:
                        // At this point we don't know for sure, if the fields contents will be surrounded with "" or not.
                        // But from current char on, we can no longer accept any double quotes

                        if (currentChar == '"') {// field contains double quote outside of quotes => spawn error
                            log.Add($"Error parsing csv-field [{line}]. Cannot contain \" in the middle of the field.");
                            return false;
                            }
                        if (seperator.Contains(currentChar))
                        {
                            field = sb.ToString();
                            return true;
                        }
                        sb.Append(currentChar);
                        break;
                    case 3: // Surrounded with "" => only allow double quotes. 
                            // Potential gaps are allowed
                        if (currentChar == '"') // scape char
                        {
                            // Only the second quote of the pair is kept, so "a""b" yields a"b.
                            state = 4;
                            sb.Append(currentChar);
                        }
                        else
                        {
                            log.Add($"Error parsing csv-field [{line}]. Cannot contain any other chars");
                            return false;
                        }
                        break;
                    case 4:
                        if (currentChar == '"') // Quotes found - has to be follows by either another quote or the seperator
                        {
                            if (nextChar != null && nextChar == '"')// Escaped, double quote
                                state = 3;
                            else
                                state = 5; // The quoted string is terminated. Only allow the seperator now.
                        }
                        else
                        {
                            sb.Append(currentChar);
                        }
                        break;


                    // Anything but a separator after the closing quote fails the line. For
                    // example, "ab"x fails.
                    case 5: // Allow seperator only 
                        if (seperator.Contains(currentChar))
                        {
                            field = sb.ToString();
                            return true;
                        }                        
                        
                        log.Add($"Error parsing csv-field [{line}]. Cannot contain any other chars");
                        return false;

                }

                // A line may end only in an unquoted field or after a closing quote. An
                // unterminated quoted field fails the whole line, and fields cannot span lines.
                if (index == line.Length)
                {
                    if (state == 1 || state == 5)
                    {
                        field = sb.ToString();
                        return true;
                    }

                    return false;
                }
            }
        }




        /// <summary>
        /// Returns false when any field fails. The tokens already read are then discarded.
        /// </summary>
        private bool DecodeLine(string line, out string[] fields, char[] seperator, Log log)
        {


            fields = null; 

            if (string.IsNullOrEmpty(line)) return false;

            int index = 0;
            List<string> tokens = new List<string>();

            // ReadField moves index one character at a time and stops exactly at the line's end,
            // so this loop cannot overshoot.
            while (index != line.Length)
            {
                if (ReadField(line, ref index, out string field, seperator, log))
                {
                    tokens.Add(field);
                }
                else
                {
                    return false;
                }
            }


            // add an empty token to the array if the line ended with the seperator
            // meaning there is exactly no data provided in that field
            // this was identified as a problem when decoding a 
            // broken file that ended with "TRAILER_REC,1520209642.KVP"
            // it should have ended with "TRAILER_REC,1520209642,00000.KVP"
            // but someone forgot the record count.
            if (seperator.Contains(line[line.Length - 1]))
            {
                // ReadField returns at the last separator, so "a,b," would give only two tokens
                // without this. With it, the tokens are "a", "b" and "".
                tokens.Add(string.Empty);
            }

            fields = tokens.ToArray();
            return true;
        }

        #endregion

    }
}
