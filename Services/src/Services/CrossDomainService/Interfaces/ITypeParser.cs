/*
 * Declares a parser that turns System.Reflection objects (assemblies, types, fields, properties,
 * members, methods, parameters and constructors) into this program's field and reflected-member
 * models, and that reads a database provider from an assembly. Most calls return their result
 * through an out parameter, so an implementation must assign it on every path that returns
 * normally. Several calls come in pairs that differ only in the out parameter's type, so the type
 * of the caller's variable picks the overload.
 */
using System;
using System.Reflection;
using DBCommon.Common;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.CrossDomainService.Interfaces
{

    ///////////////////////////////////////////////////////////////// 
    //
    //
    //  ITypeParser: 
    //
    //
    /////////////////////////////////////////////////////////////////

    public interface ITypeParser
    {
        IReflectedAssembly ParseAssembly(Assembly assembly);
        IDbProvider ParseDbProvider(Assembly assembly);
        void ParseType(Type type, string fieldName, out IComplexTypeField field);
        void ParseType(Type type, string fieldName, out IReflectedType field);
        void ParseField(FieldInfo info, out IMemberField field);
        void ParseField(FieldInfo info, out IReflectedMember field);
        void ParseProperty(PropertyInfo info, out IPropertyField field);
        void ParseProperty(PropertyInfo info, out IReflectedMember field);
        void ParseMember(MemberInfo info, out IReflectedMember member);
        void ParseMethod(MethodInfo info, out IReflectedMethod method);
        void ParseParameter(ParameterInfo info, out IReflectedParameter param);
        void ParseInterface(MethodInfo info, out IReflectedMember iface);
        void ParseConstructor(ConstructorInfo info, out IReflectedMethod constructor);
        bool IsAncestorOf(Type isType, Type ansestorOfThisType);
    }
}
