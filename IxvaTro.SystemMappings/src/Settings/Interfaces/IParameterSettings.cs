using System;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Exceptions;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Collection of parameters managed by a bound Statement.
    /// </summary>
    public interface IParameterSettings : ISettings, IEquatable<IParameterSettings>, IComparable<IParameterSettings>
    {
        /// <summary>
        /// Indicates whether generic collections should be used.
        /// </summary>
        bool Generics { get; set; }

        /// <summary>
        /// Indicates whether the value should allow null values.
        /// </summary>
        bool IsNullable { get; set; }

        /// <summary>
        /// The index in the parameter list to place this parameter.
        /// </summary>
        int Position { get; set; }

        /// <summary>
        /// The actual field reference.
        /// </summary>
        IParameterField ParameterFieldReference { get; set; }
    }
}
