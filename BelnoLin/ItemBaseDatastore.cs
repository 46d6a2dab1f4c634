/*
 * Stores items grouped by their exact runtime type, one hash set per type, so each type holds an
 * item at most once under the set's equality. Adding an item also adds the items returned by its
 * DirectChildren, recursively, so a caller can insert a whole graph from its roots. Lookup,
 * counting and removal all match the exact type, not its base classes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BelnoLin
{
    public class ItemBaseDatastore
    {
        private readonly Dictionary<Type, HashSet<ItemBase>> _data;

        public ItemBaseDatastore()
        {
            _data = new Dictionary<Type, HashSet<ItemBase>>();
        }

        public ItemBaseDatastore(IEnumerable<ItemBase> source)
        {
            _data = new Dictionary<Type, HashSet<ItemBase>>();
            Add(source);
        }

        public bool Add(ItemBase item)
        {
            if (item == null)
                return false;
            // The attribute search has inherit set to true, so subclasses of a marked class are
            // accepted. Items of unmarked types, including unmarked children reached below, are
            // dropped.
            if (item.GetType().GetCustomAttribute(typeof(IsIndependentClassAttribute), true) == null)
                return false;//Only independant classes can be in the datastore. All necessary classes have to be included in this classes.

            HashSet<ItemBase> list;
            if (_data.TryGetValue(item.GetType(), out list))
            {
                // A duplicate returns before the child walk, which also keeps the recursion from
                // looping when items refer to each other.
                if (!list.Add(item)) return false;
            }
            else
            {
                list = new HashSet<ItemBase> { item };
                _data.Add(item.GetType(), list);
            }
            // Each child's result is ignored; the method returns true once the item itself has
            // been stored.
            foreach (ItemBase child in item.DirectChildren<ItemBase>())
                Add(child);

            return true;
        }

        public void Add(Dictionary<Type, HashSet<ItemBase>> source)
        {
            foreach (var itemList in source.Values)
                foreach (var item in itemList)
                    Add(item);
        }

        public void Add(IEnumerable<ItemBase> source)
        {
            foreach (var item in source)
                Add(item);
        }

        public IEnumerable<T> Get<T>() where T : ItemBase
        {
            HashSet<ItemBase> items;
            // Only an exact type match is found: asking for a base type yields nothing for items
            // stored under derived types.
            if (_data.TryGetValue(typeof(T), out items))
                foreach (T item in items)
                    yield return item;
        }

        public IEnumerable<ItemBase> Get(Type type)
        {
            HashSet<ItemBase> items;
            if (_data.TryGetValue(type, out items))
                foreach (ItemBase item in items)
                    yield return item;
        }

        public int Count<T>() where T : ItemBase
        {
            HashSet<ItemBase> list;
            if (_data.TryGetValue(typeof(T), out list))
                return list.Count;
            return 0;
        }

        public int CountAll
        {
            get
            {
                int count = 0;
                foreach (var item in _data.Values)
                    count += item.Count;
                return count;
            }
        }

        public IEnumerable<ItemBase> GetAll
        {
            get
            {
                foreach (var itemList in _data.Values)
                    foreach (var item in itemList)
                        yield return item;
            }
        }

        public void Clear()
        {
            _data.Clear();
        }

        public IEnumerable<System.Type> GetTypes
        {
            get
            {
                foreach (var classList in _data.Keys)
                    yield return classList;
            }
        }

        public bool ContainsType(System.Type type)
        {
            return _data.ContainsKey(type);
        }

        /// <summary>
        /// A set that becomes empty stays in the dictionary, so ContainsType and GetTypes still
        /// report the type after its last item is removed.
        /// </summary>
        public bool Remove(ItemBase item)
        {
            HashSet<ItemBase> list;
            if (!_data.TryGetValue(item.GetType(), out list))
                return false;
            return list.Remove(item);
        }
    }
}
