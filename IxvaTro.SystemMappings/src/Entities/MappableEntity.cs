using System;
using System.Linq;
using System.Reflection;

using log4net;

using Common.Types;

using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Interfaces;
using IxvaTro.SystemMappings.Events;

namespace IxvaTro.SystemMappings.Entities {
    /// <summary>
    /// This abstract class will be used as base class
    /// for classes implementing the IMappableEntity Interface.
    /// This class is basically just a famility to merge the
    /// essential functionalities that has to be implemented
    /// from the IMappableEntity to one class, so that a new
    /// class deriving from this becomes
    /// less work :)
    /// </summary>
    [Serializable()]
    public abstract class MappableEntity : Field, IMappableEntity {
        /// <summary>
        /// Private member that stores the type of this entitiy
        /// </summary>
        private MappableEntityType mappedEntityType;

        #region private confidential members
        /// <summary>
        /// Logger object for logging functionality
        /// </summary>
        [NonSerialized()]
        private readonly ILog log =
               LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion private confidential members

        #region constructor methods
        /// <summary>
        /// Default constructor, that simply constructs
        /// a MappableEntity
        /// </summary>
        public MappableEntity() {

        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public MappableEntity(MappableEntity aMappableEntity) : this(aMappableEntity.EntityType) {
            CopyMembers(aMappableEntity.IdField, aMappableEntity.FieldName);
            Path = aMappableEntity.Path;
        }

        /// <summary>
        /// Constructor, that constructs  a MappableEntity and sets 
        /// the type of this entitiy
        /// </summary>
        protected MappableEntity(MappableEntityType aMappedEntityType) {
            this.EntityType = aMappedEntityType;
        }

        #endregion constructor methods

        #region overloaded equals & hash methods

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            var p = obj as IMappableEntity;
            // The cast to object turns this into a plain reference check, so no overloaded ==
            // operator is used.
            if ((object)p == null) {
                return false;
            }

            // Because p is typed IMappableEntity, this call goes to the Equals(IMappableEntity)
            // overload and does not recurse into this method.
            return (this.Equals(p));
        }

        public override int GetHashCode() {
            // The hash from Field is combined with the entity type, so the same field data under a
            // different type usually gives a different hash.
            int hash = base.GetHashCode();
            hash += this.EntityType.GetHashCode();
            return hash;
        }

        #endregion overloaded equals & hash methods

        #region IEquatable Members
        /// <summary>
        /// Test the Equatable implementation using
        /// the overridden GetHashCode
        /// </summary>
        public bool Equals(IMappableEntity other) {
            if (other != null) {
                // The entity type, and for another field its name and path, must match as well as
                // the hash codes, as sums of hash codes can collide.
                MappableEntity entity = other as MappableEntity;
                if (other.EntityType != this.EntityType || (entity != null
                    && (!string.Equals(entity.FieldName, this.FieldName) || !object.Equals(entity.Path, this.Path))))
                    return false;
                return (this.GetHashCode() == other.GetHashCode());
            }
            return false;
        }

        #endregion IEquatable Members

        /// <summary>
        /// Gets the name of the Enum MappableEntityType value
        /// as string by using the System.Enum functionality
        /// </summary>
        public string GetEnumTypeString() {
            // Enum.GetName returns null when the value is not a defined member of
            // MappableEntityType.
            return Enum.GetName(typeof(MappableEntityType), this.EntityType);
        }

        #region IMappableEntity Members
        /// <summary>
        /// See IMappableEntity interface
        /// </summary>
        public MappableEntityType EntityType {
            get {
                // An entity built with the default constructor reports the zero value of
                // MappableEntityType.
                return this.mappedEntityType;
            }
            set {
                this.mappedEntityType = value;
            }
        }

        /// <summary>
        /// Loops thru all MappableFields of this entity and
        /// return the MappableField instance with the same
        /// mapping name
        /// </summary>
        /// <param name="aMappingName"></param>
        public virtual IMappableField FindMappableFieldByMappingName(string aMappingName) {
            foreach (IMappableField lMappableField in this.GetAllMappableFields()) {
                // Returns the first field whose MappingName matches by case-sensitive ordinal
                // comparison, and null when none matches, when the entity has no mappable fields,
                // or when aMappingName is null. A field with a null MappingName makes this call
                // throw.
                if (lMappableField.MappingName.Equals(aMappingName))
                    return lMappableField;
            }
            return null;
        }

        #endregion IMappableEntity Members

        #region abstract IMappableEntity Members
        /// <summary>
        /// Please refer to the interface for deatils regarding this
        /// method
        /// </summary>
        public abstract override object Clone();

        /// <summary>
        /// Please refer to the interface for deatils regarding this
        /// method
        /// </summary>
        public abstract IMappableField FindMappableField(string aFieldName);

        /// <summary>
        /// Please refer to the interface for details regarding this
        /// method
        /// </summary>
        public abstract IField FindFieldbyId(IFieldID aFieldId);

        /// <summary>
        /// Please refer to the interface for deatils regarding this
        /// property
        /// </summary>
        public abstract MappableFieldType[] SupportedMappableFieldTypes { get; }

        /// <summary>
        /// Please refer to the interface for deatils regarding this
        /// method
        /// </summary>
        public abstract IMappableField[] GetAllMappableFields();

        /// <summary>
        /// Please refer to the interface for deatils regarding this
        /// method
        /// </summary>
        public abstract IField[] GetAllFields();

        /// <summary>
        /// Logger object 
        /// </summary>
        public ILog Log {
            // The logger is not serialized and its initializer does not run on binary
            // deserialization, so a deserialized entity returns null here.
            get {
                return this.log;
            }
        }
        #endregion abstract IMappableEntity Members

        #region event implementation of IMappableEntity
        /// <summary>
        /// Please refer to the interface for deatils regarding this event
        /// </summary>
        public event EventHandler<MappableEntityEventArgs> MappableFieldAdded;

        /// <summary>
        /// Please refer to the interface for deatils regarding this event
        /// </summary>
        public event EventHandler<MappableEntityEventArgs> MappableFieldRemoved;

        /// <summary>
        /// Raises the event for adding a MappableField; derived entities call it after an add.
        /// </summary>
        protected void RaiseAddedMappableFieldEvent(IMappableField aMappableField) {
            // With no subscribers the event field is null, and invoking it directly would throw.
            if (this.MappableFieldAdded != null)
                this.MappableFieldAdded(this, new MappableEntityEventArgs(aMappableField));
        }

        /// <summary>
        /// Raises the event for removing a MappableField; derived entities call it after a remove.
        /// </summary>
        protected void RaiseRemovedMappableFieldEvent(IMappableField aMappableField) {
            if (this.MappableFieldRemoved != null)
                this.MappableFieldRemoved(this, new MappableEntityEventArgs(aMappableField));
        }
        #endregion event implementation of IMappableEntity
    }
}
