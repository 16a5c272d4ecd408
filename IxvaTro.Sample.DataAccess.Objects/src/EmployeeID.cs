/*
 * Holds one optional integer id in a serializable object; the property only stores and returns it,
 * null until set.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    [System.SerializableAttribute()]
    public class EmployeeID {
        
        private System.Nullable<int> _id;
        
        public virtual System.Nullable<int> id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
    }
}
