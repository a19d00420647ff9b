/*
 * Lays out a wizard step that offers four authentication modes as radio buttons in one panel, so
 * only one can be checked at a time. The two Windows-authentication labels start hidden at the
 * same spots as the forms-authentication labels, so showing one pair instead of the other changes
 * the text without moving anything.
 */
using System;
using System.Text;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Allow to select authentication modes supported by WebDAV server.
    /// </summary>
    public class CalDavCardAuthModeStep : Step4Control
    {
        private  System.ComponentModel.IContainer components = null;

        public CalDavCardAuthModeStep(ProcessingParams processingParams, Uri helpUrl)
            : base(processingParams, helpUrl)
        {
        }

        protected override void InitializeComponents()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The components field stays null here because InitializeComponent never creates a
            // container, so this check skips it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalDavCardAuthModeStep));
            this.lblAspNetForms = new System.Windows.Forms.Label();
            this.lblNoteAspNetForms = new System.Windows.Forms.Label();
            this.panelWithRbs = new System.Windows.Forms.Panel();
            this.rbWindows = new System.Windows.Forms.RadioButton();
            this.rbDigest = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.rbAnonymous = new System.Windows.Forms.RadioButton();
            this.lblAspNetWindows = new System.Windows.Forms.Label();
            this.lblNoteAspNetWindows = new System.Windows.Forms.Label();
            this.panelWithRbs.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAspNetForms
            // 
            this.lblAspNetForms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAspNetForms.Location = new System.Drawing.Point(18, 20);
            this.lblAspNetForms.Name = "lblAspNetForms";
            this.lblAspNetForms.Size = new System.Drawing.Size(494, 80);
            this.lblAspNetForms.TabIndex = 5;
            this.lblAspNetForms.Text = resources.GetString("lblAspNetForms.Text");
            // 
            // lblNoteAspNetForms
            // 
            this.lblNoteAspNetForms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoteAspNetForms.Location = new System.Drawing.Point(18, 270);
            this.lblNoteAspNetForms.Name = "lblNoteAspNetForms";
            this.lblNoteAspNetForms.Size = new System.Drawing.Size(494, 76);
            this.lblNoteAspNetForms.TabIndex = 10;
            this.lblNoteAspNetForms.Text = resources.GetString("lblNoteAspNetForms.Text");
            // 
            // panelWithRbs
            // 
            this.panelWithRbs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelWithRbs.Controls.Add(this.rbWindows);
            this.panelWithRbs.Controls.Add(this.rbDigest);
            this.panelWithRbs.Controls.Add(this.rbBasic);
            this.panelWithRbs.Controls.Add(this.rbAnonymous);
            this.panelWithRbs.Location = new System.Drawing.Point(0, 102);
            this.panelWithRbs.Name = "panelWithRbs";
            this.panelWithRbs.Size = new System.Drawing.Size(529, 163);
            this.panelWithRbs.TabIndex = 11;
            // 
            // rbWindows
            // 
            this.rbWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbWindows.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbWindows.Location = new System.Drawing.Point(18, 103);
            this.rbWindows.Name = "rbWindows";
            this.rbWindows.Size = new System.Drawing.Size(497, 59);
            this.rbWindows.TabIndex = 13;
            this.rbWindows.TabStop = true;
            this.rbWindows.Text = resources.GetString("rbWindows.Text");
            this.rbWindows.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbWindows.UseVisualStyleBackColor = true;
            // 
            // rbDigest
            // 
            this.rbDigest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbDigest.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbDigest.Location = new System.Drawing.Point(18, 67);
            this.rbDigest.Name = "rbDigest";
            this.rbDigest.Size = new System.Drawing.Size(497, 66);
            this.rbDigest.TabIndex = 12;
            this.rbDigest.TabStop = true;
            this.rbDigest.Text = "Digest. Can be used both via HTTP and HTTPS. It is more secure comparing to Basic" +
    " authentication.";
            this.rbDigest.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbDigest.UseVisualStyleBackColor = true;
            // 
            // rbBasic
            // 
            this.rbBasic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbBasic.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbBasic.Location = new System.Drawing.Point(18, 36);
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.Size = new System.Drawing.Size(497, 61);
            this.rbBasic.TabIndex = 11;
            this.rbBasic.TabStop = true;
            this.rbBasic.Text = "Basic. Supported by majority of CalDAV / CardDAV clients.";
            this.rbBasic.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbBasic.UseVisualStyleBackColor = true;
            // 
            // rbAnonymous
            // 
            this.rbAnonymous.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbAnonymous.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbAnonymous.Location = new System.Drawing.Point(18, 3);
            this.rbAnonymous.Name = "rbAnonymous";
            this.rbAnonymous.Size = new System.Drawing.Size(497, 34);
            this.rbAnonymous.TabIndex = 0;
            this.rbAnonymous.TabStop = true;
            this.rbAnonymous.Text = "Anonymous. Anyone will be able to browse and edit files on your WebDAV server. In" +
    " most cases you will use this option for testing and demonstration purposes only" +
    ".";
            this.rbAnonymous.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbAnonymous.UseVisualStyleBackColor = true;
            // 
            // lblAspNetWindows
            // 
            this.lblAspNetWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAspNetWindows.Location = new System.Drawing.Point(18, 20);
            this.lblAspNetWindows.Name = "lblAspNetWindows";
            this.lblAspNetWindows.Size = new System.Drawing.Size(494, 43);
            this.lblAspNetWindows.TabIndex = 12;
            this.lblAspNetWindows.Text = "The Wizard has detected that your website is using Integrated Windows Authenticat" +
    "ion. Your WebDAV Server can only use Windows authentication in this case.";
            this.lblAspNetWindows.Visible = false;
            // 
            // lblNoteAspNetWindows
            // 
            this.lblNoteAspNetWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoteAspNetWindows.Location = new System.Drawing.Point(18, 272);
            this.lblNoteAspNetWindows.Name = "lblNoteAspNetWindows";
            this.lblNoteAspNetWindows.Size = new System.Drawing.Size(494, 72);
            this.lblNoteAspNetWindows.TabIndex = 13;
            this.lblNoteAspNetWindows.Text = resources.GetString("lblNoteAspNetWindows.Text");
            this.lblNoteAspNetWindows.Visible = false;
            this.lblNoteAspNetWindows.Click += new System.EventHandler(this.lblNoteAspNetWindows_Click);
            // 
            // CalDavCardAuthModeStep
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoteAspNetWindows);
            this.Controls.Add(this.lblAspNetWindows);
            this.Controls.Add(this.panelWithRbs);
            this.Controls.Add(this.lblNoteAspNetForms);
            this.Controls.Add(this.lblAspNetForms);
            this.Name = "CalDavCardAuthModeStep";
            this.Size = new System.Drawing.Size(529, 475);
            this.panelWithRbs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
