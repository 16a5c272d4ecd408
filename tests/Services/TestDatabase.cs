using System;
using Common.Types;
using DbCommon;
using DbCommon.Interfaces;
using MySql.Data.MySqlClient;
using Services;
using Services.Interfaces;

namespace Studio.Tests.Services
{
    /// <summary>
    /// The MariaDB/MySQL database of the tests: its connection string comes from STUDIO_TEST_DB,
    /// by default the loopback database that tests/db.sh starts. The tables and rows the tests
    /// read are created here.
    /// </summary>
    internal static class TestDatabase
    {
        public static readonly string ConnectionString =
            Environment.GetEnvironmentVariable("STUDIO_TEST_DB")
            ?? "Server=127.0.0.1;Port=3306;Database=studio_test;Uid=studio;Pwd=studio;SslMode=None";

        private static bool created;

        /// <summary>
        /// The connection of a project on the test database, through the MySQL provider.
        /// </summary>
        public static IDatabaseConnectionInfo ConnectionInfo()
        {
            CreateSchema();
            IDatabaseConnectionInfo info = new DatabaseConnectionInfo();
            info.ConnectionName = "StudioTest";
            info.ConnectionString = ConnectionString;
            info.DatabaseType = DatabaseType.MySql;
            info.ConnectionProvider = DbProviderConfigurationManager.GetDbProvider("MySql.Data.MySqlClient");
            return info;
        }

        /// <summary>
        /// Connects the studio's database connection service to the test database.
        /// </summary>
        public static IDatabaseConnectionService Connect()
        {
            IDatabaseConnectionService service = ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService");
            bool isConnected;
            service.Connect(ConnectionInfo(), out isConnected);
            if (!isConnected)
                throw new InvalidOperationException("Cannot connect to the test database: " + ConnectionString);
            return service;
        }

        private static void CreateSchema()
        {
            if (created) return;
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                foreach (string sql in new[]
                {
                    "DROP PROCEDURE IF EXISTS customers_in_city",
                    "DROP TABLE IF EXISTS orders",
                    "DROP TABLE IF EXISTS customers",
                    "CREATE TABLE customers (id INT NOT NULL PRIMARY KEY, name VARCHAR(50) NOT NULL, city VARCHAR(50) NULL)",
                    "CREATE TABLE orders (id INT NOT NULL PRIMARY KEY, customer_id INT NOT NULL, amount DECIMAL(10,2) NOT NULL)",
                    "INSERT INTO customers VALUES (1, 'Ada', 'London'), (2, 'Grace', NULL)",
                    "INSERT INTO orders VALUES (10, 1, 12.50), (11, 2, 7.25)",
                    "CREATE PROCEDURE customers_in_city(IN city_name VARCHAR(50)) SELECT id, name FROM customers WHERE city = city_name"

                })
                {
                    using (MySqlCommand command = new MySqlCommand(sql, connection))
                        command.ExecuteNonQuery();
                }
            }
            created = true;
        }
    }
}
