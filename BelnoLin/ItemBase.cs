using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VDS.RDF;
using GalsaLin.Extensions;
using DevFsSparql.RdfCreation;

namespace BelnoLin
{
    /// <summary>
    /// Matching is done through Compare and the EnumItemBaseCompareResult values. ItemBase does not
    /// override Equals or GetHashCode, so HashSet membership is by reference unless a derived class
    /// overrides them.
    /// </summary>
    public abstract class ItemBase : IEquatable<ItemBase>
    {        
        public ItemBase(string name)
        {
            Comments = new List<string>();
            Names = new List<string>();
            OtherClassesOfSameEntity = new List<ItemBase>();
            UnrecognizedEntries = new Dictionary<string, List<string>>();
            // The constructor name is always the first label, and Compare's last fallback relies
            // on it.
            Names.Add(name);
        }

        //stammt von rdfs
        [RdfProperty("http://www.w3.org/2000/01/rdf-schema#label")]
        public List<string> Names { get; private set; }
        //stammt von rdfs
        [RdfProperty("http://www.w3.org/2000/01/rdf-schema#comment")]
        public List<string> Comments { get; private set; }
        [RdfUri]
        public IUriNode Uri { get; set; }
        /// <summary>
        /// Classes from this series are all known as derived from the same entity.
        /// Not all of them are listed in the Member-Object-Ontology, partly because there may be additional classes or 
        /// because they may not be specified as types for Entities.
        /// Property is set from IInconsistencyFixableItem.
        /// </summary>
        public List<ItemBase> OtherClassesOfSameEntity { get; private set; }
        /// <summary>
        /// Adds data to the ontology the application can not recognize because parts are missing or the type does not exist.
        /// e.g. You can model a time trigger for a layout for the webserver. Timetrigger doesn't exist in the WELRANO ontology.
        /// Property is set from IInconsistencyFixableItem.
        /// </summary>
        [RdfUnrecognizedEntries]
        public Dictionary<string, List<string>> UnrecognizedEntries { get; private set; }

        public string CommentDisplay
        {
            get { return Comments.ToDisplay(", "); }
        }
        public string NameDisplay
        {
            get { return Names.ToDisplay(", "); }
        }
        public virtual string Display
        {
            get
            {
                return (NameDisplay + " ").Trim();
            }
        }

        public override string ToString()
        {
            return Display;
        }

