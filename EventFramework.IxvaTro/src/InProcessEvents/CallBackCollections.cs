using System;
using System.Collections.Generic;
using EventFramework.IxvaTro.InProcessEvents.Exceptions;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// This collection manages callbacks
	/// </summary>
	class CallBackCollections : ICallBackCollections
	{
		/// <summary>
		/// List of Synchromous CallBacks
		/// </summary>
		private IList<CallBackInfo>
			synchronousCallBacks = new List<CallBackInfo>();
		/// <summary>
		/// List of Asynch Callbacks
		/// </summary>
		private IList<CallBackInfo>
			asynchronousCallBacks = new List<CallBackInfo>();

		/// <summary>
		/// Adds the new callbackInfo to the list of CallBacks
		/// CallBacks will not be added to the list if the 
		/// appID already exists.  An exception will be thrown
		/// if the appID exists!
		/// </summary>
		/// <param name="aCallBackInfo">New Callback</param>
		/// <param name="callBacks">Destination List of Callbacks</param>
		private void AddToCallBackList(CallBackInfo aCallBackInfo, 
			IList<CallBackInfo> callBacks)
		{
			// Each application ID can appear at most once per list, and synchronous and
			// asynchronous lists are checked separately.
			if( (callBacks == null)
					|| (aCallBackInfo== null))
				throw new ArgumentNullException();
			if(SearchCallBackList(aCallBackInfo.ApplicationID, 
				callBacks)== null)
			{
				// Add the aCallBackInfo to the collection
				callBacks.Add(aCallBackInfo);
			}
			else
			{
				throw new CallBackException("ApplicationID " + 
					aCallBackInfo.ApplicationID + " exists!");
			}
		}

		/// <summary>
		/// Returns a list of callbacks that correspond to the
		/// appID
		/// </summary>
		/// <param name="anApplicationID"></param>
		/// <returns></returns>
		public IList<CallBackInfo> FindCallBackInfo(string anApplicationID)
		{
			IList<CallBackInfo> theCallBackInfo = new List<CallBackInfo>();

			// The result has zero, one or two entries. The asynchronous match, if any, comes
			// first.
			CallBackInfo foundCallBackInfo = SearchCallBackList(anApplicationID, 
				AsynchronousCallBacks);
			
			if(foundCallBackInfo != null)
				theCallBackInfo.Add(foundCallBackInfo);
			
			CallBackInfo foundInSynhcChain = SearchCallBackList(anApplicationID,
				SynchronousCallBacks);

			if(foundInSynhcChain != null)
				theCallBackInfo.Add(foundInSynhcChain);

			return theCallBackInfo;
		}

		/// <summary>
		/// Searches for a callback based on appID
		/// </summary>
		/// <param name="anApplicationID"></param>
		/// <param name="callBacks"></param>
		/// <returns></returns>
		private CallBackInfo SearchCallBackList(string anApplicationID, 
			IList<CallBackInfo> callBacks)
		{
			if(callBacks != null)
			{
				int numOfCallBackInfo = callBacks.Count;
				for(int i=0; i < numOfCallBackInfo; i++)
				{
					// Matching is an ordinal string comparison. A stored null ApplicationID throws
					// here.
					if(callBacks[i].ApplicationID.Equals(anApplicationID))
					{
						return callBacks[i];
					}
				}
				// We have not found the callback!
				return null;
			}
			return null;
		}

		#region ICallBackCollections Members
		/// <summary>
		/// Adds a synchronous callback
		/// </summary>
		/// <param name="aCallBackInfo"></param>
		internal void AddSynchronousCallBack(CallBackInfo aCallBackInfo)
		{
			AddToCallBackList(aCallBackInfo, SynchronousCallBacks);
		}
		/// <summary>
		/// Add a Asynchronous Callback
		/// </summary>
		/// <param name="aCallBackInfo"></param>
		internal void AddAsynchronousCallBack(CallBackInfo aCallBackInfo)
		{
			AddToCallBackList(aCallBackInfo, AsynchronousCallBacks);
		}

		private void RemoveCallBackFromList(string anApplicationID,
			IList<CallBackInfo> callBacks)
		{
			if(callBacks != null)
			{
				int count = callBacks.Count;
				// Only the first match is removed. The break also stops the loop before the
				// shrunken list is indexed past its end.
				for(int i=0; i < count; i++)
				{
					if(callBacks[i].ApplicationID.Equals(anApplicationID))
					{
						callBacks.RemoveAt(i);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Removes the given ApplicationID from the collection
		/// </summary>
		/// <param name="anApplicationID"></param>
		internal void RemoveCallBack(string anApplicationID)
		{
			// Removes from both lists. An application ID missing from either list is ignored.
			RemoveSynchronousCallBackFromList(anApplicationID);
			RemoveAsynchronousCallBackFromList(anApplicationID);
		}

		private void RemoveSynchronousCallBackFromList(string anApplicationID)
		{
			RemoveCallBackFromList(anApplicationID, SynchronousCallBacks);
		}

		private void RemoveAsynchronousCallBackFromList(string anApplicationID)
		{
			RemoveCallBackFromList(anApplicationID, AsynchronousCallBacks);
		}
		/// <summary>
		/// Gets and Sets the Synchronous list of CallBackInfo
		/// </summary>
		public IList<CallBackInfo> SynchronousCallBacks
		{
			get
			{
				return synchronousCallBacks;
			}
			set
			{
				// A null list disables adding for that kind. Search and removal treat it as empty.
				synchronousCallBacks = value;
			}
		}
		/// <summary>
		/// Gets and Sets the list of Asynchronous 
		/// call backs
		/// </summary>
		public IList<CallBackInfo> AsynchronousCallBacks
		{
			get
			{
				return asynchronousCallBacks;
			}
			set
			{
				asynchronousCallBacks = value;
			}
		}

		/// <summary>
		/// Add a new collection of callbacks
		/// </summary>
		/// <param name="aCallBackCollection"></param>
		public void AddCallBackCollection(ICallBackCollections aCallBackCollection)
		{
			// Each callback is added through the duplicate check, so an application ID already
			// present here throws CallBackException.
			if(aCallBackCollection == null)
				return;	// There is nothing to add to the set

			IList<CallBackInfo> subscribers =
				aCallBackCollection.SynchronousCallBacks;

			if(subscribers != null)
			{
				foreach(CallBackInfo info in subscribers)
				{
					// Add to the set
					AddSynchronousCallBack(info);
				}
			}
			
			// Add All the asynchronous Call
			subscribers =
				aCallBackCollection.AsynchronousCallBacks;

			if(subscribers != null)
			{
				foreach(CallBackInfo info in subscribers)
				{
					AddAsynchronousCallBack(info);
				}
			}
		}
		#endregion
	}
}
