/*
 * Marks a property as a key, carrying a group name set once.
 */
using System;

namespace BelnoLin
{
    public class IsKeyAttribute : Attribute
    {
        public IsKeyAttribute(string groupName)
        {
            GroupName = groupName;
        }
        public string GroupName { get; private set; }
    }
}
