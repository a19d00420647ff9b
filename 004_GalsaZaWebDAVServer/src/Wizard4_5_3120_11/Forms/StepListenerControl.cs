/*
 * Shows a wizard page with one fixed label describing the HttpListener console server; the page
 * reads no input and changes no setting.
 */
using System;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// The first page of a server hosted by HttpListener ("General"): tells what the wizard will
    /// create. It sets nothing.
    /// </summary>
    public class StepListenerControl : Xstep
    {
        private Label lblDescription;

        public StepListenerControl(ProcessingParams processingParams, Uri helpUrl)
            : base(helpUrl)
        {
            InitializeComponent();
            // Keeps the wizard's shared parameters on the page, though this page writes none.
            pParams = processingParams;
        }

        private void InitializeComponent()
        {
            this.lblDescription = new Label();
            this.SuspendLayout();
            this.lblDescription.Location = new System.Drawing.Point(18, 21);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(447, 80);
            this.lblDescription.Text = "This wizard creates a console application that runs the WebDAV server with HttpListener, " +
                "without IIS. The next pages choose where the data is stored, the features the server " +
                "supports and how users log in.";
            this.Controls.Add(this.lblDescription);
            this.Name = "StepListenerControl";
            this.Size = new System.Drawing.Size(483, 300);
            this.ResumeLayout(false);
        }
    }
}
