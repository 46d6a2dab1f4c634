using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace BelnoLin
{
    /// <summary>
    /// Collects items by reflecting over every public property, so only properties expose children.
    /// </summary>
    public static class ItemBaseExtensions
    {
        /// <summary>
        /// The items of type T held directly in the properties of the item, also those inside lists.
        /// </summary>
        public static HashSet<T> DirectChildren<T>(this ItemBase item) where T : ItemBase
        {
            HashSet<T> result = new HashSet<T>();
            foreach (PropertyInfo property in item.GetType().GetProperties())
            {
                object value = property.GetValue(item);
                // A property holding a T is taken whole. Other enumerables are walked one level
                // deep only. Strings are excluded because they enumerate as characters.
                if (value is T child)
                    result.Add(child);
                else if (value is IEnumerable list && !(value is string))
                    foreach (object entry in list)
                        if (entry is T listChild)
                            result.Add(listChild);
            }
            return result;
        }

        /// <summary>
        /// The items of type T held in the properties of the item, of its children, their children and so on.
        /// </summary>
        public static HashSet<T> AllChildren<T>(this ItemBase item) where T : ItemBase
        {
            HashSet<T> result = new HashSet<T>();
            // The root is not in seen, so a path leading back to it adds the root itself when it
            // is a T. seen.Add returning false stops cycles.
            HashSet<ItemBase> seen = item.DirectChildren<ItemBase>();
            Queue<ItemBase> open = new Queue<ItemBase>(seen);
            while (open.Count > 0)
            {
                ItemBase child = open.Dequeue();
                if (child is T found)
                    result.Add(found);
                foreach (ItemBase grandChild in child.DirectChildren<ItemBase>())
                    if (seen.Add(grandChild))
                        open.Enqueue(grandChild);
            }
            return result;
        }
    }
}
