/*
 * Declares the publish/subscribe contract for in-process events keyed by SystemEvent: publishing,
 * synchronous and asynchronous subscription with ProcessEnterpriseEvent callbacks, permission
 * checks that take AllowProcessEnterpriseEvent delegates, unsubscribing, and the array of subject
 * collections known to the event.
 */
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;

using EventFramework.IxvaTro.Interfaces;

using EventFramework.IxvaTro.SystemEvents;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	/// <summary>
	/// Defines the publish/subscribe interface of an Enterprise Event
	/// </summary>
	interface
		IPublishSubscribeEvent
	<
		W
		, X
	>
		where W : IValueNamePairCollection<X>
		where X : IValueNamePair
	{
		// Publish returns a status 
		int
			Publish(SystemEvent anEvent);

		void Subscribe(SystemEvent anEvent,
			ProcessEnterpriseEvent aDelegateCallBack);

		void
			SubscribeAsynchronous(SystemEvent anEvent,
				ProcessEnterpriseEvent aDelegateCallBack);

		/// <summary>
		/// AllowPublish and AllowSubscribe answer with a bool and take a different delegate type
		/// from Subscribe and SubscribeAsynchronous.
		/// </summary>
		bool
			AllowPublish(SystemEvent anEvent,
				AllowProcessEnterpriseEvent aDelegateCallBack);

		bool
			AllowSubscribe(SystemEvent anEvent,
				AllowProcessEnterpriseEvent aDelegateCallBack);

		void UnSubscribe(SystemEvent anEvent);

		ISubjectCollection<IDotDelimeter>[] 
			Subjects
		{			
			get;
		}
	}
}
