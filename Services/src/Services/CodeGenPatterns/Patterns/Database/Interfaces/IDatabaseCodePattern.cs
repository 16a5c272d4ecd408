/*
 * Extends the base code pattern with database settings: project settings, database type,
 * connection string and name, and a flag that disables loading metadata relations.
 */
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces
{
    public interface IDatabaseCodePattern : ICodePattern
    {
        IDatabaseProjectSettings DatabaseProjectSetting { get; set; }
        bool DisableLoadMetadataRelations { get; set; }
        DatabaseType DatabaseType { get; set; }
        string ConnectionString { get; set; }
        string ConnectionName { get; set; }
    }
}
