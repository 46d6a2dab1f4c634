/*
 * Categories of log messages. Most members carry a Description attribute that holds human-readable
 * text explaining what went wrong or what is being reported.
 */
using System;
using System.ComponentModel;

namespace GemaStatementParser
{
    public enum LogMsgType
    {
        [Description("The source NA or EA file seems to not fit the expected format and therefor cannot be parsed")]
        SourceFileCheck = 0,
        [Description("The value found in the GEMA file was not expected. Maybe the format hast changed (again).")]
        UnkownValue = 1,
        [Description("The program failed to read external data.")]
        ReadData = 2,
        [Description("The program failed to write external data.")]
        WriteData = 3,
        [Description("The program encountered an error due to an unexpected state. This has to be fixed in the program.")]
        Internal = 4,
        [Description("The format of the input data is not supported by any of the converters.")]
        DataFormat = 5,
        [Description("Information about progression of the parser.")]
        Progress = 6,
        /// <summary>
        /// WrongInput, ConverterSelection and InputData have no Description and take the implicit
        /// values 7, 8 and 9, following Progress.
        /// </summary>
        WrongInput,
        ConverterSelection,
        InputData
    }
}
