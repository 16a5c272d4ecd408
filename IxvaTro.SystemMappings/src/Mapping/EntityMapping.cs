/*
 * Keeps a mapping's field mappings in a private collection and changes it only through the virtual
 * add, remove and clear methods, each of which raises its event after the change. The
 * EntityMappingType given at construction decides which field mapping kinds
 * SupportedFieldMappingTypes returns, and ValidateFieldMapping checks a field mapping against that
 * list. RemapFields rebuilds the list from the stored keys, looking fields up on the abstract
 * Source and Destination, so subclasses must supply both before calling it. The mapping is itself
 * a Field and gets a new FieldID when created.
 */
using System;
using Common.Types;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Events;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Mapping
{
    /// <summary>
    /// Base of the mappings between two entities. It keeps the list of field mappings, raises an
    /// event on each change of it, and knows which kinds of field mapping its type supports.
    /// </summary>
    [Serializable]
    public abstract class EntityMapping : Field, IEntityMapping
    {
        /// <summary>
        /// Set once in the constructor; it decides SupportedFieldMappingTypes and so what
        /// ValidateFieldMapping accepts.
        /// </summary>
        private readonly EntityMappingType entityMappingType;
        /// <summary>
        /// Private and never replaced, so within this class it changes only in AddFieldMapping,
        /// RemoveFieldMapping and ClearAllFieldMappings, each of which raises its event.
        /// </summary>
        private readonly IFieldMappingsCollection<IFieldMapping> fieldMappings = new FieldMappingsCollection<IFieldMapping>();

        /// <summary>
        /// Each mapping gets a fresh FieldID, and the mapping name is passed on to the Field base.
        /// </summary>
        protected EntityMapping(EntityMappingType anEntityMappingType, string aMappingName)
            : base(new FieldID(), aMappingName)
        {
            entityMappingType = anEntityMappingType;
        }

        public EntityMappingType EntityMappingType
        {
            get { return entityMappingType; }
        }

        public string GetEnumTypeString()
        {
            // Gives the enum member's name, e.g. "QueryToType"; Enum.GetName returns null for a
            // value with no named member.
            return Enum.GetName(typeof(EntityMappingType), EntityMappingType);
        }

        /// <summary>
        /// Columns map to properties and members of a type; properties and members of a type map to
        /// query parameters.
        /// </summary>
        public virtual FieldMappingType[] SupportedFieldMappingTypes
        {
            get
            {
                // Each read builds a new array, so callers may change the one they get without
                // affecting later reads.
                switch (EntityMappingType)
                {
                    case EntityMappingType.QueryToType:
                        return new FieldMappingType[] { FieldMappingType.QueryColumnToSimpleTypeProperty, FieldMappingType.QueryColumnToSimpleTypeMember };
                    case EntityMappingType.TypeToQuery:
                        return new FieldMappingType[] { FieldMappingType.PropertyToQueryParameter, FieldMappingType.MemberToQueryParameter };
                    default:
                        // Any other mapping type supports no field mappings: ValidateFieldMapping
                        // then rejects every field mapping, and its message lists no types.
                        return new FieldMappingType[0];
                }
            }
        }

        #region FieldMapping Management
        /// <summary>
        /// The field mapping is not checked against SupportedFieldMappingTypes here;
        /// ValidateFieldMapping does that separately. The collection is updated first, so handlers
        /// already see the new mapping.
        /// </summary>
        public virtual void AddFieldMapping(IFieldMapping aFieldMapping)
        {
            fieldMappings.AddFieldMapping(aFieldMapping);
            if (FieldMappingAdded != null)
                FieldMappingAdded(this, new FieldMappingCollectionEventArgs<IFieldMapping>(aFieldMapping));
        }

        /// <summary>
        /// Handlers run after the collection has dropped the mapping, and the event carries the
        /// removed mapping.
        /// </summary>
        public virtual void RemoveFieldMapping(IFieldMapping aFieldMapping)
        {
            fieldMappings.RemoveFieldMapping(aFieldMapping);
            if (FieldMappingRemoved != null)
                FieldMappingRemoved(this, new FieldMappingCollectionEventArgs<IFieldMapping>(aFieldMapping));
        }

        /// <summary>
        /// Raises FieldMappingsCleared once rather than FieldMappingRemoved for each mapping, so
        /// listeners of single removals are not told about each dropped entry.
        /// </summary>
        public virtual void ClearAllFieldMappings()
        {
            fieldMappings.ClearMappings();
            if (FieldMappingsCleared != null)
                FieldMappingsCleared(this, new EventArgs());
        }

        public virtual IFieldMapping[] GetAllFieldMappings()
        {
            return fieldMappings.GetAllFieldMappings();
        }
        #endregion

        /// <summary>
        /// RemapFields calls lookups on Source and Destination, so both must be non-null by the
        /// time it runs.
        /// </summary>
        public abstract IMappableEntity Source { get; }

        public abstract IMappableEntity Destination { get; }

        /// <summary>
        /// Raised by AddFieldMapping, and so also once for each mapping that RemapFields rebuilds.
        /// </summary>
        public event EventHandler<FieldMappingCollectionEventArgs<IFieldMapping>> FieldMappingAdded;
        public event EventHandler<FieldMappingCollectionEventArgs<IFieldMapping>> FieldMappingRemoved;
        public event EventHandler FieldMappingsCleared;

        /// <summary>
        /// A method named after this mapping, with its parameters taken from the query side.
        /// Subclasses set the return type.
        /// </summary>
        public virtual IMethodSettings GetMethodSettings()
        {
            // Only the name FieldName and this mapping are filled in; the other arguments are left
            // empty, false or null.
            return new MethodSettings(string.Empty, FieldName, string.Empty, false, this, null);
        }

        public void ValidateFieldMapping(IFieldMapping fieldMapping)
        {
            // The list is read twice, building two arrays. For a TypeToQuery mapping the message
            // reads "The field mapping must be of type PropertyToQueryParameter or
            // MemberToQueryParameter."
            if (Array.IndexOf(SupportedFieldMappingTypes, fieldMapping.FieldMappingType) < 0)
                throw new InvalidMappingException("The field mapping must be of type "
                    + string.Join(" or ", Array.ConvertAll(SupportedFieldMappingTypes, t => t.ToString())) + ".");
        }

        /// <summary>
        /// Looks up the source and destination field of each field mapping again by its keys, after
        /// the query or the type has changed. Field mappings whose fields are gone are dropped.
        /// </summary>
        public virtual void RemapFields()
        {
            // The loop below depends on this array still holding the old mappings after
            // ClearAllFieldMappings has emptied the collection.
            IFieldMapping[] oldMappings = GetAllFieldMappings();
            // Clearing raises FieldMappingsCleared, and then each rebuilt mapping raises
            // FieldMappingAdded, so listeners see a full reset.
            ClearAllFieldMappings();
            foreach (IFieldMapping oldMapping in oldMappings)
            {
                IMappableField source = Source.FindMappableFieldByMappingName(oldMapping.SourceFieldKey);
                IMappableField destination = Destination.FindMappableFieldByMappingName(oldMapping.DestinationFieldKey);
                IFieldMapping newMapping = null;
                // When a field is found under its key but its kind has changed, e.g. a property
                // where a column was, the type test fails and newMapping stays null. That mapping
                // is dropped, as is any mapping whose type is not listed here.
                switch (oldMapping.FieldMappingType)
                {
                    case FieldMappingType.QueryColumnToSimpleTypeProperty:
                        if (source is IColumnField && destination is ISimplePropertyField)
                            newMapping = new ColumnToSimpleProperty((IColumnField)source, (ISimplePropertyField)destination);
                        break;
                    case FieldMappingType.QueryColumnToSimpleTypeMember:
                        if (source is IColumnField && destination is ISimpleMemberField)
                            newMapping = new ColumnToSimpleMember((IColumnField)source, (ISimpleMemberField)destination);
                        break;
                    case FieldMappingType.PropertyToQueryParameter:
                        if (source is ISimplePropertyField && destination is IDatabaseParameterField)
                            newMapping = new SimplePropertyToDatabaseParameter((ISimplePropertyField)source, (IDatabaseParameterField)destination);
                        break;
                    case FieldMappingType.MemberToQueryParameter:
                        if (source is ISimpleMemberField && destination is IDatabaseParameterField)
                            newMapping = new SimpleMemberToDatabaseParameter((ISimpleMemberField)source, (IDatabaseParameterField)destination);
                        break;
                }
                // Going through AddFieldMapping means overrides of it and its event run for each
                // rebuilt mapping.
                if (newMapping != null)
                    AddFieldMapping(newMapping);
            }
        }

        public bool Equals(IEntityMapping other)
        {
            // Equality compares hash codes only, so it follows whatever GetHashCode the Field base
            // or a subclass computes.
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public abstract override object Clone();
    }
}
