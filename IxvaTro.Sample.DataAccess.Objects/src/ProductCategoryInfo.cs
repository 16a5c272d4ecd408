/*
 * Holds one flat record of product, category and order-line values as nullable, virtual properties
 * that store and return what they are given. Every value starts as null. Two category ids and two
 * product ids are kept side by side, and no code keeps each pair equal. The class is serializable,
 * so its private field names and types form part of any data it has written.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    [System.SerializableAttribute()]
    public class ProductCategoryInfo {
        
        /// <summary>
        /// This id and _ProductsCategoryID are separate fields; each setter writes only its own, so
        /// a record can hold two different category ids.
        /// </summary>
        private System.Nullable<int> _CategoriesCategoryID;
        
        /// <summary>
        /// Discontinued has three states: null, true and false. A test written as Discontinued ==
        /// true treats null as false, while Discontinued.Value throws InvalidOperationException
        /// when it is null.
        /// </summary>
        private System.Nullable<bool> _Discontinued;
        
        /// <summary>
        /// The float discount and the decimal prices need an explicit conversion before they can be
        /// combined in arithmetic.
        /// </summary>
        private System.Nullable<float> _Discount;
        
        /// <summary>
        /// This id and _ProductsProductID are separate fields, and setting one never changes the
        /// other.
        /// </summary>
        private System.Nullable<int> _OrderDetailsProductID;
        
        /// <summary>
        /// Two unit prices are kept, this one and _ProductsUnitPrice, and they may differ because
        /// nothing copies one into the other.
        /// </summary>
        private System.Nullable<decimal> _OrderDetailsUnitPrice;
        
        private System.Nullable<int> _OrderID;
        
        private string _ProductName;
        
        private System.Nullable<int> _ProductsCategoryID;
        
        private System.Nullable<int> _ProductsProductID;
        
        private System.Nullable<decimal> _ProductsUnitPrice;
        
        /// <summary>
        /// The short counts hold -32768 to 32767, and negative values are stored without complaint.
        /// </summary>
        private System.Nullable<short> _Quantity;
        
        private string _QuantityPerUnit;
        
        private System.Nullable<short> _ReorderLevel;
        
        /// <summary>
        /// SupplierID is a bare number; the class neither resolves it to a supplier nor checks that
        /// it is set.
        /// </summary>
        private System.Nullable<int> _SupplierID;
        
        private System.Nullable<short> _UnitsInStock;
        
        private System.Nullable<short> _UnitsOnOrder;
        
        /// <summary>
        /// A getter returns the stored value unchanged, so a property never set reads back as null.
        /// </summary>
        public virtual System.Nullable<int> CategoriesCategoryID {
            get {
                return this._CategoriesCategoryID;
            }
            set {
                this._CategoriesCategoryID = value;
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
        
        public virtual string ProductName {
            get {
                return this._ProductName;
            }
            set {
                this._ProductName = value;
            }
        }
        
        /// <summary>
        /// Reading ProductsCategoryID never falls back to CategoriesCategoryID, even when one of
        /// them is null.
        /// </summary>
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
        
        public virtual System.Nullable<decimal> ProductsUnitPrice {
            get {
                return this._ProductsUnitPrice;
            }
            set {
                this._ProductsUnitPrice = value;
            }
        }
        
        /// <summary>
        /// Quantity times a nullable unit price is null when either value is null; 4 times 1.25m
        /// gives 5.00m.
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
        
        public virtual System.Nullable<int> SupplierID {
            get {
                return this._SupplierID;
            }
            set {
                this._SupplierID = value;
            }
        }
        
        /// <summary>
        /// UnitsInStock, UnitsOnOrder and ReorderLevel are independent; no code compares them or
        /// derives one from another.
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
