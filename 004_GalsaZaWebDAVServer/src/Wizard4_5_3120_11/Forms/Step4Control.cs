/*
 * Wizard page where the user picks Anonymous, Basic, Digest or Windows authentication, with the
 * choice written into the shared ProcessingParams. The constructor stores each radio button's text
 * and then blanks it, so Paint handlers can redraw the text with the first sentence bold and the
 * rest word-wrapped. Entering reads the web.config auth mode, the ACL and CalDAV/CardDAV flags,
 * and whether a membership provider exists, then enables buttons, shows labels and moves the
 * button panel to match. SetSettings records the choice when leaving; for Digest it may also
 * rewrite membership provider attributes in web.config after asking the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Drawing;

using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public class Step4Control : Xstep
    {
        protected Label lblAspNetForms;
        protected Label lblNoteAspNetForms;
        /// <summary>
        /// Holds the four radio buttons and the link, so Entering can place them as one block under
        /// whichever explanation label is visible.
        /// </summary>
        protected Panel panelWithRbs;
        protected RadioButton rbWindows;
        protected RadioButton rbDigest;
        protected RadioButton rbBasic;
        protected RadioButton rbAnonymous;
        protected Label lblAspNetWindows;
        protected Label lblNoteAspNetWindows;
        /// <summary>
        /// Sits inside panelWithRbs and moves with the buttons; clicking it starts the label's own
        /// text as a process.
        /// </summary>
        protected LinkLabel linkBasicSsl;

        /// <summary>
        /// These strings are hardcoded, because after XStep is shown, 
        /// the *.Text properties contain the strings to be drawn.
        /// </summary>
        private Dictionary<string, string> rbTexts
            = new Dictionary<string, string>(4);

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the Step4 class.
        /// </summary>
        public Step4Control(ProcessingParams processingParams, System.Uri helpUrl)
            : base(helpUrl)
        {
            // Must run first: the radio buttons are created here, and the lines below read their
            // designer texts.
            InitializeComponents();
            pParams = processingParams;

            // Texts are captured here because the constructor clears each Text property below;
            // from then on DrawFirstBold reads only this dictionary, keyed by control Name.
            rbTexts.Add(rbAnonymous.Name, rbAnonymous.Text);
            string basicText = rbBasic.Text;
            string digestText = rbDigest.Text; 
            // In this case "Basic. Can be..." becomes "Forms + Basic. Can be...", so the bold lead
            // drawn later reads "Forms + Basic.".
            if (processingParams.DontGenerateProjectFiles && processingParams.Hosting == HostingEnvironment.Custom)
            {
                basicText = basicText.Replace("Basic.", "Forms + Basic.");
                digestText = digestText.Replace("Digest.", "Forms + Digest.");
            }
            rbTexts.Add(rbBasic.Name, basicText);
            rbTexts.Add(rbDigest.Name, digestText);
            rbTexts.Add(rbWindows.Name, rbWindows.Text);

            // With empty Text the stock control paints only its check circle, which leaves room
            // for the text that DrawFirstBold draws at x = 18.
            rbAnonymous.Text = string.Empty;
            rbWindows.Text = string.Empty;
            rbBasic.Text = string.Empty;
            rbDigest.Text = string.Empty;

            this.rbAnonymous.Paint += new System.Windows.Forms.PaintEventHandler(this.rbAnonymous_Paint);
            this.rbBasic.Paint += new System.Windows.Forms.PaintEventHandler(this.rbBasic_Paint);
            this.rbDigest.Paint += new System.Windows.Forms.PaintEventHandler(this.rbDigest_Paint);
            this.rbWindows.Paint += new System.Windows.Forms.PaintEventHandler(this.rbWindows_Paint);

            // Default selection; Entering may move the check to another button that is enabled.
            rbAnonymous.Checked = true;            
        }

        /// <summary>
        /// Seems like protected controls are initialized in Step base class, and the 
        /// designer code between last call to InitializeComponents and the closing 
        /// parenthesis is not executed. This way we are initializing protected controls
        /// in this class.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves the user selection into the memory.
        /// </summary>
        /// <returns>
        /// True if user selection is acceptable and the execution can advance to the
        /// next step; False if the selection was not acceptable and the user should
        /// adjust it before advancing to the next step.
        /// </returns>
        public override bool SetSettings()
        {
            if (rbBasic.Checked)           pParams.AuthenticationType = AuthenticationType.Basic;
            else if(rbAnonymous.Checked)   pParams.AuthenticationType = AuthenticationType.Anonymous;
            else if (rbDigest.Checked)     { pParams.AuthenticationType = AuthenticationType.Digest; fixMembershipProviderParameters(); }
            else if (rbWindows.Checked)    pParams.AuthenticationType = AuthenticationType.Windows;
            else                           { System.Windows.Forms.MessageBox.Show("Please choose an authentication type.");  return false; }

            return true;
        }

        /// <summary>
        /// Is called when user is navigating to this step.
        /// </summary>
        public override void Entering()
        {
            // The mode string is compared case-insensitively, so "forms" and "FORMS" also take
            // this branch; any value other than Forms or Windows falls to the last branch.
            if (string.Equals(pParams.WebConfigAuthMode, "Forms", StringComparison.InvariantCultureIgnoreCase))
            {
                // ASP.NET membership provider is used for digest authentication in both cases.
                // Basic+SSL or Anonymous+SSL can use forms authentication.
                // Anonymous can use forms authentication.
                bool hasProvider = hasCorrectMembershipProvider();
                // With ACL on, Anonymous and Digest are disabled. Basic needs only a membership
                // provider, and Windows is never offered under Forms mode.
                rbAnonymous.Enabled = !pParams.ACL;
                rbBasic.Enabled = hasProvider;
                rbDigest.Enabled = hasProvider && !pParams.ACL;
                rbWindows.Enabled = false;

                lblAspNetForms.Visible = lblNoteAspNetForms.Visible = true;
                lblAspNetWindows.Visible = false;
                lblNoteAspNetWindows.Visible = !hasProvider;
                if (lblNoteAspNetWindows.Visible)
                {
                    // When the provider note is shown, the Forms note moves directly under the
                    // panel and the provider note goes below it, so the two do not overlap.
                    lblNoteAspNetForms.Top = panelWithRbs.Bottom;
                    lblNoteAspNetWindows.Top = lblNoteAspNetForms.Bottom;
                }

                // Places the button block directly under the Forms explanation label.
                panelWithRbs.Location = new Point(10, lblAspNetForms.Bottom);
            }
            else if (string.Equals(pParams.WebConfigAuthMode, "Windows", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only Windows authentication can be used.
                rbAnonymous.Enabled = rbBasic.Enabled = rbDigest.Enabled = false;
                // Windows mode leaves Windows as the only enabled option and checks it, so the
                // fallback below keeps it.
                rbWindows.Enabled = rbWindows.Checked = true;

                lblAspNetForms.Visible = lblNoteAspNetForms.Visible = false;
                lblAspNetWindows.Visible = lblNoteAspNetWindows.Visible = true;

                panelWithRbs.Location = new Point(10, lblAspNetWindows.Bottom);
            }
            else
            {
                bool hasProvider = hasCorrectMembershipProvider();
                rbAnonymous.Enabled = !pParams.ACL;
                // Basic and Digest are enabled if a provider exists and ACL is off, or if CalDAV
                // or CardDAV was chosen. For example, ACL on with CalDAV on still enables both.
                // rbWindows is not assigned here and keeps its state from construction or from an
                // earlier visit.
                rbBasic.Enabled = rbDigest.Enabled = (hasProvider && !pParams.ACL) || pParams.CalDav || pParams.CardDav;
                if (pParams.CalDav || pParams.CardDav)
                    rbBasic.Checked = true;

                lblAspNetForms.Visible = lblNoteAspNetForms.Visible = lblAspNetWindows.Visible = false;

                // No explanation label is visible, so the panel goes to a fixed position near the
                // top.
                panelWithRbs.Location = new Point(10, 22); 

                lblNoteAspNetWindows.Visible = !hasProvider;
                if (lblNoteAspNetWindows.Visible)
                {
                    // The provider note goes directly under the panel.
                    lblNoteAspNetWindows.Top = panelWithRbs.Bottom;
                }

            }

            // The array order is the preference order for the fallback below: Anonymous, Basic,
            // Digest, Windows.
            RadioButton[] rbs = new RadioButton[]
            {
                rbAnonymous,
                rbBasic,
                rbDigest,
                rbWindows
            };

            // Radio buttons in one panel are mutually exclusive, so at most one is checked here.
            RadioButton curRb = rbs.Where(rb => rb.Checked).FirstOrDefault();
            if (curRb == null) //this means none of the buttons is checked
            {
                curRb = rbAnonymous;
                rbAnonymous.Checked = true;
            }
            // A selection left on a now-disabled button moves to the first enabled one. If none is
            // enabled, nothing stays checked and SetSettings will refuse to advance.
            if (curRb != null && !curRb.Enabled)
            {
                curRb.Checked = false;
                RadioButton validRb = rbs.Where(rb => rb.Enabled).FirstOrDefault();
                if (validRb != null)
                {
                    validRb.Checked = true;
                }
            }
        }

        /// <summary>
        /// Draws the stored text for a radio button itself. The part up to and including the first
        /// period is bold, and the rest wraps word by word within control.Width. Lines start at x =
        /// 18, past the check circle.
        /// </summary>
        private void DrawFirstBold(Graphics g, Control control)
        {
            Font normalFont = control.Font;
            Font boldFont = new Font(normalFont, FontStyle.Bold);
            Brush brush = control.Enabled ?
                            SystemBrushes.FromSystemColor(control.ForeColor) :
                            SystemBrushes.GrayText;
            
            // Starting offset from the control's top; each wrapped line then moves down by one
            // normal-font line height.
            float lineTop = 2;

            string text = rbTexts[control.Name];

            // Splits at the first period. For "Basic. Can be used" the bold part is "Basic." and
            // the rest becomes ". Can be used". The period is kept as the first character, and
            // every slice drawn later skips one character after prevPos.
            string first = text.Substring(0, text.IndexOf('.') + 1);
            text = text.Substring(text.IndexOf('.'));
            // A trailing space makes the last word end at a space, so spaceLocations also marks
            // the end of the text.
            text += " ";

            g.DrawString(first, boldFont, brush, 18, lineTop);
            // The first normal-font line begins 3 pixels past the bold lead, on the same line.
            float firstWidth = g.MeasureString(first, boldFont).Width + 3;

            List<int> spaceLocations = new List<int>();
            for (int i = 0; i < text.Length; i++)
                if (text[i] == ' ') spaceLocations.Add(i);

            // lastWord indexes spaceLocations at the end of the line just drawn, and prevPos is
            // the text index of that space; -1 and 0 mean nothing has been drawn yet.
            int lastWord = -1;
            int prevPos = 0;
            do
            {
                // Takes as many words as fit, and at least the first candidate.
                int firstWord = lastWord + 1;
                for (int i = firstWord; i < spaceLocations.Count; i++)
                {
                    float delta = g.MeasureString(text.Substring(prevPos, spaceLocations[i] - prevPos), normalFont).Width;
                    // Each candidate line runs from prevPos to the i-th space. It fits while the x
                    // offset (firstWidth + 18) plus its measured width stays within the control
                    // width.
                    if (firstWidth + 18 + delta > control.Width)
                    {
                        // Stops before the word that overflows, but never below firstWord, so a
                        // single word wider than the control still takes a line and the loop
                        // always advances.
                        lastWord = Math.Max(i - 1, firstWord);
                        break;
                    }
                    lastWord = i;                    
                }
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                // Draws from just after prevPos through the chosen space, inclusive.
                g.DrawString(text.Substring(prevPos + 1, spaceLocations[lastWord] - prevPos), normalFont, brush, firstWidth + 18, lineTop);
                // Only the first line is offset by the bold lead; later lines start at x = 18.
                firstWidth = 0;
                prevPos = spaceLocations[lastWord];
                lineTop += normalFont.GetHeight();
            } while (lastWord < spaceLocations.Count - 1);
            boldFont.Dispose();
        }

        private void rbAnonymous_Paint(object sender, PaintEventArgs e)
        { DrawFirstBold(e.Graphics, rbAnonymous); }

        private void rbWindows_Paint(object sender, PaintEventArgs e)
        { DrawFirstBold(e.Graphics, rbWindows); }

        private void rbDigest_Paint(object sender, PaintEventArgs e)
        { DrawFirstBold(e.Graphics, rbDigest); }

        private void rbBasic_Paint(object sender, PaintEventArgs e)
        { DrawFirstBold(e.Graphics, rbBasic); }

        /// <summary>
        /// Returns true when web.config has at least one //membership/providers/add element. It
        /// also returns true when the file is missing or cannot be read (after a message), so the
        /// page does not disable options in those cases.
        /// </summary>
        private bool hasCorrectMembershipProvider()
        {
            string path = Path.Combine(pParams.ProjectRootFolder, "web.config");
            if (File.Exists(path))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities named in
                    // the file.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(path);
                    string xpath = @"//membership/providers/add";
                    XmlElement membershipNode = (XmlElement)xmlDoc.SelectSingleNode(xpath);
                    return membershipNode != null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could not check if compatible membership provider is configured: " + ex.Message);
                }
            }
            return true;
        }
        /// <summary>
        /// For Digest, checks every membership provider in web.config. If any provider lacks
        /// enablePasswordRetrieval="true", requiresQuestionAndAnswer="false", or a passwordFormat
        /// of Clear or Encrypted, the user is asked whether to rewrite them, and the file is saved
        /// only after OK.
        /// </summary>
        private void fixMembershipProviderParameters()
        {
            string path = Path.Combine(pParams.ProjectRootFolder, "web.config");
            if (File.Exists(path))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(path);
                    string xpath = @"//membership/providers/add";
                    bool incorrect = false;
                    foreach (XmlElement p in xmlDoc.SelectNodes(xpath))
                    {
                        // For example, passwordFormat="Hashed", or a missing attribute (which
                        // GetAttribute returns as empty), marks the set as incorrect and stops the
                        // scan.
                        if (p.GetAttribute("enablePasswordRetrieval") != "true" ||
                            p.GetAttribute("requiresQuestionAndAnswer") != "false" ||
                            (p.GetAttribute("passwordFormat") != "Clear" && p.GetAttribute("passwordFormat") != "Encrypted"))
                        {
                            incorrect = true;
                            break;
                        }
                    }

                    // In a verbatim string "\n" is two literal characters, so Replace turns them
                    // into real line breaks for the dialog.
                    string message = @"Digest authentication requires ASP.NET membership provider to be able to retrieve password. You can store password as clear text or as encrypted, but not as hash. In your web.config file enablePasswordRetrieval=""true"", passwordFormat=""Clear"" and requiresQuestionAndAnswer=""false"" will be set. Make sure your ASP.NET membership provider supports password retrieval.\n\nSelect 'OK' to modify membership provider options in web.config. Select 'Cancel' if you wish to do this manually.".Replace(@"\n", Environment.NewLine);

                    if (incorrect && MessageBox.Show(message, "Confirm", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        // Every provider is rewritten, not only the failing ones, and
                        // passwordFormat becomes Clear even where it was Encrypted.
                        foreach (XmlElement p in xmlDoc.SelectNodes(xpath))
                        {
                            p.SetAttribute("enablePasswordRetrieval", "true");
                            p.SetAttribute("requiresQuestionAndAnswer", "false");
                            p.SetAttribute("passwordFormat", "Clear");
                        }
                        xmlDoc.Save(path);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could not check if compatible membership provider is configured: " + ex.Message);
                }
            }
        }

        private void labelNoteBasicDigest_Click(object sender, EventArgs e)
        {
        }


        protected void lblNoteAspNetWindows_Click(object sender, EventArgs e)
        {

        }

        protected void linkBasicSsl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {            
            // The link target is the label's displayed text, so editing that text in the designer
            // changes what opens.
            System.Diagnostics.Process.Start(((LinkLabel)sender).Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and sets their designer texts. These texts are what the constructor
        /// copies into rbTexts and then clears.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Step4Control));
            this.lblAspNetForms = new System.Windows.Forms.Label();
            this.lblNoteAspNetForms = new System.Windows.Forms.Label();
            this.panelWithRbs = new System.Windows.Forms.Panel();
            this.linkBasicSsl = new System.Windows.Forms.LinkLabel();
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
            this.lblNoteAspNetForms.Location = new System.Drawing.Point(18, 314);
            this.lblNoteAspNetForms.Name = "lblNoteAspNetForms";
            this.lblNoteAspNetForms.Size = new System.Drawing.Size(494, 76);
            this.lblNoteAspNetForms.TabIndex = 10;
            this.lblNoteAspNetForms.Text = resources.GetString("lblNoteAspNetForms.Text");
            // 
            // panelWithRbs
            // 
            this.panelWithRbs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelWithRbs.Controls.Add(this.linkBasicSsl);
            this.panelWithRbs.Controls.Add(this.rbWindows);
            this.panelWithRbs.Controls.Add(this.rbDigest);
            this.panelWithRbs.Controls.Add(this.rbBasic);
            this.panelWithRbs.Controls.Add(this.rbAnonymous);
            this.panelWithRbs.Location = new System.Drawing.Point(0, 102);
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
            // rbWindows
            // 
            this.rbWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbWindows.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbWindows.Location = new System.Drawing.Point(18, 153);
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
            this.rbDigest.Location = new System.Drawing.Point(18, 103);
            this.rbDigest.Name = "rbDigest";
            this.rbDigest.Size = new System.Drawing.Size(497, 66);
            this.rbDigest.TabIndex = 12;
            this.rbDigest.TabStop = true;
            this.rbDigest.Text = "Digest. Can be used both via HTTP and HTTPS. It is more secure comparing to Basic" +
    " authentication and can be used with non-SSL connections without additional cli" +
    "ent configuration.";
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
            this.rbBasic.TabStop = true;
            this.rbBasic.Text = resources.GetString("rbBasic.Text");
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
            this.lblNoteAspNetWindows.Location = new System.Drawing.Point(18, 316);
            this.lblNoteAspNetWindows.Name = "lblNoteAspNetWindows";
            this.lblNoteAspNetWindows.Size = new System.Drawing.Size(494, 72);
            this.lblNoteAspNetWindows.TabIndex = 13;
            this.lblNoteAspNetWindows.Text = resources.GetString("lblNoteAspNetWindows.Text");
            this.lblNoteAspNetWindows.Visible = false;
            this.lblNoteAspNetWindows.Click += new System.EventHandler(this.lblNoteAspNetWindows_Click);
            // 
            // Step4Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoteAspNetWindows);
            this.Controls.Add(this.lblAspNetWindows);
            this.Controls.Add(this.panelWithRbs);
            this.Controls.Add(this.lblNoteAspNetForms);
            this.Controls.Add(this.lblAspNetForms);
            this.Name = "Step4Control";
            this.Size = new System.Drawing.Size(529, 475);
            this.panelWithRbs.ResumeLayout(false);
            this.panelWithRbs.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
