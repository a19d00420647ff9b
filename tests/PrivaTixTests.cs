/*
 * Runs the registration helper executable under mono with HOME pointed at a fresh temporary
 * folder, then checks its exit codes and the install log it writes there.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    public class PrivaTixTests
    {
        static int Run(string home, params string[] args)
        {
            // The executable's path is quoted and the arguments are appended with spaces, so each
            // test argument must carry its own quoting.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(TestLayout.ProductDir, "VSWizard15", "bin", "PrivaTix.exe") + "\" " + string.Join(" ", args)) { UseShellExecute = false };
            // On mono the user's documents folder follows HOME, so the log lands in the test
            // folder.
            start.EnvironmentVariables["HOME"] = home;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void LogsTheRegistrationInTheUsersDocuments()
        {
            string home = TestLayout.NewFolder();
            string log = Path.Combine(home, "galsaza_install_log.txt");

            // With no arguments the tool exits with 1 and writes no log.
            Assert.Equal(1, Run(home));
            Assert.False(File.Exists(log));

            // A single quoted argument holding two paths joined by @; the run exits with 0 even
            // though one of its steps fails.
            Assert.Equal(0, Run(home, "\"/opt/GalsaZa@/opt/GalsaZa/Wizard/VSWizard\\\\\""));
            string text = File.ReadAllText(log);
            Assert.Contains(System.Environment.OSVersion.VersionString, text);
            // Here there is no Windows folder, so the GAC check is the step that fails, and the failure is logged.
            Assert.Contains("GAC_MSIL", text);
            Directory.Delete(home, true);
        }
    }
}
