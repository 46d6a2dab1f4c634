using System.Collections.Generic;
using System.Linq;
using CymeVik;
using GalsaLin.Events;
using GalsaLin.Logging;

namespace ConcertlistImporterExcelHierarchical.Model {
    public class SetlistItem2022 : ISetlistItem {
        public const int STARTING_ROW = 21;
        public string IdentifyingHeader => "Version: 1.1";

        public string Titel { get; private set; }
        public string KomponistName { get; private set; }
        public string BearbeiterName { get; private set; }
        public string SocietyWorkNumber { get; private set; }
        public string VerlagName { get; private set; }

        public List<ISetlistItem> Parse(string fileName, Log log) {
            object[,] data = ExcelFunctions.GetRawDataFromExcel(fileName, 0, log);
            if (data != null) {
                List<ISetlistItem> ret = new List<ISetlistItem> ();
                // Index 20 is the 21st sheet row, which matches STARTING_ROW when the array is
                // zero-based. Every row from there on is added, including empty ones.
                for (int i = 20; i < data.GetLength(0); i++) {
                    SetlistItem2022 set = new SetlistItem2022() {
                        SocietyWorkNumber = data.GetValue(new int[] { i, 0 })?.ToString() ?? string.Empty,
                        Titel = data.GetValue(new int[] { i, 1 })?.ToString(),
                        KomponistName = string.Join(", ", new[] { data.GetValue(new int[] { i, 6 })?.ToString(), data.GetValue(new int[] { i, 7 })?.ToString() }.Where(x => !string.IsNullOrWhiteSpace(x))),
                        VerlagName = data.GetValue(new int[] { i, 10 })?.ToString(),
                        BearbeiterName = string.Join(", ", new[] { data.GetValue(new int[] { i, 16 })?.ToString(), data.GetValue(new int[] { i, 17 })?.ToString() }.Where(x => !string.IsNullOrWhiteSpace(x))),
                    };
                    ret.Add(set);
                }
                return ret;
            }
            // Null means the sheet could not be read, which is different from an empty list.
            return null;
        }
    }
}
