/*
 * Names how query columns or parameters pair with simple-type properties or member fields; default
 * 0 is QueryColumnToSimpleTypeProperty.
 */
namespace Common.Types
{
    public enum FieldMappingType
    {
        QueryColumnToSimpleTypeProperty,
        QueryColumnToSimpleTypeMember,
        PropertyToQueryParameter,
        MemberToQueryParameter,
        None
    }
}
