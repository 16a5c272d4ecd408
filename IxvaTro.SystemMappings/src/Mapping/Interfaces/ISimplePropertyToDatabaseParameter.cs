using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
    /// <summary>
    /// Maps a .NET CLS property to a SQL Statement parameter.  Typically used for mapping properties from a .NET object that
    /// is functioning as a container for data to be used in DMLContainer
    /// </summary>
    public interface ISimplePropertyToDatabaseParameter : IFieldMapping, IEquatable<ISimplePropertyToDatabaseParameter>
    {
        /// <summary>
        /// .NET member that is mapped to a DB parameter.
        /// </summary>
        ISimplePropertyField SourceProperty { get; set; }
        /// <summary>
        /// DB parameter that is mapped from a .NET member.
        /// </summary>
        IDatabaseParameterField DestinationParameter { get; set; }
    }
}
