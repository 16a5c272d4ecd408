using System;

namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
	/// <summary>
	/// This interface provides an abstraction for a ValueNamePair
	/// </summary>
	public interface IValueNamePair : ICloneable, IComparable<IValueNamePair>
	{
		/// <summary>
		/// The stored object, kept next to the typed Value and its ValueType.
		/// </summary>
		object RawValue
		{
			get;
			set;
		}

		Type ValueType
		{
			get;
			set;
		}
		object Value
		{
			get;
			set;
		}
		string Name
		{
			get;
			set;
		}
		object this[string aName]
		{
			get;
			set;
		}

	}
}
