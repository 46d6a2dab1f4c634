/*
 * Holds one shared instance of reflection and comparison helpers for ItemBase object graphs.
 * Per-type lookups are cached in dictionaries that last as long as that instance: key properties
 * grouped by IsKey group name, and RDF class URIs mapped to types in the executing assembly. Other
 * methods flatten items and their children into sets, group them by runtime type, or turn
 * DirectChildren links into a child-to-parents map. Compare and CompareLists call each other to
 * give an Equal, Maybe or Unequal verdict.
 */
using GalsaLin.Extensions;
using DevFsSparql.RdfCreation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BelnoLin
{
    public class ItemBaseHelper
    {
        /// <summary>
        /// Written only under the lock; volatile makes the unlocked read in Instance see that
        /// write.
        /// </summary>
        static volatile ItemBaseHelper _instance;
        static object syncRoot = new object();

        /// <summary>
        /// Cache for KeyPropertyList. It maps a type to its group names, and each group name to the
        /// key properties in that group; entries are only ever added.
        /// </summary>
        Dictionary<Type, Dictionary<string, HashSet<PropertyInfo>>> _keyProperties;
        /// <summary>
        /// Maps RDF class URI to the type carrying that RdfClassAttribute; filled in a single pass
        /// by GetTypeFromRdfClassName.
        /// </summary>
        Dictionary<Uri, Type> _classnameTypeAssociation;

        ItemBaseHelper()
        {
            _keyProperties = new Dictionary<Type, Dictionary<string, HashSet<PropertyInfo>>>();
            _classnameTypeAssociation = new Dictionary<Uri, Type>();
        }

        public static ItemBaseHelper Instance
        {
            get
            {
                // Double-checked creation. The outer test skips the lock once the instance exists,
                // and the inner test stops a thread that waited on the lock from building a second
                // instance.
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                            _instance = new ItemBaseHelper();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Builds the grouping from public properties with IsKeyAttribute, keyed by GroupName. For
        /// example, A and B in group "x" and C in "y" give {x:{A,B}, y:{C}}. A type without key
        /// properties caches an empty dictionary, and callers get the cached object itself.
        /// </summary>
        public Dictionary<string, HashSet<PropertyInfo>> KeyPropertyList(Type type)
        {
            Dictionary<string, HashSet<PropertyInfo>> result;
            if (_keyProperties.TryGetValue(type, out result))
                return result;

            result = new Dictionary<string, HashSet<PropertyInfo>>();
            foreach (PropertyInfo p in type.GetProperties())
            {
                IsKeyAttribute ika = p.GetCustomAttribute(typeof(IsKeyAttribute)) as IsKeyAttribute;
                if (ika != null)
                {
                    HashSet<PropertyInfo> set;
                    if (result.TryGetValue(ika.GroupName, out set))
                        set.Add(p);
                    else
                        result.Add(ika.GroupName, new HashSet<PropertyInfo>() { p });
                }
            }
            _keyProperties.Add(type, result);
            return result;
        }

        public Type GetTypeFromRdfClassName(Uri rdfClassUri)
        {
            // Scans only while the map is empty, so if no type has the attribute the scan repeats
            // on every call. Two types sharing a ClassName make Dictionary.Add throw; unknown URIs
            // return null.
            if (_classnameTypeAssociation.Count == 0)
            {
                foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
                {
                    RdfClassAttribute rca = t.GetCustomAttribute(typeof(RdfClassAttribute)) as RdfClassAttribute;
                    if (rca != null)
                        _classnameTypeAssociation.Add(rca.ClassName, t);
                }
            }

            Type result = null;
            _classnameTypeAssociation.TryGetValue(rdfClassUri, out result);
            return result;
        }

        public Uri GetRdfClassUriFromType(Type type)
        {
            RdfClassAttribute rca = type.GetCustomAttribute(typeof(RdfClassAttribute)) as RdfClassAttribute;
            return rca?.ClassName;
        }

        /// <summary>
        /// Each input item and the items from its AllChildren go into one set, so an item reached
        /// from several parents appears once; children found this way are not expanded further.
        /// </summary>
        public HashSet<ItemBase> GetAllItemBaseItemsAsHashset(IEnumerable<ItemBase> insertData)
        {
            HashSet<ItemBase> result = new HashSet<ItemBase>();
            foreach (ItemBase i in insertData)
            {
                if (!result.Contains(i))
                    result.Add(i);
                HashSet<ItemBase> ibis = i.AllChildren<ItemBase>();
                foreach (ItemBase ibi in ibis)
                    if (!result.Contains(ibi))
                        result.Add(ibi);
            }
            return result;
        }




        /// <summary>
        /// Works through a list of pending items: each one is removed, marked as searched, filed
        /// under its runtime type, and its AllChildren are queued unless already searched. Marking
        /// before queueing stops cycles from looping and files each item once.
        /// </summary>
        public Dictionary<Type, HashSet<ItemBase>> GetAllItemBaseItemsAsDicitionary(IEnumerable<ItemBase> insertData)
        {
            Dictionary<Type, HashSet<ItemBase>> result = new Dictionary<Type, HashSet<ItemBase>>();
            HashSet<ItemBase> allItemBases = new HashSet<ItemBase>(insertData);
            HashSet<ItemBase> searchedItemBases = new HashSet<ItemBase>();

            while (allItemBases.Count > 0)
            {
                ItemBase i = allItemBases.ElementAt(0);
                allItemBases.Remove(i);
                searchedItemBases.Add(i);
                InsertItem2Dictionary(result, i);
                HashSet<ItemBase> ibis = i.AllChildren<ItemBase>();
                foreach (ItemBase ibi in ibis)
                    if (!searchedItemBases.Contains(ibi))
                        allItemBases.Add(ibi);
            }
            return result;
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of T are skipped; a null source yields an
        /// empty sequence.
        /// </summary>
        public IEnumerable<T> GetItemsOfType<T>(IEnumerable<ItemBase> source)
        where T : ItemBase
        {
            if (source != null)
                foreach (ItemBase item in source)
                    if (item.GetType().Equals(typeof(T)))
                        yield return item as T;

        }

        private void InsertItem2Dictionary(Dictionary<Type, HashSet<ItemBase>> target, ItemBase item)
        {
            HashSet<ItemBase> items;
            if (!target.TryGetValue(item.GetType(), out items))
            {
                items = new HashSet<ItemBase>();
                target.Add(item.GetType(), items);
            }
            if (!items.Contains(item))
                items.Add(item);
        }

        /// <summary>
        /// For every stored item, each of its DirectChildren gets that item in its parent set. For
        /// example, P with children C1 and C2 gives {C1:{P}, C2:{P}}. Items that are nobody's
        /// direct child get no key.
        /// </summary>
        public Dictionary<ItemBase, HashSet<ItemBase>> CreateParentList(ItemBaseDatastore data)
        {
            Dictionary<ItemBase, HashSet<ItemBase>> result = new Dictionary<ItemBase, HashSet<ItemBase>>();

            foreach (ItemBase ibds in data.GetAll)
            {
                IEnumerable<ItemBase> c = ibds.DirectChildren<ItemBase>();
                foreach (ItemBase child in c)
                {
                    if (!result.ContainsKey(child))
                        result.Add(child, new HashSet<ItemBase>());
                    if (!result[child].Contains(ibds))
                        result[child].Add(ibds);
                }
            }
            return result;
        }

        /// <summary>
        /// targetList must already be sorted by ItemBaseComparer. A candidate is always built from
        /// the trimmed name; if an equal entry exists, that entry is returned. Otherwise ~i is the
        /// insertion point: in [a, c] a new b gives -2, and ~(-2) = 1 keeps the list sorted.
        /// </summary>
        public static T ItemBaseFactory<T>(string name, List<T> targetList)
            where T : ItemBase
        {
            T newObj = (T)Activator.CreateInstance(typeof(T), name.Trim());
            int i = targetList.BinarySearch(newObj, new ItemBaseComparer());
            if (i >= 0)
                return targetList[i];

            targetList.Insert(~i, newObj);
            return newObj;
        }

        public EnumItemBaseCompareResult Compare(object one, object two)
        {
            if (ItemBase.IsEmpty(one) && ItemBase.IsEmpty(two))
                return EnumItemBaseCompareResult.Equal;

            if (ItemBase.IsEmpty(one) || ItemBase.IsEmpty(two))
                return EnumItemBaseCompareResult.Maybe;

            if (one.GetType() != two.GetType())
                return EnumItemBaseCompareResult.Unequal;

            if (one.GetType().IsSimpleType())
            {
                if (one.Equals(two))
                    return EnumItemBaseCompareResult.Equal;
                else
                    return EnumItemBaseCompareResult.Unequal;
            }

            if (one is IEnumerable)
                return CompareLists(one as IEnumerable, two as IEnumerable);

            // For objects of the same non-simple, non-enumerable type, each public property is
            // compared recursively. One Unequal decides at once; otherwise any Maybe makes the
            // whole result Maybe, so Equal, Maybe, Equal gives Maybe.
            bool hasMaybe = false;
            foreach (PropertyInfo info in one.GetType().GetProperties())
            {
                EnumItemBaseCompareResult result = Compare(info.GetValue(one), info.GetValue(two));
                if (result == EnumItemBaseCompareResult.Unequal)
                    return EnumItemBaseCompareResult.Unequal;
                if (result == EnumItemBaseCompareResult.Maybe)
                    hasMaybe = true;
                if(result != EnumItemBaseCompareResult.Equal && result != EnumItemBaseCompareResult.Maybe)
                    throw new Exception("ItemBaseHelper.Compare unexpectetly returned [" + result.ToString() +"].");
            
            }
            if (hasMaybe)
                return EnumItemBaseCompareResult.Maybe;

            return EnumItemBaseCompareResult.Equal;
        }

        /// <summary>
        /// Searches two for an Equal match to every element of one; a Maybe match counts as not
        /// found. If all are found, the check runs again with the roles swapped, and checkReverse
        /// false stops further swaps. For {1,2} against {1,2,3}, the reverse pass misses 3 but
        /// finds 1 and 2, giving Maybe. Counts are ignored, so {1,1} equals {1}.
        /// </summary>
        private EnumItemBaseCompareResult CompareLists(IEnumerable one, IEnumerable two, bool checkReverse = true)
        {
            bool isSymetric = true;
            bool hasMaybe = false;
            foreach (object element in one)
            {
                bool found = false;
                foreach (object search in two)
                {
                    EnumItemBaseCompareResult result = Compare(element, search);
                    if (result == EnumItemBaseCompareResult.Equal)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    hasMaybe = true;
                else
                    isSymetric = false;
            }

            if (isSymetric)
            {
                if (checkReverse)
                    return CompareLists(two, one, false);
                return EnumItemBaseCompareResult.Equal;
            }

            if (hasMaybe)
                return EnumItemBaseCompareResult.Maybe;

            return EnumItemBaseCompareResult.Unequal;
        }
    }
}
