/*
 * Marker attribute; ItemBaseDatastore.Add only stores items whose type carries it, including by
 * inheritance.
 */
using System;

namespace BelnoLin
{
    public class IsIndependentClassAttribute : Attribute
    {

    }
}
