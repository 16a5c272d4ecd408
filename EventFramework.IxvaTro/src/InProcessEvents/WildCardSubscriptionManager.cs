using System;
using System.Collections.Generic;
using EventFramework.IxvaTro.Interfaces;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
using EventFramework.IxvaTro.InProcessEvents;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// This class is responsible for Managing WildCard
	/// Subscriptions
	/// </summary>
	class WildCardSubscriptionManager : Interfaces.IWildCardSubscriptionManager
	{
		/// <summary>
		/// WildCards Expression that were subscribed to
		/// </summary>
		private IDictionary<ISubjectCollection<IDotDelimeter>, CallBackCollections>
			wildCards = new Dictionary<ISubjectCollection<IDotDelimeter>, CallBackCollections>();

		/// <summary>
		/// Returns the Wildcard Subscriptions
		/// </summary>
		public IDictionary<ISubjectCollection<IDotDelimeter>, CallBackCollections>
			WildCards
		{
			// Hands out the live dictionary, so callers can change it without taking objectLock.
			get
			{
				return wildCards;
			}
		}
		/// <summary>
		/// Object lock
		/// </summary>
		private object objectLock = new object();

		/// <summary>
		/// Adds a list of callbacks to the destination collection
		/// </summary>
		/// <param name="callBacks">Destination collection</param>
		/// <param name="callBacksToBeAdded">Collection to be added</param>
		private void AddCallBackListToList(IList<CallBackInfo> callBacks, 
			IList<CallBackInfo> callBacksToBeAdded)
		{
			// A null source or destination is ignored rather than reported.
			if((callBacks != null) 
					&& (callBacksToBeAdded != null))
			{
				int count = callBacksToBeAdded.Count;
				for(int i=0; i < count; i++)
				{
					callBacks.Add(callBacksToBeAdded[i]);
				}
			}
		}

		/// <summary>
		/// Add callbacks to existing callbacks 
		/// in the Wildcard store
		/// </summary>
		/// <param name="callBacks">Callbacks which were 
		/// subscribed to a specific subject</param>
		/// <param name="callBacksToBeAdded">the new Synchronous 
		/// callbacks</param>
		protected void AddCallBacksToList(IList<CallBackInfo> callBacks,
			CallBackCollections callBacksToBeAdded)
		{
			// Asynchronous callbacks are appended before synchronous ones, so the result keeps
			// that order.
			if((callBacks != null) 
					&& (callBacksToBeAdded != null))
			{
				// Add Asynchronous Callbacks
				IList<CallBackInfo> asynchronousCallBacks = 
					callBacksToBeAdded.AsynchronousCallBacks;

				if(asynchronousCallBacks != null)
					AddCallBackListToList(callBacks, asynchronousCallBacks);
				
				// Add Synchronous Callbacks
				IList<CallBackInfo> synchronousCallBacks =
					callBacksToBeAdded.SynchronousCallBacks;
				
				if(synchronousCallBacks != null)
					AddCallBackListToList(callBacks, synchronousCallBacks);
			}
		}

		/// <summary>
		/// Removes the subject from the collection if 
		/// the subject is at the front of the list
		/// </summary>
		/// <param name="aSubject"></param>
		/// <param name="aSubjectCollection"></param>
		/// <returns></returns>
		protected bool RemoveSubject(ISubject aSubject, 
			ISubjectCollection<IDotDelimeter> aSubjectCollection)
		{
			// Consumes the collection from the front, one subject per call. Null or empty input
			// never matches.
			if(aSubjectCollection == null)
				return false;
			if(aSubjectCollection.Length == 0)
				return false;
			// Matches only the first element. A subject found further along does not count.
			if(aSubjectCollection.GetFirst().Equals(aSubject))
			{
				aSubjectCollection.Remove(aSubject);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Checks to see if the specified subject expression
		/// is part of the wild card expression
		/// </summary>
		/// <param name="aSubjectExpr"></param>
		/// <param name="aWildCardExpr"></param>
		/// <returns></returns>
		protected bool SubjectExprBelongsToWildCardExpr(ISubjectCollection<IDotDelimeter> aSubjectExpr,
			ISubjectCollection<IDotDelimeter> aWildCardExpr)
		{
			// A match needs every non-wildcard subject before the first wildcard to equal the
			// event's subjects in the same order. For example, Root.Patient.* matches
			// Root.Patient.Admit but not Root.Visit.Admit.
			if((aSubjectExpr == null) 
				|| (aWildCardExpr == null))
				return false;

			// Check to see if the WildCardExpression is valid
            if (aWildCardExpr.IsWildCardSubjectExpression() == false)
				return false; // Not a wildcard expression
			
			// Make a Clone of the SubjectCollection
			ISubjectCollection<IDotDelimeter> subjectCollection =
				aSubjectExpr.Clone() as ISubjectCollection<IDotDelimeter>;

			foreach(ISubject aSubject in aWildCardExpr)
			{
				// Anything after the first wildcard is never compared.
				if(aSubject.IsWildCard()) // The expression was found
					return true;
				if(RemoveSubject(aSubject, subjectCollection) == false)
					return false;	// Subject from Wildcard collection
									// was not found in the subject collection
			}

			// If we get out here, then we have not
			// been able to prove that the SubjectCollection
			// Expression that is given to us does not
			// belong to this WildCard Expression
			return false;
		}

		/// <summary>
		/// Queries the collection for wildcard expressions
		/// that the subjectCollection belongs to
		/// </summary>
		/// <param name="anExpression"></param>
		/// <returns></returns>
		public ICallBackCollections QueryOnSubjectCollection(
			ISubjectCollection<IDotDelimeter> anExpression)
		{
			// The lock keeps the dictionary from changing while its keys are enumerated.
			lock(objectLock)
			{
				if(anExpression == null)
					return null;
				// Only concrete subjects are matched. Querying with a wildcard expression gives
				// null, not an empty result.
				if(anExpression.IsWildCardSubjectExpression())
					return null;
				
				ICallBackCollections callBacks =
					new CallBackCollections();
				
				ICollection<ISubjectCollection<IDotDelimeter>> 
						keys = WildCards.Keys;

				foreach(ISubjectCollection<IDotDelimeter> key in keys)
				{
					if(SubjectExprBelongsToWildCardExpr(anExpression, key))
					{
						CallBackCollections wildCardSusbcribers =
							WildCards[key];
						// Merging throws CallBackException when the same application ID sits in
						// two matching wildcard subscriptions.
						callBacks.AddCallBackCollection(wildCardSusbcribers);
					}
				}

				return callBacks;
			}
		}
		/// <summary>
		/// Find Subsets of the given wildcard collection and 
		/// return the callbacks associated with these wild card
		/// expressions
		/// </summary>
		/// <param name="aWildCardExpression"></param>
		/// <returns></returns>
		public IList<CallBackInfo> 
			FindSubsetsOfWildCardCollection(
				ISubjectCollection<IDotDelimeter> aWildCardExpression,
				string anApplicationID)
		{
			
			// Returns null when the expression is null or has no wildcard. Otherwise the list may
			// be empty but is never null.
			lock(objectLock)
			{
				IList<CallBackInfo> callBackInfo = new List<CallBackInfo>();
				if(aWildCardExpression != null)
				{
					// Make sure we are dealing with a wildcard expression
					if(aWildCardExpression.IsWildCardSubjectExpression())
					{
						// Create a wildcard subject
						StringSubject wildCardSubject
							= new StringSubject("*");
						// Create the Search Map
						ISubjectCollection<IDotDelimeter> searchExpression
							= new SubjectCollection<IDotDelimeter>(
							new DotDelimeter());

						// Stops at the first wildcard in the given expression, so later subjects
						// are never looked up.
						foreach(ISubject subject in aWildCardExpression)
						{
							// Do not add the wild character
							if(subject.Equals(wildCardSubject))
								return callBackInfo; // Done with the subject
							// The search expression grows by one subject each step, keeps a single
							// trailing wildcard, and is looked up in WildCards after every step.
							if(searchExpression.Length > 0)
								searchExpression.Remove(wildCardSubject);
							searchExpression.Add(subject);

							// Add the Wildcard
							searchExpression.Add(wildCardSubject);
							
							if(WildCards.ContainsKey(searchExpression))
							{
								CallBackCollections collection
									= WildCards[searchExpression];
								// Add the new Subscribers
								IList<CallBackInfo> wildCardCallBacks
									= collection.FindCallBackInfo(anApplicationID);
								foreach(CallBackInfo aCallBackInfo in
									wildCardCallBacks)
								{
									callBackInfo.Add(aCallBackInfo);
								}
							}
						}
						return callBackInfo;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Removes the specified wildcard callback from the 
		/// wildcard subscription.  This method only removes
		/// the wildcard callback on the exact match of the 
		/// wildcard expression!!!!
		/// </summary>
		/// <remarks> E.G. a callback registered to Root.Patient.*
		/// will not be removed by the expression *.Patient!
		/// The expression should be Root.Patient.*</remarks>
		/// <param name="anApplicationID"></param>
		/// <param name="aWildCardExpression"></param>
		public void RemoveCallBacksOnWildCardCollection(
			ISubjectCollection<IDotDelimeter> aWildCardExpression,
			string anApplicationID)
		{
			// Only an exact key match is touched. An unknown expression or application ID is
			// ignored without error.
			lock(objectLock)
			{
				if(aWildCardExpression != null)
				{
					// Make sure we are dealing with a wildcard expression
					if(aWildCardExpression.IsWildCardSubjectExpression())
					{
						if(WildCards.ContainsKey(aWildCardExpression))
						{
							CallBackCollections callBacks
								= WildCards[aWildCardExpression];
							callBacks.RemoveCallBack(anApplicationID);
						}
					}
				}
			}
		}
		/// <summary>
		/// Add a synchronous callback for the specified wildcard
		/// </summary>
		/// <param name="anApplicationID"></param>
		/// <param name="aWildCardSubject"></param>
		/// <param name="callBackMethod"></param>
		public void
			AddSynchronousWildCardSubsciber(string anApplicationID,
			ISubjectCollection<IDotDelimeter> aWildCardSubject,
			ProcessEnterpriseEvent callBackMethod)
		{
			
			// Expressions without a wildcard are silently ignored.
			lock(objectLock)
			{
				if(aWildCardSubject != null)
				{
					// Make sure that this is a wild card match
					if(aWildCardSubject.IsWildCardSubjectExpression())
					{
						// Check to see if the Wildcard
						// has already been added!
						CallBackCollections callBackCollections = null;
						// Keys are stored as given, so the caller must not change the collection
						// after subscribing or lookups by equality will miss it.
						if(WildCards.ContainsKey(aWildCardSubject))
						{
							callBackCollections = WildCards[aWildCardSubject];
						}
						else
						{
							callBackCollections = new CallBackCollections();
							WildCards[aWildCardSubject] = callBackCollections;
						}
						// Throws CallBackException if this application ID already holds a
						// synchronous callback on the same expression.
						callBackCollections.AddSynchronousCallBack(
							new CallBackInfo(anApplicationID, callBackMethod));
					}
				}
			}
		}
		/// <summary>
		/// Add a Asynchronous callback for the specified wildcard
		/// </summary>
		/// <param name="anApplicationID">AppID</param>
		/// <param name="aWildCardSubject">WildCard expression</param>
		/// <param name="callBackMethod">Callback Expression</param>
		public void
			AddAsynchronousWildCardSubsciber(string anApplicationID,
			ISubjectCollection<IDotDelimeter> aWildCardSubject,
			ProcessEnterpriseEvent callBackMethod)
		{
			lock(objectLock)
			{
				if(aWildCardSubject != null)
				{
					// Make sure that this is a wild card match
					if(aWildCardSubject.IsWildCardSubjectExpression())
					{
						// Check to see if the Wildcard
						// has already been added!
						CallBackCollections callBackCollections = null;
						if(WildCards.ContainsKey(aWildCardSubject))
						{
							callBackCollections = WildCards[aWildCardSubject];
						}
						else
						{
							callBackCollections = new CallBackCollections();
							WildCards[aWildCardSubject] = callBackCollections;
						}
						// Throws CallBackException if this application ID already holds an
						// asynchronous callback on the same expression.
						callBackCollections.AddAsynchronousCallBack(
							new CallBackInfo(anApplicationID, callBackMethod));
					}
				}
			}
		}
		/// <summary>
		/// Remove a WildCard Subscriber
		/// </summary>
		/// <param name="anApplicationID">ApplicationID</param>
		/// <param name="aWildCardSubject">WildCard subject</param>
		public void
			RemoveWildCardSubscriber(string anApplicationID,
			ISubjectCollection<IDotDelimeter> aWildCardSubject)
		{
			lock(objectLock)
			{
				// A null application ID makes this call do nothing.
				if(anApplicationID != null)
				{
					if(aWildCardSubject != null)
					{
						// Make sure that this is a wild card match
						if(aWildCardSubject.IsWildCardSubjectExpression())
						{
							if(WildCards.ContainsKey(aWildCardSubject)==true)
							{
								CallBackCollections callBackCollections
									= WildCards[aWildCardSubject];
								// Removes the application's synchronous and asynchronous callbacks
								// on this exact expression. The key stays even when it is left
								// empty.
								callBackCollections.RemoveCallBack(anApplicationID);
							}
						}
					}
				}
			}
		}
	}
}
