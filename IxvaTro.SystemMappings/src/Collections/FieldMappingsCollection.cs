#region

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Common.Interfaces;
using log4net;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;

#endregion

namespace IxvaTro.SystemMappings.Collections
{
    ///<summary>
    ///  FieldMappingCollection - A container for a collection of field mappings.
    ///</summary>
    [Serializable]
    public class FieldMappingsCollection<X> : IFieldMappingsCollection<X>, IEnumerable<X>, ICloneable,
                                              IEquatable<IFieldMappingsCollection<X>>, IDisposable
        where X : IFieldMapping
    {
        /// <summary>
        /// Field initializers do not run when a [Serializable] object is deserialized, so this
        /// field is null on a deserialized instance.
        /// </summary>
        [NonSerialized] private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool disposed = false;
        private IList<X> fieldMappings;


        private IList<X> FieldMappings
        {
            get { return fieldMappings; }

            set { fieldMappings = value; }
        }

        public ILog Log
        {
            get { return log; }
        }

        /// <summary>
        ///   Default constructor.
        /// </summary>
        public FieldMappingsCollection()
        {
            FieldMappings = new List<X>();
        }

        /// <summary>
        ///   Fills a collection from an existing collection
        /// </summary>
        public FieldMappingsCollection(IEnumerable<X> aFieldMappingCollection)
            : this()
        {
            // Unlike AddFieldMapping, this copies the source as is and keeps any duplicates. A
            // null source throws.
            foreach (X aFieldMapping in aFieldMappingCollection)
            {
                FieldMappings.Add(aFieldMapping);
            }
        }

        #region IFieldMappingsCollection<X> Members

        /// <summary>
        ///   Compares lists if they are equal by a simple hash code.
        /// </summary>
        public virtual bool Equals(IFieldMappingsCollection<X> aFieldMappingsList)
        {
            if (aFieldMappingsList != null)
            {
                // Equality is the sum of the mapping hashes, so order does not matter: mappings
                // hashing to 3 and 5 give 8 in either order. Two empty collections both give 0 and
                // are equal.
                return GetHashCode() == aFieldMappingsList.GetHashCode();
            }

            return false;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any implementation of the interface can compare equal, not only this class.
            var anEntry = obj as IFieldMappingsCollection<X>;
            if (anEntry == null)
            {
                return false;
            }

            return Equals(anEntry);
        }

        /// <summary>
        ///   Calculated the hash of all the mappings in this collection.
        /// </summary>
        public override int GetHashCode()
        {
            int totalHashCode = 0;

            foreach (X fieldMapping in GetAllFieldMappings())
            {
                // In the default unchecked context the sum wraps on overflow instead of throwing.
                totalHashCode = totalHashCode + fieldMapping.GetHashCode();
            }

            return totalHashCode;
        }


        /// <summary>
        /// String representation of collection
        /// </summary>
        /// <remarks>
        /// Format : Field1Mapping||Field2Mapping||
        /// </remarks>
        /// <returns></returns>
        public override String ToString()
        {
            var aBuilder = new StringBuilder();

            foreach (IFieldMapping fieldMapping in GetAllFieldMappings())
            {
                aBuilder.Append(fieldMapping.ToString());
                aBuilder.Append("||");
            }


            return aBuilder.ToString();
        }


        /// <summary>
        ///   Finds an existing mapping in the collection.
        /// </summary>
        public int FindFieldMapping(X aFieldMapping)
        {
            int aCount = 0;
            foreach (X fieldMapToTest in FieldMappings)
            {
                // Matching uses the mapping's own Equals, and the first match wins. This same test
                // keeps duplicates out in AddFieldMapping.
                if (fieldMapToTest.Equals(aFieldMapping))
                {
                    return aCount;
                }

                aCount++;
            }

            return (-1);
        }

        /// <summary>
        ///   Add a mapping to the collection.
        /// </summary>
        public void AddFieldMapping(X aMapping)
        {
            // A mapping that is already present is skipped without an error. Each add scans the
            // whole list.
            if (FindFieldMapping(aMapping) == -1)
            {
                // Add mapping to collection.
                FieldMappings.Add(aMapping);
            }
        }

        public bool RemoveFieldMapping(X aMapping)
        {
            int metricPosition = -1;

            if ((metricPosition = FindFieldMapping(aMapping)) != -1)
            {
                return
                    RemoveFieldMappingAtPosition(metricPosition);
            }

            return false;
        }

        /// <summary>
        ///   Removes all the mappings in the collection.
        /// </summary>
        public void ClearMappings()
        {
            FieldMappings.Clear();
        }

        /// <summary>
        ///   Adds multiple field mappings.
        /// </summary>
        public void AddFieldMappings(IFieldMappingsCollection<X> fieldMappings)
        {
            // A null collection is ignored, so nothing is added.
            if (fieldMappings != null)
            {
                X[] aMappingsArray = fieldMappings.GetAllFieldMappings();
                foreach (X mapping in aMappingsArray)
                {
                    if (FindFieldMapping(mapping) == -1)
                    {
                        AddFieldMapping(mapping);
                    }
                }
            }
        }


        /// <summary>
        ///   Returns all the field mappings in the collection as an array of field mappings.
        /// </summary>
        public X[] GetAllFieldMappings()
        {
            // Returns a new array. Changing the array does not change the collection, but the
            // elements are the same instances.
            int aMappingsCount = FieldMappings.Count;

            var aFieldMappingArray = new X[aMappingsCount];

            for (int aCount = 0; aCount < aMappingsCount; aCount++)
            {
                aFieldMappingArray[aCount] = FieldMappings[aCount];
            }

            return aFieldMappingArray;
        }

        /// <summary>
        /// Returns all the source paths in the collection as an array
        /// </summary>        
        public IPathedField<IPathSegment, DotPathDelimeter>[] GetAllSourcePaths()
        {
            // Entry i belongs to the mapping at position i. Every mapping must have a non-null
            // Source, or this throws.
            var sourcePaths = new IPathedField<IPathSegment, DotPathDelimeter>[FieldMappings.Count];
            for (int i = 0; i < sourcePaths.Length; i++)
            {
                sourcePaths[i] = FieldMappings[i].Source.Path;
            }

            return sourcePaths;
        }

        /// <summary>
        /// Returns all the destination paths in the collection as an array
        /// </summary>        
        public IPathedField<IPathSegment, DotPathDelimeter>[] GetAllDestinationPaths()
        {
            // Entry i belongs to the mapping at position i. Every mapping must have a non-null
            // Destination, or this throws.
            var destPaths = new IPathedField<IPathSegment, DotPathDelimeter>[FieldMappings.Count];
            for (int i = 0; i < destPaths.Length; i++)
            {
                destPaths[i] = FieldMappings[i].Destination.Path;
            }

            return destPaths;
        }

        /// <summary>
        ///   Removes the mapping at the given position.
        /// </summary>
        public bool RemoveFieldMappingAtPosition(int aPos)
        {
            // A negative or too-large position returns false instead of throwing.
            if (!(aPos < 0) && (aPos < FieldMappings.Count))
            {
                try
                {
                    var aFieldMap = (IFieldMapping) FieldMappings[aPos];
                    FieldMappings.RemoveAt(aPos);
                    return true;
                }
                catch (ArgumentOutOfRangeException aRangeException)
                {
                    Log.Debug(aRangeException.Message);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        ///   Creates a deep copy of this Collection.
        /// </summary>        
        public Object Clone()
        {
            var aFieldMappingCollection = new FieldMappingsCollection<X>();

            int aSize = FieldMappings.Count;

            // The list is sized to the current count, so filling it does not grow it.
            IList<X> aPathMappings = new List<X>(aSize);
            aFieldMappingCollection.FieldMappings = aPathMappings;

            // Call Types' clone routine rather than using the IClone<T> Clone method.
            foreach (IFieldMapping aFieldMapping in FieldMappings)
            {
                // The result of each mapping's Clone must be an X, or the cast throws
                // InvalidCastException.
                aPathMappings.Add((X) aFieldMapping.Clone());
            }

            return aFieldMappingCollection;
        }
        
        /// <summary>
        ///   Find a mapping by the source path, usefull for single source to single destination mappings.
        /// </summary>
        public IFieldMapping FindFieldMappingBySource(IMappableField aSource)
        {
            // A null source finds nothing. Mappings with no Source are passed over, and the first
            // match is returned.
            if (aSource == null)
            {
                return null;
            }

            foreach (X aFieldMap in FieldMappings)
            {
                if (aFieldMap.Source != null)
                {
                    if (aFieldMap.Source.Equals(aSource))
                    {
                        return aFieldMap;
                    }
                }
            }

            return null;
        }

        public IFieldMapping FindMappingByDestination(IMappableField aDestination)
        {
            // A null destination finds nothing. Mappings with no Destination are passed over, and
            // the first match is returned.
            if (aDestination == null)
            {
                return null;
            }

            foreach (X aFieldMap in FieldMappings)
            {
                if (aFieldMap.Destination != null)
                {
                    if (aFieldMap.Destination.Equals(aDestination))
                    {
                        return aFieldMap;
                    }
                }
            }

            return null;
        }


        /// <summary>
        ///   Remove a mapping by the source path, usefull for single source to single destination mappings.
        /// </summary>
        public bool RemoveFieldMappingsBySource(IFieldMapping aSource)
        {
            if (aSource == null)
            {
                return false;
            }

            foreach (X aDestMapping in FieldMappings)
            {
                if (aDestMapping.Source != null)
                {
                    if (aDestMapping.Source.Equals((object) aSource.Source))
                    {
                        // The return right after removing ends the loop, so the enumerator never
                        // moves over the changed list.
                        RemoveFieldMapping(aDestMapping);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///   Remove a mapping by the destination path, usefull for single source to single destination mappings.
        /// </summary>
        public bool RemoveFieldMappings(X aDestination)
        {
            if (aDestination == null)
            {
                return false;
            }

            foreach (X aDestMapping in FieldMappings)
            {
                if (aDestMapping.Destination != null)
                {
                    if (aDestMapping.Destination.Equals((object) aDestination.Destination))
                    {
                        // The return right after removing ends the loop, so the enumerator never
                        // moves over the changed list.
                        RemoveFieldMapping(aDestMapping);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///   Remove a mapping by the destination path, usefull for single source to single destination mappings.
        /// </summary>
        public bool RemoveFieldMappingsByDestination(IFieldMapping aDestination)
        {
            if (aDestination == null)
            {
                return false;
            }

            foreach (X aDestMapping in FieldMappings)
            {
                if (aDestMapping.Destination != null)
                {
                    if (aDestMapping.Destination.Equals((object) aDestination.Destination))
                    {
                        // The return right after removing ends the loop, so the enumerator never
                        // moves over the changed list.
                        RemoveFieldMapping(aDestMapping);
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        
        

        
        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing. Nothing else checks it, so the
            // object can still be used and is empty after Dispose.
            if (!disposed)
            {
                // Only an explicit Dispose touches the managed list. The finalizer path leaves
                // other managed objects alone.
                if (disposing)
                {
                    ClearMappings();
                }
                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        ~FieldMappingsCollection()
        {
            Dispose(false);
        }
        // Implement IDisposable.
        public virtual void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }



        public IEnumerator<X> GetEnumerator()
        {
            // This hands out the list's own enumerator. Adding or removing during a foreach makes
            // the next step throw InvalidOperationException.
            return FieldMappings.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return FieldMappings.GetEnumerator();
        }

        public bool Contains(X anElement)
        {
            // This uses the list's default equality comparer rather than FindFieldMapping.
            return FieldMappings.Contains(anElement);
        }
    }
}
