/*
 * Tests for the mapping model: queries with their columns and numbered parameters, complex types
 * with nested fields found by dotted path, the name-based auto mapper, remapping after a query
 * changes, field mapping rules for each mapping type, cloning and equality, and code generation
 * with compilation of the managed type for a query. CustomerQuery and CustomerType build new
 * objects on every call, so no test can change another's data. Pairs turns a mapping into sorted
 * "source->destination" strings, so a comparison does not depend on the order of the field
 * mappings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Types;
using DbCommon;
using IxvaTro.SystemMappings.Algorithms;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Xunit;

namespace Studio.Tests.SystemMappings
{
    public class SystemMappingsTests
    {
        private static QueryEntity CustomerQuery()
        {
            // Three columns and two parameters, the parameters added as name and then id; the
            // tests below rely on that order.
            QueryEntity query = new QueryEntity("SELECT ID, Name, Created FROM Customer WHERE Name = @name AND ID > @id");
            query.AddColumnField(new ColumnField("ID", BasicType.Int32, false));
            query.AddColumnField(new ColumnField("Name", BasicType.String, true));
            query.AddColumnField(new ColumnField("Created", BasicType.DateTime, false));
            query.AddDatabaseParameter(new DatabaseParameterField("name", BasicType.String, true));
            query.AddDatabaseParameter(new DatabaseParameterField("id", BasicType.Int32, false));
            return query;
        }

        /// <summary>
        /// Property names differ from the column names only in case ("Id" for ID, "NAME" for Name),
        /// and Created is Int32 where the column is DateTime, so Created can't be paired.
        /// </summary>
        private static ComplexTypeField CustomerType()
        {
            ComplexTypeField type = new ComplexTypeField("Customer");
            // The runtime type name "Shop.Customer" is what the method settings report as the
            // return type further down.
            type.FieldRuntimeInfo = new IxvaTro.SystemMappings.DotNetRuntime("Shop.dll", "Shop.Customer");
            type.AddPropertyField(new SimplePropertyField("Id", BasicType.Int32, false));
            type.AddPropertyField(new SimplePropertyField("NAME", BasicType.String, true));
            type.AddPropertyField(new SimplePropertyField("Created", BasicType.Int32, false));
            return type;
        }

        private static string[] Pairs(IEntityMapping mapping)
        {
            // Sorting makes the strings independent of the order the mapping returns its field
            // mappings in.
            return mapping.GetAllFieldMappings().Select(m => m.Source.FieldName + "->" + m.Destination.FieldName).OrderBy(p => p).ToArray();
        }

        [Fact]
        public void QueryKeepsItsColumnsAndNumbersItsParameters()
        {
            QueryEntity query = CustomerQuery();

            Assert.Equal(new[] { "ID", "Name", "Created" }, query.GetAllColumnFields().Select(c => c.FieldName));
            Assert.Equal(BasicType.String, query.FindColumnFieldByName("Name").FieldType);
            Assert.Equal(new[] { "name", "id" }, query.GetAllDatabaseParameterFields().Select(p => p.FieldName));
            // Parameters are numbered from 1 in the order they were added: name is 1 and id is 2.
            Assert.Equal(2, query.FindDatabaseParameterFieldByName("id").OrderIndex);
            // 3 columns plus 2 parameters give the 5 mappable fields.
            Assert.Equal(5, query.GetAllMappableFields().Length);
            // A second column named "ID" is refused even with another type.
            Assert.ThrowsAny<Exception>(() => query.AddColumnField(new ColumnField("ID", BasicType.Int64, false)));

            query.RemoveColumnField("Name");
            Assert.Equal(new[] { "ID", "Created" }, query.GetAllColumnFields().Select(c => c.FieldName));

            // A parameter at another position is not equal, even where the nullability makes the
            // hash sums collide.
            DatabaseParameterField first = new DatabaseParameterField("id", BasicType.Int32, true);
            // The real "id" parameter is at position 2, so this one differs in position and in
            // nullability.
            first.OrderIndex = 1;
            Assert.Equal(first.GetHashCode(), query.FindDatabaseParameterFieldByName("id").GetHashCode());
            Assert.False(first.Equals(query.FindDatabaseParameterFieldByName("id")));
        }

        [Fact]
        public void ComplexTypeFindsANestedFieldByItsDottedPath()
        {
            ComplexTypeField order = new ComplexTypeField("Order");
            // The nested property gets empty field collections and the order type as its parent.
            ComplexPropertyField customer = new ComplexPropertyField("Customer", new FieldCollection<IPropertyField>(), new FieldCollection<IMemberField>(), null, order);
            order.AddPropertyField(customer);
            SimplePropertyField orderName = new SimplePropertyField("Name", BasicType.String, true);
            order.AddPropertyField(orderName);
            SimplePropertyField customerName = new SimplePropertyField("Name", BasicType.String, true);
            customer.AddPropertyField(customerName);

            // Each dotted segment steps one level down, so "Customer.Name" finds the nested Name
            // and not the order's own.
            Assert.Same(customerName, order.FindFieldByPath("Customer.Name"));
            Assert.Same(orderName, order.FindFieldByPath("Name"));
            // A path whose last segment doesn't exist returns null instead of throwing.
            Assert.Null(order.FindFieldByPath("Customer.Id"));
            // MappingName leaves out the root type: "Customer.Name", not "Order.Customer.Name".
            Assert.Equal("Customer.Name", customerName.MappingName);
            // Path prints leaf first up to the root: Name, then Customer, then Order.
            Assert.Equal("Name.Customer.Order", customerName.Path.ToString());
            // The cast to object calls Equals(object); a clone's field has an equal path.
            Assert.True(customerName.Path.Equals((object)((IField)customerName.Clone()).Path));
            // The same leaf name under another parent gives a path that is not equal.
            Assert.False(customerName.Path.Equals((object)orderName.Path));
        }

        [Fact]
        public void SimpleNameFieldMapperPairsSameNamedCompatibleFields()
        {
            QueryToComplexType mapping = new QueryToComplexType("GetCustomers", CustomerQuery(), CustomerType());

            // AutoMap fills the mapping in place from the names and types of its two ends.
            new SimpleNameFieldMapper().AutoMap(mapping);

            // Created is a DateTime column and an Int32 property: not paired.
            Assert.Equal(new[] { "ID->Id", "Name->NAME" }, Pairs(mapping));
            // SourceFieldKey holds the column name, matching the query's own casing.
            Assert.Equal(new[] { "ID", "Name" }, mapping.GetAllColumnToSimplePropertyFieldMappings().Select(m => m.SourceFieldKey).OrderBy(k => k));
            Assert.Equal("Id", mapping.GetAllColumnToSimplePropertyFieldMappings().Single(m => m.SourceFieldKey == "ID").DestinationFieldKey);
        }

        [Fact]
        public void RemapFieldsFollowsAChangedQueryAndDropsLostColumns()
        {
            QueryToComplexType mapping = new QueryToComplexType("GetCustomers", CustomerQuery(), CustomerType());
            new SimpleNameFieldMapper().AutoMap(mapping);
            QueryEntity changed = new QueryEntity("SELECT ID FROM Customer");
            changed.AddColumnField(new ColumnField("ID", BasicType.Int32, false));
            // The new query keeps ID and loses Name and Created.
            mapping.SourceQuery = changed;

            mapping.RemapFields();

            // Name->NAME is dropped because its column no longer exists.
            Assert.Equal(new[] { "ID->Id" }, Pairs(mapping));
            // The kept mapping now points at the new query's column object, not the old one.
            Assert.Same(changed.FindColumnFieldByName("ID"), mapping.GetAllFieldMappings()[0].Source);
        }

        [Fact]
        public void FieldMappingsCollectionRemovesByTheSourceOrDestinationOfAMapping()
        {
            QueryToComplexType mapping = new QueryToComplexType("GetCustomers", CustomerQuery(), CustomerType());
            new SimpleNameFieldMapper().AutoMap(mapping);
            FieldMappingsCollection<IFieldMapping> collection = new FieldMappingsCollection<IFieldMapping>(mapping.GetAllFieldMappings());
            // The array is taken before any removal, so all[1] still names the second mapping
            // after the first is gone.
            IFieldMapping[] all = collection.GetAllFieldMappings();

            // The two mappings are ID->Id and Name->NAME; removing one by its source and the other
            // by its destination empties the collection.
            Assert.True(collection.RemoveFieldMappingsBySource(all[0]));
            Assert.True(collection.RemoveFieldMappingsByDestination(all[1]));
            Assert.Empty(collection.GetAllFieldMappings());
        }

        [Fact]
        public void AddingAFieldMappingOfAnotherMappingTypeThrows()
        {
            ComplexTypeField type = CustomerType();
            QueryEntity query = CustomerQuery();
            QueryToComplexType mapping = new QueryToComplexType("GetCustomers", query, type);
            // This mapping runs from a type property to a query parameter, the direction of a
            // type-to-query mapping.
            IFieldMapping propertyToParameter = new SimplePropertyToDatabaseParameter(
                (ISimplePropertyField)type.FindPropertyFieldByName("Id"), query.FindDatabaseParameterFieldByName("id"));

            Assert.Throws<InvalidMappingException>(() => mapping.ValidateFieldMapping(propertyToParameter));
            // After the failed add nothing is kept, as the next assertion checks.
            Assert.ThrowsAny<Exception>(() => mapping.AddFieldMapping(propertyToParameter));
            Assert.Empty(mapping.GetAllFieldMappings());

            ComplexTypeToQuery typeToQuery = new ComplexTypeToQuery("SaveCustomer", query, type);
            // The same field mapping is accepted by ComplexTypeToQuery over the same query and
            // type.
            typeToQuery.AddFieldMapping(propertyToParameter);
            Assert.Equal(new[] { "Id->id" }, Pairs(typeToQuery));
        }

        [Fact]
        public void MappingAndItsMethodSettingsCloneEqualToTheOriginal()
        {
            ComplexTypeField type = CustomerType();
            type.IsAutogenerated = true;
            QueryToComplexType mapping = new QueryToComplexType("GetCustomers", CustomerQuery(), type);
            new SimpleNameFieldMapper().AutoMap(mapping);

            QueryToComplexType copy = (QueryToComplexType)mapping.Clone();
            Assert.True(copy.Equals(mapping));
            // Clone copies the field mappings too, so the copy holds new objects that still
            // compare equal.
            Assert.NotSame(mapping.GetAllFieldMappings()[0], copy.GetAllFieldMappings()[0]);
            Assert.True(copy.DestinationComplexType.IsAutogenerated);

            // An entity of another kind is not equal, even where a flag makes the hash sums collide.
            ComplexTypeField other = (ComplexTypeField)type.Clone();
            other.EntityType = MappableEntityType.Relational;
            other.IsAutogenerated = false;
            Assert.Equal(type.GetHashCode(), other.GetHashCode());
            Assert.False(other.Equals(type));

            // Nested types and output parameters keep their settings in a clone.
            ComplexPropertyField nested = new ComplexPropertyField("Address", new FieldCollection<IPropertyField>(), new FieldCollection<IMemberField>(), null, type, true);
            nested.RequiresInstantiation = true;
            ComplexPropertyField nestedCopy = (ComplexPropertyField)nested.Clone();
            // The nested path is the field name followed by its parent's: "Address.Customer".
            Assert.Equal(new object[] { true, true, "Address.Customer" }, new object[] { nestedCopy.IsNotConcrete, nestedCopy.RequiresInstantiation, nestedCopy.Path.ToString() });
            DatabaseParameterField output = new DatabaseParameterField("total", BasicType.Decimal, false);
            output.Direction = System.Data.ParameterDirection.Output;
            // Direction and DbMetadataType are set apart from the constructor, so the clone has to
            // carry them over itself.
            output.DbMetadataType = BasicType.Decimal;
            IDatabaseParameterField outputCopy = (IDatabaseParameterField)output.Clone();
            Assert.Equal(System.Data.ParameterDirection.Output, outputCopy.Direction);
            Assert.Equal(BasicType.Decimal, outputCopy.DbMetadataType);

            IMethodSettings method = mapping.GetMethodSettings();
            // The method name comes from the mapping name and the return type from the runtime
            // type name set in CustomerType.
            Assert.Equal("GetCustomers", method.Name);
            Assert.Equal("Shop.Customer", method.ReturnType.Name);
            // SortParameters returns the parameters by their position: name at 1, then id at 2.
            Assert.Equal(new[] { "name", "id" }, method.SortParameters().Select(p => p.Name));
            Assert.True(method.Clone().Equals(method));
        }

        [Fact]
        public void ManagedTypeCollectionWritesAndCompilesTheEntityClassOfAQuery()
        {
            // A fresh GUID folder in temp keeps the generated files apart; finally deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "mtc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                DatabaseProjectSettings project = new DatabaseProjectSettings("Shop", new DatabaseConnectionInfo());
                project.Path = Path.Combine(dir, "Shop.xmp");
                project.ManagedTypeManagement = new ManagedTypeSettings();
                project.ManagedTypeManagement.Namespace = "Shop.Types";
                project.ManagedTypeManagement.TypesLibrary = new DllSettings(new string[0], false, "ShopTypes", string.Empty);
                // BinPath is created up front because compiled output is written there.
                Directory.CreateDirectory(project.BinPath);
                ManagedTypeCollection<IEntityMapping> types = new ManagedTypeCollection<IEntityMapping>();
                types.ProjectSettings = project;
                types.OutputPath = project.OutputPath;
                types.CompilationPath = project.BinPath;
                QueryEntity query = CustomerQuery();
                // Builds a type named "Customer" whose properties follow the query's columns.
                IComplexTypeField customer = types.BuildComplexType(query, LanguageType.CSharp, "Customer", EntityMappingType.QueryToType);
                project.AddMapping(new QueryToComplexType("GetCustomers", query, customer));
                EntityMappingCollection<IEntityMapping> mappings = new EntityMappingCollection<IEntityMapping>();
                foreach (IEntityMapping mapping in project.GetAllMappings())
                    mappings.Add(mapping);

                types.CreateCodeFilesForAllManagedTypes(mappings);
                // CompileAllManagedTypes returns true when the library compiled.
                Assert.True(types.CompileAllManagedTypes(mappings));

                // Loading from bytes leaves the dll file unlocked, so the folder can still be
                // deleted in finally.
                Assembly library = Assembly.Load(File.ReadAllBytes(Path.Combine(project.BinPath, "ShopTypes.dll")));
                Type generated = library.GetType("Shop.Types.Customer");
                // Generated properties keep the column names and casing, so "ID" stays upper case.
                Assert.Equal(new[] { "Created", "ID", "Name" }, generated.GetProperties().Select(p => p.Name).OrderBy(n => n));
                // The DateTime column becomes a DateTime property.
                Assert.Equal(typeof(DateTime), generated.GetProperty("Created").PropertyType);
            }
            finally
            {
                // Deletes recursively, removing the bin and output folders along with the project
                // file.
                Directory.Delete(dir, true);
            }
        }
    }
}
