/*
 * Obtains a license string for the server, checking the current user's registry first and falling
 * back to the registration wizard. The registry key name includes the server DLL's version, so
 * each server version keeps its own license. When the current key has no license, sibling keys
 * with the same product prefix are searched for an older license that still validates. GetLicense
 * checks every license it returns with LicenseValidator.CheckLicenseIsValid, and licenses taken
 * from the wizard or from older keys are written back to the current key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using GalsaZa.WebDAV.Server.License;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// Manger for checking license.
    /// </summary>
    internal static class LicenseManager
    {
        /// <summary>
        /// Server assembly version.
        /// </summary>
        public static string ServerVersion
        {
            get
            {
                // The version is read by loading the server DLL. Trailing zeros are trimmed, then
                // a trailing dot, so 4.5.3120.0 becomes 4.5.3120 and 4.5.3120.10 becomes
                // 4.5.3120.1.
                if (serverVersion == null)
                {
                    //Get DLL version
                    serverVersion = Assembly.LoadFrom(Wizard4_5_3120_11.Generator.Config.PathToGalsaZaWebDavDll).GetName().Version.ToString().TrimEnd('0').TrimEnd('.');
                }
                return serverVersion;
            }
        }

        /// <summary>
        /// Static initializers run in declaration order, so this line computes ServerVersion first.
        /// The null initializer of serverVersion below then clears the value cached here, and the
        /// next ServerVersion read loads the DLL again.
        /// </summary>
        private static readonly string RegAppKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET (" + ServerVersion + ")";
        private static string serverVersion = null;

        
        /// <summary>
        /// Get license from a registry
        /// </summary>
        private static string GetLicenseFromReg()
        {
            try
            {
                // CreateSubKey opens the key or creates it empty, so a first run reaches
                // GetOldLicense instead of failing.
                using (RegistryKey equationKey = Registry.CurrentUser.CreateSubKey(RegAppKey))
                {
                    string license = (string)equationKey.GetValue("License");
                    return (license != null) ? license : GetOldLicense();
                }
            }
            catch (Exception ex)
            {
                // Any registry error is shown and turned into null, which makes GetLicense fall
                // through to the wizard.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        private static string GetOldLicense()
        {
            string result = null;

            // For the key SOFTWARE\GalsaZa\WebDAV Server Engine .NET (4.5), mypath is
            // SOFTWARE\GalsaZa and rafpath below becomes WebDAV Server Engine .NET, the prefix
            // that sibling keys are matched against.
            string mypath = RegAppKey.Remove(RegAppKey.LastIndexOf(@"\", StringComparison.Ordinal));
            string[] licenseKeys = Registry.CurrentUser.OpenSubKey(mypath).GetSubKeyNames();
            if (licenseKeys.Length != 0)
            {
                string rafpath = RegAppKey.Substring(RegAppKey.LastIndexOf(@"\", StringComparison.Ordinal) + 1);
                rafpath = rafpath.Remove(rafpath.IndexOf(" ("));
                List<string> l = new List<string>();
                foreach (string st in licenseKeys)
                    if (st.StartsWith(rafpath)) l.Add(st);

                // Candidates are tried from the last name in the list to the first, and the first
                // license that validates is copied to the current key. If none validates, result
                // keeps the value read from l[0], and GetLicense validates it again before use.
                for (int i = l.Count - 1; i >= 0; i--)
                {
                    string myl = Path.Combine(mypath, l[i]);
                    RegistryKey myKey = Registry.CurrentUser.OpenSubKey(myl);
                    result = (string)myKey.GetValue("License");
                    try
                    {
                        LicenseValidator.CheckLicenseIsValid(result);
                        SaveLicenseToReg(result);
                        break; //break if license valid
                    }
                    catch { }
                }
            }
            return result;
        }

        /// <summary>
        /// Find or create license.
        /// </summary>
        /// <param name="standAlone">Run as stand alone applicaation.</param>
        /// <returns>License.</returns>
        public static string GetLicense(bool standAlone)
        {
            // A stand-alone run skips the registry and always shows the wizard.
            if (!standAlone)
            {
                //First, look in the registry. Current license file should be there.
                //If previous license is not there then user will need to re-run the application.
                string regLicense = GetLicenseFromReg();

                if (regLicense != null)
                {
                    try
                    {
                        LicenseValidator.CheckLicenseIsValid(regLicense);
                        return regLicense;
                    }
                    catch (Exception ex)
                    {
                        // A stored license that fails validation is reported, and the wizard is
                        // shown instead.
                        UrlMessageBox.Show(null, ex.Message, RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            //Run wizard if first server run, license is not valid, or license expired.
            string license = RunRegistrationWizard(standAlone);

            if (license == null)
            {
                return null;
            }
            else
            {
                try
                {
                    LicenseValidator.CheckLicenseIsValid(license);
                }
                catch (Exception e)
                {
                    UrlMessageBox.Show(null, e.Message, RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                // Only a license that passed validation is saved, so the registry check on the
                // next run can succeed.
                SaveLicenseToReg(license);
                return license;
            }

        }

        /// <summary>
        /// Show registration wizard.
        /// </summary>
        /// <param name="standAlone">Run as stand alone applicaation.</param>
        private static string  RunRegistrationWizard(bool standAlone)
        {
            // ShowDialog blocks until the form closes, and the result is whatever its License
            // property holds then.
            RegistrationForm RegForm = new RegistrationForm();
            RegForm.ShowInTaskbar = standAlone;
            RegForm.ShowDialog();
            return RegForm.License;
        }

        /// <summary>
        /// Save license to registry.
        /// </summary>
        private static void SaveLicenseToReg(string license)
        {
            try
            {
                // Write errors are shown but not rethrown, so GetLicense still returns the
                // validated license.
                using (RegistryKey equationKey = Registry.CurrentUser.CreateSubKey(RegAppKey))
                {

                    equationKey.SetValue("License", license);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
