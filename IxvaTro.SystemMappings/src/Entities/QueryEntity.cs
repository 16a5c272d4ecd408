using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Events;
using Common.Interfaces;

namespace IxvaTro.SystemMappings.Entities
{
    /// <summary>
    /// This class represents a query. A query entity is a class which holds a collection of fields
    /// </summary>
    [Serializable]
    public class QueryEntity : MappableEntity, IQueryEntity
    {
        #region - Members -
        private QueryType queryType;
        private string queryText;
        private IMappableFieldCollection<IColumnField> columnsCollection;
        private IMappableFieldCollection<IDatabaseParameterField> parametersCollection;
        #endregion
        #region - Constructor -
        /// <summary>
        /// Default constructor
        /// </summary>
        public QueryEntity() : this(string.Empty, new MappableFieldCollection<IColumnField>(), new MappableFieldCollection<IDatabaseParameterField>())
        {
        }

        /// <summary>
        /// Constructor for defining the query text
        /// </summary>
        /// <param name="aQueryText"></param>
        public QueryEntity(string aQueryText) : this(aQueryText, new MappableFieldCollection<IColumnField>(), new MappableFieldCollection<IDatabaseParameterField>())
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="queryEntity"></param>
        protected QueryEntity(QueryEntity queryEntity) : this(queryEntity.QueryText, new MappableFieldCollection<IColumnField>(queryEntity.GetAllColumnFields()), new MappableFieldCollection<IDatabaseParameterField>(queryEntity.GetAllDatabaseParameterFields()), queryEntity.QueryType)
        {
        }


        /// <summary>
        /// Constructor for defining the query text, column fields and database parameter fields
        /// query type defaults to Select
        /// </summary>
        /// <param name="aQueryText"></param>
        /// <param name="columnsCollection"></param>
        /// <param name="databaseParametersCollection"></param>
        public QueryEntity(string aQueryText, IMappableFieldCollection<IColumnField> columnsCollection, IMappableFieldCollection<IDatabaseParameterField> databaseParametersCollection) : this(aQueryText, columnsCollection, databaseParametersCollection, QueryType.Select)
        {
        }

        /// <summary>
        /// Contructor for specifying querytext, a collection of columns, a collection of defined database parameters, and the query type
        /// </summary>
        /// <param name="aQueryText"></param>
        /// <param name="columnsCollection"></param>
        /// <param name="databaseParametersCollection"></param>
        /// <param name="aQueryType"></param>
        public QueryEntity(string aQueryText, IMappableFieldCollection<IColumnField> columnsCollection, IMappableFieldCollection<IDatabaseParameterField> databaseParametersCollection, QueryType aQueryType) : base(MappableEntityType.Query)
        {
            // All constructors end here, so the null handling in CopyMembers applies to every
            // construction path.
            CopyMembers(aQueryText, columnsCollection, databaseParametersCollection, aQueryType);
        }


        #region - Copy Members -
        /// <summary>
        /// Add or copy parameters in the query object
        /// </summary>
        /// <param name="aQueryText"></param>
        /// <param name="columnsCollection"></param>
        /// <param name="databaseParametersCollection"></param>
        /// <param name="aQueryType"></param>
        protected void CopyMembers(string aQueryText, IMappableFieldCollection<IColumnField> columnsCollection, IMappableFieldCollection<IDatabaseParameterField> databaseParametersCollection, QueryType aQueryType)
        {
            // A null text is stored as an empty string so QueryText is never null after
            // construction.
            if (aQueryText != null)
                this.QueryText = aQueryText; 
            else
                this.QueryText = string.Empty;

            this.queryType = aQueryType;
            // A null collection leaves the field unset, and later add, find and clear calls on it
            // would then throw.
            if (columnsCollection != null)
                this.ColumnsCollection = columnsCollection;

            if (databaseParametersCollection != null)
                this.ParametersCollection = databaseParametersCollection;

        }
        #endregion

        #endregion


        #region - IField Members -
        IMappableFieldCollection<IColumnField> ColumnsCollection
        {
            get { return this.columnsCollection; }
            set { this.columnsCollection = value; }
        }

