using System;
using System.Data;
using System.Windows.Forms;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Query Results window: the rows the last query returned. "ClearQueryResults" empties it.
    /// </summary>
    public class QueryResultsGridControl : BaseControl
    {
        private readonly DataGridView grid = new DataGridView();
        private readonly SystemEvent clearEvent = new SystemEvent(EventSubjectNames.ClearQueryResults);

        public QueryResultsGridControl()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            Controls.Add(grid);
            PublishSubscribeManager.GetService().Subscribe(clearEvent, new EnterpriseEventDelegate.ProcessEnterpriseEvent(ClearQueryResults));
        }

        /// <summary>
        /// Shows the rows of the result in place of the previous one.
        /// </summary>
        public void ShowResult(DataTable result)
        {
            grid.DataSource = result;
            View = result;
        }

        private void ClearQueryResults(SystemEvent anEvent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ClearControl));
            }
            else
            {
                ClearControl();
            }
        }

        public override void ClearControl()
        {
            base.ClearControl();
            grid.DataSource = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PublishSubscribeManager.GetService().UnSubscribe(clearEvent);
            }
            base.Dispose(disposing);
        }
    }
}
