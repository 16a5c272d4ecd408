// Stand-in for the commercial query builder ActiveDatabaseSoftware.ActiveQueryBuilder (not served by
// any registry): the loaded metadata (tables and their fields) and the context that joins a
// container to its metadata and syntax providers.
using System;
using System.Collections.Generic;
using System.Data;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>
    /// The metadata and syntax providers a container or query builder works with.
    /// </summary>
    public class BaseSQLContext
    {
        /// <param name="owner">The object the context belongs to; this stand-in does not use it.</param>
        public BaseSQLContext(object owner)
        {
        }

        public BaseMetadataProvider MetadataProvider { get; set; }

        public BaseSyntaxProvider SyntaxProvider { get; set; }

        public MetadataContainer MetadataContainer { get; set; }
    }

    /// <summary>
    /// Selects the objects to load. An empty filter selects every table and view.
    /// </summary>
    public class MetadataFilter
    {
    }

    /// <summary>
    /// A named database object. NameStr is the name as SQL writes it, quoted by the syntax
    /// provider when needed.
    /// </summary>
    public abstract class MetadataObject
    {
        internal MetadataObject(string name)
        {
            NameStrNotQuoted = name;
        }

        public string NameStrNotQuoted { get; private set; }

        public string NameStr
        {
            get { return Quote(NameStrNotQuoted); }
        }

        /// <summary>
        /// The name qualified by the schema, where there is one.
        /// </summary>
        public virtual string SchemedNameStr
        {
            get { return NameStr; }
        }

        internal abstract MetadataContainer Container { get; }

        internal string Quote(string name)
        {
            BaseSyntaxProvider syntax = Container != null && Container.SQLContext != null ? Container.SQLContext.SyntaxProvider : null;
            return syntax != null ? syntax.QuoteIfNeeded(name) : name;
        }
    }

    public class MetadataTable : MetadataObject
    {
        private readonly MetadataContainer container;
        private readonly MetadataFieldList fields = new MetadataFieldList();

        internal MetadataTable(MetadataContainer container, string database, string schema, string name)
            : base(name)
        {
            this.container = container;
            DatabaseStrNotQuoted = database;
            SchemaStrNotQuoted = schema;
        }

        public string DatabaseStrNotQuoted { get; private set; }

        public string SchemaStrNotQuoted { get; private set; }

        public override string SchemedNameStr
        {
            get { return string.IsNullOrEmpty(SchemaStrNotQuoted) ? NameStr : Quote(SchemaStrNotQuoted) + "." + NameStr; }
        }

        public MetadataFieldList Fields
        {
            get { return fields; }
        }

        internal override MetadataContainer Container
        {
            get { return container; }
        }

        /// <summary>
        /// Reads the table's fields again through the container's metadata provider.
        /// </summary>
        public void LoadFields()
        {
            container.SQLContext.MetadataProvider.LoadFields(new[] { this });
        }
    }

    public class MetadataField : MetadataObject
    {
        private readonly MetadataTable table;

        internal MetadataField(MetadataTable table, string name, DbType fieldType)
            : base(name)
        {
            this.table = table;
            FieldType = fieldType;
        }

        public DbType FieldType { get; private set; }

        internal override MetadataContainer Container
        {
            get { return table.Container; }
        }
    }

    /// <summary>
    /// The fields of a table in column order; Loaded tells whether they have been read.
    /// </summary>
    public class MetadataFieldList
    {
        private readonly List<MetadataField> fields = new List<MetadataField>();

        public int Count
        {
            get { return fields.Count; }
        }

        public MetadataField this[int index]
        {
            get { return fields[index]; }
        }

        public bool Loaded { get; internal set; }

        internal void Add(MetadataField field)
        {
            fields.Add(field);
        }

        internal void Clear()
        {
            fields.Clear();
            Loaded = false;
        }
    }

    /// <summary>
    /// The metadata loaded from a database: its tables and views, each with its fields.
    /// </summary>
    public class MetadataContainer : IDisposable
    {
        private readonly List<MetadataObject> items = new List<MetadataObject>();
        private readonly BaseSQLContext sqlContext;

        /// <param name="owner">The object the container belongs to; this stand-in does not use it.</param>
        /// <param name="sqlContext">Gives the metadata provider to load from and the syntax provider that quotes names.</param>
        public MetadataContainer(object owner, BaseSQLContext sqlContext)
        {
            this.sqlContext = sqlContext;
        }

        public BaseSQLContext SQLContext
        {
            get { return sqlContext; }
        }

        /// <summary>
        /// Whether relations (foreign keys) are to be loaded too. This stand-in loads none; the
        /// setting is kept.
        /// </summary>
        public bool LoadMetadataRelations { get; set; }

        public int Count
        {
            get { return items.Count; }
        }

        public MetadataObject this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// Replaces the container's content with the tables the filter selects, each with its
        /// fields, read through SQLContext.MetadataProvider.
        /// </summary>
        /// <param name="state">Not used by this stand-in.</param>
        public void LoadMetadataByFilter(MetadataFilter filter, object state)
        {
            if (SQLContext == null || SQLContext.MetadataProvider == null)
                throw new InvalidOperationException("The container's SQL context has no metadata provider.");
            List<MetadataTable> tables = SQLContext.MetadataProvider.LoadTables(this);
            SQLContext.MetadataProvider.LoadFields(tables);
            items.Clear();
            items.AddRange(tables);
        }

        public void Clear()
        {
            items.Clear();
        }

        public void Dispose()
        {
            items.Clear();
        }
    }
}
