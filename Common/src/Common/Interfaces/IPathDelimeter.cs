/*
 * Contract for the read-only separator string placed between path segments.
 */
namespace Common.Interfaces
{
    public interface IPathDelimeter
    {
        string Delimeter { get;}
    } 
}
