using System.Collections.Generic;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// Callback Collection
	/// </summary>
	interface ICallBackCollections
	{
		/// <summary>
		/// Callers may get null and must check for it.
		/// </summary>
		IList<CallBackInfo> SynchronousCallBacks
		{
			get;
		}

		IList<CallBackInfo> AsynchronousCallBacks
		{
			get;
		}
		// Provides the ability to add all
		// the callbacks in one class to another
		void AddCallBackCollection(ICallBackCollections aCallBackCollection);
	}
}
