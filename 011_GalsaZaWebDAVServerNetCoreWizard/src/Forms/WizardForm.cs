/*
 * A Windows Forms wizard that stacks three pages (storage, authentication, final) in one panel,
 * shows only the page at index current, and bolds the matching step label on the left. Next asks
 * the current page to accept its settings before moving on. Reaching the final page runs
 * Generator.Generate on a worker thread while the UI thread keeps pumping messages, and the
 * outcome becomes Result for the caller. ProjectFile and Generator must be set before the form is
 * shown, because the Load handler builds the pages from them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;
using Step = GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms.Xstep;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms
{
    /// <summary>
    /// The .NET Core wizard's window: the storage page, the authentication page, then the final page,
    /// on which the generator runs. Next on a page keeps its settings only when the page accepts them.
    /// </summary>
    public class WizardForm : Form
    {
        /// <summary>
        /// Caption of the wizard and of its message boxes.
        /// </summary>
        internal static string FormHeader = "GalsaZa WebDAV Server Wizard for .NET Core";

        readonly Uri helpUrl = new Uri("http://www.vendor.example/server/documentation/vs_wizard");
        readonly List<Step> views = new List<Step>();
        readonly List<Label> labels = new List<Label>();
        /// <summary>
        /// Index into both views and labels; only two labels exist, so on the final page (index 2)
        /// no label is bold.
        /// </summary>
        int current;

        private Panel panelSteps;
        private Panel panelView;
        private Button btnBack;
        private Button btnNext;
        private Button btnCancel;

        internal WizardForm(WizardType wizardType)
        {
            InitializeComponent();
            // AddLabel places each label by the current labels.Count, so the first goes at y 24
            // and the second at y 46.
            labels.Add(AddLabel("Storage Type"));
            labels.Add(AddLabel("Authentication"));
        }

        public string ProjectFile { get; set; }

        public GeneratorBase Generator { get; set; }

        /// <summary>
        /// Stays BackOut unless the generation succeeds.
        /// </summary>
        public EnvDTE.wizardResult Result { get; private set; }

        private void WizardForm_Load(object sender, EventArgs e)
        {
            // Set before the pages are built, so a failure inside the try still leaves BackOut.
            Result = EnvDTE.wizardResult.wizardResultBackOut;
            try
            {
                views.Add(new Step1Control(Generator.Params, Path.GetDirectoryName(ProjectFile), new Uri(helpUrl, "#StorageType")));
                views.Add(new Step2Control(Generator.Params, new Uri(helpUrl, "#AuthenticationSettings")));
                views.Add(new StepFinal(new Uri(helpUrl, "#FinalStep")));
                foreach (Step view in views)
                {
                    view.Dock = DockStyle.Fill;
                    view.Visible = false;
                    panelView.Controls.Add(view);
                }
                ShowCurrent();
            }
            catch (Exception ex)
            {
                // The form stays open after this; the full exception text is shown without a
                // caption.
                MessageBox.Show(ex.ToString());
            }
        }

        private Label AddLabel(string text)
        {
            Label label = new Label { Text = text, AutoSize = true, Location = new Point(18, 24 + 22 * labels.Count) };
            panelSteps.Controls.Add(label);
            return label;
        }

        private void ShowCurrent()
        {
            for (int i = 0; i < views.Count; i++)
                views[i].Visible = i == current;
            for (int i = 0; i < labels.Count; i++)
                labels[i].Font = new Font(labels[i].Font, i == current ? FontStyle.Bold : FontStyle.Regular);
            // With three pages, Back shows only on index 1; it is hidden on the first page and on
            // the final page, where nothing can be undone.
            btnBack.Visible = current > 0 && current < views.Count - 1;
            // views.Count - 2 is 1, so the authentication page's Next reads Finish.
            btnNext.Text = current == views.Count - 2 ? "&Finish" : "&Next >";
            // Called after the visibility changes, so the page is already shown when it is told it
            // is entered.
            views[current].Entering();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // A page that rejects its settings keeps the wizard where it is.
            if (!views[current].SetSettings())
                return;
            current++;
            // Shown first, so the final page is visible before generation starts.
            ShowCurrent();
            if (views[current] is StepFinal)
                Finish((StepFinal)views[current]);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            current--;
            ShowCurrent();
        }

        /// <summary>
        /// Runs the generator on a worker thread while the final page shows its messages.
        /// </summary>
        private void Finish(StepFinal view)
        {
            // Finish pumps messages with DoEvents; with the buttons still enabled, a second Next
            // would step past the last page and index out of range.
            btnBack.Enabled = btnNext.Enabled = btnCancel.Enabled = false;
            // The final page itself is passed to Generate.
            Task<bool> generation = Task<bool>.Factory.StartNew(() => Generator.Generate(view));
            // Polls every 100 ms and lets the UI thread handle paint and other messages while the
            // worker runs.
            while (!generation.IsCompleted)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            if (generation.IsFaulted)
            {
                // Unwraps the AggregateException to the exception Generate threw.
                Exception error = generation.Exception.GetBaseException();
                MessageBox.Show(this, error.Message, FormHeader);
                // The full exception text, prefixed with "-", also goes to the final page.
                view.Forward("-" + error);
                Result = EnvDTE.wizardResult.wizardResultFailure;
            }
            else
            {
                // Generate returning false counts as a cancel, not a failure.
                Result = generation.Result ? EnvDTE.wizardResult.wizardResultSuccess : EnvDTE.wizardResult.wizardResultCancel;
            }
            // Only Close is left, and its Click handler closes the form.
            btnNext.Visible = false;
            btnCancel.Enabled = true;
            btnCancel.Text = "&Close";
        }

        /// <summary>
        /// Enter presses Next through AcceptButton, and Load is wired here, so the pages are built
        /// on first show.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelSteps = new Panel { Location = new Point(0, 0), Size = new Size(180, 480), BackColor = Color.White };
            this.panelView = new Panel { Location = new Point(180, 0), Size = new Size(620, 424) };
            this.btnBack = new Button { Name = "btnBack", Text = "< &Back", Location = new Point(482, 440), Size = new Size(100, 28) };
            this.btnNext = new Button { Name = "btnNext", Text = "&Next >", Location = new Point(588, 440), Size = new Size(100, 28) };
            this.btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(694, 440), Size = new Size(100, 28) };
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnCancel.Click += (sender, e) => Close();
            this.Controls.AddRange(new Control[] { panelView, panelSteps, btnBack, btnNext, btnCancel });
            this.AcceptButton = this.btnNext;
            this.ClientSize = new Size(800, 480);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = FormHeader;
            this.Load += new EventHandler(this.WizardForm_Load);
        }
    }
}
