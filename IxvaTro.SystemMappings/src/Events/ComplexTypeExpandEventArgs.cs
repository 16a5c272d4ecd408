/*
 * Carries the complex type field that an expand event concerns, so handlers can read it through
 * OperatedField.
 */
using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Events
{
    /// <summary>
    /// Event arguments for expanding a complex type field 
    /// </summary>
    public class ComplexTypeExpandEventArgs : EventArgs
    {
        #region - Members -
        private IComplexTypeField operatedField;
        #endregion

        #region - Constructor -
        /// <summary>
        /// Stores the field through the property setter; no null check is made, so a null argument
        /// is kept as is.
        /// </summary>
        public ComplexTypeExpandEventArgs(IComplexTypeField aComplexTypeField)
        {
            this.OperatedField = aComplexTypeField;
        }
        #endregion


        #region - Properties -
        public IComplexTypeField OperatedField
        {
            set
            {
                this.operatedField = value;
            }
            get { return this.operatedField; }
        }
        #endregion
    }
}
