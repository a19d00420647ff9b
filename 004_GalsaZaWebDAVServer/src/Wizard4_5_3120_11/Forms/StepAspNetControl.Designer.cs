namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    partial class StepAspNetControl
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
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbWebDavServerHttpPath = new System.Windows.Forms.TextBox();
            this.lbBrowseUrl = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbDescription = new System.Windows.Forms.Label();
            this.errorEmpty = new System.Windows.Forms.ErrorProvider(this.components);
            ( (System.ComponentModel.ISupportInitialize)( this.errorEmpty ) ).BeginInit();
            this.SuspendLayout();
            // 
            // tbWebDavServerHttpPath
            // 
            this.tbWebDavServerHttpPath.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.tbWebDavServerHttpPath.Location = new System.Drawing.Point( 87, 66 );
            this.tbWebDavServerHttpPath.Name = "tbWebDavServerHttpPath";
            this.tbWebDavServerHttpPath.Size = new System.Drawing.Size( 346, 20 );
            this.tbWebDavServerHttpPath.TabIndex = 0;
            this.tbWebDavServerHttpPath.Text = "DAV";
            // 
            // lbBrowseUrl
            // 
            this.lbBrowseUrl.AutoSize = true;
            this.lbBrowseUrl.Location = new System.Drawing.Point( 18, 69 );
            this.lbBrowseUrl.Name = "lbBrowseUrl";
            this.lbBrowseUrl.Size = new System.Drawing.Size( 72, 13 );
            this.lbBrowseUrl.TabIndex = 0;
            this.lbBrowseUrl.Text = "http://server/";
            // 
            // label3
            // 
            this.label3.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label3.Location = new System.Drawing.Point( 18, 20 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 415, 43 );
            this.label3.TabIndex = 0;
            this.label3.Text = "Specify HTTP path that will be used as your WebDAV server location. You will be abl" +
                "e to upload files and manage files structure using WebDAV client in this folder " +
                "and it\'s subfolders.";
            // 
            // lbDescription
            // 
            this.lbDescription.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.lbDescription.Location = new System.Drawing.Point( 18, 116 );
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size( 415, 43 );
            this.lbDescription.TabIndex = 0;
            this.lbDescription.Text = "In addition your website will be configured to process OPTIONS and PROPFIND reques" +
                "ts on site root ({0}), thereby Microsoft Office will be able to save files direc" +
                "tly to server.";
            // 
            // errorEmpty
            // 
            this.errorEmpty.ContainerControl = this;
            // 
            // StepAspNetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.tbWebDavServerHttpPath );
            this.Controls.Add( this.lbBrowseUrl );
            this.Controls.Add( this.lbDescription );
            this.Controls.Add( this.label3 );
            this.Name = "StepAspNetControl";
            this.Size = new System.Drawing.Size( 454, 197 );
            this.Load += new System.EventHandler( this.StepAspNetControl_Load );
            ( (System.ComponentModel.ISupportInitialize)( this.errorEmpty ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.TextBox tbWebDavServerHttpPath;
        protected System.Windows.Forms.Label lbBrowseUrl;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label lbDescription;
        protected System.Windows.Forms.ErrorProvider errorEmpty;
    }
}
