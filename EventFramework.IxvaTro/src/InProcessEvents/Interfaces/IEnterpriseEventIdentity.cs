using System;
using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	/// <summary>
	/// Identifies the Enterprise Event by providing the 
	/// EnterpriseEvent with a subject
	/// </summary>
	public interface IEnterpriseEventIdentity : ICloneable
	{
		string
			ApplicationSenderID
		{
			get;
			set;
		}

		/// <summary>
		/// Dotted subject path used to route the event to subscribers, including wildcard ones.
		/// </summary>
		ISubjectCollection<IDotDelimeter>
			EventSubject
		{
			get;
		}

		ISubjectDelimeter
			GetDelimeter();

		DateTime
			EventDateTime
		{
			get;
			set;
		}
	}
}
