/*
 * Holds one flat record that combines order-line, order, shipping and product values as nullable
 * properties. The properties only store and return what they are given. Every value starts as
 * null, so a null property means it was never set or was set to null. No setter checks ranges,
 * links or agreement between fields. Each property is virtual, so a subclass can override any
 * getter or setter.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    /// <summary>
    /// The runtime serializer writes and reads the private fields by name, so renaming or retyping
    /// a field below stops data written before the change from being read back.
    /// </summary>
    [System.SerializableAttribute()]
    public class OrderDetals {
        
        /// <summary>
        /// Discount is a single-precision float while the prices beside it are decimal. Arithmetic
        /// that mixes them needs an explicit conversion, and a float holds many fractions only
        /// approximately; 0.1, for example, is stored as a close binary value.
        /// </summary>
        private System.Nullable<float> _Discount;
        
        private System.Nullable<int> _EmployeeID;
        
        private System.Nullable<decimal> _Freight;
        
        /// <summary>
        /// The three dates are stored independently: nothing checks that a shipped or required date
        /// falls after the order date, and each DateTime keeps whatever Kind the caller passed in.
        /// </summary>
        private System.Nullable<System.DateTime> _OrderDate;
        
        /// <summary>
        /// Two unit prices are kept, this one and _ProductsUnitPrice, and setting one never changes
        /// the other, so code that prices a line must choose which one it reads.
        /// </summary>
        private System.Nullable<decimal> _OrderDetailsUnitPrice;
        
        private System.Nullable<int> _OrderID;
        
        private System.Nullable<int> _ProductID;
        
        /// <summary>
        /// String fields default to null, not to an empty string, so comparisons and concatenations
        /// must expect null.
        /// </summary>
        private string _ProductName;
        
        private System.Nullable<decimal> _ProductsUnitPrice;
        
        /// <summary>
        /// The short fields hold -32768 to 32767; a caller narrowing an int must handle overflow
        /// itself, and negative counts are stored as given.
        /// </summary>
        private System.Nullable<short> _Quantity;
        
        private string _QuantityPerUnit;
        
        private System.Nullable<short> _ReorderLevel;
        
        private System.Nullable<System.DateTime> _RequiredDate;
        
        private string _ShipAddress;
        
        private string _ShipCity;
        
        private string _ShipCountry;
        
        private string _ShipName;
        
        private string _ShipPostalCode;
        
        private string _ShipRegion;
        
        /// <summary>
        /// ShipVia is only a number here; the class does not resolve it to any shipper object or
        /// check that one exists.
        /// </summary>
        private System.Nullable<int> _ShipVia;
        
        private System.Nullable<System.DateTime> _ShippedDate;
        
        private System.Nullable<short> _UnitsInStock;
        
        private System.Nullable<short> _UnitsOnOrder;
        
        /// <summary>
        /// Reading a nullable property before it is set gives a value whose HasValue is false, and
        /// calling .Value on it then throws InvalidOperationException.
        /// </summary>
        public virtual System.Nullable<float> Discount {
            get {
                return this._Discount;
            }
            set {
                this._Discount = value;
            }
        }
        
        public virtual System.Nullable<int> EmployeeID {
            get {
                return this._EmployeeID;
            }
            set {
                this._EmployeeID = value;
            }
        }
        
        public virtual System.Nullable<decimal> Freight {
            get {
                return this._Freight;
            }
            set {
                this._Freight = value;
            }
        }
        
        public virtual System.Nullable<System.DateTime> OrderDate {
            get {
                return this._OrderDate;
            }
            set {
                this._OrderDate = value;
            }
        }
        
        /// <summary>
        /// Setting this leaves ProductsUnitPrice unchanged, and the reverse holds too.
        /// </summary>
        public virtual System.Nullable<decimal> OrderDetailsUnitPrice {
            get {
                return this._OrderDetailsUnitPrice;
            }
            set {
                this._OrderDetailsUnitPrice = value;
            }
        }
        
        public virtual System.Nullable<int> OrderID {
            get {
                return this._OrderID;
            }
            set {
                this._OrderID = value;
            }
        }
        
        public virtual System.Nullable<int> ProductID {
            get {
                return this._ProductID;
            }
            set {
                this._ProductID = value;
            }
        }
        
        public virtual string ProductName {
            get {
                return this._ProductName;
            }
            set {
                this._ProductName = value;
            }
        }
        
        public virtual System.Nullable<decimal> ProductsUnitPrice {
            get {
                return this._ProductsUnitPrice;
            }
            set {
                this._ProductsUnitPrice = value;
            }
        }
        
        /// <summary>
        /// Lifted arithmetic on nullables yields null when either side is null, so Quantity *
        /// OrderDetailsUnitPrice gives null if either is unset; with 3 and 2.50m it gives 7.50m.
        /// </summary>
        public virtual System.Nullable<short> Quantity {
            get {
                return this._Quantity;
            }
            set {
                this._Quantity = value;
            }
        }
        
        public virtual string QuantityPerUnit {
            get {
                return this._QuantityPerUnit;
            }
            set {
                this._QuantityPerUnit = value;
            }
        }
        
        public virtual System.Nullable<short> ReorderLevel {
            get {
                return this._ReorderLevel;
            }
            set {
                this._ReorderLevel = value;
            }
        }
        
        public virtual System.Nullable<System.DateTime> RequiredDate {
            get {
                return this._RequiredDate;
            }
            set {
                this._RequiredDate = value;
            }
        }
        
        /// <summary>
        /// The shipping strings are stored exactly as given, with no trimming, length limit or
        /// format check.
        /// </summary>
        public virtual string ShipAddress {
            get {
                return this._ShipAddress;
            }
            set {
                this._ShipAddress = value;
            }
        }
        
        public virtual string ShipCity {
            get {
                return this._ShipCity;
            }
            set {
                this._ShipCity = value;
            }
        }
        
        public virtual string ShipCountry {
            get {
                return this._ShipCountry;
            }
            set {
                this._ShipCountry = value;
            }
        }
        
        public virtual string ShipName {
            get {
                return this._ShipName;
            }
            set {
                this._ShipName = value;
            }
        }
        
        public virtual string ShipPostalCode {
            get {
                return this._ShipPostalCode;
            }
            set {
                this._ShipPostalCode = value;
            }
        }
        
        public virtual string ShipRegion {
            get {
                return this._ShipRegion;
            }
            set {
                this._ShipRegion = value;
            }
        }
        
        public virtual System.Nullable<int> ShipVia {
            get {
                return this._ShipVia;
            }
            set {
                this._ShipVia = value;
            }
        }
        
        public virtual System.Nullable<System.DateTime> ShippedDate {
            get {
                return this._ShippedDate;
            }
            set {
                this._ShippedDate = value;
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
        
        /// <summary>
        /// Stock, order and reorder counts are separate values; nothing keeps them consistent with
        /// one another or with Quantity.
        /// </summary>
        public virtual System.Nullable<short> UnitsOnOrder {
            get {
                return this._UnitsOnOrder;
            }
            set {
                this._UnitsOnOrder = value;
            }
        }
    }
}
