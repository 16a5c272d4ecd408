/*
 * Declares ways to build a tree view model: from a file, as an empty database solution, from
 * solution settings, or from project settings as a mapping view.
 */
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.Interfaces;

namespace Services.SolutionServices.Interfaces
{
    public interface ISolutionService : IBusinessApplicationService
    {
        ITreeViewModel BuildSolutionFromFile(string aFileName);
        ITreeViewModel CreateEmptyDatabaseSolution();

        ITreeViewModel BuildSolutionViewFromSettings(
            ISolutionSettings aSolutionSettings);

        ITreeViewModel BuildMappingViewFromSettings(
            IProjectSettings aProjectSettings);
    }
}
