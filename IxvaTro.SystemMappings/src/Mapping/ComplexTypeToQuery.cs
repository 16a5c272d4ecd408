/*
 * Maps a complex type field (the source) onto a query entity (the destination) as an EntityMapping
 * of kind TypeToQuery. It keeps two typed lists of field mappings: property-to-query-parameter and
 * member-to-query-parameter. Every public constructor ends in the five-argument one, which rejects
 * null parts and stores them through CopyMembers, while Clone goes through the protected copy
 * constructor, which clones each part. Adding, removing and the full clear update the typed lists
 * and also call the matching EntityMapping method. The per-kind clears touch only their own list
 * and raise an event instead.
 */
namespace IxvaTro.SystemMappings.Mapping
{
    #region Using Declarations

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Common.Types;
    using SystemMappings.Collections.Interfaces;
    using SystemMappings.Entities;
    using SystemMappings.Entities.Interfaces;
    using SystemMappings.Mapping.Interfaces;
    using SystemMappings.Settings.Interfaces;
    using SystemMappings.Fields;
    using SystemMappings.Fields.Interfaces;
    using Collections;
    using SystemMappings.Settings;
    
    #endregion

    [Serializable]
    public class ComplexTypeToQuery : EntityMapping, IComplexTypeToQuery
    {
        #region Event declarations

        /// <summary>
        /// Raised after ClearAllSimplePropertyToDatabaseParameterFieldMappings empties the property
        /// list; ClearAllFieldMappings does not raise it.
        /// </summary>
        public event EventHandler SimplePropertyToDatabaseParameterFieldMappingsCleared;
        /// <summary>
        /// Raised after ClearAllSimpleMemberToDatabaseParameterFieldMappings empties the member
        /// list; ClearAllFieldMappings does not raise it.
        /// </summary>
        public event EventHandler SimpleMemberToDatabaseParameterFieldMappingsCleared;

        #endregion // Event declarations

        #region Members

        private IQueryEntity destinationQuery;
        private IComplexTypeField sourceComplexType;
        /// <summary>
        /// These two lists are what GetAllFieldMappings, Equals and GetHashCode read, so their
        /// contents and order decide equality.
        /// </summary>
        private IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> simplePropertTodatabaseParametersCollection;
        private IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> simpleMemberToDatabaseParametersCollection;

        #endregion // Members

        #region Properties

        #region SimplePropertyToDatabaseParametersCollection

        /// <summary>
        /// Private, so callers reach the list only through the add, remove, get and clear methods
        /// of this class.
        /// </summary>
        private IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> SimplePropertyToDatabaseParametersCollection
        {
            get { return simplePropertTodatabaseParametersCollection; }
            set { simplePropertTodatabaseParametersCollection = value; }
        }

        #endregion // SimplePropertyToDatabaseParametersCollection

        #region SimpleMemberToDatabaseParametersCollection

        private IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> SimpleMemberToDatabaseParametersCollection
        {
            get { return simpleMemberToDatabaseParametersCollection; }
            set { simpleMemberToDatabaseParametersCollection = value; }
        }

        #endregion // SimpleMemberToDatabaseParametersCollection

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Empty mapping name, with a new empty query, a new complex type and two empty lists.
        /// </summary>
        public ComplexTypeToQuery()
            : this(string.Empty, new QueryEntity(), new ComplexTypeField(), 
            new FieldMappingsCollection<ISimplePropertyToDatabaseParameter>(), 
            new FieldMappingsCollection<ISimpleMemberToDatabaseParameter>())
        { }

        public ComplexTypeToQuery(IQueryEntity aQuery, IComplexTypeField aComplexType,
            IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> aSimplePropertyToDatabaseParametersCollection,
            IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> aSimpleMemberToDatabaseParametersCollection)
            : this(string.Empty, aQuery, aComplexType, aSimplePropertyToDatabaseParametersCollection, aSimpleMemberToDatabaseParametersCollection)
        { }

        public ComplexTypeToQuery(string aMappingName)
            : this(aMappingName, new QueryEntity(), new ComplexTypeField(),
            new FieldMappingsCollection<ISimplePropertyToDatabaseParameter>(),
            new FieldMappingsCollection<ISimpleMemberToDatabaseParameter>())
        { }

