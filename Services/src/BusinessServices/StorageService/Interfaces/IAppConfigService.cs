/*
 * Contract for a business service that records and returns recent projects and database
 * connections and lists the provider metadata. ToDatabaseConnectionInfo turns a stored
 * RecentConnectionItem back into connection info.
 */
using System.Collections.Generic;

using Common.Types;

using DBCommon.Common;
using DbCommon.Interfaces;

using IxvaTro.SystemMappings.Settings.Interfaces;

using Services.Interfaces;

namespace BusinessServices.StorageService.Interfaces
{
    /// <summary>
    /// Keeps the recent projects and database connections in the user settings.
    /// </summary>
    public interface IAppConfigService : IBusinessApplicationService
    {
        void UpdateRecentProjects(IProjectSettings setting);

        RecentItemList<RecentProjectItem> GetRecentProjectSettings();

        void UpdateRecentDatabaseConnections(IDatabaseConnectionInfo info);

        IList<IDatabaseConnectionInfo> GetRecentDatabaseConnections();

        IList<IDbMetadata> GetProviderMetadata();

        IDatabaseConnectionInfo ToDatabaseConnectionInfo(RecentConnectionItem node);
    }
}
