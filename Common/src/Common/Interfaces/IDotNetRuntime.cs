/*
 * Contract for a cloneable, equatable reference to a .NET class by assembly name and class name.
 */
#region using statements

using System;

#endregion

namespace Common.Interfaces
{
    public interface IDotNetRuntime : ICloneable, IEquatable<IDotNetRuntime>
    {
        string AssemblyName { get; set; }

        string ClassName { get; set; }

        string NameSpace { get; }

        string Class { get; }
    }
}
