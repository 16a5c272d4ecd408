using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Collections.Interfaces
{
	/// <summary>
	/// Represents a collection of IMappableField implementations
	/// </summary>
	public interface IMappableFieldCollection<T> : IFieldCollection<T> where T : IMappableField
    {
        /// <summary>
        /// Looks up by the plain field name, or by the path name relative to the owning entity.
        /// </summary>
        T FindFieldByName(string aName);
        T FindFieldByRelativePathName(string aRelPathName);
    } // IMappableFieldCollection
}
