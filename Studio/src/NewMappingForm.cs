/*
 * Collects the name, SQL statement, parser kind, target class and method of a new mapping, then
 * turns them into a mapping in the open project. Typing the mapping name copies it into the method
 * name until the user types in the method box. Typing the statement switches the kind from its
 * first word. OK closes the dialog only after the project manager accepts the names and the
 * statement is non-empty. The form never calls CreateMapping itself; that method parses, generates
 * the type, builds the mapping and adds it under the chosen class, creating the class when it is
 * missing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;
using Common.Types;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Algorithms;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Services.ManagedTypeService.Interfaces;
using Services.QueryParserService;

namespace Studio.Forms
{
    /// <summary>
    /// A new mapping of the open project from an SQL statement: its name, the statement, and the
    /// class and method the mapping's code goes into. A SELECT (or a procedure returning columns)
    /// reads into a type generated from its columns; an INSERT, UPDATE or DELETE (or a procedure
    /// returning none) writes a type generated from its parameters.
    /// </summary>
    public class NewMappingForm : Form
    {
        /// <summary>
        /// StatementKind casts the selected index straight to QueryParserType, so the order of
        /// these entries must match that enum's values: index 0 is Select and so on.
        /// </summary>
        private static readonly string[] StatementKinds = { "SELECT", "INSERT, UPDATE or DELETE", "Stored procedure" };

        private readonly TextBox mappingName = new TextBox();
        private readonly ComboBox statementKind = new ComboBox();
        private readonly TextBox statement = new TextBox();
        private readonly ComboBox className = new ComboBox();
        private readonly TextBox methodName = new TextBox();
        /// <summary>
        /// Set by the first key typed in the method box. Setting MethodName from code raises no
        /// KeyPress, so it leaves this flag false and the copying goes on.
        /// </summary>
        private bool methodNameEdited;

        public NewMappingForm()
        {
            Text = "New Mapping";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 330);

            AddLabel("Mapping name:", 15);
            mappingName.SetBounds(110, 12, 398, 20);
            // Example: typing "Orders" as the mapping name also makes the method "Orders", as long
            // as nothing has been typed in the method box.
            mappingName.TextChanged += delegate { if (!methodNameEdited) methodName.Text = mappingName.Text; };
            AddLabel("Statement:", 45);
            statementKind.SetBounds(110, 42, 398, 21);
            statementKind.DropDownStyle = ComboBoxStyle.DropDownList;
            statementKind.Items.AddRange(StatementKinds);
            // Starts as a SELECT; Statement_TextChanged may switch this once the statement is
            // typed.
            statementKind.SelectedIndex = (int)QueryParserType.Select;
            statement.SetBounds(110, 72, 398, 150);
            statement.Multiline = true;
            statement.AcceptsReturn = true;
            statement.ScrollBars = ScrollBars.Both;
            statement.Font = new Font(FontFamily.GenericMonospace, 10F);
            statement.TextChanged += new EventHandler(Statement_TextChanged);
            AddLabel("Class:", 235);
            className.SetBounds(110, 232, 398, 21);
            // DropDown rather than DropDownList, so the user can type a class name that isn't in
            // the list; CreateMapping and Ok_Click treat such a name as a new class.
            className.DropDownStyle = ComboBoxStyle.DropDown;
            AddLabel("Method name:", 265);
            methodName.SetBounds(110, 262, 398, 20);
            methodName.KeyPress += delegate { methodNameEdited = true; };

            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(352, 297, 75, 23);
            ok.Click += new EventHandler(Ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(433, 297, 75, 23);
            Controls.AddRange(new Control[] { mappingName, statementKind, statement, className, methodName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            // With no open project the class list stays empty and no class is preselected.
            IProjectSettings project = MappingProjectManager.CurrentProject;
            if (project != null)
            {
                className.Items.AddRange(project.ClassSettingsCollection.SettingNames);
            }
            if (className.Items.Count > 0)
            {
                className.SelectedIndex = 0;
            }
        }

        public string MappingName
        {
            get { return mappingName.Text.Trim(); }
            set { mappingName.Text = value; }
        }

        /// <summary>
        /// The parser the statement goes through.
        /// </summary>
        public QueryParserType StatementKind
        {
            // Valid only while the list entries stay in the same order as QueryParserType.
            get { return (QueryParserType)statementKind.SelectedIndex; }
            set { statementKind.SelectedIndex = (int)value; }
        }

        public string Statement
        {
            get { return statement.Text.Trim(); }
            set { statement.Text = value; }
        }

        public string ClassName
        {
            get { return className.Text.Trim(); }
            set { className.Text = value; }
        }

        public string MethodName
        {
            get { return methodName.Text.Trim(); }
            set { methodName.Text = value; }
        }

        /// <summary>
        /// Looked up in the service manager on each access rather than cached in the form.
        /// </summary>
        private static MappingProjectManager MappingProjectManager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        /// <summary>
        /// Parses the statement and adds its mapping, with a generated type and a method in the
        /// class (made when missing), to the project. The parser's errors go to the Error List and
        /// give null.
        /// </summary>
        public IEntityMapping CreateMapping()
        {
            MappingProjectManager manager = MappingProjectManager;
            string errors;
            QueryEntity query;
            // The parser is disposed right after the one parse; only the parsed query and the
            // error text are kept.
            using (QueryParser parser = QueryParser.GetQueryParser(StatementKind))
            {
                query = parser.ParseQuery(Statement, out errors);
            }
            // A null query replaces whatever the parser reported with this message, so the mapping
            // is never built from a null query.
            if (query == null)
            {
                errors = "The statement is empty.";
            }
            // Collapses the error text onto one line, dropping blank lines: for example "Bad
            // token\r\n\r\nnear FROM" becomes "Bad token near FROM".
            errors = string.Join(" ", errors.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            // Any remaining error text aborts the whole mapping: nothing is added to the project
            // and the caller gets null.
            if (errors.Length > 0)
            {
                SystemEvent error = new SystemEvent(EventSubjectNames.Error);
                error.AddArgument(Arguments.ErrorMessage, new ErrorMessage(string.Empty, errors, 0, 0, MappingName));
                PublishSubscribeManager.GetService().Publish(error);
                return null;
            }

            // Example: a stored procedure whose query has two column fields reads into a type
            // (QueryToComplexType); one with none writes a type (ComplexTypeToQuery), like an
            // INSERT, UPDATE or DELETE.
            bool reads = query.QueryType == QueryType.Select
                || (query.QueryType == QueryType.StoredProcedure && query.GetAllColumnFields().Length > 0);
            EntityMappingType mappingType = reads ? EntityMappingType.QueryToType : EntityMappingType.TypeToQuery;
            IManagedTypeService managedTypes = ServiceManager.GetService("ManagedTypeService") as IManagedTypeService;
            // The generated type is named after the mapping, and the mapping type tells the
            // service which direction the type serves.
            IComplexTypeField type = managedTypes.CreateComplexType(query, MappingName, mappingType);
            IEntityMapping mapping = reads
                ? (IEntityMapping)new QueryToComplexType(MappingName, query, type)
                : new ComplexTypeToQuery(MappingName, query, type);
            // Links the query's fields to the generated type's fields through the mapper given,
            // before the mapping goes into the project.
            manager.AutoMap(mapping, new SimpleNameFieldMapper());

            IMethodSettings method = mapping.GetMethodSettings();
            method.Name = MethodName;
            // Makes the class first when the project has none of that name, so it exists by the
            // time the mapping is added to it.
            if (manager.CurrentProject.ClassSettingsCollection.FindSettingByName(ClassName) == null)
            {
                manager.AddClassToProject(manager.CreateNewClass(ClassName), manager.CurrentProject);
            }
            manager.AddMappingToProject(mapping, method, ClassName);
            return mapping;
        }

        private void AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, top, 95, 20);
            Controls.Add(label);
        }

        /// <summary>
        /// The statement's first word picks its kind; a procedure's name leaves the choice as it is.
        /// </summary>
        private void Statement_TextChanged(object sender, EventArgs e)
        {
            // Split into at most two parts, so words[0] is just the first word. Example: "  select
            // * from t" gives "SELECT". Empty text gives an empty first word, which leaves the
            // kind unchanged.
            string[] words = statement.Text.TrimStart().Split(new char[] { ' ', '\t', '\r', '\n' }, 2);
            string first = words[0].ToUpperInvariant();
            if (first == "SELECT")
            {
                StatementKind = QueryParserType.Select;
            }
            else if (first == "INSERT" || first == "UPDATE" || first == "DELETE")
            {
                StatementKind = QueryParserType.Persist;
            }
        }

        /// <summary>
        /// The names are checked as the project manager checks them; a class that does not exist yet
        /// is checked as a new class.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            MappingProjectManager manager = MappingProjectManager;
            string message;
            // Stops at the first check that fails, so message holds that check's reason. An
            // existing class is not checked again as a name; only a new one goes through
            // ValidateClassName.
            if (!manager.ValidateMappingName(MappingName, out message)
                || !manager.ValidateMethodName(MethodName, out message)
                || (manager.CurrentProject.ClassSettingsCollection.FindSettingByName(ClassName) == null
                    && !manager.ValidateClassName(ClassName, out message))
                || Statement.Length == 0)
            {
                // Shows the failing validator's message; when it is empty, the statement is what
                // failed, so the user is asked for it.
                MessageBox.Show(this, message.Length > 0 ? message : "Enter the SQL statement.", Text);
                return;
            }
            // The OK button has no DialogResult of its own, so the dialog closes only here, after
            // every check has passed.
            DialogResult = DialogResult.OK;
        }
    }
}
