/*
 * Declares a list of entity mappings that adds lookup by mapping name and an array snapshot;
 * DatabaseProjectSettings loops over that snapshot while removing from the list, and clones whole
 * collections through ICloneable.
 */
using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Collections.Interfaces
{
	/// <summary>
	/// Represents a collection of EntityMapping instances.
	/// </summary>
	public interface IEntityMappingCollection<T> : IList<T>, ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable, System.ICloneable, System.IEquatable<IEntityMappingCollection<T>>, IDisposable where T : IEntityMapping
	{
        T FindByMappingName(string aMappingName);
        T[] GetAllMappings();
	} // IEntityMappingCollection
}
