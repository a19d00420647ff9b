/*
 * Designer layout for the ASP.NET step that asks for the server's HTTP path, shown after a
 * base-URL label and prefilled with "DAV". The description text keeps a {0} placeholder for the
 * site root.
 */
using System;
using System.Windows.Forms;
using EnvDTE;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Describes Step 1 of wizard for WebDAV CalDAV/CardDAV Server in ASP.NET Site.
    /// </summary>
    public class CalDavCardStepAspNetControl : StepAspNetControl
    {
        private System.ComponentModel.IContainer components = null;

        public CalDavCardStepAspNetControl(ProcessingParams processingParams, EnvDTE.Project project, Uri helpUrl)
            : base(processingParams, project, helpUrl)
        {
        }

        #region Component Designer generated code

        protected override void InitializeComponents()
        {
         
            this.InitializeComponent();
        }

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
            this.components = new System.ComponentModel.Container();
            this.tbWebDavServerHttpPath = new System.Windows.Forms.TextBox();
            this.lbBrowseUrl = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbDescription = new System.Windows.Forms.Label();
            this.errorEmpty = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorEmpty)).BeginInit();
            this.SuspendLayout();
            // 
            // tbWebDavServerHttpPath
            // 
            this.tbWebDavServerHttpPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbWebDavServerHttpPath.Location = new System.Drawing.Point(87, 66);
            this.tbWebDavServerHttpPath.Name = "tbWebDavServerHttpPath";
            this.tbWebDavServerHttpPath.Size = new System.Drawing.Size(346, 20);
            this.tbWebDavServerHttpPath.TabIndex = 0;
            this.tbWebDavServerHttpPath.Text = "DAV";
            // 
            // lbBrowseUrl
            // 
            this.lbBrowseUrl.AutoSize = true;
            this.lbBrowseUrl.Location = new System.Drawing.Point(18, 69);
            this.lbBrowseUrl.Name = "lbBrowseUrl";
            this.lbBrowseUrl.Size = new System.Drawing.Size(72, 13);
            this.lbBrowseUrl.TabIndex = 0;
            this.lbBrowseUrl.Text = "http://server/";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(16, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(415, 43);
            this.label3.TabIndex = 0;
            this.label3.Text = "Specify HTTP path that will be used as your CalDAV/CardDAV server location. You w" +
    "ill be able to access calendars, contacts, create and update events, to-dos and" +
    " contacts under this folder.";
            // 
            // lbDescription
            // 
            this.lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDescription.Location = new System.Drawing.Point(18, 116);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(415, 43);
            this.lbDescription.TabIndex = 0;
            this.lbDescription.Text = "In addition your website will be configured to process OPTIONS and PROPFIND reque" +
    "sts on site root ({0}), thereby your server supports discovery (/.well-known/ca" +
    "ldav & /.well-known/carddav) and CalDAV/CardDAV clients can connect using short " +
    "URLs.";
            // 
            // errorEmpty
            // 
            this.errorEmpty.ContainerControl = this;
            // 
            // StepAspNetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbWebDavServerHttpPath);
            this.Controls.Add(this.lbBrowseUrl);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.label3);
            this.Name = "StepAspNetControl";
            this.Size = new System.Drawing.Size(454, 197);
            this.Load += new System.EventHandler(this.StepAspNetControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorEmpty)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

     }
}
