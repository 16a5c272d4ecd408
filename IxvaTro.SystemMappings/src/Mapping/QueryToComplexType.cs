/*
 * Maps the columns of a query entity onto a complex-type field. Its column mappings are kept both
 * in the base EntityMapping list and in two typed collections, one for simple properties and one
 * for simple members. Every constructor funnels into the five-argument one, which rejects null
 * parts and then stores them through CopyMembers. The typed Add and Remove methods update their
 * own collection and then call the base method directly, while the AddFieldMapping and
 * RemoveFieldMapping overrides update the base first and then route by mapping type or by equality
 * into the typed collections. Listing, equality and hashing read the typed collections, and
 * GetMethodSettings derives the return type from the destination's runtime info.
 */
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Mapping;
using Common.Types;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Fields;


namespace IxvaTro.SystemMappings.Mapping
{
   [Serializable]
    public class QueryToComplexType : EntityMapping, IQueryToComplexType
    {
        /// <summary>
        /// Query returned by Source; it is set through SourceQuery or CopyMembers.
        /// </summary>
        private IQueryEntity sourceQuery;
        private IComplexTypeField destinationComplexType;
        /// <summary>
        /// The typed collections hold the same property and member mappings that the Add methods
        /// also put in the base list; GetAllFieldMappings and equality read only these.
        /// </summary>
        private IFieldMappingsCollection<IColumnToSimpleProperty> columnToSimplePropertiesCollection;
        private IFieldMappingsCollection<IColumnToSimpleMember> columnToSimpleMembersCollection;
        
        #region Properties

        /// <summary>
        /// CopyMembers assigns the property collection through the backing field and the member
        /// collection through this wrapper's counterpart below, and both paths end in the same
        /// fields.
        /// </summary>
        private IFieldMappingsCollection<IColumnToSimpleProperty> ColumnToSimplePropertiesCollection
        {
            get { return columnToSimplePropertiesCollection; }
            set { columnToSimplePropertiesCollection = value; }
        }

        
        private IFieldMappingsCollection<IColumnToSimpleMember> ColumnToSimpleMembersCollection
        {
            get { return columnToSimpleMembersCollection; }
            set { columnToSimpleMembersCollection = value; }
        }
        
        #endregion  Properties

        /// <summary>
        /// The shorter constructors fill any missing part with an empty name or fresh empty
        /// collections, and with new default QueryEntity and ComplexTypeField objects where no
        /// query or type is given, then chain to the full constructor.
        /// </summary>
        public QueryToComplexType(IQueryEntity aQuery, IComplexTypeField aComplexType)
            : this(string.Empty, aQuery, aComplexType, new FieldMappingsCollection<IColumnToSimpleMember>(), new FieldMappingsCollection<IColumnToSimpleProperty>())
        {
        }

        public QueryToComplexType(string aMappingName, IQueryEntity aQuery, IComplexTypeField aComplexType)
            : this(aMappingName, aQuery, aComplexType, new FieldMappingsCollection<IColumnToSimpleMember>(), new FieldMappingsCollection<IColumnToSimpleProperty>())
        {
        }

        public QueryToComplexType(IQueryEntity aSourceQuery, IComplexTypeField aDestinationComplexType, IFieldMappingsCollection<IColumnToSimpleMember> aColumnToSimpleMemberCollection, IFieldMappingsCollection<IColumnToSimpleProperty> aColumnToSimplePropertyCollection)
            : this(string.Empty, aSourceQuery, aDestinationComplexType, aColumnToSimpleMemberCollection, aColumnToSimplePropertyCollection)
        {
        }

        public QueryToComplexType()
            : this(string.Empty, new QueryEntity(), new ComplexTypeField(), new FieldMappingsCollection<IColumnToSimpleMember>(), new FieldMappingsCollection<IColumnToSimpleProperty>())
        {
        }

        public QueryToComplexType(string aMappingName)
            : this(aMappingName, new QueryEntity(), new ComplexTypeField(), new FieldMappingsCollection<IColumnToSimpleMember>(), new FieldMappingsCollection<IColumnToSimpleProperty>())
        {
        }

