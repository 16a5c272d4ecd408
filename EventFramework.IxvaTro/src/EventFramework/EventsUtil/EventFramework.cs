using System;
using System.Diagnostics;
using System.Collections.Generic;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.InProcessEvents;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.InProcessEvents.Exceptions;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.SystemEvents.Exceptions;
using EventFramework.IxvaTro.SystemEvents.Interfaces;
using Common;

namespace EventFramework.EventsUtil
{
    /// <summary>
    /// The EventManager class can be used to buffer events within
    /// your source code. This can be very useful for a couple reasons:
    /// 
    /// 1) Publishing of events can be expensive operations. It becomes possible to
    /// delay the publishing of the events until all the processing is done.
    /// 
    /// 2) As an extension to the first reason. It becomes possible to delay the publishing of
    /// the events within a session save so that the events are published after the session
    /// has been committed.
    /// 
    /// The only downside to this is that you need to remember to actually invoke the 
    /// PublishEvents method of the class after you are all done.
    /// 
    /// This class does not save the events anywhere.
    /// This forces you to tell the class when you want to publish the events.
    /// 
    /// </summary>
    public class EventManager
    {
        private IList<IxvaTro.SystemEvents.SystemEvent> infoEvents = new List<IxvaTro.SystemEvents.SystemEvent>();
        private IList<IxvaTro.SystemEvents.SystemEvent> errorEvents = new List<IxvaTro.SystemEvents.SystemEvent>();

        /// <summary>
        /// Informational events.
        /// </summary>
        public IList<IxvaTro.SystemEvents.SystemEvent> InfoEvents
        {
            get { return infoEvents; }
        }

        /// <summary>
        /// Error events
        /// </summary>
        public IList<IxvaTro.SystemEvents.SystemEvent> ErrorEvents
        {
            get { return errorEvents; }
        }

        /// <summary>
        /// Adds an information Event
        /// </summary>
        /// <param name="anEvent"></param>
        public void AddInfoEvent(IxvaTro.SystemEvents.SystemEvent anEvent)
        {
            InfoEvents.Add(anEvent);
        }

        /// <summary>
        /// Adds an error Event
        /// </summary>
        /// <param name="anEvent"></param>
        public void AddErrorEvent(IxvaTro.SystemEvents.SystemEvent anEvent)
        {
            ErrorEvents.Add(anEvent);
        }

        /// <summary>
        /// Publishes all the events currently saved. Please note, that if the
        /// session.Save() failed or hasn't been performed on the session.Save(postCommit)
        /// then these events shouldn't be saved. If the session.Save() was made
        /// then the events should be made.
        /// </summary>
        public void PublishEvents()
        {
            // Informational events are published before error events. Both lists are kept
            // afterwards, so call ClearEvents to avoid publishing the same events twice.
            PublishInfoEvents();
            PublishErrorEvents();
        }

        /// <summary>
        /// Publish only the IxvaTro.SystemEvents.SystemEvents that were errors
        /// </summary>
        public void PublishErrorEvents()
        {
            foreach (IxvaTro.SystemEvents.SystemEvent anEvent in ErrorEvents)
            {
                // Each event goes through the shared service returned by GetService. An exception
                // from one publish stops the loop and leaves the later events unpublished.
                EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(anEvent);
            }
        }

        /// <summary>
        /// Publishes only the informational events.
        /// </summary>
        public void PublishInfoEvents()
        {
            foreach (IxvaTro.SystemEvents.SystemEvent anEvent in InfoEvents)
            {
                EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(anEvent);
            }
        }

        /// <summary>
        /// Writes out just the error events to the console.
        /// </summary>
        public void WriteErrorEventsToConsole()
        {
            foreach (IxvaTro.SystemEvents.SystemEvent anEvent in ErrorEvents)
            {
                // Each error event is expected to carry an ErrorMessage under the argument name
                // "ErrorMessage".
                ErrorMessage anErrorMsg = anEvent.GetArgument("ErrorMessage") as ErrorMessage;
                // The fields are separated by tabs, and no line break is written between events.
                Console.Write(anErrorMsg.ErrorNumber + "\t");
                Console.Write(anErrorMsg.FileName + "\t");
                Console.Write(anErrorMsg.Message + "\t");
            }
        }