        /// <summary>
        /// Builds fresh empty mapping lists. The chained constructor already throws for the same
        /// null arguments before these checks run.
        /// </summary>
        public ComplexTypeToQuery(string aMappingName, 
            IQueryEntity aQuery, IComplexTypeField aComplexType)
            : this(aMappingName, aQuery, aComplexType, new FieldMappingsCollection<ISimplePropertyToDatabaseParameter>(),
            new FieldMappingsCollection<ISimpleMemberToDatabaseParameter>())
        {
            if (aComplexType == null)
                throw new ArgumentNullException("Argument aComplexType cannot be null.");

            if (aQuery == null)
                throw new ArgumentNullException("Argument aQuery cannot be null.");
        }

        /// <summary>
        /// Copies the query, the complex type and both lists through their Clone methods and keeps
        /// the same FieldName. If any Clone returns an object the as cast cannot convert, the cast
        /// yields null and the main constructor throws ArgumentNullException.
        /// </summary>
        protected ComplexTypeToQuery(ComplexTypeToQuery aComplexTypeToQuery) : 
            this(aComplexTypeToQuery.FieldName, aComplexTypeToQuery.DestinationQuery.Clone() as QueryEntity, 
            aComplexTypeToQuery.SourceComplexType.Clone() as ComplexTypeField,
            aComplexTypeToQuery.SimplePropertyToDatabaseParametersCollection.Clone() as FieldMappingsCollection<ISimplePropertyToDatabaseParameter>,
            aComplexTypeToQuery.SimpleMemberToDatabaseParametersCollection.Clone() as FieldMappingsCollection<ISimpleMemberToDatabaseParameter>)
        { }

        /// <summary>
        /// The mapping kind is fixed to TypeToQuery for every instance. All four arguments are
        /// checked before CopyMembers, so no null part is stored from here.
        /// </summary>
        public ComplexTypeToQuery(string aMappingName, IQueryEntity aQuery, IComplexTypeField aComplexType,
            IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> aSimplePropertyToDatabaseParametersCollection,
            IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> aSimpleMemberToDatabaseParametersCollection) :
            base(EntityMappingType.TypeToQuery, aMappingName)
        {
            if (aSimpleMemberToDatabaseParametersCollection == null)
                throw new ArgumentNullException("Argument aSimpleMemberToDatabaseParametersCollection cannot be null.");

            if (aSimplePropertyToDatabaseParametersCollection == null)
                throw new ArgumentNullException("Argument aSimplePropertyToDatabaseParametersCollection cannot be null.");

            if (aComplexType == null)
                throw new ArgumentNullException("Argument aComplexType cannot be null.");

            if (aQuery == null)
                throw new ArgumentNullException("Argument aQuery cannot be null.");

            CopyMembers(aMappingName, aComplexType, aQuery,
            aSimplePropertyToDatabaseParametersCollection, aSimpleMemberToDatabaseParametersCollection);
        }

        /// <summary>
        /// Stores the name in FieldName and each non-null part, so a null argument leaves the
        /// current value in place. The passed collections are kept by reference, not copied, so
        /// later changes made through the caller's reference show up here.
        /// </summary>
        protected void CopyMembers(string aMappingName, IComplexTypeField aComplexType, IQueryEntity aQuery,
            IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> aSimplePropertyToDatabaseParametersCollection,
            IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> aSimpleMemberToDatabaseParametersCollection)
        {
            FieldName = aMappingName;

            if (aComplexType != null)
                SourceComplexType = aComplexType;

            if (aQuery != null)
                DestinationQuery = aQuery;

            if (aSimpleMemberToDatabaseParametersCollection != null)
                SimpleMemberToDatabaseParametersCollection = aSimpleMemberToDatabaseParametersCollection;

            if (aSimplePropertyToDatabaseParametersCollection != null)
                SimplePropertyToDatabaseParametersCollection = aSimplePropertyToDatabaseParametersCollection;
        }
        #endregion // Constructors

        public IQueryEntity DestinationQuery
        {
            get { return destinationQuery; }
            set { destinationQuery = value; }
        }

        public IComplexTypeField SourceComplexType
        {
            get { return sourceComplexType; }
            set { sourceComplexType = value; }
        }

        /// <summary>
        /// Calls base.AddFieldMapping directly instead of the virtual AddFieldMapping override
        /// below. That way the mapping is not added to the typed list a second time and skips the
        /// type check.
        /// </summary>
        public void AddSimplePropertyToDatabaseParameterFieldMapping(ISimplePropertyToDatabaseParameter aSimplePropertyToDatabaseParameter)
        {
            SimplePropertyToDatabaseParametersCollection.AddFieldMapping(aSimplePropertyToDatabaseParameter);
            
            base.AddFieldMapping(aSimplePropertyToDatabaseParameter);
        }

