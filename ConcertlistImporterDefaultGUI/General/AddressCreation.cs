using GalsaLin.Logging;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConcertlistImporterDefaultGUI.General
{
    /// <summary>
    /// Deduplicates addresses by compressed street, then trimmed postal code, then city ignoring
    /// case. Country is not part of the lookup. Returned Address objects are shared, so a change to
    /// one is seen by every caller that got it.
    /// </summary>
    public class AddressCreation
    {
        private Dictionary<string, Dictionary<string, HashSet<Address>>> _hash;

        public AddressCreation()
        {
            this._hash = new Dictionary<string, Dictionary<string, HashSet<Address>>>();
        }

        /// <summary>
        /// Used to compare and either create a new address or return an existing one if one was found with the correct values
        /// </summary>
        public Address Create(string street, string postalcode, string city, string postalcodeAndCity, string country, Log log)
        {
            // A non-blank combined value always replaces the separate postal code and city, even
            // when they were given.
            if (!String.IsNullOrWhiteSpace(postalcodeAndCity))
            {
                if (!String.IsNullOrWhiteSpace(postalcode) || !String.IsNullOrWhiteSpace(city))
                    log.Add("Combined postalcodeAndCity [" + postalcodeAndCity + "] is not empty, but also single strings for postalcode [" + postalcode + "] or city [" + city + "] are not empty. They'll be overwritten by the processed entry from postalcodeAndCity", EnumLogLevel.Warning, BelnoLin.LogMsgType.DataInput);

                this.SplitPostalcodeAndCity(postalcodeAndCity, out postalcode, out city, log);
            }

            //a street compression has to be made because we can't be predictive if someone wrote "Teststreet 3" or "Test Straße 3", this way a comparable string is created
            String compressedStreet = this.StreetCompression(street);

            // Null becomes empty, so addresses without postal code or city still have a valid
            // dictionary key.
            if (postalcode == null)
                postalcode = string.Empty;

            postalcode = postalcode.Trim();

            if (city == null)
                city = string.Empty;

            city = city.Trim();

            //look for an already used postalcode with that street
            Dictionary<string, HashSet<Address>> tmpPostalcodeDic = null;

            if (this._hash.TryGetValue(compressedStreet, out tmpPostalcodeDic))
            {
                //there is an entry with the given street, let's see if the postalcode is known as well
                HashSet<Address> addresses = null;

                if (tmpPostalcodeDic.TryGetValue(postalcode, out addresses))
                {
                    //there is an existing entry with the street and postalcode. maybe it's the same address, we should compare the cities
                    foreach (Address address in addresses)
                    {
                        if (city.Equals(address.City, StringComparison.InvariantCultureIgnoreCase))
                        {
                            //the city is the same as well, so it's the same address
                            //if the country is missing, we'll set it. the address stays the same
                            if (String.IsNullOrWhiteSpace(address.Country))
                                address.Country = country;

                            return address;
                        }
                    }

                    //no Address found, we create a new one
                    Address createdAddress = this.CreateNewAddress(street, postalcode, city, country);
                    addresses.Add(createdAddress);

                    return createdAddress;

                }
                else
                {
                    //we've got hit with this street, but not on the postalcode level, we add a new one
                    Address createdAddress = this.CreateNewAddress(street, postalcode, city, country);

                    addresses = new HashSet<Address>() { createdAddress };

                    tmpPostalcodeDic.Add(postalcode, addresses);

                    return createdAddress;
                }
            }
            else
            {
                //there is no entry with the given street. that's easy, nothing would be the same. we create a new address
                Address createdAddress = this.CreateNewAddress(street, postalcode, city, country);

                tmpPostalcodeDic = new Dictionary<string, HashSet<Address>>();
                this._hash.Add(compressedStreet, tmpPostalcodeDic);

                tmpPostalcodeDic.Add(postalcode, new HashSet<Address>() { createdAddress });

                return createdAddress;
            }
        }

        private void SplitPostalcodeAndCity(string postalcodeAndCity, out string postalcode, out string city, Log log)
        {
            if (String.IsNullOrWhiteSpace(postalcodeAndCity))
            {
                postalcode = String.Empty;
                city = String.Empty;

                return;
            }

            while (postalcodeAndCity.IndexOf("  ") >= 0)
            {
                postalcodeAndCity = postalcodeAndCity.Replace("  ", " ");
            }

            // For example, "12345  Neu  Stadt" collapses to "12345 Neu Stadt" and gives postal
            // code "12345" and city "Neu Stadt". With a single token, both come back empty.
            string[] tmpSplit = postalcodeAndCity.Trim().Split(" ".ToCharArray());

            if (tmpSplit.Length < 2)
            {
                log.Add("Error parsing postalcode and city string. [" + postalcodeAndCity + "] can't be identified. The postalcode has to be written before the city, with a space inbetween them like [1234Z Mycity Is the best]");
                postalcode = string.Empty;
                city = string.Empty;
            }
            else
            {
                postalcode = tmpSplit[0];
                city = postalcodeAndCity.Substring(postalcode.Length + 1);
            }
        }

        private Address CreateNewAddress(string street, string postalcode, string city, string country)
        {
            // The name has the shape "<postalcode> <city>, <street>". The street is stored as
            // given, not compressed.
            Address toReturn = new Address(postalcode + " " + city + ", " + street);

            toReturn.Street = street;
            toReturn.Postalcode = postalcode;
            toReturn.City = city;
            toReturn.Country = country;

            return toReturn;
        }

        /// <summary>
        /// Change the street into a comparable string. We want to be able to find "Teststreet" and "Test Str." as identical parts, this method makes "Test Str." into "test" which can be compares to other change streets generated by that method
        /// </summary>
        private string StreetCompression(string street)
        {
            // Every address without a street shares the empty-street bucket, so only postal code
            // and city tell them apart.
            if (String.IsNullOrWhiteSpace(street))
                return string.Empty;

            HashSet<string> killSet = new HashSet<string>() { "Strasse", "Str.", "Straße", "Str", "strasse", "str.", "straße", "str", "-" };

            string workStreet = street;

            foreach (string item in killSet)
            {
                workStreet = workStreet.Replace(item, "");
            }

            workStreet = workStreet.Trim();

            // For example, "Am  Markt 12" and "Am Markt 12" both become "ammarkt12".
            while (workStreet.IndexOf(" ") >= 0)
            {
                workStreet = workStreet.Replace(" ", "");
            }

            return workStreet.ToLowerInvariant();
        }
    }
}
