/*
 * Forms one node of a subject tree and holds the subscribers for that node. Children are keyed by
 * ISubject in a per-node dictionary, so a sequence of subjects becomes a path downward from this
 * node; AddSubjectCollection builds that path and FindSubjectNodeFromSubjectCollection follows it.
 * Each node keeps two callback tables keyed by the sender's application ID: one whose callbacks
 * are called in-line and one whose callbacks are started asynchronously. Register and UnRegister
 * edit these tables. NotifyCallBacks fires the asynchronous subscribers and then a caller-supplied
 * list of synchronous ones, such as the snapshot that GetSynchronousCallbacks returns. One private
 * lock guards the tables across these calls.
 */
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;

using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
using EventFramework.IxvaTro.Interfaces;
namespace EventFramework.IxvaTro.InProcessEvents
{
	internal class SubjectNode<W,X> : ISubjectNode<W, X>
		where W : IValueNamePairCollection<X>
		where X : IValueNamePair
	{
		
		/// <summary>
		/// Per-node lock taken by the registration, snapshot and notify methods. Monitor locks are
		/// re-entrant, so NotifyCallBacks can hold it while NotifyNonSynchronousCallBacks takes it
		/// again on the same thread.
		/// </summary>
		private object lockObject = new object();
        protected ILog Log
        {
            get { return log; }
        }
        private ISubject subject;

        protected IDictionary<string, ProcessEnterpriseEvent> SynchroCallBacks
        {
            get { return synchrocallBacks; }
        }

        protected IDictionary<string, ProcessEnterpriseEvent> NonSynchrocallBacks
        {
            get { return nonSynchrocallBacks; }
        }

        /// <summary>
        /// Children of this node; lookups rely on ISubject's Equals and GetHashCode, so two
        /// subjects that compare equal share one child.
        /// </summary>
        private IDictionary<ISubject, ISubjectNode<W,X>> subjectNodes = new Dictionary<ISubject, ISubjectNode<W,X>>();
        /// <summary>
        /// Subscribers called in-line during notification, one callback per application sender ID;
        /// registering the same ID again replaces the earlier callback.
        /// </summary>
        private IDictionary<string, ProcessEnterpriseEvent> synchrocallBacks = new Dictionary<string, ProcessEnterpriseEvent>();
        /// <summary>
        /// Subscribers started with BeginInvoke during notification, keyed by sender ID in the same
        /// way.
        /// </summary>
        private IDictionary<string, ProcessEnterpriseEvent> nonSynchrocallBacks = new Dictionary<string, ProcessEnterpriseEvent>();
        private IDotDelimeter delimeter;
		private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SubjectNode(ISubject aSubject, IDotDelimeter aDelimeter)
        {
            Subject = aSubject;
        }

        public ISubject Subject
        {
            get { return subject; }
            set { subject = value;}
        }

        public IDictionary<ISubject, ISubjectNode<W, X>> SubjectNodes
        {
            get { return subjectNodes; }
        }

        public void AddSubject(ISubject aSubject)
        {
            // A subject that is already present is ignored, which leaves its existing child and
            // that child's subtree untouched.
            if (!SubjectNodes.ContainsKey(aSubject))
            {
                SubjectNodes.Add(aSubject, new SubjectNode<W, X>(aSubject, Delimeter));
            }
        }
        /// <summary>
        /// Unlike AddSubject, this returns the newly created child, or null when the subject
        /// already exists, so callers must look up an existing child themselves.
        /// </summary>
        public ISubjectNode<W,X> AddSubjectNode(ISubject aSubject)
        {
            if (!SubjectNodes.ContainsKey(aSubject))
            {
                ISubjectNode<W, X> aSubjectNode = new SubjectNode<W, X>(aSubject, Delimeter); ;
                SubjectNodes.Add(aSubject, aSubjectNode );
                return aSubjectNode;
            }
            else
                return null;
        }
        /// <summary>
        /// From the given node, go through the list in SubjectNodes to see if the node or
        /// one of its descendants has the subject.  The matching method is recursive, getting
        /// called with the child nodes of the node, until the whole tree is traversed
        /// </summary>
        protected ISubjectNode<W,X> FindSubjectNode(ISubject aSubject, ISubjectNode<W, X> aSubjectNode)
        {
            // Depth-first: this node is checked first, then each child subtree in dictionary
            // enumeration order. The first match found wins, and null means nothing in the subtree
            // matched.
            if (aSubjectNode.Subject.Equals(aSubject))
            {
                return aSubjectNode;
            }
            else /*Subject does not match */
            {
                IDictionary<ISubject, ISubjectNode<W, X>> dictionary = aSubjectNode.SubjectNodes;
                ICollection<ISubject> keys = dictionary.Keys;
                foreach (ISubject subjecttemp in keys)
                {
                    ISubjectNode<W, X> found = FindSubjectNode(aSubject, dictionary[subjecttemp]);
                    if (found != null)
                        return found;
                }
                return null;
            }
            
        }

        public void AddSubjectCollection(ISubjectCollection<IDotDelimeter> aSubjectCollection)
        {
            AddSubjectCollection(this, aSubjectCollection);
        }
        /// <summary>
        /// Walks or builds one path from aNode. For a collection [a, b, c] on an empty node it
        /// creates a, then b under a, then c under b. Calling again with [a, b, d] reuses a and b
        /// and adds d under b. The caller's collection is consumed, because each subject is removed
        /// as it is placed.
        /// </summary>
        protected void   AddSubjectCollection(ISubjectNode<W,X> aNode, ISubjectCollection<IDotDelimeter> aSubjectCollection)
        {
            if (aSubjectCollection.Length > 0 )
            {
                ISubject aSubject = aSubjectCollection[0];
                if (aNode.SubjectNodes.ContainsKey(aSubject))
                {
                    aNode = aNode.SubjectNodes[aSubject];
                   
                }
                else
                {
                    aNode = aNode.AddSubjectNode (aSubject);
                }
                // Recursion continues only when the removal succeeds, which shortens the
                // collection toward zero and ends the walk.
                if (aSubjectCollection.Remove(aSubject))
                    AddSubjectCollection(aNode, aSubjectCollection);
                    
            }
        }
        /// <summary>
        /// Only the first element is ever examined, because every branch returns. With [a, b] the
        /// method steps to child a, removes a, sees one subject left and recurses, then steps to b
        /// and returns it once the collection is empty. Any subject with no matching child gives
        /// null, and the collection is consumed along the way.
        /// </summary>
        protected ISubjectNode<W, X> FindSubjectNodeFromSubjectCollection(ISubjectNode<W, X> aNode, ISubjectCollection<IDotDelimeter> aSubjectCollection)
        {
            
            foreach (ISubject aSubject in aSubjectCollection)
            {
                if (aNode.SubjectNodes.ContainsKey(aSubject))
                {
                    aNode = aNode.SubjectNodes[aSubject];
                    if (aSubjectCollection.Remove(aSubject))
                    {
                        if (aSubjectCollection.Length == 0)
                            return aNode;
                        else
                            return FindSubjectNodeFromSubjectCollection(aNode, aSubjectCollection);
                    }
                    else
                        return null;
                    
                }
                else
                    return null;
            }
            return null;
        }
        public ISubjectNode<W, X> FindSubjectNodeFromSubjectCollection(ISubjectCollection<IDotDelimeter> aSubjectCollection)
        {
            // A null collection yields null, while an empty one names this node itself.
            if (aSubjectCollection == null) return null;
            if (aSubjectCollection.Length == 0) return this;
            return FindSubjectNodeFromSubjectCollection(this, aSubjectCollection);
        }
        public IDotDelimeter Delimeter
        {
            get { return delimeter; }
            set { delimeter = value; }
        }
	    
        /// <summary>
        /// Looks only at direct children, unlike the protected overload, which searches the whole
        /// subtree.
        /// </summary>
        public ISubjectNode<W,X> FindSubjectNode(ISubject aSubject)
        {
            if (SubjectNodes.ContainsKey(aSubject))
            {
                return SubjectNodes[aSubject];
            }
            else
                return null;
        }
        protected void Register(IEnterpriseEvent theEvent, ProcessEnterpriseEvent aCallback, IDictionary<string, ProcessEnterpriseEvent> callbacks)
        {
            ProcessEnterpriseEvent callback;

            // The check and the write happen under the lock, so concurrent registrations for one
            // sender ID cannot interleave; whichever registration runs later is the one kept.
            lock(lockObject)
            {
                if ((theEvent == null) || (aCallback == null))
                    throw new ArgumentNullException();
                if (callbacks.ContainsKey(theEvent.ApplicationSenderID))
                {
                    callback = callbacks[theEvent.ApplicationSenderID];
                    if (callback != null)
                        // another registered client being replaced.
                        Log.Info("ApplicationID already registered for a callBack on subject " + theEvent.EventSubject.ToString() + " Resetting...");  
                }
                // Indexer assignment adds or overwrites, so a second registration for the same
                // sender replaces the first instead of throwing.
                callbacks[theEvent.ApplicationSenderID] = aCallback;
            }
        }
        protected void UnRegister(IEnterpriseEvent theEvent, IDictionary<string, ProcessEnterpriseEvent> callbacks)
        {
            ProcessEnterpriseEvent callback;
            lock (lockObject)
            {
                if (theEvent == null)
                    throw new ArgumentNullException("thevent");
                // A null sender ID cannot be used as a dictionary key, so it is skipped rather
                // than passed to ContainsKey.
                if (theEvent.ApplicationSenderID != null)
                {
                    if (callbacks.ContainsKey(theEvent.ApplicationSenderID))
                    {
                        callback = callbacks[theEvent.ApplicationSenderID];
                        callbacks.Remove(theEvent.ApplicationSenderID);
                    }
                }
            }  
        }
        
        public void RegisterNonSynchronousSubscriber(IEnterpriseEvent theEvent, ProcessEnterpriseEvent aCallback)
        {
            Register(theEvent, aCallback, NonSynchrocallBacks);  
        }
        
       
        public void RegisterSubscriber(IEnterpriseEvent theEvent, ProcessEnterpriseEvent aCallback)
        {
            Register(theEvent, aCallback, SynchroCallBacks);  
        }
        
        public void UnRegisterSubscriber(IEnterpriseEvent theEvent)
        {
            // Removes the sender from both tables, so one call drops it whichever way it
            // registered.
            UnRegister(theEvent, SynchroCallBacks);
            UnRegister(theEvent, NonSynchrocallBacks);
        }
        
       
        /// <summary>
        /// Builds a snapshot list for NotifyCallBacks, which consumes it. Reading happens inside
        /// lockObject.
        /// </summary>
        public IList<CallBackInfo> GetSynchronousCallbacks(SystemEvent theEvent)
        {
            IList<CallBackInfo> result = new List<CallBackInfo>();
            // Each entry pairs a sender ID with its callback as it stood when copied; later
            // Register or UnRegister calls do not change the returned list.
            lock (lockObject)
            {
                ICollection<string> keys = SynchroCallBacks.Keys;
                foreach (string str in keys)
                {
                    ProcessEnterpriseEvent callBack = SynchroCallBacks[str];
                    result.Add(new CallBackInfo(str, callBack));
                }
            }
            return result;
        }

        protected int NotifySynchronousCallBacks(SystemEvent theEvent)
        {
            ProcessEnterpriseEvent synchronousCallbacks = null;
            lock (lockObject)
            {
                ICollection<string> keys = SynchroCallBacks.Keys;
                int result = 0;
                foreach (string str in keys)
                {
                    try
                    {
                        ProcessEnterpriseEvent callBack = SynchroCallBacks[str];
                        // Each callback's Invoke is combined into one multicast delegate, so the
                        // subscribers run in turn on this thread, in enumeration order, through
                        // the single call below. The try covers only the combining, so an
                        // exception raised by a subscriber during that call leaves this method.
                        synchronousCallbacks += callBack.Invoke;
                        result++;
                    }
                    catch (Exception exc)
                    {
                        Log.Error(exc.Message);
                    }
                }
                if (synchronousCallbacks != null)
                    synchronousCallbacks(theEvent);
                return result;
            }

            
        }
       protected int NotifyNonSynchronousCallBacks(SystemEvent theEvent)
       {
           // The lock is held until every asynchronous call has ended, so Register and UnRegister
           // on this node wait for all of these subscribers to finish.
           lock (lockObject)
           {
               ICollection<string> keys = NonSynchrocallBacks.Keys;
               AsynchThreadManager<W, X> manager = new AsynchThreadManager<W, X>(Log);
               foreach (string subscriberID in keys)
               {
                   ProcessEnterpriseEvent callBack = NonSynchrocallBacks[subscriberID];
                   // BeginInvoke starts the callback without waiting. The returned IAsyncResult is
                   // kept together with its delegate so that the manager can end each call later.
                   IAsyncResult aResult = callBack.BeginInvoke(theEvent, null, null);
                   AsynchResultThread<W, X> aThread = new AsynchResultThread<W, X>(aResult, callBack, Log);
                   manager.AddAsynchThread(aThread);
               }
               // Run ends the calls one by one and returns the number of subscribers that were
               // started.
               return manager.Run();
           }
         

        }
        protected void MultiCastSynchroCallbacks(IList<CallBackInfo> synchroCallBacks, SystemEvent anEvent)
        {
            // A null or empty list notifies nobody.
            if (synchroCallBacks != null)
            {
                if (synchroCallBacks.Count > 0)
                {
                    CallBackInfo aCallBackInfo = synchroCallBacks[0];
                    ProcessEnterpriseEvent multiCast = aCallBackInfo.CallBackMethod.Invoke;
                    // The first entry seeds the multicast delegate and is removed so that the loop
                    // does not add it twice, which leaves the caller's list one entry shorter.
                    synchroCallBacks.RemoveAt(0);
                    foreach (CallBackInfo aCallBackInfoTemp in synchroCallBacks)
                    {
                        try
                        {
                            ProcessEnterpriseEvent nextCallBack = aCallBackInfoTemp.CallBackMethod.Invoke;
                            // Delegates are immutable, so += builds a new combined delegate, and
                            // the entries run in list order when it is called once below.
                            multiCast += nextCallBack;
                        }
                        catch (ArgumentException exc)
                        {
                            Log.Error(exc.Message);
                        }
                    }
                    multiCast(anEvent);
                }
            }
        }
        public bool HasSubscribers()
        {
            // True when at least one sender is registered in either table.
            return ((NonSynchrocallBacks.Count + SynchroCallBacks.Count) > 0);
        }
       
        public int NotifyCallBacks(SystemEvent theEvent, IList<CallBackInfo> aListOfCallBacks)
        {
            lock (lockObject)
            {
                // Asynchronous subscribers are started and ended first; the synchronous list is
                // then called in-line.
                int numberNonSynchronousNotified = NotifyNonSynchronousCallBacks(theEvent);
                // The count is read before MultiCastSynchroCallbacks removes the list's first
                // entry. With 2 asynchronous subscribers and a 3-entry list the result is 5;
                // reading the count afterwards would give 4.
                numberNonSynchronousNotified += aListOfCallBacks.Count;
                MultiCastSynchroCallbacks(aListOfCallBacks, theEvent);
                return numberNonSynchronousNotified;

            }
           
        } 
	}
}
