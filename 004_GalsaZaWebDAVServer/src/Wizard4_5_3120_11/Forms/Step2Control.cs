/*
 * Wizard step that lets the user pick WebDAV feature levels and writes them into the shared
 * ProcessingParams passed in by the caller. Entering decides which boxes can be used, based on the
 * storage type and DavUrlPrefix chosen earlier, and then reloads saved choices. SetSettings copies
 * the boxes back into the parameters and adds or removes the ACL and DeltaV option pages in
 * WizardForm.TypesToSkip, so those pages are shown only when their feature is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Selecte additional features step dialog.
    /// </summary>
    public class Step2Control : Xstep
    {
        /// <summary>
        /// Checked and disabled in the designer, so Class 1 is shown as always on; its state is
        /// never written to the parameters.
        /// </summary>
        private CheckBox ckBoxClass1;
        private CheckBox ckBoxClass2;
        private CheckBox ckBoxQuota;
        private CheckBox ckBoxAcl;
        private CheckBox ckBoxDeltav;
        private Label label1;
        private CheckBox ckBoxDasl;
        private IContainer components = null;

        /// <summary>
        /// Creates new instance of  <see cref="Step2Control"/> object.
        /// </summary>
        /// <param name="processingParams">Project processing parameters.</param>
        /// <param name="helpUrl">Help URL.</param>
        public Step2Control(ProcessingParams processingParams, Uri helpUrl) : base(helpUrl)
        {
            InitializeComponent();   
            pParams = processingParams ;
        }       

        public override bool SetSettings()
        {
            pParams.Class2 = ckBoxClass2.Checked;                        
            pParams.Quota = ckBoxQuota.Checked;
            pParams.ACL = ckBoxAcl.Checked;           
            pParams.DeltaV = ckBoxDeltav.Checked;
            pParams.DASL = ckBoxDasl.Checked;
                                   
            Type aclOptionsType = typeof(AclOptionsControl);
            Type deltaVOptionsType = typeof(DeltaVOptionsControl);
                
            //Manage pages to skip.
            if (ckBoxAcl.Checked) WizardForm.TypesToSkip.Remove(aclOptionsType);
            else
            {
                // The Contains check keeps at most one entry per type, so unchecking the box on
                // repeated visits adds no duplicates.
                if (!WizardForm.TypesToSkip.Contains(aclOptionsType)) WizardForm.TypesToSkip.Add(aclOptionsType);
            }

            if (ckBoxDeltav.Checked) WizardForm.TypesToSkip.Remove(deltaVOptionsType);
            else
            {
                if (!WizardForm.TypesToSkip.Contains(deltaVOptionsType)) WizardForm.TypesToSkip.Add(deltaVOptionsType);
            }

            // Always true, so this step never blocks moving on.
            return true;
        }

        public override void Entering()
        {            
            // ACL can be chosen only when DavUrlPrefix is null or empty; otherwise it is also
            // unchecked. The MsSql check below can disable it again.
            ckBoxAcl.Enabled = string.IsNullOrEmpty(pParams.DavUrlPrefix);            
            if (!ckBoxAcl.Enabled) ckBoxAcl.Checked = false;
            ckBoxQuota.Enabled = true;           
            ckBoxDeltav.Enabled = true;

            // File system storage rules out DeltaV, so its box is cleared and locked before saved
            // values are restored.
            if(pParams.Storage == StorageType.FileSystem)
            {                
                ckBoxDeltav.Checked = false;
                ckBoxDeltav.Enabled = false;
            }

            if (pParams.Storage == StorageType.MsSql)
            {                             
                ckBoxAcl.Checked = false;
                ckBoxAcl.Enabled = false;              
            }
            //Restore settings.
            if(ckBoxAcl.Enabled) ckBoxAcl.Checked = pParams.ACL;            
            // Saved values reach only enabled boxes, so a disabled box stays unchecked. For
            // example, MsSql storage with pParams.ACL true leaves ACL cleared, and SetSettings
            // then stores ACL false and skips the ACL options page.
            if(ckBoxDeltav.Enabled) ckBoxDeltav.Checked = pParams.DeltaV;            
            // DASL has no enabling rule and is always restored; Class2 and Quota are not reloaded
            // and keep their current box state.
            ckBoxDasl.Checked = pParams.DASL;            
        }

        private void ckBoxDeltav_CheckedChanged(object sender, EventArgs e)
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
            this.ckBoxClass1 = new CheckBox();
            this.ckBoxClass2 = new CheckBox();
            this.ckBoxQuota = new CheckBox();
            this.ckBoxAcl = new CheckBox();
            this.ckBoxDeltav = new CheckBox();
            this.label1 = new Label();
            this.ckBoxDasl = new CheckBox();
            this.SuspendLayout();
            // 
            // ckBoxClass1
            // 
            this.ckBoxClass1.AutoSize = true;
            this.ckBoxClass1.Checked = true;
            this.ckBoxClass1.CheckState = CheckState.Checked;
            this.ckBoxClass1.Enabled = false;
            this.ckBoxClass1.Location = new Point(18, 20);
            this.ckBoxClass1.Name = "ckBoxClass1";
            this.ckBoxClass1.Size = new Size(15, 14);
            this.ckBoxClass1.TabIndex = 0;
            this.ckBoxClass1.UseVisualStyleBackColor = true;
            // 
            // ckBoxClass2
            // 
            this.ckBoxClass2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxClass2.CheckAlign = ContentAlignment.TopLeft;
            this.ckBoxClass2.Checked = true;
            this.ckBoxClass2.CheckState = CheckState.Checked;
            this.ckBoxClass2.Location = new Point(18, 67);
            this.ckBoxClass2.Name = "ckBoxClass2";
            this.ckBoxClass2.Size = new Size(457, 32);
            this.ckBoxClass2.TabIndex = 1;
            this.ckBoxClass2.Text = "Class 2. Support for item locks. Required by most WebDAV clients such as Microsoft Web Folders, Microsoft Office, Mac OS X etc.";
            this.ckBoxClass2.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxClass2.UseVisualStyleBackColor = true;
            // 
            // ckBoxQuota
            // 
            this.ckBoxQuota.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxQuota.Checked = true;
            this.ckBoxQuota.CheckState = CheckState.Checked;
            this.ckBoxQuota.Location = new Point(18, 114);
            this.ckBoxQuota.Name = "ckBoxQuota";
            this.ckBoxQuota.Size = new Size(457, 17);
            this.ckBoxQuota.TabIndex = 2;
            this.ckBoxQuota.Text = "Quota. Get space limits.";
            this.ckBoxQuota.UseVisualStyleBackColor = true;
            // 
            // ckBoxAcl
            // 
            this.ckBoxAcl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxAcl.CheckAlign = ContentAlignment.TopLeft;
            this.ckBoxAcl.Enabled = false;
            this.ckBoxAcl.Location = new Point(18, 161);
            this.ckBoxAcl.Name = "ckBoxAcl";
            this.ckBoxAcl.Size = new Size(457, 32);
            this.ckBoxAcl.TabIndex = 3;
            this.ckBoxAcl.Text = "Access control layer (ACL). Create and manage users, groups, set files and folders access permissions.";
            this.ckBoxAcl.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxAcl.UseVisualStyleBackColor = true;
            // 
            // ckBoxDeltav
            // 
            this.ckBoxDeltav.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxDeltav.Location = new Point(18, 208);
            this.ckBoxDeltav.Name = "ckBoxDeltav";
            this.ckBoxDeltav.Size = new Size(457, 17);
            this.ckBoxDeltav.TabIndex = 5;
            this.ckBoxDeltav.Text = "DeltaV support. Track file versions.";
            this.ckBoxDeltav.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxDeltav.UseVisualStyleBackColor = true;
            this.ckBoxDeltav.CheckedChanged += new EventHandler(this.ckBoxDeltav_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Location = new Point(34, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(441, 47);
            this.label1.TabIndex = 7;
            this.label1.Text = "Class 1. The server will provide basic files management functionality: upload, update and delete files; create, delete, copy, move and rename folders; create edit and delete custom string properties.";
            // 
            // ckBoxDasl
            // 
            this.ckBoxDasl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ckBoxDasl.Checked = true;
            this.ckBoxDasl.CheckState = CheckState.Checked;
            this.ckBoxDasl.Location = new Point(18, 255);
            this.ckBoxDasl.Name = "ckBoxDasl";
            this.ckBoxDasl.Size = new Size(457, 17);
            this.ckBoxDasl.TabIndex = 8;
            this.ckBoxDasl.Text = "Search support (DASL).";
            this.ckBoxDasl.TextAlign = ContentAlignment.TopLeft;
            this.ckBoxDasl.UseVisualStyleBackColor = true;
            // 
            // Step2Control
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ckBoxDasl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ckBoxDeltav);
            this.Controls.Add(this.ckBoxAcl);
            this.Controls.Add(this.ckBoxQuota);
            this.Controls.Add(this.ckBoxClass2);
            this.Controls.Add(this.ckBoxClass1);
            this.Name = "Step2Control";
            this.Size = new Size(496, 291);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
