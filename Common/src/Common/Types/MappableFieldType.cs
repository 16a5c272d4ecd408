/*
 * Names mappable field kinds: query columns and parameters, simple-type properties and member
 * fields, and stored procedure parameters.
 */
using System;

namespace Common.Types
{
    [Serializable()]
    public enum MappableFieldType
    {
        QueryColumn,
        QueryParameter,
        SimpleTypeProperty,
        SimpleTypeMemberfield,
        StoredProcParameter
    }
}
