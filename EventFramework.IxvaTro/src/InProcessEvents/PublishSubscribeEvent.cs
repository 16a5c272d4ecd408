using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using log4net;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.SystemEvents.Interfaces;
using EventFramework.IxvaTro.InProcessEvents.Exceptions;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// Primary and only publish and subscribe event model. 
	/// </summary>
	/// <typeparam name="W"></typeparam>
	/// <typeparam name="X"></typeparam>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	internal class PublishSubscribeEvent<W,X>:IPublishSubscribeEvent<W,X> 
		where W : IValueNamePairCollection<X>
			where X : IValueNamePair
	{
		//Logger
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		//Data members
		private IDotDelimeter delimeter;
		private ISubjectNodeMapCollection<W, X> map;

		#region Properties
		/// <summary>
		/// SubjectNode map collection.
		/// </summary>
		internal ISubjectNodeMapCollection<W, X> Map
		{
			get
			{
				return map;
			}
			set
			{
				map = value;
			}
		}

		/// <summary>
		/// Log4Net logger
		/// </summary>
		internal ILog Log
		{
			get
			{
				return log;
			}
		}

		/// <summary>
		/// Subject Delimeter collection
		/// </summary>
		internal IDotDelimeter Delimeter
		{
			get
			{
				return delimeter;
			}
			set
			{
				delimeter = value;
			}
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="aDelimeter"></param>
		public PublishSubscribeEvent(IDotDelimeter aDelimeter)
		{
			map = new SubjectNodeMapCollection<W, X>(aDelimeter);
			Delimeter = aDelimeter;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Method registers the callback into the SubjectMap
		/// option is controlled by the system event.
		/// </summary>
		/// <param name="anEvent"></param>
		/// <param name="aDelegateCallBack"></param>
		protected void RegisterSynchronousCallBack(ISystemEvent anEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack)
		{
			ISubjectCollection<IDotDelimeter> temp = anEvent.EventSubject;
			if (temp.IsWildCardSubjectExpression())
			{
				// Wildcard subscriptions are kept by the wildcard manager, keyed by sender ID and
				// subject, and never become subject nodes.
				Map.WildCardSubscriptionManager.AddSynchronousWildCardSubsciber(anEvent.ApplicationSenderID, temp, aDelegateCallBack);
			}
			else
			{
				// The node is added first so that the lookup below finds it for the first
				// subscriber as well. A null node means the map did not create one.
				Map.AddSubjectCollection(temp);
				ISubjectNode<W, X> node = Map.FindSubjectNodeFromCollection(temp);
				if (node != null)
				{
					node.RegisterSubscriber(anEvent, aDelegateCallBack);
				}
				else
				{
					throw new SubjectException("No Subject Node found for " + temp.ToString());
				}
			}
		}
		/// <summary>
		/// Method registers the callback into the SubjectMap
		/// option is controlled by the system event.
		/// </summary>
		/// <param name="anEvent"></param>
		/// <param name="aDelegateCallBack"></param>
		protected void RegisterAsynchronousCallBack(SystemEvent anEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack)
		{
			ISubjectCollection<IDotDelimeter> temp = anEvent.EventSubject;
			if (temp.IsWildCardSubjectExpression())
			{
				Map.WildCardSubscriptionManager.AddAsynchronousWildCardSubsciber(anEvent.ApplicationSenderID, temp, aDelegateCallBack);
			}
			else
			{
				Map.AddSubjectCollection(temp);
				ISubjectNode<W, X> node = Map.FindSubjectNodeFromCollection(temp);
				if (node != null)
				{
					node.RegisterNonSynchronousSubscriber(anEvent, aDelegateCallBack);
				}
				else
				{
					throw new SubjectException("No Subject Node found for " + temp.ToString());
				}
			}
		}

		/// <summary>
		/// Checks the event and determines if it is a valid event;
		/// </summary>
		/// <param name="anEvent"></param>
		protected void CheckEvent(SystemEvent anEvent)
		{
			if (anEvent == null)
				throw new ArgumentNullException("anEvent");
			if (anEvent.ApplicationSenderID == null)
				throw new ArgumentNullException("ApplicationSenderID");
			if (anEvent.EventSubject == null)
				throw new ArgumentNullException("EventSubject");
			// The null checks come first because this call dereferences EventSubject.
			if (!anEvent.EventSubject.IsSubjectCollectionValid())
				throw new SubjectException("Invalid Subject");
		}

		/// <summary>
		/// Checks the event to determine if it's a valid event and has a
		/// non wild card subject.
		/// </summary>
		/// <param name="anEvent"></param>
		protected void CheckEventForPublish(SystemEvent anEvent)
		{
			CheckEvent(anEvent);
			// Publishing needs a concrete subject. Subscribing goes through CheckEvent only, so
			// wildcards are allowed there.
			if (anEvent.EventSubject.IsWildCardSubjectExpression())
				throw new ArgumentException("Wildcards not supported");
		}

		/// <summary>
		/// Validates whether the event is valid. 
		/// </summary>
		/// <param name="anEvent"></param>
		protected void CheckEventForSubscribe(SystemEvent anEvent)
		{
			CheckEvent(anEvent);
		}

		protected ISubjectCollection<IDotDelimeter> BuildSubjectCollection(ISubject[] subjectArr)
		{
			ISubjectCollection<IDotDelimeter> returnCollection = new SubjectCollection<IDotDelimeter>(Delimeter);
			foreach (ISubject subject in subjectArr)
			{
				// This adds to SubjectStream directly, so nulls in the array are not filtered out
				// the way Add filters them.
				returnCollection.SubjectStream.Add(subject);
			}
			return returnCollection;
		}

		public delegate void RegisterDelegate(SystemEvent anEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack);

		/// <summary>
		/// Generic subscription module for subscribing to events.
		/// </summary>
		/// <param name="anEvent">Event Structure requesting subscription.</param>
		/// <param name="aDelegateCallBack">The method definition.</param>
		/// <param name="aRegisterDelegate">Wild card callback container.</param>
		protected void Subscribe(SystemEvent anEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack, RegisterDelegate aRegisterDelegate)
		{
			try
			{
				CheckEventForSubscribe(anEvent);
				
				aRegisterDelegate(anEvent, aDelegateCallBack);
			}
			catch (ArgumentNullException ex)
			{
				// Only ArgumentNullException is logged here. A SubjectException from CheckEvent or
				// from registration passes through without logging.
				Log.Error(ex.Message);
				throw ex;
			}
		}


		/// <summary>
		/// Notify's the synchronous listeners on PublishSubscribe Wild Card
		/// </summary>
		/// <param name="synchronousCalls"></param>
		/// <param name="anEvent"></param>
		/// <returns>The number messages dispatched.</returns>
		protected int PublishToSynchronousWildCardSubscribers(IList<CallBackInfo> synchronousCalls, SystemEvent anEvent)
		{
			int returnValue = 0;
			if (synchronousCalls != null)
			{
				if (synchronousCalls.Count > 0)
				{
					IEnumerator<CallBackInfo>	enums = synchronousCalls.GetEnumerator();
					try
					{
						while (enums.MoveNext())
						{
							CallBackInfo callBack = enums.Current;
							try
							{
								callBack.CallBackMethod(anEvent);
								returnValue++;
							}
							catch (Exception ex)
							{
								// A subscriber that throws is logged and skipped. Only calls that
								// return normally are counted.
								Log.Error(ex.Message);
							}
						}
					}
					finally
					{
						if (enums != null)
							enums.Dispose();
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Notify's the asynchronous listeners on PublishSubscribe Wild Card
		/// </summary>
		/// <param name="aSynchronousCalls"></param>
		/// <param name="anEvent"></param>
		/// <returns>The number messages dispatched</returns>
		protected int PublishToAsynchronousWildCardSubscribers(IList<CallBackInfo> aSynchronousCalls, SystemEvent anEvent)
		{
			int returnValue = 0;
			if (aSynchronousCalls != null)
			{
				AsynchThreadManager<W, X> asyncMgr = new AsynchThreadManager<W, X>(Log);
				IEnumerator<CallBackInfo> enums = aSynchronousCalls.GetEnumerator();
				try
				{
					while (enums.MoveNext())
					{
						CallBackInfo callBack = enums.Current;
						EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack = callBack.CallBackMethod;
						// Each callback is started in the background, and the count comes from the
						// manager's Run.
						IAsyncResult aResult = aDelegateCallBack.BeginInvoke(anEvent, null, null);
						AsynchResultThread<W, X> aThread = new AsynchResultThread<W, X>(aResult, aDelegateCallBack, Log);
						asyncMgr.AddAsynchThread(aThread);
					}
				}
				finally
				{
					if (enums != null)
						enums.Dispose();
				}
				returnValue = asyncMgr.Run();
			}
			return returnValue;
		}

		private IList<CallBackInfo> MergeCallBacks(IList<CallBackInfo> cbacks, IList<CallBackInfo> wildCardSynchro)
		{
			// When only one list is present, that list itself is returned, not a copy.
			if (cbacks != null && wildCardSynchro == null)
				return cbacks;
			else if (cbacks == null && wildCardSynchro != null)
				if (wildCardSynchro != null)
					return wildCardSynchro;

			if (!(cbacks == null && wildCardSynchro == null))
			{
				IEnumerator<CallBackInfo> enums = cbacks.GetEnumerator();
				try
				{
					while (enums.MoveNext())
					{
						CallBackInfo temp = enums.Current;
						// The node's callbacks are appended to the wildcard list itself, so
						// wildcard subscribers come first. If both lists are null, a new empty
						// list is returned.
						wildCardSynchro.Add(temp);
					}
				}
				finally
				{
					if (enums != null)
						enums.Dispose();
				}
				return wildCardSynchro;
			}
			return new List<CallBackInfo>();
		}

		internal bool IsEventAdvisory(SystemEvent anEvent)
		{
			// These are compared against the whole subject string. "ADVISORY_PUBLISH" is a single
			// subject and matches the subject given to generated advisories.
			return (anEvent.EventSubject.ToString().Equals("ADVISORY.SUBSCRIBE") ||
				anEvent.EventSubject.ToString().Equals("ADVISORY.UNSUSCRIBE")
				|| anEvent.EventSubject.ToString().Equals("ADVISORY_PUBLISH"));
		}
		/// <summary>
		/// Generates an Event advising of a Publish Event
		/// </summary>
		/// <param name="anEvent">Event in Flight to somebody.</param>
		/// <param name="callBacks">List of callbacks who will receive the event.</param>
		/// <returns></returns>
		protected SystemEvent GeneratePublishProcessAdvisoryEvent(SystemEvent anEvent, IList<CallBackInfo> callBacks)
		{
			SystemEvent advisoryEvent = new SystemEvent("ADVISORY_PUBLISH");
			advisoryEvent += anEvent;

			advisoryEvent.AddArgument("ADSVISORYEVENT", anEvent);
			advisoryEvent.AddArgument("ID", anEvent.ApplicationSenderID);
			advisoryEvent.AddArgument("ADVISORY.SUBSCRIBE", callBacks);
			advisoryEvent.AddArgument("AdvisoryAboutEvent", anEvent.EventSubject.ToString());
			return advisoryEvent;
		}

		internal IList<CallBackInfo> CopyCallBackList(IList<CallBackInfo> mergedCallbacks)
		{
			IList<CallBackInfo> returnValue = new List<CallBackInfo>(mergedCallbacks.Count);
			IEnumerator<CallBackInfo> enums = mergedCallbacks.GetEnumerator();
			try
			{
				while(enums.MoveNext())
				{
					CallBackInfo aCallBack = enums.Current;
					returnValue.Add(aCallBack);
				}
			}
			finally
			{
				if(enums!= null)enums.Dispose();
			}
			return returnValue;
		}

		/// <summary>
		/// The real publish event module 
		/// </summary>
		/// <param name="anEvent"></param>
		/// <param name="notifyCalls"></param>
		/// <returns></returns>
		internal int Pub(SystemEvent anEvent, out IList<CallBackInfo> notifyCalls)
		{
			int  notifySubscribersCount = 0;
			// A validation failure propagates to the caller, and nothing has been dispatched at
			// that point.
			CheckEventForPublish(anEvent);

			ISubjectCollection<IDotDelimeter> eventCol= anEvent.EventSubject;
			ISubjectNode<W, X> subjectNode = Map.FindSubjectNodeFromCollection(eventCol);

			// Pub relies on this query returning an object; the result is used without a null
			// check.
			ICallBackCollections wildCardEvents = Map.WildCardSubscriptionManager.QueryOnSubjectCollection(anEvent.EventSubject);
			if(subjectNode != null)
			{
				IList<CallBackInfo> subjectNodeSubscribers = subjectNode.GetSynchronousCallbacks(anEvent);
				IList<CallBackInfo> wildCardSynchro = wildCardEvents.SynchronousCallBacks;
				IList<CallBackInfo> mergedCallbacks =MergeCallBacks(subjectNodeSubscribers, wildCardSynchro);
				// notifyCalls gets its own list, so the advisory reports the recipients as they
				// stood at dispatch.
				notifyCalls =CopyCallBackList(mergedCallbacks);
				notifySubscribersCount = subjectNode.NotifyCallBacks(anEvent, mergedCallbacks);
			}
			else
			{
				notifySubscribersCount = PublishToSynchronousWildCardSubscribers(wildCardEvents.SynchronousCallBacks, anEvent);
				// In this branch notifyCalls is the wildcard manager's list itself, and it may be
				// null. Publish sends no advisory when it is null.
				notifyCalls = wildCardEvents.SynchronousCallBacks;
			}
			// Asynchronous wildcard subscribers are added to the count in both branches, but they
			// are not listed in notifyCalls.
			notifySubscribersCount += PublishToAsynchronousWildCardSubscribers(wildCardEvents.AsynchronousCallBacks, anEvent);

			
			return notifySubscribersCount;
		}

		#endregion
		#region IPublishSubscribeEvent<W,X> Members

		/// <summary>
		/// Publish a system event.
		/// </summary>
		/// <param name="anEvent"></param>
		/// <returns></returns>
		public int Publish(SystemEvent anEvent)
		{
			IList<CallBackInfo> notifyCalls=null ;
			int returnValue = Pub(anEvent, out notifyCalls);

			// Advisory subjects are excluded so that publishing an advisory does not produce
			// another one.
			if(!IsEventAdvisory(anEvent))
			{
				if(notifyCalls != null)
				{
					SystemEvent advisoryEvent = GeneratePublishProcessAdvisoryEvent(anEvent, notifyCalls);
					// The advisory goes through Pub, not Publish, so it never triggers a further
					// advisory. Its count is not added to the returned value.
					int temp = Pub(advisoryEvent, out notifyCalls);
				}
			}
			return returnValue;

		}

		/// <summary>
		/// Generic system event subscription.
		/// </summary>
		/// <param name="anEvent"></param>
		/// <param name="aDelegateCallBack"></param>
		public void Subscribe(SystemEvent anEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack)
		{
			// RegisterSynchronousCallBack takes ISystemEvent. It still binds to RegisterDelegate,
			// because a method group may take a base type of the delegate's parameter.
			Subscribe(anEvent, aDelegateCallBack, RegisterSynchronousCallBack);
		}

		public void SubscribeAsynchronous(SystemEvent anEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aDelegateCallBack)
		{
			Subscribe(anEvent, aDelegateCallBack, RegisterAsynchronousCallBack);
		}
		/// <summary>
		/// Permission checks before publish or subscribe are not supported.
		/// </summary>
		/// <param name="anEvent"></param>
		/// <param name="aDelegateCallBack"></param>
		/// <returns></returns>
		public bool AllowPublish(SystemEvent anEvent, EnterpriseEventDelegate.AllowProcessEnterpriseEvent aDelegateCallBack)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool AllowSubscribe(SystemEvent anEvent, EnterpriseEventDelegate.AllowProcessEnterpriseEvent aDelegateCallBack)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns a list of all subjects
		/// </summary>
		public ISubjectCollection<IDotDelimeter>[] Subjects
		{
			get
			{
				return Map.GetSubjectCollections();
			}
		}

		/// <summary>
		/// Will remove the event subscription.  
		/// 
		/// If the Subject is in the normal map, it pulls the subscription
		/// from there.
		/// 
		/// If the Subject is in the wild card map and It's the same ApplicationSenderID and
		/// EventSubject, the subscription is then removed.
		/// </summary>
		/// <param name="anEvent"></param>
		public void UnSubscribe(SystemEvent anEvent)
		{
			if(anEvent != null)
			{
				ISubjectCollection<IDotDelimeter> aSubjectCol = anEvent.EventSubject;
				if(aSubjectCol != null)
				{
					if(!aSubjectCol.IsWildCardSubjectExpression())
					{
						ISubjectNode<W, X> node = Map.FindSubjectNodeFromCollection(aSubjectCol);
						if(node!= null)
						{
							// An exact-subject unsubscribe does nothing if the node is missing or
							// has no subscribers. A null event or a null subject is ignored
							// without error.
							if(node.HasSubscribers())
							{
								node.UnRegisterSubscriber(anEvent);
							}
						}			
					}
					else
					{
						// Wildcard subscriptions are removed by subject and sender ID.
						Map.WildCardSubscriptionManager.RemoveCallBacksOnWildCardCollection(aSubjectCol, anEvent.ApplicationSenderID);
					}
				}
			}
		}
		#endregion
	}
}
