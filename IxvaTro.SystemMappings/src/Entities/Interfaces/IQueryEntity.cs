/*
 * Declares a query entity holding two field lists, result columns and database parameters. Each
 * list has its own add, remove, clear, find and list-all members and matching events. The added
 * and removed events carry the field in FieldCollectionEventArgs, while the clear events are plain
 * EventHandler with no payload. QueryText and QueryType are both settable.
 */
using System;
using Common.Types;
using Common.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Events;


namespace IxvaTro.SystemMappings.Entities.Interfaces
{
	/// <summary>
	/// Represents a query object such as a stored procedure or SQL query that is connected to a database server
	/// </summary>
    public interface IQueryEntity : IMappableEntity, ICloneable, IEquatable<IMappableEntity>, IEquatable<IQueryEntity>
	{
        QueryType QueryType { get; set; }
        string QueryText { get; set; }
        void AddColumnField(IColumnField aColumnField);
        void RemoveColumnField(IColumnField aColumnField);
        void AddDatabaseParameter(IDatabaseParameterField aDatabaseParameterField);
        void RemoveDatabaseParameter(IDatabaseParameterField aDatabaseParameterField);
        void RemoveColumnField(string aFieldName);
        void RemoveDatabaseParameter(string aFieldName);
        void ClearColumnFields();
        void ClearDatabaseParameterFields();
        IColumnField FindColumnFieldByName(string aName);
        IDatabaseParameterField FindDatabaseParameterFieldByName(string aName);
        /// <summary>
        /// Only parameters can be found by index; columns are found by name alone.
        /// </summary>
        IDatabaseParameterField FindDatabaseParameterFieldByIndex(int anIndex);
        IColumnField[] GetAllColumnFields();
        IDatabaseParameterField[] GetAllDatabaseParameterFields();

        event EventHandler<FieldCollectionEventArgs<IColumnField>> ColumnFieldAdded;
        event EventHandler<FieldCollectionEventArgs<IColumnField>> ColumnFieldRemoved;
        event EventHandler ColumnFieldsCleared;
        event EventHandler<FieldCollectionEventArgs<IDatabaseParameterField>> DatabaseParameterFieldAdded;
        event EventHandler<FieldCollectionEventArgs<IDatabaseParameterField>> DatabaseParameterFieldRemoved;
        /// <summary>
        /// The name is singular here, unlike ColumnFieldsCleared, so subscribers must use this
        /// exact event name.
        /// </summary>
        event EventHandler DatabaseParameterFieldCleared;
	} // IQueryEntity
}
