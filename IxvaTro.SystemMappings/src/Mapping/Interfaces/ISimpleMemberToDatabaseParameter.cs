using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
    /// <summary>
    /// Maps a .NET CLS member to a SQL Statement parameter.  Typically used for mapping properties from a .NET object that
    /// is functioning as a container for data to be used in DMLContainer
    /// </summary>
    public interface ISimpleMemberToDatabaseParameter : IFieldMapping, IEquatable<ISimpleMemberToDatabaseParameter>
    {
        /// <summary>
        /// .NET member that is mapped to a DB parameter.
        /// </summary>
        ISimpleMemberField SourceMember { get; set; }
        /// <summary>
        /// DB parameter that is mapped from a .NET member.
        /// </summary>
        IDatabaseParameterField DestinationParameter { get; set; }
    }
}
