/*
 * Hosts the studio's main docking window. InitializeComponent lays out the dock manager, tool
 * windows, menu, tool strip and status bar. The constructor then wires the menu events, the update
 * controller's completion handler, a publish/subscribe subscription and a handler that clears the
 * contents of closed tabbed windows. On Load the form shows a splash screen, starts an
 * asynchronous update check whose version is seeded from a per-user registry value, opens the
 * start page and publishes "ApplicationStarted". The update result shows or hides an "updates"
 * link in the status bar, and clicking that link or the menu item runs an interactive update.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using Kjs.AppLife.Update.Controller;

using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.SystemEvents.Interfaces;

using log4net;
using System.Reflection;


using SystemResources;

using Studio.Controls;
using ActiproSoftware.UIStudio.Dock;
using Studio.Controls.Base;
using System.Threading;
using Microsoft.Win32;





#endregion

namespace Studio.Forms

{
    public class MainForm : System.Windows.Forms.Form
    {
        #region System Event Declarations
        /// <summary>
        /// Created in AttachSubscriptions; DetachSubscriptions passes this same instance to
        /// UnSubscribe.
        /// </summary>
        private SystemEvent queryResultsFocus;
        #endregion

        /// <summary>
        /// One logger per declaring type, which resolves to MainForm here; the update-check handler
        /// writes to it.
        /// </summary>
        [NonSerialized()]
        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        System.ComponentModel.IContainer components;

        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ActiproSoftware.UIStudio.Bar.StatusBar statusBar1;
        private Studio.Controls.ToolStrips.ApplicationToolStrip toolStrip1;
        private Studio.Controls.ToolStrips.ApplicationMenuStrip menuStrip1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowSolutionExplorer;
        private Studio.Controls.SolutionExplorerControl solutionExprorerControl1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowNavigation;
        private ActiproSoftware.UIStudio.NavigationBar.NavigationBarPanel navigationBarPanel1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowProperties;
        private Studio.Controls.PropertyViewControl propertyViewControl1;
        private ActiproSoftware.UIStudio.Dock.DockContainerContainer dockContainerContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer3;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer4;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowQueryResults;
        private QueryResultsGridControl queryResultsGridControl1;
        private UpdateController updateController1;
        private ActiproSoftware.WinUICore.UIRendererManager uiRendererManager1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowOutput;
        private OutputWindowControl outputWindowControl1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowErrors;
        private Studio.Controls.ErrorListControl errorListControl1;
		private ActiproSoftware.UIStudio.Dock.ToolWindow typesToolWindow;
		private TypesControl typesControl1;
        private Studio.Controls.DatabaseExplorerControl databaseExplorerControl1;

        #region Public Properties
        /// <summary>
        /// The license members from here through UseMachineProtectedStorage each return a constant
        /// and hold no state, so editing one changes every read of it.
        /// </summary>
        public string LicenseParameters
        {
            get
            {
                return "<AaRcg.iinecsLno.nSM><Cemuoa>gRSA<egVOlIe2<J ZagcZ.Yibetsunl.4ttto=5AVdtdE>KuQunaMNTNM/KNpMjtGzFB3mk9uUrzOUQxNC0gQDcpH4/rZUtUdL4iMy35CVFTRMIiV1Z713XTmC0414KYn81DoZTdYH3CmOFZg19i7UwBoKm6SPThIjaRstae8rTs5TJP2temuxa3g7SC>ZMG/K>Iu3ayynKmSN/X>huSusoY/==/E>8DM ratcQ.aikeks5n0.8tatZ=pAadJdM>JFFTmeJMw70wJJGsDvSeFzjQeVt2puGuDIL5Xsxp2FK6Jg17lF7uNESzgv0l464Wuuao8Nkyr+FfUNAd3wODWQ1=+/4PZ<AQLMBnWo1LSc3nyiVguSaaYeG\"CdIef\"uTfvB7Dx>7dAdzAf=Ut/ts.FnuslemiD.lc1aH 6ucutoa<otOeUoSxf/aBQQt>dd+dWAb=btEt3.Cn+sYeZim.=c<aD >nEnppnEn> uaacy.KiSe<sLnX.>totm=CA<dedl>VQeBA/Rx<oQe<t=<LnKe8ssQEM8noonLWcfnui0gxSjaveO\"sd6e2\"6tcplgr5ac+z51QrbVU0HnPNpB3Hy/3ChEuJTE7+cK60Gr1j\"me/dU\"fe6alS6gii6nrcpLgoZnpMdQW>X/6=aw=G<0IlvIrqeS>SMpdzlas/MOneoiL1ccnjifg2SnaFeI\"idVe0\"2z0eycw2llb8zSEesVLwur7CTpXcTylH9M>xdhdbAA=FtBtW.GnjsMebim.ocWau H<vs4lgdpMj<kMXyHGsKuFqUg1OTSGjwaB6/Tn6+kuwhKIGhHWODvCAGMMyFM>nSo.Lncsneiig.RcAa</o>mrnt<nSiK/y=aNui>fDHMcneosLHconwixgFSdaweX\"IdWeg\"Cj+seg0kRdbh/ziuxVIwqzupKaA6txCyWHd6U3TQTea+BP1neSmSy0CVERANrPyBk3LWXcm4oRN10aufJfCPnZlEXuT9Cj6U0MHbVNfXfg7YKqjIDVb0EJFnLRZB+qm9jcDeII>zrotqnaie<mLQXz<aeDl+VDefAzRj<Is9lcdkM<<D8<iPPM0nzoiLzclnwirgVSHaYep\"IdHe9\"D0M1fyUFH3fVl6rIAmG0knOiAlSszXv7nO0wt+RWcgkKRm4wNI64zucIhJx5ZBYowPlYknKOwv3NiTqy53u+thT=P<ZDy>cD9 Wagcl.TiKeqscnF.atbtH=gA3dVdC>YmKJhFpZ4M\"YeIdU\"ZeFaDSegsiznBcHLio6n3MxsTl6dJMs>KnvnypAE6<sA0AV\"6eAdS\"AesaQSLg1iyn/cQL=o/nQM<txeooext<MenloVLecAnRi>gMS<anem\"od/e>\"uAaAy<KESp/n>n/>=IQvyrpen kaocz.6imeWs3nx.Bt1tZ=BAbdEdW>1ucLso1iOGV1u4x4hsnSsc2G7QIG1tvhYJEtiyJLxim5GEJI>qdTd8AP=WtKtp.ZnNsWe3i5.Fcpad x<IPU<w==//5nlefsrQi<qo6uwuE Mayc+.piSeKshnv.Xtzt3=lAmdBdm>FcHH3ViwNa7jcecnjHy46AfqQz7a6Z5/Lx9/\"De4dv\"PeJaOSng2i2nXc0Ljo2nCMrP4>GuWuso//k=MNmNypNW3nyW3hb9RatOnVOcJ8rb1Gul1+cQdi56gYkD5Q"; 
            }
        }
        public string LicenseKey
        {
            get
            {
                return "PAAvAGUAIgAgAEkAZQBOAD0AVwA3AHoAKwBFAGIAaQA4AD0ATgBJAE4AIgBNAD0AUgBuAGQAeQBLAD4AeQAgAEsAPQB5AGwAIgBMAFkAWQBSAFoAbABzADYAIgBPAFYASAAgAEIAPQB5AHcAMwBiAA=="; 
            }
        }
        public string LicenseFileName
        {
            get
            {
                return @"MappingStudio.lic";
            }
        }
        public bool BypassExpirationCheck
        {
            get
            {
                return true; 
            }
        }
        public bool UseMachineKeyStore
        {
            get
            {
                return false;
            }
        }
        public bool EmbeddedOnly
        {
            get
            {
                return false;
            }
        }
        public bool BypassSignatureForEmbedded
        {
            get
            {
                return false;
            }
        }
        public int ServiceIndex
        {
            get
            {
                return 1;
            }
        }
        public int ProtectedStorage
        {
            get
            {
                return 2;
            }
        }
        public Assembly EmbeddedLicenseAssembly
        {
            get
            {
                return null;
            }
        }

        public bool UseMachineProtectedStorage
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up the status bar panel keyed "Info", the first panel added in
        /// InitializeComponent; yields null if that panel is missing or is not a label panel.
        /// </summary>
        public ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel PanelInfo
        {
            get
            {
                return statusBar1.Panels["Info"] as ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel;
            }
        }
        /// <summary>
        /// Setters on these properties only replace the field, so a window assigned here is not
        /// added to the dock layout by this form.
        /// </summary>
        public ToolWindow ToolWindowErrors
        {
            get
            {
                return this.toolWindowErrors;
            }
            set
            {
                this.toolWindowErrors = value;
            }
        }
        public ErrorListControl ErroListControl
        {
            get
            {
                return this.errorListControl1;
            }
            set
            {
                this.errorListControl1 = value;
            }
        }
        /// <summary>
        /// Returns the same window as ToolWindowOuptut; the cast is an as-cast on a field already
        /// typed ToolWindow.
        /// </summary>
        public ToolWindow OutputToolWindow
        {
            get
            {
                return this.toolWindowOutput as ToolWindow;
            }
            set
            {
                this.toolWindowOutput = value;
            }
        }
        
        public DockManager DockManager
        {
            get
            {
                return this.dockManager;
            }
            set
            {
                this.dockManager = value;
            }
        }
        public Studio.Controls.SolutionExplorerControl SolutionExplorerControl
        {
            get
            {
                return this.solutionExprorerControl1;
            }
            set
            {
                this.solutionExprorerControl1 = value;
            }
        }
        public Studio.Controls.DatabaseExplorerControl DatabaseExplorerControl
        {
            get
            {
                return this.databaseExplorerControl1;
            }
            set
            {
                this.databaseExplorerControl1 = value;
            }
        }
        /// <summary>
        /// Exposes the window titled "Project Explorer", which holds the solution explorer control.
        /// </summary>
        public ActiproSoftware.UIStudio.Dock.ToolWindow ToolWindowMappingExplorer
        {
            get
            {
                return toolWindowSolutionExplorer;
            }
        }
        public ActiproSoftware.UIStudio.Dock.ToolWindow ToolWindowOuptut
        {
            get
            {
                return toolWindowOutput as ToolWindow;
            }
        }
		public ActiproSoftware.UIStudio.Dock.ToolWindow ToolWindowNavigation
		{
            get
            {
                return toolWindowNavigation; 
            }
		}
		public ActiproSoftware.UIStudio.Dock.ToolWindow ToolWindowQueryResults
		{
			get
			{
                return toolWindowQueryResults;
			}
            set
            {
                this.toolWindowQueryResults = value;
            }
		}
        public ActiproSoftware.UIStudio.Dock.ToolWindow ToolWindowProperties
        {
            get
            {
                return toolWindowProperties;
            }
            set
            {
                toolWindowProperties = value;
            }
        }	
		public ActiproSoftware.UIStudio.Dock.ToolWindow ToolWindowTypesExplorer
		{
			get
			{
                return typesToolWindow;
			}
            set
            {
                this.typesToolWindow = value;
            }
		}
        #endregion // Public Properties

        /// <summary>
        /// InitializeComponent must run first, because InitializeControls and the event hookups
        /// below use updateController1, menuStrip1 and dockManager, which it creates.
        /// </summary>
        public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            InitializeControls();
			
            this.menuStrip1.AboutClicked += new EventHandler(this.aboutToolStripMenuItem_Click);
            this.menuStrip1.CheckForUpdatesClicked += new EventHandler(this.toolStripMenuItemCheckForUpdates_Click);
            AttachSubscriptions();
            
            //Set the icon for the form
            this.Icon = SystemResources.GlobalControlResources.alleto_form_logo;
		    // Every tabbed window closed through the dock manager passes through
		    // DockManager_WindowClosed.
		    this.DockManager.WindowClosed += new TabbedMdiWindowEventHandler(DockManager_WindowClosed);
		}

	    /// <summary>
	    /// Walks only the direct children of the closed window and calls ClearControl on each
	    /// BaseControl among them; controls nested deeper are not visited.
	    /// </summary>
	    private void DockManager_WindowClosed(object sender, TabbedMdiWindowEventArgs e)
	    {
	        Control.ControlCollection ctrl = e.TabbedMdiWindow.Controls;
	        foreach(Control c in ctrl)
	        {
                if (c is BaseControl)
                {
                    BaseControl b = c as BaseControl;
                    b.ClearControl();
                }
	        }
	    }

	    /// <summary>
	    /// The finalizer removes the "ActivateQueryResults" subscription when the garbage collector
	    /// reclaims the form; Dispose does not do this.
	    /// </summary>
	    ~MainForm ()
		{
			DetachSubscriptions();
		}

        #region Attach / Detach / Subscription Methods
        /// <summary>
        /// Any publisher of a SystemEvent named "ActivateQueryResults" causes the Query Results
        /// tool window to be activated.
        /// </summary>
        private void AttachSubscriptions()
        {
            queryResultsFocus = new SystemEvent("ActivateQueryResults");
            PublishSubscribeManager.GetService().Subscribe(queryResultsFocus, new EnterpriseEventDelegate.ProcessEnterpriseEvent(
                this.ActivateQueryResults));
        }
        private void DetachSubscriptions()
        {
            PublishSubscribeManager.GetService().UnSubscribe(queryResultsFocus);
        }
 
        /// <summary>
        /// Reached through the publish/subscribe service; it activates the window held by
        /// ToolWindowQueryResults at the moment the event arrives.
        /// </summary>
        private void ActivateQueryResults(SystemEvent se)
        {
            ((ToolWindow)this.ToolWindowQueryResults).Activate();
        }
        #endregion


        /// <summary>
        /// toolWindowContainer2 holds both the Database Explorer (toolWindowNavigation) and Types
        /// Explorer windows, so this switches that container's selected tab to the Database
        /// Explorer.
        /// </summary>
        internal void ActivateDatabaseExplorer()
        {
            this.toolWindowContainer2.SelectedToolWindow = this.ToolWindowNavigation;
        }

        /// <summary>
        /// Called once from the constructor; calling it again would attach a second handler and log
        /// each update result twice.
        /// </summary>
        internal void InitializeControls()
        {
            this.updateController1.CheckForUpdateCompleted += new CheckForUpdateCompletedEventHandler(updateController1_CheckForUpdateCompleted);
        }

        /// <summary>
        /// The wait cursor and the splash screen are undone in the finally block, so they are reset
        /// even when loading fails.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            log4net.Config.BasicConfigurator.Configure();

            ((ToolWindow)this.ToolWindowOuptut).Activate();

            // The splash screen is created outside the try block so that finally can always close
            // it.
            SplashForm sp = new SplashForm();
            
            try
            {
                sp.Show();
                // minTime is taken just before a short step, so the pause below lasts almost the
                // full 2000 ms. For example, if span is 30 ms, the thread sleeps 1970 ms; if span
                // reaches 2000 ms or more, it does not sleep.
                DateTime minTime = System.DateTime.Now;
                this.dockManager.TabbedMdiTabImagesVisible = false;
                
                TimeSpan span = System.DateTime.Now - minTime;
                if((2000d - span.TotalMilliseconds) > 0d)
                    System.Threading.Thread.Sleep(2000 - (int)span.TotalMilliseconds);

                // Starts the update check only after the splash delay; the result arrives later in
                // updateController1_CheckForUpdateCompleted.
                this.CheckForUpdates();
                FormCommandsHandler formCommands = new FormCommandsHandler(this);
                formCommands.LaunchStartPage(new SystemEvent("LaunchStartPage"));

                // "ApplicationStarted" is published last, after the start page is launched, so
                // subscribers see a form that has finished loading.
                ISystemPublishSubscribe pSubscriber = PublishSubscribeManager.GetService();
                SystemEvent appLoaded = new SystemEvent("ApplicationStarted");
                pSubscriber.Publish(appLoaded);
            }

            catch (LicenseException lex)
            {
                // A LicenseException from any step in the try block is reported as a license
                // error; every other exception falls to the general handler. Both call
                // Application.Exit, and finally still runs afterwards.
                MessageBox.Show("Could not Load License for the following reason: " + lex.Message, "License Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Aplication Initialization Error: " + ex.Message, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
            }
            finally
            {
                this.Cursor = Cursors.Default;
                sp.Close();
            }
        }

        /// <summary>
        /// The per-user registry key is opened writable and created if absent, so the writes below
        /// always have a key to use.
        /// </summary>
        private void CheckForUpdates()
        {
            
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"IxvaTro\OMSDBE", true);
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey(@"IxvaTro\OMSDBE");
            }
            // A non-empty "lastversion" value overrides the Version loaded from resources. A value
            // that new Version cannot parse throws here, and MainForm_Load reports that as an
            // initialization error.
            string s = rk.GetValue("lastversion") as string;
            if (!String.IsNullOrEmpty(s))
            {
                this.updateController1.Version = new Version(s);
            }
            else
            {
                // On first run nothing is stored yet, so the controller's built-in version is
                // recorded; later runs read that value back.
                rk.SetValue("lastversion", this.updateController1.Version.ToString());
            }
            // Asynchronous, so Load continues without waiting; completion is handled by the event
            // attached in InitializeControls.
            this.updateController1.CheckForUpdateAsync();
        }

        /// <summary>
        /// Logs the outcome and sets the visibility of the "updates" status panel, which
        /// InitializeComponent starts hidden.
        /// </summary>
        private void updateController1_CheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                logger.Error("Updater error: " + e.Error.Message);
                // On error the method returns early, so the "updates" panel keeps whatever
                // visibility it already had.
                return;
            }
            if (e.Result)
            {
                logger.Info("Updater successful: Update Required");
            }
            else
            {
                logger.Info("Updater successful: Update Not Required");
            }
            if (e.Result)
            {
                this.statusBar1.Panels["updates"].Visible = true;
            }
            else
            {
                this.statusBar1.Panels["updates"].Visible = false;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox a = new AboutBox();
            a.ShowDialog();
        }

        private void toolStripMenuItemCheckForUpdates_Click(object sender, EventArgs e)
        {
            this.updateController1.UpdateInteractive(this);
        }

        /// <summary>
        /// Only the panel keyed "updates" reacts to clicks, running the same interactive update as
        /// the Check for Updates menu item.
        /// </summary>
        private void statusBar1_StatusBarPanelClick(object sender, ActiproSoftware.UIStudio.Bar.StatusBarPanelMouseEventArgs e)
        {
            if (e.Panel.Key == "updates")
            {
                this.updateController1.UpdateInteractive(this);
            }
        }

        /// <summary>
        /// Publishes "MainForm.Close.Clicked" for subscribers elsewhere; the close itself is never
        /// cancelled here.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            PublishSubscribeManager.GetService().Publish(new SystemEvent("MainForm.Close.Clicked"));
        }


		/// <summary>
		/// Disposing components also disposes the dock manager, the menu and tool strips and the
		/// update controller, because each was constructed with this.components.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the layout. A left container holds Database Explorer and Types Explorer; a right
		/// vertical container stacks Project Explorer above Properties; a bottom container holds
		/// Query Results, Output and Error List. The status bar gets three panels: "Info", a spring
		/// spacer, and a hidden "updates" link. Layout is suspended on each container and resumed
		/// at the end. This method also attaches the Load, FormClosing and status-bar click
		/// handlers.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel statusBarLabelPanel1 = new ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel();
            ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel statusBarLabelPanel2 = new ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel();
            ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel statusBarLabelPanel3 = new ActiproSoftware.UIStudio.Bar.StatusBarLabelPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.statusBar1 = new ActiproSoftware.UIStudio.Bar.StatusBar();
            this.menuStrip1 = new Studio.Controls.ToolStrips.ApplicationMenuStrip(this.components);
            this.toolStrip1 = new Studio.Controls.ToolStrips.ApplicationToolStrip(this.components);
            this.toolWindowSolutionExplorer = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.solutionExprorerControl1 = new Studio.Controls.SolutionExplorerControl("ProjectExplorer");
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowNavigation = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.navigationBarPanel1 = new ActiproSoftware.UIStudio.NavigationBar.NavigationBarPanel();
            this.databaseExplorerControl1 = new Studio.Controls.DatabaseExplorerControl();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.typesToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.typesControl1 = new Studio.Controls.TypesControl();
            this.toolWindowProperties = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.propertyViewControl1 = new Studio.Controls.PropertyViewControl();
            this.toolWindowContainer3 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.dockContainerContainer1 = new ActiproSoftware.UIStudio.Dock.DockContainerContainer();
            this.toolWindowContainer4 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowQueryResults = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.queryResultsGridControl1 = new Studio.Controls.QueryResultsGridControl();
            this.toolWindowOutput = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.outputWindowControl1 = new Studio.Controls.OutputWindowControl();
            this.toolWindowErrors = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.errorListControl1 = new Studio.Controls.ErrorListControl();
            this.updateController1 = new Kjs.AppLife.Update.Controller.UpdateController(this.components);
            this.uiRendererManager1 = new ActiproSoftware.WinUICore.UIRendererManager();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.toolWindowSolutionExplorer.SuspendLayout();
            this.toolWindowContainer1.SuspendLayout();
            this.toolWindowNavigation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationBarPanel1)).BeginInit();
            this.navigationBarPanel1.SuspendLayout();
            this.typesToolWindow.SuspendLayout();
            this.toolWindowProperties.SuspendLayout();
            this.toolWindowContainer3.SuspendLayout();
            this.dockContainerContainer1.SuspendLayout();
            this.toolWindowQueryResults.SuspendLayout();
            this.toolWindowOutput.SuspendLayout();
            this.toolWindowErrors.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockManager
            // 
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((byte)(181)), ((byte)(189)), ((byte)(210)));
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((byte)(181)), ((byte)(189)), ((byte)(210))), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((byte)(181)), ((byte)(189)), ((byte)(210)));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((byte)(144)), ((byte)(156)), ((byte)(187)));
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((byte)(144)), ((byte)(156)), ((byte)(187))), 0.5F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((byte)(144)), ((byte)(156)), ((byte)(187)));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
            this.dockManager.DockRenderer = visualStudio2005DockRenderer1;
            this.dockManager.DocumentMdiStyle = ActiproSoftware.UIStudio.Dock.DocumentMdiStyle.TabbedMdi;
            this.dockManager.HostContainerControl = this;
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((byte)(193)), ((byte)(224)), ((byte)(255)));
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((byte)(193)), ((byte)(224)), ((byte)(255))), 0.5F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((byte)(193)), ((byte)(224)), ((byte)(255)));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((byte)(163)), ((byte)(209)), ((byte)(255)));
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((byte)(163)), ((byte)(209)), ((byte)(255))), 0.5F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((byte)(163)), ((byte)(209)), ((byte)(255)));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            this.dockManager.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(((byte)(193)), ((byte)(224)), ((byte)(255)));
            multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((byte)(193)), ((byte)(224)), ((byte)(255))), 0.5F)};
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(((byte)(193)), ((byte)(224)), ((byte)(255)));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
            multiColorLinearGradient6.Angle = 90F;
            multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(((byte)(163)), ((byte)(209)), ((byte)(255)));
            multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((byte)(163)), ((byte)(209)), ((byte)(255))), 0.5F)};
            multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(((byte)(163)), ((byte)(209)), ((byte)(255)));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
            this.dockManager.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 481);
            this.statusBar1.Name = "statusBar1";
            statusBarLabelPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            statusBarLabelPanel1.Key = "Info";
            statusBarLabelPanel1.Width = 10;
            statusBarLabelPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            statusBarLabelPanel2.Width = 730;
            statusBarLabelPanel3.Image = ((System.Drawing.Image)(resources.GetObject("statusBarLabelPanel3.Image")));
            statusBarLabelPanel3.IsLink = true;
            statusBarLabelPanel3.Key = "updates";
            statusBarLabelPanel3.Text = "New Updates Available";
            statusBarLabelPanel3.Visible = false;
            statusBarLabelPanel3.Width = 150;
            this.statusBar1.Panels.AddRange(new ActiproSoftware.UIStudio.Bar.StatusBarPanel[] {
            statusBarLabelPanel1,
            statusBarLabelPanel2,
            statusBarLabelPanel3});
            this.statusBar1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusBar1.Size = new System.Drawing.Size(759, 24);
            this.statusBar1.TabIndex = 1;
            this.statusBar1.TabStop = false;
            this.statusBar1.Text = "statusBar1";
            this.statusBar1.StatusBarPanelClick += new ActiproSoftware.UIStudio.Bar.StatusBarPanelMouseEventHandler(this.statusBar1_StatusBarPanelClick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.IsModified = false;
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(759, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "Application MenuStrip";
            this.menuStrip1.View = null;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(759, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolWindowSolutionExplorer
            // 
            this.toolWindowSolutionExplorer.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolWindowSolutionExplorer.Controls.Add(this.solutionExprorerControl1);
            this.toolWindowSolutionExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowSolutionExplorer.DockedSize = new System.Drawing.Size(203, 281);
            this.toolWindowSolutionExplorer.DockManager = this.dockManager;
            this.toolWindowSolutionExplorer.Location = new System.Drawing.Point(0, 20);
            this.toolWindowSolutionExplorer.Name = "toolWindowSolutionExplorer";
            this.toolWindowSolutionExplorer.Size = new System.Drawing.Size(203, 259);
            this.toolWindowSolutionExplorer.TabIndex = 0;
            this.toolWindowSolutionExplorer.Text = "Project Explorer";
            // 
            // solutionExprorerControl1
            // 
            this.solutionExprorerControl1.AllowDrop = true;
            this.solutionExprorerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.solutionExprorerControl1.IsModified = false;
            this.solutionExprorerControl1.Location = new System.Drawing.Point(0, 0);
            this.solutionExprorerControl1.Name = "solutionExprorerControl1";
            this.solutionExprorerControl1.Size = new System.Drawing.Size(203, 259);
            this.solutionExprorerControl1.TabIndex = 0;
            this.solutionExprorerControl1.View = null;
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.toolWindowSolutionExplorer);
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.toolWindowContainer1.Location = new System.Drawing.Point(4, 0);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new System.Drawing.Size(203, 279);
            this.toolWindowContainer1.TabIndex = 14;
            // 
            // toolWindowNavigation
            // 
            this.toolWindowNavigation.Controls.Add(this.navigationBarPanel1);
            this.toolWindowNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowNavigation.DockedSize = new System.Drawing.Size(178, 200);
            this.toolWindowNavigation.DockManager = this.dockManager;
            this.toolWindowNavigation.Location = new System.Drawing.Point(0, 0);
            this.toolWindowNavigation.Name = "toolWindowNavigation";
            this.toolWindowNavigation.Size = new System.Drawing.Size(178, 388);
            this.toolWindowNavigation.TabIndex = 0;
            this.toolWindowNavigation.Text = "Database Explorer";
            // 
            // navigationBarPanel1
            // 
            this.navigationBarPanel1.Controls.Add(this.databaseExplorerControl1);
            this.navigationBarPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationBarPanel1.Location = new System.Drawing.Point(0, 0);
            this.navigationBarPanel1.Name = "navigationBarPanel1";
            this.navigationBarPanel1.Size = new System.Drawing.Size(178, 388);
            this.navigationBarPanel1.TabIndex = 0;
            this.navigationBarPanel1.Text = "navigationBarPanel1";
            // 
            // databaseExplorerControl1
            // 
            this.databaseExplorerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.databaseExplorerControl1.IsModified = false;
            this.databaseExplorerControl1.Location = new System.Drawing.Point(1, 1);
            this.databaseExplorerControl1.Name = "databaseExplorerControl1";
            this.databaseExplorerControl1.Size = new System.Drawing.Size(176, 386);
            this.databaseExplorerControl1.TabIndex = 1;
            this.databaseExplorerControl1.View = null;
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolWindowContainer2.DockManager = this.dockManager;
            this.toolWindowContainer2.Location = new System.Drawing.Point(0, 49);
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            this.toolWindowContainer2.Size = new System.Drawing.Size(182, 432);
            this.toolWindowContainer2.TabIndex = 15;
            this.toolWindowContainer2.Controls.Add(this.toolWindowNavigation);
            this.toolWindowContainer2.Controls.Add(this.typesToolWindow);
            // 
            // typesToolWindow
            // 
            this.typesToolWindow.Controls.Add(this.typesControl1);
            this.typesToolWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.typesToolWindow.DockedSize = new System.Drawing.Size(178, 200);
            this.typesToolWindow.DockManager = this.dockManager;
            this.typesToolWindow.Location = new System.Drawing.Point(0, 0);
            this.typesToolWindow.Name = "typesToolWindow";
            this.typesToolWindow.Size = new System.Drawing.Size(178, 388);
            this.typesToolWindow.TabIndex = 0;
            this.typesToolWindow.Text = "Types Explorer";
            // 
            // typesControl1
            // 
            this.typesControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.typesControl1.EventClickNotification = "TypesTreeItemClickedSubject";
            this.typesControl1.Location = new System.Drawing.Point(0, 0);
            this.typesControl1.Name = "typesControl1";
            this.typesControl1.Size = new System.Drawing.Size(178, 388);
            this.typesControl1.TabIndex = 0;
            // 
            // toolWindowProperties
            // 
            this.toolWindowProperties.Controls.Add(this.propertyViewControl1);
            this.toolWindowProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowProperties.DockedSize = new System.Drawing.Size(203, 150);
            this.toolWindowProperties.DockManager = this.dockManager;
            this.toolWindowProperties.Location = new System.Drawing.Point(0, 20);
            this.toolWindowProperties.Name = "toolWindowProperties";
            this.toolWindowProperties.Size = new System.Drawing.Size(203, 129);
            this.toolWindowProperties.TabIndex = 0;
            this.toolWindowProperties.Text = "Properties";
            // 
            // propertyViewControl1
            // 
            this.propertyViewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyViewControl1.IsModified = false;
            this.propertyViewControl1.Location = new System.Drawing.Point(0, 0);
            this.propertyViewControl1.Name = "propertyViewControl1";
            this.propertyViewControl1.Size = new System.Drawing.Size(203, 129);
            this.propertyViewControl1.TabIndex = 0;
            this.propertyViewControl1.View = null;
            this.propertyViewControl1.ViewModelClickedSubject = "Tree.Item.Clicked";
            // 
            // toolWindowContainer3
            // 
            this.toolWindowContainer3.Controls.Add(this.toolWindowProperties);
            this.toolWindowContainer3.DockManager = this.dockManager;
            this.toolWindowContainer3.Location = new System.Drawing.Point(4, 283);
            this.toolWindowContainer3.Name = "toolWindowContainer3";
            this.toolWindowContainer3.Size = new System.Drawing.Size(203, 149);
            this.toolWindowContainer3.TabIndex = 15;
            // 
            // dockContainerContainer1
            // 
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer1);
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer3);
            this.dockContainerContainer1.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockContainerContainer1.DockManager = this.dockManager;
            this.dockContainerContainer1.Location = new System.Drawing.Point(552, 49);
            this.dockContainerContainer1.Name = "dockContainerContainer1";
            this.dockContainerContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.dockContainerContainer1.SelectedToolWindow = null;
            this.dockContainerContainer1.Size = new System.Drawing.Size(207, 432);
            this.dockContainerContainer1.TabIndex = 19;
            // 
            // toolWindowContainer4
            // 
            this.toolWindowContainer4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolWindowContainer4.DockManager = this.dockManager;
            this.toolWindowContainer4.Location = new System.Drawing.Point(182, 266);
            this.toolWindowContainer4.Name = "toolWindowContainer4";
            this.toolWindowContainer4.Size = new System.Drawing.Size(370, 215);
            this.toolWindowContainer4.TabIndex = 23;
            this.toolWindowContainer4.Controls.Add(this.toolWindowQueryResults);
            this.toolWindowContainer4.Controls.Add(this.toolWindowOutput);
            this.toolWindowContainer4.Controls.Add(this.toolWindowErrors);
            // 
            // toolWindowQueryResults
            // 
            this.toolWindowQueryResults.Controls.Add(this.queryResultsGridControl1);
            this.toolWindowQueryResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowQueryResults.DockedSize = new System.Drawing.Size(200, 211);
            this.toolWindowQueryResults.DockManager = this.dockManager;
            this.toolWindowQueryResults.Image = ((System.Drawing.Image)(resources.GetObject("toolWindowQueryResults.Image")));
            this.toolWindowQueryResults.Key = "QueryResultToolWindow";
            this.toolWindowQueryResults.Location = new System.Drawing.Point(0, 0);
            this.toolWindowQueryResults.Name = "toolWindowQueryResults";
            this.toolWindowQueryResults.Size = new System.Drawing.Size(370, 167);
            this.toolWindowQueryResults.TabIndex = 0;
            this.toolWindowQueryResults.Text = "Query Results";
            // 
            // queryResultsGridControl1
            // 
            this.queryResultsGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryResultsGridControl1.IsModified = false;
            this.queryResultsGridControl1.Location = new System.Drawing.Point(0, 0);
            this.queryResultsGridControl1.Name = "queryResultsGridControl1";
            this.queryResultsGridControl1.Size = new System.Drawing.Size(370, 167);
            this.queryResultsGridControl1.TabIndex = 0;
            this.queryResultsGridControl1.View = null;
            // 
            // toolWindowOutput
            // 
            this.toolWindowOutput.Controls.Add(this.outputWindowControl1);
            this.toolWindowOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowOutput.DockedSize = new System.Drawing.Size(200, 211);
            this.toolWindowOutput.DockManager = this.dockManager;
            this.toolWindowOutput.Location = new System.Drawing.Point(0, 0);
            this.toolWindowOutput.Name = "toolWindowOutput";
            this.toolWindowOutput.Size = new System.Drawing.Size(370, 167);
            this.toolWindowOutput.TabIndex = 0;
            this.toolWindowOutput.Text = "Output";
            // 
            // outputWindowControl1
            // 
            this.outputWindowControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputWindowControl1.Location = new System.Drawing.Point(0, 0);
            this.outputWindowControl1.Name = "outputWindowControl1";
            this.outputWindowControl1.Size = new System.Drawing.Size(370, 167);
            this.outputWindowControl1.TabIndex = 0;
            // 
            // toolWindowErrors
            // 
            this.toolWindowErrors.Controls.Add(this.errorListControl1);
            this.toolWindowErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowErrors.DockedSize = new System.Drawing.Size(200, 211);
            this.toolWindowErrors.DockManager = this.dockManager;
            this.toolWindowErrors.Location = new System.Drawing.Point(0, 0);
            this.toolWindowErrors.Name = "toolWindowErrors";
            this.toolWindowErrors.Size = new System.Drawing.Size(370, 167);
            this.toolWindowErrors.TabIndex = 0;
            this.toolWindowErrors.Text = "Error List";
            // 
            // errorListControl1
            // 
            this.errorListControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorListControl1.Location = new System.Drawing.Point(0, 0);
            this.errorListControl1.Name = "errorListControl1";
            this.errorListControl1.Size = new System.Drawing.Size(370, 167);
            this.errorListControl1.TabIndex = 0;
            // 
            // updateController1
            // 
            this.updateController1.ApplicationId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.updateController1.BypassProxyOnLocal = true;
            this.updateController1.PublicKeyToken = resources.GetString("updateController1.PublicKeyToken");
            this.updateController1.UpdateLocation = "http://updates.example/updates/OMSDBE/V1.0.0.0/";
            this.updateController1.Version = ((System.Version)(resources.GetObject("updateController1.Version")));
            // 
            // uiRendererManager1
            // 
            this.uiRendererManager1.ColorSchemeType = ActiproSoftware.Drawing.WindowsColorSchemeType.Silver;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(759, 505);
            this.Controls.Add(this.toolWindowContainer4);
            this.Controls.Add(this.dockContainerContainer1);
            this.Controls.Add(this.toolWindowContainer2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "TalbeRex";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.toolWindowSolutionExplorer.ResumeLayout(false);
            this.toolWindowContainer1.ResumeLayout(false);
            this.toolWindowNavigation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navigationBarPanel1)).EndInit();
            this.navigationBarPanel1.ResumeLayout(false);
            this.typesToolWindow.ResumeLayout(false);
            this.toolWindowProperties.ResumeLayout(false);
            this.toolWindowContainer3.ResumeLayout(false);
            this.dockContainerContainer1.ResumeLayout(false);
            this.toolWindowQueryResults.ResumeLayout(false);
            this.toolWindowOutput.ResumeLayout(false);
            this.toolWindowErrors.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}



		#endregion

	}
}
