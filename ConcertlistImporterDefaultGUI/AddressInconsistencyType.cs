/*
 * Lists the address parts Name, Street, PostalCode and City, plus none.
 */
namespace ConcertlistImporterDefaultGUI
{
    internal enum AddressInconsistencyType
    {
        Name
        ,
        Street
        ,
        PostalCode
        ,
        City
        ,
        none
    }
}
