using System;
using System.Text;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    /// <summary>
    /// This class is a default implementation of the the IEnterpriseEventIdentity interface
    /// </summary>
    public class EnterpriseEventIdentity : EventArgs, IEnterpriseEventIdentity, ICloneable
    {
        protected string applicationSenderID;
        protected ISubjectDelimeter delimeter;

        /// <summary>
        /// This default collection is replaced by the constructor with whatever collection is
        /// passed in, which may be null.
        /// </summary>
        protected ISubjectCollection<IDotDelimeter> eventsubjects =
            new SubjectCollection<IDotDelimeter>(new DotDelimeter());

        protected DateTime eventDateTime;

        /// <summary>
        /// The only constructor available that instantiates a new EnterpriseEventIdenty object
        /// </summary>
        /// <param name="anApplicationID">The derived application that this event will be applied to</param>
        /// <param name="anEventsubject">The ISubject object that describes the event in an unique way</param>
        /// <param name="anEventDateTime">The DateTime that the event is registered</param>
        public EnterpriseEventIdentity(string anApplicationID,
                                       ISubjectCollection<IDotDelimeter> anEventsubject, DateTime anEventDateTime)
        {
            // All three values go through the properties, so a derived class reading them sees the
            // constructor's arguments.
            ApplicationSenderID = anApplicationID;
            EventSubject = anEventsubject;
            EventDateTime = anEventDateTime;
        }

        public override string ToString()
        {
            // object.ToString yields the runtime type's full name, so the text begins with the
            // most derived class name.
            var returnValue = new StringBuilder(base.ToString());
            returnValue.Append(" APPLICATION SENDER ID: ");
            returnValue.Append(ApplicationSenderID);
            returnValue.Append(" EVENT NAME: ");
            // StringBuilder.Append(object) uses the subject collection's ToString and appends
            // nothing for null.
            returnValue.Append(EventSubject);
            returnValue.Append(" DATETIME: ");
            returnValue.Append(EventDateTime.ToString());

            return returnValue.ToString();
        }

        /// <summary>
        /// Gets the hash code for the instance object.  The hash code is based on the 
        /// ApplicationSenderID, EventName and the EventDate.
        /// </summary>
        /// <returns>The hashcode for this instance object</returns>
        public override int GetHashCode()
        {
            // Null parts add 0. The sum is unchecked by default, so large hashes wrap rather than
            // throw.
            var returnValue = 0;
            if (ApplicationSenderID != null) returnValue += ApplicationSenderID.GetHashCode();
            if (EventSubject != null) returnValue += EventSubject.GetHashCode();
            // DateTime hashes from its ticks, so two otherwise identical events one tick apart
            // hash differently.
            returnValue += EventDateTime.GetHashCode();
            return returnValue;
        }

        /// <summary>
        /// The application ID that identifies the application that fired the event (Publisher)
        /// </summary>
        public string ApplicationSenderID
        {
            get { return applicationSenderID; }
            set { applicationSenderID = value; }
        }

        /// <summary>
        /// The datetime stamp for the event
        /// </summary>
        public DateTime EventDateTime
        {
            get { return eventDateTime; }
            set { eventDateTime = value; }
        }

        /// <summary>
        /// The subject that identifies the event.
        /// </summary>
        public ISubjectCollection<IDotDelimeter> EventSubject
        {
            get { return eventsubjects; }
            set { eventsubjects = value; }
        }

        /// <summary>
        /// Creates a new EnterpriseEventIdentity object based on an existing EnterpriseEventIdentity object.  Please
        /// note that all data is copied over.
        ///
        /// Date Modified:  23 March 2005
        /// </summary>
        /// <returns>
        /// A new EnterpriseEventIdentity object
        /// </returns>		
        public virtual object Clone()
        {
            // The subject collection is copied through its own Clone. The sender string and the
            // DateTime are immutable, so sharing them is enough.
            var target = new EnterpriseEventIdentity(ApplicationSenderID,
                                                     EventSubject != null
                                                         ? EventSubject.Clone() as ISubjectCollection<IDotDelimeter>
                                                         : null, EventDateTime);

            return target;
        }

        /// <summary>
        /// Gets the subject delimeter
        /// </summary>
        /// <returns></returns>
        public ISubjectDelimeter GetDelimeter()
        {
            return delimeter;
        }
    }
}