        /// <summary>
        /// Same pattern as the property variant: typed list first, then the base method without
        /// going through the override.
        /// </summary>
        public void AddSimpleMemberToDatabaseParameterFieldMapping(ISimpleMemberToDatabaseParameter aSimpleMemberToDatabaseParameter)
        {
            SimpleMemberToDatabaseParametersCollection.AddFieldMapping(aSimpleMemberToDatabaseParameter);

            base.AddFieldMapping(aSimpleMemberToDatabaseParameter);
        }

        /// <summary>
        /// Concatenates member mappings first, then property mappings, without reading anything
        /// EntityMapping may hold. Example: two member mappings and one property mapping give an
        /// array of three, with the property mapping last.
        /// </summary>
        public override IFieldMapping[] GetAllFieldMappings()
        {
            List<IFieldMapping> allMappings = new List<IFieldMapping>();
            allMappings.AddRange(SimpleMemberToDatabaseParametersCollection.GetAllFieldMappings());
            allMappings.AddRange(SimplePropertyToDatabaseParametersCollection.GetAllFieldMappings());

            return allMappings.ToArray();
        }

        public ISimpleMemberToDatabaseParameter[] GetAllSimpleMemberToDatabaseParameterFieldMappings()
        {
            return SimpleMemberToDatabaseParametersCollection.GetAllFieldMappings();
        }

        /// <summary>
        /// Empties only the member list, then raises the event if it has subscribers.
        /// base.ClearAllFieldMappings is not called here, unlike in ClearAllFieldMappings.
        /// </summary>
        public void ClearAllSimpleMemberToDatabaseParameterFieldMappings()
        {
            SimpleMemberToDatabaseParametersCollection.ClearMappings();

            if (SimpleMemberToDatabaseParameterFieldMappingsCleared != null)
                SimpleMemberToDatabaseParameterFieldMappingsCleared(this, new EventArgs());
        }

        public ISimplePropertyToDatabaseParameter[] GetAllSimplePropertyToDatabaseParameterFieldMapping()
        {
            return SimplePropertyToDatabaseParametersCollection.GetAllFieldMappings();
        }

        /// <summary>
        /// Same as the member variant, for the property list and its own event.
        /// </summary>
        public void ClearAllSimplePropertyToDatabaseParameterFieldMappings()
        {
            SimplePropertyToDatabaseParametersCollection.ClearMappings();

            if (SimplePropertyToDatabaseParameterFieldMappingsCleared != null)
                SimplePropertyToDatabaseParameterFieldMappingsCleared(this, new EventArgs());
        }

        /// <summary>
        /// Removes from the typed list first, then calls base.RemoveFieldMapping directly,
        /// bypassing the override below.
        /// </summary>
        public void RemoveSimplePropertyToDatabaseParameterFieldMapping(ISimplePropertyToDatabaseParameter aSimplePropertyToDatabaseParameter)
        {
            SimplePropertyToDatabaseParametersCollection.RemoveFieldMapping(aSimplePropertyToDatabaseParameter);
            
            base.RemoveFieldMapping(aSimplePropertyToDatabaseParameter);
        }

        public void RemoveSimpleMemberToDatabaseParameterFieldMapping(ISimpleMemberToDatabaseParameter aSimpleMemberToDatabaseParameter)
        {
            SimpleMemberToDatabaseParametersCollection.RemoveFieldMapping(aSimpleMemberToDatabaseParameter);
            
            base.RemoveFieldMapping(aSimpleMemberToDatabaseParameter);
        }

        /// <summary>
        /// Equal hash codes, from GetHashCode below, are required. For another ComplexTypeToQuery
        /// the type, the query and both lists are compared as well.
        /// </summary>
        public bool Equals(IComplexTypeToQuery other)
        {
            // other must not be null, because GetHashCode is called on it before any type test.
            if (GetHashCode() != other.GetHashCode())
                return false;
            ComplexTypeToQuery otherMapping = other as ComplexTypeToQuery;
            if (otherMapping == null)
                return true;
            // SequenceEqual compares element by element in order, so the same mappings added in a
            // different order make the two objects unequal.
            return object.Equals(SourceComplexType, otherMapping.SourceComplexType)
                && object.Equals(DestinationQuery, otherMapping.DestinationQuery)
                && GetAllSimpleMemberToDatabaseParameterFieldMappings().SequenceEqual(otherMapping.GetAllSimpleMemberToDatabaseParameterFieldMappings())
                && GetAllSimplePropertyToDatabaseParameterFieldMapping().SequenceEqual(otherMapping.GetAllSimplePropertyToDatabaseParameterFieldMapping());
        }

