namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard {
    partial class Step1Control {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tbLastName = new System.Windows.Forms.TextBox();
            this.tbFirstName = new System.Windows.Forms.TextBox();
            this.linkLicDownload = new System.Windows.Forms.LinkLabel();
            this.lblDownloadLicense = new System.Windows.Forms.Label();
            this.lblLastName = new System.Windows.Forms.Label();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.lblYourEmail = new System.Windows.Forms.Label();
            this.tbEMail = new System.Windows.Forms.TextBox();
            this.lblSelectThisOption = new System.Windows.Forms.Label();
            this.lblSpecifyEmail = new System.Windows.Forms.Label();
            this.rbSetLic = new System.Windows.Forms.RadioButton();
            this.rbNewLic = new System.Windows.Forms.RadioButton();
            this.btnProxy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbLastName
            // 
            this.tbLastName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLastName.Location = new System.Drawing.Point(284, 79);
            this.tbLastName.Name = "tbLastName";
            this.tbLastName.Size = new System.Drawing.Size(110, 20);
            this.tbLastName.TabIndex = 4;
            // 
            // tbFirstName
            // 
            this.tbFirstName.Location = new System.Drawing.Point(98, 79);
            this.tbFirstName.Name = "tbFirstName";
            this.tbFirstName.Size = new System.Drawing.Size(110, 20);
            this.tbFirstName.TabIndex = 3;
            // 
            // linkLicDownload
            // 
            this.linkLicDownload.AutoSize = true;
            this.linkLicDownload.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLicDownload.Location = new System.Drawing.Point(32, 125);
            this.linkLicDownload.Name = "linkLicDownload";
            this.linkLicDownload.Size = new System.Drawing.Size(243, 13);
            this.linkLicDownload.TabIndex = 5;
            this.linkLicDownload.TabStop = true;
            this.linkLicDownload.Text = "http://downloads.example/server/download";
            this.linkLicDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLicDownload_LinkClicked);
            // 
            // lblDownloadLicense
            // 
            this.lblDownloadLicense.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDownloadLicense.AutoSize = true;
            this.lblDownloadLicense.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDownloadLicense.Location = new System.Drawing.Point(32, 109);
            this.lblDownloadLicense.Name = "lblDownloadLicense";
            this.lblDownloadLicense.Size = new System.Drawing.Size(203, 13);
            this.lblDownloadLicense.TabIndex = 30;
            this.lblDownloadLicense.Text = "You can also download the license file at:";
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLastName.Location = new System.Drawing.Point(217, 82);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(61, 13);
            this.lblLastName.TabIndex = 26;
            this.lblLastName.Text = "Last Name:";
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFirstName.Location = new System.Drawing.Point(32, 82);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(60, 13);
            this.lblFirstName.TabIndex = 27;
            this.lblFirstName.Text = "First Name:";
            // 
            // lblYourEmail
            // 
            this.lblYourEmail.AutoSize = true;
            this.lblYourEmail.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblYourEmail.Location = new System.Drawing.Point(30, 56);
            this.lblYourEmail.Name = "lblYourEmail";
            this.lblYourEmail.Size = new System.Drawing.Size(62, 13);
            this.lblYourEmail.TabIndex = 25;
            this.lblYourEmail.Text = "Your e-mail:";
            // 
            // tbEMail
            // 
            this.tbEMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEMail.Location = new System.Drawing.Point(98, 53);
            this.tbEMail.Name = "tbEMail";
            this.tbEMail.Size = new System.Drawing.Size(296, 20);
            this.tbEMail.TabIndex = 2;
            // 
            // lblSelectThisOption
            // 
            this.lblSelectThisOption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectThisOption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSelectThisOption.Location = new System.Drawing.Point(30, 170);
            this.lblSelectThisOption.Name = "lblSelectThisOption";
            this.lblSelectThisOption.Size = new System.Drawing.Size(364, 46);
            this.lblSelectThisOption.TabIndex = 21;
            this.lblSelectThisOption.Text = "Select this option if you have purchased license or already have a trial license " +
                "file.";
            // 
            // lblSpecifyEmail
            // 
            this.lblSpecifyEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSpecifyEmail.AutoSize = true;
            this.lblSpecifyEmail.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpecifyEmail.Location = new System.Drawing.Point(30, 32);
            this.lblSpecifyEmail.Name = "lblSpecifyEmail";
            this.lblSpecifyEmail.Size = new System.Drawing.Size(364, 13);
            this.lblSpecifyEmail.TabIndex = 20;
            this.lblSpecifyEmail.Text = "Please specify your e-mail address. The license file will be sent to this e-mail." +
                "";
            // 
            // rbSetLic
            // 
            this.rbSetLic.AutoSize = true;
            this.rbSetLic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.rbSetLic.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbSetLic.Location = new System.Drawing.Point(13, 150);
            this.rbSetLic.Name = "rbSetLic";
            this.rbSetLic.Size = new System.Drawing.Size(165, 17);
            this.rbSetLic.TabIndex = 1;
            this.rbSetLic.Text = "I already have a license.";
            this.rbSetLic.UseVisualStyleBackColor = true;
            this.rbSetLic.CheckedChanged += new System.EventHandler(this.rbSetLic_CheckedChanged);
            // 
            // rbNewLic
            // 
            this.rbNewLic.AutoSize = true;
            this.rbNewLic.Checked = true;
            this.rbNewLic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.rbNewLic.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbNewLic.Location = new System.Drawing.Point(13, 12);
            this.rbNewLic.Name = "rbNewLic";
            this.rbNewLic.Size = new System.Drawing.Size(156, 17);
            this.rbNewLic.TabIndex = 0;
            this.rbNewLic.TabStop = true;
            this.rbNewLic.Text = "Request a trial license.";
            this.rbNewLic.UseVisualStyleBackColor = true;
            this.rbNewLic.CheckedChanged += new System.EventHandler(this.rbSetLic_CheckedChanged);
            // 
            // btnProxy
            // 
            this.btnProxy.Location = new System.Drawing.Point(284, 105);
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.Size = new System.Drawing.Size(110, 23);
            this.btnProxy.TabIndex = 31;
            this.btnProxy.Text = "Set Proxy";
            this.btnProxy.UseVisualStyleBackColor = true;
            this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
            // 
            // Step1Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnProxy);
            this.Controls.Add(this.tbLastName);
            this.Controls.Add(this.tbFirstName);
            this.Controls.Add(this.linkLicDownload);
            this.Controls.Add(this.lblDownloadLicense);
            this.Controls.Add(this.lblLastName);
            this.Controls.Add(this.lblFirstName);
            this.Controls.Add(this.lblYourEmail);
            this.Controls.Add(this.tbEMail);
            this.Controls.Add(this.lblSelectThisOption);
            this.Controls.Add(this.lblSpecifyEmail);
            this.Controls.Add(this.rbSetLic);
            this.Controls.Add(this.rbNewLic);
            this.Name = "Step1Control";
            this.Size = new System.Drawing.Size(412, 227);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbLastName;
        private System.Windows.Forms.TextBox tbFirstName;
        private System.Windows.Forms.LinkLabel linkLicDownload;
        private System.Windows.Forms.Label lblDownloadLicense;
        private System.Windows.Forms.Label lblLastName;
        private System.Windows.Forms.Label lblFirstName;
        private System.Windows.Forms.Label lblYourEmail;
        private System.Windows.Forms.TextBox tbEMail;
        private System.Windows.Forms.Label lblSelectThisOption;
        private System.Windows.Forms.Label lblSpecifyEmail;
        private System.Windows.Forms.RadioButton rbSetLic;
        private System.Windows.Forms.RadioButton rbNewLic;
        private System.Windows.Forms.Button btnProxy;
    }
}