        /// <summary>
        /// Writes out just the informational events
        /// </summary>
        public void WriteInfoEventsToConsole()
        {
            foreach (IxvaTro.SystemEvents.SystemEvent anEvent in InfoEvents)
            {
                // Informational events are expected to carry their text under the argument name
                // "Message". Each one is written on its own line.
                Console.WriteLine(anEvent.GetArgument("Message") as string);
            }
        }

        /// <summary>
        /// Writes the IxvaTro.SystemEvents.SystemEvents to the Console
        /// </summary>
        public void WriteEventsToConsole()
        {
            WriteInfoEventsToConsole();
            WriteErrorEventsToConsole();
        }

        /// <summary>
        /// Clears the events, both error and info.
        /// </summary>
        public void ClearEvents()
        {
            // Both lists are emptied in place, so anyone holding the InfoEvents or ErrorEvents
            // references will see them empty.
            ErrorEvents.Clear();
            InfoEvents.Clear();
        }
    }
}
namespace EventFramework.IxvaTro.SystemEvents
{
    public class SystemPublishSubscribe : ISystemPublishSubscribe
    {
        private IPublishSubscribeEvent<IValueNamePairCollection<IValueNamePair>, IValueNamePair> pubSub = new PublishSubscribeEvent<IValueNamePairCollection<IValueNamePair>, IValueNamePair>(new DotDelimeter());

        /// <summary>
        /// Internal publish/subscribe mechanism used for the system events.
        /// </summary>
        internal IPublishSubscribeEvent<IValueNamePairCollection<IValueNamePair>, IValueNamePair> PubSub
        {
            get { return pubSub; }
            set { pubSub = value; }
        }

        /// <summary>
        /// Publishes an IxvaTro.SystemEvents.SystemEvent.
        /// </summary>
        /// <param name="aSystemEvent"></param>
        public int Publish(SystemEvent aSystemEvent)
        {
            try
            {
                StackTrace oStack = new StackTrace(true);
                // The advisory names whoever called Publish, so it is built from the stack
                // captured here, before any further calls are added to it.
                IxvaTro.SystemEvents.SystemEvent advisedEvent = this.GeneratePublishAdvisoryEvent(oStack);

                advisedEvent.AddArgument("UserTrace", aSystemEvent.GetArgument("UserTrace"));
                advisedEvent.AddArgument("ID", aSystemEvent.ApplicationSenderID);
                // The advisory carries the original event's subject as text, because its own
                // subject is about to be replaced by the advisory subject.
                advisedEvent.AddArgument("AdvisoryAboutEvent", aSystemEvent.EventSubject.ToString());

                ISubjectCollection<IDotDelimeter> subjectColl = Util.SubjectCollectionFromString("ADVISORY_PUBLISH");
                advisedEvent.EventSubject = subjectColl;
                // The advisory goes out before the event itself, so subscribers to the advisory
                // subject see it first. The value returned to the caller comes only from
                // publishing the real event on the next line.
                pubSub.Publish(advisedEvent);

                return pubSub.Publish(aSystemEvent);
            }
            catch (SubjectException sue)
            {
                // Subject and null-argument failures from either publish reach callers as
                // FailedToPublishException. Other exception types are not caught here.
                throw new FailedToPublishException(sue.Message);
            }
            catch (ArgumentNullException ane)
            {
                throw new FailedToPublishException(ane.Message);
            }
        }

