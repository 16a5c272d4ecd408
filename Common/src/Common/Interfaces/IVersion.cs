/*
 * Contract carrying a product version string and a schema version string.
 */
namespace Common.Interfaces
{
    public interface IVersion
    {
        string ProductVersion { get; set; }

        string SchemaVersion { get; set; }
    }
}
