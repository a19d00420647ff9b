/*
 * Serves the T4 engine for TemplateProcessor.TransformTemplate, one Host per model file. The
 * caller sets TemplateFile, and the engine then asks the host to resolve paths, assemblies and the
 * directive processor. The engine reports errors, the output extension and the encoding back to
 * it, and the caller reads Errors afterward. Relative names are tried first as given and then
 * against the template's folder. Every directive name resolves to SampleVarsDirective, which is
 * how templates get their Params field.
 */
using Microsoft.VisualStudio.TextTemplating;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321
{
    //https://msdn.microsoft.com/ru-ru/library/microsoft.visualstudio.texttemplating.itexttemplatingenginehost.aspx
    //https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.texttemplating.directiveprocessor(v=vs.100).aspx

    /// <summary>
    /// Implements T4 templates host.
    /// </summary>
    internal class Host : ITextTemplatingEngineHost
    {
        /// <summary>
        /// Reads an include only from a path that File.Exists accepts as given, never against the
        /// template folder. On a miss, content stays empty and the method returns false. Location
        /// is always empty.
        /// </summary>
        public bool LoadIncludeText(string requestFileName, out string content, out string location)
        {
            content = string.Empty;
            location = string.Empty;
            if (File.Exists(requestFileName))
            {
                content = File.ReadAllText(requestFileName);

                return true;
            }
            return false;
        }

        public string ResolveAssemblyReference(string assemblyReference)
        {
            if (File.Exists(assemblyReference))
            {
                return assemblyReference;
            }
            // This fallback joins the name with the template's folder, so TemplateFile must be set
            // before a relative reference is resolved.
            string path = Path.Combine(Path.GetDirectoryName(TemplateFile), assemblyReference);
            if (File.Exists(path))
            {
                return path;
            }

            // An unresolved reference yields an empty string rather than an exception.
            return "";
        }

        public System.Type ResolveDirectiveProcessor(string processorName)
        {
            // Whatever processor name a template asks for, SampleVarsDirective handles it.
            return typeof(SampleVarsDirective);
        }

        public string ResolvePath(string fileName)
        {
            if (fileName == null)
            {
                throw new System.ArgumentNullException("the file name cannot be null");
            }
            if (File.Exists(fileName))
            {
                return fileName;
            }
            string path = Path.Combine(Path.GetDirectoryName(TemplateFile), fileName);
            if (File.Exists(path))
            {
                return path;
            }

            // Unlike ResolveAssemblyReference, an unresolved name comes back unchanged rather than
            // empty.
            return fileName;
        }

        public string ResolveParameterValue(string directiveId, string processorName, string parameterName)
        {
            if (directiveId == null)
            {
                throw new System.ArgumentNullException("the directiveId cannot be null");
            }

            if (processorName == null)
            {
                throw new System.ArgumentNullException("the processorName cannot be null");
            }

            if (parameterName == null)
            {
                throw new System.ArgumentNullException("the parameterName cannot be null");
            }

            // The host supplies no parameter values, so after the null checks every lookup yields
            // an empty string.
            return string.Empty;
        }

        /// <summary>
        /// No domain of its own: the engine then runs templates in the current AppDomain, which is
        /// what lets the generated Params field read CallContext data set by TemplateProcessor.
        /// </summary>
        public System.AppDomain ProvideTemplatingAppDomain(string content)
        {
            return null;
        }

        /// <summary>
        /// Stays null until the engine calls LogErrors; TransformTemplate checks HasErrors on it
        /// after ProcessTemplate returns.
        /// </summary>
        public CompilerErrorCollection Errors { get; set; }
        public void LogErrors(CompilerErrorCollection errors)
        {
            this.Errors = errors;
        }

        public string FileExtension { get; set; }
        public void SetFileExtension(string extension)
        {
            this.FileExtension = extension;
        }

        public Encoding FileEncoding { get; set; }
        public void SetOutputEncoding(Encoding encoding, bool fromOutputDirective)
        {
            // fromOutputDirective is ignored, so whichever encoding is set last is kept.
            this.FileEncoding = encoding;
        }

        /// <summary>
        /// Host option values.
        /// For description see http://msdn.microsoft.com/en-us/library/microsoft.visualstudio.texttemplating.itexttemplatingenginehost.getoptioncore
        /// </summary>
        public object GetHostOption(string optionName)
        {
            // Only CacheAssemblies is answered, with true; any other option gets null.
            switch (optionName)
            {
                case "CacheAssemblies":
                    return true;
                default: return null;
            }
        }

        public IList<string> StandardAssemblyReferences
        {
            get
            {
                // A new array on every get: the assembly holding System.Uri, this generator's own
                // assembly so templates can reach its types, and the T4 engine's assembly.
                return new[]
                {
                    typeof(System.Uri).Assembly.Location,
                    typeof(Host).Assembly.Location,
                    typeof(Engine).Assembly.Location
                };
            }
        }

        public IList<string> StandardImports
        {
            get
            {
                // Generated template classes import only System here; SampleVarsDirective adds the
                // params type's namespace.
                return new[] { "System" };
            }
        }

        public string TemplateFile { get; set; }
    }
}
