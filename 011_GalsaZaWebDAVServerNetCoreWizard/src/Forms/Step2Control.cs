/*
 * Lets the user pick anonymous, Basic or Digest authentication and writes the choice into
 * ProcessingParams.AuthenticationType when SetSettings runs. The constructor moves each radio
 * button's caption into rbTexts and blanks the button's own Text. Each button's Paint handler then
 * calls DrawFirstBold, which draws the text up to and including the first period in bold and
 * word-wraps the rest to the control width. Derived pages can replace the layout by overriding
 * InitializeComponents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;
using System.Text;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms
{
    /// <summary>
    /// This is an authentication selection page of wizard. 
    /// </summary>
    public class Step2Control : Xstep
    {
        /// <summary>
        /// Initializes StepControl with required parameters.
        /// </summary>
        /// <param name="processingParams">Processing parameters.</param>
        /// <param name="helpUrl">Url of help page belonging to this step.</param>
        public Step2Control(ProcessingParams processingParams, Uri helpUrl) : base(helpUrl)
        {            
            // Must run before the captions are read below, because it creates the radio buttons
            // and sets their Text. As a virtual call from the constructor, an override runs before
            // any derived constructor body.
            InitializeComponents();
            this.pParams = processingParams;
            // Captions are keyed by control Name, so every button painted by DrawFirstBold needs a
            // unique Name. Dictionary.Add throws on a duplicate key.
            rbTexts.Add(rbAnonymous.Name, rbAnonymous.Text);
            rbTexts.Add(rbBasic.Name, rbBasic.Text);
            rbTexts.Add(rbDigest.Name, rbDigest.Text);
            
            // With an empty Text the radio button paints only its check glyph, leaving the caption
            // area to the Paint handlers.
            rbAnonymous.Text = string.Empty;
            rbBasic.Text = string.Empty;
            rbDigest.Text = string.Empty;
            
            rbAnonymous.Paint += Anonymous_Paint;
            rbBasic.Paint += Basic_Paint;
            rbDigest.Paint += Digest_Paint;

            rbAnonymous.Checked = true;
        }

        /// <summary>
        /// Derived controls may override this to build their own layout.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set capabilities according to users choice.
        /// </summary>
        /// <returns>True when success, otherwise false</returns>
        public override bool SetSettings()
        {            
            if (rbBasic.Checked)
            {                
                pParams.AuthenticationType = AuthenticationType.Basic;
            }
            else if (rbDigest.Checked)
            {                
                pParams.AuthenticationType = AuthenticationType.Digest;
            }
            else if (rbAnonymous.Checked)
            {
                pParams.AuthenticationType = AuthenticationType.None;
            }
            else
            {
                // Reached only when no radio button is checked, for example if a derived layout
                // clears the default selection made in the constructor.
                MessageBox.Show("Please choose an authentication type.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The stored caption must contain a period, because IndexOf('.') returns -1 otherwise and
        /// the Substring call below then throws.
        /// </summary>
        void DrawFirstBold(Graphics g, Control control)
        {
            Font normalFont = control.Font;
            Font boldFont = new Font(normalFont, FontStyle.Bold);
            Brush brush = control.Enabled ? SystemBrushes.FromSystemColor(control.ForeColor) : SystemBrushes.GrayText;
            float lineTop = 2;
            string text = rbTexts[control.Name];
            // For "Digest. Can be used both via HTTP...", bold becomes "Digest." and drawing
            // starts at x = 18, to the right of the glyph.
            string bold = text.Substring(0, text.IndexOf('.') + 1);
            // The remainder keeps its leading period; each line is drawn from endOfString + 1,
            // which skips that period on the first line and the separating space on later lines.
            text = text.Substring(text.IndexOf('.'));
            // The trailing space gives the last word a terminating space index, so it can end a
            // line like every other word.
            text += ' ';
            g.DrawString(bold, boldFont, brush, 18, lineTop);
            // The first line starts 3 pixels after the bold part; later lines reset offset to 0
            // and start at x = 18.
            float offset = g.MeasureString(bold, boldFont).Width + 3;
            List<int> posOfSpace = new List<int>();

            for (int i = 0; i < text.Length; i++)
                if (text[i] == ' ') posOfSpace.Add(i);
            int lastWord = -1;
            int endOfString = 0;
            do
            {
                int firstWord = lastWord + 1;
                // Words are added while the text from the previous line end to the next space,
                // plus the 18-pixel indent and current offset, fits within control.Width.
                for (int i = firstWord; i < posOfSpace.Count; i++)
                {
                    float width = g.MeasureString(text.Substring(endOfString, posOfSpace[i] - endOfString), normalFont).Width;
                    if (offset + 18 + width > control.Width)
                    {
                        // The word that overflows is pushed to the next line by ending at the
                        // previous space; a line holds at least one word.
                        lastWord = Math.Max(i - 1, firstWord);
                        break;
                    }
                    lastWord = i;
                }
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                g.DrawString(text.Substring(endOfString + 1, posOfSpace[lastWord] - endOfString), 
                    normalFont, brush, offset + 18, lineTop);
                offset = 0;
                endOfString = posOfSpace[lastWord];
                // Each wrapped line moves down by one line height of the normal font; the loop
                // ends once the last space index has been drawn.
                lineTop += normalFont.GetHeight();
            } while (lastWord < posOfSpace.Count - 1);
            // Only the bold font created here is disposed; normalFont belongs to the control.
            boldFont.Dispose();
        }

        void Anonymous_Paint(object sender, PaintEventArgs e)
        {
            DrawFirstBold(e.Graphics, rbAnonymous);
        }

        void Digest_Paint(object sender, PaintEventArgs e)
        {
            DrawFirstBold(e.Graphics, rbDigest);
        }

        void Basic_Paint(object sender, PaintEventArgs e)
        {
            DrawFirstBold(e.Graphics, rbBasic);
        }

        protected void linkBasicSsl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the link label's Text to the shell through Process.Start, so the text itself
            // must be something the shell can open.
            Process.Start(((LinkLabel)sender).Text);
        }

        #region Designer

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent() 
        { 
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(Step2Control));
            this.lblAspNetForms = new System.Windows.Forms.Label();
            this.panelWithRbs = new System.Windows.Forms.Panel();
            this.linkBasicSsl = new System.Windows.Forms.LinkLabel();
            this.rbDigest = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.rbAnonymous = new System.Windows.Forms.RadioButton();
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
            // 
            // panelWithRbs
            //             
            this.panelWithRbs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelWithRbs.Controls.Add(this.linkBasicSsl);
            this.panelWithRbs.Controls.Add(this.rbDigest);
            this.panelWithRbs.Controls.Add(this.rbBasic);
            this.panelWithRbs.Controls.Add(this.rbAnonymous);
            this.panelWithRbs.Location = new System.Drawing.Point(0, 18);
            this.panelWithRbs.Name = "panelWithRbs";
            this.panelWithRbs.Size = new System.Drawing.Size(529, 203);
            this.panelWithRbs.TabIndex = 11;
            // 
            // linkBasicSsl
            // 
            this.linkBasicSsl.AutoSize = true;
            this.linkBasicSsl.Location = new System.Drawing.Point(34, 83);
            this.linkBasicSsl.Name = "linkBasicSsl";
            this.linkBasicSsl.Size = new System.Drawing.Size(205, 13);
            this.linkBasicSsl.TabIndex = 14;
            this.linkBasicSsl.TabStop = true;
            this.linkBasicSsl.Text = "http://support.microsoft.com/kb/2123563";
            this.linkBasicSsl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBasicSsl_LinkClicked);
            // 
            // rbDigest
            //             
            this.rbDigest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbDigest.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbDigest.Location = new System.Drawing.Point(18, 103);
            this.rbDigest.Name = "rbDigest";
            this.rbDigest.Size = new System.Drawing.Size(497, 66);
            this.rbDigest.TabIndex = 12;
            this.rbDigest.TabStop = true;
            this.rbDigest.Text = "Digest. Can be used both via HTTP and HTTPS. It is more secure comparing to Basic" +
                " authentication and can be used with non-SSL connections without additional clie" +
                "nt configuration.";
            this.rbDigest.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbDigest.UseVisualStyleBackColor = true;
            // 
            // rbBasic
            //             
            this.rbBasic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbBasic.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbBasic.Location = new System.Drawing.Point(18, 41);
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.Size = new System.Drawing.Size(497, 61);
            this.rbBasic.TabIndex = 11;
            this.rbBasic.Text = resources.GetString("rbBasic.Text");
            this.rbBasic.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbBasic.UseVisualStyleBackColor = true;
            // 
            // rbAnonymous
            //             
            this.rbAnonymous.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));            
            this.rbAnonymous.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbAnonymous.Checked = true;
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
            // Step2Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelWithRbs);            
            this.Controls.Add(this.lblAspNetForms);            
            this.Name = "Step2Control";
            this.Size = new System.Drawing.Size(529, 289);
            this.panelWithRbs.ResumeLayout(false);
            this.panelWithRbs.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        protected Label lblAspNetForms;
        protected Panel panelWithRbs;
        protected System.Windows.Forms.RadioButton rbDigest;
        protected System.Windows.Forms.RadioButton rbBasic;        
        protected System.Windows.Forms.RadioButton rbAnonymous;
        protected System.Windows.Forms.LinkLabel linkBasicSsl;

        /// <summary>
        /// Maps a radio button's Name to its original caption, which is no longer available from
        /// Text after the constructor blanks it.
        /// </summary>
        private Dictionary<string, string> rbTexts = new Dictionary<string, string>(4);
        private System.ComponentModel.IContainer components = null;
    }
}
