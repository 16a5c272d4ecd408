/*
 * Contract for a business service that stores and retrieves projects and solutions, either at a
 * path in a given StorageService.StorageFormat or through shorter overloads, and backs up a
 * project. Database projects have their own retrieve methods. BackupPostFix can be read and set.
 */
using IxvaTro.SystemMappings.Settings.Interfaces;

using Services.Interfaces;

namespace BusinessServices.StorageService.Interfaces
{
    /// <summary>
    /// Saves and loads solutions and projects.
    /// </summary>
    public interface IStorageService : IBusinessApplicationService
    {
        string BackupPostFix { get; set; }

        void StoreProject(string path, IProjectSettings settings, StorageService.StorageFormat format);

        void StoreProject(IProjectSettings settings);

        void BackupProject(IProjectSettings settings);

        void StoreSolution(string path, ISolutionSettings settings, StorageService.StorageFormat format);

        void StoreSolution(ISolutionSettings settings);

        IProjectSettings RetrieveDatabaseProject(string path, StorageService.StorageFormat format);

        IProjectSettings RetrieveDatabaseProject(string path);

        ISolutionSettings RetrieveSolution(string path, StorageService.StorageFormat format);

        IProjectSettings RetrieveProject(string path);

        ISolutionSettings RetrieveSolution(string path);
    }
}
