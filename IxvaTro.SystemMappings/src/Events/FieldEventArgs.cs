using System.Security.Permissions;
using Common.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Events
{
    /// <summary>
    /// Allowed actions pertaining to field objects
    /// </summary>
    public enum FieldAction : int
    {
        /// <summary>
        /// Tells the delegate to add a field
        /// </summary>
        ADD,
        /// <summary>
        /// Tells the delegate to remove a field
        /// </summary>
        REMOVE,
        /// <summary>
        /// Tells the delegate to clear the field collection
        /// </summary>
        CLEAR,
        /// <summary>
        /// Tells the delegate to modify a field
        /// </summary>
        MODIFY
    }

    /// <summary>
    /// Allowed actions pertaining to field mapping objects
    /// </summary>
    public enum FieldMappingAction : int
    { 
        /// <summary>
        /// Tells the delegate to add a field mapping
        /// </summary>
        ADD,
        /// <summary>
        /// Tells the delegate to remove a field mapping
        /// </summary>
        REMOVE,
        /// <summary>
        /// Tells the delegate to clear the field mapping collection
        /// </summary>
        CLEAR
    }
}
