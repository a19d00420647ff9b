namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    partial class StartAction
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
            this.lbStartActionNetworkPlace = new System.Windows.Forms.Label();
            this.panelPort = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rbCurrent = new System.Windows.Forms.RadioButton();
            this.rbUrl = new System.Windows.Forms.RadioButton();
            this.rbNetworkPlace = new System.Windows.Forms.RadioButton();
            this.lbStartActionUrl = new System.Windows.Forms.Label();
            this.panelSetStartAction = new System.Windows.Forms.Panel();
            this.panelPort.SuspendLayout();
            this.panelSetStartAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbStartActionNetworkPlace
            // 
            this.lbStartActionNetworkPlace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbStartActionNetworkPlace.AutoSize = true;
            this.lbStartActionNetworkPlace.Location = new System.Drawing.Point(54, 7);
            this.lbStartActionNetworkPlace.Name = "lbStartActionNetworkPlace";
            this.lbStartActionNetworkPlace.Size = new System.Drawing.Size(204, 13);
            this.lbStartActionNetworkPlace.TabIndex = 1;
            this.lbStartActionNetworkPlace.Text = "\\\\localhost@17281\\DavWWWRoot\\dav";
            this.lbStartActionNetworkPlace.Visible = false;
            // 
            // panelPort
            // 
            this.panelPort.Controls.Add(this.label4);
            this.panelPort.Controls.Add(this.tbPort);
            this.panelPort.Controls.Add(this.label3);
            this.panelPort.Location = new System.Drawing.Point(0, 29);
            this.panelPort.Name = "panelPort";
            this.panelPort.Size = new System.Drawing.Size(481, 65);
            this.panelPort.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(54, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Port:";
            this.label4.Visible = false;
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(89, 30);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(79, 20);
            this.tbPort.TabIndex = 1;
            this.tbPort.Visible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(54, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(342, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Visual Studio Development Server must be configured to use fixed port:";
            this.label3.Visible = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(15, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(436, 19);
            this.label2.TabIndex = 0;
            this.label2.Text = "Specify what to do when you start debugging the project.";
            // 
            // rbCurrent
            // 
            this.rbCurrent.AutoSize = true;
            this.rbCurrent.Location = new System.Drawing.Point(18, 47);
            this.rbCurrent.Name = "rbCurrent";
            this.rbCurrent.Size = new System.Drawing.Size(144, 17);
            this.rbCurrent.TabIndex = 5;
            this.rbCurrent.Text = "Keep my current settings.";
            this.rbCurrent.UseVisualStyleBackColor = true;
            // 
            // rbUrl
            // 
            this.rbUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbUrl.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbUrl.Checked = true;
            this.rbUrl.Location = new System.Drawing.Point(18, 71);
            this.rbUrl.Name = "rbUrl";
            this.rbUrl.Size = new System.Drawing.Size(433, 33);
            this.rbUrl.TabIndex = 5;
            this.rbUrl.TabStop = true;
            this.rbUrl.Text = "Open WebDAV server folder in default web browser. Visual Studio Start Action wil" +
                "l be set to the following URL:";
            this.rbUrl.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbUrl.UseVisualStyleBackColor = true;
            // 
            // rbNetworkPlace
            // 
            this.rbNetworkPlace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbNetworkPlace.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbNetworkPlace.Location = new System.Drawing.Point(18, 127);
            this.rbNetworkPlace.Name = "rbNetworkPlace";
            this.rbNetworkPlace.Size = new System.Drawing.Size(433, 37);
            this.rbNetworkPlace.TabIndex = 5;
            this.rbNetworkPlace.Text = "Open WebDAV server folder in Windows Explorer. Visual Studio Start Action will b" +
                "e set to open the following network place:";
            this.rbNetworkPlace.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbNetworkPlace.UseVisualStyleBackColor = true;
            this.rbNetworkPlace.Visible = false;
            this.rbNetworkPlace.CheckedChanged += new System.EventHandler(this.rbNetworkPlace_CheckedChanged);
            // 
            // lbStartActionUrl
            // 
            this.lbStartActionUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbStartActionUrl.AutoSize = true;
            this.lbStartActionUrl.Location = new System.Drawing.Point(54, 104);
            this.lbStartActionUrl.Name = "lbStartActionUrl";
            this.lbStartActionUrl.Size = new System.Drawing.Size(30, 13);
            this.lbStartActionUrl.TabIndex = 0;
            this.lbStartActionUrl.Text = "dav/";
            // 
            // panelSetStartAction
            // 
            this.panelSetStartAction.Controls.Add(this.panelPort);
            this.panelSetStartAction.Controls.Add(this.lbStartActionNetworkPlace);
            this.panelSetStartAction.Location = new System.Drawing.Point(0, 157);
            this.panelSetStartAction.Name = "panelSetStartAction";
            this.panelSetStartAction.Size = new System.Drawing.Size(481, 94);
            this.panelSetStartAction.TabIndex = 4;
            // 
            // StartAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbNetworkPlace);
            this.Controls.Add(this.rbUrl);
            this.Controls.Add(this.rbCurrent);
            this.Controls.Add(this.panelSetStartAction);
            this.Controls.Add(this.lbStartActionUrl);
            this.Controls.Add(this.label2);
            this.Name = "StartAction";
            this.Size = new System.Drawing.Size(484, 368);
            this.VisibleChanged += new System.EventHandler(this.StartAction_VisibleChanged);
            this.panelPort.ResumeLayout(false);
            this.panelPort.PerformLayout();
            this.panelSetStartAction.ResumeLayout(false);
            this.panelSetStartAction.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lbStartActionNetworkPlace;
        private System.Windows.Forms.Panel panelPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbCurrent;
        private System.Windows.Forms.RadioButton rbUrl;
        private System.Windows.Forms.RadioButton rbNetworkPlace;
        private System.Windows.Forms.Label lbStartActionUrl;
        private System.Windows.Forms.Panel panelSetStartAction;
    }
}
