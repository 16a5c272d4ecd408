using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	/// <summary>
	/// This interface specifies a WildCardSubscriptionManager
	/// which is used to manage subjects that were subscribed
	/// with wildcards.
	/// </summary>
	interface IWildCardSubscriptionManager
	{
		// Provides a mechanism for a subscriber to 
		// subscribe to a subect expression
		// which contains a wildcard
		void 
			AddSynchronousWildCardSubsciber(
			string anApplicationID,
			ISubjectCollection<IDotDelimeter> aWildCardSubject,
			ProcessEnterpriseEvent callBackMethod);
		/// <summary>
		/// Provides a mechanism for a subscriber to 
		/// subscribe to a subject expression
		/// which contains a wildcard with an Asynchronous
		/// callback method
		/// </summary>
		/// <param name="anApplicationID"></param>
		/// <param name="aWildCardSubject"></param>
		/// <param name="callBackMethod"></param>
		void
			AddAsynchronousWildCardSubsciber(
			string anApplicationID,
			ISubjectCollection<IDotDelimeter> aWildCardSubject,
			ProcessEnterpriseEvent callBackMethod);

		/// <summary>
		/// Removes the subscriber from the specified wildcard
		/// </summary>
		/// <param name="anApplicationID"></param>
		/// <param name="aWildCardSubject"></param>
		void
			RemoveWildCardSubscriber(
			string anApplicationID,
			ISubjectCollection<IDotDelimeter> aWildCardSubject);
		/// <summary>
		/// Queries the Callback collections to see which 
		/// callback expressions the specified subject collection
		/// belongs to
		/// </summary>
		/// <param name="anExpression"></param>
		/// <returns></returns>
		ICallBackCollections
			QueryOnSubjectCollection(ISubjectCollection<IDotDelimeter>
			anExpression);

		/// <summary>
		/// Removes the wildcard subscriber from the wildcard
		/// collection
		/// </summary>
		/// <param name="aWildCardExpression"></param>
		/// <param name="anApplicationID"></param>
		void
			RemoveCallBacksOnWildCardCollection(
			ISubjectCollection<IDotDelimeter>
			aWildCardExpression,
			string anApplicationID
			);
	}
}
