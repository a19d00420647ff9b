/*
 * Generates a project by running the sample TemplateProcessor on Params, then adds the resulting
 * .csproj to the Visual Studio solution through DTE, first creating a solution when none has
 * projects. When a view is supplied, progress and rollback messages are posted asynchronously to
 * the StepFinal page. A processing failure triggers the processor's RollBack and the exception is
 * rethrown, so no solution changes are made.
 */
using System;
using EnvDTE;
using GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator
{
    /// <summary>
    /// Populates project with template sources.
    /// </summary>
    public class NewProjectGenerator : GeneratorBase
    {        
        readonly DTE dte;
        StepFinal finalStep;
        readonly string solutionName;

        public NewProjectGenerator(DTE dte, string projectName, string projectPath, string solutionName,string targetFramework, string license)
        {            
            this.solutionName = solutionName;
            this.dte = dte;            
            Params.ProjectName = projectName;
            Params.OutputDir = projectPath;
            Params.License = license;
            Params.SampleModelPath = Config.SampleModelPath;
            Params.PathToGalsaZaWebDavDll = Config.PathToGalsaZaWebDavDll;
        }

        void RollBackStep(string message)
        {            
            // The "-" prefix is the only thing distinguishing rollback messages from progress
            // messages sent to the same Forward method. BeginInvoke queues the call on the UI
            // thread without waiting for it.
            finalStep.BeginInvoke(new Action<string>(finalStep.Forward), "-" + message);
        }

        void StepForward(string message)
        {            
            finalStep.BeginInvoke(new Action<string>(finalStep.Forward), message);
        }

        public override bool Generate(object view)
        {
            GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321.TemplateProcessor processor = new NetCoreSampleGenerator5_1_3321.TemplateProcessor();

            // Without a view, no handlers are subscribed, so finalStep is never used.
            if (view != null)
            {
                finalStep = view as GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms.StepFinal;
                processor.OnMessage += StepForward;
                processor.OnRollback += RollBackStep;
            }
            
            try
            {
                processor.ProcessTemplate(Params);
            }
            catch
            {
                processor.RollBack();
                throw;
            }

            string solutionFileName = GetSolutionFileName(solutionName, Params.ProjectName);
            
            // A solution is created only when the open solution has no projects; otherwise the
            // project joins the current solution.
            if(dte.Solution.Projects.Count<1)
                dte.Solution.Create(oneFolderHigher(Params.OutputDir,solutionName), solutionFileName);

            
            
            dte.Solution.AddFromFile(System.IO.Path.Combine(Params.OutputDir, Params.ProjectName+ ".csproj"), false);

            return true;
        }

        /// <summary>
        /// For example, "C:\Src\MySol\MyProj" with a solution name gives "C:\Src\MySol"; with an
        /// empty name the folder is returned unchanged.
        /// </summary>
        private string oneFolderHigher(string folder, string solutionName)
        {
            if (!String.IsNullOrEmpty(solutionName))
            {
                return System.IO.Path.GetDirectoryName(folder);
            }
            return folder;
        }

        private string GetSolutionFileName(string solutionName, string projectName)
        {
            if (!string.IsNullOrEmpty(solutionName))
            {
                return solutionName + ".sln";
            }
            // projectName must be non-empty, since its last character is read. For example,
            // "WebApp12" scans back to the 'p', and the trailing digits produce
            // "NetCoreWebDavApplication912.sln". A name without trailing digits falls through to
            // the fixed default.
            if (Char.IsDigit(projectName[projectName.Length - 1]))
            {
                int startPos;
                for (startPos = projectName.Length-1; startPos >= 0; --startPos)
                    if (!Char.IsDigit(projectName[startPos]))
                        break;
                
                return "NetCoreWebDavApplication9" + projectName.Substring(startPos+1)+ ".sln";
            }
            return "NetCoreWebDavApplication9.sln";
        }
        
    }
}
