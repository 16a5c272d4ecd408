using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Common;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services;
using Services.DatabaseServices;
using Services.DomainViewModel.SolutionViewModel;
using Services.QueryParserService;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The query editor: the SQL of one mapping's query. It checks the SQL with the query parser of
    /// the query's type (errors go to the Error List), runs it on the database connection in the
    /// background, and commits it to the mapping.
    /// </summary>
    public class QueryEditorControl : BaseControl
    {
        private readonly TextBox editor = new TextBox();
        private IDbCommand runningCommand;

        public QueryEditorControl(QueryViewModel query)
        {
            View = query;
            editor.Multiline = true;
            editor.AcceptsReturn = true;
            editor.AcceptsTab = true;
            editor.ScrollBars = ScrollBars.Both;
            editor.WordWrap = false;
            editor.Font = new Font(FontFamily.GenericMonospace, 10F);
            editor.Dock = DockStyle.Fill;
            editor.Text = query.QueryEntity.QueryText;
            editor.TextChanged += delegate { IsModified = true; };
            Controls.Add(editor);
        }

        /// <summary>
        /// The query node the editor was opened from.
        /// </summary>
        public QueryViewModel Query
        {
            get { return (QueryViewModel)View; }
        }

        /// <summary>
        /// True while a query started by Execute runs.
        /// </summary>
        public bool IsRunning
        {
            get { return runningCommand != null; }
        }

        private static MappingProjectManager MappingProjectManager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        private static DatabaseConnectionService DatabaseConnectionService
        {
            get { return ServiceManager.GetService<DatabaseConnectionService>("DatabaseConnectionService"); }
        }

        /// <summary>
        /// Parses the SQL; the errors are published to the Error List and give null.
        /// </summary>
        public QueryEntity CheckQuery()
        {
            using (QueryParser parser = CreateParser())
            {
                return Parse(parser);
            }
        }

        /// <summary>
        /// Commits the parsed SQL to the query's mapping; false when it does not parse.
        /// </summary>
        public bool Commit()
        {
            QueryEntity query = CheckQuery();
            if (query == null)
            {
                return false;
            }
            MappingProjectManager.CommitQuery(query, Query.MappingId);
            IsModified = false;
            return true;
        }

        /// <summary>
        /// Runs the SQL with the parameter values (by parameter name) on a background thread and
        /// hands the rows to completed on the UI thread. Nothing runs when the SQL does not parse.
        /// </summary>
        public void Execute(IDictionary<string, object> values, Action<DataTable> completed)
        {
            IDbCommand command;
            using (QueryParser parser = CreateParser())
            {
                QueryEntity query = Parse(parser);
                if (query == null)
                {
                    return;
                }
                command = parser.GetCommand(editor.Text, false);
                if (command == null)
                {
                    command = DatabaseConnectionService.GetCommand(editor.Text, false);
                    foreach (IDatabaseParameterField field in query.GetAllDatabaseParameterFields())
                    {
                        IDbDataParameter parameter = command.CreateParameter();
                        parameter.ParameterName = field.Delimiter + field.FieldName;
                        command.Parameters.Add(parameter);
                    }
                }
            }
            foreach (IDataParameter parameter in command.Parameters)
            {
                object value;
                if (values.TryGetValue(parameter.ParameterName.TrimStart('@', ':', '?'), out value))
                {
                    parameter.Value = value ?? DBNull.Value;
                }
            }
            runningCommand = command;
            Thread worker = new Thread(delegate()
            {
                DataTable result = DatabaseConnectionService.ExecuteQuery(command);
                if (!IsDisposed)
                {
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        runningCommand = null;
                        completed(result);
                    }));
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Stops the running query.
        /// </summary>
        public void Cancel()
        {
            IDbCommand command = runningCommand;
            if (command != null)
            {
                command.Cancel();
                Publish(EventSubjectNames.Info, Arguments.Message, "Query cancelled.");
            }
        }

        private QueryParser CreateParser()
        {
            QueryParser parser = QueryParser.GetQueryParser(Query.QueryType);
            parser.GetExistingQuery = ExistingQuery;
            return parser;
        }

        /// <summary>
        /// The committed query, whose parameter types the user may have changed: the parser keeps them.
        /// </summary>
        private bool ExistingQuery(out IQueryEntity query)
        {
            query = Query.QueryEntity;
            return true;
        }

        private QueryEntity Parse(QueryParser parser)
        {
            string errors;
            QueryEntity query = parser.ParseQuery(editor.Text, out errors);
            if (query == null)
            {
                errors = "The query is empty.";
            }
            errors = string.Join(" ", errors.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            if (errors.Length > 0)
            {
                Publish(EventSubjectNames.Error, Arguments.ErrorMessage, new ErrorMessage(string.Empty, errors, 0, 0, Query.MappingName));
                return null;
            }
            return query;
        }

        private static void Publish(string subject, string argument, object value)
        {
            SystemEvent anEvent = new SystemEvent(subject);
            anEvent.AddArgument(argument, value);
            PublishSubscribeManager.GetService().Publish(anEvent);
        }
    }
}
