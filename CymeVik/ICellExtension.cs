/*
 * Extension methods that read an NPOI cell as a string, int, double, DateTime or natural object.
 * Each branches on the cell type and, for formulas, on the cached result type, so formulas are
 * never evaluated here. The typed readers catch conversion errors, add a message with the raw
 * value and the cell position to the supplied Log, and return a fallback value. AsString never
 * logs, and AsObject returns null when reading fails.
 */
using System;
using GalsaLin.Logging;
using NPOI.SS.UserModel;

namespace CymeVik
{
    public static class ICellExtension
    {
        /// <summary>
        /// Blank, error and unknown cells, and formulas whose cached result is not a string, number
        /// or boolean, yield an empty string rather than null. Numbers format with the current
        /// culture, so 1.5 can read as "1,5".
        /// </summary>
        public static string AsString(this ICell cell)
        {
            switch (cell.CellType)
            {
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Numeric:
                    return cell.NumericCellValue.ToString();
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                case CellType.Formula:
                    switch (cell.CachedFormulaResultType)
                    {
                        case CellType.String:
                            return cell.StringCellValue;
                        case CellType.Numeric:
                            return cell.NumericCellValue.ToString();
                        case CellType.Boolean:
                            return cell.BooleanCellValue.ToString();
                    }
                    // Reached for cached error or blank results, which fall through to the empty
                    // string.
                    break;
            }

            return string.Empty;
        }

