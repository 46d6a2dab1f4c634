/*
 * Marker; ItemBase requires marked properties to match before comparing list items.
 */
using System;

namespace BelnoLin
{
    public class MustBeEqualForListItemComparingAttribute : Attribute
    {
        
    }
}
