/*
 * Event arguments that carry one mappable field, set when the arguments are constructed and
 * replaceable afterwards through a read-write property.
 */
using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Events
{
    public class MappableEntityEventArgs : EventArgs
    {
        private IMappableField operatedField;


        public MappableEntityEventArgs(IMappableField oper)
        {
            OperatedField = oper;
        }
        
        #region properties

        public IMappableField OperatedField
        {
            get { return operatedField; }
            set { operatedField = value; }
		}

		#endregion
	}
}
