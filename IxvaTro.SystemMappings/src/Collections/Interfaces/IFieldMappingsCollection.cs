/*
 * Declares a collection of field mappings that is enumerable but not an IList, so adding, removing
 * and searching go through its own named methods rather than list members.
 */
using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Interfaces;

namespace IxvaTro.SystemMappings.Collections.Interfaces
{
	/// <summary>
	/// Represents a collection of IFieldMapping implementations
	/// </summary>
	public interface IFieldMappingsCollection<X> : System.Collections.Generic.IEnumerable<X>, System.Collections.IEnumerable, System.ICloneable, System.IEquatable<IFieldMappingsCollection<X>>, IDisposable where X : IFieldMapping
	{
        void AddFieldMapping(X aMapping);
        void AddFieldMappings(IFieldMappingsCollection<X> fieldMappings);
        bool RemoveFieldMapping(X aMapping);
        /// <summary>
        /// Takes an IFieldMapping, not the IMappableField that FindFieldMappingBySource takes, and
        /// its bool result is the only report of whether anything was removed.
        /// </summary>
        bool RemoveFieldMappingsBySource(IFieldMapping aSource);
        bool RemoveFieldMappingsByDestination(IFieldMapping aDestination);
        bool RemoveFieldMappingAtPosition(int aPos);
        void ClearMappings();
        X[] GetAllFieldMappings();
        int FindFieldMapping(X aFieldMapping);
        IFieldMapping FindFieldMappingBySource(IMappableField aSource);
        IFieldMapping FindMappingByDestination(IMappableField aDestination);
        bool Contains(X anElement);
        /// <summary>
        /// Paths use the dot delimiter type, the same IPathedField shape as IField.Path.
        /// </summary>
        IPathedField<IPathSegment, DotPathDelimeter>[] GetAllSourcePaths();
        IPathedField<IPathSegment, DotPathDelimeter>[] GetAllDestinationPaths();
	} // IFieldMappingsCollection
}
