using System;
using Common.Interfaces;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a field that serves as a node along a path of nested field
	/// types.  Can be instantiated or constructed to compose a path in a nested
	/// type structure.
	/// </summary>
    public interface IPathedField<T, U> : IEquatable<IPathedField<PathSegment, DotPathDelimeter>> where T : IPathSegment where U : IPathDelimeter
	{
		/// <summary>
		/// The type arguments are the segment type and the delimiter type. Equality is declared
		/// only against the dotted, PathSegment form.
		/// </summary>
		IPathExpression<T, U> PathExpression { get;}
		IPathSegment Path { get;}
	} // IPathedField
}
