using System;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// This class manages Callback Information
	/// </summary>
	public class CallBackInfo : IEquatable<CallBackInfo>
	{
		/// <summary>
		/// ApplicationIDs
		/// </summary>
		private String applicationID;

		/// <summary>
		/// Callback method
		/// </summary>
		private ProcessEnterpriseEvent callBackMethod;

		/// <summary>
		/// Callback Method exposed for get/set access
		/// </summary>
		public ProcessEnterpriseEvent CallBackMethod
		{
			get
			{
				return callBackMethod;
			}
			set
			{
				callBackMethod = value;
			}
		}

		/// <summary>
		/// Creates the Callback Information
		/// </summary>
		/// <param name="anApplicationID"></param>
		/// <param name="aCallBack"></param>
		public CallBackInfo(String anApplicationID, 
			ProcessEnterpriseEvent aCallBack)
		{
			// ApplicationID must not be null. Equality checks and GetHashCode call methods on it.
			ApplicationID = anApplicationID;
			CallBackMethod = aCallBack;
		}

		/// <summary>
		/// Equals overiden
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		/// <summary>
		/// Gets the HashCode
		/// Overriden method
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash is taken from ApplicationID alone, so a null ID throws here.
			return ApplicationID.GetHashCode();
		}
		/// <summary>
		/// Gets and Sets the ApplicationID
		/// </summary>
		public string ApplicationID
		{
			get
			{
				return applicationID;
			}
			set
			{
				applicationID = value;
			}
		}

		#region IEquatable<CallBackInfo> Members

		/// <summary>
		/// Checks to see if the Callbacks are the same
		/// </summary>
		/// <remarks>
		/// The callbacks can be established to be the same
		/// if the ApplicationIDs are the same
		/// </remarks>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(CallBackInfo other)
		{
			if(other == null)
				return false;
			// Identity is the application ID only, so two different callback methods from one
			// application count as equal.
			return ApplicationID.Equals(other.ApplicationID);
		}

		#endregion
	}
}
