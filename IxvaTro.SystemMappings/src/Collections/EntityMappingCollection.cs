/*
 * Keeps an ordered list of entity mappings behind the IList-style members and adds lookup by
 * FieldName, snapshot copying, cloning and value equality. Every list operation forwards to one
 * private List<T>, so indexing, insertion and removal follow its rules. Contains matches by
 * FieldName through FindByMappingName rather than by reference. Equality is decided by comparing
 * GetHashCode sums, which GetAllMappings feeds. Dispose empties the list once and then ignores
 * later calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Collections
{
    public class EntityMappingCollection<T> : IEntityMappingCollection<T>
        where T : IEntityMapping
    {
        /// <summary>
        /// Set by the first Dispose call so that any later call does nothing.
        /// </summary>
        private bool disposed = false;
        private readonly List<T> mappingsList = new List<T>();

        public EntityMappingCollection()
        {
            // Do nothing
        }

        /// <summary>
        /// Adds each element in enumeration order through Add, so duplicates and nulls are kept as
        /// given.
        /// </summary>
        public EntityMappingCollection(IEnumerable<T> aMappingCollection) : this()
        {
            using (IEnumerator<T> list = aMappingCollection.GetEnumerator())
            {
                while (list.MoveNext())
                {
                    T currentFieldDef = list.Current;

                    Add(currentFieldDef);
                }
            }
        }

        #region Object Members

        public override bool Equals(Object obj)
        {

            if (obj == null)
                return false;

            IEntityMappingCollection<T> EntityMappingCollection = obj as IEntityMappingCollection<T>;

            if (EntityMappingCollection == null)
                return false;
            else
                return Equals(EntityMappingCollection);
        }

        /// <summary>
        /// Sums the hash codes of the non-null items, so order does not matter: items hashing to 3
        /// and 5 give 8 in either order, and an empty collection gives 0.
        /// </summary>
        public override Int32 GetHashCode()
        {
            Int32 hash = 0;

            T[] list = GetAllMappings();

            foreach (T item in list)
            {
                if (item != null)
                    hash += item.GetHashCode();
            }

            return hash;
        }

        #endregion

        /// <summary>
        /// Scans from the start and returns the first item whose FieldName equals the name, or
        /// default(T) when none matches.
        /// </summary>
        public T FindByMappingName(String aMappingName)
        {
            using (IEnumerator<T> list = GetEnumerator())
            {
                while (list.MoveNext())
                {
                    T currentTable = list.Current;

                    if (currentTable.FieldName == aMappingName)
                        return currentTable;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Copies item references into an array sized to Count; null entries are skipped, so each
        /// null leaves one trailing slot at default.
        /// </summary>
        public T[] GetAllMappings()
        {
            Int32 numTables = this.Count;
            T[] allTables = new T[numTables];
            Int32 idx = 0;

            foreach (T table in this)
            {
                if (table != null)
                    allTables[idx++] = table;
            }

            return allTables;
        }

        #region ICloneable Members

        /// <summary>
        /// Builds a new collection from a snapshot array, so both collections share the same item
        /// objects and only the list is new.
        /// </summary>
        public virtual Object Clone()
        {
            IEntityMappingCollection<T> newMappingCollection = new EntityMappingCollection<T>(GetAllMappings());

            return newMappingCollection;
        }

        #endregion

        #region IEquatable<IEntityMappingCollection<T>> Members

        /// <summary>
        /// Two collections count as equal when their hash sums match, so the same items in a
        /// different order compare equal.
        /// </summary>
        public Boolean Equals(IEntityMappingCollection<T> other)
        {
            if (other != null)
            {
                return GetHashCode() == other.GetHashCode();
            }
            else
                return false;
        }

        #endregion

        #region IDisposable Methods

        /// <summary>
        /// Only a true argument clears the list; the finalizer passes false and leaves it alone.
        /// </summary>
        public void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Clear();
                }

                disposed = true;
            }
        }

        ~EntityMappingCollection()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Suppressing finalization after clearing stops the finalizer from running Dispose again.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region IList<T> Methods

        #region IList<T> Members

        public Int32 IndexOf(T item)
        {
            return mappingsList.IndexOf(item);
        }

        public void Insert(Int32 index, T item)
        {
            mappingsList.Insert(index, item);
        }

        public void RemoveAt(Int32 index)
        {
            mappingsList.RemoveAt(index);
        }

        public T this[Int32 index]
        {
            get { return mappingsList[index]; }
            set { mappingsList[index] = value; }
        }

        #endregion

        #region ICollection<T> Members

        public void Clear()
        {
            mappingsList.Clear();
        }

        /// <summary>
        /// Compares by FieldName, so a different object with the same name is reported as
        /// contained.
        /// </summary>
        public Boolean Contains(T item)
        {
            if (FindByMappingName(item.FieldName) != null)
                return true;
            else
                return false;
        }

        public void CopyTo(T[] array, Int32 arrayIndex)
        {
            mappingsList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return mappingsList.Count;
            }
        }

        public Boolean IsReadOnly
        {
            get { return false; }
        }

        public Boolean Remove(T item)
        {
            return mappingsList.Remove(item);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Hands out the inner list's enumerator, so changing the collection while enumerating
        /// fails as it would on List&lt;T&gt;.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return (IEnumerator<T>)mappingsList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mappingsList.GetEnumerator();
        }

        #endregion

        #endregion

        /// <summary>
        /// No check for duplicate names; a later item with an existing name is hidden from
        /// FindByMappingName by the earlier one.
        /// </summary>
        public void Add(T item)
        {
            mappingsList.Add(item);
        }
    }
}
