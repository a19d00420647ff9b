namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    partial class Step2Control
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
            System.Windows.Forms.Label lblCheckEmail;
            this.SuspendLayout();
            // 
            // lblCheckEmail
            // 
            lblCheckEmail = new System.Windows.Forms.Label();
            lblCheckEmail.Location = new System.Drawing.Point(14, 12);
            lblCheckEmail.Name = "lblCheckEmail";
            lblCheckEmail.Size = new System.Drawing.Size(274, 88);
            lblCheckEmail.TabIndex = 1;
            lblCheckEmail.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblCheckEmail.Text = "The license file was sent to the e-mail address that you specified. Please check " +
                "your e-mail and provide the license file at the next step.";
            lblCheckEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // Step2Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(lblCheckEmail);
            this.Name = "Step2Control";
            this.Size = new System.Drawing.Size(303, 167);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
