/*
 * Declares a list of fields limited to IField, with lookup by IFieldID, an array snapshot,
 * sub-collections filtered by field type, and replacement of one field by another.
 */
using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Collections.Interfaces
{
	/// <summary>
	/// Represents a generic collection of IField implementations
	/// </summary>
	public interface IFieldCollection<T> : IList<T>,  ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable, ICloneable, IEquatable<IFieldCollection<T>>, IDisposable where T : IField
	{
        T FindFieldByID(Common.Interfaces.IFieldID anID);
        T[] GetAllFields();
        /// <summary>
        /// U is constrained to T, so the result is typed as a collection of that narrower field
        /// type.
        /// </summary>
        IFieldCollection<U> GetFields<U>() where U : T;
        bool ReplaceField(T fromField, T toField);
        bool ReplaceField(string fieldName, T toField);
	} // IFieldCollection
}
