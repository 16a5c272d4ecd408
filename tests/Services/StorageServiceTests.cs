/*
 * Saves a test project with a select mapping and an update mapping to a hand-built complex type.
 * It then loads the project back from its path and compares text descriptions of the saved and
 * loaded versions. Describe writes one line per connection, class method, mapping, query, type and
 * field mapping. Classes are sorted by name and mappings by field name, so storage need not keep
 * those orders. The order of methods, fields and field mappings must survive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BusinessServices.StorageService.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Xunit;

namespace Studio.Tests.Services
{
    public class StorageServiceTests
    {
        [Fact]
        public void ASavedProjectLoadsWithTheSameClassesMappingsFieldMappingsAndConnection()
        {
            IDatabaseProjectSettings project = TestProject.Create("RoundTrip");
            TestProject.AddQueryMapping("Customers", "GetCustomer", "Customer", "SELECT id, name, city FROM customers WHERE id = @id");
            // Order is built by hand rather than from a query: runtime info naming an assembly and
            // a class, a default constructor, a non-nullable Decimal property amount and an Int32
            // member id.
            ComplexTypeField order = new ComplexTypeField("Order");
            order.FieldRuntimeInfo = new DotNetRuntime("Orders.dll", "Studio.Tests.Order");
            order.HasDefaultConstructor = true;
            order.AddPropertyField(new SimplePropertyField("amount", BasicType.Decimal, false, string.Empty));
            order.AddMemberField(new SimpleMemberField("id", BasicType.Int32, false));
            TestProject.AddPersistMapping("Orders", "UpdateOrder", order, "UPDATE orders SET amount = @amount WHERE id = @id");

            IStorageService storage = ServiceManager.GetService<IStorageService>("StorageService");
            storage.StoreProject(project);
            IDatabaseProjectSettings loaded = (IDatabaseProjectSettings)storage.RetrieveDatabaseProject(project.Path);

            string expected = Describe(project);
            // These checks make sure the description holds the update mapping, its members and its
            // field mapping, so the equality check below covers them.
            Assert.Contains("UpdateOrder TypeToQuery", expected);
            Assert.Contains("members id:Int32", expected);
            // A field mapping reads as resolved only when both its Source and Destination are set,
            // so the loaded project must link amount to its parameter again.
            Assert.Contains("PropertyToQueryParameter amount>amount resolved", expected);
            Assert.Equal(expected, Describe(loaded));
        }

        /// <summary>
        /// What a project file keeps of a project, one line per item.
        /// </summary>
        private static string Describe(IDatabaseProjectSettings project)
        {
            StringBuilder text = new StringBuilder();
            IDbConnectionInfoLine(text, project);
            // Methods keep the order that the class's collection gives; only the classes are
            // sorted.
            foreach (IClassSettings cls in project.ClassSettingsCollection.GetAllSettings().OrderBy(c => c.Name))
                foreach (IMethodSettings method in cls.Methods.GetAllSettings())
                    text.AppendLine("class " + cls.Name + " method " + method.Name + " maps " + method.MappingReference.IdField.Value);
            foreach (IEntityMapping mapping in project.GetAllMappings().OrderBy(m => m.FieldName))
            {
                text.AppendLine("mapping " + mapping.IdField.Value + " " + mapping.FieldName + " " + mapping.EntityMappingType);
                // Each side of a mapping is described as a query, as a complex type or as both,
                // and a side that is neither adds no line.
                foreach (IMappableEntity entity in new[] { mapping.Source, mapping.Destination })
                {
                    IQueryEntity query = entity as IQueryEntity;
                    if (query != null)
                    {
                        text.AppendLine(" query " + query.QueryType + " " + query.QueryText);
                        text.AppendLine(" columns " + Fields(query.GetAllColumnFields()));
                        text.AppendLine(" parameters " + Fields(query.GetAllDatabaseParameterFields()));
                    }
                    IComplexTypeField type = entity as IComplexTypeField;
                    if (type != null)
                    {
                        text.AppendLine(" type " + type.FieldName + " " + type.FieldRuntimeInfo.ClassName + " " + type.FieldRuntimeInfo.AssemblyName);
                        text.AppendLine(" properties " + Fields(type.GetAllPropertyFields().Cast<ISimpleTypeField>()));
                        text.AppendLine(" members " + Fields(type.GetAllMemberFields().Cast<ISimpleTypeField>()));
                    }
                }
                // Each field mapping is written with its type as source key > destination key.
                foreach (IFieldMapping field in mapping.GetAllFieldMappings())
                    text.AppendLine(" field " + field.FieldMappingType + " " + field.SourceFieldKey + ">" + field.DestinationFieldKey
                        + (field.Source != null && field.Destination != null ? " resolved" : " unresolved"));
            }
            return text.ToString();
        }

        private static void IDbConnectionInfoLine(StringBuilder text, IDatabaseProjectSettings project)
        {
            // The connection line holds the name, database type, provider id and full connection
            // string, so each must come back unchanged.
            text.AppendLine("connection " + project.DatabaseProperties.ConnectionName + " " + project.DatabaseProperties.DatabaseType
                + " " + project.DatabaseProperties.ConnectionProvider.DbMetadata.ProviderId + " " + project.DatabaseProperties.ConnectionString);
        }

        private static string Fields(IEnumerable<ISimpleTypeField> fields)
        {
            // Writes fields as name:Type with ? for nullable ones, for example "id:Int32,
            // city:String?"; each field is cast to IMappableField, so every field passed in must
            // implement it.
            return string.Join(", ", fields.Select(f => f.FieldName + ":" + f.FieldType + (((IMappableField)f).IsNullable ? "?" : "")));
        }
    }
}
