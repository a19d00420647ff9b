/*
 * Wizard page that collects five optional server features as check boxes and copies their states
 * into the shared processing parameters when SetSettings runs. The Mac OS hidden-files option
 * follows the Microsoft extensions box through its change handler. In the designer layout only the
 * custom GET handler box starts enabled, and it also starts checked.
 */
using System;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Select extended CalDAV/CardDAV Server features.
    /// </summary>
    public class CalDavCardDavExtendedFeaturesControl : Xstep
    {
        private CheckBox ckBoxMsExtensions;
        private CheckBox ckBoxMarkHidden;
        private CheckBox ckBoxResumableUpload;
        private CheckBox ckBoxCustomGetHandler;
        private CheckBox ckBoxUploadInIE;

        private  System.ComponentModel.IContainer components = null;

        public CalDavCardDavExtendedFeaturesControl(ProcessingParams processingParams, Uri helpUrl)
            : base(helpUrl)
        {
            InitializeComponent();
            pParams = processingParams;
        }

        /// <summary>
        /// Always returns true, so this page never blocks moving on; a disabled or unchecked box
        /// writes false.
        /// </summary>
        public override bool SetSettings()
        {
            pParams.MicrosoftExtensions = ckBoxMsExtensions.Checked;
            pParams.MarkMacOsFilesHidden = ckBoxMarkHidden.Checked;
            pParams.ResumableUpload = ckBoxResumableUpload.Checked;
            pParams.AddCustomGetHandler = ckBoxCustomGetHandler.Checked;
            pParams.IEUpload = ckBoxUploadInIE.Checked;
            return true;
        }

        private void ckBoxMsExtensions_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the parent checks and unlocks the child, and unchecking it clears and locks
            // the child, so MarkMacOsFilesHidden ends up true only alongside MicrosoftExtensions.
            ckBoxMarkHidden.Checked = ckBoxMsExtensions.Checked;
            ckBoxMarkHidden.Enabled = ckBoxMsExtensions.Checked;
        }

        public override void Entering()
        {
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ckBoxMsExtensions = new System.Windows.Forms.CheckBox();
            this.ckBoxMarkHidden = new System.Windows.Forms.CheckBox();
            this.ckBoxResumableUpload = new System.Windows.Forms.CheckBox();
            this.ckBoxCustomGetHandler = new System.Windows.Forms.CheckBox();
            this.ckBoxUploadInIE = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckBoxMsExtensions
            // 
            this.ckBoxMsExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxMsExtensions.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxMsExtensions.Enabled = false;
            this.ckBoxMsExtensions.Location = new System.Drawing.Point(18, 20);
            this.ckBoxMsExtensions.Name = "ckBoxMsExtensions";
            this.ckBoxMsExtensions.Size = new System.Drawing.Size(456, 35);
            this.ckBoxMsExtensions.TabIndex = 0;
            this.ckBoxMsExtensions.Text = "Microsoft Extensions for WebDAV support (MS-WDVME). Windows Explorer will be able" +
    " to parse server properties and display files as hidden, read-only, etc if requi" +
    "red.";
            this.ckBoxMsExtensions.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxMsExtensions.UseVisualStyleBackColor = true;
            this.ckBoxMsExtensions.CheckedChanged += new System.EventHandler(this.ckBoxMsExtensions_CheckedChanged);
            // 
            // ckBoxMarkHidden
            // 
            this.ckBoxMarkHidden.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxMarkHidden.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxMarkHidden.Enabled = false;
            this.ckBoxMarkHidden.Location = new System.Drawing.Point(50, 56);
            this.ckBoxMarkHidden.Name = "ckBoxMarkHidden";
            this.ckBoxMarkHidden.Size = new System.Drawing.Size(424, 35);
            this.ckBoxMarkHidden.TabIndex = 1;
            this.ckBoxMarkHidden.Text = "Mark files that start with \".\" as hidden. This will hide Mac OS X system files i" +
    "n Windows Explorer.";
            this.ckBoxMarkHidden.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxMarkHidden.UseVisualStyleBackColor = true;
            // 
            // ckBoxResumableUpload
            // 
            this.ckBoxResumableUpload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxResumableUpload.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxResumableUpload.Enabled = false;
            this.ckBoxResumableUpload.Location = new System.Drawing.Point(18, 103);
            this.ckBoxResumableUpload.Name = "ckBoxResumableUpload";
            this.ckBoxResumableUpload.Size = new System.Drawing.Size(456, 35);
            this.ckBoxResumableUpload.TabIndex = 2;
            this.ckBoxResumableUpload.Text = "Resumable upload support. You will be able to pause/resume uploads, restore broke" +
    "n uploads and display progress. Note that your client application must support " +
    "this feature.";
            this.ckBoxResumableUpload.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxResumableUpload.UseVisualStyleBackColor = true;
            // 
            // ckBoxCustomGetHandler
            // 
            this.ckBoxCustomGetHandler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxCustomGetHandler.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxCustomGetHandler.Checked = true;
            this.ckBoxCustomGetHandler.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckBoxCustomGetHandler.Location = new System.Drawing.Point(18, 179);
            this.ckBoxCustomGetHandler.Name = "ckBoxCustomGetHandler";
            this.ckBoxCustomGetHandler.Size = new System.Drawing.Size(456, 54);
            this.ckBoxCustomGetHandler.TabIndex = 3;
            this.ckBoxCustomGetHandler.Text = "Create custom handler for GET verb. The handler will display a HTML page for reque" +
    "sts to folders.";
            this.ckBoxCustomGetHandler.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxCustomGetHandler.UseVisualStyleBackColor = true;
            // 
            // ckBoxUploadInIE
            // 
            this.ckBoxUploadInIE.AutoSize = true;
            this.ckBoxUploadInIE.Enabled = false;
            this.ckBoxUploadInIE.Location = new System.Drawing.Point(18, 144);
            this.ckBoxUploadInIE.Name = "ckBoxUploadInIE";
            this.ckBoxUploadInIE.Size = new System.Drawing.Size(417, 17);
            this.ckBoxUploadInIE.TabIndex = 4;
            this.ckBoxUploadInIE.Text = "Enable Ajax File Browser upload progress in Internet Explorer 9 and earlier versi" +
    "ons.";
            this.ckBoxUploadInIE.UseVisualStyleBackColor = true;
            // 
            // CalDavCardDavExtendedFeaturesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckBoxUploadInIE);
            this.Controls.Add(this.ckBoxCustomGetHandler);
            this.Controls.Add(this.ckBoxResumableUpload);
            this.Controls.Add(this.ckBoxMarkHidden);
            this.Controls.Add(this.ckBoxMsExtensions);
            this.Name = "CalDavCardDavExtendedFeaturesControl";
            this.Size = new System.Drawing.Size(495, 277);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
