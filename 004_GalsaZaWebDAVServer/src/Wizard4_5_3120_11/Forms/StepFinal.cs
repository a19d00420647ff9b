/*
 * Wizard page that reports project generation. Each message passed to Forward is appended to a
 * read-only log and advances an 80-step progress bar by one. A message starting with '-' goes to
 * Backward instead, which logs it and moves the bar back. A "Done" message fills the bar, and the
 * log's context menu copies the selected text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public class StepFinal : Xstep
    {
        private ProgressBar pbProgress;
        /// <summary>
        /// The signatures match Forward and Backward.
        /// </summary>
        public delegate void NewString(String str);
        public delegate void RollB(String str);
        private RichTextBox rtbLog;
        private Label lblGenerating;
        private ContextMenuStrip contextMenuCopy;
        private ToolStripMenuItem copyToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the StepFinal class.
        /// </summary>
        public StepFinal(System.Uri helpUrl)
            : base(helpUrl)
        {
            InitializeComponent();
        }

        /// <summary>
        /// An "END" prefix resets the bar to its minimum and is stripped before logging. Otherwise
        /// the bar drops by 6 but stays above the minimum: for example, 20 becomes 14 and 4 becomes
        /// 1. Refresh repaints the bar and page immediately.
        /// </summary>
        private void Backward(string message)
        {
            if (message.StartsWith("END"))
            {                
                pbProgress.Value = pbProgress.Minimum;
                message = message.Substring(3);
            }
            
            rtbLog.AppendText(message + Environment.NewLine);
            rtbLog.ScrollToCaret();
            if (pbProgress.Value > pbProgress.Minimum)
            {
                pbProgress.Value = (pbProgress.Value > pbProgress.Minimum + 6) ? pbProgress.Value - 6 : pbProgress.Minimum + 1;
            }
            pbProgress.Refresh();

            this.Refresh();
        }

        internal void Forward(string message)
        {
            // TrimStart removes every leading dash, so "-ENDRolled back" reaches Backward as
            // "ENDRolled back" and is logged as "Rolled back".
            if (message.StartsWith("-"))
            { Backward(message.TrimStart('-')); return; }

            // "Done" jumps to Maximum, so the PerformStep check below is skipped. With Step 1 and
            // Maximum 80, 80 ordinary messages fill the bar.
            if (pbProgress.Value < pbProgress.Maximum)
            { if (message == "Done")             pbProgress.Value = pbProgress.Maximum;            }
            if (pbProgress.Value < pbProgress.Maximum)
            { pbProgress.PerformStep();                     }
            rtbLog.AppendText(message + Environment.NewLine);
            rtbLog.ScrollToCaret();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rtbLog.Copy();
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
            this.components = new System.ComponentModel.Container();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.contextMenuCopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblGenerating = new System.Windows.Forms.Label();
            this.contextMenuCopy.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbProgress
            // 
            this.pbProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbProgress.Location = new System.Drawing.Point(18, 394);
            this.pbProgress.Maximum = 80;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(429, 13);
            this.pbProgress.Step = 1;
            this.pbProgress.TabIndex = 0;
            // 
            // rtbLog
            // 
            this.rtbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbLog.ContextMenuStrip = this.contextMenuCopy;
            this.rtbLog.Location = new System.Drawing.Point(18, 41);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.rtbLog.Size = new System.Drawing.Size(429, 344);
            this.rtbLog.TabIndex = 1;
            this.rtbLog.Text = "";
            // 
            // contextMenuCopy
            // 
            this.contextMenuCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.contextMenuCopy.Name = "contextMenuCopy";
            this.contextMenuCopy.Size = new System.Drawing.Size(103, 26);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // lblGenerating
            // 
            this.lblGenerating.AutoSize = true;
            this.lblGenerating.Location = new System.Drawing.Point(18, 20);
            this.lblGenerating.Name = "lblGenerating";
            this.lblGenerating.Size = new System.Drawing.Size(172, 13);
            this.lblGenerating.TabIndex = 2;
            this.lblGenerating.Text = "Generating WebDAV project files...";
            // 
            // StepFinal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblGenerating);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.pbProgress);
            this.Name = "StepFinal";
            this.Size = new System.Drawing.Size(465, 475);
            this.contextMenuCopy.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
