/*
 * Connects to the test database and checks that the metadata loaded on connecting lists the
 * customers and orders tables with their columns in order.
 */
using System.Collections.Generic;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using Services.Interfaces;
using Xunit;

namespace Studio.Tests.Services
{
    public class DatabaseConnectionServiceTests
    {
        [Fact]
        public void ConnectLoadsTheTablesAndColumnsOfTheDatabase()
        {
            IDatabaseConnectionService service = TestDatabase.Connect();

            Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>();
            for (int i = 0; i < service.MetadataContainer.Count; i++)
            {
                // Container items that are not MetadataTable entries are skipped, and names are
                // taken unquoted.
                MetadataTable table = service.MetadataContainer[i] as MetadataTable;
                if (table == null) continue;
                List<string> columns = new List<string>();
                for (int f = 0; f < table.Fields.Count; f++)
                    columns.Add(table.Fields[f].NameStrNotQuoted);
                tables[table.NameStrNotQuoted] = columns;
            }

            Assert.Equal(new[] { "id", "name", "city" }, tables["customers"]);
            Assert.Equal(new[] { "id", "customer_id", "amount" }, tables["orders"]);
        }
    }
}
