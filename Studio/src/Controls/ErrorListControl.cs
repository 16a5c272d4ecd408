/*
 * Each error event published after construction adds one row to the list, and rows build up until
 * ClearControl empties it. The handler takes the ErrorMessage argument and drops events that lack
 * one. The row is added on the list's own thread, through BeginInvoke when the event arrives from
 * another thread. Dispose ends the subscription.
 */
using System;
using System.Windows.Forms;
using Common;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Error List: one row for the ErrorMessage of each "Error" event, with its number, text,
    /// file and line; a warning is marked as such.
    /// </summary>
    public class ErrorListControl : BaseControl
    {
        private readonly ListView list = new ListView();
        private readonly SystemEvent errorEvent = new SystemEvent(EventSubjectNames.Error);

        public ErrorListControl()
        {
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            list.Dock = DockStyle.Fill;
            // The first column has no header and holds the word "Error" or "Warning"; the column
            // order must match the order of the array built in AddError.
            list.Columns.Add("", 70);
            list.Columns.Add("Number", 70);
            list.Columns.Add("Description", 400);
            list.Columns.Add("File", 200);
            list.Columns.Add("Line", 50);
            Controls.Add(list);
            PublishSubscribeManager.GetService().Subscribe(errorEvent, new EnterpriseEventDelegate.ProcessEnterpriseEvent(Error));
        }

        private void Error(SystemEvent anEvent)
        {
            // A missing argument, or one that is not an ErrorMessage, becomes null here, and the
            // event is then ignored.
            ErrorMessage error = anEvent.GetArgument(Arguments.ErrorMessage) as ErrorMessage;
            if (error == null)
            {
                return;
            }
            if (InvokeRequired)
            {
                // BeginInvoke returns without waiting; the error object travels as the argument.
                BeginInvoke(new Action<ErrorMessage>(AddError), error);
            }
            else
            {
                AddError(error);
            }
        }

        private void AddError(ErrorMessage error)
        {
            list.Items.Add(new ListViewItem(new string[] {
                error.IsWarning ? "Warning" : "Error", error.ErrorNumber, error.Message, error.FileName, error.Line.ToString() }));
        }

        public override void ClearControl()
        {
            base.ClearControl();
            list.Items.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PublishSubscribeManager.GetService().UnSubscribe(errorEvent);
            }
            base.Dispose(disposing);
        }
    }
}
