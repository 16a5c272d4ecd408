using System;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    /// <summary>
    /// Summary description for EnterpriseEvent.
    /// 
    /// Date Modified:  23 March 2005
    /// </summary>
    public class EnterpriseEvent : EnterpriseEventIdentity, IEnterpriseEvent, IEquatable<IEnterpriseEvent>
    {
        /// <summary>
        /// This stays null unless set. SystemEvent's constructors always assign a collection.
        /// </summary>
        private IValueNamePairCollection<IValueNamePair> data;

        /// <summary>
        /// Constructor - sets the information required to describe the Enterprise Event
        /// Date Modified: August 16, 2004
        /// </summary>
        /// <param name="anAppSenderID">The name of the application that fired the event.
        /// This must be exact as some systems may subscribe to specific events
        /// </param>
        /// <param name="anEventName">The name of the event</param>
        /// <param name="aDateTime">The DateTime that the event was created (i.e. - not received)</param>		
        public EnterpriseEvent(string anAppSenderID, ISubjectCollection<IDotDelimeter> anEventName, DateTime aDateTime)
            : base(anAppSenderID, null, aDateTime)
        {
            // The base constructor receives null, so the field initializer's collection is
            // overwritten and then set here to the caller's collection.
            EventSubject = anEventName;
        }

        /// <summary>
        /// Date Modified:  23 March 2005
        /// </summary>
        /// <returns>
        /// Returns a new instance object of EnterpriseEvent
        /// </returns>
        public override object Clone()
        {
            var returnValue = new EnterpriseEvent(ApplicationSenderID, EventSubject != null
                                                                           ? EventSubject.Clone() as
                                                                             ISubjectCollection<IDotDelimeter>
                                                                           : null, EventDateTime);

            if (Data != null)
            {
                // A null Data stays null in the copy. Otherwise the copy gets its own collection
                // from Data.Clone.
                returnValue.Data = Data.Clone() as IValueNamePairCollection<IValueNamePair>;
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether or not the target EnterpriseEvent object is equal to 
        /// this instance object.
        ///
        /// Date Modified:  23 March 2005
        /// </summary>
        /// <param name="obj">An object that implements the IEnterpriseEvent interface</param>
        /// <returns>Returns true if they are equal or return false if they are not</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var me = obj as IEnterpriseEvent;

            if (me == null)
                return false;
            // Any IEnterpriseEvent is accepted, so a different implementing class can compare
            // equal.
            return Equals(me);
        }
 
        /// <summary>
        /// Gets the hashcode for this intstance object
        ///
        /// Date Modified:  23 March 2005
        /// </summary>
        /// <returns>Returns the hashcode for this object</returns>
        /// <remarks>
        /// Returns the hashcode for this instance object.  The hashcode is based on the
        /// EnterpriseEventID, EventsApplication, EventName
        /// </remarks>
        public override int GetHashCode()
        {
            var h = 0;
            // Data's hash is added to the identity hash (sender, subject and timestamp), so
            // argument contents take part in equality too.
            if (Data != null) h += Data.GetHashCode();

            return base.GetHashCode() + h;
        }

        /// <summary>
        /// Returns the information that is encapsulated in the event.
        /// </summary>
        /// <returns>Data that represents the Enterprise event</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        public bool Equals(IEnterpriseEvent other)
        {
            if (other == null) return false;

            // Sender, subject, time and data must match as well as the hash codes, as sums of hash
            // codes can collide.
            if (ApplicationSenderID != other.ApplicationSenderID || EventDateTime != other.EventDateTime
                || !Equals(EventSubject, other.EventSubject) || !Equals(Data, other.Data))
                return false;
            return GetHashCode() == other.GetHashCode();
        }

        /// <summary>
        /// This is the data that is associated with this instance object.  The data is stored as a
        /// collection of value name pairs.
        ///
        /// Date Modified:  11 March 2005
        /// </summary>
        public IValueNamePairCollection<IValueNamePair> Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