        /// <summary>
        /// Tags the base with EntityMappingType.QueryToType and the given name before the null
        /// checks run.
        /// </summary>
        public QueryToComplexType(string aMappingName, IQueryEntity aSourceQuery, IComplexTypeField aDestinationComplexType, IFieldMappingsCollection<IColumnToSimpleMember> aColumnToSimpleMemberCollection, IFieldMappingsCollection<IColumnToSimpleProperty> aColumnToSimplePropertyCollection)
            : base(EntityMappingType.QueryToType, aMappingName)
        {
            // Checks run in the order property collection, member collection, destination, source,
            // so the first null in that order decides the exception; for example, new
            // QueryToComplexType("m", null, null, members, properties) fails on the destination
            // check.
            if (aColumnToSimplePropertyCollection == null)
            {
                throw new ArgumentNullException("Argument aColumnToSimplePropertyCollection cannot be null.");
            }
            if (aColumnToSimpleMemberCollection == null)
            {
                throw new ArgumentNullException("Argument aColumnToSimpleMemberCollection cannot be null.");
            }
            if (aDestinationComplexType == null)
            {
                throw new ArgumentNullException("Argument aDestinationComplexType cannot be null.");
            }
            if (aSourceQuery == null)
            {
                throw new ArgumentNullException("Argument aSourceQuery cannot be null.");
            }

            // Every argument is non-null here, so CopyMembers assigns all four.
            CopyMembers(aSourceQuery, aDestinationComplexType, aColumnToSimpleMemberCollection, aColumnToSimplePropertyCollection);
        }

        /// <summary>
        /// Deep-copy constructor used by Clone that reuses FieldName as the mapping name and clones
        /// the query, the type and both collections; each clone is cast with as to the concrete
        /// class, so a clone of another class becomes null and the chained constructor throws
        /// ArgumentNullException.
        /// </summary>
        protected QueryToComplexType(QueryToComplexType aQueryToComplexType)
            : this(aQueryToComplexType.FieldName, aQueryToComplexType.SourceQuery.Clone() as QueryEntity, aQueryToComplexType.DestinationComplexType.Clone() as ComplexTypeField, aQueryToComplexType.ColumnToSimpleMembersCollection.Clone() as FieldMappingsCollection<IColumnToSimpleMember>, aQueryToComplexType.ColumnToSimplePropertiesCollection.Clone() as FieldMappingsCollection<IColumnToSimpleProperty>)
        {
        }
        /// <summary>
        /// Replaces only the parts whose argument is non-null, so passing null for one keeps that
        /// part's current value.
        /// </summary>
        protected void CopyMembers(IQueryEntity aSourceQuery, IComplexTypeField aDestinationComplexType, IFieldMappingsCollection<IColumnToSimpleMember> aColumnToSimpleMemberCollection, IFieldMappingsCollection<IColumnToSimpleProperty> aColumnToSimplePropertyCollection)
        {
            if (aSourceQuery != null)
                SourceQuery = aSourceQuery;
            if (aDestinationComplexType != null)
                DestinationComplexType = aDestinationComplexType;
            if (aColumnToSimplePropertyCollection != null)
                columnToSimplePropertiesCollection = aColumnToSimplePropertyCollection;
            if (aColumnToSimpleMemberCollection != null)
                ColumnToSimpleMembersCollection = aColumnToSimpleMemberCollection;
        }

        /// <summary>
        /// These setters accept null without checks; GetHashCode skips a null part, but
        /// GetMethodSettings dereferences DestinationComplexType.
        /// </summary>
        public IQueryEntity SourceQuery
        {
            get { return sourceQuery; }
            set { sourceQuery = value; }
        }

        public IComplexTypeField DestinationComplexType
        {
            get { return destinationComplexType; }
            set { destinationComplexType = value; }
        }

        #region AddField Methods

        /// <summary>
        /// Adds to the typed collection, then calls the base method directly rather than the
        /// override, which would insert the mapping into the typed collection a second time.
        /// </summary>
        public void AddColumnToSimplePropertyFieldMapping(IColumnToSimpleProperty aColumnToSimplePropertyFieldMapping)
        {
            ColumnToSimplePropertiesCollection.AddFieldMapping(aColumnToSimplePropertyFieldMapping);
            base.AddFieldMapping(aColumnToSimplePropertyFieldMapping);
        }
        /// <summary>
        /// Same pairing as above, for member mappings.
        /// </summary>
        public void AddColumnToSimpleMemberFieldMapping(IColumnToSimpleMember aColumnToSimpleMemberFieldMapping)
        {
            ColumnToSimpleMembersCollection.AddFieldMapping(aColumnToSimpleMemberFieldMapping);
            base.AddFieldMapping(aColumnToSimpleMemberFieldMapping);
        }

        #endregion AddField Methods

        #region GetField Methods

        public IColumnToSimpleMember[] GetAllColumnToSimpleMemberFieldMappings()
        {
            return ColumnToSimpleMembersCollection.GetAllFieldMappings();
        }

        #endregion GetField Methods

        #region ClearField Methods

