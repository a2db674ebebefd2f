/*
 * Marker attribute with no data, placed on the fields that make up saved state.
 */
using System;

namespace DorraTec.Data
{
    public class SavableAttribute : Attribute
    {
        public SavableAttribute()
        {
        }
    }
}
