/*
 * Describes a reflected assembly: its names, summary text, the types it declares grouped by
 * namespace, and its references. The constructor sets the name fields to empty strings and creates
 * empty collections, but leaves Text unset. AllTypes and GetNamespaceTypes both read the namespace
 * map, so replacing it through NamespaceDictionary changes what they return.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    /// <summary>
    /// Serializing an instance also serializes the namespace map and the reference list, so the
    /// objects stored in them must be serializable too.
    /// </summary>
    [Serializable]
    public class ReflectedAssembly : Interfaces.IReflectedAssembly
    {
        private string text;

        private string name;

        private string fullname;

        private string summary;

        /// <summary>
        /// Keyed by namespace name; each value lists the types in that namespace.
        /// </summary>
        private IDictionary<string, IList<Interfaces.IReflectedType>> namespaces;

        private IList<Interfaces.IReflectedReference> references;

        public string FullName
        { 
            get { return fullname; }
            set { fullname = value; }
        }
        
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        
        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        public ReflectedAssembly()
        {
            // name
            Name = "";
            // fullname
            FullName = "";
            // summary
            Summary = "";
            // namespaces
            NamespaceDictionary = new Dictionary<string, IList<Interfaces.IReflectedType>>();
            // references
            References = new List<Interfaces.IReflectedReference>();
        }

        /// <summary>
        /// Builds a new flat list on every read, so adding to the result does not change the
        /// assembly. For example, namespaces holding 2 and 1 types give 3 entries, in the map's
        /// enumeration order.
        /// </summary>
        public IList<Interfaces.IReflectedType> AllTypes
        {
            get
            {
                IList<Interfaces.IReflectedType> ts = new List<Interfaces.IReflectedType>();
                foreach (IList<Interfaces.IReflectedType> t in namespaces.Values)
                {
                    foreach (Interfaces.IReflectedType type in t)
                        ts.Add(type);
                }
                return ts;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so changes to it change the assembly. A name that is not
        /// a key throws ArgumentException.
        /// </summary>
        public IList<Interfaces.IReflectedType> GetNamespaceTypes(string ns)
        {
            IList<Interfaces.IReflectedType> ts;
            if (NamespaceDictionary.TryGetValue(ns, out ts))
                return ts;
            else
                throw new ArgumentException("Invalid namespace argument in " + ToString());
        }

        public IDictionary<string, IList<Interfaces.IReflectedType>> NamespaceDictionary
        {
            get { return namespaces; }
            set { namespaces = value; }
        }

        public IList<Interfaces.IReflectedReference> References
        {
            get { return references; }
            set { references = value; }
        }
    }
}
