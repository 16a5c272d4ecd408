/*
 * Describes a reflected type: its base type, its interfaces, and its members grouped by kind. It
 * also records the assembly name and path it came from and flags for non-concreteness, a default
 * constructor and mappability.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace Services.TypeSelectorServices.ReflectedMembers.Interfaces
{
    public interface IReflectedType : IReflectedMember
    {
        IReflectedType BaseType { get; set; }
        IList<IReflectedMember> Interfaces { get; }
        IList<IReflectedMember> Methods { get; }
        IList<IReflectedMember> Properties { get; }
        IList<IReflectedMember> Fields { get; }
        IList<IReflectedMember> OtherMembers { get; }
        IList<IReflectedMember> GetAllMembers( );
        /// <summary>
        /// Converts the reflected type into the IComplexTypeField used by the system mappings.
        /// </summary>
        IComplexTypeField ToComplexTypeField();
        string AssemblyName { get; set; }
        string AssemblyPath { get; set; }
        bool IsNotConcrete { get; set; }
        bool HasDefaultConstructor { get; set; }
        bool IsMappable { get; }
    }
}
