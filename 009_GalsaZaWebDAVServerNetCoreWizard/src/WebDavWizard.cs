/*
 * Runs as a Visual Studio new-project wizard. It first gets a validated engine license, then
 * checks the target framework. After that it passes project creation to WizardForm, with a
 * NewProjectGenerator built from the host's context parameters. RegistrationRun runs the same
 * license flow in standalone mode.
 */
using System;
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.RegistrationWizard;
using System.Runtime.InteropServices;
using EnvDTE;
using System.Windows.Forms;
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms;
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard
{
    /// <summary>
    /// Exposed to COM under a fixed GUID and implements the EnvDTE IDTWizard interface, whose
    /// Execute the host calls.
    /// </summary>
    [ComVisible(true)]
    [Guid("F34EABB1-286E-455B-BA08-C73189CE08D8") ]    
    public class WebDavWizard : IDTWizard
    {
        [ComVisible(true)]
        public void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            try
            {
                
                #region Get Server Engine License

                string license = LicenseManager.GetLicense(false);

                // A null license means the wizard was cancelled or its license failed validation,
                // so the wizard backs out without creating anything.
                if (license == null)
                {
                    retval = wizardResult.wizardResultBackOut;
                    return;
                }

                #endregion Get Server Engine License
                
                
                WizardForm wizForm = new WizardForm(WizardType.WebDAVServer);

                // These ContextParams indexes follow the EnvDTE new-project context layout: 1 is
                // the name, 2 the target folder, 5 the solution name and 7 the framework version.
                string projName = ContextParams[1].ToString();      // Project name
                string projDir = ContextParams[2].ToString();       // Project target path
                string solutionName = ContextParams[5].ToString();  // Solution name
                string frameworkVersion = ContextParams[7].ToString(); // Framework version

                // Uses plain string comparison, so "4.5" sorts before "4.6" and is rejected, while
                // "4.7.2" passes.
                if (frameworkVersion.CompareTo("4.6") < 0)
                {
                    MessageBox.Show("Only .NET 4.6 and higher is supported.", WizardForm.FormHeader);
                    retval = wizardResult.wizardResultBackOut;
                    return;
                }

                wizForm.ProjectFile = System.IO.Path.Combine(projDir, projName + ".csproj");
                // Application is cast with as, so a host object that is not a DTE reaches the
                // generator as null.
                wizForm.Generator = new NewProjectGenerator(Application as DTE, projName, projDir, solutionName, frameworkVersion, license);
                wizForm.ShowDialog();

                retval = wizForm.Result;
                wizForm.Dispose();
            }
            catch (Exception e)
            {
                // Any exception, including one from license handling, is shown in full and
                // reported to the host as failure.
                MessageBox.Show(e.ToString());
                
                retval = wizardResult.wizardResultFailure;
            }
        }
         
        /// <summary>
        /// Standalone entry point that skips the stored license, always opens the registration form
        /// and discards the returned key, which GetLicense has already saved if it was valid.
        /// </summary>
        public static void RegistrationRun()
        {
            LicenseManager.GetLicense(true);
        }
    }
}
