using System;
using Common.Types;
using Common.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a field that resides in a query or table that is connected to a database instance
	/// </summary>
    public interface IDatabaseParameterField : IParameterField, ISimpleTypeField, IMappableField, IField, IEquatable<IField>, IEquatable<IMappableField>, ICloneable, IEquatable<IDatabaseParameterField>
	{
        /// <summary>
        /// The position among the query's parameters, as used by FindDatabaseParameterFieldByIndex.
        /// </summary>
        int OrderIndex { get; set; }
        string Delimiter { get; set; }
        /// <summary>
        /// Operator, compared field and compared object describe a comparison that involves this
        /// parameter.
        /// </summary>
        string CompareOperator { get; set; }
        string ComparedField { get; set; }
        string ComparedObject { get; set; }
        /// <summary>
        /// The type as the database metadata reports it, which is kept separate from FieldType.
        /// </summary>
        BasicType DbMetadataType { get; set; }
	} // IDatabaseParameterField
}