        /// <summary>
        /// Tests, if the items are equal or not.
        /// If the Base-Items should be equal or unequal also the derived objects should be compared.
        /// If all comparings, including Base-classes, says, that both objects are maybe equal, 
        /// both objects contain no non-list data and have at least one list with equal items.
        /// In this case, the can be considered to be equal.
        /// </summary>
        public EnumItemBaseCompareResult Compare(ItemBase other)
        {
            // Key properties are grouped by IsKey name. Within a group, one equal key together
            // with one unequal key is a Conflict. Across groups, equal and unequal groups together
            // are a Conflict. Equal groups alone give Equal, or EqualWithInconsistentData when the
            // non-list data disagree. Unequal groups alone give Unequal.
            if (other == null)
                return EnumItemBaseCompareResult.Unequal;

            bool oneConflict = false;
            bool oneEqual = false;
            foreach (var typePair in GetMatchingTypes(other))
            {
                Dictionary<string, HashSet<PropertyInfo>> keyGroups = ItemBaseHelper.Instance.KeyPropertyList(typePair.Key.GetType());
                foreach (HashSet<PropertyInfo> keyGroup in keyGroups.Values)
                {
                    bool groupEqual = false;
                    bool groupConflict = false;
                    foreach (PropertyInfo uniquePropertyKey in keyGroup)
                    {
                        EnumItemBaseCompareResult compareResult = CompareKeys(uniquePropertyKey, typePair);
                        // MustBeEqual keys only act as a gate: Unequal stops the comparison, and
                        // any other result neither matches nor mismatches the group.
                        if(uniquePropertyKey.GetCustomAttribute(typeof(MustBeEqualForListItemComparingAttribute)) is MustBeEqualForListItemComparingAttribute)
                        {
                            if (compareResult == EnumItemBaseCompareResult.Unequal)
                                return EnumItemBaseCompareResult.Unequal;
                        }
                        else
                        {
                            if (compareResult == EnumItemBaseCompareResult.Conflict)
                                return EnumItemBaseCompareResult.Conflict;
                            else if (compareResult == EnumItemBaseCompareResult.Equal ||
                                compareResult == EnumItemBaseCompareResult.EqualWithInconsistentData)
                                groupEqual = true;
                            else if (compareResult == EnumItemBaseCompareResult.Unequal)
                                groupConflict = true;
                        
                        }
                    }
                    if (groupEqual && groupConflict)
                        return EnumItemBaseCompareResult.Conflict;
                    if (groupEqual)
                        oneEqual = true;
                    else if (groupConflict)
                        oneConflict = true;
                }                
            }
            
            if (oneConflict && oneEqual)
                return EnumItemBaseCompareResult.Conflict;
            else if (oneEqual) //It must be that both are not conflicting and one is equal.
                if (GetMatchingTypes(other).All(pair => pair.Key.CompareNonListData(pair.Value)))
                    return EnumItemBaseCompareResult.Equal;
                else return EnumItemBaseCompareResult.EqualWithInconsistentData;//An equality in only one list or not enough lists are both allready equal. Just compare non-list data
            else if (oneConflict)
                return EnumItemBaseCompareResult.Unequal;

            // If no key decides, a shared label gives only Maybe. This is Unequal under
            // EqualsStrict and Equal under EqualsLenient.
            if (Names.ContainEqualItems(other.Names))
                return EnumItemBaseCompareResult.Maybe;//At least one List of one item has to be equal for the other list. Just because Names are equal, does not mean that they have the same derivation.
            return EnumItemBaseCompareResult.Unequal;
        }

        /// <summary>
        /// Generates equality or inequality for given key-attributes for the given ItemBase-Pair.
        /// </summary>        
        private EnumItemBaseCompareResult CompareKeys(PropertyInfo keyProperty, KeyValuePair<ItemBase, ItemBase> pair)
        {
            // List keys go to CompareListKeys. Scalars empty on either side give Maybe. ItemBase
            // values recurse into Compare, and other values use Equals.
            object oneValue = keyProperty.GetValue(pair.Key);
            object twoValue = keyProperty.GetValue(pair.Value);
            IList oneList = oneValue as IList;
            if (oneList != null)
            {
                return CompareListKeys(oneList, twoValue as IList);
            }
            else if (!IsEmpty(oneValue) && !IsEmpty(twoValue))
            {
                ItemBase oneItem = oneValue as ItemBase;
                if (oneItem != null)
                    return oneItem.Compare(twoValue as ItemBase);
                else if (oneValue.Equals(twoValue))
                    return EnumItemBaseCompareResult.Equal;
                else return EnumItemBaseCompareResult.Unequal;
            }
            return EnumItemBaseCompareResult.Maybe;
        }

