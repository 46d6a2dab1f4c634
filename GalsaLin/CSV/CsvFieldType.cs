/*
 * Lists the logical types the CSV reader converts fields into, and the codes attached to parser
 * log entries. Each code's Description holds the readable text for that code.
 */
using GalsaLin.Attributes;
using System;

namespace GalsaLin.CSV
{
    public enum CsvFieldType
    {
        Alphanumeric,
        Integer,
        Double,
        DateTime,
        Enum,

        // the other names the callers use for the types above
        String = Alphanumeric,
        /// <summary>
        /// Each alias has the same numeric value as its target, so a switch can list only one of
        /// them. Enum.ToString may print any name that shares the value.
        /// </summary>
        ParsableString = Alphanumeric,
        Int = Integer,
        ParsableInt = Integer,
        Number = Double
    }

    public enum CsvParserMessage
    {
        [System.ComponentModel.Description("The expected number of fields doesn't match the number of fields in the line")]
        FieldCountError,

        [System.ComponentModel.Description("The configured position of the field doesn't exist in the line")]
        FieldPositionError,

        [System.ComponentModel.Description("The configured length of the field is smaller than the actual data in the line")]
        ConfiguredLengthSmaller,

        [System.ComponentModel.Description("An error occured when trying to write the data to the internal field")]
        SetValueException,

        [System.ComponentModel.Description("Unable to convert the data to the configured data format")]
        CantConvert,

        /// <summary>
        /// Also logged when CsvParser is given a null stream, not only when a file is missing.
        /// </summary>
        [System.ComponentModel.Description("The presented file to read was not found")]
        FileNotFound,

        [System.ComponentModel.Description("An unexpected internal error occured. Please get in touch with the author of the program and if possible provide him with the file that caused that behaviour")]
        Internal,

        [System.ComponentModel.Description("An unexpected error occured while trying to write the csv file.")]
        Write,

        /// <summary>
        /// Has no Description, so DisplayAttribute.GetDisplay returns the member name "ReadFile".
        /// </summary>
        ReadFile
    }
}
