using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
    /// <summary>
    /// A custom data collection type that implements the NameObjectCollectionBase class.  This class will maintain
    /// the object sequence.
    /// </summary>
    /// <remarks>
    /// The only requirement is that the objects implement the IValueNamePair interface
    /// </remarks>
    [Serializable]
    public class ValuesNameSequence<T> : NameObjectCollectionBase, ISerializable where T : IValueNamePair
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        /// The default initialization of the NameObjectCollectionBase instance is the following range (available in the MSDN):
        /// Capacity = 0
        /// </remarks>
        public ValuesNameSequence()
        {
        }

        /// <summary>
        /// The runtime calls this constructor when deserializing an ISerializable type. Removing it
        /// breaks deserialization.
        /// </summary>
        protected ValuesNameSequence(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // All state lives in NameObjectCollectionBase, so the base serialization covers it.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Removes an object from the collection with the corresponding name
        /// </summary>
        /// <param name="aName">The key/name for the object to be removed</param>
        public void Remove(string aName)
        {
            // BaseRemove drops every entry with this key. An absent key does nothing.
            BaseRemove(aName);
        }

        /// <summary>
        /// This method add s an item to the collection at the end of the sequence
        /// </summary>
        /// <param name="name">The name or key for the object</param>
        /// <param name="vnp">A IValueNamePair object</param>
        public void Add(string name, T vnp)
        {
            // The default NameObjectCollectionBase constructor compares keys case-insensitively,
            // so "Name" and "name" are the same key. BaseAdd still appends duplicates, and name
            // lookups see only the first.
            BaseAdd(name, vnp);
        }

        /// <summary>
        /// This method returns an instance object from the collection
        /// </summary>
        /// <param name="aName">The key that is used to lookup in the collection</param>
        /// <returns>T - an item of the same type that was specified in the ValuesNameSequence instance</returns>
        public T this[string aName]
        {
            get
            {
                try
                {
                    // BaseGet(string) returns null for an absent name instead of throwing, so a
                    // missing key yields null for reference-type T.
                    return (T)BaseGet(aName);
                }
                catch (ArgumentOutOfRangeException theOutOfRangeException)
                {
                    Console.WriteLine(theOutOfRangeException.Message);
                    return default(T);
                }
            }
            set
            {
                try
                {
                    var returnValue = (T)BaseGet(aName);
                    // BaseSet(string) replaces the first entry with this key and appends a new one
                    // when the key is absent.
                    BaseSet(aName, value);
                }
                catch (ArgumentOutOfRangeException theOutOfRangeException)
                {
                    Console.WriteLine(theOutOfRangeException.Message);
                    BaseAdd(aName, value);
                }
            }
        }

        public T this[int anIndex]
        {
            get
            {
                try
                {
                    // An index outside 0..Count-1 is logged to the console and answered with
                    // default(T).
                    return (T)BaseGet(anIndex);
                }
                catch (ArgumentOutOfRangeException theOutOfRangeException)
                {
                    Console.WriteLine(theOutOfRangeException.Message);
                    return default(T);
                }
            }
            // The index setter has no guard, so an out-of-range index throws to the caller.
            set { BaseSet(anIndex, value); }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
