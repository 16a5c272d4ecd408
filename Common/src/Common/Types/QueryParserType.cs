/*
 * Names the query parser kinds: select, persist or stored procedure; Select is the default 0.
 */
namespace Common.Types
{
    public enum QueryParserType
    {
        Select,
        Persist,
        StoredProcedure,
    }
}