        /// <summary>
        /// Generates the system advisory event. This returns null if it fails.
        /// 
        /// This version of GenerateAdvisoryEvent returns the Class/Method/File/Line
        /// of the caller based on the method name being called, which is specified
        /// by the aMethodCallName parameter.
        /// </summary>
        /// <returns></returns>
        protected SystemEvent GenerateAdvisoryEvent(StackTrace oStack, string aMethodCallName)
        {
            int nStackFrameCount = oStack.FrameCount;
            // Two matches are allowed because a string overload can forward to the event overload
            // under the same name, which adds one extra frame with that name.
            int currentArtificialFrame = 2;
            int currentFrameIndex = 0;
            StackFrame nextFrame = null;

            for (int anIndex = 0; anIndex < nStackFrameCount; anIndex++)
            {
                nextFrame = oStack.GetFrame(anIndex);
                if (nextFrame.GetMethod().Name.Equals(aMethodCallName))
                {
                    currentArtificialFrame--;
                    currentFrameIndex = anIndex + 1;
                    if (currentArtificialFrame == 0)
                    {
                        nextFrame = oStack.GetFrame(anIndex + 1);
                        break;
                    }
                }
            }

            // The loop ended without a second match. Fall back to the frame after the last match,
            // or to frame 0 when there was none.
            if (currentArtificialFrame != 0)
                nextFrame = oStack.GetFrame(currentFrameIndex);

            if (nextFrame != null)
            {
                // Frame details depend on the stack having been captured with file information.
                // File name and line may be empty when no debug symbols are loaded.
                string sender_className = nextFrame.GetMethod().DeclaringType.Name;
                string sender_methodName = nextFrame.GetMethod().Name;
                string sender_fileName = nextFrame.GetFileName();
                int sender_lineNumber = nextFrame.GetFileLineNumber();

                // The advisory is created under a fixed placeholder subject. Callers replace
                // EventSubject before publishing it.
                SystemEvent anAdvisoryEvent = new SystemEvent("ADSVISORYEVENT");
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.CLASSNAME", sender_className);
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.METHODNAME", sender_methodName);
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.FILENAME", sender_fileName);
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.FILELINENUMBER", sender_lineNumber);

                return anAdvisoryEvent;
            }
            else
                return null;
        }

        /// <summary>
        /// Generates the system advisory event. This returns null if it fails.
        /// </summary>
        /// <returns></returns>
        protected SystemEvent GeneratePublishAdvisoryEvent(StackTrace oStack)
        {
            int nStackFrameCount = oStack.FrameCount;
            StackFrame nextFrame = null;

            for (int anIndex = 0; anIndex < nStackFrameCount; anIndex++)
            {
                nextFrame = oStack.GetFrame(anIndex);
                if (nextFrame.GetMethod().Name.Equals("Publish"))
                {
                    nextFrame = oStack.GetFrame(anIndex + 1);
                    break;
                }
            }

            if (nextFrame != null)
            {
                string sender_className = nextFrame.GetMethod().DeclaringType.Name;
                string sender_methodName = nextFrame.GetMethod().Name;
                string sender_fileName = nextFrame.GetFileName();
                int sender_lineNumber = nextFrame.GetFileLineNumber();

                SystemEvent anAdvisoryEvent = new SystemEvent("ADSVISORYEVENT");
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.CLASSNAME", sender_className);
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.METHODNAME", sender_methodName);
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.FILENAME", sender_fileName);
                anAdvisoryEvent.AddArgument("ADVISORY.ARG.FILELINENUMBER", sender_lineNumber);

                return anAdvisoryEvent;
            }
            else
                return null;
        }

        /// <summary>
        /// Subscribes a user to an event.
        /// </summary>
        /// <param name="aSystemEvent"></param>
        /// <param name="aCallBack"></param>
        public void Subscribe(SystemEvent aSystemEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aCallBack)
        {
            try
            {
                StackTrace oStack = new StackTrace(true);
                // The advisory is built first so its caller details can be merged into the
                // subscribed event itself.
                IxvaTro.SystemEvents.SystemEvent advisedEvent = this.GenerateAdvisoryEvent(oStack, "Subscribe");

                if (advisedEvent != null)
                    aSystemEvent += advisedEvent;

                // Registration happens before the advisory is published, so the ADVISORY.SUBSCRIBE
                // event only goes out once registration has succeeded.
                pubSub.Subscribe(aSystemEvent, aCallBack);

                advisedEvent.AddArgument("UserTrace", aSystemEvent.GetArgument("UserTrace"));
                advisedEvent.AddArgument("ID", aSystemEvent.ApplicationSenderID);
                // Only the callback's method name is recorded, not the delegate itself.
                advisedEvent.AddArgument("CallBack", aCallBack.Method.Name);
                advisedEvent.AddArgument("AdvisoryAboutEvent", aSystemEvent.EventSubject.ToString());

                ISubjectCollection<IDotDelimeter> subjectColl = Util.SubjectCollectionFromString("ADVISORY.SUBSCRIBE");
                advisedEvent.EventSubject = subjectColl;
                pubSub.Publish(advisedEvent);
            }
            catch (RegistrationException re)
            {
                throw new FailedToSubscribeException(re.Reason);
            }
            catch (CallBackException cbe)
            {
                throw new FailedToSubscribeException(cbe.Reason);
            }
            catch (ArgumentNullException ane)
            {
                throw new FailedToSubscribeException(ane.Message);
            }
            catch (SubjectException sue)
            {
                throw new FailedToSubscribeException(sue.Message);
            }
            catch (Exception e)
            {
                throw new FailedToSubscribeException(e.Message);
            }
        }

