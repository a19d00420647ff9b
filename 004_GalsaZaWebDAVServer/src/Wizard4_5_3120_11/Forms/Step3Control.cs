/*
 * Wizard step that collects five optional sample features and copies each checkbox into the shared
 * ProcessingParams when SetSettings runs, always returning true. The only link between boxes is
 * that the option to hide Mac OS files follows the Microsoft extensions box. Entering does
 * nothing, so on each visit the boxes keep their designer defaults or the user's last choices.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Select additional sample features dialog.
    /// </summary>
    public class Step3Control : Xstep
    {
        private CheckBox ckBoxMsExtensions;
        private CheckBox ckBoxMarkHidden;
        private CheckBox ckBoxResumableUpload;
        private CheckBox ckBoxCustomGetHandler;
        private CheckBox ckBoxUploadInIE;
        private IContainer components = null;

        /// <summary>
        /// Creates new instance of  <see cref="Step3Control"/> object.
        /// </summary>
        /// <param name="processingParams">Project processing parameters.</param>
        /// <param name="helpUrl">Help URL.</param>
        public Step3Control(ProcessingParams processingParams, Uri helpUrl) : base(helpUrl)
        {
            InitializeComponent();
            pParams = processingParams;           
        }

        public override bool SetSettings()
        {
            pParams.MicrosoftExtensions = ckBoxMsExtensions.Checked;
            pParams.MarkMacOsFilesHidden = ckBoxMarkHidden.Checked;
            pParams.ResumableUpload = ckBoxResumableUpload.Checked;
            pParams.AddCustomGetHandler = ckBoxCustomGetHandler.Checked;
            pParams.IEUpload = ckBoxUploadInIE.Checked;                                   
            return true;
        }
        

        /// <summary>
        /// Runs on every change of the extensions box. Unchecking clears and disables the
        /// hidden-files box, and rechecking turns it back on, replacing any earlier choice made for
        /// it.
        /// </summary>
        private void ckBoxMsExtensions_CheckedChanged(object sender, EventArgs e)
        {
            ckBoxMarkHidden.Checked = ckBoxMsExtensions.Checked;
            ckBoxMarkHidden.Enabled = ckBoxMsExtensions.Checked;
        }
        
        public override void Entering()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ckBoxMsExtensions = new CheckBox();
            this.ckBoxMarkHidden = new CheckBox();
            this.ckBoxResumableUpload = new CheckBox();
            this.ckBoxCustomGetHandler = new CheckBox();
            this.ckBoxUploadInIE = new CheckBox();
            this.SuspendLayout();
            // 
            // ckBoxMsExtensions
            // 
            this.ckBoxMsExtensions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxMsExtensions.CheckAlign = ContentAlignment.TopLeft;
            this.ckBoxMsExtensions.Checked = true;
            this.ckBoxMsExtensions.CheckState = CheckState.Checked;
            this.ckBoxMsExtensions.Location = new Point(18, 20);
            this.ckBoxMsExtensions.Name = "ckBoxMsExtensions";
            this.ckBoxMsExtensions.Size = new Size(456, 35);
            this.ckBoxMsExtensions.TabIndex = 0;
            this.ckBoxMsExtensions.Text = "Microsoft Extensions for WebDAV support (MS-WDVME). Windows Explorer will be able to parse server properties and display files as hidden, read-only, etc if required.";
            this.ckBoxMsExtensions.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxMsExtensions.UseVisualStyleBackColor = true;
            this.ckBoxMsExtensions.CheckedChanged += new EventHandler(this.ckBoxMsExtensions_CheckedChanged);
            // 
            // ckBoxMarkHidden
            // 
            this.ckBoxMarkHidden.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxMarkHidden.CheckAlign = ContentAlignment.TopLeft;
            this.ckBoxMarkHidden.Checked = true;
            this.ckBoxMarkHidden.CheckState = CheckState.Checked;
            this.ckBoxMarkHidden.Location = new Point(50, 56);
            this.ckBoxMarkHidden.Name = "ckBoxMarkHidden";
            this.ckBoxMarkHidden.Size = new Size(424, 35);
            this.ckBoxMarkHidden.TabIndex = 1;
            this.ckBoxMarkHidden.Text = "Mark files that start with \".\" as hidden. This will hide Mac OS X system files in Windows Explorer.";
            this.ckBoxMarkHidden.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxMarkHidden.UseVisualStyleBackColor = true;
            // 
            // ckBoxResumableUpload
            // 
            this.ckBoxResumableUpload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxResumableUpload.CheckAlign = ContentAlignment.TopLeft;
            this.ckBoxResumableUpload.Checked = true;
            this.ckBoxResumableUpload.CheckState = CheckState.Checked;
            this.ckBoxResumableUpload.Location = new Point(18, 103);
            this.ckBoxResumableUpload.Name = "ckBoxResumableUpload";
            this.ckBoxResumableUpload.Size = new Size(456, 35);
            this.ckBoxResumableUpload.TabIndex = 2;
            this.ckBoxResumableUpload.Text = "Resumable upload support. You will be able to pause/resume uploads, restore broken uploads and display progress. Note that your client application must support this feature.";
            this.ckBoxResumableUpload.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxResumableUpload.UseVisualStyleBackColor = true;
            // 
            // ckBoxCustomGetHandler
            // 
            this.ckBoxCustomGetHandler.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxCustomGetHandler.CheckAlign = ContentAlignment.TopLeft;
            this.ckBoxCustomGetHandler.Checked = true;
            this.ckBoxCustomGetHandler.CheckState = CheckState.Checked;
            this.ckBoxCustomGetHandler.Location = new Point(18, 179);
            this.ckBoxCustomGetHandler.Name = "ckBoxCustomGetHandler";
            this.ckBoxCustomGetHandler.Size = new Size(456, 54);
            this.ckBoxCustomGetHandler.TabIndex = 3;
            this.ckBoxCustomGetHandler.Text = "Create custom handler for GET verb. The handler will display a HTML page for requests to folders.";
            this.ckBoxCustomGetHandler.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxCustomGetHandler.UseVisualStyleBackColor = true;
            // 
            // ckBoxUploadInIE
            // 
            this.ckBoxUploadInIE.AutoSize = true;
            this.ckBoxUploadInIE.Checked = true;
            this.ckBoxUploadInIE.CheckState = CheckState.Checked;
            this.ckBoxUploadInIE.Location = new Point(18, 144);
            this.ckBoxUploadInIE.Name = "ckBoxUploadInIE";
            this.ckBoxUploadInIE.Size = new Size(417, 17);
            this.ckBoxUploadInIE.TabIndex = 4;
            this.ckBoxUploadInIE.Text = "Enable Ajax File Browser upload progress in Internet Explorer 9 and earlier versions.";
            this.ckBoxUploadInIE.UseVisualStyleBackColor = true;
            // 
            // Step3Control
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ckBoxUploadInIE);
            this.Controls.Add(this.ckBoxCustomGetHandler);
            this.Controls.Add(this.ckBoxResumableUpload);
            this.Controls.Add(this.ckBoxMarkHidden);
            this.Controls.Add(this.ckBoxMsExtensions);
            this.Name = "Step3Control";
            this.Size = new Size(495, 277);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
