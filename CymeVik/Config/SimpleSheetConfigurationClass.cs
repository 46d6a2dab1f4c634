/*
 * Holds one sheet's settings: its name, the zero-based first data row, and a
 * key-to-zero-based-column map that the constructor starts empty.
 */
using GalsaLin.Persistence;

namespace CymeVik.Config
{
    public class SimpleSheetConfigurationClass
    {
        public SerializableDictionary<string, int> ColumnAsociation { get; set; }

        public string SheetName { get; set; }

        public int FirstDataRow { get; set; }

        public SimpleSheetConfigurationClass()
        {
            ColumnAsociation = new SerializableDictionary<string, int>();
        }
    }
}
