/*
 * Runs generation and compilation of a test project end to end. It then loads the built assemblies
 * by reflection and calls the generated methods against the MySQL test database. Each test first
 * makes a project with TestProject.Create and adds its mappings. Build then runs GenerateCode and
 * CompileCode in that order, and the && skips compiling when generation fails. Invoke, Note and
 * Read act for a caller that knows the generated types only at run time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using MySql.Data.MySqlClient;
using Xunit;

namespace Studio.Tests.Services
{
    /// <summary>
    /// Build Project as the project node runs it: the project manager generates the code of the
    /// project's classes and types, then compiles them into the project's Bin.
    /// </summary>
    public class BuildProjectTests
    {
        [Fact]
        public void ASelectMappingIsWrittenCompiledAndReturnsTheRows()
        {
            IDatabaseProjectSettings project = TestProject.Create("ReadBuild");
            TestProject.AddQueryMapping("CustomerData", "GetCustomersFrom", "Customer", "SELECT id, name, city FROM customers WHERE id >= @id");

            Assert.True(Build());

            Assert.True(File.Exists(Path.Combine(project.OutputPath, "CustomerData.cs")));
            Assert.True(File.Exists(Path.Combine(project.OutputPath, "Objects", "Customer.cs")));
            Assert.Contains("<Compile Include=\"CustomerData.cs\"", File.ReadAllText(Path.Combine(project.OutputPath, "ReadBuild.csproj")));
            Assert.Contains("Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"ReadBuild\"", File.ReadAllText(Path.Combine(project.OutputPath, "ReadBuild.sln")));
            // Passing 1 for @id returns the rows with id >= 1; the second row's city reads as
            // nothing in the concatenation, which leaves the trailing space in "2 Grace ".
            IList rows = (IList)Invoke(project, "CustomerData", "GetCustomersFrom", 1);

            Assert.Equal(new[] { "1 Ada London", "2 Grace " },
                rows.Cast<object>().Select(row => Read(row, "id") + " " + Read(row, "name") + " " + Read(row, "city")));
        }

        [Fact]
        public void AnInsertMappingAddsTheRowsItIsGiven()
        {
            using (MySqlConnection connection = new MySqlConnection(TestDatabase.ConnectionString))
            {
                connection.Open();
                // Dropping and recreating notes gives each run an empty table, so inserting ids 1
                // and 2 does not collide with rows left by an earlier run.
                new MySqlCommand("DROP TABLE IF EXISTS notes", connection).ExecuteNonQuery();
                new MySqlCommand("CREATE TABLE notes (id INT NOT NULL PRIMARY KEY, text VARCHAR(50) NULL)", connection).ExecuteNonQuery();
            }
            IDatabaseProjectSettings project = TestProject.Create("InsertBuild");
            IQueryToComplexType read = TestProject.AddQueryMapping("NoteData", "GetNotes", "Note", "SELECT id, text FROM notes WHERE id > @id");
            // The insert mapping reuses the read mapping's complex type, so InsertNotes accepts
            // the same Note type that GetNotes returns.
            TestProject.AddPersistMapping("NoteData", "InsertNotes", read.DestinationComplexType, "INSERT INTO notes (id, text) VALUES (@id, @text)");
            Assert.True(Build());

            // The managed types compile into their own assembly in Bin, named from the project
            // name with Types appended and separate from the library that holds the data classes.
            Assembly types = Assembly.LoadFrom(Path.Combine(project.BinPath, "InsertBuildTypes.dll"));
            Type noteType = types.GetType("Studio.Tests.Generated.Types.Note");
            // Note is known only at run time, so the List<Note> handed to InsertNotes is built by
            // reflection.
            IList notes = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(noteType));
            notes.Add(Note(noteType, 1, "first"));
            notes.Add(Note(noteType, 2, null));

            // InsertNotes is expected to return the number of rows written, one per note.
            Assert.Equal(2, Invoke(project, "NoteData", "InsertNotes", notes));
            // Reading with @id 0 takes every id above 0, and the note with null text reads back as
            // "2 ".
            IList rows = (IList)Invoke(project, "NoteData", "GetNotes", 0);
            Assert.Equal(new[] { "1 first", "2 " }, rows.Cast<object>().Select(row => Read(row, "id") + " " + Read(row, "text")));
        }

        [Fact]
        public void ACompileErrorGoesToTheErrorListAndFailsTheBuild()
        {
            IDatabaseProjectSettings project = TestProject.Create("BrokenBuild");
            TestProject.AddQueryMapping("OrderData", "GetOrders", "Order", "SELECT id, amount FROM orders");
            // Code is generated first and a malformed class is appended to it, so only the compile
            // step can fail.
            Assert.True(TestProject.Manager.GenerateCode());
            File.AppendAllText(Path.Combine(project.OutputPath, "OrderData.cs"), "class Broken { int x = ; }");

            List<ErrorMessage> errors = new List<ErrorMessage>();
            SystemEvent subscription = new SystemEvent("Error");
            // Build errors arrive as events on the Error subject carrying an ErrorMessage
            // argument; the finally block removes the handler even when the assertion fails.
            PublishSubscribeManager.GetService().Subscribe(subscription, e => errors.Add((ErrorMessage)e.GetArgument("ErrorMessage")));
            try
            {
                Assert.False(TestProject.Manager.CompileCode());
            }
            finally
            {
                PublishSubscribeManager.GetService().UnSubscribe(subscription);
            }
            // Warnings are ignored; exactly one error must remain, and it must name the edited
            // file.
            ErrorMessage error = errors.Single(e => !e.IsWarning);
            Assert.EndsWith("OrderData.cs", error.FileName);
            Assert.Equal(1, errors.Count(e => !e.IsWarning));
        }

        private static bool Build()
        {
            return TestProject.Manager.GenerateCode() && TestProject.Manager.CompileCode();
        }

        /// <summary>
        /// Calls the compiled method of the project's library as a caller of the generated code would.
        /// </summary>
        private static object Invoke(IDatabaseProjectSettings project, string className, string methodName, params object[] arguments)
        {
            // The library file name comes from the project's library settings, and the class is
            // looked up under the project namespace; Activator.CreateInstance needs a public
            // parameterless constructor on it.
            Assembly library = Assembly.LoadFrom(Path.Combine(project.BinPath, project.LibrarySettings.Name));
            Type type = library.GetType(project.NameSpace + "." + className);
            return type.GetMethod(methodName).Invoke(Activator.CreateInstance(type), arguments);
        }

        private static object Note(Type noteType, int id, string text)
        {
            object note = Activator.CreateInstance(noteType);
            // The property names are the column names as written in the SQL, in lower case.
            noteType.GetProperty("id").SetValue(note, id);
            noteType.GetProperty("text").SetValue(note, text);
            return note;
        }

        private static object Read(object row, string property)
        {
            return row.GetType().GetProperty(property).GetValue(row);
        }
    }
}
