/*
 * Declares the base of the pattern hierarchy: a read-only name, the supported project types,
 * settable project settings, a generate call and a validation check.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Interfaces
{
    public interface ICodePattern
    {
        string PatternName { get; }
        IList<ProjectType> SupportedProjectTypes { get;}

        IProjectSettings ProjectSetting { get; set; }

        void GenerateCode();
        bool ValidatePatternCodeGeneration();
    }
}
