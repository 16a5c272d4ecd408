using System;
using System.Text;
using EventFramework.IxvaTro.InProcessEvents;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents.Interfaces;

namespace EventFramework.IxvaTro.SystemEvents
{
    /// <summary>
    /// Summary description for SystemEvent.
    /// </summary>
    public class SystemEvent : EnterpriseEvent, ISystemEvent
    {
        /// <summary>
        /// Subject keeps the raw text, while EventSubject holds the parsed collection. Setting
        /// Subject afterwards does not rebuild EventSubject.
        /// </summary>
        private string subject;

        public override string ToString()
        {
            // The output looks like "Subject: Project.Loaded " followed by the identity text from
            // the base class.
            var returnValue = new StringBuilder();
            returnValue.Append("Subject: ");
            returnValue.Append(Subject);
            returnValue.Append(" ");
            returnValue.Append(base.ToString());
            return returnValue.ToString();
        }

        protected ISubjectCollection<IDotDelimeter> BuildSubjectCollection(string aSubject)
        {
            var returnValue = Util.SubjectCollectionFromString(aSubject);
            return returnValue;
        }

        /// <summary>
        /// Default constructor that only sets the Subject
        /// </summary>
        /// <param name="aSubject">The name of the SystemEvent</param>
        public SystemEvent(string aSubject)
            : base(Guid.NewGuid().ToString(), null, DateTime.Now)
        {
            // Each event gets a fresh Guid string as sender id and the local time. Two events with
            // the same subject and arguments therefore still differ in hash and equality.
            Subject = aSubject;
            EventSubject = BuildSubjectCollection(aSubject);
            // Data is never null after construction, so the argument methods below dereference it
            // without a check.
            Data = new ValueNamePairCollection<IValueNamePair>();
        }

        /// <summary>
        /// This default constructor sets the Subject and the AppSenderID
        /// </summary>
        /// <param name="aSubject"></param>
        /// <param name="anAppSenderID"></param>
        public SystemEvent(string aSubject, string anAppSenderID)
            : base(anAppSenderID, null, DateTime.Now)
        {
            Subject = aSubject;
            EventSubject = BuildSubjectCollection(aSubject);
            Data = new ValueNamePairCollection<IValueNamePair>();
        }

        /// <summary>
        /// This method adds an argument to the event
        /// </summary>
        /// <param name="aName">The name of the argument you would like to access it later on</param>
        /// <param name="aValue">The value of the argument</param>
        public void AddArgument(string aName, object aValue)
        {
            // This does not look for an existing pair with the same name. SetArgument is the way
            // to replace a value by name.
            IValueNamePair newVnp = new ValueNamePair(aName, aValue);
            Data.AddValueNamePair(newVnp);
        }

        /// <summary>
        /// Removes an argument from the event
        /// </summary>
        /// <param name="aName">The name of the argument you would like to remove</param>
        public void RemoveArgument(string aName)
        {
            Data.RemoveValueNamePair(aName);
        }

        /// <summary>
        /// This method gets the value the event argument by its name
        /// </summary>
        /// <param name="aName">The name of the argument</param>
        /// <returns></returns>
        public object GetArgument(string aName)
        {
            IValueNamePair result = Data[aName];
            // A missing name and a stored null both return null. ArgumentExists tells them apart.
            return result != null ? result.Value : null;
        }

        /// <summary>
        /// Gets a list of the object values that are stored in the event
        /// </summary>
        /// <returns></returns>
        public object[] GetArgumentValues()
        {
            IValueNamePair[] vnps = Data.getAllValueNamePairs();
            // Values come out in the order getAllValueNamePairs returns them. GetArgumentKeys uses
            // the same call, so index i pairs a key with its value.
            object[] values = new object[vnps.Length];
            int i = 0;
            foreach (IValueNamePair v in vnps)
            {
                values[i++] = v.Value;
            }
            return values;
        }

        /// <summary>
        /// Gets a list of string keys for the arguments as they were stored in the event
        /// </summary>
        /// <returns></returns>
        public string[] GetArgumentKeys()
        {
            IValueNamePair[] vnps = Data.getAllValueNamePairs();
            string[] names = new string[vnps.Length];
            int i = 0;
            foreach (IValueNamePair pair in vnps)
            {
                names[i++] = pair.Name;
            }
            return names;
        }

        /// <summary>
        /// The system subject of the event
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public bool ArgumentExists(string argumentName)
        {
            // This is a full scan using ordinal, case-sensitive string.Equals. A null argumentName
            // never matches.
            var argExists = false;
            string[] argValues = GetArgumentKeys();
            foreach (string val in argValues)
            {
                if (val.Equals(argumentName)) argExists = true;
            }
            return argExists;
        }

        /// <summary>
        /// This mutates and returns the left event. Arguments from the right overwrite same-named
        /// ones. For example, a {X=1} + b {X=2, Y=3} leaves a holding {X=2, Y=3}. Either operand
        /// being null gives null.
        /// </summary>
        public static SystemEvent operator +(SystemEvent anEvent, SystemEvent anotherEvent)
        {
            if (anEvent == null || anotherEvent == null) return null;
            string[] argKeys = anotherEvent.GetArgumentKeys();
            foreach (string argKey in argKeys)
            {
                var argValue = anotherEvent.GetArgument(argKey);
                if (anEvent.ArgumentExists(argKey)) anEvent.SetArgument(argKey, argValue);
                else
                    anEvent.AddArgument(argKey, argValue);
            }

            return anEvent;
        }

        public void SetArgument(string argumentName, object argumentValue)
        {
            // The existence check keeps one pair per name when values are replaced through this
            // method.
            if (ArgumentExists(argumentName))
            {
                Data.ValueNamePairs[argumentName].Value = argumentValue;
            }
            else
            {
                AddArgument(argumentName, argumentValue);
            }
        }
    }
}
