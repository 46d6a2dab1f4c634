/*
 * Finds address records that disagree in exactly one of name, street, city and postal code.
 * AddItem stores each distinct four-field address as a key, with the set of file rows where it
 * appeared and each row's address type. TestOn3Of4 compares every key with every other key and
 * asks ThreeOfFor which single field differs. It then files both keys under a group key, which is
 * the first key with that field set to null. Key equality and hashing treat null and blank fields
 * as equal, and that is what lets these nulled group keys collect their matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI
{
    public class AddressInconsistencyCheck
    {
        /// <summary>
        /// Maps each distinct address to every row that carried it. The value type does not
        /// override Equals, so each AddItem call adds its own entry to the set, even for a repeated
        /// file and row.
        /// </summary>
        Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>> _data;

        public AddressInconsistencyCheck()
        {
            _data = new Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>>();
        }

        public void AddItem(string name, string street, string city, string postalCode,
            AddressInconsistencyCheckItemType type, string fileName, int row)
        {
            // Keys match field by field with exact, case-sensitive comparison, where null, empty
            // and whitespace-only fields count as equal, so the row joins any entry with the same
            // four values.
            AddressInconsistencyCheckItemKey key = new AddressInconsistencyCheckItemKey(name, street, city, postalCode);
            if (!this._data.ContainsKey(key))
                this._data.Add(key, new HashSet<AddressInconsistencyCheckItemValue>());
            _data[key].Add(new AddressInconsistencyCheckItemValue(fileName, row, type));
        }


        /// <summary>
        /// Returns group key → (member key → its rows). Each pair of keys is visited twice, once in
        /// each order, and the ContainsKey checks stop the second visit from adding anything again.
        /// The work grows with the square of the number of distinct addresses.
        /// </summary>
        internal Dictionary<AddressInconsistencyCheckItemKey, Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>>> TestOn3Of4()
        {
            var result = new Dictionary<AddressInconsistencyCheckItemKey, Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>>>();

            foreach (AddressInconsistencyCheckItemKey keyOne in _data.Keys)
            {
                foreach (AddressInconsistencyCheckItemKey keyTwo in _data.Keys)
                {
                    if (keyOne.Equals(keyTwo)) continue; // a key is no inconsistency with itself
                    AddressInconsistencyType type = ThreeOfFor(keyOne, keyTwo);
                    if (!type.Equals(AddressInconsistencyType.none))
                    {
                        // Example: (A, Main 1, Town, 111) and (B, Main 1, Town, 111) differ only
                        // in name, so both land under (null, Main 1, Town, 111).
                        AddressInconsistencyCheckItemKey nulledKey = GetNulledInconsistencyKey(keyOne, type);
                        if(!result.ContainsKey(nulledKey))
                            result.Add(nulledKey, new Dictionary<AddressInconsistencyCheckItemKey, HashSet<AddressInconsistencyCheckItemValue>>());
                        if(!result[nulledKey].ContainsKey(keyOne))
                            result[nulledKey].Add(keyOne, _data[keyOne]);
                        if(!result[nulledKey].ContainsKey(keyTwo))
                            result[nulledKey].Add(keyTwo, _data[keyTwo]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the fields in the order name, street, city, postal code and remembers the first
        /// difference. A second difference returns none at once, as does a full match. A difference
        /// in name alone is kept only when the two entries share at least one address type.
        /// </summary>
        private AddressInconsistencyType ThreeOfFor(AddressInconsistencyCheckItemKey keyOne, 
            AddressInconsistencyCheckItemKey keyTwo)
        {
            AddressInconsistencyType result = AddressInconsistencyType.none;

            if (!keyOne.Name.Equals(keyTwo.Name)) result = AddressInconsistencyType.Name;
            // Streets use the looser IsStreetEqual, which returns false whenever either street is
            // blank, so a pair with both streets blank counts as differing in street.
            if(!IsStreetEqual(keyOne.Street, keyTwo.Street))
                if (result.Equals(AddressInconsistencyType.none)) result = AddressInconsistencyType.Street;
                else return AddressInconsistencyType.none;
            if(!keyOne.City.Equals(keyTwo.City))
                if (result.Equals(AddressInconsistencyType.none)) result = AddressInconsistencyType.City;
                else return AddressInconsistencyType.none;
            if(!keyOne.PostalCode.Equals(keyTwo.PostalCode))
                if (result.Equals(AddressInconsistencyType.none)) result = AddressInconsistencyType.PostalCode;
                else return AddressInconsistencyType.none;

            if (result.Equals(AddressInconsistencyType.Name))
                if(!BothHaveSameType(_data[keyOne], _data[keyTwo]))
                    result = AddressInconsistencyType.none;
            return result;
        }

        /// <summary>
        /// True when at least one address type occurs among the rows of both entries.
        /// </summary>
        private bool BothHaveSameType(HashSet<AddressInconsistencyCheckItemValue> one, HashSet<AddressInconsistencyCheckItemValue> two)
        {
            HashSet<AddressInconsistencyCheckItemType> typesOne = GetAddressTypesOfCheckItem(one);
            HashSet<AddressInconsistencyCheckItemType> typesTwo = GetAddressTypesOfCheckItem(two);
            if (typesOne.Overlaps(typesTwo)) return true;

            return false;
        }

        private HashSet<AddressInconsistencyCheckItemType> GetAddressTypesOfCheckItem(HashSet<AddressInconsistencyCheckItemValue> items)
        {
            var result = new HashSet<AddressInconsistencyCheckItemType>();
            foreach (AddressInconsistencyCheckItemValue value in items)
                if (!result.Contains(value.AddressType)) result.Add(value.AddressType);
            return result;
        }

        /// <summary>
        /// The group key copies keyOne and sets only the field named by the inconsistency to null.
        /// </summary>
        private AddressInconsistencyCheckItemKey GetNulledInconsistencyKey(AddressInconsistencyCheckItemKey keyOne, AddressInconsistencyType inconsitency)
        {
            string name = inconsitency.Equals(AddressInconsistencyType.Name)? null : keyOne.Name;
            string street = inconsitency.Equals(AddressInconsistencyType.Street)? null : keyOne.Street;
            string city = inconsitency.Equals(AddressInconsistencyType.City)? null : keyOne.City;
            string postalCode = inconsitency.Equals(AddressInconsistencyType.PostalCode)? null : keyOne.PostalCode;
            return new AddressInconsistencyCheckItemKey(name, street, city, postalCode);
        }

        /// <summary>
        /// Removes the street words and hyphens, then every space, and compares the rest ignoring
        /// case. Example: "Hauptstraße 5" becomes "Haupt 5" and then "Haupt5"; "haupt str. 5"
        /// becomes "haupt  5" and then "haupt5"; the two are equal. A blank argument always gives
        /// false.
        /// </summary>
        public bool IsStreetEqual(string s1, string s2)
        {
            if (string.IsNullOrWhiteSpace(s1) || string.IsNullOrWhiteSpace(s2)) return false;

            // String.Replace is case-sensitive, so both capitalisations of each word are listed.
            HashSet<string> streetIdentifiers = new HashSet<string>() { "Strasse", "Str.", "Straße", "strasse", "str.", "straße", "-" };

            string ss1 = s1;
            string ss2 = s2;
            foreach (var identifier in streetIdentifiers)
            {
                ss1 = ss1.Replace(identifier, "");
                ss2 = ss2.Replace(identifier, "");
            }
            ss1 = ss1.Trim();
            ss2 = ss2.Trim();
            while (!(ss1.IndexOf(" ") < 0))
                ss1 = ss1.Replace(" ", "");
            while (!(ss2.IndexOf(" ") < 0))
                ss2 = ss2.Replace(" ", "");
            if (ss1.Equals(ss2, StringComparison.InvariantCultureIgnoreCase)) return true;

            return false;
        }
    }


    /// <summary>
    /// Address key with value equality. Equals and GetHashCode both skip null and blank fields, so
    /// any two equal keys also produce equal hashes.
    /// </summary>
    public class AddressInconsistencyCheckItemKey
    {
        public string Name { get; }
        public string Street { get; }
        public string City { get; }
        public string PostalCode { get; }

        public AddressInconsistencyCheckItemKey(string name, string street, string city, string postalCode)
        {
            this.Name = name;
            this.Street = street;
            this.City = city;
            this.PostalCode = postalCode;
        }

        public override int GetHashCode()
        {
            // Only non-blank fields are mixed in. Example: (null, "Main 1", …) and ("", "Main 1",
            // …) get the same hash, matching Equals.
            int hash = 17;
            if (!string.IsNullOrWhiteSpace(Name)) hash = hash * 23 + Name.GetHashCode();
            if (!string.IsNullOrWhiteSpace(Street)) hash = hash * 23 + Street.GetHashCode();
            if (!string.IsNullOrWhiteSpace(City)) hash = hash * 23 + City.GetHashCode();
            if (!string.IsNullOrWhiteSpace(PostalCode)) hash = hash * 23 + PostalCode.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            AddressInconsistencyCheckItemKey other = obj as AddressInconsistencyCheckItemKey;
            if (other == null) return false;
            else if (!CheckElementEqual(this.Name, other.Name)) return false;
            else if (!CheckElementEqual(this.Street, other.Street)) return false;
            else if (!CheckElementEqual(this.City, other.City)) return false;
            else if (!CheckElementEqual(this.PostalCode, other.PostalCode)) return false;
            else return true;
        }

        private bool CheckElementEqual(string one, string two)
        {
            // XOR is true when exactly one side is blank, so blank never equals non-blank. Two
            // blanks are equal; otherwise an ordinal, case-sensitive comparison decides.
            if (string.IsNullOrWhiteSpace(one) ^ string.IsNullOrWhiteSpace(two)) return false;
            if (!string.IsNullOrWhiteSpace(one)) if (!one.Equals(two)) return false;
            return true;
        }
    }

    /// <summary>
    /// One occurrence of an address: the source file, its row and the kind of address it was read
    /// as.
    /// </summary>
    public class AddressInconsistencyCheckItemValue
    {
        public string FileName { get; }
        public int Row { get; }
        public AddressInconsistencyCheckItemType AddressType { get; }

        public AddressInconsistencyCheckItemValue(string fileName, int row, AddressInconsistencyCheckItemType addressType)
        {
            this.FileName = fileName;
            this.Row = row;
            this.AddressType = addressType;
        }
    }
}
