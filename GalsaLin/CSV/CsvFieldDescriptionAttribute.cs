using System;

namespace GalsaLin.CSV
{
    /// <summary>
    /// Maps a property of a <see cref="CsvItem"/> to the field at a position of a csv line
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvFieldDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Zero-based index into the decoded fields of a line. It must be unique within a class.
        /// When writing, it only sets the column order.
        /// </summary>
        public int FieldPosition { get; private set; }
        public CsvFieldType FieldType { get; private set; }
        public int FieldLength { get; private set; }

        public CsvFieldDescriptionAttribute(int fieldPosition) : this(fieldPosition, CsvFieldType.Alphanumeric, 0) { }

        public CsvFieldDescriptionAttribute(int fieldPosition, CsvFieldType fieldType) : this(fieldPosition, fieldType, 0) { }

        public CsvFieldDescriptionAttribute(int fieldPosition, CsvFieldType fieldType, int fieldLength)
        {
            FieldPosition = fieldPosition;
            FieldType = fieldType;
            FieldLength = fieldLength;
        }
    }

    /// <summary>
    /// The column name written in the headline of a csv file
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvColumnNameAttribute : Attribute
    {
        public string ColumnName { get; private set; }

        /// <summary>
        /// Replaces the property name in the headline written by CsvParser. It has no effect on
        /// parsing.
        /// </summary>
        public CsvColumnNameAttribute(string columnName)
        {
            ColumnName = columnName;
        }
    }
}
