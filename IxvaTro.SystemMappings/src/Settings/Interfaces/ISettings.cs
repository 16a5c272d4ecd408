using System;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Used when wanting to describe a type that need to be both mutable, comparable and cloneable
    /// </summary>
    public interface ISettings: IComparable, IComparable<ISettings>, ICloneable, IEquatable<ISettings>
    {
        /// <summary>
        /// Developer comment describing settings
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Name of the settings.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Required Identification Field
        /// </summary>
        Guid ID { get; set; }
    }
}
