/*
 * Attribute that gathers the types passed to its constructor into a set, exposed as
 * ParentClassTypes; a type passed more than once ends up as a single entry.
 */
using System;
using System.Collections.Generic;

namespace BelnoLin
{
    public class IsDependentClassAttribute : Attribute
    {
        private readonly HashSet<Type> _dependentFromClass;

        public IsDependentClassAttribute(params Type[] dependentFromClass)
        {
            _dependentFromClass = new HashSet<Type>();
            foreach (Type type in dependentFromClass)
                _dependentFromClass.Add(type);
        }

        public HashSet<Type> ParentClassTypes
        {
            get
            {
                return _dependentFromClass;
            }
        }
    }
}
