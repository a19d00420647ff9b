namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    partial class DeltaVOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeltaVOptionsControl));
            this.panelAutoVerMode = new System.Windows.Forms.Panel();
            this.rbCheckOutIfLocked = new System.Windows.Forms.RadioButton();
            this.rbCheckOutUpdate = new System.Windows.Forms.RadioButton();
            this.rbCheckOutUpdateCheckinIfNotLocked = new System.Windows.Forms.RadioButton();
            this.rbCheckOutUpdateCheckin = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbAllowAutoVersioning = new System.Windows.Forms.RadioButton();
            this.panelAutoVersioning = new System.Windows.Forms.Panel();
            this.rbExplicitCheckOut = new System.Windows.Forms.RadioButton();
            this.lblAutoVerMode = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rbExplicitPutVerControl = new System.Windows.Forms.RadioButton();
            this.rbAutoPutVerControl = new System.Windows.Forms.RadioButton();
            this.cbEnableVersionControlOnInitialFiles = new System.Windows.Forms.CheckBox();
            this.panelAutoVerMode.SuspendLayout();
            this.panelAutoVersioning.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAutoVerMode
            // 
            this.panelAutoVerMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAutoVerMode.Controls.Add(this.rbCheckOutIfLocked);
            this.panelAutoVerMode.Controls.Add(this.rbCheckOutUpdate);
            this.panelAutoVerMode.Controls.Add(this.rbCheckOutUpdateCheckinIfNotLocked);
            this.panelAutoVerMode.Controls.Add(this.rbCheckOutUpdateCheckin);
            this.panelAutoVerMode.Location = new System.Drawing.Point(0, 256);
            this.panelAutoVerMode.Name = "panelAutoVerMode";
            this.panelAutoVerMode.Size = new System.Drawing.Size(445, 100);
            this.panelAutoVerMode.TabIndex = 12;
            // 
            // rbCheckOutIfLocked
            // 
            this.rbCheckOutIfLocked.AutoSize = true;
            this.rbCheckOutIfLocked.Location = new System.Drawing.Point(49, 72);
            this.rbCheckOutIfLocked.Name = "rbCheckOutIfLocked";
            this.rbCheckOutIfLocked.Size = new System.Drawing.Size(304, 17);
            this.rbCheckOutIfLocked.TabIndex = 14;
            this.rbCheckOutIfLocked.Text = "check-out if item is locked - update. check-in during unlock";
            this.rbCheckOutIfLocked.UseVisualStyleBackColor = true;
            // 
            // rbCheckOutUpdate
            // 
            this.rbCheckOutUpdate.AutoSize = true;
            this.rbCheckOutUpdate.Location = new System.Drawing.Point(49, 49);
            this.rbCheckOutUpdate.Name = "rbCheckOutUpdate";
            this.rbCheckOutUpdate.Size = new System.Drawing.Size(229, 17);
            this.rbCheckOutUpdate.TabIndex = 13;
            this.rbCheckOutUpdate.Text = "check-out - update. check-in during unlock";
            this.rbCheckOutUpdate.UseVisualStyleBackColor = true;
            // 
            // rbCheckOutUpdateCheckinIfNotLocked
            // 
            this.rbCheckOutUpdateCheckinIfNotLocked.AutoSize = true;
            this.rbCheckOutUpdateCheckinIfNotLocked.Checked = true;
            this.rbCheckOutUpdateCheckinIfNotLocked.Location = new System.Drawing.Point(49, 26);
            this.rbCheckOutUpdateCheckinIfNotLocked.Name = "rbCheckOutUpdateCheckinIfNotLocked";
            this.rbCheckOutUpdateCheckinIfNotLocked.Size = new System.Drawing.Size(372, 17);
            this.rbCheckOutUpdateCheckinIfNotLocked.TabIndex = 12;
            this.rbCheckOutUpdateCheckinIfNotLocked.TabStop = true;
            this.rbCheckOutUpdateCheckinIfNotLocked.Text = "check-out - update - check-in if item is not locked. check-in during unlock";
            this.rbCheckOutUpdateCheckinIfNotLocked.UseVisualStyleBackColor = true;
            // 
            // rbCheckOutUpdateCheckin
            // 
            this.rbCheckOutUpdateCheckin.AutoSize = true;
            this.rbCheckOutUpdateCheckin.Location = new System.Drawing.Point(49, 3);
            this.rbCheckOutUpdateCheckin.Name = "rbCheckOutUpdateCheckin";
            this.rbCheckOutUpdateCheckin.Size = new System.Drawing.Size(165, 17);
            this.rbCheckOutUpdateCheckin.TabIndex = 11;
            this.rbCheckOutUpdateCheckin.Text = "check-out - update - check-in";
            this.rbCheckOutUpdateCheckin.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(18, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(412, 42);
            this.label1.TabIndex = 7;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // rbAllowAutoVersioning
            // 
            this.rbAllowAutoVersioning.AutoSize = true;
            this.rbAllowAutoVersioning.Checked = true;
            this.rbAllowAutoVersioning.Location = new System.Drawing.Point(21, 26);
            this.rbAllowAutoVersioning.Name = "rbAllowAutoVersioning";
            this.rbAllowAutoVersioning.Size = new System.Drawing.Size(125, 17);
            this.rbAllowAutoVersioning.TabIndex = 7;
            this.rbAllowAutoVersioning.TabStop = true;
            this.rbAllowAutoVersioning.Text = "Allow auto-versioning";
            this.rbAllowAutoVersioning.UseVisualStyleBackColor = true;
            this.rbAllowAutoVersioning.CheckedChanged += new System.EventHandler(this.rbAllowAutoVersioning_CheckedChanged);
            // 
            // panelAutoVersioning
            // 
            this.panelAutoVersioning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAutoVersioning.Controls.Add(this.rbAllowAutoVersioning);
            this.panelAutoVersioning.Controls.Add(this.rbExplicitCheckOut);
            this.panelAutoVersioning.Location = new System.Drawing.Point(0, 186);
            this.panelAutoVersioning.Name = "panelAutoVersioning";
            this.panelAutoVersioning.Size = new System.Drawing.Size(445, 47);
            this.panelAutoVersioning.TabIndex = 11;
            // 
            // rbExplicitCheckOut
            // 
            this.rbExplicitCheckOut.AutoSize = true;
            this.rbExplicitCheckOut.Location = new System.Drawing.Point(21, 3);
            this.rbExplicitCheckOut.Name = "rbExplicitCheckOut";
            this.rbExplicitCheckOut.Size = new System.Drawing.Size(265, 17);
            this.rbExplicitCheckOut.TabIndex = 6;
            this.rbExplicitCheckOut.Text = "Client must explicitly check-out item prior to update.";
            this.rbExplicitCheckOut.UseVisualStyleBackColor = true;
            // 
            // lblAutoVerMode
            // 
            this.lblAutoVerMode.AutoSize = true;
            this.lblAutoVerMode.Location = new System.Drawing.Point(46, 238);
            this.lblAutoVerMode.Name = "lblAutoVerMode";
            this.lblAutoVerMode.Size = new System.Drawing.Size(268, 13);
            this.lblAutoVerMode.TabIndex = 13;
            this.lblAutoVerMode.Text = "Default auto-versioning mode when client updates item:";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(18, 151);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(409, 36);
            this.label2.TabIndex = 10;
            this.label2.Text = "Specify support for versioning-unaware WebDAV clients. If client tries to update " +
                "checked-in item it can be automatically checked-out, updated and checked-in.";
            // 
            // rbExplicitPutVerControl
            // 
            this.rbExplicitPutVerControl.AutoSize = true;
            this.rbExplicitPutVerControl.Location = new System.Drawing.Point(21, 88);
            this.rbExplicitPutVerControl.Name = "rbExplicitPutVerControl";
            this.rbExplicitPutVerControl.Size = new System.Drawing.Size(281, 17);
            this.rbExplicitPutVerControl.TabIndex = 9;
            this.rbExplicitPutVerControl.Text = "Client must explicitly put the item under version control.";
            this.rbExplicitPutVerControl.UseVisualStyleBackColor = true;
            // 
            // rbAutoPutVerControl
            // 
            this.rbAutoPutVerControl.AutoSize = true;
            this.rbAutoPutVerControl.Checked = true;
            this.rbAutoPutVerControl.Location = new System.Drawing.Point(21, 65);
            this.rbAutoPutVerControl.Name = "rbAutoPutVerControl";
            this.rbAutoPutVerControl.Size = new System.Drawing.Size(276, 17);
            this.rbAutoPutVerControl.TabIndex = 8;
            this.rbAutoPutVerControl.TabStop = true;
            this.rbAutoPutVerControl.Text = "Auto-put under version control before the first update.";
            this.rbAutoPutVerControl.UseVisualStyleBackColor = true;
            // 
            // cbEnableVersionControlOnInitialFiles
            // 
            this.cbEnableVersionControlOnInitialFiles.AutoSize = true;
            this.cbEnableVersionControlOnInitialFiles.Checked = true;
            this.cbEnableVersionControlOnInitialFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableVersionControlOnInitialFiles.Location = new System.Drawing.Point(21, 121);
            this.cbEnableVersionControlOnInitialFiles.Name = "cbEnableVersionControlOnInitialFiles";
            this.cbEnableVersionControlOnInitialFiles.Size = new System.Drawing.Size(281, 17);
            this.cbEnableVersionControlOnInitialFiles.TabIndex = 14;
            this.cbEnableVersionControlOnInitialFiles.Text = "Enable version control on all initial files in your storage.";
            this.cbEnableVersionControlOnInitialFiles.UseVisualStyleBackColor = true;
            // 
            // DeltaVOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbEnableVersionControlOnInitialFiles);
            this.Controls.Add(this.panelAutoVerMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelAutoVersioning);
            this.Controls.Add(this.lblAutoVerMode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rbExplicitPutVerControl);
            this.Controls.Add(this.rbAutoPutVerControl);
            this.Name = "DeltaVOptionsControl";
            this.Size = new System.Drawing.Size(445, 396);
            this.panelAutoVerMode.ResumeLayout(false);
            this.panelAutoVerMode.PerformLayout();
            this.panelAutoVersioning.ResumeLayout(false);
            this.panelAutoVersioning.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelAutoVerMode;
        private System.Windows.Forms.RadioButton rbCheckOutIfLocked;
        private System.Windows.Forms.RadioButton rbCheckOutUpdate;
        private System.Windows.Forms.RadioButton rbCheckOutUpdateCheckinIfNotLocked;
        private System.Windows.Forms.RadioButton rbCheckOutUpdateCheckin;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbAllowAutoVersioning;
        private System.Windows.Forms.Panel panelAutoVersioning;
        private System.Windows.Forms.RadioButton rbExplicitCheckOut;
        private System.Windows.Forms.Label lblAutoVerMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbExplicitPutVerControl;
        private System.Windows.Forms.RadioButton rbAutoPutVerControl;
        private System.Windows.Forms.CheckBox cbEnableVersionControlOnInitialFiles;
    }
}
