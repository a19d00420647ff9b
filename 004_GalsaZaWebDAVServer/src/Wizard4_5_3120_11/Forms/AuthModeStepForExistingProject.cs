/*
 * Shows a wizard page where the user picks how the WebDAV server in an existing project
 * authenticates, then turns that choice into AuthenticationType flags on the shared pParams. The
 * constructor saves each option's designer text into rbTexts and blanks the control, so
 * DrawFirstBold paints every label itself with a bold first sentence. Entering reads the project's
 * web.config auth mode, its membership provider, ACL, CalDAV/CardDAV and OWIN flags to decide
 * which options are enabled, which explanation labels show and where they sit. Checkbox and radio
 * handlers keep Basic and Digest exclusive and re-check availability. SetSettings reads the final
 * state and, for non-OWIN Digest, may rewrite membership settings in web.config.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.DirectoryServices;
using System.Drawing;
using System.Linq;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public class AuthModeStepForExistingProject : Xstep
    {
		/// <summary>
		/// When this is CalDAVCardDAVServer, both the constructor and Entering force the
		/// Forms/Cookies choice and switch MS-OFBA off.
		/// </summary>
		private WizardType wizardType;

        protected System.Windows.Forms.Label lblAspNetForms;
        protected System.Windows.Forms.Label lblNoteAspNetForms;
        protected System.Windows.Forms.Panel panelWithRbs;
        protected System.Windows.Forms.RadioButton rbWindows;
        protected System.Windows.Forms.RadioButton rbFormsCookies;
        protected System.Windows.Forms.RadioButton rbAnonymous;
        protected System.Windows.Forms.CheckBox cbBasic;
        protected System.Windows.Forms.CheckBox cbDigest;
        protected System.Windows.Forms.CheckBox cbMsofba;
        protected System.Windows.Forms.Label lblAspNetWindows;
        protected System.Windows.Forms.Label lblNecessaryConfigFilesNotFound;
        protected System.Windows.Forms.Label lblNoteAspNetWindows;
        protected System.Windows.Forms.LinkLabel linkBasicSsl;

        /// <summary>
        /// Maps a control's Name to its original designer text. DrawFirstBold looks every painted
        /// control up here, so each control wired to it needs an entry, or the lookup throws and
        /// the paint handler rethrows it wrapped.
        /// </summary>
        Dictionary<String, String> rbTexts = new Dictionary<string, string>(4);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public AuthModeStepForExistingProject(ProcessingParams processingParams, WizardType wizardType, Uri helpUrl) :
            base(helpUrl)
        {
            // The controls are created here, and every later line in the constructor dereferences
            // them.
            this.InitializeComponents();
			this.wizardType = wizardType;

            // This must be set before the CalDAV/CardDAV block below, because checking
            // rbFormsCookies there runs OnRbFormsCookiesOnCheckedChanged, which reads pParams.
            this.pParams = processingParams;

            //Replacing text
            rbTexts.Add(rbAnonymous.Name, rbAnonymous.Text);
            rbTexts.Add(rbFormsCookies.Name, rbFormsCookies.Text);
            rbTexts.Add(cbBasic.Name, cbBasic.Text);
            rbTexts.Add(cbDigest.Name, cbDigest.Text);
            rbTexts.Add(cbMsofba.Name, cbMsofba.Text);
            rbTexts.Add(rbWindows.Name, rbWindows.Text);
            // The texts are saved first and then blanked. That keeps the built-in rendering from
            // drawing a second copy under the text DrawFirstBold paints.
            rbAnonymous.Text = string.Empty;
            rbWindows.Text = string.Empty;
            rbFormsCookies.Text = string.Empty;
            cbDigest.Text = string.Empty;
            cbBasic.Text = string.Empty;
            cbMsofba.Text = string.Empty;

            rbAnonymous.Paint += new PaintEventHandler(rbAnonymous_Paint);
            rbWindows.Paint += new PaintEventHandler(rbWindows_Paint);

            // This runs before the rbFormsCookies handler is attached at the next step, so the
            // default selection does not yet trigger the membership checks.
            rbAnonymous.Checked = true;


            cbBasic.Paint += (object o, PaintEventArgs args) => DrawFirstBold(args.Graphics, cbBasic);
            cbDigest.Paint += (object o, PaintEventArgs args) => DrawFirstBold(args.Graphics, cbDigest);
            cbMsofba.Paint += (object o, PaintEventArgs args) => DrawFirstBold(args.Graphics, cbMsofba);
            rbFormsCookies.Paint += (object o, PaintEventArgs args) => DrawFirstBold(args.Graphics, rbFormsCookies);

            //verification
            rbFormsCookies.CheckedChanged += new EventHandler(OnRbFormsCookiesOnCheckedChanged);
            //switching between Basic and Digest checkboxes
            cbBasic.CheckedChanged += (object s, EventArgs a) => { if (cbBasic.Checked) cbDigest.Checked = false; this.EnableOrDisableCheckButtons(); };
            // Checking one of Basic or Digest clears the other. That clear does not cascade,
            // because each handler acts only when its own box becomes checked. Both handlers then
            // tie Basic and Digest availability to the Forms/Cookies choice.
            cbDigest.CheckedChanged += (object s, EventArgs a) => { if (cbDigest.Checked) cbBasic.Checked = false; this.EnableOrDisableCheckButtons(); };

			if (wizardType == WizardType.CalDAVCardDAVServer)
			{
                // C# assigns right to left, so rbFormsCookies is checked first and its handler
                // runs. Checking cbBasic then clears cbDigest, which the designer had checked.
                cbBasic.Checked = rbFormsCookies.Checked = true;
                // The chained assignment clears Digest and MS-OFBA and disables Anonymous, so the
                // CalDAV/CardDAV server starts with Forms/Cookies plus Basic only.
                cbDigest.Checked = cbMsofba.Checked = rbAnonymous.Enabled = false;
                cbMsofba.Enabled = false;
			}
        }

        /// <summary>
        /// Overridable hook. Any replacement must still create every control the constructor
        /// touches.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when Forms/Cookies becomes checked and again when it becomes unchecked, so the
        /// sub-options are disabled whenever another mode is chosen.
        /// </summary>
        private void OnRbFormsCookiesOnCheckedChanged(object sender, EventArgs args)
        {
            if (pParams.IsOwinAuthMode)
            {
                // In OWIN mode the three sub-options need Startup.Auth, IdentityConfig and either
                // IdentityModels or a web-site project. For example, with IsWebSite true and
                // IdentityModels missing they stay enabled.
                bool isBasicDigestEnable = rbFormsCookies.Checked && pParams.IsStartupAuthCsFound && this.pParams.IsIdentityConfigCsFound
                                           && (this.pParams.IsIdentityModelsCsFound || this.pParams.IsWebSite);
                cbBasic.Enabled = isBasicDigestEnable;
                cbDigest.Enabled = isBasicDigestEnable;
                cbMsofba.Enabled = isBasicDigestEnable;
            }
            else
            {
                // Reads web.config from disk on every toggle; see hasCorrectMembershipProvider for
                // when it answers true.
                bool hasCorrectMembershipProviderFlag = hasCorrectMembershipProvider();
                cbBasic.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag;
                // Digest and MS-OFBA are also blocked when ACL is on, but Basic is not.
                cbDigest.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag && !pParams.ACL;
                cbMsofba.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag && !pParams.ACL;
            }
            
            // Shows the warning only in OWIN mode with Forms/Cookies selected and one of the
            // required files missing, which is the negated file part of the OWIN check above.
            if (rbFormsCookies.Checked && (!pParams.IsStartupAuthCsFound || !pParams.IsIdentityConfigCsFound || (!pParams.IsIdentityModelsCsFound && !pParams.IsWebSite)) && pParams.IsOwinAuthMode)
            {
                this.lblNecessaryConfigFilesNotFound.Visible = true;
            }
            else
            {
                this.lblNecessaryConfigFilesNotFound.Visible = false;
            }
        }

        /// <summary>
        /// Only Basic and Digest follow the Forms/Cookies choice here; MS-OFBA keeps its current
        /// enabled state.
        /// </summary>
        private void EnableOrDisableCheckButtons()
        {
            cbBasic.Enabled = rbFormsCookies.Checked;
            cbDigest.Enabled = rbFormsCookies.Checked;
        }

        /// <summary>
        /// Returns false with a prompt when no radio button is checked, so the wizard can keep the
        /// user on this page. Otherwise it writes combined flags. For example, Forms/Cookies with
        /// Digest and MS-OFBA checked and enabled gives FormsCookies | Digest | MsOfba.
        /// </summary>
        public override bool SetSettings()
        {
            if (rbAnonymous.Checked)
            {
                pParams.AuthenticationType = AuthenticationType.Anonymous;
            }
            else if (rbWindows.Checked)
            {
                pParams.AuthenticationType = AuthenticationType.Windows;
            }
            else if (rbFormsCookies.Checked)
            {
                pParams.AuthenticationType = AuthenticationType.FormsCookies;

                // Basic takes priority over Digest and is added without checking Enabled. Digest
                // and MS-OFBA count only when they are enabled.
                if (this.cbBasic.Checked)
                {
                    pParams.AuthenticationType |= AuthenticationType.Basic;
                }
                else if (cbDigest.Checked && cbDigest.Enabled)
                {
                    pParams.AuthenticationType |= AuthenticationType.Digest;

                    // Only the non-OWIN Digest path touches web.config, through the membership
                    // provider prompt.
                    if (!pParams.IsOwinAuthMode) //Digest only
                    this.fixMembershipProviderParameters();
                }

                if (cbMsofba.Checked && cbMsofba.Enabled)
                {
                    pParams.AuthenticationType |= AuthenticationType.MsOfba;
                }
                
            }
            else
            {
                MessageBox.Show("Please choose an authentication type.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing if web.config is missing. Any load, parse or save error goes to a message
        /// box instead of propagating, so SetSettings still returns true.
        /// </summary>
        private void fixMembershipProviderParameters()
        {
            string webConfigFileName = Path.Combine(pParams.ProjectRootFolder, "web.config");
            if (System.IO.File.Exists(webConfigFileName))
            {
                try
                {
                    XmlDocument webConfig = new XmlDocument();
                    webConfig.Load(webConfigFileName);
                    string xpath = "//membership/providers/add";

                    bool needToChange = false;
                    foreach (XmlElement e in webConfig.SelectNodes(xpath))
                    {
                        // A missing attribute reads as an empty string and so counts as wrong. For
                        // example, passwordFormat="Hashed" or an absent requiresQuestionAndAnswer
                        // sets needToChange.
                        if ((e.GetAttribute("enablePasswordRetrieval") != "true") ||
                            (e.GetAttribute("requiresQuestionAndAnswer") != "false") ||
                            (e.GetAttribute("passwordFormat") != "Clear" && e.GetAttribute("passwordFormat") != "Encrypted"))
                        {
                            needToChange = true;
                            break;
                        }
                    }

                    // In a verbatim string \n is a literal backslash followed by n, so Replace
                    // turns it into a real line break.
                    string question = @"Digest authentication requires ASP.NET membership provider to be able to retrieve password. You can store password as clear text or as encrypted, but not as hash. In your web.config file enablePasswordRetrieval=""true"", passwordFormat=""Clear"" and requiresQuestionAndAnswer=""false"" will be set. Make sure your ASP.NET membership provider supports password retrieval.\n\nSelect 'OK' to modify membership provider options in web.config. Select 'Cancel' if you wish to do this manually.".Replace("\\n", Environment.NewLine);
                    
                    // The user is prompted only when at least one provider needs a change.
                    if (needToChange && ( MessageBox.Show(question, "Confirm", MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        // On OK, every provider element is rewritten, including ones already
                        // compliant. An Encrypted format is also forced to Clear.
                        foreach (XmlElement e in webConfig.SelectNodes(xpath))
                        {
                            e.SetAttribute("enablePasswordRetrieval", "true");
                            e.SetAttribute("requiresQuestionAndAnswer", "false");
                            e.SetAttribute("passwordFormat", "Clear");
                        }
                        webConfig.Save(webConfigFileName);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could not check if compatible membership provider is configured: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Branches on the web.config auth mode, compared case-insensitively: Forms, Windows, None
        /// under OWIN, and everything else, including null. It then repairs the radio selection so
        /// that a disabled option is not left chosen.
        /// </summary>
        public override void Entering()
        {
            if (string.Equals(this.pParams.WebConfigAuthMode, "Forms", StringComparison.InvariantCultureIgnoreCase))
            {
                bool hasCorrectMembershipProviderFlag = this.hasCorrectMembershipProvider();

                rbAnonymous.Enabled = !pParams.ACL;
                rbFormsCookies.Enabled = hasCorrectMembershipProviderFlag;
                //Forms/Cookies
                cbBasic.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag;
                // CalDAV/CardDAV projects may use Digest even with ACL on.
                if (this.pParams.CalDav || this.pParams.CardDav)
                    cbDigest.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag;
                else
                    cbDigest.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag && !pParams.ACL;

                cbMsofba.Enabled = rbFormsCookies.Checked && hasCorrectMembershipProviderFlag && !pParams.ACL;               

                rbWindows.Enabled = false; 

                lblAspNetForms.Visible = lblNoteAspNetForms.Visible =  true;
                lblAspNetWindows.Visible = false;
                lblNoteAspNetWindows.Visible = !hasCorrectMembershipProviderFlag;
                if (lblNoteAspNetWindows.Visible)
                {
                    // When both notes are visible they are stacked below the option panel so they
                    // do not overlap.
                    lblNoteAspNetForms.Top = panelWithRbs.Bottom;
                    lblNoteAspNetWindows.Top = lblNoteAspNetForms.Bottom;
                }

                // Moves the option panel to sit directly under the Forms explanation label.
                panelWithRbs.Location = new Point(10, lblAspNetForms.Bottom);
            }
            else if (string.Equals(this.pParams.WebConfigAuthMode, "Windows", StringComparison.InvariantCultureIgnoreCase))
            {
                rbAnonymous.Enabled = false;
                cbDigest.Enabled = false;
                cbBasic.Enabled = false;
                rbFormsCookies.Enabled = false;
                cbMsofba.Enabled = false;

                rbWindows.Enabled = true;
                // Windows mode leaves Windows as the only usable choice and selects it.
                rbWindows.Checked = true;

                lblAspNetForms.Visible = lblNoteAspNetForms.Visible =  false;
                lblAspNetWindows.Visible = lblNoteAspNetWindows.Visible = true;
                panelWithRbs.Location = new Point(10, lblAspNetWindows.Bottom);
            }
            else if (string.Equals(this.pParams.WebConfigAuthMode, "None", StringComparison.InvariantCultureIgnoreCase) && pParams.IsOwinAuthMode)
            {
                //Comes here for OWIN projects when ISS is not in use.
                cbBasic.Enabled = rbFormsCookies.Checked;
                cbDigest.Enabled = rbFormsCookies.Checked;
                cbMsofba.Enabled = rbFormsCookies.Checked;
                // Under OWIN with auth mode None, Anonymous and Forms/Cookies keep their enabled
                // state; only Windows is switched off.
                rbWindows.Enabled = false;
            }
            else 
            {
                //anonymous
                if (this.pParams.WebConfigAuthMode == null || string.Equals(this.pParams.WebConfigAuthMode, "None", StringComparison.InvariantCultureIgnoreCase))
                {
                    rbWindows.Enabled = false; //Disable Windows authentication configration for anonymous IIS access.                    
                }

                bool hasCorrectMembershipProviderFlag = this.hasCorrectMembershipProvider();

                // A null auth mode disables Forms/Cookies outright. Any other value allows it with
                // a membership provider and no ACL, or for CalDAV/CardDAV.
                if (this.pParams.WebConfigAuthMode == null)
                {
                    rbFormsCookies.Enabled = false;
                }
                else
                {
                    rbFormsCookies.Enabled = ( hasCorrectMembershipProviderFlag && !pParams.ACL ) || pParams.CalDav ||
                                             pParams.CardDav;
                }
                rbAnonymous.Enabled = !pParams.ACL;
                // The chain gives Basic, Digest and MS-OFBA the same enabled state, which depends
                // on the Forms/Cookies choice and the rule above.
                cbBasic.Enabled = cbDigest.Enabled = cbMsofba.Enabled = rbFormsCookies.Checked && (( hasCorrectMembershipProviderFlag && !pParams.ACL ) || pParams.CalDav || pParams.CardDav);
                // Preselects Basic for CalDAV/CardDAV under Forms/Cookies, which also clears
                // Digest through the exclusivity handler. In every other case Basic ends up
                // unchecked.
                cbBasic.Checked = rbFormsCookies.Checked && (pParams.CalDav || pParams.CardDav);

                lblAspNetForms.Visible = lblNoteAspNetForms.Visible = lblAspNetWindows.Visible = false;
                // A fixed top offset is used because no explanation label is shown above the panel
                // in this branch.
                panelWithRbs.Location = new Point(10, 22);
                lblNoteAspNetWindows.Visible = !hasCorrectMembershipProviderFlag;
                if (lblNoteAspNetWindows.Visible)
                {
                    lblNoteAspNetWindows.Top = panelWithRbs.Bottom;                    
                }
            }

            // The array order sets the fallback preference: Anonymous first, then Forms/Cookies,
            // then Windows.
            RadioButton[] rbs = new RadioButton[] { rbAnonymous, rbFormsCookies, rbWindows };
            RadioButton rb = rbs.Where((RadioButton rbTmp) => rbTmp.Checked).FirstOrDefault();
            if (rb == null) //Anonymous
            {
                rb = rbAnonymous;
                rbAnonymous.Checked = true;
            }

            // When the selected option is disabled, the first enabled option in the order above is
            // checked instead. If none is enabled, nothing stays checked and SetSettings will ask
            // the user to choose.
            if ((rb != null) && (!rb.Enabled))
            {
                rb.Checked = false;
                RadioButton rbDefault = rbs.Where((RadioButton rbTmp)=>rbTmp.Enabled).FirstOrDefault();
                if( rbDefault != null) rbDefault.Checked = true;
            }

            // This check runs after the selection repair and shows its message each time Entering
            // takes this path.
            if (pParams.IsOwinAuthMode && !pParams.IsFormsCookiesCodeExisting)
            {
                rbFormsCookies.Enabled = false;
                MessageBox.Show("Forms/Cookies option is disabled becase 'app.UseCookieAuthentication' is not found in your Auth.config.cs");
            }

			if (wizardType == WizardType.CalDAVCardDAVServer)
			{
				cbMsofba.Checked = cbMsofba.Enabled = false;
			}
        }
        

        /// <summary>
        /// Paints the saved text for a control. The part up to and including the first '.' is drawn
        /// in bold at x=18, y=2, and the rest is word-wrapped in the regular font, grayed when the
        /// control is disabled. A text without a '.' makes Substring(-1) throw.
        /// </summary>
        private void DrawFirstBold(Graphics g, Control control)
        {
            try
            {
                
                Font font = control.Font;
                
                Font boldFont = new Font(font, FontStyle.Bold);
                Brush brush = control.Enabled ? SystemBrushes.FromSystemColor(control.ForeColor) : SystemBrushes.GrayText;
                float lineTop = 2;

                String txt = rbTexts[control.Name];
                String boldText = txt.Substring(0, txt.IndexOf('.') + 1);
                // The remainder keeps the leading '.' at index 0. Each drawn line starts one
                // character after the previous break, so that dot is skipped.
                txt = txt.Substring(txt.IndexOf('.'));
                // The appended space guarantees the last word ends at a recorded space index, so
                // the loop can draw it.
                txt += " ";
                g.DrawString(boldText, boldFont, brush, 18, lineTop);

                float width = g.MeasureString(boldText, boldFont).Width + 3;
                
                // Break positions. For example, ". Any user can access. " has spaces at 1, 5, 10,
                // 14 and 22.
                List<int> indexes = new List<int>();
                for (int i = 0; i < txt.Length; i++)
                    if (txt[i] == ' ')
                        indexes.Add(i);

                int lastWord = -1;
                int endOfLineWord = 0;
                do
                {
                    int firstWord = lastWord + 1;
                    for (int i = firstWord; i < indexes.Count; i++)
                    {
                        // Measures from the previous break to the candidate space. On the first
                        // line, width already holds the bold text plus a 3-pixel gap, so the
                        // regular text continues after it.
                        float textWidth = g.MeasureString(txt.Substring(endOfLineWord, indexes[i] - endOfLineWord), font).Width;
                        if (width + 18 + textWidth > control.Width)
                        {
                            // Steps back to the last word that still fit; a line holds at least
                            // one word.
                            lastWord = Math.Max(i - 1, firstWord);
                            break;
                        }
                        lastWord = i;
                    }
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                    // Draws the words after the previous break, up to and including the last one
                    // that fits. With the example and enough room, this is Substring(1, 22), the
                    // whole remainder.
                    g.DrawString(txt.Substring(endOfLineWord + 1, indexes[lastWord] - endOfLineWord), font, brush, width + 18, lineTop);
                    // Later lines start at the left margin of 18 instead of after the bold text.
                    width = 0;
                    endOfLineWord = indexes[lastWord];
                    lineTop += font.GetHeight();
                }
                while (lastWord < indexes.Count - 1);
                boldFont.Dispose();
            }
            catch (Exception e)
            {
                // Any failure, including a missing rbTexts entry, is rethrown wrapped with the
                // original as inner exception.
                throw new Exception("Error happend", e);
            }
        }

        private void rbAnonymous_Paint(object sender, PaintEventArgs e)
        {
            DrawFirstBold(e.Graphics, rbAnonymous);
        }
        private void rbWindows_Paint(object sender, PaintEventArgs e)
        {
            DrawFirstBold(e.Graphics, rbWindows);
        }

        /// <summary>
        /// Returns false only when web.config loads and has no membership/providers/add element. A
        /// missing file, or a load error reported in a message box, counts as true.
        /// </summary>
        private bool hasCorrectMembershipProvider()
        {
            string webConfigFileName = Path.Combine(pParams.ProjectRootFolder, "web.config");
            if (System.IO.File.Exists(webConfigFileName))
            {
                try
                {
                    XmlDocument webConfig = new XmlDocument();
                    webConfig.Load(webConfigFileName);
                    string xpath = "//membership/providers/add";
                    XmlElement xe = (XmlElement)webConfig.SelectSingleNode(xpath);

                    return xe != null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could not check if compatible membership provider is configured: " + ex.Message);
                }
            }
            //I don't know if general membership provider is compatible with login form
            return true;
        }

        protected void lblNoteAspNetWindows_Click(object sender, EventArgs e)
        {

        }

        protected void linkBasicSsl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the label's own Text to Process.Start, so the target opened is whatever text
            // the designer gave the link.
            Process.Start(((LinkLabel)sender).Text);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes designer-created components only on explicit disposal, not from a
            // finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AuthModeStepForExistingProject));
            this.lblAspNetForms = new System.Windows.Forms.Label();
            this.lblNoteAspNetForms = new System.Windows.Forms.Label();
            this.panelWithRbs = new System.Windows.Forms.Panel();
            this.linkBasicSsl = new System.Windows.Forms.LinkLabel();
            this.rbWindows = new System.Windows.Forms.RadioButton();
            this.rbAnonymous = new System.Windows.Forms.RadioButton();
            this.rbFormsCookies = new System.Windows.Forms.RadioButton();
            this.cbBasic = new System.Windows.Forms.CheckBox();
            this.cbDigest = new System.Windows.Forms.CheckBox();
            this.cbMsofba = new System.Windows.Forms.CheckBox();
            this.lblAspNetWindows = new System.Windows.Forms.Label();
            this.lblNoteAspNetWindows = new System.Windows.Forms.Label();
            this.lblNecessaryConfigFilesNotFound = new System.Windows.Forms.Label();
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
            this.lblNoteAspNetForms.Location = new System.Drawing.Point(18, 354);
            this.lblNoteAspNetForms.Name = "lblNoteAspNetForms";
            this.lblNoteAspNetForms.Size = new System.Drawing.Size(494, 68);
            this.lblNoteAspNetForms.TabIndex = 10;
            this.lblNoteAspNetForms.Text = resources.GetString("lblNoteAspNetForms.Text");
            // 
            // panelWithRbs
            // 
            this.panelWithRbs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelWithRbs.Controls.Add(this.linkBasicSsl);
            this.panelWithRbs.Controls.Add(this.rbWindows);
            this.panelWithRbs.Controls.Add(this.rbAnonymous);
            this.panelWithRbs.Controls.Add(this.rbFormsCookies);
            this.panelWithRbs.Controls.Add(this.cbBasic);
            this.panelWithRbs.Controls.Add(this.cbDigest);
            this.panelWithRbs.Controls.Add(this.cbMsofba);
            this.panelWithRbs.Location = new System.Drawing.Point(0, 102);
            this.panelWithRbs.Name = "panelWithRbs";
            this.panelWithRbs.Size = new System.Drawing.Size(529, 247);
            this.panelWithRbs.TabIndex = 11;
            // 
            // linkBasicSsl
            // 
            this.linkBasicSsl.AutoSize = true;
            this.linkBasicSsl.Location = new System.Drawing.Point(64, 101);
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
            this.rbWindows.Location = new System.Drawing.Point(18, 203);
            this.rbWindows.Name = "rbWindows";
            this.rbWindows.Size = new System.Drawing.Size(497, 59);
            this.rbWindows.TabIndex = 13;
            this.rbWindows.TabStop = true;
            this.rbWindows.Text = resources.GetString("rbWindows.Text");
            this.rbWindows.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbWindows.UseVisualStyleBackColor = true;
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
            this.rbAnonymous.Text = resources.GetString("rbAnonymous.Text");
            this.rbAnonymous.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbAnonymous.UseVisualStyleBackColor = true;
            // 
            // rbFormsCookies
            // 
            this.rbFormsCookies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbFormsCookies.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbFormsCookies.Location = new System.Drawing.Point(18, 37);
            this.rbFormsCookies.Name = "rbFormsCookies";
            this.rbFormsCookies.Size = new System.Drawing.Size(497, 20);
            this.rbFormsCookies.TabIndex = 2;
            this.rbFormsCookies.TabStop = true;
            this.rbFormsCookies.Text = resources.GetString("rbFormsCookies.Text");
            this.rbFormsCookies.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbFormsCookies.UseVisualStyleBackColor = true;
            // 
            // cbBasic
            // 
            this.cbBasic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBasic.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbBasic.Location = new System.Drawing.Point(45, 57);
            this.cbBasic.Name = "cbBasic";
            this.cbBasic.Size = new System.Drawing.Size(470, 44);
            this.cbBasic.TabIndex = 0;
            this.cbBasic.Text = resources.GetString("cbBasic.Text");
            this.cbBasic.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbBasic.UseVisualStyleBackColor = true;
            // 
            // cbDigest
            // 
            this.cbDigest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDigest.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbDigest.Location = new System.Drawing.Point(45, 118);
            this.cbDigest.Name = "cbDigest";
            this.cbDigest.Checked = true;
            this.cbDigest.Size = new System.Drawing.Size(457, 45);
            this.cbDigest.TabIndex = 0;
            this.cbDigest.Text = resources.GetString("cbDigest.Text");
            this.cbDigest.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbDigest.UseVisualStyleBackColor = true;
            // 
            // cbMsofba
            // 
            this.cbMsofba.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbMsofba.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbMsofba.Location = new System.Drawing.Point(45, 163);
            this.cbMsofba.Name = "cbMsofba";
            this.cbMsofba.Checked = true;
            this.cbMsofba.Size = new System.Drawing.Size(457, 50);
            this.cbMsofba.TabIndex = 0;
            this.cbMsofba.Text = resources.GetString("cbMsofba.Text");
            this.cbMsofba.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbMsofba.UseVisualStyleBackColor = true;
            // 
            // lblAspNetWindows
            // 
            this.lblAspNetWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAspNetWindows.Location = new System.Drawing.Point(18, 20);
            this.lblAspNetWindows.Name = "lblAspNetWindows";
            this.lblAspNetWindows.Size = new System.Drawing.Size(494, 33);
            this.lblAspNetWindows.TabIndex = 12;
            this.lblAspNetWindows.Text = "The Wizard has detected that your website is using Integrated Windows Authentica" +
                "tion. Your WebDAV Server can only use Windows authentication in this case.";
            this.lblAspNetWindows.Visible = false;
            // 
            // lblNoteAspNetWindows
            // 
            this.lblNoteAspNetWindows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoteAspNetWindows.Location = new System.Drawing.Point(18, 356);
            this.lblNoteAspNetWindows.Name = "lblNoteAspNetWindows";
            this.lblNoteAspNetWindows.Size = new System.Drawing.Size(494, 64);
            this.lblNoteAspNetWindows.TabIndex = 13;
            this.lblNoteAspNetWindows.Text = resources.GetString("lblNoteAspNetWindows.Text");
            this.lblNoteAspNetWindows.Visible = false;
            this.lblNoteAspNetWindows.Click += new System.EventHandler(this.lblNoteAspNetWindows_Click);
            // 
            // lblNecessaryConfigFilesNotFound
            // 
            this.lblNecessaryConfigFilesNotFound.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNecessaryConfigFilesNotFound.Location = new System.Drawing.Point(18, 422);
            this.lblNecessaryConfigFilesNotFound.Name = "lblNecessaryConfigFilesNotFound";
            this.lblNecessaryConfigFilesNotFound.Size = new System.Drawing.Size(494, 72);
            this.lblNecessaryConfigFilesNotFound.TabIndex = 13;
            this.lblNecessaryConfigFilesNotFound.Text = resources.GetString("lblNecessaryConfigFilesNotFound.Text");
            this.lblNecessaryConfigFilesNotFound.Visible = false;
            // 
            // AuthModeStepForExistingProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoteAspNetWindows);
            this.Controls.Add(this.lblAspNetWindows);
            this.Controls.Add(this.panelWithRbs);
            this.Controls.Add(this.lblNoteAspNetForms);
            this.Controls.Add(this.lblNecessaryConfigFilesNotFound);
            this.Controls.Add(this.lblAspNetForms);
            this.Name = "AuthModeStepForExistingProject";
            this.Size = new System.Drawing.Size(529, 475);
            this.panelWithRbs.ResumeLayout(false);
            this.panelWithRbs.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
