// Stand-in for the commercial update service client Kjs.AppLife.Update.Controller (not served by any
// registry; its vendor's update service cannot be reached here): the check finds no update, without
// any network call, and says so.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Kjs.AppLife.Update.Controller
{
    /// <summary>
    /// Checks for a newer version of the application than Version and installs it. Here no update
    /// service is reachable, so no update is ever available.
    /// </summary>
    public class UpdateController : Component
    {
        public UpdateController(IContainer container)
        {
            container.Add(this);
        }

        public Guid ApplicationId { get; set; }

        public bool BypassProxyOnLocal { get; set; }

        public string PublicKeyToken { get; set; }

        public string UpdateLocation { get; set; }

        /// <summary>
        /// The version of the application that is installed.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Raised on the thread that started the check (the UI thread of a form) when it is done.
        /// </summary>
        public event CheckForUpdateCompletedEventHandler CheckForUpdateCompleted;

        /// <summary>
        /// Starts a check; CheckForUpdateCompleted reports, once the caller's message loop runs, that
        /// no update is available.
        /// </summary>
        public void CheckForUpdateAsync()
        {
            AsyncOperation operation = AsyncOperationManager.CreateOperation(null);
            operation.PostOperationCompleted(delegate(object state)
            {
                if (CheckForUpdateCompleted != null)
                {
                    CheckForUpdateCompleted(this, (CheckForUpdateCompletedEventArgs)state);
                }
            }, new CheckForUpdateCompletedEventArgs(false, null, false, null));
        }

        /// <summary>
        /// Checks for an update with the user: tells the user that none is available.
        /// </summary>
        public void UpdateInteractive(IWin32Window owner)
        {
            MessageBox.Show(owner, String.Format("No update is available for version {0}.", Version),
                "Check for Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    public delegate void CheckForUpdateCompletedEventHandler(object sender, CheckForUpdateCompletedEventArgs e);

    /// <summary>
    /// The outcome of a check: Result tells whether an update is available.
    /// </summary>
    public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CheckForUpdateCompletedEventArgs(bool result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            Result = result;
        }

        public bool Result { get; private set; }
    }
}
