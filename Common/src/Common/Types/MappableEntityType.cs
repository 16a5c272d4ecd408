/*
 * Names mappable entity kinds with explicit codes 1 to 7, so the default value 0 matches no
 * member.
 */
using System;

namespace Common.Types
{
    [Serializable()]
    public enum MappableEntityType
    {
        Database=1,
        Library=2,
        Type=3,
        Relational=4,
        XML=5,
        Query=6,
        Text=7
    }
}
