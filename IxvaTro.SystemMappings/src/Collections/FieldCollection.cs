/*
 * Keeps fields in insertion order and adds lookup by id, filtered views by subtype, in-place
 * replacement, deep cloning, and equality built on summed hash codes. Lookups and replacements
 * scan from the start and act on the first match. Returned arrays and filtered collections hold
 * the same field objects rather than copies.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

#endregion

namespace IxvaTro.SystemMappings.Collections
{
    ///<summary>
    ///  FieldCollection - An ordered list of fields. Two collections are equal when the sums of
    ///  their field hashes are, as in FieldMappingsCollection.
    ///</summary>
    [Serializable]
    public class FieldCollection<T> : Collection<T>, IFieldCollection<T> where T : IField
    {
        public FieldCollection()
        {
        }

        /// <summary>
        ///   Fills a collection with the given fields, in their order. The fields are not copied.
        /// </summary>
        public FieldCollection(IEnumerable<T> aFields)
        {
            foreach (T aField in aFields)
            {
                Add(aField);
            }
        }

        public T FindFieldByID(IFieldID anID)
        {
            foreach (T aField in this)
            {
                // Fields with a null IdField are skipped, and if nothing matches the method
                // returns default(T), which is null for reference types.
                if (aField.IdField != null && aField.IdField.Equals(anID))
                    return aField;
            }
            return default(T);
        }

        public T[] GetAllFields()
        {
            // A new array is built on each call, so reordering it leaves the collection unchanged,
            // although its elements are the same objects.
            T[] fields = new T[Count];
            CopyTo(fields, 0);
            return fields;
        }

        public IFieldCollection<U> GetFields<U>() where U : T
        {
            FieldCollection<U> fields = new FieldCollection<U>();
            foreach (T aField in this)
            {
                // Null elements fail the is test and are left out, while matching fields keep
                // their order.
                if (aField is U)
                    fields.Add((U)(object)aField);
            }
            return fields;
        }

        public bool ReplaceField(T fromField, T toField)
        {
            // IndexOf compares using T's Equals, so the first field equal to fromField is
            // replaced, even if it is not the same object; a false result leaves the list
            // unchanged.
            int position = IndexOf(fromField);
            if (position < 0)
                return false;
            this[position] = toField;
            return true;
        }

        /// <summary>
        ///   Replaces the first field with the given name.
        /// </summary>
        public bool ReplaceField(string fieldName, T toField)
        {
            for (int position = 0; position < Count; position++)
            {
                // The == operator on strings is ordinal and case-sensitive, and a null fieldName
                // matches a field whose name is null.
                if (this[position].FieldName == fieldName)
                {
                    this[position] = toField;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///   Creates a copy holding a clone of each field.
        /// </summary>
        public virtual object Clone()
        {
            // Creating the instance from GetType() keeps the runtime subclass in the clone, so
            // that subclass needs a public parameterless constructor.
            FieldCollection<T> copy = (FieldCollection<T>)Activator.CreateInstance(GetType());
            foreach (T aField in this)
            {
                copy.Add((T)aField.Clone());
            }
            return copy;
        }

        public bool Equals(IFieldCollection<T> other)
        {
            // Because only the sums are compared, order is ignored, so [a, b] equals [b, a], and
            // distinct fields whose hash sums collide also compare equal.
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFieldCollection<T>);
        }

        public override int GetHashCode()
        {
            int totalHashCode = 0;
            foreach (T aField in this)
            {
                // Null fields add nothing, and the sum wraps silently past the int range in the
                // default unchecked context.
                if (aField != null)
                    totalHashCode += aField.GetHashCode();
            }
            return totalHashCode;
        }

        public void Dispose()
        {
            // Dispose only empties the list; the fields themselves are not disposed.
            Clear();
        }
    }
}
