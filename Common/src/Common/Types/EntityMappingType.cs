/*
 * Names mapping directions between queries, XML and types; None is 4, so the default 0 is
 * QueryToType.
 */
namespace Common.Types
{
    public enum EntityMappingType
    {
        QueryToType,
        TypeToQuery,
        XmlToType,
        TypeToXml,
        None
    }
}