        /// <summary>
        /// Takes any IFieldMapping, so it scans both lists and removes each element that Equals the
        /// argument, whatever its kind. The loops walk the arrays returned by the getters rather
        /// than the collections themselves.
        /// </summary>
        public override void RemoveFieldMapping(IFieldMapping aFieldMapping)
        {
            base.RemoveFieldMapping(aFieldMapping);

            foreach (ISimplePropertyToDatabaseParameter simplePropertyToDatabaseParameter in GetAllSimplePropertyToDatabaseParameterFieldMapping())
            {
                if (simplePropertyToDatabaseParameter.Equals(aFieldMapping))
                    SimplePropertyToDatabaseParametersCollection.RemoveFieldMapping(simplePropertyToDatabaseParameter);
            }

            foreach (ISimpleMemberToDatabaseParameter simpleMemberToDatabaseParameter in GetAllSimpleMemberToDatabaseParameterFieldMappings())
            {
                if (simpleMemberToDatabaseParameter.Equals(aFieldMapping))
                    SimpleMemberToDatabaseParametersCollection.RemoveFieldMapping(simpleMemberToDatabaseParameter);
            }
        }

        /// <summary>
        /// ReturnType is always null for this mapping, whatever EntityMapping filled in.
        /// </summary>
        public override IMethodSettings GetMethodSettings()
        {
            IMethodSettings methodSettings = base.GetMethodSettings();
            methodSettings.ReturnType = null;
            return methodSettings;
        }

        /// <summary>
        /// Routes the mapping by FieldMappingType: PropertyToQueryParameter goes to the property
        /// list, MemberToQueryParameter to the member list, and any other kind throws.
        /// base.AddFieldMapping runs before this check, so it has already received the mapping when
        /// the exception is thrown.
        /// </summary>
        public override void AddFieldMapping(IFieldMapping aFieldMapping)
        {
            base.AddFieldMapping(aFieldMapping);

            if (aFieldMapping.FieldMappingType == FieldMappingType.PropertyToQueryParameter)
                SimplePropertyToDatabaseParametersCollection.AddFieldMapping(aFieldMapping as ISimplePropertyToDatabaseParameter);
            else if (aFieldMapping.FieldMappingType == FieldMappingType.MemberToQueryParameter)
                SimpleMemberToDatabaseParametersCollection.AddFieldMapping(aFieldMapping as ISimpleMemberToDatabaseParameter);
            else throw new Exception("Field Mapping not supported: " + Enum.GetName(typeof(FieldMappingType), aFieldMapping.FieldMappingType));
        }

        /// <summary>
        /// Destination and Source hand the typed query and complex type to EntityMapping code that
        /// works on IMappableEntity.
        /// </summary>
        public override IMappableEntity Destination
        {
            get { return DestinationQuery; }
        }

        public override IMappableEntity Source
        {
            get { return SourceComplexType; }
        }

        /// <summary>
        /// Clears both typed lists first and the base last. Neither Cleared event is raised here.
        /// </summary>
        public override void ClearAllFieldMappings()
        {
            SimplePropertyToDatabaseParametersCollection.ClearMappings();
            SimpleMemberToDatabaseParametersCollection.ClearMappings();

            base.ClearAllFieldMappings();
        }

        /// <summary>
        /// Null and objects that are not IComplexTypeToQuery are unequal; everything else goes to
        /// the typed Equals overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null) return false;

            IComplexTypeToQuery complexTypeToQuery = obj as IComplexTypeToQuery;

            if (complexTypeToQuery == null) return false;

            return Equals(complexTypeToQuery);
        }

        /// <summary>
        /// Sums base.GetHashCode with the hash of each list; in the default unchecked context the
        /// sum wraps on overflow instead of throwing. Equals tests this value first, so two
        /// mappings whose sums differ are never equal.
        /// </summary>
        public override int GetHashCode()
        {
            int intSum = 0;

            intSum += SimpleMemberToDatabaseParametersCollection.GetHashCode();

            intSum += SimplePropertyToDatabaseParametersCollection.GetHashCode();

            return base.GetHashCode() + intSum;
        }

        /// <summary>
        /// Copies through the protected copy constructor, so a subclass that does not override
        /// Clone gets a plain ComplexTypeToQuery.
        /// </summary>
        public override object Clone()
        {
            return new ComplexTypeToQuery(this);
        }
    }
}
