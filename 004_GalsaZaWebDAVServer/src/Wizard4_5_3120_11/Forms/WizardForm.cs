/*
 * Drives a multi-page wizard. On load it builds an ordered list of page controls and a matching
 * list of sidebar labels, choosing them by wizard type, hosting mode and whether the generator
 * adds to an existing project. Next and Back move an index through that list, skipping types in
 * TypesToSkip, showing one page at a time in the right panel and bolding its label. Moving Next
 * onto the final page runs the generator on a background task while pumping messages, then
 * advances to the closing page on success or marks failure. Generator, Project and ProjectFile
 * must be set before the form loads, and Result reports the outcome after closing.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
using System.Timers;
using System.IO;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using System.Reflection;
using System.Threading;
using System.Text;
using System.Diagnostics;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public partial class WizardForm : Form
    {
        /// <summary>
        /// Directory of ProjectFile, set only by the ProjectFile setter; the load handler passes it
        /// to the storage-type page.
        /// </summary>
        private string projectPath;
        private string projectFile;
        /// <summary>
        /// Set by GenerationFailed; once true, arriving at the final page through Next closes the
        /// form instead of generating.
        /// </summary>
        private bool generationFailed;

        /// <summary>
        /// WebDAVServer builds the WebDAV pages; any other value builds the CalDAV/CardDAV pages.
        /// </summary>
        readonly WizardType wizardType;

        /// <summary>
        /// One-shot timer started at the end of the load handler to bring the form to the front
        /// after 500 ms.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Index of the visible page in views; the same index picks its sidebar entry in labels.
        /// </summary>
        private int current = 0;
        /// <summary>
        /// Ordered pages; both load branches add StepFinal and TweetControl last, which
        /// ChangeButtonsState relies on when it counts back three for the Finish caption.
        /// </summary>
        private readonly List<Xstep> views = new List<Xstep>();
        /// <summary>
        /// Sidebar labels in the same order as the pages they name; the final and closing pages
        /// have none, so this list is shorter than views.
        /// </summary>
        private readonly List<Label> labels = new List<Label>();

        /// <summary>
        /// Title text chosen in the load handler; also the caption of the error box in Finish.
        /// </summary>
        internal static string FormHeader;


        /// <summary>
        /// Pages whose exact runtime type is listed here are stepped over by Next and Back. Static,
        /// so every form instance shares it.
        /// </summary>
        internal static List<Type> TypesToSkip = new List<Type>(2); 

        /// <summary>
        /// Only stores the type; the pages are built in the load handler because they need
        /// Generator, Project and ProjectFile, which can only be set after construction.
        /// </summary>
        internal WizardForm(WizardType wizardType)
        {
            InitializeComponent();
            this.wizardType = wizardType;
        }

        private void WizardForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (wizardType == WizardType.WebDAVServer)
                {
                    WizardForm.FormHeader = "GalsaZa WebDAV Server Wizard";

                    // Adding to an existing project starts with a folder page; otherwise listener
                    // hosting starts with listener settings, and other new projects start at
                    // storage type.
                    if (this.Generator is AddToExistingProjectGenerator)
                    {
                        views.Add(new StepAspNetControl(this.ProcessingParams, Project, new Uri(helpUrl, "#WebDAVServerFolder")));
                    }
                    else
                    {
                        if (this.ProcessingParams.Hosting == HostingEnvironment.Listener)
                        {
                            views.Add(new StepListenerControl(this.ProcessingParams, new Uri(helpUrl, "#Listener")));
                        }
                    }

                    views.Add(new Step1Control(this.ProcessingParams, projectPath, new Uri(helpUrl, "#StorageType")));
                    views.Add(new Step2Control(this.ProcessingParams, new Uri(helpUrl, "#StandardFeatures")));
                    views.Add(new DeltaVOptionsControl(this.ProcessingParams, new Uri(helpUrl, "#DeltaVOptions")));
                    views.Add(new Step3Control(this.ProcessingParams, new Uri(helpUrl, "#ExtendedFeatures")));

                    if (this.Generator is AddToExistingProjectGenerator)
                    {
                        views.Add(new AuthModeStepForExistingProject(this.ProcessingParams, wizardType, new Uri(helpUrl, "#AuthenticationSettings")));
                    }
                    else
                    {
                        views.Add(new Step4Control(this.ProcessingParams, new Uri(helpUrl, "#AuthenticationSettings")));
                    }

                    if (this.Generator is AddToExistingProjectGenerator)
                    {
                        views.Add(new StartAction(ProcessingParams, Project, new Uri(helpUrl, "#VSStartAction")));
                    }

                    views.Add(new StepFinal(new Uri(helpUrl, "#FinalStep")));
                    views.Add(new TweetControl(new Uri(helpUrl, "#TweetStep")));

                    //String labels                    
                    if (this.Generator is AddToExistingProjectGenerator)
                    {
                        // The first label follows the same three-way choice as the first page so
                        // both lists stay aligned; with no first page the label is hidden instead
                        // of added.
                        labels.Add(lblStepAspNet);
                    }
                    else if (this.ProcessingParams.Hosting == HostingEnvironment.Listener)
                    {
                        labels.Add(lblStepAspNet);
                        lblStepAspNet.Text = "General";
                    }
                    else
                    {
                        lblStepAspNet.Visible = false;
                    }

                    labels.Add(lblStep1);
                    labels.Add(lblStep2);
                    lblAclOptions.Visible = false;  // Not supported by this server version
                    // The ACL label is hidden rather than added, so DeltaV Options stays paired
                    // with DeltaVOptionsControl by index.
                    labels.Add(lblDeltaVOptions);
                    labels.Add(lblStep3);
                    labels.Add(lblStep4);
                    if (this.Generator is AddToExistingProjectGenerator)
                    {
                        labels.Add(lblStartAction);
                    }
                    else
                    {
                        lblStartAction.Visible = false;
                    }
                }
                else
                {
                    WizardForm.FormHeader = "GalsaZa CalDAV / CardDAV Server Wizard";

                    // Unlike the WebDAV branch, listener hosting takes precedence here over adding
                    // to an existing project.
                    if (this.ProcessingParams.Hosting == HostingEnvironment.Listener)
                    {
                        views.Add(new StepListenerControl(this.ProcessingParams, new Uri(helpUrl, "#Listener")));

                        labels.Add(lblStepAspNet);
                        lblStepAspNet.Text = "General";
                    }
                    else if (this.Generator is AddToExistingProjectGenerator)
                    {
                        views.Add(new CalDavCardStepAspNetControl(this.ProcessingParams, Project, new Uri(helpUrl, "#CalDAVCardDAVServerFolder")));

                        labels.Add(lblStepAspNet);
                        lblStepAspNet.Text = "DAV Folder";
                    }

                    //Diference from webdav
                    views.Add(new StepCalDavCardDav(this.ProcessingParams, new Uri(helpUrl, "#CalDAVCardDAVStep")));
                    labels.Add(lblCalDavCardDAV);

                    views.Add(new CalDavCardDavStorageTypeControl(this.ProcessingParams, projectPath, new Uri(helpUrl, "#StorageType")));

                    // Disable features not used for CalDAV/CardDAV
                    ProcessingParams.Quota = ProcessingParams.Class2 = ProcessingParams.DeltaV = ProcessingParams.DASL = ProcessingParams.MicrosoftExtensions = ProcessingParams.MarkMacOsFilesHidden =
                        ProcessingParams.ResumableUpload = ProcessingParams.IEUpload = false;
                    ProcessingParams.ACL = true;
                    ProcessingParams.AddCustomGetHandler = true;

                    labels.Add(lblStep1);
                    if (this.Generator is AddToExistingProjectGenerator)
                    {
                        views.Add(new CalDavCardAuthModeStepForExistingProject(this.ProcessingParams, wizardType, new Uri(helpUrl, "#AuthenticationSettings")));
                        views.Add(new StartAction(ProcessingParams, Project, new Uri(helpUrl, "#VSStartAction")));
                    }
                    else
                        views.Add(new CalDavCardAuthModeStep(this.ProcessingParams, new Uri(helpUrl, "#AuthenticationSettings")));

                    views.Add(new StepFinal(new Uri(helpUrl, "#FinalStep")));
                    views.Add(new TweetControl(new Uri(helpUrl, "#TweetStep")));
                    labels.Add(lblStep4);

                    if (this.Generator is AddToExistingProjectGenerator)
                        labels.Add(lblStartAction);
                    else
                        lblStartAction.Visible = false;

                    //Diference from webdav
                    lblCalDavCardDAV.Visible = true;
                    // Gives it the first row's Left; the layout loop below sets its Top from its
                    // position in labels.
                    lblCalDavCardDAV.Location = lblStepAspNet.Location;

                    // Hides every sidebar label not in labels, such as the WebDAV-only Standard
                    // Features and DeltaV entries.
                    HideEveryNotUsedLabel();
                }

                // Restacks the labels at a fixed pitch so hidden entries leave no gap: with tops
                // 24 and 46 the pitch is 22, so the label at index 2 goes to 24 + 44 = 68.
                int distance = lblStep1.Top - lblStepAspNet.Top;
                for (int i = 0; i < labels.Count; i++)
                {
                    this.labels[i].Top = lblStepAspNet.Top + distance * i;
                }

                this.Text = WizardForm.FormHeader + " v" + ServerVersion;
                // Shows page 0 without calling Entering; only later moves call it.
                CurrentShow();
                ChangeButtonsState();

                // Default outcome until generation succeeds.
                this.Result = EnvDTE.wizardResult.wizardResultCancel;

                // Pulls the share box left if it would cross the 180-pixel splitter; at the
                // designer's layout its right edge is 12 + 110 = 122, so it stays.
                if (this.grboxShare.Right > this.splitContainerVertical.SplitterDistance)
                {
                    this.grboxShare.Left = 6;
                }
            }
            catch (Exception ex)
            {
                // A failure while building pages is only shown; the timer still starts and the
                // form stays open.
                MessageBox.Show(ex.ToString());
            }

            timer = new System.Timers.Timer(500);
            timer.Elapsed += new ElapsedEventHandler(TimerEvent);
            timer.Start();
        }

        private void TimerEvent(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the work is
            // marshalled to the UI thread; stopping inside the callback makes it fire once.
            this.Invoke(new Action(() => {this.BringToFront();timer.Stop();} ));
        }

        private void HideEveryNotUsedLabel()
        {
            // Only direct children of the sidebar panel are checked.
            foreach (Control ctrl in this.splitContainerVertical.Panel1.Controls)
            {
                Label lbl = ctrl as Label;

                if (lbl != null)
                    if (!this.labels.Contains(lbl))
                        lbl.Visible = false;
            }
        }

        private string ServerVersion
        {
            get
            {
                // Loads the assembly from the configured path on each read to take its version
                // number.
                Assembly assembly = Assembly.LoadFrom(this.Generator.Params.PathToGalsaZaWebDavDll);
                string version = assembly.GetName().Version.ToString();
                // Drops a zero revision. For example, 4.5.3120.0 becomes 4.5.3120.
                if (version.EndsWith(".0"))
                    version = version.Substring(0, version.Length - 2);
                return version;
            }
        }

        /// <summary>
        /// Pages join the right panel only when CurrentShow first reaches them, filling it and
        /// starting hidden.
        /// </summary>
        private void AddViewToContainer(Xstep control)
        {
            splitContainerVertical.Panel2.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            control.Hide();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ViewIsLast)
                {
                    Close();
                    return;
                }

                // The page validates and stores its input; false keeps the user on it.
                if (!CurrentView.SetSettings())
                    return;

                this.MoveNextView();

                // Arriving at the final page starts generation at once, with all three buttons
                // disabled while it runs.
                if (this.CurrentView is StepFinal)
                {
                    if (generationFailed)
                        Close();
                    else
                    {
                        this.btnBack.Enabled = this.btnCancel.Enabled = this.btnNext.Enabled = false;
                        Finish();

                        // Success moves on to the closing page; a false result, or an exception
                        // caught below, leaves the form on the final page with only Close enabled.
                        if (Result == EnvDTE.wizardResult.wizardResultSuccess)
                        {
                            BringToFront();
                            MoveNextView();
                        }
                        else
                            GenerationFailed();
                    }
                }
            }
            catch (Exception)
            {
                GenerationFailed();
            }
        }

        /// <summary>
        /// Generation Failed.
        /// </summary>
        private void GenerationFailed()
        {
            // Dropping the closing page makes the final page last in views, so ViewIsLast turns
            // true.
            if (NextView is TweetControl)
                this.views.RemoveAt(current + 1);

            // FormClosing later turns this into BackOut, since it is not success.
            Result = EnvDTE.wizardResult.wizardResultFailure;
            btnCancel.Enabled = true;
            btnCancel.Text = "&Close";
            generationFailed = true;
        }

        private void MoveNextView()
        {
            CurrentHide();
            current++;
            while (TypesToSkip.Contains(CurrentView.GetType()))
            {
                current++;
            }
            CurrentShow();

            // Entering runs once the page is visible; SetButtons then lets the page adjust the
            // buttons before ChangeButtonsState sets the caption and Back visibility.
            CurrentView.Entering();

            CurrentView.SetButtons(btnBack, btnNext, btnCancel);

            ChangeButtonsState();
        }

        private bool ViewIsFirst
            { get { return current == 0; } }
        /// <summary>
        /// True on the closing page, or on the final page once GenerationFailed removed the closing
        /// page.
        /// </summary>
        private bool ViewIsLast
            { get { return current == views.Count - 1;} }

        private Xstep NextView
        {
            get { return views[current + 1]; }
        }

        private Xstep CurrentView
        {
            get { return views[current]; }
        }

        /// <summary>
        /// Generate project.
        /// </summary>
        private void Finish()
        {
            // Generation only runs when the current page is StepFinal; otherwise Result is left
            // unchanged.
            StepFinal view = CurrentView as StepFinal;
            if (view != null)
            {
                Boolean result = false;
                try
                {
                    try
                    {
                        SetViewCursor(new Control[] { view, panel1 }, Cursors.WaitCursor);

                        // Generate runs on a thread-pool task and receives the final page as its
                        // argument.
                        Task<bool> generation = Task<bool>.Factory.StartNew(
                            () => this.Generator.Generate(view)
                        ); 
                        // Polls every 100 ms and pumps messages so the form keeps repainting and
                        // runs calls queued to the page while generation works.
                        while (!(generation.IsCompleted || generation.IsCanceled || generation.IsFaulted))
                        {
                            System.Threading.Thread.Sleep(100);
                            Application.DoEvents();
                        }
                        // Reading Result of a faulted task throws an AggregateException, which
                        // lands in the catch below.
                        result = generation.Result;
                    }
                    catch (Exception ex)
                    {
                        // The error is shown, written to the final page followed by marker lines,
                        // then rethrown so btnNext_Click calls GenerationFailed.
                        MessageBox.Show(this, ex.Message, FormHeader);
                        PrintMessage(view, ex.ToString());
                        PrintMessage(view, "-=============== ERROR ===============");
                        PrintMessage(view, "-END");
                        throw;
                    }
                }
                finally
                {
                    SetViewCursor(new Control[] { view, panel1 }, Cursors.Default);
                }
                // A false result maps to Cancel rather than Failure; btnNext_Click treats any
                // non-success as a failure.
                Result = result ? EnvDTE.wizardResult.wizardResultSuccess : EnvDTE.wizardResult.wizardResultCancel;
            }
        }

        /// <summary>
        /// Sets the cursor on each given control and on its immediate children.
        /// </summary>
        private void SetViewCursor(IEnumerable<Control> controls, Cursor cursor)
        {
            foreach (Control ctrl in controls)
            {
                ctrl.Cursor = cursor;
                foreach (Control inner in ctrl.Controls)
                {
                    inner.Cursor = cursor;
                }
            }
        }

        private void PrintMessage(StepFinal view, string message)
        {
            // BeginInvoke queues Forward on the page's UI thread without waiting, so this can be
            // called from any thread; messages run in the order queued.
            view.BeginInvoke(new Action<string>(view.Forward), message);
        }

        /// <summary>
        /// Exact type match only: returns the first such page, or null when none matches.
        /// </summary>
        private Control GetControlByType(Type type)
        {
            foreach (Control ctrl in views)
                if (ctrl.GetType() == type)
                    return ctrl;

            return null;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Mirrors MoveNextView backwards, stepping over skipped types, but does not call
            // SetButtons.
            CurrentHide();
            current--;
            while (TypesToSkip.Contains(CurrentView.GetType()))
            {
                current--;
            }
            CurrentShow();

            CurrentView.Entering();

            ChangeButtonsState();
        }
        
        /// <summary>
        /// With seven pages (new WebDAV project, no listener), indices 0 to 3 read Next and index
        /// 4, the authentication page, reads Finish; from index 5 on the caption is left as it was.
        /// </summary>
        private void ChangeButtonsState()
        {
            if (current < views.Count - 3)
            {
                this.btnNext.Text = "&Next >";
            }

            else if (current == views.Count - 3)
            {
                this.btnNext.Text = "&Finish";
            }

            // Back is hidden on the first page and shown on middle pages; on the final and closing
            // pages its visibility is left unchanged.
            if (this.ViewIsFirst)
            {
                this.btnBack.Hide();
            }

            else if (!(this.CurrentView is StepFinal) && !this.ViewIsLast)
            {
                this.btnBack.Show();
            }
        }

        private void CurrentShow()
        {
            if(!splitContainerVertical.Panel2.Controls.Contains(CurrentView))
                AddViewToContainer(CurrentView);

            CurrentView.Show();

            if (labels.Count > current)
            {
                // A new bold Font is built from the label's current one; pages without a label
                // bold nothing.
                labels[current].Font = new Font(labels[current].Font, FontStyle.Bold);
            }

            // Pumps messages so the page paints before the work that follows, then raises the
            // form.
            Application.DoEvents();
            BringToFront();
        }

        private void CurrentHide()
        {
            CurrentView.Hide();
            MakeCurrentFontRegular();
        }

        private void MakeCurrentFontRegular()
        {
            if (labels.Count > current)
            {
                labels[current].Font = new Font(labels[current].Font, FontStyle.Regular);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        public string ProjectPath
        {
            get
            {
                return projectPath;
            }
        }

        public string ProjectFile
        {
            get { return projectFile; }
            set
            {
                projectFile = value;
                // For example, C:\src\App\App.csproj gives C:\src\App. Set this before the form
                // loads, since the storage page receives projectPath then.
                projectPath = Path.GetDirectoryName(projectFile);
            }
        }

        /// <summary>
        /// Must be set before the form loads: the load handler, ProcessingParams and ServerVersion
        /// all read it.
        /// </summary>
        public GeneratorBase Generator
        {
            get;
            set;
        }

        public ProcessingParams ProcessingParams
        {
            get
            {
                // Reads Generator.Params on each access; nothing is stored here.
                return this.Generator.Params;
            }
        }

        #region Help

        /// <summary>
        /// Gets Help URL.
        /// </summary>
        Uri helpUrl = new Uri("http://www.vendor.example/server/documentation/vs_wizard");

        /// <summary>
        /// Reference to the active VS project.
        /// </summary>
        internal EnvDTE.Project Project
        {
            get;
            set;
        }

        /// <summary>
        /// Show context sensitive help.
        /// </summary>
        private void WizardForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The title-bar help button and F1 both end in Help.
            Help();
        }

        /// <summary>
        /// Show context sensitive help.
        /// </summary>
        private void WizardForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help();
        }

        /// <summary>
        /// Show context sensitive help.
        /// </summary>
        private void Help()
        {
            try
            {
                // Each page's help address is built in the load handler from the base help URL
                // plus a page fragment; any failure to open it is ignored.
                string uri = CurrentView.HelpUri.ToString();
                System.Diagnostics.Process.Start(uri);
            }
            catch
            {
            }
        }
        #endregion


        private void btnFb_Click(object sender, EventArgs e)
        {
            // Builds a share-dialog link as a query string; spaces in the caption and description
            // are replaced with %20.
            StringBuilder sb = new StringBuilder();
            sb.Append("https://www.facebook.com/dialog/feed?");
            sb.Append("app_id=YOUR_FACEBOOK_APP_ID&");
            sb.Append("link=https://developers.facebook.com/docs/reference/dialogs/&");
            sb.Append("picture=http://www.vendor.example/images/server/facebook/logo_90.png&");
            sb.Append("name=http://www.vendor.example/server/&");
            sb.Append("caption=GalsaZa WebDAV server&".Replace(" ", "%20"));
            sb.Append("description=The GalsaZa WebDAV Server Engine can publish data from file system, SQL database, Amazon S3, Azure or any DMS/CMS/CRM. Virtually any storage can be used to keep the files data and hierarchy. You are free to program any required files tree hierarchy.&".Replace(" ", "%20"));
            sb.Append("redirect_uri=http://www.vendor.example/server/");

            // Process.Start with a URL opens it in the system's default handler.
            System.Diagnostics.Process.Start(sb.ToString());
        }

        private void btnGp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://plus.google.com/share?url=http://www.vendor.example/server/");
        }

        /// <summary>
        /// Returns Result of finish.
        /// </summary>
        public EnvDTE.wizardResult Result { get; private set; }

        private void WizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any outcome but success, including Failure and the default Cancel, is reported as
            // BackOut.
            if (Result != EnvDTE.wizardResult.wizardResultSuccess)
                Result = EnvDTE.wizardResult.wizardResultBackOut;
        }
    }
}
