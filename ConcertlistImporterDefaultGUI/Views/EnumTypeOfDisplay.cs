namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// What should be displayed in the grid currently
    /// </summary>
    enum EnumTypeOfDisplay
    {
        Concertlist
        ,
        Setlist
        , 
        /// <summary>
        /// none is used when neither Concertlist nor Setlist is displayed.
        /// </summary>
        none
    }
}
