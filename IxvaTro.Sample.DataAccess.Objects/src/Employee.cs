/*
 * Carries one employee row as seventeen settable properties, each a plain get and set over its own
 * private field with no checks or side effects. Date and integer columns use Nullable types so a
 * database null can be held as null, while strings and the photo bytes use null directly. Every
 * property is virtual, so a subclass can override any accessor; the class has only the implicit
 * parameterless constructor.
 */
namespace IxvaTro.Sample.DataAccess.Objects {
    using System;
    
    
    /// <summary>
    /// Every field is a string, a Nullable value type or a byte array, all of which the runtime can
    /// serialize, so no member needs special handling.
    /// </summary>
    [System.SerializableAttribute()]
    public class Employee {
        
        private string _Address;
        
        private System.Nullable<System.DateTime> _BirthDate;
        
        private string _City;
        
        private string _Country;
        
        /// <summary>
        /// Nullable, so an object whose id has not been set reads as null rather than 0.
        /// </summary>
        private System.Nullable<int> _EmployeeID;
        
        private string _Extension;
        
        private string _FirstName;
        
        private System.Nullable<System.DateTime> _HireDate;
        
        private string _HomePhone;
        
        private string _LastName;
        
        private string _Notes;
        
        private byte[] _Photo;
        
        private string _PostalCode;
        
        private string _Region;
        
        private System.Nullable<int> _ReportsTo;
        
        private string _Title;
        
        private string _TitleOfCourtesy;
        
        public virtual string Address {
            get {
                return this._Address;
            }
            set {
                this._Address = value;
            }
        }
        
        /// <summary>
        /// Given to PropertyReflector.SetValue, a DateTime is stored as is, since it is an instance
        /// of the underlying type; a date string instead goes through Convert.ChangeType using the
        /// current culture.
        /// </summary>
        public virtual System.Nullable<System.DateTime> BirthDate {
            get {
                return this._BirthDate;
            }
            set {
                this._BirthDate = value;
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
        
        public virtual string Country {
            get {
                return this._Country;
            }
            set {
                this._Country = value;
            }
        }
        
        /// <summary>
        /// PropertyReflector.SetValue(employee, "EmployeeID", 7L) converts to the underlying int:
        /// 7L is not an int, so Convert.ChangeType gives 7. DBNull.Value is stored as null instead.
        /// </summary>
        public virtual System.Nullable<int> EmployeeID {
            get {
                return this._EmployeeID;
            }
            set {
                this._EmployeeID = value;
            }
        }
        
        public virtual string Extension {
            get {
                return this._Extension;
            }
            set {
                this._Extension = value;
            }
        }
        
        public virtual string FirstName {
            get {
                return this._FirstName;
            }
            set {
                this._FirstName = value;
            }
        }
        
        /// <summary>
        /// Set independently of BirthDate; nothing enforces any order between the two dates.
        /// </summary>
        public virtual System.Nullable<System.DateTime> HireDate {
            get {
                return this._HireDate;
            }
            set {
                this._HireDate = value;
            }
        }
        
        public virtual string HomePhone {
            get {
                return this._HomePhone;
            }
            set {
                this._HomePhone = value;
            }
        }
        
        public virtual string LastName {
            get {
                return this._LastName;
            }
            set {
                this._LastName = value;
            }
        }
        
        public virtual string Notes {
            get {
                return this._Notes;
            }
            set {
                this._Notes = value;
            }
        }
        
        /// <summary>
        /// The getter hands out the stored array itself, so changing its bytes changes this
        /// employee's photo; setting null clears it.
        /// </summary>
        public virtual byte[] Photo {
            get {
                return this._Photo;
            }
            set {
                this._Photo = value;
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
        
        public virtual string Region {
            get {
                return this._Region;
            }
            set {
                this._Region = value;
            }
        }
        
        /// <summary>
        /// Nullable like EmployeeID, so a row without a value in this column keeps null rather than
        /// 0.
        /// </summary>
        public virtual System.Nullable<int> ReportsTo {
            get {
                return this._ReportsTo;
            }
            set {
                this._ReportsTo = value;
            }
        }
        
        public virtual string Title {
            get {
                return this._Title;
            }
            set {
                this._Title = value;
            }
        }
        
        /// <summary>
        /// Like every string here, null and empty stay distinct and nothing trims or checks the
        /// value.
        /// </summary>
        public virtual string TitleOfCourtesy {
            get {
                return this._TitleOfCourtesy;
            }
            set {
                this._TitleOfCourtesy = value;
            }
        }
    }
}
