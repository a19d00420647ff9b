namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    partial class TweetControl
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTweet = new System.Windows.Forms.Label();
            this.tbTweetText = new System.Windows.Forms.TextBox();
            this.btnTweet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTweet
            // 
            this.lblTweet.AutoSize = true;
            this.lblTweet.Location = new System.Drawing.Point( 18, 24 );
            this.lblTweet.Name = "lblTweet";
            this.lblTweet.Size = new System.Drawing.Size( 164, 13 );
            this.lblTweet.TabIndex = 1;
            this.lblTweet.Text = "Share with your friends on Twitter";
            this.lblTweet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbTweetText
            // 
            this.tbTweetText.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.tbTweetText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbTweetText.Location = new System.Drawing.Point( 21, 50 );
            this.tbTweetText.Multiline = true;
            this.tbTweetText.Name = "tbTweetText";
            this.tbTweetText.Size = new System.Drawing.Size( 332, 43 );
            this.tbTweetText.TabIndex = 2;
            this.tbTweetText.Text = "Just started creating WebDAV server using GalsaZa WebDAV Server Engine: http://www" +
                ".server-engine.example/server/";
            // 
            // btnTweet
            // 
            this.btnTweet.Image = global::GalsaZa.WebDAV.Server.Wizard4_5_3120_11.RS.twitter_bird32;
            this.btnTweet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTweet.Location = new System.Drawing.Point( 21, 109 );
            this.btnTweet.Name = "btnTweet";
            this.btnTweet.Size = new System.Drawing.Size( 77, 30 );
            this.btnTweet.TabIndex = 3;
            this.btnTweet.Text = "Tweet";
            this.btnTweet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTweet.UseVisualStyleBackColor = true;
            this.btnTweet.Click += new System.EventHandler( this.btnTweet_Click );
            // 
            // TweetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.btnTweet );
            this.Controls.Add( this.tbTweetText );
            this.Controls.Add( this.lblTweet );
            this.Name = "TweetControl";
            this.Size = new System.Drawing.Size( 370, 462 );
            this.Resize += new System.EventHandler( this.TweetControl_Resize );
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTweet;
        private System.Windows.Forms.TextBox tbTweetText;
        private System.Windows.Forms.Button btnTweet;
        private string TweetText = "Just started creating WebDAV server using GalsaZa WebDAV Server Engine: http://ww" +
            "w.server-engine.example/server/";
    }
}
