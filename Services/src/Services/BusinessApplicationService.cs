/*
 * Base class for application services: it holds a service name and user tracking text, gives
 * access to a log4net logger, and has empty InitService and StopService hooks for subclasses to
 * override. WriteInfoMessage publishes an "Info" system event, named after the runtime type, that
 * carries the message text through the publish-subscribe service. By default a service reports
 * that it is not a singleton.
 */
using System;
using System.Reflection;

using log4net;

using Services.Interfaces;

using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;

namespace Services
{
	[Serializable]
	public abstract class BusinessApplicationService : IBusinessApplicationService
	{
		#region Contructor

		protected BusinessApplicationService()
		{
		}

		protected BusinessApplicationService(string aServiceName)
		{
			Name = aServiceName;
		}

		#endregion

		#region Private Members

		private string name;
		private string userInfo;
		/// <summary>
		/// The initializer runs in this class's constructor, so the logger is named after
		/// BusinessApplicationService for every subclass; being NonSerialized, it is null after
		/// deserialization because constructors do not run then.
		/// </summary>
		[NonSerialized]
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Properties

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		
		public ILog Log
		{
			get { return log; }
		}

		#endregion

		#region Public Methods

		public virtual void InitService()
		{
		}

		public virtual void StopService()
		{
		}

		public virtual bool IsSingleton
		{
			get
			{
				return false;
			}
		}

		#endregion
		#region Protected Methods

		protected void WriteInfoMessage(string message)
		{
			// The source is the runtime type's name, so a subclass's messages carry the subclass
			// name.
			SystemEvent evt = new SystemEvent("Info", GetType().Name);
			evt.AddArgument("Message", message);

			PublishSubscribeManager.GetService().Publish(evt);
		}

		public string UserTrackingInfo
		{
			get { return userInfo; }
			set { userInfo = value; }
		}

		#endregion
	}
}
