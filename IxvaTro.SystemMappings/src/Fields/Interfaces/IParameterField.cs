using System;
using Common.Types;
using Common.Interfaces;
using System.Data;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a field that is mappable and accepts values as inputs or surfaces as an output
	/// </summary>
    public interface IParameterField : ISimpleTypeField, IMappableField, IField, IEquatable<IField>, IEquatable<IMappableField>, ICloneable
	{
        /// <summary>
        /// Input, output, input/output or return value, using the System.Data parameter directions.
        /// </summary>
        ParameterDirection Direction { get; set;}
	} // IParameterField
}