        /// <summary>
        /// Subscribes a user to an event asynchronously.
        /// 
        /// </summary>
        /// <param name="aSystemEvent"></param>
        public void SubscribeAsynch(SystemEvent aSystemEvent, EnterpriseEventDelegate.ProcessEnterpriseEvent aCallBack)
        {
            try
            {
                pubSub.SubscribeAsynchronous(aSystemEvent, aCallBack);
            }
            catch (RegistrationException re)
            {
                throw new FailedToSubscribeException(re.Reason);
            }
            catch (CallBackException cbe)
            {
                throw new FailedToSubscribeException(cbe.Reason);
            }
            catch (ArgumentNullException ane)
            {
                throw new FailedToSubscribeException(ane.Message);
            }
            catch (SubjectException se)
            {
                throw new FailedToSubscribeException(se.Message);
            }
            catch (Exception e)
            {
                throw new FailedToSubscribeException(e.Message);
            }
        }

        /// <summary>
        /// Returns the subject array
        /// </summary>
        public string[] Subjects
        {
            get
            {
                ISubjectCollection<IDotDelimeter>[] allSubjects = pubSub.Subjects;
                string[] subjectStrings = new string[allSubjects.Length];

                int count = 0;
                foreach (ISubjectCollection<IDotDelimeter> aSubjectColl in allSubjects)
                {
                    subjectStrings[count++] = aSubjectColl.ToString();
                }

                return subjectStrings;
            }
        }

        /// <summary>
        /// Unsubscribes a user to an event.
        /// </summary>
        /// <param name="aSystemEvent"></param>
        public void UnSubscribe(SystemEvent aSystemEvent)
        {
            StackTrace oStack = new StackTrace(true);
            IxvaTro.SystemEvents.SystemEvent advisedEvent = this.GenerateAdvisoryEvent(oStack, "UnSubscribe");

            // As in Subscribe, caller details are merged into the event before it is passed on to
            // be unsubscribed.
            if (advisedEvent != null)
                aSystemEvent += advisedEvent;

            pubSub.UnSubscribe(aSystemEvent);

            advisedEvent.AddArgument("UserTrace", aSystemEvent.GetArgument("UserTrace"));
            advisedEvent.AddArgument("ID", aSystemEvent.ApplicationSenderID);
            advisedEvent.AddArgument("AdvisoryAboutEvent", aSystemEvent.EventSubject.ToString());

            ISubjectCollection<IDotDelimeter> subjectColl = Util.SubjectCollectionFromString("ADVISORY.UNSUSCRIBE");
            advisedEvent.EventSubject = subjectColl;
            // The advisory is published only after UnSubscribe has returned without throwing.
            pubSub.Publish(advisedEvent);
        }

        /// <summary>
        /// Subscribes a user to an event and returns the sender ID of the event.
        /// </summary>
        /// <param name="aSubject"></param>
        public string Subscribe(string aSubject, EnterpriseEventDelegate.ProcessEnterpriseEvent aCallBack)
        {
            SystemEvent anEvent = null;

            try
            {
                anEvent = new SystemEvent(aSubject);
            }
            catch (Exception e)
            {
                throw new FailedToPublishException(e.Message);
            }

            Subscribe(anEvent, aCallBack);
            return anEvent.ApplicationSenderID;
        }

