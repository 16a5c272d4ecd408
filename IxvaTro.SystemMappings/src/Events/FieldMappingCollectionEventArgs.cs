/*
 * Event data carrying one field mapping of type T; the constructor stores it through the property,
 * and because the setter is public, handlers can still replace it afterwards.
 */
using System;

using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Events
{
    public class FieldMappingCollectionEventArgs<T> : EventArgs
        where T : IFieldMapping
    {
        private T operatedFieldMapping = default(T);
        public T OperatedFieldMapping
        {
            get
            {
                return operatedFieldMapping;
            }
            set
            {
                operatedFieldMapping = value;
            }
        
        }
        public FieldMappingCollectionEventArgs( T oper)
        {
            OperatedFieldMapping = oper;
        }
    }
}
