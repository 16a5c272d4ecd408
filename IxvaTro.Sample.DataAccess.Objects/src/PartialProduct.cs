/*
 * Groups a quantity description, a unit price, stock and order counts and an integer id in one
 * serializable object. Each property just stores and returns its own backing field with no checks,
 * so each value is optional and stays null until assigned.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    [System.SerializableAttribute()]
    public class PartialProduct {
        
        private string _QuantityPerUnit;
        
        /// <summary>
        /// Nullable decimal lets a price be absent instead of reading as zero.
        /// </summary>
        private System.Nullable<decimal> _UnitPrice;
        
        /// <summary>
        /// Counts are short, so they hold -32768 through 32767; null means no count was given.
        /// </summary>
        private System.Nullable<short> _UnitsInStock;
        
        private System.Nullable<short> _UnitsOnOrder;
        
        private System.Nullable<int> _productID;
        
        public virtual string QuantityPerUnit {
            get {
                return this._QuantityPerUnit;
            }
            set {
                this._QuantityPerUnit = value;
            }
        }
        
        public virtual System.Nullable<decimal> UnitPrice {
            get {
                return this._UnitPrice;
            }
            set {
                this._UnitPrice = value;
            }
        }
        
        public virtual System.Nullable<short> UnitsInStock {
            get {
                return this._UnitsInStock;
            }
            set {
                this._UnitsInStock = value;
            }
        }
        
        public virtual System.Nullable<short> UnitsOnOrder {
            get {
                return this._UnitsOnOrder;
            }
            set {
                this._UnitsOnOrder = value;
            }
        }
        
        public virtual System.Nullable<int> productID {
            get {
                return this._productID;
            }
            set {
                this._productID = value;
            }
        }
    }
}
