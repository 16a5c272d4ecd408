/*
 * Keeps most-recently-used lists of projects and of database connections in one settings object
 * shared by every instance, and turns stored connection entries back into connection objects. The
 * constructor loads both lists from Settings, or creates them on first use and saves them; a new
 * project list starts with the sample project. Each Update method moves the given entry to the
 * front, keeps at most five entries and saves Settings, so both lists run from newest to oldest.
 * Provider metadata and provider lookups come from DbProviderConfigurationManager.
 */
using System;
using System.Collections.Generic;

using Common.Types;

using Services.Properties;

using BusinessServices.StorageService.Interfaces;

using DBCommon;
using DBCommon.Common;

using DbCommon;
using DbCommon.Interfaces;

using IxvaTro.SystemMappings.Settings.Interfaces;

namespace BusinessServices.StorageService
{
	public class AppConfigService : Services.BusinessApplicationService, IAppConfigService
	{
		public AppConfigService()
		{
			// Settings is static, so every instance works on the same list objects; a list is
			// created and saved only when Settings holds none yet.
			if (Settings.RecentConnections != null)
			{
				this.RecentConnections = Settings.RecentConnections;
			}
			else
			{
				this.RecentConnections = new RecentItemList<RecentConnectionItem>();
				Settings.RecentConnections = this.RecentConnections;
				Settings.Save();
			}

			if (Settings.RecentProjects != null)
			{
				this.RecentProjects = Settings.RecentProjects;
			}
			else
			{
				RecentProjects = new RecentItemList<RecentProjectItem>();
				RecentProjects.Add(new RecentProjectItem(
				  Settings.SampleProjectName, Settings.SampleProjectUri));
				Settings.RecentProjects = this.RecentProjects;
				Settings.Save();
			}
		}

		/// <summary>
		/// Static, so it is created once and every AppConfigService instance reads and saves
		/// through it.
		/// </summary>
		public static Settings Settings = new Settings();
		public RecentItemList<RecentConnectionItem> RecentConnections;
		public RecentItemList<RecentProjectItem> RecentProjects;

		public void UpdateRecentProjects(IProjectSettings setting)
		{
			// The name is read through ISettings, so a setting object that does not implement
			// ISettings throws InvalidCastException here.
			string projName = ((ISettings)setting).Name;
			string projPath = setting.Path;

			RecentProjectItem item = new RecentProjectItem(projName, projPath);

			// Removing an equal entry before inserting keeps one entry per project, and a re-used
			// project moves to the front instead of appearing twice.
			if (RecentProjects.Items.Contains(item))
				RecentProjects.Remove(item);

			RecentProjects.Insert(0, item);

			// Trace: [A,B,C,D,E] updated with F becomes [F,A,B,C,D,E] after the insert, and the
			// rebuild keeps the first five, [F,A,B,C,D]; updating [A,B,C,D,E] with C gives
			// [C,A,B,D,E].
			if (RecentProjects.Count > 1)
			{
				RecentProjectItem[] items = RecentProjects.Items.ToArray().Clone() as RecentProjectItem[];

				if (items == null)
					return;

				RecentProjects.Items.Clear();
				for (int i = 0; (i < 5 && i < items.Length); i++)
				{
					RecentProjects.Add(items[i]);
				}

			}

			Settings.RecentProjects = RecentProjects;
			Settings.Save();
		}

		public RecentItemList<RecentProjectItem>  GetRecentProjectSettings()
		{
			// Returns the live list the service updates and saves, not a copy.
			return RecentProjects;
		}
        
		public void UpdateRecentDatabaseConnections(IDatabaseConnectionInfo info)
		{
			// The provider is kept only as its ProviderId; ToDatabaseConnectionInfo resolves it
			// back to a provider object.
			RecentConnectionItem item = new RecentConnectionItem(
				info.DatabaseType,
				info.ConnectionName,
				info.ConnectionString,
				info.ConnectionProvider.DbMetadata.ProviderId
										);

			if (RecentConnections.Items.Contains(item))
				RecentConnections.Remove(item);

			RecentConnections.Insert(0,item);

			if (RecentConnections.Count > 1)
			{

				RecentConnectionItem[] items = RecentConnections.Items.ToArray().Clone() as RecentConnectionItem[];

				if (items == null)
					return;

				RecentConnections.Items.Clear();
				for (int i = 0; (i < 5 && i < items.Length); i++)
				{
					RecentConnections.Add(items[i]);
				}

			}

			Settings.RecentConnections = this.RecentConnections;
			Settings.Save();
		}

		public IList<IDatabaseConnectionInfo> GetRecentDatabaseConnections()
		{
			// A new list is built on each call, newest first, with a new connection object for
			// each stored entry.
			IList<IDatabaseConnectionInfo> retList = new List<IDatabaseConnectionInfo>();
			foreach (RecentConnectionItem item in RecentConnections.Items)
			{
				retList.Add(ToDatabaseConnectionInfo(item));
			}
			return retList;
		}

	    public IList<IDbMetadata> GetProviderMetadata()
		{
			DbProviderConfigurationManager mgr = new DbProviderConfigurationManager();
			IList<IDbProvider> dbProviders = mgr.GetAllDbProviders();

			// Metadata comes back in the order the providers are returned by the configuration
			// manager.
			IList<IDbMetadata> retList = new List<IDbMetadata>(dbProviders.Count);

			foreach (IDbProvider svc in dbProviders)
			{
				retList.Add(svc.DbMetadata);
			}
			return retList;
		}
        
		public IDatabaseConnectionInfo ToDatabaseConnectionInfo(RecentConnectionItem node)
		{
			IDatabaseConnectionInfo info = new DatabaseConnectionInfo();
			info.ConnectionName = node.ConnectionName;
			// Looks up the provider by the id stored in the recent entry.
			IDbProvider provider = DbProviderConfigurationManager.GetDbProvider(node.DbProvider);
			info.ConnectionProvider = provider;
			info.ConnectionString = node.ConnectionString;
			info.DatabaseType = node.DatabaseType;
			return info;
		}

	}
}
