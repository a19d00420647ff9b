/*
 * Runs as Visual Studio's new-project wizard. It picks WebDAV or CalDAV/CardDAV, and listener or
 * not, from the first custom parameter, then requires a license. It reads the project name,
 * directory, solution name and framework version from the context array. It then builds a
 * WizardForm with a NewProjectGenerator and adjusts the DLL paths through
 * Connect.SetCorrectDotNetVersionBinFolder. The form's result is reported back through retval.
 */
using EnvDTE;
using GalsaZa.WebDAV.Server.Wizard.RegistrationWizard;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11
{
    /// <summary>
    /// Main class contains methods invoked by Visual Studio to manage WebDAV Wizard behavior.
    /// </summary>
    [ComVisible(true), Guid("9746ABD4-C561-40F7-AB8E-625CF28DBC1D")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "dTE")]
    public class WebDavWizard : IDTWizard
    {
        /// <summary>
        /// Runs the wizard that creates a new WebDAV or CalDAV/CardDAV server project.
        /// </summary>
        [ComVisible(true)]
        public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            try
            {
                bool listener = false;
                bool caldav = false;

                // "Listener" sets only listener, "CalDav" sets only caldav, and "CalDav.Listener"
                // sets both. Any other value, or an empty array, leaves both false, which gives a
                // plain WebDAV project.
                if (CustomParams.Length > 0)
                {
                    listener = (CustomParams[0].Equals("Listener"));
                    caldav = (CustomParams[0].Equals("CalDav"));
                    if (CustomParams[0].Equals("CalDav.Listener"))
                        listener = caldav = true;
                }
                
                string license = LicenseManager.GetLicense(false);
                // Without a license the wizard backs out before any form is shown.
                if (license == null)
                {
                    retval = wizardResult.wizardResultBackOut;
                    return;
                }

                WizardForm wizardForm = new WizardForm(caldav ? WizardType.CalDAVCardDAVServer : WizardType.WebDAVServer);
                String projectName = ContextParams[1].ToString();
                String projectDir = ContextParams[2].ToString();
                String solutionName = ContextParams[5].ToString();
                String netVersion = ContextParams[7].ToString();
                // This is a string comparison, so "2.0" backs out while "3.5" and "4.0" continue.
                if (netVersion.CompareTo("3.5") < 0)
                {
                    MessageBox.Show("Only .NET 3.5 and higher is supported.", WizardForm.FormHeader);
                    retval = wizardResult.wizardResultBackOut;
                    return;
                }

                // The name "Site" with the directory "C:\Dev\Site" gives
                // "C:\Dev\Site\Site.csproj".
                wizardForm.ProjectFile = System.IO.Path.Combine(projectDir, projectName + ".csproj");
                wizardForm.Generator = new NewProjectGenerator((Application as DTE), projectName, projectDir, solutionName, netVersion, license, listener, caldav);
                // This must follow the generator's creation, because it rewrites that generator's
                // Params paths before the dialog runs.
                Connect.SetCorrectDotNetVersionBinFolder(wizardForm.Generator.Params);
                wizardForm.ShowDialog();
                // The result is read before Dispose, while the form still exists.
                retval = wizardForm.Result;
                wizardForm.Dispose();
            }
            catch (Exception ex)
            {
                // The full exception text is shown, and retval reports failure to Visual Studio.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                retval = wizardResult.wizardResultFailure;
            }
        }

        public static void RegistrationRun()
        {
            // The returned license is discarded.
            LicenseManager.GetLicense(true);
        }
    }
}
