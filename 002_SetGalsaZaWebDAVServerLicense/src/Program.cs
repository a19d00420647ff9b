using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


namespace SetGalsaZaWebDAVServerLicense
{
    /// <summary>
    /// Entry point for setting license in a separate process
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Sets license in a separate process
        /// </summary>
        /// <param name="args">
        /// Set <b>license</b> to run the wizard.
        /// </param>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                // With no argument the process exits with code 1; an unrecognised argument still
                // returns 0.
                return 1;
            }

            if (string.CompareOrdinal(args[0], "license") == 0)
            {
                try
                {

                    // Must be attached before RunRegWizard is called, or the wizard assembly could
                    // fail to load before the handler exists.
                    AppDomain.CurrentDomain.AssemblyResolve += currentDomain_AssemblyResolve;

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    RunRegWizard();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }

                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Loads GalsaZa.WebDAV.Server.Wizard assembly.
        /// </summary>
        /// <param name="sender">Loader object.</param>
        /// <param name="args">Arugments object.</param>
        /// <returns>Returns loaded assembly.</returns>
        static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("GalsaZa.WebDAV.Server.Wizard", StringComparison.InvariantCultureIgnoreCase))
            {
                // Loads the wizard DLL from the folder of the calling assembly's code base, not
                // from the current working directory.
                return Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath), "GalsaZa.WebDAV.Server.Wizard.dll"));
            }

            // Returning null lets other handlers or the default failure path handle every other
            // assembly.
            return null;
        }
        
        /// <summary>
        /// Runs the wizard to set the license code.
        /// </summary>
        static void RunRegWizard()
        {
            // Kept in its own method so the JIT resolves the wizard assembly only when this runs,
            // after the AssemblyResolve handler is attached in Main.
            GalsaZa.WebDAV.Server.Wizard4_5_3120_11.WebDavWizard.RegistrationRun();
        }
    }
}
