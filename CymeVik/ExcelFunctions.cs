using GalsaLin.Logging;
using NPOI.HSSF;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CymeVik
{
    public static class ExcelFunctions
    {
        private const int MAX_COLUMNS_PRE_2007 = 256;

        private const int MAX_COLUMNS_POST_2007 = 16384;



        /// <summary>
        /// Gibt aus einem exceldokument die gesamte Tabelle zurück.
        /// </summary>
        /// <param name="fileName">Excelfile</param>
        /// <param name="sheetNumber">Tabelle, 0 => erste Tabelle</param>
        /// <returns>Excelzellen als Objektarray; einheitlich mit null gefüllt</returns>
        public static object[,] GetRawDataFromExcel(string fileName, int sheetNumber, Log log)
        {
            var sheet = GetSheetFromExcelFile(fileName, sheetNumber, true, log);
            if (sheet == null)
                return null;

            return GetRawDataFromExcelSheet(sheet, log);
        }




        /// <summary>
        /// Gibt aus einem exceldokument die gesamte Tabelle zurück.
        /// </summary>
        /// <param name="fileName">Excelfile</param>
        /// <param name="sheetName">Tabellenname</param>
        /// <returns>Excelzellen als Objektarray; einheitlich mit null gefüllt</returns>
        public static object[,] GetRawDataFromExcel(string fileName, string sheetName, Log log)
        {
            var sheet = GetSheetFromExcelFile(fileName, sheetName, true, log);
            if (sheet == null)
                return null;

            return GetRawDataFromExcelSheet(sheet, log);
        }



        /// <summary>
        /// Gibt aus einem Arbeitsblatt die gesamte Tabelle zurück
        /// </summary>
        /// <param name="sheet">Arbeitsblatt</param>
        /// <returns>Excelzellen als Objektarray; einheitlich mit null gefüllt</returns>
        public static object[,] GetRawDataFromExcelSheet(ISheet sheet, Log log, int maxRows = -1, int maxCols = -1)
        {
            // NPOI's LastCellNum is one past the last cell index, so it is already a count. The
            // result is -1 when the sheet has no rows, which is caught by the check below.
            var columnCount = GetColumnCount(sheet, log);
            // A limit of -1 means no limit. A limit of 0 makes the method return null.
            if (maxCols > -1)
                columnCount = Math.Min(columnCount, maxCols);

            // LastRowNum is zero-based, so one is added to get a count.
            var rowCount = sheet.LastRowNum + 1;
            if (maxRows > -1)
                rowCount = Math.Min(rowCount, maxRows);


            if (columnCount < 1 || rowCount < 1)
                return null;

            var dataArray = new object[rowCount, columnCount];
            for (var rowNumber = 0; rowNumber < rowCount; rowNumber++)
            {
                // Row indexes match array indexes one to one, so leading empty rows are kept. Only
                // trailing ones are trimmed.
                var row = sheet.GetRow(rowNumber);
                // Rows that NPOI does not store stay all null in the array.
                if (row == null)
                    continue;


                for (var columnNumber = 0; columnNumber < columnCount; columnNumber++)
                    dataArray[rowNumber, columnNumber] = row.GetCell(columnNumber).AsObject(log);
            }


            return TrimArray(dataArray);
        }




        /// <summary>
        /// Gibt aus einem exceldokument die gesamte Tabelle zurück.
        /// </summary>
        /// <param name="fileName">Excelfile</param>
        /// <returns>Tabellenname, Excelzellen als Objektarray; einheitlich mit null gefüllt, wenn lesefehler dann leer</returns>
        public static Dictionary<string, object[,]> GetAllRawData(string fileName, Log log)
        {
            var result = new Dictionary<string, object[,]>();
            var sheets = GetSheetsFromExcelFile(fileName, true, log);
            if (sheets != null)
            {
                //Alle sheets durchgehen
                foreach (var sheet in sheets)
                {
                    var sheetData = GetRawDataFromExcelSheet(sheet, log);

                    //Und dem ergebnisdictionary übergeben
                    result.Add(sheet.SheetName, sheetData);
                }
            }
            return result;
        }


        /// <summary>
        /// Leere Zeilen am Ende des Arbeitsblatts entfernen (genauer gesagt; alle Zeilen/Spalten die von den hinteren Enden bis zur letzten Zeile/Spalte leer sind werden entfernt...).
        /// </summary>
        /// <param name="sourceArray"></param>
        /// <returns></returns>
        private static object[,] TrimArray(object[,] sourceArray)
        {
            // The trimming works on a rectangle, not on single rows. Trailing columns are cut
            // first, then trailing rows. A cell counts as empty only if it is null or its text is
            // "". A cell holding only whitespace keeps its row and column. Example: a 3x4 array
            // whose only value is at [0,1] becomes 1x2.
            var lastRow = sourceArray.GetUpperBound(0);
            var lastColumn = sourceArray.GetUpperBound(1);
            var trimmedLastColumn = lastColumn;

            bool stillLooking = true;
            while (stillLooking)
            {
                for (int i = 0; i <= lastRow; i++)
                    if (sourceArray[i, trimmedLastColumn] != null && sourceArray[i, trimmedLastColumn].ToString() != string.Empty)
                    {
                        stillLooking = false;
                        break;
                    }
                if (stillLooking)
                {
                    trimmedLastColumn--;
                    // Every column is empty, so the whole sheet is empty and the caller gets null
                    // instead of a zero-size array.
                    if (trimmedLastColumn < 0)
                        return null;

                }
            }

            var trimmedLastRow = lastRow;
            stillLooking = true;
            while (stillLooking)
            {
                // This scans up to the untrimmed last column. The column loop already proved the
                // columns after trimmedLastColumn are empty, so scanning them changes nothing.
                for (int i = 0; i <= lastColumn; i++)
                    if (sourceArray[trimmedLastRow, i] != null && sourceArray[trimmedLastRow, i].ToString() != string.Empty)
                    {
                        stillLooking = false;
                        break;
                    }
                if (stillLooking)
                {
                    trimmedLastRow--;
                    if (trimmedLastRow < 0)
                        return null;

                }
            }

            // When nothing was trimmed, the same array instance is returned without a copy.
            if (trimmedLastColumn == lastColumn && trimmedLastRow == lastRow)
                return sourceArray;

            var temp = new object[trimmedLastRow + 1, trimmedLastColumn + 1];
            for (int i = 0; i <= trimmedLastRow; i++)
            {
                for (int j = 0; j <= trimmedLastColumn; j++)
                    temp[i, j] = sourceArray[i, j];
            }

            return temp;
        }



        /// <summary>
        /// Gibt aus einem exceldokument ein bestimmtes Arbeitsblatt zurück.
        /// </summary>
        /// <param name="fileName">Excelfile</param>
        /// <param name="sheetNumber">Tabelle, 0 => erste Tabelle</param>
        /// <returns>Sheetobjekt wenn okay; sonst null</returns>
        public static ISheet GetSheetFromExcelFile(string fileName, int sheetNumber, bool onlyRead, Log log)
        {
            var workbook = GetExcelWorkbook(fileName, onlyRead, log);
            if (workbook == null)
                return null;

            ISheet result;
            try
            {
                // An index outside the workbook's sheets lands in the catch below, so the method
                // returns null.
                result = workbook.GetSheetAt(sheetNumber);
            }
            catch (Exception ex)
            {
                // The sheet number is shown one-based in the log, while the parameter is
                // zero-based.
                log.Add("Error getting sheet [" + (sheetNumber + 1).ToString() + "] from file [" + fileName + "]: " + ex.GetBaseException().Message);
                return null;
            }

            return result;
        }



        /// <summary>
        /// Gibt aus einem exceldokument ein bestimmtes Arbeitsblatt zurück.
        /// </summary>
        /// <param name="fileName">Excelfile</param>
        /// <param name="sheetName">Tabellenname</param>
        /// <returns>Sheetobjekt wenn okay; sonst null</returns>
        public static ISheet GetSheetFromExcelFile(string fileName, string sheetName, bool onlyRead, Log log)
        {
            var workbook = GetExcelWorkbook(fileName, onlyRead, log);
            if (workbook == null)
                return null;

            ISheet result;
            try
            {
                // Callers must still check the result for null, even when no exception was logged.
                result = workbook.GetSheet(sheetName);
            }
            catch (Exception ex)
            {
                log.Add("Error getting sheet [" + sheetName + "] from file [" + fileName + "]: " + ex.GetBaseException().Message);
                return null;
            }

            return result;
        }


        /// <summary>
        /// Gibt aus einem exceldokument die Arbeitsmappe zurück, sprich kann nachher beliebige Zugriffe vornehmen.
        /// </summary>
        /// <param name="fileName">Excelfile</param>
        /// <returns>Excel-Workbook</returns>
        public static IWorkbook GetExcelWorkbook(string fileName, bool onlyRead, Log log)
        {
            IWorkbook workbook = null;
            if (!File.Exists(fileName))
            {
                log.Add("File [" + fileName + "] doesn't exist.", EnumLogLevel.Warning);
                return null;
            }


            try
            {
                // FileShare.ReadWrite lets the file be read while another program still has it
                // open for writing.
                using (FileStream file = new FileStream(fileName, FileMode.Open, onlyRead ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // The workbook is built while the stream is open. The stream is disposed as
                    // soon as this block ends.
                    workbook = WorkbookFactory.Create(file, onlyRead);
                }
            }
            catch (OldExcelFormatException)
            {
                log.Add("Das Excel-Format ist zu alt. Bitte öffnen Sie die Datei in einer aktuellen Excelversion und spreichern sie unter dem aktuellen Format (*.xlsx) ab.");
                return null;
            }
            catch (Exception ex)
            {
                log.Add("Error reading Excel-file [" + fileName + "]: " + ex.GetBaseException().Message);
                return null;
            }


            return workbook;
        }

        public static List<ISheet> GetSheetsFromExcelFile(string fileName, bool onlyRead, Log log)
        {
            // Any failure gives null, never a partial list. A workbook that opens without error
            // gives one entry per sheet.
            var result = new List<ISheet>();
            var workbook = GetExcelWorkbook(fileName, onlyRead, log);
            if (workbook == null)
                return null;

            try
            {
                for (int i = 0; i < workbook.NumberOfSheets; i++)
                    result.Add(workbook.GetSheetAt(i));
            }
            catch (Exception ex)
            {
                log.Add("Error getting sheets from Excel-file [" + fileName + "]: " + ex.GetBaseException().Message);
                return null;
            }

            return result;
        }


        /// <summary>
        /// Umrechenn der Spaltennummer in die entsprechenden alphabetischen Werte (also Namen der Spalten); 0 ist Name = A
        /// </summary>
        /// <param name="index">Spaltennummer</param>
        /// <returns>Alphabetischer Wert</returns>
        public static string GetColumnName(int index)
        {
            string value = string.Empty;

            do
            {
                //Aus der Nummer der Spalte wieder den aus Großbuchstaben bestehenden Code erstellen.
                value = Convert.ToChar('A' + index % 26).ToString() + value;
                // index / 26 is already integer division, so Math.Floor has no effect. The -1 is
                // what makes this bijective base 26, since no digit stands for zero. Example: 27
                // gives 'B', then 27/26-1 = 0 gives 'A', so the result is "AB". 26 gives "AA".
                index = (int)Math.Floor((double)(index / 26)) - 1;

            } while (index >= 0);


            return value;
        }

        /// <summary>
        /// Umrechnung der Spaltenangabe(Name) in die Spaltennummer (0 ist A).
        /// </summary>
        /// <param name="columnName">Spaltenbezeichnung</param>
        /// <returns>Spaltennummer</returns>
        public static int GetColumnNumber(string columnName)
        {
            columnName = columnName.ToUpperInvariant();
            int value = 0;

            for (int i = 0; i < columnName.Length; i++)
            {
                if (columnName[i] < 'A' || columnName[i] > 'Z')
                    return -1;

                value *= 26;

                // Letters count 1..26, not 0..25. Example: "AB" = 1*26 + 2 = 28, and the return
                // below makes it 27. An empty string gives -1, the same as an invalid character.
                value += (columnName[i] - 'A') + 1;
            }

            //Alphabetische Nummer ist +1... wieder runtersetzen (0, 0 ist zwar A0 aber Col ist 0)
            return value - 1;
        }


        /// <summary>
        /// Bei columnString wird die Spaltenangabe übergeben, z. B. AB oder ABZ und Try-Parse gemacht, 
        /// also Prüfung, ob die Excelspalten korrekt angegeben wurden (sofern im Bereich etc.)
        /// </summary>
        /// <param name="columnName">z. B. AB oder ABZ</param>
        /// <param name="post2007">Berücksichtigung ab 2007 (mehr als 256 Spalten) oder vor 2007</param>
        public static bool IsValidColumnString(this string columnName, bool post2007)
        {
            if (string.IsNullOrWhiteSpace(columnName))
                return false;

            int addr = GetColumnNumber(columnName);
            // Index 255 is "IV" and index 16383 is "XFD". A result of -1 from GetColumnNumber
            // fails both branches.
            if (!post2007 && (addr >= MAX_COLUMNS_PRE_2007 || addr < 0))//Alt sind spalten von A-IV zulässig (1 - 256)
                return false;
            else if (post2007 && (addr >= MAX_COLUMNS_POST_2007 || addr < 0))//Ab 2007 sind spalten von A - XFD zulässig
                return false;

            return true;
        }




        /// <summary>
        /// Ermittelt die Anzahl der Spalten. Dabei werden alle Zeilen durchgegangen
        /// und die größte Spaltenanzahl wird als Anzahl der Spalten zurückgegeben.
        /// </summary>
        /// <param name="sheet">Bestückte Tabellenklasse.</param>
        /// <returns>Anzahl der Spalten</returns>
        private static int GetColumnCount(ISheet sheet, Log log)
        {
            // The result is -1 when the sheet is null or has no rows, never 0.
            int result = -1;
            if (sheet != null)
            {
                IEnumerator rows = sheet.GetRowEnumerator();
                while (rows.MoveNext())
                {
                    int n = ((IRow)rows.Current).LastCellNum;
                    if (n > result)
                        result = n;
                }
            }
            return result;
        }



        /// <summary>
        /// Prüft ob die gesamte Zeile leer ist (wirklich leer, bzw. whitespaces).
        /// </summary>
        /// <param name="excelSheetData">richtig zugeschnitten; kommt von GetRawDataFromExcelSheet</param>
        /// <param name="row">Zu prüfende Zeile</param>
        public static bool IsWholeRowEmpty(this object[,] excelSheetData, int row)
        {
            // Here whitespace-only cells count as empty, unlike TrimArray. A row outside the array
            // bounds throws, because it is not range-checked.
            for (int i = 0; i < excelSheetData.GetLength(1); i++)
                if (excelSheetData[row, i] != null && !string.IsNullOrWhiteSpace(excelSheetData[row, i].ToString()))
                    return false;


            return true;
        }



        /// <summary>
        /// Gibt die gewünschte Zelle als string zurück. Zeilenumbrüche und Leerzeichen an den Enden werden entfernt.
        /// </summary>
        /// <param name="excelSheetData">Klasse mit Exceldaten</param>
        /// <param name="row">Gewünschte Zeile</param>
        /// <param name="column">Gewünschte Spalte</param>
        public static string GetStringFromCell(this object[,] excelSheetData, int row, int column)
        {
            // Indexes out of range give an empty string instead of an exception.
            if (excelSheetData == null || excelSheetData.GetLength(0) <= row || excelSheetData.GetLength(1) <= column || row < 0 || column < 0)
                return string.Empty;

            if (excelSheetData[row, column] == null)
                return string.Empty;


            // Only CR, LF and space are trimmed. Tabs and other whitespace stay.
            return excelSheetData[row, column].ToString().Trim('\r', '\n', ' ');
        }


        /// <summary>
        /// Gibt den Tag aus einem datum in dem gewünschten Format zurück.
        /// Wenn Tag nicht gefunden wird leerer string!
        /// </summary>
        /// <param name="excelSheetData">Klasse mit Exceldaten</param>
        /// <param name="row">Gewünschte Zeile</param>
        /// <param name="column">Gewünschte Spalte</param>
        public static string GetDayFromDate(object[,] excelSheetData, int row, int column, string targetFormat)
        {
            if (excelSheetData == null || excelSheetData.GetLength(0) <= row || excelSheetData.GetLength(1) <= column || row < 0 || column < 0)
                return string.Empty;

            if (excelSheetData[row, column] == null)
                return string.Empty;

            // The whole DateTime is formatted with targetFormat, so the format decides what is
            // returned. This needs an exact DateTime type. Any other value falls back to the
            // trimmed cell text.
            if (excelSheetData[row, column].GetType().Equals(typeof(DateTime)))
                return ((DateTime)excelSheetData[row, column]).ToString(targetFormat);


            return GetStringFromCell(excelSheetData, row, column);
        }
    }
}
