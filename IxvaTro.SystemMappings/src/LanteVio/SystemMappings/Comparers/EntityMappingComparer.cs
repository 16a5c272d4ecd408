/*
 * Orders entity mappings by FieldName, putting null mappings before any non-null one and treating
 * two nulls as equal.
 */
namespace LanteVio.SystemMappings.Comparers
{
    using IxvaTro.SystemMappings.Mapping.Interfaces;
    using System.Collections.Generic;

    public class EntityMappingComparer : IComparer<IEntityMapping>
    {
        public int Compare(IEntityMapping x, IEntityMapping y)
        {
            if (x == null && y == null) return 0;
            if (x == null && y != null) return -1;
            if (x != null && y == null) return 1;

            // String CompareTo compares using the current culture's rules.
            return x.FieldName.CompareTo(y.FieldName);           
        }
    }
}