        /// <summary>
        /// Empties only the member collection, so the base list keeps its entries; subscribers are
        /// notified after the clear, and the null check skips raising the event when none are
        /// attached.
        /// </summary>
        public void ClearAllColumnToSimpleMemberFieldMappings()
        {   
            ColumnToSimpleMembersCollection.ClearMappings();
            if (this.ColumnToSimpleMemberFieldMappingsCleared != null)
                this.ColumnToSimpleMemberFieldMappingsCleared(this, new EventArgs());
        }

        public IColumnToSimpleProperty[] GetAllColumnToSimplePropertyFieldMappings()
        {
            return ColumnToSimplePropertiesCollection.GetAllFieldMappings();
        }

        /// <summary>
        /// Property counterpart of the member clear above, raising
        /// ColumnToSimplePropertyFieldMappingsCleared.
        /// </summary>
        public void ClearAllColumnToSimplePropertyFieldMappings()
        {
            ColumnToSimplePropertiesCollection.ClearMappings();
            if (this.ColumnToSimplePropertyFieldMappingsCleared != null)
                this.ColumnToSimplePropertyFieldMappingsCleared(this, new EventArgs());
        }

        #endregion ClearField Methods

        #region RemoveField Methods

        
        /// <summary>
        /// Removes from the typed collection, then from the base through the base method, bypassing
        /// the override's scan of both typed collections.
        /// </summary>
        public void RemoveColumnToSimplePropertyFieldMapping(IColumnToSimpleProperty aColumnToSimplePropertyFieldMapping)
        {
            ColumnToSimplePropertiesCollection.RemoveFieldMapping(aColumnToSimplePropertyFieldMapping);
            base.RemoveFieldMapping(aColumnToSimplePropertyFieldMapping);
        }

        public void RemoveColumnToSimpleMemberFieldMapping(IColumnToSimpleMember aColumnToSimpleMemberFieldMapping)
        {
            ColumnToSimpleMembersCollection.RemoveFieldMapping(aColumnToSimpleMemberFieldMapping);
            base.RemoveFieldMapping(aColumnToSimpleMemberFieldMapping);
        }




        #endregion RemoveField Methods

        #region Events

        /// <summary>
        /// Raised only by the two typed clear methods; ClearAllFieldMappings raises neither.
        /// </summary>
        public event EventHandler ColumnToSimplePropertyFieldMappingsCleared;
        public event EventHandler ColumnToSimpleMemberFieldMappingsCleared;

        #endregion Events

        #region Override Methods

        /// <summary>
        /// Adds to the base list first, then routes by FieldMappingType:
        /// QueryColumnToSimpleTypeProperty goes to the property collection and
        /// QueryColumnToSimpleTypeMember to the member collection. Any other type throws a plain
        /// Exception naming the enum value, by which point the base add has already run.
        /// </summary>
        public override void AddFieldMapping(IFieldMapping aFieldMapping)
        {
            base.AddFieldMapping(aFieldMapping);
            
            if (aFieldMapping.FieldMappingType == FieldMappingType.QueryColumnToSimpleTypeProperty)
            {
                ColumnToSimplePropertiesCollection.AddFieldMapping(aFieldMapping as IColumnToSimpleProperty);
            }
            else if (aFieldMapping.FieldMappingType == FieldMappingType.QueryColumnToSimpleTypeMember)
            {
                ColumnToSimpleMembersCollection.AddFieldMapping(aFieldMapping as IColumnToSimpleMember);
            }
            else
            {
                throw new Exception("Field Mapping not supported: " + Enum.GetName(typeof(FieldMappingType), aFieldMapping.FieldMappingType));
            }
        }

        /// <summary>
        /// Removes from the base, then scans both typed collections and removes each entry that
        /// Equals the argument; an equal but separate instance is removed as well, and a mapping
        /// with no match leaves them unchanged.
        /// </summary>
        public override void RemoveFieldMapping(IFieldMapping aFieldMapping)
        {
            base.RemoveFieldMapping(aFieldMapping);

            IColumnToSimpleProperty columnToSimpleProperty;
            IColumnToSimpleProperty[] columnToSimplePropertyArray = GetAllColumnToSimplePropertyFieldMappings();
            for (int i = 0; i < columnToSimplePropertyArray.Length; i++)
            {
                columnToSimpleProperty = columnToSimplePropertyArray[i];
                if (columnToSimpleProperty.Equals(aFieldMapping))
                {
                    this.ColumnToSimplePropertiesCollection.RemoveFieldMapping(columnToSimpleProperty);
                }

            }
            IColumnToSimpleMember columnToSimpleMember;
            IColumnToSimpleMember[] columnToSimpleMemberArray = GetAllColumnToSimpleMemberFieldMappings();
            for (int i = 0; i < columnToSimpleMemberArray.Length; i++)
            {
                columnToSimpleMember = columnToSimpleMemberArray[i];
                if (columnToSimpleMember.Equals(aFieldMapping))
                {
                    this.ColumnToSimpleMembersCollection.RemoveFieldMapping(columnToSimpleMember);
                }
            }
        }

