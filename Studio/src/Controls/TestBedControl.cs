using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BusinessServices.CrossDomainService;
using BusinessServices.CrossDomainService.Interfaces;
using Common.Utilities;
using Controls.ImageLists;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Settings.Runtime;
using Services;
using Services.CodeGenerationService.CodeGenerator;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The test bed of one mapping's method: Run calls the method compiled into the project's Bin
    /// through the cross-domain service, against the project's database. A read method is given the
    /// parameter values typed in the grid and its rows go to RowsRead; a write method is given the
    /// rows typed in the grid, one call each, and the rows affected are counted. The line below the
    /// grid tells the outcome, a failure included.
    /// </summary>
    public class TestBedControl : BaseControl
    {
        private const string InvocationException = "CrossDomain.InvocationException";

        private readonly IMethodSettings method;
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly DataGridView values = new DataGridView();
        private readonly Label status = new Label();

        public TestBedControl(IMethodSettings method)
        {
            this.method = method;

            toolStrip.ImageList = TestbedImageList.GetImageList();
            toolStrip.ImageScalingSize = toolStrip.ImageList.ImageSize;
            ToolStripButton run = new ToolStripButton("Run");
            run.ImageKey = TestbedImageList.RUN.ToString();
            run.Click += delegate { Run(); };
            toolStrip.Items.Add(run);
            toolStrip.Items.Add(new ToolStripLabel(method.ToString()));

            values.Dock = DockStyle.Fill;
            values.AllowUserToAddRows = IsWrite;
            status.Dock = DockStyle.Bottom;
            status.AutoSize = false;
            status.Height = 40;

            if (IsWrite)
            {
                foreach (IFieldMapping field in method.MappingReference.GetAllFieldMappings())
                {
                    string name = DatabaseToTypeCodeGenerator.FieldMemberName(field.Source);
                    values.Columns.Add(name, name);
                }
            }
            else
            {
                values.Columns.Add("Parameter", "Parameter");
                values.Columns.Add("Type", "Type");
                values.Columns.Add("Value", "Value");
                values.Columns[0].ReadOnly = true;
                values.Columns[1].ReadOnly = true;
                foreach (IParameterSettings parameter in method.SortParameters())
                {
                    values.Rows.Add(parameter.ParameterFieldReference.FieldName, parameter.ParameterFieldReference.FieldType.ToString(), string.Empty);
                }
            }

            Controls.Add(values);
            Controls.Add(status);
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// Raised with the rows a read method returned.
        /// </summary>
        public event Action<DataTable> RowsRead;

        /// <summary>
        /// The grid of parameter values (a read method) or of the rows to write (a write method).
        /// </summary>
        public DataGridView Values
        {
            get { return values; }
        }

        /// <summary>
        /// What the last run came to.
        /// </summary>
        public string Status
        {
            get { return status.Text; }
        }

        private bool IsWrite
        {
            get { return method.MappingReference is IComplexTypeToQuery; }
        }

        private static MappingProjectManager ProjectManager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        /// <summary>
        /// Runs the method with the values of the grid.
        /// </summary>
        public void Run()
        {
            values.EndEdit();
            IDatabaseProjectSettings project = ProjectManager.CurrentProject;
            string library = ProjectManager.GetResolvedPath(project.LibrarySettings.Name).FullName;
            if (!System.IO.File.Exists(library))
            {
                status.Text = "The project is not built: build it to test " + method.Name + ".";
                return;
            }

            List<string> failures = new List<string>();
            SystemEvent failure = new SystemEvent(InvocationException);
            PublishSubscribeManager.GetService().Subscribe(failure, delegate(SystemEvent e) { failures.Add(((Exception)e.GetArgument("InvocationException")).Message); });
            try
            {
                status.Text = "Running " + method.Name + "...";
                status.Refresh();
                if (IsWrite)
                {
                    int affected = Write(library, project);
                    status.Text = failures.Count == 0 ? affected + " row(s) affected." : "Failed: " + string.Join(" ", failures.ToArray());
                }
                else
                {
                    DataTable rows = Read(library, project);
                    if (failures.Count > 0)
                    {
                        status.Text = "Failed: " + string.Join(" ", failures.ToArray());
                    }
                    else
                    {
                        status.Text = rows.Rows.Count + " row(s) read.";
                        if (RowsRead != null)
                        {
                            RowsRead(rows);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                status.Text = "Failed: " + ex.Message;
            }
            finally
            {
                PublishSubscribeManager.GetService().UnSubscribe(failure);
            }
        }

        private DataTable Read(string library, IDatabaseProjectSettings project)
        {
            IQueryToComplexType mapping = (IQueryToComplexType)method.MappingReference;
            ISettingsCollection<IParameterSettings> parameters = new SettingsCollection<IParameterSettings>();
            int row = 0;
            foreach (IParameterSettings parameter in method.SortParameters())
            {
                ISimpleTypeField field = parameter.ParameterFieldReference;
                string text = Convert.ToString(values.Rows[row++].Cells[2].Value);
                field.Value = text.Length == 0 ? null : Convert.ChangeType(text, EnumConversionUtils.ConvertBasicTypeToType(field.FieldType));
                parameters.AddSetting(parameter);
            }
            FieldMappingsCollection<IFieldMapping> fieldMappings = new FieldMappingsCollection<IFieldMapping>();
            foreach (IFieldMapping fieldMapping in mapping.GetAllFieldMappings())
            {
                fieldMappings.AddFieldMapping(fieldMapping);
            }

            ReadSettings settings = new ReadSettings(library, ClassFullName(project), method.Name, mapping.SourceQuery, parameters, fieldMappings);
            MappingExecutionResultData result = CrossDomain.ExecuteMapping(settings, null);

            DataTable rows = new DataTable(method.Name);
            if (result != null)
            {
                foreach (IReflectedMappingResult item in result.ResultSet)
                {
                    DataRow dataRow = rows.NewRow();
                    foreach (IReflectedMappingResult member in item.Children)
                    {
                        if (!rows.Columns.Contains(member.Name))
                        {
                            rows.Columns.Add(member.Name);
                        }
                        dataRow[member.Name] = member.Value;
                    }
                    rows.Rows.Add(dataRow);
                }
            }
            return rows;
        }

        /// <summary>
        /// Writes the rows of the grid, each as one object of the mapped type; an empty cell is null.
        /// </summary>
        private int Write(string library, IDatabaseProjectSettings project)
        {
            IComplexTypeToQuery mapping = (IComplexTypeToQuery)method.MappingReference;
            int affected = 0;
            foreach (DataGridViewRow row in values.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                ValueNamePairCollection<IValueNamePair> objectValues = new ValueNamePairCollection<IValueNamePair>();
                foreach (DataGridViewColumn column in values.Columns)
                {
                    string text = Convert.ToString(row.Cells[column.Index].Value);
                    objectValues.AddValueNamePair(new ValueNamePair(column.Name, text.Length == 0 ? null : text));
                }
                UpdateSettings settings = new UpdateSettings();
                settings.ModelObjectSettings = new ObjectSetting();
                settings.ModelObjectSettings.ObjectRuntime = mapping.SourceComplexType.FieldRuntimeInfo;
                settings.ModelObjectSettings.AssemblyFile = ProjectManager.GetResolvedPath(mapping.SourceComplexType.FieldRuntimeInfo.AssemblyName).FullName;
                settings.ModelObjectSettings.ObjectValues = objectValues;
                settings.InvokableMethodAssemblyFile = library;
                settings.InvokableMethodClassName = ClassFullName(project);
                settings.InvokableMethodName = method.Name;
                affected += CrossDomain.ExecuteMapping(settings);
            }
            return affected;
        }

        private static ICrossDomainService CrossDomain
        {
            get { return ServiceManager.GetService<ICrossDomainService>("CrossDomainService"); }
        }

        /// <summary>
        /// The generated class holding the method: the project's class whose method runs this mapping,
        /// in the project's namespace.
        /// </summary>
        private string ClassFullName(IDatabaseProjectSettings project)
        {
            foreach (IClassSettings cls in project.ClassSettingsCollection.GetAllSettings())
            {
                foreach (IMethodSettings other in cls.Methods.GetAllSettings())
                {
                    if (other.MappingReference.IdField.Value == method.MappingReference.IdField.Value)
                    {
                        return project.NameSpace + "." + cls.Name;
                    }
                }
            }
            throw new InvalidOperationException("No class of the project holds the method " + method.Name + ".");
        }
    }
}
