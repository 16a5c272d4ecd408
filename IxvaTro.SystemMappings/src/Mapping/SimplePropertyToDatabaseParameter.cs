namespace IxvaTro.SystemMappings.Mapping
{
    using System;
    using IxvaTro.SystemMappings.Fields.Interfaces;
    using IxvaTro.SystemMappings.Mapping.Interfaces;
    using IxvaTro.SystemMappings.Settings.Interfaces;
    using Common.Types;

    /// <summary>
    /// Represents a mapping a simple property on a business object to a parameter in a stored procedure.
    /// </summary>
    [Serializable] 
    public class SimplePropertyToDatabaseParameter : FieldMapping, ISimplePropertyToDatabaseParameter
    {
        /// <summary>
        /// The property that's to be mapped to the parameter.
        /// </summary>
        private ISimplePropertyField sourceProperty;
        /// <summary>
        /// The parameter that's to be mapped to the property.
        /// </summary>
        private IDatabaseParameterField destinationParameter;

        /// <summary>
        /// Constructor - endures that the mapping is tagged as <c>FieldMappingType.PropertyToQueryParameter</c> also.
        /// </summary>
        /// <param name="aMemberMappingName">The name of the property that's to be mapped to the parameter.</param>
        /// <param name="aParameterMappingName">The name of the parameter that's to be mapped to the property.</param>
        public SimplePropertyToDatabaseParameter(string aMemberMappingName, string aParameterMappingName)
            : base(FieldMappingType.PropertyToQueryParameter, aMemberMappingName, aParameterMappingName)
        {
        }

        /// <summary>
        /// Both fields must be non-null, because their MappingName values are read before the body
        /// runs. The mapping then keeps these field objects themselves.
        /// </summary>
        public SimplePropertyToDatabaseParameter(ISimplePropertyField aSimplePropertyField, IDatabaseParameterField aDatabaseParameterField)
            : this(aSimplePropertyField.MappingName, aDatabaseParameterField.MappingName)
        {
            CopyMembers(aSimplePropertyField, aDatabaseParameterField);
        }

        /// <summary>
        /// Constructor - endures that the mapping is tagged as <c>FieldMappingType.PropertyToQueryParameter</c> also.
        /// </summary>
        public SimplePropertyToDatabaseParameter()
            : base(FieldMappingType.PropertyToQueryParameter)
        {
        }

        /// <summary>
        /// Each field is cloned, so edits to the copy's fields do not reach the original mapping.
        /// </summary>
        protected SimplePropertyToDatabaseParameter(SimplePropertyToDatabaseParameter aSimplePropertyToDatabaseParameter)
            : this(
                aSimplePropertyToDatabaseParameter.SourceProperty != null ? aSimplePropertyToDatabaseParameter.SourceProperty.MappingName : aSimplePropertyToDatabaseParameter.SourceFieldKey,
                aSimplePropertyToDatabaseParameter.DestinationParameter != null ? aSimplePropertyToDatabaseParameter.DestinationParameter.MappingName : aSimplePropertyToDatabaseParameter.DestinationFieldKey
            )
        {
            CopyMembers(
                aSimplePropertyToDatabaseParameter.SourceProperty != null ? aSimplePropertyToDatabaseParameter.SourceProperty.Clone() as ISimplePropertyField : null,
                aSimplePropertyToDatabaseParameter.DestinationParameter != null ? aSimplePropertyToDatabaseParameter.DestinationParameter.Clone() as IDatabaseParameterField : null);
        }
        
        /// <summary>
        /// Stores the given references as they are, with no copy and no null check.
        /// </summary>
        protected void CopyMembers(ISimplePropertyField aSimplePropertyField, IDatabaseParameterField aDatabaseParameterField)
        {
            SourceProperty = aSimplePropertyField;
            DestinationParameter = aDatabaseParameterField;
        }

        /// <summary>
        /// The property that's to be mapped to the parameter.
        /// </summary>
        public ISimplePropertyField SourceProperty
        {
            get { return this.sourceProperty; }
            set { this.sourceProperty = value; }
        }

        /// <summary>
        /// The parameter that's to be mapped to the property.
        /// </summary>
        public IDatabaseParameterField DestinationParameter
        {
            get { return this.destinationParameter; }
            set { this.destinationParameter = value; }
        }

        #region IEquatable<ISimplePropertyToDatabaseParameter> Members

        /// <summary>
        /// Two mappings count as equal when their hash codes, sources and destinations match. other
        /// must not be null.
        /// </summary>
        public bool Equals(ISimplePropertyToDatabaseParameter other)
        {
            return this.GetHashCode() == other.GetHashCode()
                && object.Equals(SourceProperty, other.SourceProperty)
                && object.Equals(DestinationParameter, other.DestinationParameter);
        }

        #endregion

        #region IMappingPath Members

        /// <summary>
        /// Exposes the typed property through the general IMappingPath view.
        /// </summary>
        public override ISimpleTypeField Source
        {
            get { return this.SourceProperty; }
        }

        /// <summary>
        /// Exposes the typed parameter through the general IMappingPath view.
        /// </summary>
        public override ISimpleTypeField Destination
        {
            get 
            {
                return this.DestinationParameter; 
            }
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new SimplePropertyToDatabaseParameter(this);
        }

        #endregion

        #region Equality members

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            ISimplePropertyToDatabaseParameter otherAsMapping = other as ISimplePropertyToDatabaseParameter;
            
            if (otherAsMapping == null)
            {
                return false;
            }

            return Equals(otherAsMapping);
        }

        /// <summary>
        /// Adds the base hash to the source and destination hashes, with a missing field adding 0.
        /// For example, base 10 + source 3 + destination 5 gives 18. The sum wraps on overflow in
        /// the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int sum = 0;
            if (this.SourceProperty != null)
            {
                sum = sum + this.SourceProperty.GetHashCode();
            }
            if (this.DestinationParameter != null)
            {
                sum = sum + this.DestinationParameter.GetHashCode();
            }

            return base.GetHashCode() + sum;
        }

        /// <summary>
        /// ReferenceEquals covers both operands being null. The cast to object keeps the null test
        /// from calling this operator again.
        /// </summary>
        public static bool operator==(SimplePropertyToDatabaseParameter op1, ISimplePropertyToDatabaseParameter op2)
        {
            if (object.ReferenceEquals(op1, op2))
            {
                return true;
            }
        
            if ((object)op1 == null || op2 == null)
            {
                return false;
            }

            return op1.Equals(op2);
        }

        public static bool operator!=(SimplePropertyToDatabaseParameter op1, ISimplePropertyToDatabaseParameter op2)
        {
            return (!(op1 == op2));
        }
        #endregion
    }
}
