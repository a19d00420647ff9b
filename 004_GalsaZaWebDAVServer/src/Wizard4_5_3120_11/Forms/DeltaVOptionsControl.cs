/*
 * Wizard step that copies the chosen DeltaV versioning options into the shared processing
 * parameters. Entering limits the choices based on the sample-data and Class 2 flags already set.
 * The check handler keeps the mode choices usable only while auto-versioning is allowed.
 * SetSettings writes the selections back.
 */
using System;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public partial class DeltaVOptionsControl : Xstep
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeltaVOptionsControl(ProcessingParams processingParams, Uri helpUrl)
            : base(helpUrl)
        {
            InitializeComponent();
            this.pParams = processingParams;
        }

        private void rbAllowAutoVersioning_CheckedChanged(object sender, EventArgs e)
        {
            // Both auto-versioning options share one panel, so this fires when either is picked.
            // Choosing explicit check-out disables the mode label and the mode choices.
            lblAutoVerMode.Enabled = panelAutoVerMode.Enabled = rbAllowAutoVersioning.Checked;
        }

        public override void Entering()
        {
            // Without sample data the checkbox is cleared and greyed out, so
            // EnableVersionControlOnInitialFiles is saved as false.
            if (!pParams.PopulateWithSampleData)
            {
                cbEnableVersionControlOnInitialFiles.Checked = false;
            }

            cbEnableVersionControlOnInitialFiles.Enabled = pParams.PopulateWithSampleData;

            // Delta-V Class 2 support defines additional requirements.
            rbCheckOutIfLocked.Enabled = pParams.Class2;
            // If Class 2 is off while the now-disabled option is still selected, the selection
            // moves to the designer's default mode.
            if (!pParams.Class2 && rbCheckOutIfLocked.Checked)
                rbCheckOutUpdateCheckinIfNotLocked.Checked = true;
        }

        public override bool SetSettings()
        {
            try
            {
                pParams.AutoPutUnderVersionControl = rbAutoPutVerControl.Checked;

                // Explicit check-out takes precedence. Otherwise the mode comes from the selected
                // mode button, and if none is selected, AutoVersionMode keeps its prior value.
                if (rbExplicitCheckOut.Checked)
                    pParams.AutoVersionMode = AutoVersionMode.ExplicitCheckout;
                else if (rbCheckOutUpdateCheckin.Checked)
                    pParams.AutoVersionMode = AutoVersionMode.CheckOutUpdateCheckin;
                else if (rbCheckOutUpdateCheckinIfNotLocked.Checked)
                    pParams.AutoVersionMode = AutoVersionMode.CheckOutUpdateCheckinIfNotLocked;
                else if (rbCheckOutUpdate.Checked)
                    pParams.AutoVersionMode = AutoVersionMode.CheckOutUpdate;
                else if (rbCheckOutIfLocked.Checked)
                    pParams.AutoVersionMode = AutoVersionMode.CheckOutIfLocked;


                pParams.EnableVersionControlOnInitialFiles = cbEnableVersionControlOnInitialFiles.Checked;

            }
            catch (Exception ex)
            {
                // Errors are only displayed, and the method still returns true.
                MessageBox.Show(ex.ToString());
            }
            return true;
        }
    }
}
