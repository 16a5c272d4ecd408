/*
 * Names query kinds, with InsertUpdateDelete as a combined member beside the separate Insert,
 * Update and Delete.
 */
namespace Common.Types
{
    public enum QueryType
    {
        Select,
        InsertUpdateDelete,
        Insert,
        Update,
        Delete,
        StoredProcedure,
    }
}
