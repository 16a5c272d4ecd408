/*
 * Each info event's message is appended to a read-only text box as its own line, so the text grows
 * until ClearControl empties it. The subscription is made at construction and ended in Dispose.
 * Messages from other threads are passed to the box's thread through BeginInvoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Output window: shows the message of each "Info" event, one line each.
    /// </summary>
    public class OutputWindowControl : BaseControl
    {
        private readonly TextBox output = new TextBox();
        private readonly SystemEvent infoEvent = new SystemEvent(EventSubjectNames.Info);

        public OutputWindowControl()
        {
            output.Multiline = true;
            output.ReadOnly = true;
            output.ScrollBars = ScrollBars.Both;
            output.WordWrap = false;
            output.BackColor = SystemColors.Window;
            output.Dock = DockStyle.Fill;
            Controls.Add(output);
            PublishSubscribeManager.GetService().Subscribe(infoEvent, new EnterpriseEventDelegate.ProcessEnterpriseEvent(Info));
        }

        private void Info(SystemEvent anEvent)
        {
            // A missing or non-string message becomes null, which AppendLine writes as an empty
            // line, since joining null with the newline yields just the newline.
            string message = anEvent.GetArgument(Arguments.Message) as string;
            if (InvokeRequired)
            {
                // BeginInvoke returns without waiting, so messages from several threads are
                // appended in the order they are queued.
                BeginInvoke(new Action<string>(AppendLine), message);
            }
            else
            {
                AppendLine(message);
            }
        }

        private void AppendLine(string message)
        {
            // AppendText adds after the existing text instead of replacing it, so earlier lines
            // stay in the box.
            output.AppendText(message + Environment.NewLine);
        }

        public override void ClearControl()
        {
            base.ClearControl();
            output.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PublishSubscribeManager.GetService().UnSubscribe(infoEvent);
            }
            base.Dispose(disposing);
        }
    }
}
