/*
 * Wizard step that asks for the HTTP path, under the web project, where the WebDAV server will
 * live, and checks whether the project runs on a site root. On Load it reads the project's browse
 * URL from the Visual Studio project properties, choosing the property name by project type. It
 * shows that URL in front of the path box and fills the description with the server root. Once the
 * parent form is shown it warns about a non-root project and, for development-server projects,
 * offers to set the virtual path to '/' and then re-runs the layout. SetSettings validates the
 * typed path and stores it in pParams.DavUrlPrefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using EnvDTE;
using EnvDTE80;
using System.Management;
using Microsoft.VisualStudio.Shell.Interop;
using System.Web.UI.WebControls;
using System.Security.Principal;
using System.Web.Configuration;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using VsWebSite;

using GalsaZa.WebDAV.Server.Exceptions;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// This step is used to select virtual path used for WebDAV server.
    /// </summary>
    public partial class StepAspNetControl : Xstep
    {
        /// <summary>
        /// Visual Studio project being extended; every browse-URL and virtual-path lookup reads its
        /// Properties.
        /// </summary>
        private Project project;

        /// <summary>
        /// Designer text of lbDescription, still holding the {0} placeholder, kept so the
        /// description can be formatted again after the virtual path changes.
        /// </summary>
        private string descriptionSave;

        /// <summary>
        /// Constructs new StepAspNetControl object.
        /// </summary>
        /// <param name="processingParams">
        /// A container for all necessary parameters for code generation.
        /// </param>
        /// <param name="project">Project object.</param>
        /// <param name="helpUrl">Help page URL</param>
        public StepAspNetControl( ProcessingParams processingParams, Project project, Uri helpUrl ):
            base(helpUrl)
        {
            // Stored before InitializeComponents, so an override of that virtual method already
            // sees the project.
            this.project = project;
            InitializeComponents();
            this.pParams = processingParams;
        }

        /// <summary>
        /// Protected virtual hook, so a derived step can replace or extend the designer layout.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            this.InitializeComponent();
        }

        protected void StepAspNetControl_Load( object sender, EventArgs e )
        {
            // Must run before FillParamsAndLayoutControls overwrites the label; a second call
            // after a virtual-path fix would otherwise format text with no {0} left.
            descriptionSave = lbDescription.Text;
            FillParamsAndLayoutControls();
            // Dialogs are deferred to the form's Shown event so they appear over a visible wizard;
            // FindForm is expected to return the hosting form at Load.
            this.FindForm().Shown += Form_Shown;
        }

        /// <summary>
        /// Detects project URL and server root. Layout controls.
        /// </summary>
        private void FillParamsAndLayoutControls()
        {
            // Detect project browse URL.
            List<Guid> projTypeGuids = project.GetProjectTypeGuids();
            // Web site projects and web application projects keep the browse URL under different
            // property names; any other type gets a message and leaves the controls untouched.
            if( projTypeGuids.Contains( EnvDTEProjectType.WebSite ) )
            {
                pParams.BrowseUrl = (string)project.Properties.Item( "BrowseURL" ).Value;
            }
            else if ( projTypeGuids.Contains( EnvDTEProjectType.WebApplication ) )
            {
                pParams.BrowseUrl = (string)project.Properties.Item("WebApplication.BrowseURL").Value;
            }
            else
            {
                MessageBox.Show( "Incorrect project type.", WizardForm.FormHeader );
                return;
            }
            
            lbBrowseUrl.Text = pParams.BrowseUrl.TrimEnd( new char[] { '/' } ) + "/";

            // Layout controls
            tbWebDavServerHttpPath.Left = lbBrowseUrl.Right - 3;
            // The text box starts 3 pixels left of the URL label's right edge and stretches to the
            // right edge of the description, so it reads as a continuation of the URL.
            tbWebDavServerHttpPath.Width = lbDescription.Right - tbWebDavServerHttpPath.Left;

            lbDescription.Text = string.Format( descriptionSave, GetServerRoot());
            // The note about OPTIONS and PROPFIND on the site root is shown only for root
            // projects; non-root ones get a dialog from Form_Shown instead.
            lbDescription.Visible = !IsProjectNonRoot();
        }

        private void Form_Shown( object sender, EventArgs e )
        {
            // Root projects need no warning.
            if( !IsProjectNonRoot())
            {
                return;
            }

            List<Guid> projTypeGuids = project.GetProjectTypeGuids();
            if( projTypeGuids.Contains( EnvDTEProjectType.WebSite ) )
            {
                // Any web site type other than the file-system (development server) type cannot
                // have its virtual path changed here, so only a warning is shown.
                if( ((prjWebSiteType)project.Properties.Item("WebSiteType").Value) != prjWebSiteType.prjWebSiteTypeCassini) // HTTP
                {
                    ServerVirtualPathWarning();
                }
                else   // File system.
                {
                    // File system site always will be started on random URL (httpruntime).
                    if( (bool)project.Properties.Item("EnableVsWebServer").Value ) // Cassini
                    {
                        if( FixServerVirtualPath() == DialogResult.Yes)
                        {
                            // Moves the development server to the site root, then re-reads the
                            // browse URL so the label, layout and description match the new root.
                            project.Properties.Item("VsWebServerVPath").Value = "/";
                            FillParamsAndLayoutControls();
                        }
                    }
                    else // File System + HTTP Runtime
                    {
                        ServerVirtualPathWarning();
                    }
                }

            }
            else if( projTypeGuids.Contains( EnvDTEProjectType.WebApplication ) )
            {
                // IIS-hosted applications cannot be fixed by the wizard; only a warning is
                // offered.
                if ( (bool) project.Properties.Item("WebApplication.UseIIS").Value)
                {
                    ServerVirtualPathWarning();
                }
                else
                {
                    // A non-empty development server command line marks the Visual Studio
                    // development server as in use, whose virtual path can be set to '/'.
                    if( !string.IsNullOrEmpty( (string)project.Properties.Item("WebApplication.DevelopmentServerCommandLine").Value ))
                    {
                        if (FixServerVirtualPath() == DialogResult.Yes)
                        {
                            project.Properties.Item("WebApplication.DevelopmentServerVPath").Value = "/";
                            FillParamsAndLayoutControls();
                        }
                    }
                    else
                    {
                        ServerVirtualPathWarning();
                    }
                }
            }
        }

        private void ServerVirtualPathWarning()
        {
            string message = string.Format( nonRootSiteMessageCanNotFix, GetBrowseUrl(), GetServerRoot().TrimEnd( new char[] { '/' } ) + "/" );
            // Yes/No with No as the default; any answer other than Yes closes the wizard form.
            DialogResult result = MessageBox.Show( message, this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
            if( result != DialogResult.Yes )
            {
                this.FindForm().Close();
            }
        }

        private DialogResult FixServerVirtualPath()
        {
            string message = string.Format(nonRootSiteMessageCanFix, GetBrowseUrl(), GetServerRoot().TrimEnd(new char[] { '/' }) + "/");
            // Yes/No/Cancel with Yes as the default: Yes applies the fix in the caller, No
            // continues unchanged, and Cancel closes the wizard. The result is returned so the
            // caller can tell Yes apart.
            DialogResult result = MessageBox.Show(message, this.FindForm().Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            
            if( result == DialogResult.Cancel )
            {
                this.FindForm().Close();
            }
            
            return result;
        }

        private string GetServerRoot()
        {
            string browseUrl = GetBrowseUrl();
            
            int start = browseUrl.IndexOf( '/', 8 );
            if( start == -1 )
            {
                return browseUrl;
            }

            return browseUrl.Substring( 0, start + 1 );
        }

        private string GetBrowseUrl()
        {
            List<Guid> projTypeGuids = project.GetProjectTypeGuids();
            if( projTypeGuids.Contains( EnvDTEProjectType.WebSite ) )
            {
                return (string)project.Properties.Item("BrowseURL").Value;
            }
            else if ( projTypeGuids.Contains( EnvDTEProjectType.WebApplication ) )
            {
                return (string)project.Properties.Item("WebApplication.BrowseURL").Value;
            }
            else
            {
                // Unlike FillParamsAndLayoutControls, which shows a message and returns, unknown
                // project types raise here.
                throw new ApplicationException( "Incorrect project type." );
            }
        }

        private bool IsProjectNonRoot()
        {
            string browseUrl = GetBrowseUrl();
            // Uses the same index-8 search as GetServerRoot.
            int start = browseUrl.IndexOf( '/', 8 );
            if( start == -1 )
            {
                return false;
            }

            return start != browseUrl.Length - 1;
        }

        /// <summary>
        /// Store controls state in pParams.
        /// </summary>
        /// <returns>
        /// true if validation was successfull, otherwise false.
        /// </returns>
        public override bool SetSettings()
        {
            // Strips spaces, forward slashes and backslashes from both ends, so " /DAV/ " becomes
            // "DAV"; a value made only of these characters becomes empty.
            string webDavLocation = this.tbWebDavServerHttpPath.Text.Trim( new char[] { ' ', '/', '\\', } );

            // Removes the error icon left by an earlier failed attempt before checking again.
            errorEmpty.Clear();
            if( string.IsNullOrEmpty( webDavLocation ) )
            {
                errorEmpty.SetError( this.tbWebDavServerHttpPath, errorPathEmpty );
                return false;
            }

            if( webDavLocation.Contains( "%" ) )
            {
                // The prompt quotes the untrimmed text box contents, and No is the default button.
                DialogResult result = MessageBox.Show( string.Format( warningPercent, this.tbWebDavServerHttpPath.Text ), this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
                if( result == DialogResult.No )
                {
                    return false;
                }
            }

            // Also matches '%', so a path containing '%' passes through both prompts and needs two
            // Yes answers.
            if( webDavLocation.IndexOfAny( new char[] { '%', '&', } ) != -1 )
            {
                DialogResult result = MessageBox.Show( string.Format( warningAmp, this.tbWebDavServerHttpPath.Text ), this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
                if( result == DialogResult.No )
                {
                    return false;
                }
            }

            // Only the trimmed value is stored, with no leading or trailing slash.
            pParams.DavUrlPrefix = webDavLocation;

            return true;
        }

        /// <summary>
        /// Error message that is displayed if user leaves the WebDAV Server Location field empty.
        /// </summary>
        const string errorPathEmpty = @"The WebDAV location path cannot be empty. If you wish to dedicate entire website to WebDAV use the Visual C# -> Web -> “ASP.NET WebDAV Server Application” wizard instead.";

        /// <summary>
        /// Warning message that is displayed if the WebDAV Server Location contains symbol '%'.
        /// </summary>
        const string warningPercent = @"You should not escape any characters in WebDAV path field. If you wish to specify any special characters you must specify them as is. For example to specify 'My Folder' do not write 'My%20Folder', write 'My Folder' instead.

Note that Microsoft Windows Shell (miniredirector) does not support '%' in WebDAV item names. You cannot name your items as 'Some%Folder'

Use '{0}' as your WebDAV server location?";

        /// <summary>
        /// Warning message that is displayed if the WebDAV Server Location contains symbol '&' or '%'.
        /// </summary>
        const string warningAmp = @"To allow '&' and '%' in ASP.NET 2.0, IIS 7 the 'VerificationCompatibility'= dword:00000001 must be set under the key: HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ASP.NET

To allow '&' and '%' in ASP.NET 4.x set the configuration\system.web\httpRuntime@requestPathInvalidCharacters = '' in web.config.

Use '{0}' as your WebDAV server location?";

        /// <summary>
        /// Warning message that is displayed if the ASP.NET project root is non-root.
        /// </summary>
        const string nonRootSiteMessageCanFix = @"The Wizard has detected that your web project is non-root:

{0}

Microsoft Office and other WebDAV clients may not function with non-root WebDAV server. Microsoft Office may open documents as read-only. It submits OPTIONS and PROPFIND requests to site root ({1}) and require the server to respond properly to those requests.

It is recommended to configure your project to run on site root ({1}) before adding WebDAV support.

Set the Visual Studio Development Sever Virtual Path to '/'?";

        /// <summary>
        /// Warning message that is displayed if ASP.NET project root is non-root.
        /// </summary>
        const string nonRootSiteMessageCanNotFix = @"The Wizard has detected that your web project is non-root:

{0}

Microsoft Office and other WebDAV clients may not function with non-root WebDAV server. Microsoft Office may open documents as read-only. It submits OPTIONS and PROPFIND requests to site root ({1}) and require the server to respond properly to those requests.

It is recommended to configure your project to run on site root ({1}) before adding WebDAV support. Continue this Wizard?";
    }
}