        public static int AsInt32(this ICell cell, Log log)
        {
            // Starts as a plain object so the catch can still print something if reading the cell
            // throws before a value is captured.
            object cellValue = new object();
            try
            {
                switch (cell.CellType)
                {
                    case CellType.Numeric:
                        cellValue = cell.NumericCellValue;
                        // Convert.ToInt32 rounds halves to even, so 2.5 gives 2 and 3.5 gives 4;
                        // values outside the Int32 range throw OverflowException and end in the
                        // catch.
                        return Convert.ToInt32(cell.NumericCellValue);
                    case CellType.String:
                        cellValue = cell.StringCellValue;
                        // Text must be a whole number: "12" gives 12, while "12.5" or "abc" throws
                        // FormatException and is logged.
                        return Convert.ToInt32(cell.StringCellValue);
                    case CellType.Boolean:
                        cellValue = cell.BooleanCellValue;
                        // true gives 1 and false gives 0.
                        return Convert.ToInt32(cell.BooleanCellValue);
                    case CellType.Formula:
                        switch (cell.CachedFormulaResultType)
                        {
                            case CellType.Numeric:
                                cellValue = cell.NumericCellValue;
                                return Convert.ToInt32(cell.NumericCellValue);
                            case CellType.String:
                                cellValue = cell.StringCellValue;
                                return Convert.ToInt32(cell.StringCellValue);
                            case CellType.Boolean:
                                cellValue = cell.BooleanCellValue;
                                return Convert.ToInt32(cell.BooleanCellValue);
                        }
                        // Cached error or blank results leave the switch and return 0 without a
                        // log entry, the same as blank and error cells.
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Add($"Can't interprete value '{cellValue.ToString()}' as Integer-Value in Cell[{cell.RowIndex.ToString()}|{cell.ColumnIndex.ToString()}]: {ex.Message}");
            }

            // A 0 result is ambiguous; only the log tells whether a conversion failed.
            return 0;
        }

        public static double AsDouble(this ICell cell, Log log)
        {
            object cellValue = new object();
            try
            {
                switch (cell.CellType)
                {
                    case CellType.Numeric:
                        cellValue = cell.NumericCellValue;
                        return Convert.ToDouble(cell.NumericCellValue);
                    case CellType.String:
                        cellValue = cell.StringCellValue;
                        // String parsing uses the current culture, so "1.5" and "1,5" can parse
                        // differently on different machines.
                        return Convert.ToDouble(cell.StringCellValue);
                    case CellType.Boolean:
                        cellValue = cell.BooleanCellValue;
                        return Convert.ToDouble(cell.BooleanCellValue);
                    case CellType.Formula:
                        switch (cell.CachedFormulaResultType)
                        {
                            case CellType.Numeric:
                                cellValue = cell.NumericCellValue;
                                return Convert.ToDouble(cell.NumericCellValue);
                            case CellType.String:
                                cellValue = cell.StringCellValue;
                                return Convert.ToDouble(cell.StringCellValue);
                            case CellType.Boolean:
                                cellValue = cell.BooleanCellValue;
                                return Convert.ToDouble(cell.BooleanCellValue);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Add($"Can't interprete value '{cellValue.ToString()}' as Double-Value in Cell[{cell.RowIndex.ToString()}|{cell.ColumnIndex.ToString()}]: {ex.Message}");
            }

            // NaN marks both a failed conversion and an unhandled cell type; only a failed
            // conversion adds a log entry.
            return double.NaN;
        }

        public static DateTime AsDateTime(this ICell cell, Log log)
        {
            object cellValue = new object();
            try
            {
                switch (cell.CellType)
                {
                    case CellType.Numeric:
                        // Numeric cells are read through NPOI's date conversion of the serial
                        // number, whatever the cell's display format.
                        cellValue = cell.DateCellValue;
                        return Convert.ToDateTime(cell.DateCellValue);
                    case CellType.String:
                        cellValue = cell.StringCellValue;
                        // Text is parsed with the current culture's date formats.
                        return Convert.ToDateTime(cell.StringCellValue);
                    case CellType.Boolean:
                        cellValue = cell.BooleanCellValue;
                        return Convert.ToDateTime(cell.BooleanCellValue);
                    case CellType.Formula:
                        switch (cell.CachedFormulaResultType)
                        {
                            case CellType.Numeric:
                                cellValue = cell.DateCellValue;
                                return Convert.ToDateTime(cell.DateCellValue);
                            case CellType.String:
                                cellValue = cell.StringCellValue;
                                return Convert.ToDateTime(cell.StringCellValue);
                            case CellType.Boolean:
                                cellValue = cell.BooleanCellValue;
                                return Convert.ToDateTime(cell.BooleanCellValue);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Add($"Can't interprete value '{cellValue.ToString()}' as Date-Time-Value in Cell[{cell.RowIndex.ToString()}|{cell.ColumnIndex.ToString()}]: {ex.Message}");
            }

            // DateTime.MinValue is the fallback for failures and for unhandled types such as blank
            // cells.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns the most natural .NET value: a double, DateTime, TimeSpan, string or bool. A
        /// null cell gives null without logging.
        /// </summary>
        public static object AsObject(this ICell cell, Log log)
        {
            if (cell == null) return null;
            try
            {
                switch (cell.CellType)
                {
                    case CellType.Unknown:
                        return "Unknown Celltype";
                    case CellType.Numeric:
                        // Date-formatted numbers are serial dates, and a magnitude below 1 has no
                        // day part, so only the time is returned. For example, 0.5 becomes a
                        // TimeSpan of 12 hours, while 45000.25 becomes a DateTime at 06:00.
                        if (DateUtil.IsCellDateFormatted(cell))
                        {
                            if (Math.Abs(cell.NumericCellValue) < 1)
                                return cell.DateCellValue.Value.TimeOfDay;
                            return cell.DateCellValue;
                        }
                        return cell.NumericCellValue;
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Formula:
                        switch (cell.CachedFormulaResultType)
                        {
                            case CellType.Unknown:
                                return "Unknown Celltype";
                            case CellType.Numeric:
                                // Applies the same date and time split as plain numeric cells to
                                // the cached formula result.
                                if (DateUtil.IsCellDateFormatted(cell))
                                {
                                    if (Math.Abs(cell.NumericCellValue) < 1)
                                        return cell.DateCellValue.Value.TimeOfDay;
                                    return cell.DateCellValue;
                                }
                                return cell.NumericCellValue;
                            case CellType.String:
                                return cell.StringCellValue;
                            case CellType.Blank:
                                return string.Empty;
                            case CellType.Boolean:
                                return cell.BooleanCellValue;
                            case CellType.Error:
                                // An error cell returns text carrying NPOI's error code rather
                                // than throwing, so callers still get a value for it.
                                return "Errorcode: " + cell.ErrorCellValue;
                            default:
                                // Unexpected types are logged and also returned as text, so they
                                // stay visible in the data.
                                log.Add($"Unknown CachedFormulaResultType [{cell.CachedFormulaResultType.ToString()}]");
                                return $"Unknown CachedFormulaResultType [{cell.CachedFormulaResultType.ToString()}]";
                        }
                    case CellType.Blank:
                        return string.Empty;
                    case CellType.Boolean:
                        return cell.BooleanCellValue;
                    case CellType.Error:
                        return "Errorcode: " + cell.ErrorCellValue;
                    default:
                        log.Add($"Unknown CellType [{cell.CellType.ToString()}]");
                        return $"Unknown CellType [{cell.CellType.ToString()}]";

                }
            }
            catch (Exception ex)
            {
                // GetBaseException reports the innermost cause; the method then returns null, the
                // same as for a null cell.
                log.Add($"Could not read cell [{cell.RowIndex},{cell.ColumnIndex}]: {ex.GetBaseException().Message}");
            }

            return null;
        }
    }
}
