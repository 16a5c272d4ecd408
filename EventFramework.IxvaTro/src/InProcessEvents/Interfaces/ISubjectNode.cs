/*
 * Describes one node in a tree of subjects. Each node holds a subject, a dot delimiter and a
 * dictionary of child nodes keyed by subject, and takes synchronous and non-synchronous subscriber
 * registrations for events. GetSynchronousCallbacks yields a list of CallBackInfo in the same form
 * that NotifyCallBacks takes, and NotifyCallBacks returns an int.
 */
using System.Collections.Generic;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.SystemEvents;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	/// <summary>
	/// Provides support for managing the Subjects
	/// </summary>
	interface ISubjectNode
		<
		W,
		X
		> where W : IValueNamePairCollection<X>
		where X : IValueNamePair
	{
		ISubject Subject
		{
			get;
			set;
		}

		IDotDelimeter Delimeter
		{
			get;
		}

		IDictionary<ISubject, ISubjectNode<W, X>>
			SubjectNodes
		{
			get;
		}


		void
			AddSubject(ISubject aSubject);

		ISubjectNode<W, X>
			AddSubjectNode(ISubject aSubject);

		void
			AddSubjectCollection(ISubjectCollection<IDotDelimeter>
				aSubjectCollection);

		ISubjectNode<W, X>
			FindSubjectNode(ISubject aSubject);

		/// <summary>
		/// Takes a whole subject collection rather than the single subject that FindSubjectNode
		/// takes.
		/// </summary>
		ISubjectNode<W, X>
			FindSubjectNodeFromSubjectCollection(
				ISubjectCollection<IDotDelimeter> aSubjectCollection);

		void
			RegisterSubscriber(IEnterpriseEvent theEvent, ProcessEnterpriseEvent aCallback);

		void
			RegisterNonSynchronousSubscriber(IEnterpriseEvent theEvent,
				ProcessEnterpriseEvent aCallback);
		
		void
			UnRegisterSubscriber(IEnterpriseEvent theEvent);

		/// <summary>
		/// Looks callbacks up by SystemEvent, while registering and unregistering take an
		/// IEnterpriseEvent.
		/// </summary>
		IList<CallBackInfo>
			GetSynchronousCallbacks(SystemEvent theEvent);

		int NotifyCallBacks(SystemEvent theEvent,
			IList<CallBackInfo> aListOfCallBacks);
		
		bool
			HasSubscribers();
	}
}
