/*
 * Declares filters that decide which reflected types and members are shown. IFilter carries
 * required and invalid TypeAttributes and a WideOpen switch. IMemberFilter and ITypeFilter add
 * visibility toggles, an IsValid overload for each kind of reflection member, and a BindingFlags
 * value named Filter.
 */
using System.Reflection;

namespace Services.TypeSelectorServices.Interfaces
{
    public interface IFilter
    {
        /// <summary>
        /// TypeAttributes is a System.Reflection flags enum, so several attributes can be combined
        /// here with bitwise OR.
        /// </summary>
        TypeAttributes RequiredAttributes { get; set; }
        TypeAttributes InvalidAttributes { get; set; }
        bool IsValid( object obj );
        bool WideOpen { get; set; }
    }

    public interface IMemberFilter : IFilter
    {
        bool ShowPublic { get; set; }
        bool ShowProtected { get; set; }
        bool ShowPrivate { get; set; }
        bool ShowOther { get; set; }
        bool ShowInherited { get; set; }
        bool ShowHidden { get; set; }
        bool ShowMappable { get; set; }

        bool IsValid( PropertyInfo info );
        bool IsValid( FieldInfo info );
        bool IsValid( MethodInfo info );
        bool IsValid( ConstructorInfo info );
        /// <summary>
        /// Read-only and typed as BindingFlags, the type that reflection lookups such as
        /// Type.GetProperties accept.
        /// </summary>
        BindingFlags Filter { get; }
    }

    public interface ITypeFilter : IFilter
    {
        string DerivesClass { get; set; }
        string SearchString { get; set; }
        bool ShowHidden { get; set; }
        bool ShowBaseTypes { get; set; }
        bool ShowDerivedTypes { get; set; }
        bool ShowPublic { get; set; }
        bool ShowProtected { get; set; }
        bool ShowPrivate { get; set; }
        bool ShowOther { get; set; }
        bool ShowInherited { get; set; }
        bool ShowMappable { get; set; }

        /// <summary>
        /// Adds an overload for System.Type itself, which IMemberFilter does not declare.
        /// </summary>
        bool IsValid( System.Type t );
        bool IsValid( PropertyInfo info );
        bool IsValid( FieldInfo info );
        bool IsValid( MethodInfo info );
        bool IsValid( ConstructorInfo info );
        BindingFlags Filter { get; }
        bool DbProviderOnly { get; set; }
    }
}
