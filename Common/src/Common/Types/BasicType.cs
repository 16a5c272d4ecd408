/*
 * Names the .NET value kinds a value can be classed as, with Object and Undefined as catch-alls;
 * String is 0, so an unset value reads as String.
 */
using System;

namespace Common.Types
{
    public enum BasicType
    {
        String,
        Int16,
        Int32,
        Int64,
        UInt16,
        UInt32,
        UInt64,
        Boolean,
        Single,
        Double,
        Decimal,
        DateTime,
        TimeSpan,
        Byte,
        SByte,
        Char,
        ByteArray,
        Guid,
        Object,
        Undefined
    }
}
