/*
 * Wizard page for standard WebDAV feature levels. It copies five check box states into the shared
 * processing parameters and also decides whether the ACL and DeltaV option pages appear later. It
 * does this through the wizard's shared TypesToSkip list, adding a page's type when its feature is
 * off and removing it when on. Entering resets which boxes can be edited, and Class 1 is shown
 * checked and locked but never written to the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;


namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Allows to select which features support CalDAV/CardDAV Server should have.
    /// </summary>
    public class CalDavCardDavStandardFeaturesControl : Xstep
    {
        private CheckBox ckBoxClass1;
        private CheckBox ckBoxClass2;
        private CheckBox ckBoxQuota;
        private CheckBox ckBoxAcl;
        private CheckBox ckBoxDeltav;
        private Label label1;
        private Label label2;
        private CheckBox ckBoxDasl;

        private System.ComponentModel.IContainer components = null;

        public CalDavCardDavStandardFeaturesControl(ProcessingParams processingParams, Uri helpUrl) : base(helpUrl)
        {   
            InitializeComponent();
            pParams = processingParams;
        }

        public override bool SetSettings()
        {
            pParams.Class2 = ckBoxClass2.Checked;
            pParams.Quota = ckBoxQuota.Checked;
            pParams.ACL = ckBoxAcl.Checked;
            pParams.DeltaV = ckBoxDeltav.Checked;
            pParams.DASL = ckBoxDasl.Checked;

            // The page control types serve as entries in TypesToSkip, so the wizard skips a page
            // by its type.
            Type aclOptions = typeof(AclOptionsControl);
            Type deltaVOptions = typeof(DeltaVOptionsControl);

            if (ckBoxAcl.Checked)
                WizardForm.TypesToSkip.Remove(aclOptions);
            else
            {
                // The Contains check keeps each type listed at most once, however often the user
                // leaves this page with the feature off.
                if (!WizardForm.TypesToSkip.Contains(aclOptions))
                    WizardForm.TypesToSkip.Add(aclOptions);
            }
            if (ckBoxDeltav.Checked)
                WizardForm.TypesToSkip.Remove(deltaVOptions);
            else
            {
                if (!WizardForm.TypesToSkip.Contains(deltaVOptions))
                    WizardForm.TypesToSkip.Add(deltaVOptions);
            }

            return true;
        }

        public override void Entering()
        {
            ckBoxQuota.Enabled = true;


            ckBoxDeltav.Enabled = false;

            // With MsSql storage the DeltaV box is forced off, so the next SetSettings writes
            // DeltaV as false and adds the DeltaV options page to the skip list.
            if (pParams.Storage == StorageType.MsSql)
            {
                ckBoxDeltav.Checked = false;
                ckBoxDeltav.Enabled = false;
            }

            if (ckBoxDeltav.Enabled)
                ckBoxDeltav.Checked = pParams.DeltaV;
        }

        private void ckBoxDeltav_CheckedChanged(object sender, EventArgs e)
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
            this.ckBoxClass1 = new System.Windows.Forms.CheckBox();
            this.ckBoxClass2 = new System.Windows.Forms.CheckBox();
            this.ckBoxQuota = new System.Windows.Forms.CheckBox();
            this.ckBoxAcl = new System.Windows.Forms.CheckBox();
            this.ckBoxDeltav = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ckBoxDasl = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckBoxClass1
            // 
            this.ckBoxClass1.AutoSize = true;
            this.ckBoxClass1.Checked = true;
            this.ckBoxClass1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckBoxClass1.Enabled = false;
            this.ckBoxClass1.Location = new System.Drawing.Point(18, 20);
            this.ckBoxClass1.Name = "ckBoxClass1";
            this.ckBoxClass1.Size = new System.Drawing.Size(15, 14);
            this.ckBoxClass1.TabIndex = 0;
            this.ckBoxClass1.UseVisualStyleBackColor = true;
            // 
            // ckBoxClass2
            // 
            this.ckBoxClass2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxClass2.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxClass2.Enabled = false;
            this.ckBoxClass2.Location = new System.Drawing.Point(18, 67);
            this.ckBoxClass2.Name = "ckBoxClass2";
            this.ckBoxClass2.Size = new System.Drawing.Size(457, 32);
            this.ckBoxClass2.TabIndex = 1;
            this.ckBoxClass2.Text = "Class 2. Support for item locks. Required by most WebDAV clients such as Microsof" +
    "t Web Folders, Microsoft Office, Mac OS X etc.";
            this.ckBoxClass2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxClass2.UseVisualStyleBackColor = true;
            // 
            // ckBoxQuota
            // 
            this.ckBoxQuota.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxQuota.Location = new System.Drawing.Point(18, 114);
            this.ckBoxQuota.Name = "ckBoxQuota";
            this.ckBoxQuota.Size = new System.Drawing.Size(457, 17);
            this.ckBoxQuota.TabIndex = 2;
            this.ckBoxQuota.Text = "Quota. Get space limits.";
            this.ckBoxQuota.UseVisualStyleBackColor = true;
            // 
            // ckBoxAcl
            // 
            this.ckBoxAcl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxAcl.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxAcl.Checked = true;
            this.ckBoxAcl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckBoxAcl.Enabled = false;
            this.ckBoxAcl.Location = new System.Drawing.Point(18, 161);
            this.ckBoxAcl.Name = "ckBoxAcl";
            this.ckBoxAcl.Size = new System.Drawing.Size(15, 16);
            this.ckBoxAcl.TabIndex = 3;
            this.ckBoxAcl.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxAcl.UseVisualStyleBackColor = true;
            // 
            // ckBoxDeltav
            // 
            this.ckBoxDeltav.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxDeltav.Enabled = false;
            this.ckBoxDeltav.Location = new System.Drawing.Point(18, 208);
            this.ckBoxDeltav.Name = "ckBoxDeltav";
            this.ckBoxDeltav.Size = new System.Drawing.Size(457, 17);
            this.ckBoxDeltav.TabIndex = 5;
            this.ckBoxDeltav.Text = "DeltaV support. Track file versions.";
            this.ckBoxDeltav.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxDeltav.UseVisualStyleBackColor = true;
            this.ckBoxDeltav.CheckedChanged += new System.EventHandler(this.ckBoxDeltav_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Enabled = true;
            this.label1.Location = new System.Drawing.Point(34, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(441, 47);
            this.label1.TabIndex = 7;
            this.label1.Text = "Class 1. The server will provide basic files management functionality: upload, up" +
    "date and delete files; create, delete, copy, move and rename folders; create ed" +
    "it and delete custom string properties.";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(35, 163);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(441, 47);
            this.label2.TabIndex = 9;
            this.label2.Text = "Access control layer (ACL). Create and manage users, groups, set files and folder" +
    "s access permissions.";
            // 
            // ckBoxDasl
            // 
            this.ckBoxDasl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckBoxDasl.Enabled = false;
            this.ckBoxDasl.Location = new System.Drawing.Point(18, 255);
            this.ckBoxDasl.Name = "ckBoxDasl";
            this.ckBoxDasl.Size = new System.Drawing.Size(457, 17);
            this.ckBoxDasl.TabIndex = 8;
            this.ckBoxDasl.Text = "Search support (DASL).";
            this.ckBoxDasl.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckBoxDasl.UseVisualStyleBackColor = true;
            // 
            // CalDavCardDavStandardFeaturesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckBoxDasl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ckBoxDeltav);
            this.Controls.Add(this.ckBoxAcl);
            this.Controls.Add(this.ckBoxQuota);
            this.Controls.Add(this.ckBoxClass2);
            this.Controls.Add(this.ckBoxClass1);
            this.Name = "CalDavCardDavStandardFeaturesControl";
            this.Size = new System.Drawing.Size(496, 291);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
