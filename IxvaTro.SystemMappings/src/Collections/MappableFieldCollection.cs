#region

using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

#endregion

namespace IxvaTro.SystemMappings.Collections
{
    ///<summary>
    ///  MappableFieldCollection - A field collection that also finds its fields by name.
    ///</summary>
    [Serializable]
    public class MappableFieldCollection<T> : FieldCollection<T>, IMappableFieldCollection<T> where T : IMappableField
    {
        public MappableFieldCollection()
        {
        }

        public MappableFieldCollection(IEnumerable<T> aFields)
            : base(aFields)
        {
        }

        public void AddField(T aField)
        {
            Add(aField);
        }

        /// <summary>
        ///   Returns the first field with the given name (case-sensitive), or null.
        /// </summary>
        public T FindFieldByName(string aName)
        {
            foreach (T aField in this)
            {
                if (aField.FieldName == aName)
                    return aField;
            }
            return default(T);
        }

        public T FindFieldByRelativePathName(string aRelPathName)
        {
            foreach (T aField in this)
            {
                if (aField.RelativePathName == aRelPathName)
                    return aField;
            }
            return default(T);
        }
    }
}