        /// <summary>
        /// Subscribes a user to an event asynchronously and returns the sender ID of the event.
        /// 
        /// </summary>
        /// <param name="aSubject"></param>
        public string SubscribeAsynch(string aSubject, EnterpriseEventDelegate.ProcessEnterpriseEvent aCallBack)
        {
            SystemEvent anEvent = null;

            try
            {
                anEvent = new SystemEvent(aSubject);
            }
            catch (Exception e)
            {
                throw new FailedToPublishException(e.Message);
            }

            SubscribeAsynch(anEvent, aCallBack);

            return anEvent.ApplicationSenderID;
        }
    }
}

namespace EventFramework.IxvaTro.InProcessEvents
{
    /// <summary>
    /// Collection of value name pairs keyed by name.
    /// </summary>
    [Serializable]
    public class ValueNamePairCollection<T> : IValueNamePairCollection<T>, ICloneable, IComparable<IValueNamePairCollection<T>>, IEnumerable<T>, System.Collections.IEnumerable
        where T : IValueNamePair
    {
        /// <summary>
        /// Simple storage mechanis for Value Name Pairs.
        /// </summary>
        private ValuesNameSequence<T> coll = new ValuesNameSequence<T>();

        /// <summary>
        /// Sequence of value name pairs.
        /// </summary>
        public ValuesNameSequence<T> ValueNamePairs
        {
            get { return coll; }
            set { coll = value; }
        }

        /// <summary>
        /// Returns all the value name pairs of the collection.
        /// </summary>
        /// <returns></returns>
        public T[] getAllValueNamePairs()
        {
            int count = ValueNamePairs.Count;
            T[] allPairs = new T[count];
            int i = 0;

            foreach (String arg_Name in ValueNamePairs)
            {
                T anArg = ValueNamePairs[arg_Name];
                if (anArg != null) allPairs[i++] = anArg;
            }

            return allPairs;
        }

        /// <summary>
        /// Returns the pairs of the collection that are of type U.
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <returns></returns>
        public IValueNamePairCollection<U> GetPairs<U>()
            where U : T
        {
            T[] lpallPairs = getAllValueNamePairs();
            IValueNamePairCollection<U> collPairs = new ValueNamePairCollection<U>();

            foreach (T aPair in lpallPairs)
            {
                if (aPair is U)
                {
                    collPairs.AddValueNamePair((U)aPair);
                }
            }

            return collPairs;
        }

        /// <summary>
        /// Removes a Value name Pair based on the value name pair.
        /// </summary>
        public void RemoveValueNamePair(T aPair)
        {
            ValueNamePairs.Remove(aPair.Name);
        }

        /// <summary>
        /// Removes an argument having the name of aPairName.
        /// </summary>
        /// <param name="aPairName"></param>
        public void RemoveValueNamePair(string aPairName)
        {
            ValueNamePairs.Remove(aPairName);
        }

        /// <summary>
        /// Removes an ArgValue from the current collection.
        /// </summary>
        /// <param name="op2"></param>
        /// <returns></returns>
        public static ValueNamePairCollection<T> operator -(ValueNamePairCollection<T> op1, T op2)
        {
            op1.RemoveValueNamePair(op2);
            return op1;
        }

        /// <summary>
        /// Are the collections of args equal?
        /// </summary>
        /// <param name="op1"></param>
        /// <param name="op2"></param>
        /// <returns></returns>
        public static bool operator ==(ValueNamePairCollection<T> op1, IValueNamePairCollection<T> op2)
        {
            if (object.ReferenceEquals(op1, null) || object.ReferenceEquals(op2, null))
                return object.ReferenceEquals(op1, op2);
            return op1.CompareTo(op2) == 0;
        }

        /// <summary>
        /// Are the collections of args not equal?
        /// </summary>
        /// <param name="op1"></param>
        /// <param name="op2"></param>
        /// <returns></returns>
        public static bool operator !=(ValueNamePairCollection<T> op1, IValueNamePairCollection<T> op2)
        {
            return !(op1 == op2);
        }

        /// <summary>
        /// Adds a Value Name Pair to the collection.
        /// </summary>
        /// <param name="vnp"></param>
        public void AddValueNamePair(T vnp)
        {
            ValueNamePairs.Add(vnp.Name, vnp);
        }

        /// <summary>
        /// Indexer to hash names based on name.
        /// </summary>
        public T this[string aName]
        {
            get
            {
                return ValueNamePairs[aName];
            }
            set
            {
                ValueNamePairs[aName] = value;
            }
        }

        /// <summary>
        /// Indexer based on position.
        /// </summary>
        public T this[int anIndex]
        {
            get
            {
                return ValueNamePairs[anIndex];
            }
            set
            {
                ValueNamePairs[anIndex] = value;
            }
        }

        /// <summary>
        /// Method to add a value name pair collection to another ValueNamePairCollection.
        /// </summary>
        /// <param name="aColl"></param>
        public void AddValueNamePairCollection(IValueNamePairCollection<T> aColl)
        {
            T[] allArgs = aColl.getAllValueNamePairs();

            foreach (T arg in allArgs)
            {
                this[arg.Name] = arg;
            }
        }

        /// <summary>
        /// Shortcut method for combining two value name pair collection
        /// arguments based on operator overloading.
        /// </summary>
        /// <param name="op1"></param>
        /// <param name="op2"></param>
        /// <returns></returns>
        public static ValueNamePairCollection<T> operator +(ValueNamePairCollection<T> op1, T op2)
        {
            op1[op2.Name] = op2;
            return op1;
        }

        /// <summary>
        /// Shortcut method for combining two value name pair collections
        /// arguments based on operator overloading.
        /// </summary>
        /// <param name="op1"></param>
        /// <param name="op2"></param>
        /// <returns></returns>
        public static ValueNamePairCollection<T> operator +(ValueNamePairCollection<T> op1, ValueNamePairCollection<T> op2)
        {
            T[] allArgs = op2.getAllValueNamePairs();

            foreach (T arg in allArgs)
            {
                op1[arg.Name] = arg;
            }

            return op1;
        }

        /// <summary>
        /// Clone the value name pair collection.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Our newly cloned collection of ValueNamePairs
            IValueNamePairCollection<T> clonedValueNamePairs = new ValueNamePairCollection<T>();

            foreach (String anName in this.ValueNamePairs)
            {
                T tempObj = this.ValueNamePairs[anName];
                clonedValueNamePairs.AddValueNamePair((T)tempObj.Clone());
            }

            return clonedValueNamePairs;
        }

