/*
 * Checks what the main window does when it is shown, and that Info and Error events published on
 * the shared event service reach its output window and error list. Each test shows a new MainForm
 * through ShowMainForm and disposes it at the end of its using block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using Studio.Controls;
using Studio.Forms;
using Xunit;

namespace Studio.Tests.Studio
{
    /// <summary>
    /// The main window as Program.Main starts it: shown, so that its Load runs (under Xvfb here).
    /// </summary>
    public class MainFormTests
    {
        [Fact]
        public void LoadOpensTheStartPageAndPublishesApplicationStarted()
        {
            List<SystemEvent> started = new List<SystemEvent>();
            SystemEvent subscription = new SystemEvent("ApplicationStarted");
            // The subscription is made before the form is created, so an event published while it
            // loads is caught.
            PublishSubscribeManager.GetService().Subscribe(subscription, started.Add);
            try
            {
                using (MainForm form = ShowMainForm())
                {
                    // Showing the form must publish ApplicationStarted exactly once and open the
                    // start page document.
                    Assert.Single(started);
                    Assert.NotNull(form.DockManager.DocumentWindows["StartPage"]);
                }
            }
            finally
            {
                // Unsubscribing in finally keeps the collecting handler from outliving the test,
                // even when an assertion fails.
                PublishSubscribeManager.GetService().UnSubscribe(subscription);
            }
        }

        [Fact]
        public void InfoEventReachesTheOutputWindow()
        {
            using (MainForm form = ShowMainForm())
            {
                SystemEvent info = new SystemEvent("Info");
                info.AddArgument("Message", "Connecting to Database...");
                PublishSubscribeManager.GetService().Publish(info);

                OutputWindowControl output = (OutputWindowControl)form.OutputToolWindow.Controls[0];
                // Contains rather than Equal, because the output box may hold other text before
                // the message.
                Assert.Contains("Connecting to Database...", output.Controls.OfType<TextBox>().Single().Text);
            }
        }

        [Fact]
        public void ErrorEventReachesTheErrorList()
        {
            using (MainForm form = ShowMainForm())
            {
                SystemEvent error = new SystemEvent("Error");
                ErrorMessage message = new ErrorMessage("CS0103", "The name 'x' does not exist", 12, 5, "Orders.cs");
                // With IsWarning set, the first column of the row must read "Warning".
                message.IsWarning = true;
                error.AddArgument("ErrorMessage", message);
                PublishSubscribeManager.GetService().Publish(error);

                ListViewItem row = form.ErroListControl.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single();
                // Columns are severity, code, text, file and line; the message's second number (5)
                // is not among them.
                Assert.Equal(new[] { "Warning", "CS0103", "The name 'x' does not exist", "Orders.cs", "12" },
                    row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            }
        }

        private static MainForm ShowMainForm()
        {
            // Shown rather than only constructed, so that its Load runs.
            MainForm form = new MainForm();
            form.Show();
            return form;
        }
    }
}
