using Common.Interfaces;
using System;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Settings of the return type of a method call or the result of a statement to be used as the response type.
    /// </summary>
    public interface IReturnTypeSettings : ISettings, ICloneable, IEquatable<IReturnTypeSettings>
    {
        /// <summary>
        /// Knows how to support the specified type.
        /// </summary>
        IDotNetRuntime ReturnTypeRuntime { get; set; }
    }
}
