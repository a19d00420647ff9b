using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Web;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// This is the final form of the Wizard. It suggest to publish link to GalsaZa WebDAV site.
    /// </summary>
    public partial class TweetControl : Xstep
    {
        /// <summary>
        /// Constructs new TweetControl object.
        /// </summary>
        /// <param name="helpUrl">Help page URL</param>
        public TweetControl( Uri helpUrl ) :
            base(helpUrl)
        {
            InitializeComponent();
            this.tbTweetText.Text = TweetText;
        }

        private void TweetControl_Resize( object sender, EventArgs e )
        {
        }

        private void Center( Control control )
        {
            control.Left = ( this.ClientRectangle.Width - control.Width ) / 2;
        }

        private void btnTweet_Click( object sender, EventArgs e )
        {
            // Encoding keeps spaces, ':', '/' and '&' in the message from breaking the query
            // string.
            string tweetText = HttpUtility.UrlEncode(this.tbTweetText.Text);
            // Starting a URL opens it in the default browser.
            Process.Start("https://twitter.com/intent/tweet?source=webclient&text=" + tweetText );
        }

        public override void SetButtons( Button btnBack, Button btnNext, Button btnCancel )
        {
            // On this final step Back and Next are hidden and disabled, and only Close remains.
            btnBack.Enabled = btnNext.Enabled = btnNext.Visible = btnBack.Visible = false;

            btnCancel.Enabled = true;
            btnCancel.Text = "&Close";
        }
    }
}
