/*
 * One row of a setlist CSV in a given format: the header line that identifies the format, the
 * shared song fields, and Parse, which reads a whole file into rows.
 */
using System.Collections.Generic;
using GalsaLin.Logging;

namespace ConcertlistImporterExcelHierarchical.Model {
    public interface ISetlistItem {
        string IdentifyingHeader { get; }
        string Titel { get; }
        string KomponistName { get; }
        string BearbeiterName { get; }
        string SocietyWorkNumber { get; }
        string VerlagName { get; }
        List<ISetlistItem> Parse(string fileName, Log log);
    }
}
