using ConcertlistImporterDefaultGUI;
using ConcertlistImporterDefaultGUI.General;
using ConcertlistImporterExcelHierarchical.Model;
using CymeVik;
using GalsaLin;
using GalsaLin.Extensions;
using GalsaLin.Logging;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using HierarchicalConfiguration = ConcertlistImporterExcelHierarchical.Configuration;
using SimpleConfiguration = ConcertlistImporterExcelSimple.Configuration;

namespace Tests
{
    public class ImporterTests : IDisposable
    {
        private static readonly object[] Header = "Datum;Zeit;Setliste;Event;Spielstätte;Straße;PLZ Ort;Land;Veranstalter;V-Straße;V-PLZ Ort;Art;Künstler;Bandleader;Referenz;Kommentar;Abgerechnet".Split(';');
        private readonly string _dir = Directory.CreateTempSubdirectory("importer").FullName;

        public ImporterTests()
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public void Dispose() => Directory.Delete(_dir, true);

        private static object[] Concert(DateTime? date, string setlist, string venue, string postcodeCity, string comment = null, string street = "Hauptstraße 1")
            => new object[] { date, new TimeSpan(20, 0, 0), setlist, null, venue, street, postcodeCity, "DE", "Konzert GmbH", "Am Markt 2", "20095 Hamburg", "Konzert", null, "Meier, Hans", "R1", comment, null };

        private static (string, object[][]) Concerts(params object[][] rows) => ("Concerts", new[] { Header, Header }.Concat(rows).ToArray());

