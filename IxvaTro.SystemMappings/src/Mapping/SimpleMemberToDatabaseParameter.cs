using System;
using System.Linq;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Mapping
{
    [Serializable]
    public class SimpleMemberToDatabaseParameter : FieldMapping, ISimpleMemberToDatabaseParameter
    {
        #region Instance Fields

        private ISimpleMemberField sourceMember;
        private IDatabaseParameterField destinationParameter;

        #endregion

        #region Instance constructors

        /// <summary>
        /// Constructor that creates instance of the FieldMapping and provides its mapping names.
        /// </summary>
        /// <param name="aMemberMappingName">Mapping name of the ISimpleMemberField instance.</param>
        /// <param name="aParameterMappingName">Mapping name of the IDatabaseParameterField instance.</param>
        public SimpleMemberToDatabaseParameter(string aMemberMappingName, string aParameterMappingName) : base(FieldMappingType.MemberToQueryParameter, aMemberMappingName, aParameterMappingName)
        {
        }

        /// <summary>
        /// Constructor that creates instance of the FieldMapping and takes references to SimpleProperyField and DatabaseParameterField as parameters.
        /// </summary>
        /// <param name="aSimplePropertyField">Instance of the SimpleProperyField that is component of this field mapping.</param>
        /// <param name="aDatabaseParameterField">Instance of the DatabaseParameterField that is component of this field mapping.</param>
        public SimpleMemberToDatabaseParameter(ISimpleMemberField aSimplePropertyField, IDatabaseParameterField aDatabaseParameterField) : this(aSimplePropertyField.MappingName, aDatabaseParameterField.MappingName)
        {
            // Mapping names are read from both fields before this runs, so neither argument may be
            // null.
            CopyMembers(aSimplePropertyField, aDatabaseParameterField);
        }

        /// <summary>
        /// Leaves both fields null; hashing then rests on base state only.
        /// </summary>
        public SimpleMemberToDatabaseParameter() : base(FieldMappingType.MemberToQueryParameter)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="aSimpleMemberToDatabaseParameter">Instance to be copied from.</param>
        protected SimpleMemberToDatabaseParameter(SimpleMemberToDatabaseParameter aSimpleMemberToDatabaseParameter) : this(aSimpleMemberToDatabaseParameter.SourceMember != null ? aSimpleMemberToDatabaseParameter.SourceMember.MappingName : aSimpleMemberToDatabaseParameter.SourceFieldKey, aSimpleMemberToDatabaseParameter.DestinationParameter != null ? aSimpleMemberToDatabaseParameter.DestinationParameter.MappingName : aSimpleMemberToDatabaseParameter.DestinationFieldKey)
        {
            CopyMembers(aSimpleMemberToDatabaseParameter.SourceMember != null ? aSimpleMemberToDatabaseParameter.SourceMember.Clone() as ISimpleMemberField : null, aSimpleMemberToDatabaseParameter.DestinationParameter != null ? aSimpleMemberToDatabaseParameter.DestinationParameter.Clone() as IDatabaseParameterField : null);
        }
        #endregion

        #region CopyMembers methods

        /// <summary>
        /// Copies the passed in hands of references to SimpleProperty and DatabaseParameter field instances to this instance of the SimpleMambertoDatabase field.
        /// </summary>
        /// <param name="aSimplePropertyField">The SimpleProperty field.</param>
        /// <param name="aDatabaseParameterField">The DatabaseParamter field.</param>
        protected void CopyMembers(ISimpleMemberField aSimplePropertyField, IDatabaseParameterField aDatabaseParameterField)
        {
            // Stores the given references without copying, so later changes to those fields show
            // through this mapping and its hash code.
            SourceMember = aSimplePropertyField;
            DestinationParameter = aDatabaseParameterField;
        }
        #endregion

        #region ISimpleMemberToDatabaseParameter Members

        /// <summary>
        /// Gets or sets reference to the ISimpleMemberField instance, which is supposed to participate in this SimpleMemberToDatabaseParameter filed mapping.
        /// </summary>
        public ISimpleMemberField SourceMember
        {
            get { return sourceMember; }
            // Replacing either field changes GetHashCode and therefore Equals, so do not change it
            // while the instance is a key in a hashed collection.
            set { sourceMember = value; }
        }

        /// <summary>
        /// Gets or sets reference to the IDatabaseParameterField instance, which is suposed to participate in this field mapping.
        /// </summary>
        public IDatabaseParameterField DestinationParameter
        {
            get { return destinationParameter; }
            set { destinationParameter = value; }
        }
        #endregion

        #region IEquatable<ISimpleMemberToDatabaseParameter> Members

        /// <summary>
        /// Returns true if this instance of SimpleMemberToDatabaseParameter field has the same hash code, source and destination as the passed in instance of ISimpleMemebrToDatbaseParameter instance.
        /// </summary>
        /// <param name="other">Instance of the ISimpleMemberToDatabaseParameter to be compared with.</param>
        /// <returns>Returns true if the hash codes, sources and destinations match and false if they don't.</returns>
        public bool Equals(ISimpleMemberToDatabaseParameter other)
        {
            // Equality needs matching hash codes and equal source and destination fields. other
            // must not be null; Equals(object) filters null before calling here.
            return GetHashCode() == other.GetHashCode()
                && object.Equals(SourceMember, other.SourceMember)
                && object.Equals(DestinationParameter, other.DestinationParameter);
        }
        #endregion

        #region IFieldMapping Members

        /// <summary>
        /// Gets reference to the Source IMemberField, which is a special type of IField.
        /// </summary>
        public override Fields.Interfaces.ISimpleTypeField Source
        {
            get { return SourceMember; }
        }

        /// <summary>
        /// Gets reference the Destination IMemberFiedl, which is a special type of IField.
        /// </summary>
        public override Fields.Interfaces.ISimpleTypeField Destination
        {
            get { return DestinationParameter; }
        }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// Creates and returns a copy of this instance.
        /// </summary>
        /// <returns>The copied instance.</returns>
        public override object Clone()
        {
            // The copy holds clones of the source and destination fields, not shared references.
            return new SimpleMemberToDatabaseParameter(this);
        }
        #endregion

        #region Object overrides

        /// <summary>
        /// Returns true if the passed in object in effect equals this object.
        /// </summary>
        /// <param name="other">The object to compare with.</param>
        /// <returns>Returns true if passed in object is effectively the same instance of this SimpleMemberToDatabaseParameter instance. Returns false if other is null or otehr is different instance.</returns>
        public override bool Equals(object other)
        {
            if (other == null) return false;
            // Any implementation of the interface is accepted, not only this class.
            ISimpleMemberToDatabaseParameter simpleMemberToDatabaseParameter = other as ISimpleMemberToDatabaseParameter;
            if (simpleMemberToDatabaseParameter == null) return false;
            return Equals(simpleMemberToDatabaseParameter);
        }

        /// <summary>
        /// Returns hash code that is used for hashing in a collection.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            int mergedHashCode = 0;
            if (SourceMember != null) mergedHashCode += SourceMember.GetHashCode();
            if (DestinationParameter != null) mergedHashCode += DestinationParameter.GetHashCode();
            // Sum of the base hash and both field hashes, with a null field counting as zero; for
            // example base 10, source 5 and no destination gives 15. Overflow wraps in the default
            // unchecked context.
            return base.GetHashCode() + mergedHashCode;
        }

        /// <summary>
        /// Implementation of the equality operator.
        /// </summary>
        /// <param name="op1">Left side.</param>
        /// <param name="op2">Right side.</param>
        /// <returns>Returns true if left side is equal to the right side.</returns>
        public static bool operator ==(SimpleMemberToDatabaseParameter op1, ISimpleMemberToDatabaseParameter op2)
        {
            // Also covers both sides being null.
            if (object.ReferenceEquals(op1, op2))
                return true;
            // The cast to object keeps this check from calling this operator recursively.
            if ((object)op1 == null || op2 == null)
                return false;
            return op1.Equals(op2);
        }

        /// <summary>
        /// Implementation of the not equality operator.
        /// </summary>
        /// <param name="op1">Left side.</param>
        /// <param name="op2">Right side.</param>
        /// <returns>Returns true if left side is not equal to the right side.</returns>
        public static bool operator !=(SimpleMemberToDatabaseParameter op1, ISimpleMemberToDatabaseParameter op2)
        {
            // Defined through == so null handling stays the same for both operators.
            return !(op1 == op2);
        }
        #endregion
    }
}
