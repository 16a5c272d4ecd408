/*
 * Tests the select, persist and stored procedure query parsers, checking the query type, result
 * columns and parameters that each returns. Each parser comes from QueryParser.GetQueryParser by
 * type, and the using block disposes it after one ParseQuery call.
 */
using System.Linq;
using Common.Types;
using IxvaTro.SystemMappings.Entities;
using Services.QueryParserService;
using Xunit;

namespace Studio.Tests.Services
{
    public class QueryParserTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the database connection is made before
        /// every test.
        /// </summary>
        public QueryParserTests()
        {
            TestDatabase.Connect();
        }

        [Fact]
        public void SelectParserTakesTheColumnsAndTheParameterOfASelect()
        {
            string errors;
            QueryEntity query;
            using (QueryParser parser = QueryParser.GetQueryParser(QueryParserType.Select))
                query = parser.ParseQuery("SELECT id, name, city FROM customers WHERE id = @id", out errors);

            // A clean parse leaves an empty string, not null, in errors.
            Assert.Equal("", errors);
            Assert.Equal(QueryType.Select, query.QueryType);
            Assert.Equal(new[] { "id", "name", "city" }, query.GetAllColumnFields().Select(c => c.FieldName));
            Assert.Equal(new[] { BasicType.Int32, BasicType.String, BasicType.String }, query.GetAllColumnFields().Select(c => c.FieldType).ToArray());
            // Of the three columns, only city is expected to be nullable.
            Assert.Equal(new[] { false, false, true }, query.GetAllColumnFields().Select(c => c.IsNullable).ToArray());
            // The @id in the WHERE clause becomes the single parameter, named without its @ and
            // typed Int32 like the id column.
            Assert.Equal("id", query.GetAllDatabaseParameterFields().Single().FieldName);
            Assert.Equal(BasicType.Int32, query.GetAllDatabaseParameterFields().Single().FieldType);
        }
    
        [Theory]
        [InlineData("INSERT INTO customers (id, name, city) VALUES (@id, @name, @city)", QueryType.Insert, "id,name,city", "Int32,String,String")]
        [InlineData("UPDATE customers SET name = @name WHERE id = @id", QueryType.Update, "name,id", "String,Int32")]
        [InlineData("DELETE FROM orders WHERE amount > @amount", QueryType.Delete, "amount", "Decimal")]
        public void PersistParserTakesTheParametersAndTheirColumnTypes(string sql, QueryType queryType, string names, string types)
        {
            string errors;
            QueryEntity query;
            using (QueryParser parser = QueryParser.GetQueryParser(QueryParserType.Persist))
                query = parser.ParseQuery(sql, out errors);

            Assert.Equal("", errors);
            Assert.Equal(queryType, query.QueryType);
            // Parameters come in the order they appear in the text, so the UPDATE gives name
            // before id; each takes the type of the column it is set to or compared with, such as
            // Decimal for amount.
            Assert.Equal(names, string.Join(",", query.GetAllDatabaseParameterFields().Select(p => p.FieldName)));
            Assert.Equal(types, string.Join(",", query.GetAllDatabaseParameterFields().Select(p => p.FieldType)));
            // The @ prefix is kept apart from the name as the parameter's delimiter.
            Assert.All(query.GetAllDatabaseParameterFields(), p => Assert.Equal("@", p.Delimiter));
        }

        [Fact]
        public void StoredProcedureParserTakesTheParametersAndTheResultColumnsOfAProcedure()
        {
            string errors;
            QueryEntity query;
            using (QueryParser parser = QueryParser.GetQueryParser(QueryParserType.StoredProcedure))
                query = parser.ParseQuery("customers_in_city", out errors);

            Assert.Equal("", errors);
            Assert.Equal(QueryType.StoredProcedure, query.QueryType);
            Assert.Equal("city_name:String", string.Join(",", query.GetAllDatabaseParameterFields().Select(p => p.FieldName + ":" + p.FieldType)));
            Assert.Equal("id:Int32,name:String", string.Join(",", query.GetAllColumnFields().Select(c => c.FieldName + ":" + c.FieldType)));
        }
    }
}