        IMappableFieldCollection<IDatabaseParameterField> ParametersCollection
        {
            get { return this.parametersCollection; }
            set { this.parametersCollection = value; }
        }
        #endregion


        #region - System.Object Overrides -
        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The copy gets new collection objects holding the same field instances, so fields are
            // shared with the source, and event subscribers are not copied.
            return new QueryEntity(this);
        }

        /// <summary>
        /// Overrides System.Object equals method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            IQueryEntity qe = obj as IQueryEntity;

            if (qe == null)
                return false;

            return this.Equals(qe);
        }

        /// <summary>
        /// Overrides System.Object GetHashCode method
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The sum combines the column collection, the parameter collection and the query text
            // with the base hash; QueryType is not part of it, so two queries differing only in
            // type hash alike.
            int hashCode = 0;

            if (this.ColumnsCollection != null)
                hashCode += this.ColumnsCollection.GetHashCode();

            if (this.ParametersCollection != null)
                hashCode += this.ParametersCollection.GetHashCode();

            if (this.QueryText != null)
                hashCode += this.QueryText.GetHashCode();


            // Integer addition here wraps silently on overflow in the default unchecked context.
            return base.GetHashCode() + hashCode;
        }

        public override MappableFieldType[] SupportedMappableFieldTypes
        {
            get
            {
                // A query supports only column and parameter field types.
                return new MappableFieldType[] { MappableFieldType.QueryColumn, MappableFieldType.QueryParameter };
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion


        #region - IMappableEntity Members -
        public override IMappableField[] GetAllMappableFields()
        {
            List<IMappableField> mappableFields = new List<IMappableField>();

            //get column fields
            mappableFields.AddRange(this.GetAllColumnFields());

            //get database parameters
            mappableFields.AddRange(this.GetAllDatabaseParameterFields());

            return mappableFields.ToArray();
        }

        public override IMappableField FindMappableField(string aFieldName)
        {
            // Columns are searched before parameters, so a column wins when both share a name.
            foreach (IMappableField aMappableField in this.GetAllMappableFields())
            {
                if (aMappableField.FieldName.Equals(aFieldName))
                    return aMappableField;
            }

            return null;
        }


        public override IField[] GetAllFields()
        {
            List<IField> mappableFields = new List<IField>();

            //get all column Fields
            mappableFields.AddRange(this.GetAllColumnFields());

            //get all database parameter fields
            mappableFields.AddRange(this.GetAllDatabaseParameterFields());

            return mappableFields.ToArray();
        }


        #region - IEquatable Members -
        public bool Equals(IQueryEntity other)
        {
           if (other == null)
               return false;

           // Another QueryEntity must match in query type, text and both collections, and for any
           // query the hash codes must also match.
           QueryEntity qe = other as QueryEntity;
           if (qe != null && (qe.QueryType != this.QueryType || !string.Equals(qe.QueryText, this.QueryText)
               || !object.Equals(qe.ColumnsCollection, this.ColumnsCollection) || !object.Equals(qe.ParametersCollection, this.ParametersCollection)))
               return false;
           return this.GetHashCode() == other.GetHashCode();
        }
        #endregion

        #endregion


        #region - IQueryEntity Members -
        /// <summary>
        /// Gets or sets the query text
        /// </summary>
        public string QueryText
        {
            set { this.queryText = value; }
            get { return this.queryText; }
        }


        /// <summary>
        /// Adds a ColumnField to the collection of column fields
        /// </summary>
        /// <param name="aColumnField"></param>
        public void AddColumnField(IColumnField aColumnField)
        {
            // The name is checked before the duplicate lookup, so an unnamed column is rejected
            // with its own message rather than matching another unnamed one.
            if (string.IsNullOrEmpty(aColumnField.FieldName))
                throw new Exception(string.Format("A column with an empty name cannot be used. Please use a valid column name or use the 'Alias' keyword to assign a name to your column.", aColumnField.FieldName));

            // Names are matched with case-sensitive string Equals, so "Id" and "ID" can both be
            // added.
            if (this.FindColumnFieldByName(aColumnField.FieldName) != null)
                throw new Exception(string.Format("Column with name {0} already exists", aColumnField.FieldName));

            this.ColumnsCollection.Add(aColumnField);

            //raise event
            if (this.ColumnFieldAdded != null)
                this.ColumnFieldAdded(this, new FieldCollectionEventArgs<IColumnField>(aColumnField));
            RaiseAddedMappableFieldEvent(aColumnField);
           
        }

        /// <summary>
        /// Removes a column field from the collection of column fields
        /// </summary>
        /// <param name="aColumnField"></param>
        public void RemoveColumnField(IColumnField aColumnField)
        {
            // The event is raised whether or not the field was in the collection.
            this.ColumnsCollection.Remove(aColumnField);

            //raise event
            if (this.ColumnFieldRemoved != null)
                this.ColumnFieldRemoved(this, new FieldCollectionEventArgs<IColumnField>(aColumnField));
            RaiseRemovedMappableFieldEvent(aColumnField);
        }

        /// <summary>
        /// Removes a ColumnField by the its column name
        /// </summary>
        /// <param name="aFieldName"></param>
        public void RemoveColumnField(string aFieldName)
        {
            // If no column has this name, null is passed on to the remove and the removed event is
            // still raised with a null field.
            RemoveColumnField(FindColumnFieldByName(aFieldName));
        }
       
      
        /// <summary>
        /// Adds a database parameter to the collection of database parameters
        /// </summary>
        /// <param name="aDatabaseParameterField"></param>
        public void AddDatabaseParameter(IDatabaseParameterField aDatabaseParameterField)
        {
            // Unlike columns, parameter names are not checked for being empty; only duplicates are
            // rejected.
            if (this.FindDatabaseParameterFieldByName(aDatabaseParameterField.FieldName) != null)
                throw new Exception(string.Format("Parameter with name {0} already exists", aDatabaseParameterField.FieldName));

            // Indexes are 1-based: the first parameter gets 1, the third gets 3. After a removal
            // the new index can repeat an existing one; GetAllDatabaseParameterFields resolves
            // that.
            aDatabaseParameterField.OrderIndex = ParametersCollection.Count + 1;
            this.ParametersCollection.Add(aDatabaseParameterField);

            //raise event
            if (this.DatabaseParameterFieldAdded != null)
                this.DatabaseParameterFieldAdded(this, new FieldCollectionEventArgs<IDatabaseParameterField>(aDatabaseParameterField));
            RaiseAddedMappableFieldEvent(aDatabaseParameterField);
        }


        /// <summary>
        /// Removes a database parameter from the collection
        /// </summary>
        /// <param name="aDatabaseParameterField"></param>
        public void RemoveDatabaseParameter(IDatabaseParameterField aDatabaseParameterField)
        {
            // Remaining parameters keep their OrderIndex values, so gaps are left behind.
            ParametersCollection.Remove(aDatabaseParameterField);

            //raise event
            if (this.DatabaseParameterFieldRemoved != null)
                this.DatabaseParameterFieldRemoved(this, new FieldCollectionEventArgs<IDatabaseParameterField>(aDatabaseParameterField));
            RaiseRemovedMappableFieldEvent(aDatabaseParameterField);
        }

        /// <summary>
        /// Removes a database parameter by the name of the parameter
        /// </summary>
        /// <param name="aFieldName"></param>
        public void RemoveDatabaseParameter(string aFieldName)
        {
            // If no parameter has this name, null is passed on and the removed event is still
            // raised with a null field.
            RemoveDatabaseParameter(FindDatabaseParameterFieldByName(aFieldName));
        }

        /// <summary>
        /// Remmoves all column fields from the collection
        /// </summary>
        public void ClearColumnFields()
        {
            this.ColumnsCollection.Clear();

            //raise event
            if (this.ColumnFieldsCleared != null)
                this.ColumnFieldsCleared(this, new EventArgs());
        }

        /// <summary>
        /// Removes all database parameters from the collection
        /// </summary>
        public void ClearDatabaseParameterFields()
        {
            this.ParametersCollection.Clear();

            //raise event
            if (this.DatabaseParameterFieldCleared != null)
                this.DatabaseParameterFieldCleared(this, new EventArgs());
        }

        /// <summary>
        /// Retrieves a column field by the name of the specified column field
        /// </summary>
        /// <param name="aName"></param>
        /// <returns></returns>
        public IColumnField FindColumnFieldByName(string aName)
        {
            foreach (IColumnField aColumnField in this.ColumnsCollection)
            {
                // Throws if a stored column has a null FieldName.
                if (aColumnField.FieldName.Equals(aName))
                    return aColumnField;
            }

            return null;
        }

        /// <summary>
        ///  Retrieves a database parameter by its name
        /// </summary>
        /// <param name="aName"></param>
        /// <returns></returns>
        public IDatabaseParameterField FindDatabaseParameterFieldByName(string aName)
        {
            foreach (IDatabaseParameterField aDatabaseParameter in this.ParametersCollection)
            {
                if (aDatabaseParameter.FieldName.Equals(aName))
                    return aDatabaseParameter;
            }

            return null;
        }

        /// <summary>
        /// Retrieves a database parameter by an index
        /// </summary>
        /// <param name="anIndex"></param>
        /// <returns></returns>
        public IDatabaseParameterField FindDatabaseParameterFieldByIndex(int anIndex)
        {
            foreach (IDatabaseParameterField aDatabaseParameter in this.ParametersCollection)
            {
                // Returns the first parameter with this OrderIndex; indexes start at 1, so 0 finds
                // nothing unless an index was set by hand.
                if (aDatabaseParameter.OrderIndex == anIndex)
                    return aDatabaseParameter;
            }

            return null;
        }


        public IColumnField[] GetAllColumnFields()
        {
            return ColumnsCollection.GetAllFields();
        }

        public IDatabaseParameterField[] GetAllDatabaseParameterFields()
        {
            // Reading the parameters can change their OrderIndex values as a side effect.
            SortedList<int, IDatabaseParameterField> sortedDatabaseparameters = new SortedList<int, IDatabaseParameterField>();

            foreach (IDatabaseParameterField aDBParameter in ParametersCollection.GetAllFields())
            {
                // Two parameters can share an OrderIndex, for example after one is removed and
                // another added, since new indexes are Count + 1. A clash bumps the later one
                // upward until free and writes it back onto the field, so indexes 1, 2, 2 become
                // 1, 2, 3 and the change persists.
                while (sortedDatabaseparameters.ContainsKey(aDBParameter.OrderIndex))
                {
                    aDBParameter.OrderIndex++;
                }
                sortedDatabaseparameters.Add(aDBParameter.OrderIndex, aDBParameter);
            }
            // SortedList keeps keys ascending, so parameters come back in OrderIndex order
            // whatever order the collection holds them in.
            return new List<IDatabaseParameterField>(sortedDatabaseparameters.Values).ToArray();
        }

        #region - Events -
        /// <summary>
        /// Event raised when a column field is added to this query
        /// </summary>
        public event EventHandler<FieldCollectionEventArgs<IColumnField>> ColumnFieldAdded;

        /// <summary>
        /// Event raised when a column field is removed
        /// </summary>
        public event EventHandler<FieldCollectionEventArgs<IColumnField>> ColumnFieldRemoved;

        /// <summary>
        /// Event raised when the column fields collection has been cleared
        /// </summary>
        public event EventHandler ColumnFieldsCleared;

        /// <summary>
        /// Event raised when a database parameter has been added
        /// </summary>
        public event EventHandler<FieldCollectionEventArgs<IDatabaseParameterField>> DatabaseParameterFieldAdded;

        /// <summary>
        /// Event raised when a database parameter has been removed
        /// </summary>
        public event EventHandler<FieldCollectionEventArgs<IDatabaseParameterField>> DatabaseParameterFieldRemoved;

        /// <summary>
        /// Event raised when the  database parameter collection has been cleared
        /// </summary>
        public event EventHandler DatabaseParameterFieldCleared;
        #endregion

        public override IField FindFieldbyId(IFieldID aFieldId)
        {
            foreach (IField aField in this.GetAllMappableFields())
            {
                // Searches columns and parameters through GetAllMappableFields, in that order.
                if (aField.IdField.Equals(aFieldId))
                    return aField;
            }

            return null;
        }


        public QueryType QueryType
        {
            get { return this.queryType; }
            set { this.queryType = value; }
        }
        #endregion
    }
}
