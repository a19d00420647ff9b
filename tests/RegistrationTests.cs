/*
 * Loads the licence setup executable as an assembly and calls its non-public static Main in this
 * process, so Dialogs.Run can answer the registration form it shows. The test walks the form with
 * a scripted list of clicks, each filling a text box first where one is named, and checks every
 * message box raised, in order.
 */
using System;
using System.IO;
using System.Reflection;
using GalsaZa.WebDAV.Server.Wizard.RegistrationWizard;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.RegistrationWizard;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    public class RegistrationTests
    {
        static int RunLicenseSetup(params string[] args)
        {
            // Loading the executable instead of starting it keeps its forms in this process, where
            // the dialog driver can reach them; Main is non-public, hence the binding flags.
            MethodInfo main = Assembly.LoadFrom(Path.Combine(TestLayout.ProductDir, "VSWizard15", "bin", "SetGalsaZaWebDAVServerLicense.exe"))
                .GetType("SetGalsaZaWebDAVServerLicense.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // args is wrapped in an object array so that Main receives it as its single string[]
            // parameter instead of as separate arguments.
            return (int)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public void LicenseSetupChecksEachStepAndRefusesAnInvalidLicense()
        {
            // With no arguments Main returns 1 without showing the form.
            Assert.Equal(1, RunLicenseSetup());
            // A real, empty temporary file stands in as the licence file, and its name with
            // .missing appended gives a path that does not exist.
            string licenseFile = Path.GetTempFileName();
            int exitCode = -1;

            // The first three Next presses each leave one required field empty, giving messages 0
            // to 2; the proxy dialog is opened and cancelled without raising a message.
            var messages = Dialogs.Run(() => exitCode = RunLicenseSetup("license"),
                Dialogs.Click<RegistrationForm>("btnNext"),
                Dialogs.Click<RegistrationForm>("btnNext", "tbEMail", "user@mail.example"),
                Dialogs.Click<RegistrationForm>("btnNext", "tbFirstName", "Ann"),
                Dialogs.Click<RegistrationForm>("btnProxy"),
                Dialogs.Click<SetProxyForm>("btnCancel"),
                Dialogs.Click<RegistrationForm>("btnNext", "tbLastName", "Lee"),
                Dialogs.Click<RegistrationForm>("rbSetLic"),
                Dialogs.Click<RegistrationForm>("btnNext"),
                Dialogs.Click<RegistrationForm>("btnNext"),
                Dialogs.Click<RegistrationForm>("btnNext", "tbPath", licenseFile + ".missing"),
                Dialogs.Click<RegistrationForm>("btnNext", "tbPath", licenseFile),
                Dialogs.Click<RegistrationForm>("btnBack"),
                Dialogs.Click<RegistrationForm>("btnBack"));

            // Main still returns 0 after the user backs out past the refused licence.
            Assert.Equal(0, exitCode);
            Assert.Equal("Please fill in e-mail address field.", messages[0]);
            Assert.Equal("Please fill in First Name field.", messages[1]);
            Assert.Equal("Please fill in Last Name field.", messages[2]);
            // Mono's WCF has no ConfigurationChannelFactory: the trial request fails and the step says so.
            Assert.Contains("ConfigurationChannelFactory", messages[3]);
            Assert.Equal("Please specify path to license file.", messages[4]);
            Assert.Equal("License file not found.", messages[5]);
            // The empty file is refused as a licence, and only the start of that message is
            // checked.
            Assert.Contains("The license", messages[6]);
            Assert.Equal(7, messages.Count);
            File.Delete(licenseFile);
        }
    }
}
