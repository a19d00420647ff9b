/*
 * Wizard page with CalDAV and CardDAV checkboxes, both checked by default, whose states
 * SetSettings copies into the shared ProcessingParams. Leaving is refused, and a red hint is
 * shown, while both boxes are cleared; toggling either box hides the hint again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public class StepCalDavCardDav : Xstep
    {
        private CheckBox cbxCalDav;
        private CheckBox cbxCardDav;        
        private Label lblChooseAtLeastOne;
        private Label label1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the StepCalDavCardDav class.
        /// </summary>
        public StepCalDavCardDav(ProcessingParams processingParams, System.Uri helpUrl)
            : base(helpUrl)
        {
            InitializeComponent();
            pParams = processingParams;
        }

        /// <summary>
        /// Both flags are stored before validation, even when the step refuses to advance.
        /// Step4Control.Entering later reads them to enable and pre-select Basic.
        /// </summary>
        public override bool SetSettings()
        {
            try
            {
                pParams.CalDav = cbxCalDav.Checked;
                pParams.CardDav = cbxCardDav.Checked;

                bool result = cbxCalDav.Checked || cbxCardDav.Checked;
                if(!result) lblChooseAtLeastOne.Visible = true;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception is shown in full and keeps the user on this step.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Wired to CheckedChanged on both checkboxes, so any toggle clears the hint; SetSettings
        /// shows it again if both end up unchecked.
        /// </summary>
        private void cbxCalDav_CheckedChanged(object sender, EventArgs e)
        {
            lblChooseAtLeastOne.Visible = false;
        }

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
            this.cbxCalDav = new System.Windows.Forms.CheckBox();
            this.cbxCardDav = new System.Windows.Forms.CheckBox();
            this.lblChooseAtLeastOne = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbxCalDav
            // 
            this.cbxCalDav.AutoSize = true;
            this.cbxCalDav.Checked = true;
            this.cbxCalDav.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCalDav.Location = new System.Drawing.Point(18, 53);
            this.cbxCalDav.Name = "cbxCalDav";
            this.cbxCalDav.Size = new System.Drawing.Size(115, 17);
            this.cbxCalDav.TabIndex = 0;
            this.cbxCalDav.Text = "CalDAV Extentions";
            this.cbxCalDav.UseVisualStyleBackColor = true;
            this.cbxCalDav.CheckedChanged += new System.EventHandler(this.cbxCalDav_CheckedChanged);
            // 
            // cbxCardDav
            // 
            this.cbxCardDav.AutoSize = true;
            this.cbxCardDav.Checked = true;
            this.cbxCardDav.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCardDav.Location = new System.Drawing.Point(18, 86);
            this.cbxCardDav.Name = "cbxCardDav";
            this.cbxCardDav.Size = new System.Drawing.Size(122, 17);
            this.cbxCardDav.TabIndex = 1;
            this.cbxCardDav.Text = "CardDAV Extentions";
            this.cbxCardDav.UseVisualStyleBackColor = true;
            this.cbxCardDav.CheckedChanged += new System.EventHandler(this.cbxCalDav_CheckedChanged);
            // 
            // lblChooseAtLeastOne
            // 
            this.lblChooseAtLeastOne.ForeColor = System.Drawing.Color.Red;
            this.lblChooseAtLeastOne.Location = new System.Drawing.Point(15, 121);
            this.lblChooseAtLeastOne.Name = "lblChooseAtLeastOne";
            this.lblChooseAtLeastOne.Size = new System.Drawing.Size(323, 30);
            this.lblChooseAtLeastOne.TabIndex = 7;
            this.lblChooseAtLeastOne.Text = "Please choose at least one option.";
            this.lblChooseAtLeastOne.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(296, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Select the functionality that your WebDAV server will support.";
            // 
            // StepCalDavCardDav
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblChooseAtLeastOne);
            this.Controls.Add(this.cbxCardDav);
            this.Controls.Add(this.cbxCalDav);
            this.Name = "StepCalDavCardDav";
            this.Size = new System.Drawing.Size(369, 372);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
