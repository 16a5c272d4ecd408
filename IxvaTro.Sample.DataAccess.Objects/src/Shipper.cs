/*
 * Holds a shipper's id, company name and phone as nullable, virtual, serializable properties that
 * start as null and are stored without checks.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    [System.SerializableAttribute()]
    public class Shipper {
        
        private string _CompanyName;
        
        private string _Phone;
        
        /// <summary>
        /// A new Shipper has no id until one is assigned, so ShipperID.HasValue starts out false.
        /// </summary>
        private System.Nullable<int> _ShipperID;
        
        public virtual string CompanyName {
            get {
                return this._CompanyName;
            }
            set {
                this._CompanyName = value;
            }
        }
        
        public virtual string Phone {
            get {
                return this._Phone;
            }
            set {
                this._Phone = value;
            }
        }
        
        public virtual System.Nullable<int> ShipperID {
            get {
                return this._ShipperID;
            }
            set {
                this._ShipperID = value;
            }
        }
    }
}
