using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CheckGemaStatements.Models;
using GalsaLin.Attributes;
using GalsaLin.CSV;
using GalsaLin.Logging;
using Xunit;

namespace Tests
{
    // 008 GalsaLin: the csv writer and parser (complaint history, reports, GEMA statements) and the enum display
    public class GalsaLinTests
    {
        public GalsaLinTests()
        {
            // Fixed culture, so dates and decimals are parsed and formatted the same way on every
            // machine.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Without this provider, Encoding.GetEncoding(1252) throws on .NET Core, and the
            // encoding check below asks for that code page.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        static string NewFile()
        {
            // Each call gets a new folder, which keeps files of earlier runs and other tests
            // apart.
            var folder = Path.Combine(Path.GetTempPath(), "GalsaLinTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "out.csv");
        }

        // Append (the complaint history) escapes quotes and separators so the line reads back as written;
        // Write (the reports) writes the bytes of the encoding asked for
        [Fact]
        public void CsvWriter_EscapesValuesAndKeepsTheEncoding()
        {
            var log = new Log();
            var file = NewFile();
            var row = new ComplaintHistoryItem { ArtistName = "Band \"Nord\"", ComplaintCreationTimestamp = new DateTime(2019, 3, 15, 20, 0, 0), NumberOfComplainedWorks = 2, FilePath = "a;b.xlsx" };
            CsvParser.Append(new[] { row }, file, ";", true, Encoding.Default, log);
            var read = Assert.Single(CsvParser.Parse<ComplaintHistoryItem>(file, new[] { ';' }, true, Encoding.Default, false, log));
            Assert.Equal(0, log.Count);
            Assert.Equal(new[] { "Band \"Nord\"", "a;b.xlsx" }, new[] { read.ArtistName, read.FilePath });

            var cp1252 = Encoding.GetEncoding(1252);
            // With this flag false, the file begins directly with the data row, and the StartsWith
            // check relies on that.
            CsvParser.Write(new[] { new ComplaintHistoryItem { ArtistName = "Müller", FilePath = "x" } }, file, ";", false, cp1252, log);
            Assert.StartsWith("Müller;", File.ReadAllText(file, cp1252));
        }

        // a line one field short of a configured position is invalid; an empty date with a given format is DateTime.MinValue
        [Fact]
        public void CsvParser_ShortLineAndEmptyDateWithFormat()
        {
            var log = new Log();
            // The trailing "x" gives the second line its fourth field; without it, that line would
            // be invalid as well.
            var rows = CsvParser.Parse<ComplaintHistoryItem>(new List<string> { "A;20190315;2", "B;;2;x" }, new[] { ';' }, false, false, log, "yyyyMMdd");
            Assert.False(rows[0].Valid);
            Assert.True(rows[1].Valid);
            Assert.Equal(DateTime.MinValue, rows[1].ComplaintCreationTimestamp);
        }

        // a value with no name of its own (undefined, or a combination) shows as its number / names
        [Fact]
        public void DisplayAttribute_UndefinedValueShowsItsNumber()
        {
            Assert.Equal("99", DisplayAttribute.GetDisplay((CsvParserMessage)99));
        }
    }
}