        /// <summary>
        /// If comparing this with another ItemBase it tests if all non-list properties are containing equal or no values.
        /// If one property is e.g. filled in one of both items and containing no value in the other, no problem is detected and the test continues.
        /// To ensure that these properties are at least once filled when comparing the two items the lists of both items should already be equal.
        /// </summary>        
        private bool CompareNonListData(ItemBase other)
        {
            // Only RDF properties that are not collections are checked, with strings counted as
            // scalars. A value missing on either side is skipped. Strings match ignoring case, and
            // a Conflict result (null) is not treated as a mismatch.
            if (other == null)
                throw new ArgumentNullException("other", "ItemBase.CompareNonListData doesn't except [null] as parameter.");
            if (this.GetType() != other.GetType())
                throw new ArgumentException("ItemBase.CompareNonListData can only be called for items of the same type. The type of the calling object is [" + this.GetType().Name + "] and the type of the parameter is [" + other.GetType().Name + "].", "other");

            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (IsRdfRelevantProperty(property))
                {
                    object oneValue = property.GetValue(this);
                    if (!IsEmpty(oneValue))
                    {
                        if(!(oneValue is System.Collections.IEnumerable) || oneValue is string)
                        {
                            object twoValue = property.GetValue(other);
                            if (!IsEmpty(twoValue))
                            {
                                bool? result = EqualsLenient(oneValue, twoValue);
                                if (result == false)
                                    return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Generates equality or inequality for given list of key-attributes for the keys of the given ItemBase-Pair.
        /// </summary>        
        private EnumItemBaseCompareResult CompareListKeys(IList listOne, IList listTwo)
        {
            // Every item of one list is compared with every item of the other. Plain values only
            // ever count as equal, using case-sensitive Equals, so ["a","b"] against ["b","c"] is
            // Equal. ItemBase items count only if ListItemsAreComparable allows them, and Maybe
            // results are ignored.
            bool oneEqual = false;
            bool oneUnequal = false;
            bool oneConflicting = false;
            foreach (object one in listOne)
                foreach (object two in listTwo)
                {
                    //This if test is only needed while Ontology based locations are not existing.
                    ItemBase oneItemBase = one as ItemBase;
                    ItemBase twoItemBase;
                    if (oneItemBase != null && (twoItemBase = two as ItemBase) != null)
                    {
                        //Even if it is now tested that list items have to have same type, because new location of the same type would never ge added to CrossLocation,
                        //it may be possible that some day it uses only base classes like member of 'ClassRepresentation.Layout.Location.CrossLocation.Member'
                        //instead of the correct one like 'ClassRepresentation.Layout.Location.CrossLocation.Member.LocationMember'.
                        if (ListItemsAreComparable(oneItemBase, twoItemBase))
                            switch(oneItemBase.Compare(twoItemBase))
                            {
                                case EnumItemBaseCompareResult.Equal:
                                case EnumItemBaseCompareResult.EqualWithInconsistentData:
                                    oneEqual = true;
                                    break;
                                case EnumItemBaseCompareResult.Unequal:
                                    oneUnequal = true;
                                    break;
                                case EnumItemBaseCompareResult.Conflict:
                                    oneConflicting = true;
                                    break;
                            }
                    
                    }
                    else
                    {
                        if (one.Equals(two))
                            oneEqual = true;
                    }
                }
            //A conflict can happen:
            //▪ in a list comparing 
            //▪ if one list is conflicting
            //▪ if one comparing is equal and the other one is unequal
            if (oneConflicting)
                return EnumItemBaseCompareResult.Conflict;
            // Over all pairs, any equal pair together with any unequal pair makes the whole list a
            // Conflict.
            if (oneEqual && oneUnequal)
                return EnumItemBaseCompareResult.Conflict;
            if (oneEqual)
                return EnumItemBaseCompareResult.Equal;
            else if (oneUnequal)
                return EnumItemBaseCompareResult.Unequal;
            return EnumItemBaseCompareResult.Maybe;
        }

        /// <summary>
        /// Checks if two items could be compared using comparing-function.
        /// </summary>        
        private bool ListItemsAreComparable(ItemBase one, ItemBase two)
        {
            // Items are comparable only with the exact same runtime type and leniently equal
            // MustBeEqual properties. EqualsLenient returns false when either value is null, so a
            // null there excludes the pair.
            if (one.GetType() != two.GetType())
                return false;
            foreach(PropertyInfo property in one.GetType().GetProperties())
            {
                if (property.GetCustomAttribute(typeof(MustBeEqualForListItemComparingAttribute)) is MustBeEqualForListItemComparingAttribute)
                {
                    object oneValue = property.GetValue(one);
                    object twoValue = property.GetValue(two);
                    if (EqualsLenient(oneValue, twoValue) == false)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns class-pairs from both items this item should be compared.
        /// </summary>        
        private IEnumerable<KeyValuePair<ItemBase, ItemBase>> GetMatchingTypes(ItemBase other)
        {
            // Without linked classes, only the exact same runtime type gives a pair. Otherwise no
            // pair is produced and Compare falls through to the label check.
            if (OtherClassesOfSameEntity.Count == 0 && other.OtherClassesOfSameEntity.Count == 0)
            {
                if (GetType().Equals(other.GetType()))
                    yield return new KeyValuePair<ItemBase, ItemBase>(this, other);
            }
            else
            {
                // Each item joins its own linked classes, so every same-type combination across
                // both entities is compared, possibly several per type.
                HashSet<ItemBase> thisList = new HashSet<ItemBase>();
                thisList.Add(this);
                foreach (var item in OtherClassesOfSameEntity)
                    thisList.Add(item);

                HashSet<ItemBase> otherList = new HashSet<ItemBase>();
                otherList.Add(other);
                foreach (var item in other.OtherClassesOfSameEntity)
                    otherList.Add(item);

                foreach (var thisItem in thisList)
                    foreach (var otherItem in otherList)
                        if (thisItem.GetType() == otherItem.GetType())
                            yield return new KeyValuePair<ItemBase, ItemBase>(thisItem, otherItem);
            }
        }

        public static bool? EqualsStrict(object one, object two)
        {
            return SpecialEqual(one, two, true);
        }

        public static bool? EqualsLenient(object one, object two)
        {
            return SpecialEqual(one, two, false);
        }

        public bool? EqualsLenient(object other)
        {
            return SpecialEqual(this, other, false);
        }


        public bool? EqualsStrict(object other)
        {
            return SpecialEqual(this, other, true);
        }

        private static bool? SpecialEqual(object one, object two, bool strict)
        {
            // Null on either side, including both null, gives false, and so do different runtime
            // types. Null is returned only for an ItemBase Conflict. Strict and lenient differ
            // only on Maybe.
            if (one == null || two == null || one.GetType() != two.GetType())
                return false;
            ItemBase oneItem = one as ItemBase;
            if (oneItem != null)
            {
                ItemBase twoItem = two as ItemBase;
                EnumItemBaseCompareResult compareResult = oneItem.Compare(twoItem);
                if (compareResult == EnumItemBaseCompareResult.Equal ||
                    compareResult == EnumItemBaseCompareResult.EqualWithInconsistentData ||
                    (compareResult == EnumItemBaseCompareResult.Maybe && !strict))
                    return true;
                else if (compareResult == EnumItemBaseCompareResult.Conflict)
                    return null;
                return false;
            }
            else if (one.GetType() == typeof(string))
            {
                // Strings ignore case with an ordinal comparison, so "Abc" equals "ABC".
                if(((string)one).Equals((string)two, StringComparison.OrdinalIgnoreCase))
                    return true;
                return false;
            }
            return one.Equals(two);
        }

        bool IEquatable<ItemBase>.Equals(ItemBase other)
        {
            // This calls object.Equals, not SpecialEqual.
            return this.Equals(other);
        }

        /// <summary>
        /// Null, a collection whose enumerator yields nothing, and an enum value named notSet all
        /// count as empty.
        /// </summary>
        public static bool IsEmpty(object item)
        {
            if (item == null)
                return true;
            if (item is System.Collections.IEnumerable)
            {
                if (((System.Collections.IEnumerable)item).GetEnumerator().MoveNext())
                    return false;
                return true;
            }
            else if(item.GetType().IsEnum)
            {
                // Emptiness depends on the member name, so renaming notSet in any enum changes
                // comparison results.
                if (item.ToString().Equals("notSet"))
                    return true;
                else return false;
            }
            else if (item.GetType() == typeof(string))
            {
                string content = item as string;
                if (string.IsNullOrWhiteSpace(content))
                    return true;
            }
            return false;
        }

        public static bool IsRdfRelevantProperty(PropertyInfo property)
        {
            RdfPropertyAttribute descriptor = property.GetCustomAttribute(typeof(RdfPropertyAttribute)) as RdfPropertyAttribute;
            RdfIndividualAttribute individual = property.GetCustomAttribute(typeof(RdfIndividualAttribute)) as RdfIndividualAttribute;
            if (descriptor != null || individual != null)
                return true;
            else return false;      
        }
    }

    public class ItemBaseComparer : IComparer<ItemBase>
    {
        public int Compare(ItemBase x, ItemBase y)
        {
            // Sorts by Display, ignoring case. A null x or y throws.
            return string.Compare(x.Display, y.Display, true);
        }
    }
}
