/*
 * Gets a license key for the WebDAV server engine by reading it from a per-user registry key, then
 * from the keys of other versions, and finally by asking the user through the registration form.
 * Each candidate is checked with LicenseValidator.CheckLicenseIsValidAsync, waited on
 * synchronously. A license that is accepted from another version's key or from the form is written
 * back to the current version's key. The key name depends on ServerVersion, which loads the
 * assembly at Config.PathToGalsaZaWebDavDll.
 */
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator;
using GalsaZa.WebDAV.Server.License;
using GalsaZa.WebDAV.Server.Wizard.RegistrationWizard;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.RegistrationWizard
{
    internal static class LicenseManager
    {
        /// <summary>
        /// The key is per user and per version, for example "SOFTWARE\GalsaZa\WebDAV Server Engine
        /// .NET (5.1.3304)".
        /// </summary>
        static readonly string RegAppKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET (" + ServerVersion + ")";

        /// <summary>
        /// Reads the License value from the current version's key, creating the key if it is
        /// absent, and tries GetOldLicense when the value is missing. Any exception is shown in a
        /// message box and null is returned, so callers treat registry errors like having no
        /// license.
        /// </summary>
        private static string GetLicenseFromReg()
        {
            string license;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegAppKey))
                {
                    license = (string)key.GetValue("License");
                }
                if (license == null) license = GetOldLicense();
                return license;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return null;
        }

        private static string GetOldLicense()
        {
            string license = null;
            // Cuts off the last path segment, so SOFTWARE\GalsaZa\WebDAV Server Engine .NET (x)
            // gives the root SOFTWARE\GalsaZa.
            string rootRegAppKey = RegAppKey.Remove(RegAppKey.LastIndexOf("\\", StringComparison.Ordinal));
            string[] subRegAppKeys = Registry.CurrentUser.OpenSubKey(rootRegAppKey).GetSubKeyNames();
            if (subRegAppKeys.Length > 0)
            {
                // find 4.6 subkeys if exist
                string v46Key = RegAppKey.Substring(RegAppKey.LastIndexOf("\\", StringComparison.Ordinal) + 1);
                // Keeps only the name before " (", so the key of every version of this product
                // matches the prefix.
                v46Key = v46Key.Remove(v46Key.IndexOf(" ("));
                List<string> subkeys46 = new List<string>();
                foreach (string t in subRegAppKeys)
                {
                    if (t.StartsWith(v46Key)) subkeys46.Add(t);
                }
                // find a license
                for (int i = subkeys46.Count - 1; i >= 0; i--)
                {
                    // Keys are tried from the last name returned by GetSubKeyNames back to the
                    // first. The current version's own key also matches, but its License value is
                    // already known to be missing.
                    RegistryKey oldKey = Registry.CurrentUser.OpenSubKey(Path.Combine(rootRegAppKey, subkeys46[i]));
                    license = (string)oldKey.GetValue("License");
                    if (!string.IsNullOrEmpty(license))
                    {
                        // validate the old license
                        try
                        {
                            // A license that fails validation throws, and the loop moves on to the
                            // next key. A valid one is copied to the current version's key and
                            // ends the search. If all candidates fail, the value read from the
                            // last key tried is returned, and GetLicense validates any non-empty
                            // result again.
                            LicenseValidator.CheckLicenseIsValidAsync(license).Wait();
                            SaveLicenseToReg(license);
                        }
                        catch
                        {
                            continue;
                        }
                        break;
                    }
                }
            }
            return license;
        }

        /// <summary>
        /// With standAlone false, a stored license is returned if it validates, and an invalid one
        /// is reported before the wizard opens. With standAlone true, the registry is skipped and
        /// the wizard always runs. Returns null when the wizard yields no license or its license
        /// fails validation. Only a validated new license is saved.
        /// </summary>
        public static string GetLicense(bool standAlone)
        {
            if (!standAlone)
            {
                string license = GetLicenseFromReg();
                if (!string.IsNullOrEmpty(license))
                {
                    try
                    {
                        LicenseValidator.CheckLicenseIsValidAsync(license).Wait();
                        return license;
                    }
                    catch (Exception ex)
                    {
                        UrlMessageBox.Show(null, ex.Message, RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            string newLicense = RunRegistrationWizard(standAlone);

            if (newLicense == null)
            {
                return null;
            }

            try
            {
                LicenseValidator.CheckLicenseIsValidAsync(newLicense).Wait();
            }
            catch (Exception ex)
            {
                UrlMessageBox.Show(null, ex.Message, RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            SaveLicenseToReg(newLicense);
            return newLicense;
        }


        /// <summary>
        /// ShowInTaskbar is set only for standalone runs. The License property read after the modal
        /// dialog returns is the result, and GetLicense treats null as cancellation.
        /// </summary>
        private static string RunRegistrationWizard(bool standAlone)
        {
            RegistrationForm f = new RegistrationForm();
            f.ShowInTaskbar = standAlone;
            f.ShowDialog();
            return f.License;
        }

        /// <summary>
        /// Overwrites the License value in the current version's key. Failures are only shown in a
        /// message box, and callers continue as if the value were saved.
        /// </summary>
        private static void SaveLicenseToReg(string license)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegAppKey))
                {
                    key.SetValue("License", license);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        static string serverVersion = null;
        public static string ServerVersion
        {
            // Loads the assembly once and caches its version, trimming trailing zeros and then a
            // trailing dot, so 5.1.3304.0 becomes 5.1.3304.
            get { return serverVersion ?? (serverVersion = Assembly.LoadFrom(Config.PathToGalsaZaWebDavDll).GetName().Version.ToString().TrimEnd('0').TrimEnd('.')); }
        }

    }
}
