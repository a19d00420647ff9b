/*
 * Calls LicenseManager.GetLicense on a UI thread through Dialogs.Run. Each test checks what it
 * returns, which message boxes appeared, and what licence sits in the current user's registry
 * under the current version's key. The constructor and Dispose both delete the current and older
 * version keys, so each test starts and ends without a stored licence. Every script ends by
 * clicking btnBack on the registration form, which makes GetLicense return null.
 */
using System;
using System.IO;
using GalsaZa.WebDAV.Server.Wizard.RegistrationWizard;
using Microsoft.Win32;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    /// <summary>
    /// The licence gate. No licence validates here (the engine stand-in refuses all), so each run ends
    /// in the registration form, which the test closes.
    /// </summary>
    public class LicenseManagerTests : IDisposable
    {
        const string Product = @"SOFTWARE\GalsaZa";
        const string CurrentKey = Product + @"\WebDAV Server Engine .NET (5.1.3321)";
        /// <summary>
        /// The two keys differ only by the version in parentheses. A licence under the older key is
        /// the one GetLicense may carry over.
        /// </summary>
        const string OlderKey = Product + @"\WebDAV Server Engine .NET (4.5.3120)";

        public LicenseManagerTests()
        {
            // Clearing first removes keys left by a run that stopped early. DeleteSubKeyTree with
            // false does not throw when a key is absent.
            Dispose();
            Registry.CurrentUser.CreateSubKey(Product).Dispose();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(CurrentKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(OlderKey, false);
        }

        static string StoredLicense()
        {
            // This returns null both when the key is missing and when it has no License value.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CurrentKey))
                return key == null ? null : (string)key.GetValue("License");
        }

        [Fact]
        public void WithoutAStoredLicenseTheRegistrationFormOpens()
        {
            // Starting from "unset" shows that GetLicense really returned null, not that the
            // assignment never ran.
            string license = "unset";
            var messages = Dialogs.Run(() => license = LicenseManager.GetLicense(false),
                Dialogs.Click<RegistrationForm>("btnBack"));

            Assert.Null(license);
            Assert.Empty(messages);
            Assert.Null(StoredLicense());
        }

        [Fact]
        public void AStoredLicenseIsValidatedBeforeTheFormOpens()
        {
            using (RegistryKey stored = Registry.CurrentUser.CreateSubKey(CurrentKey))
                stored.SetValue("License", "<License/>");
            string license = "unset";

            var messages = Dialogs.Run(() => license = LicenseManager.GetLicense(false),
                Dialogs.Click<RegistrationForm>("btnBack"));

            Assert.Null(license);
            // The stored value is checked and refused before the form opens, which yields exactly
            // one message.
            Assert.Equal(new[] { "The license is not valid." }, messages);
        }

        [Fact]
        public void ALicenseOfAnOlderVersionIsCopiedOnlyWhenValid()
        {
            using (RegistryKey stored = Registry.CurrentUser.CreateSubKey(OlderKey))
                stored.SetValue("License", "<License/>");
            string license = "unset";

            Dialogs.Run(() => license = LicenseManager.GetLicense(false),
                Dialogs.Click<RegistrationForm>("btnBack"));

            // The older licence does not validate, so nothing is written under the current key.
            Assert.Null(license);
            Assert.Null(StoredLicense());
        }

        [Fact]
        public void ALicenseFileIsSavedOnlyWhenValid()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<License/>");
            string license = "unset";

            // The script chooses to set a licence, goes to the next page, and enters the file path
            // and clicks Next, which shows the invalid-licence message. It then goes back twice to
            // leave the form.
            var messages = Dialogs.Run(() => license = LicenseManager.GetLicense(true),
                Dialogs.Click<RegistrationForm>("rbSetLic"),
                Dialogs.Click<RegistrationForm>("btnNext"),
                Dialogs.Click<RegistrationForm>("btnNext", "tbPath", file),
                Dialogs.Click<RegistrationForm>("btnBack"),
                Dialogs.Click<RegistrationForm>("btnBack"));

            Assert.Null(license);
            Assert.Equal(new[] { "The license is not valid." }, messages);
            Assert.Null(StoredLicense());
            // The temporary file is deleted only when every assertion above passed.
            File.Delete(file);
        }
    }
}