        /// <summary>
        /// Compares two value name pair collections.
        /// </summary>
        public int CompareTo(IValueNamePairCollection<T> other)
        {
            int nThisCount = this.ValueNamePairs.Count;
            int nOtherCount = other.ValueNamePairs.Count;

            if (nThisCount == nOtherCount)
            {
                foreach (string anKey in ValueNamePairs)
                {
                    T thisObj = this.ValueNamePairs[anKey];
                    T otherObj = other[anKey];

                    if (otherObj != null)
                    {
                        int nResult = thisObj.CompareTo(otherObj);

                        if (nResult != 0)
                            return nResult;
                    }
                    else
                        return 1;
                }

                return 0;
            }
            else if (nThisCount > nOtherCount)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Determines if two objects are equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // obj is cast without a type check, so the argument is expected to be a
            // ValueNamePairCollection<T>.
            if (obj == null)
                return false;
            return this.CompareTo((ValueNamePairCollection<T>)obj) == 0;
        }

        /// <summary>
        /// Gets the hash code to be used for this object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            int hashResult = 0;
            T[] allpairs = getAllValueNamePairs();

            foreach (T vnp in allpairs)
            {
                // Integer addition wraps on overflow here, so large hash values fold into the same
                // int range.
                hashResult += vnp.GetHashCode();
            }

            return hashResult;
        }

        /// <summary>
        /// GetEnumerator for ValueNamePairCollection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The sequence enumerates names, so each pair is looked up by its name.
            foreach (string aName in ValueNamePairs)
                yield return ValueNamePairs[aName];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ValueNamePairs.GetEnumerator();
        }
    }
}