        private static string Workbook(string file, params (string name, object[][] rows)[] sheets)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            IWorkbook workbook = new XSSFWorkbook();
            ICellStyle dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("dd.mm.yyyy");
            ICellStyle timeStyle = workbook.CreateCellStyle();
            timeStyle.DataFormat = workbook.CreateDataFormat().GetFormat("hh:mm");
            foreach (var (name, rows) in sheets)
            {
                ISheet sheet = workbook.CreateSheet(name);
                for (int r = 0; r < rows.Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        if (rows[r][c] == null) continue;
                        ICell cell = row.CreateCell(c);
                        if (rows[r][c] is DateTime date) { cell.SetCellValue(date); cell.CellStyle = dateStyle; }
                        else if (rows[r][c] is TimeSpan time) { cell.SetCellValue(time.TotalDays); cell.CellStyle = timeStyle; }
                        else cell.SetCellValue(rows[r][c].ToString());
                    }
                }
            }
            using (FileStream stream = File.Create(file)) workbook.Write(stream);
            return file;
        }

        private static void Csv(string file, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, lines, Encoding.GetEncoding(1252));
        }

        // the setlist model the hierarchical importer picks for a file: the one whose IdentifyingHeader equals the file's first line (CSV) or cell C1 (Excel)
        private static List<ISetlistItem> ParseSetlist(string file, object header, Log log)
            => Plugins.GetInterfaceImplementingTypes(typeof(ISetlistItem).Assembly, typeof(ISetlistItem)).Select(x => (ISetlistItem)Activator.CreateInstance(x))
                .Single(x => x.IdentifyingHeader.Equals(header)).Parse(file, log);

        [Fact]
        public void HierarchicalSetlists_EachFormatIsRecognisedAndParsed()
        {
            string csv = Path.Combine(_dir, "Band A", "csv");
            string headerPre2017 = "WERKNUMMER;TITEL;KOMPONIST;BEARBEITER;VERLAG;POTPOURRI;FRAGMENT;NOTIZ";
            string header2018 = "WERKNUMMER;TITEL;SATZANGABE;KOMPONIST;BEARBEITER;VERLAG;ANZAHL MUSIKER/SAENGER;SPIELDAUER;POTPOURRI;FRAGMENT;NOTIZ";
            string header2020 = new SetlistItem2020().IdentifyingHeader;
            Csv(Path.Combine(csv, "SetPre2017.csv"), headerPre2017, "11111111;Altes Lied;Müller, Jürgen;Bauer, Uwe;Verlag A;;;");
            Csv(Path.Combine(csv, "Set2018.csv"), header2018, "22222222;Lied 2018;;Schmidt, Anna;Weber, Tom;Verlag B;4;03:00;;;");
            string[] row2020 = new string[30];
            (row2020[0], row2020[1], row2020[5], row2020[8], row2020[9], row2020[12], row2020[13]) = ("33333333", "Lied 2020", "Verlag C", "Koch", "Karl", "Roth", "Rita");
            Csv(Path.Combine(csv, "Set2020.csv"), header2020, string.Join(";", row2020));
            object[] row2022 = new object[18];
            (row2022[0], row2022[1], row2022[6], row2022[7], row2022[10], row2022[16], row2022[17]) = ("44444444", "Lied 2022", "Vogel", "Lena", "Verlag D", "Fuchs", "Paul");
            string file2022 = Workbook(Path.Combine(csv, "Set2022.xlsx"), ("Setliste", new[] { new object[] { "GEMA", null, "Version: 1.1" } }.Concat(Enumerable.Repeat(new object[] { "-" }, 19)).Append(row2022).ToArray()));
            Log log = new Log();

            var works = new[] { ("SetPre2017.csv", headerPre2017), ("Set2018.csv", header2018), ("Set2020.csv", header2020) }
                .SelectMany(x => ParseSetlist(Path.Combine(csv, x.Item1), x.Item2, log))
                .Concat(ParseSetlist(file2022, ExcelFunctions.GetRawDataFromExcel(file2022, 0, log).GetValue(0, 2), log))
                .Select(x => (x.Titel, x.KomponistName.FormatPersonName(), x.BearbeiterName.FormatPersonName(), x.VerlagName, x.SocietyWorkNumber));

            Assert.Equal(new[] {
                ("Altes Lied", "Jürgen Müller", "Uwe Bauer", "Verlag A", "11111111"),
                ("Lied 2018", "Anna Schmidt", "Tom Weber", "Verlag B", "22222222"),
                ("Lied 2020", "Karl Koch", "Rita Roth", "Verlag C", "33333333"),
                ("Lied 2022", "Lena Vogel", "Paul Fuchs", "Verlag D", "44444444") }, works);
            Assert.Equal(0, log.Count);
        }

        [Fact]
        public void ConcertSheet_RawDataAndVenueAddressesAsTheImportersReadThem()
        {
            string file = Workbook(Path.Combine(_dir, "Muster Band.xlsx"),
                Concerts(Concert(new DateTime(2024, 3, 15), "1", "Club Beispiel", "10115  Berlin"), new object[] { null, " " }, Concert(new DateTime(2024, 3, 16), "1", "Club Beispiel", "10115 Berlin", street: "Hauptstr. 9")));
            Log log = new Log();

            object[,] sheet = ExcelFunctions.GetRawDataFromExcel(file, "Concerts", log);

            Assert.Equal((5, 17), (sheet.GetLength(0), sheet.GetLength(1)));
            Assert.Equal((new DateTime(2024, 3, 15), new TimeSpan(20, 0, 0)), (sheet[2, 0], sheet[2, 1]));
            Assert.Equal((false, true), (sheet.IsWholeRowEmpty(2), sheet.IsWholeRowEmpty(3)));
            Assert.Equal(("Club Beispiel", string.Empty, string.Empty), (sheet.GetStringFromCell(2, 4), sheet.GetStringFromCell(2, 16), sheet.GetStringFromCell(2, 17)));
            Assert.Equal((true, false, false), ("XFD".IsValidColumnString(true), "XFE".IsValidColumnString(true), "IW".IsValidColumnString(false)));

            // venue addresses as the importers create them and hand them to the inconsistency check
            AddressCreation creation = new AddressCreation();
            AddressInconsistencyCheck check = new AddressInconsistencyCheck();
            foreach (int row in new[] { 2, 4 })
            {
                BelnoLin.Classes.Address address = creation.Create(sheet.GetStringFromCell(row, 5), "", "", sheet.GetStringFromCell(row, 6), "DE", log);
                check.AddItem(sheet.GetStringFromCell(row, 4), address.Street, address.City, address.Postalcode, AddressInconsistencyCheckItemType.Venue, file, row);
                Assert.Equal(("10115", "Berlin"), (address.Postalcode, address.City));
            }
            check.AddItem("Konzert GmbH", "Hauptstraße 1", "Berlin", "10115", AddressInconsistencyCheckItemType.Organiser, file, 2);
            var inconsistency = Assert.Single(check.TestOn3Of4());
            // two streets of one venue; the organiser at the venue's address is no name inconsistency (other address type)
            Assert.Equal(("Club Beispiel", null, 2), (inconsistency.Key.Name, inconsistency.Key.Street, inconsistency.Value.Count));
            Assert.Equal(0, log.Count);
        }

        [Fact]
        public void Configurations_SaveAndLoadRoundTrip()
        {
            Log log = new Log();
            string ConfigFile(Type type) => Path.GetDirectoryName(type.Assembly.Location) + @"\" + type.Assembly.GetName().Name + ".config.xml";
            try
            {
                SimpleConfiguration simple = SimpleConfiguration.LoadConfiguration(log);
                (simple.ExcelColumnAssignmentConfiguration.Artist, simple.ImportRestrictionConfiguration.Till, simple.LastMasterPath) = ("Z", null, "folder");
                HierarchicalConfiguration hierarchical = HierarchicalConfiguration.LoadConfiguration(log);
                (hierarchical.NameOfSetlistFolder, hierarchical.ImportRestrictionConfiguration.IgnoreCleared) = ("sets", false);
                Assert.True(simple.SaveConfiguration(log) && hierarchical.SaveConfiguration(log));

                simple = SimpleConfiguration.LoadConfiguration(log);
                hierarchical = HierarchicalConfiguration.LoadConfiguration(log);
                Assert.Equal(("Z", null, "folder", "E"), (simple.ExcelColumnAssignmentConfiguration.Artist, simple.ImportRestrictionConfiguration.Till, simple.LastMasterPath, simple.ExcelColumnAssignmentConfiguration.VenueName));
                Assert.Equal(("sets", false, 3), (hierarchical.NameOfSetlistFolder, hierarchical.ImportRestrictionConfiguration.IgnoreCleared, hierarchical.ExcelColumnAssignmentConfiguration.FirstDataRow));
                Assert.Equal(0, log.Count);
            }
            finally
            {
                File.Delete(ConfigFile(typeof(SimpleConfiguration)));
                File.Delete(ConfigFile(typeof(HierarchicalConfiguration)));
            }
        }
    }
}
