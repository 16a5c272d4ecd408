/*
 * Shows one grid row per parameter, in the order of the array given, with the name, type and an
 * empty value cell. Execute commits any cell being edited, then converts each row's text to the
 * type of the parameter at the same index and stores it under the parameter's name. The first
 * value that fails to convert is reported and the dialog stays open; Values is complete only once
 * DialogResult is OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common.Utilities;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace Studio.Forms
{
    /// <summary>
    /// Asks for the value of each parameter of a query before it runs. An empty value is NULL; the
    /// others are converted to the parameter's type.
    /// </summary>
    public class QueryParametersForm : Form
    {
        /// <summary>
        /// Row i of the grid holds parameters[i]; Ok_Click relies on that index match.
        /// </summary>
        private readonly IDatabaseParameterField[] parameters;
        private readonly DataGridView grid = new DataGridView();
        /// <summary>
        /// Keyed by FieldName, so if two parameters share a name, the later row's value replaces
        /// the earlier one.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public QueryParametersForm(IDatabaseParameterField[] parameters)
        {
            this.parameters = parameters;
            Text = "Query Parameters";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 220);

            grid.SetBounds(12, 12, 396, 160);
            // Users can neither add nor delete rows, so the number of rows stays equal to the
            // number of parameters.
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.Columns.Add("Name", "Parameter");
            grid.Columns.Add("Type", "Type");
            grid.Columns.Add("Value", "Value");
            grid.Columns[0].ReadOnly = true;
            grid.Columns[1].ReadOnly = true;
            grid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            foreach (IDatabaseParameterField parameter in parameters)
            {
                // The value cell starts empty, which Ok_Click turns into null.
                grid.Rows.Add(parameter.FieldName, parameter.FieldType.ToString(), string.Empty);
            }

            Button ok = new Button();
            ok.Text = "Execute";
            ok.SetBounds(252, 185, 75, 23);
            ok.Click += new EventHandler(Ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(333, 185, 75, 23);
            Controls.AddRange(new Control[] { grid, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The values entered, by parameter name.
        /// </summary>
        public IDictionary<string, object> Values
        {
            get { return values; }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited; otherwise its typed text would not yet be in
            // the cell's Value.
            grid.EndEdit();
            // Clears entries left from an earlier attempt that stopped at a bad value.
            values.Clear();
            for (int i = 0; i < parameters.Length; i++)
            {
                // A cell that was never edited holds null, and Convert.ToString gives an empty
                // string for it, so it becomes a null value.
                string text = Convert.ToString(grid.Rows[i].Cells[2].Value);
                Type type = EnumConversionUtils.ConvertBasicTypeToType(parameters[i].FieldType);
                try
                {
                    // Example: an Int32 parameter with "42" stores the int 42, while "4x2" makes
                    // the converter throw and the loop stop.
                    values[parameters[i].FieldName] = text.Length == 0 ? null : TypeDescriptor.GetConverter(type).ConvertFromString(text);
                }
                catch (Exception ex)
                {
                    // The converter usually wraps the parse failure, so the inner exception's
                    // message is shown when there is one. Returning leaves DialogResult unset and
                    // the form open.
                    MessageBox.Show(this, parameters[i].FieldName + ": " + (ex.InnerException ?? ex).Message, Text);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