        /// <summary>
        /// Source and Destination expose the query and the complex type as the generic endpoints
        /// the base class works with.
        /// </summary>
        public override IMappableEntity Source
        {
            get { return this.SourceQuery; }
        }

        public override IMappableEntity Destination
        {
            get { return this.DestinationComplexType; }
        }

        /// <summary>
        /// Clears both typed collections, then the base list; unlike the typed clear methods it
        /// raises no events.
        /// </summary>
        public override void ClearAllFieldMappings()
        {
            this.ColumnToSimpleMembersCollection.ClearMappings();
            this.ColumnToSimplePropertiesCollection.ClearMappings();

            base.ClearAllFieldMappings();
        }

        /// <summary>
        /// Builds the result from the typed collections only, members first: with two members and
        /// three properties the array has five entries, and the members sit at indices 0 and 1.
        /// </summary>
        public override IFieldMapping[] GetAllFieldMappings()
        {
            List<IFieldMapping> lstFieldMappings = new List<IFieldMapping>();

            lstFieldMappings.AddRange(this.ColumnToSimpleMembersCollection.GetAllFieldMappings());

            lstFieldMappings.AddRange(this.ColumnToSimplePropertiesCollection.GetAllFieldMappings());


            return lstFieldMappings.ToArray();
        }

        /// <summary>
        /// Null and objects that do not implement IQueryToComplexType are unequal; all others go to
        /// the typed Equals overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            IQueryToComplexType query2ComplexTypeMapping = obj as IQueryToComplexType;
            if (query2ComplexTypeMapping == null)
                return false;
            else
                return Equals(query2ComplexTypeMapping);
        }

        /// <summary>
        /// Adds the hash codes of the non-null parts to the base hash, so a null part contributes
        /// nothing and the total does not depend on the order of the terms.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            if (SourceQuery != null)
                hashCode += SourceQuery.GetHashCode();
            if (DestinationComplexType != null)
                hashCode += DestinationComplexType.GetHashCode();
            if (ColumnToSimpleMembersCollection != null)
                hashCode += ColumnToSimpleMembersCollection.GetHashCode();
            if (ColumnToSimplePropertiesCollection != null)
                hashCode += ColumnToSimplePropertiesCollection.GetHashCode();

            return base.GetHashCode() + hashCode;
        }

        #endregion Override Methods

        #region ICloneable Methods

        /// <summary>
        /// Returns a deep copy through the protected copy constructor.
        /// </summary>
        public override object Clone()
        {
            return new QueryToComplexType(this);
        }

        #endregion ICloneable Methods

        #region IEquatable<IQueryToComplexType> Methods

        /// <summary>
        /// Equal hash codes are required. For another QueryToComplexType the query, the type and
        /// both lists are compared as well. A null other throws NullReferenceException.
        /// </summary>
        public bool Equals(IQueryToComplexType other)
        {
            if (GetHashCode() != other.GetHashCode())
                return false;
            QueryToComplexType otherMapping = other as QueryToComplexType;
            if (otherMapping == null)
                return true;
            // SequenceEqual compares position by position, so two mappings holding the same
            // entries in a different order are unequal here even when their hash sums match.
            return object.Equals(SourceQuery, otherMapping.SourceQuery)
                && object.Equals(DestinationComplexType, otherMapping.DestinationComplexType)
                && GetAllColumnToSimpleMemberFieldMappings().SequenceEqual(otherMapping.GetAllColumnToSimpleMemberFieldMappings())
                && GetAllColumnToSimplePropertyFieldMappings().SequenceEqual(otherMapping.GetAllColumnToSimplePropertyFieldMappings());
        }

        #endregion IEquatable<IQueryToComplexType> Methods

        /// <summary>
        /// Starts from the base settings and replaces ReturnType with one built from the
        /// destination's runtime class name, an empty second argument and the runtime info itself;
        /// a null DestinationComplexType or FieldRuntimeInfo throws NullReferenceException here.
        /// </summary>
        public override IMethodSettings GetMethodSettings()
        {
            IMethodSettings methodSettings = base.GetMethodSettings();

            ReturnTypeSettings returnType = new ReturnTypeSettings(this.DestinationComplexType.FieldRuntimeInfo.ClassName, string.Empty,this.DestinationComplexType.FieldRuntimeInfo);
            methodSettings.ReturnType = returnType;

            return methodSettings;
        }
    }
}
