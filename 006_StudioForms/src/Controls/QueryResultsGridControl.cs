using System.Data;
using System.Windows.Forms;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Query Results window: the rows a query returned.
    /// </summary>
    public class QueryResultsGridControl : BaseControl
    {
        private readonly DataGridView grid = new DataGridView();

        public QueryResultsGridControl()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            Controls.Add(grid);
        }

        /// <summary>
        /// Shows the rows of the result in place of the previous one.
        /// </summary>
        public void ShowResult(DataTable result)
        {
            grid.DataSource = result;
            View = result;
        }
    }
}
