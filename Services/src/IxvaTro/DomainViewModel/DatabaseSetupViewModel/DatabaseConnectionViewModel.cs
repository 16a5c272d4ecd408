/*
 * Shows one database connection as a named item. The displayed text is the wrapped connection's
 * ConnectionName: reading or setting Text goes straight to it, bypassing the base text field and
 * the PresentationModified event. The hash code and equality that the base classes compute from
 * Text follow the connection name. A connection object must be assigned before Text is used.
 */
using System;
using Common.Types;
using DBCommon.Common;
using DbCommon.Interfaces;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel.DatabaseSetupViewModel
{
	[Serializable]
	public class DatabaseConnectionViewModel : ViewModel, Interfaces.IDatabaseConnectionViewModel
	{
		#region Constructors

		public DatabaseConnectionViewModel()
		{
		}

		public DatabaseConnectionViewModel(IDatabaseConnectionInfo aDbConnectionInfo) : this()
		{
			this.dbConnectionInfo = aDbConnectionInfo;
		}

		#endregion

		#region Overrides

		public override string Text
		{
			get
			{
				return dbConnectionInfo.ConnectionName;
			}
			set
			{
				dbConnectionInfo.ConnectionName = value;
			}
		}

		#endregion

		#region Internal member variables

		IDatabaseConnectionInfo dbConnectionInfo;

		#endregion

		#region Properties

		public IDatabaseConnectionInfo DbConnectionInfo
		{
			get { return dbConnectionInfo; }
			set { dbConnectionInfo = value; }
		}

		#endregion


	}
}
