/*
 * Holds one wide, flat record of supplier, product, category and order-line values as nullable,
 * virtual properties. The properties store and return whatever they are given and start as null.
 * The supplier, category and product ids each appear twice under different names, and nothing
 * keeps either copy in step with the other. A binary picture is held by reference, so changes made
 * through any holder of that array show in this object. Because the class is serializable, every
 * private field, including the whole picture array, goes into its serialized form.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    /// <summary>
    /// Serialization writes each private field by name, so the picture bytes are written in full,
    /// and renaming a field breaks reading data saved earlier.
    /// </summary>
    [System.SerializableAttribute()]
    public class ProductSuppliers {
        
        /// <summary>
        /// The address and contact strings default to null, not empty, and are stored as given,
        /// with no format or length check.
        /// </summary>
        private string _Address;
        
        /// <summary>
        /// This id and _ProductsCategoryID are separate fields, and setting one leaves the other
        /// unchanged.
        /// </summary>
        private System.Nullable<int> _CategoriesCategoryID;
        
        private string _CategoryName;
        
        private string _City;
        
        private string _CompanyName;
        
        private string _ContactName;
        
        private string _ContactTitle;
        
        private string _Country;
        
        private string _Description;
        
        /// <summary>
        /// Discontinued is tri-state; Discontinued == true treats null as false, and
        /// Discontinued.Value throws InvalidOperationException when it is null.
        /// </summary>
        private System.Nullable<bool> _Discontinued;
        
        /// <summary>
        /// Discount is a float beside decimal prices, so combining them needs an explicit
        /// conversion, and a float stores values such as 0.1 only approximately.
        /// </summary>
        private System.Nullable<float> _Discount;
        
        private string _Fax;
        
        /// <summary>
        /// HomePage is a plain string; no check is made that it holds a well-formed address.
        /// </summary>
        private string _HomePage;
        
        /// <summary>
        /// This id and _ProductsProductID are separate copies of a product id that may disagree.
        /// </summary>
        private System.Nullable<int> _OrderDetailsProductID;
        
        /// <summary>
        /// This price and _ProductsUnitPrice are stored independently, so code that uses a price
        /// must pick one of them.
        /// </summary>
        private System.Nullable<decimal> _OrderDetailsUnitPrice;
        
        private System.Nullable<int> _OrderID;
        
        private string _Phone;
        
        /// <summary>
        /// The picture is a byte array held by reference; null means no picture, and a zero-length
        /// array is a different, non-null value.
        /// </summary>
        private byte[] _Picture;
        
        private string _PostalCode;
        
        private string _ProductName;
        
        private System.Nullable<int> _ProductsCategoryID;
        
        private System.Nullable<int> _ProductsProductID;
        
        /// <summary>
        /// This id and _SuppliersSupplierID are separate, and neither setter writes the other.
        /// </summary>
        private System.Nullable<int> _ProductsSupplierID;
        
        private System.Nullable<decimal> _ProductsUnitPrice;
        
        /// <summary>
        /// The short counts hold -32768 to 32767, and negative values are kept as given.
        /// </summary>
        private System.Nullable<short> _Quantity;
        
        private string _QuantityPerUnit;
        
        private string _Region;
        
        private System.Nullable<short> _ReorderLevel;
        
        private System.Nullable<int> _SuppliersSupplierID;
        
        private System.Nullable<short> _UnitsInStock;
        
        private System.Nullable<short> _UnitsOnOrder;
        
        /// <summary>
        /// A getter returns exactly what was last set, or null if nothing was.
        /// </summary>
        public virtual string Address {
            get {
                return this._Address;
            }
            set {
                this._Address = value;
            }
        }
        
        /// <summary>
        /// Reading CategoriesCategoryID never falls back to ProductsCategoryID when this one is
        /// null.
        /// </summary>
        public virtual System.Nullable<int> CategoriesCategoryID {
            get {
                return this._CategoriesCategoryID;
            }
            set {
                this._CategoriesCategoryID = value;
            }
        }
        
        public virtual string CategoryName {
            get {
                return this._CategoryName;
            }
            set {
                this._CategoryName = value;
            }
        }
        
        public virtual string City {
            get {
                return this._City;
            }
            set {
                this._City = value;
            }
        }
        
        public virtual string CompanyName {
            get {
                return this._CompanyName;
            }
            set {
                this._CompanyName = value;
            }
        }
        
        public virtual string ContactName {
            get {
                return this._ContactName;
            }
            set {
                this._ContactName = value;
            }
        }
        
        public virtual string ContactTitle {
            get {
                return this._ContactTitle;
            }
            set {
                this._ContactTitle = value;
            }
        }
        
        public virtual string Country {
            get {
                return this._Country;
            }
            set {
                this._Country = value;
            }
        }
        
        public virtual string Description {
            get {
                return this._Description;
            }
            set {
                this._Description = value;
            }
        }
        
        public virtual System.Nullable<bool> Discontinued {
            get {
                return this._Discontinued;
            }
            set {
                this._Discontinued = value;
            }
        }
        
        public virtual System.Nullable<float> Discount {
            get {
                return this._Discount;
            }
            set {
                this._Discount = value;
            }
        }
        
        public virtual string Fax {
            get {
                return this._Fax;
            }
            set {
                this._Fax = value;
            }
        }
        
        public virtual string HomePage {
            get {
                return this._HomePage;
            }
            set {
                this._HomePage = value;
            }
        }
        
        public virtual System.Nullable<int> OrderDetailsProductID {
            get {
                return this._OrderDetailsProductID;
            }
            set {
                this._OrderDetailsProductID = value;
            }
        }
        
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
        
        public virtual string Phone {
            get {
                return this._Phone;
            }
            set {
                this._Phone = value;
            }
        }
        
        /// <summary>
        /// The getter returns the stored array itself, not a copy, so writing picture[0] through
        /// the returned reference changes this object's picture as well.
        /// </summary>
        public virtual byte[] Picture {
            get {
                return this._Picture;
            }
            // The setter keeps the caller's array, so later changes the caller makes to that array
            // show up here.
            set {
                this._Picture = value;
            }
        }
        
        public virtual string PostalCode {
            get {
                return this._PostalCode;
            }
            set {
                this._PostalCode = value;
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
        
        public virtual System.Nullable<int> ProductsCategoryID {
            get {
                return this._ProductsCategoryID;
            }
            set {
                this._ProductsCategoryID = value;
            }
        }
        
        public virtual System.Nullable<int> ProductsProductID {
            get {
                return this._ProductsProductID;
            }
            set {
                this._ProductsProductID = value;
            }
        }
        
        /// <summary>
        /// When ProductsSupplierID and SuppliersSupplierID differ, no code here decides which one
        /// is right.
        /// </summary>
        public virtual System.Nullable<int> ProductsSupplierID {
            get {
                return this._ProductsSupplierID;
            }
            set {
                this._ProductsSupplierID = value;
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
        /// Multiplying Quantity by a nullable price gives null if either is unset; 2 times 9.50m
        /// gives 19.00m.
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
        
        public virtual string Region {
            get {
                return this._Region;
            }
            set {
                this._Region = value;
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
        
        public virtual System.Nullable<int> SuppliersSupplierID {
            get {
                return this._SuppliersSupplierID;
            }
            set {
                this._SuppliersSupplierID = value;
            }
        }
        
        /// <summary>
        /// The stock, order and reorder counts are never compared with one another or with
        /// Quantity.
        /// </summary>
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
    }
}
