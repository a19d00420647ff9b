/*
 * Generates a new WebDAV server project from a template and adds it to the Visual Studio solution
 * through the DTE automation object. The constructor fills the shared Params, and Generate runs
 * the template processor, sending its progress and rollback messages to an optional progress view.
 * On failure it rolls back and rethrows; on success it creates a solution when none holds
 * projects, then adds the generated .csproj.
 */
using System;
using System.IO;
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3304_15NetCoreWizard.Forms;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3304;
using EnvDTE;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3304_15NetCoreWizard.Generator
{
    public class NewProjectGenerator : GeneratorBase
    {
        private readonly DTE dte;
        private readonly string solutionName;
        private StepFinal stepFinalView;

        public NewProjectGenerator(
            DTE dte,
            string projectName, 
            string projectPath, 
            string solutionName,
            string targetFramework,
            string license)
        {
            this.solutionName = solutionName;
            this.dte = dte;
            // Set parameters.
            Params.ProjectName = projectName;
            Params.OutputDir = projectPath;
            Params.License = license;
            Params.SampleModelPath = Config.SampleModelPath;
            Params.PathToGalsaZaWebDavDll = Config.PathToGalsaZaWebDavDll;
        }

        private void RollBackStep(string message)
        {
            // Rollback messages go to the same Forward display, marked with a leading "-";
            // BeginInvoke queues the call on the view's UI thread without waiting.
            stepFinalView.BeginInvoke(new Action<string>(stepFinalView.Forward), "-" + message);
        }

        private void StepForward(string message)
        {
            stepFinalView.BeginInvoke(new Action<string>(stepFinalView.Forward), message);
        }


        public override bool Generate(object view)
        {
            TemplateProcessor templateProc = new TemplateProcessor();
            if (view != null)
            {
                // Keep the view that displays the progress.
                stepFinalView = view as StepFinal;
                // Subscribe to event. It allows to track the progress and check whether it's time to Rollback.
                templateProc.OnMessage += StepForward;
                templateProc.OnRollback += RollBackStep;
            }
            try
            {
                // Start project generation.
                templateProc.ProcessTemplate(Params);
            }
            //IF error occures, Rollback.
            catch
            {
                templateProc.RollBack();
                // The bare throw keeps the original exception for the caller after rollback, and
                // the solution is left untouched.
                throw;
            }

			string solutionFileName = GetSolutionFileName(solutionName, Params.ProjectName);
			// A solution is created only when the current one has no projects; otherwise the
			// project joins the open solution.
			if (dte.Solution.Projects.Count < 1) //! If there is no project.
				dte.Solution.Create(oneFolderHigher(Params.OutputDir, solutionName), solutionFileName);
			dte.Solution.AddFromFile(Path.Combine(Params.OutputDir, Params.ProjectName + ".csproj"), false);
			return true;
        }

        private string oneFolderHigher(string folder, string solutName)
        {
            // With a named solution the project folder sits inside the solution folder, so the
            // parent is used, e.g. C:\Sln\Proj gives C:\Sln.
            if (!string.IsNullOrEmpty(solutName))
                return Path.GetDirectoryName(folder);
            else
                return folder;
        }

        private string GetSolutionFileName(string solutName, string projectName)
        {
            if (!string.IsNullOrEmpty(solutName))
            {
                return solutName + ".sln";
            }
            else if (char.IsDigit(projectName[projectName.Length - 1])) // If digit
            {
                // Scans back over the name's trailing digits to reuse them, e.g. "App12" stops at
                // 'p' (index 2), giving "NetCoreWebDavApplication912.sln".
                var i = projectName.Length - 1;
                for (; i >= 0; i--)
                {
                    if (!char.IsDigit(projectName[i]))
                        break;
                }
                return "NetCoreWebDavApplication9" + projectName.Substring(i + 1, projectName.Length - i - 1) + ".sln";
            }
            else
                return "NetCoreWebDavApplication9.sln";
        }
    }
}
