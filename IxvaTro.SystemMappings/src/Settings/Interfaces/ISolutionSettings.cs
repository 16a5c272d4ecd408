using System.IO;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// A settings container describing a solution containing one or more projects to managed GeneratedFileObjects.
    /// </summary>
    public interface ISolutionSettings : ISettings
    {   
        /// <summary>
        /// Projects are held in the Projects collection. Adding and removing should go through
        /// these methods so the solution stays in step.
        /// </summary>
        void AddProjectToSolution(IProjectSettings aProjectSetting);

        void RemoveProjectFromSolution(IProjectSettings aProjectSetting);

        /// <summary>
        /// Looks a project up by name. It mirrors FindSettingByName on Projects, which ignores
        /// case.
        /// </summary>
        IProjectSettings FindProjectInSolution(string aProjectName);

        ISettingsCollection<IProjectSettings> Projects { get; }

        /// <summary>
        /// Location of the solution file on disk.
        /// </summary>
        FileInfo SolutionPath { get; set; }
    }
}
