namespace ConcertlistImporterDefaultGUI
{
    /// <summary>
    /// TypeOfItem thats currently displayed within the AddressInconsistencyCheckWindow
    /// </summary>
    public enum AddressInconsistencyCheckItemType
    {
        /// <summary>
        /// Underlying values follow declaration order, so reordering changes any stored numbers.
        /// </summary>
        Venue
        ,
        Organiser
    }
}
