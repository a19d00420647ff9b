/*
 * Wizard step that picks what Visual Studio does when debugging starts: open the WebDAV URL in a
 * browser, open it as a network place through WScript, or keep current settings. Each time the
 * control is shown, it reads the project's web-server properties to decide whether to offer a
 * fixed port, and it builds the network-place path from the DAV location. SetSettings reads those
 * fields to fill the shared processing parameters, so it relies on the control having been shown
 * first.
 */
using System;
using EnvDTE;
using EnvDTE80;
using System.Windows.Forms;
using System.Collections.Generic;
using VsWebSite;
using Microsoft.VisualStudio.OLE.Interop;
using System.Runtime.InteropServices;
using System.Management;
using System.Security.Principal;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using System.IO;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// Start action control.
    /// </summary>
    public partial class StartAction : Xstep
    {
        private Project project;
        /// <summary>
        /// Set in StartAction_VisibleChanged and used by SetSettings for the network-place option.
        /// They stay null until the control is shown with an absolute DAV location.
        /// </summary>
        private string startProgram;
        private string startArguments;

        /// <summary>
        /// Default constructor.
        /// </summary> 
        public StartAction(ProcessingParams processingParams, Project project, Uri helpUrl)
            : base(helpUrl)
        {
            this.pParams = processingParams;
            this.project = project; 

            InitializeComponent();
            // The network-place details stay disabled until rbNetworkPlace is checked.
            panelSetStartAction.Enabled = false;
        }

        /// <summary>
        /// Fires when start action panel becomes visible for user.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void StartAction_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;

            if (project == null)
                return;

            // The port entry is shown only when the project debugs on the development server with
            // a dynamic port. It is seeded with the current port so the user can fix it.
            panelPort.Visible = false;

            List<Guid> projectTypes = project.GetProjectTypeGuids();
            if (projectTypes.Contains(EnvDTEProjectType.WebSite))
            {
                int webSiteType = (int)project.Properties.Item("WebSiteType").Value;
                if (webSiteType != 0)
                {
                    //File system Web site used.
                }
                else if ((bool)project.Properties.Item("EnableVsWebServer").Value)
                {

                    //Visual Studio Development Server used for debugging.
                    if ((bool)project.Properties.Item("EnableVsWebServerDynamicPort").Value)
                    {
                        panelPort.Visible = true;
                        tbPort.Text = project.Properties.Item("VsWebServerPort").Value.ToString();
                    }
                }
                else
                {
                    //IIS Server used for debugging.
                }
            }

            else if (projectTypes.Contains(EnvDTEProjectType.WebApplication))
            {
                bool useIIS = (bool)project.Properties.Item("WebApplication.UseIIS").Value;
                if (useIIS)
                {
                    //Local IIS server used for debugging.
                }
                else if (!String.IsNullOrEmpty((string)project.Properties.Item("WebApplication.DevelopmentServerCommandLine").Value))
                {
                    //Visual Studio development server used for debugging.
                    if ((bool)project.Properties.Item("WebApplication.AutoAssignPort").Value)
                    {
                        panelPort.Visible = true;
                        tbPort.Text = project.Properties.Item("WebApplication.DevelopmentServerPort").Value.ToString();
                    }
                }
                else
                {
                }
            }

            Uri davUrl = null;
            lbStartActionUrl.Text = pParams.DavUrlPrefix.TrimStart('/');
            // A DAV location that is not an absolute URI unchecks and disables the network-place
            // option, so SetSettings cannot select it.
            if (!Uri.TryCreate(pParams.DavLocation, UriKind.Absolute, out davUrl))
            {
                rbNetworkPlace.Checked = false;
                rbNetworkPlace.Enabled = false;
                panelSetStartAction.Visible = false;
                return;
            }

            rbNetworkPlace.Enabled = true;
            panelSetStartAction.Visible = true;

            // Builds a quoted UNC-style path. For an https location on port 8443 with path /dav/,
            // the result is "\\host@SSL@8443\DavWWWRoot\dav\" including the quotes. Trimming and
            // then re-adding the backslash leaves exactly one before the closing quote.
            startArguments = "\"\\\\" + davUrl.Host;
            if (davUrl.Scheme.ToLower() == "https")
                startArguments += "@SSL";
            startArguments += "@" + davUrl.Port;
            startArguments += (@"\DavWWWRoot\" + davUrl.PathAndQuery.TrimStart('/').Replace('/', '\\')).TrimEnd('\\') + "\\\"";
            lbStartActionNetworkPlace.Text = startArguments;
            startProgram = Environment.SystemDirectory + @"\WScript.exe";
        }

        private void rbNetworkPlace_CheckedChanged(object sender, EventArgs e)
        {
            panelSetStartAction.Enabled = ((RadioButton)sender).Checked;
        }

        public override bool SetSettings()
        {
            // All outputs are reset first, so "keep current settings" leaves these defaults.
            pParams.OpenWebDAVFolder = false;
            pParams.StartProgram = null;
            pParams.StartArguments = null;
            pParams.FixedDevelopmentServerPort = -1;

            if (rbUrl.Checked)
            {
                pParams.OpenWebDAVFolder = true;
            }
            else if (rbNetworkPlace.Checked)
            {
                pParams.StartProgram = startProgram;
                // WScript gets the .wsf script path in OutputDir first, then the network-place
                // path. A fixed port is passed only if the port entry was shown.
                pParams.StartArguments = "\"" + Path.Combine(pParams.OutputDir, "OpenWebDAVFolder.wsf") + "\" " + startArguments;
                pParams.FixedDevelopmentServerPort = panelPort.Visible ? int.Parse(tbPort.Text) : -1;
            }
            return true;
        }


    }
}
