/*
 * Turns every template directive into a private Params field. The field's initializer casts
 * CallContext.LogicalGetData("Params") to the runtime type of the stored object, so templates can
 * read the settings TemplateProcessor placed there. The engine first calls StartProcessingRun to
 * take the code provider and start a fresh buffer. It then calls ProcessDirective once per
 * directive to append field code, then FinishProcessingRun, and finally the Get*ForProcessingRun
 * methods to collect class code, references and imports.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Microsoft.VisualStudio.TextTemplating;

namespace GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321
{
    public class SampleVarsDirective : DirectiveProcessor
    {
        /// <summary>
        /// Class code accumulated over one run's directives; a new buffer is made at each
        /// StartProcessingRun.
        /// </summary>
        private StringBuilder codeBuffer;
        private CodeDomProvider codeDomProvider;

        public override bool IsDirectiveSupported(string directiveName)
        {
            // Accepting every name means each directive in a template is treated as a Params
            // declaration.
            return true;
        }

        public override void StartProcessingRun(CodeDomProvider languageProvider, string templateContents, CompilerErrorCollection errors)
        {
            this.codeDomProvider = languageProvider;
            this.codeBuffer = new StringBuilder();
        }

        /// <summary>
        /// Each directive appends one private field "Params" whose initializer reads the
        /// ProcessingParams stored under "Params" in CallContext by ProcessTemplate.
        /// </summary>
        public override void ProcessDirective(string directiveName, IDictionary<string, string> arguments)
        {
            CodeMemberField paramsField = new CodeMemberField();
            CodeTypeReferenceExpression callContext = new CodeTypeReferenceExpression(typeof(CallContext));
            CodeMethodInvokeExpression logicalGetData = new CodeMethodInvokeExpression(callContext, "LogicalGetData", new CodePrimitiveExpression("Params"));
            paramsField.Name = "Params";
            // The declared type is the runtime type of whatever ProcessWithParams stored, for
            // example ProcessingParams.
            paramsField.Type = new CodeTypeReference(ParamsType);
            paramsField.Attributes = MemberAttributes.Private;
            paramsField.InitExpression = new CodeCastExpression(ParamsType, logicalGetData);

            CodeGeneratorOptions options = new CodeGeneratorOptions();
            options.BlankLinesBetweenMembers = true;
            options.IndentString = "    ";
            options.VerbatimOrder = true;
            options.BracingStyle = "C";

            using (StringWriter sw = new StringWriter(this.codeBuffer, CultureInfo.InvariantCulture))
            {
                // The provider from StartProcessingRun emits the field in the template's language,
                // and the writer appends it to codeBuffer instead of replacing earlier output.
                this.codeDomProvider.GenerateCodeFromMember(paramsField, sw, options);
            }
        }

        public override void FinishProcessingRun()
        {
            // Only the provider is released; codeBuffer is kept so GetClassCodeForProcessingRun
            // can still return it.
            this.codeDomProvider = null;
        }

        public override string GetClassCodeForProcessingRun()
        {
            return this.codeBuffer.ToString();
        }

        public override string GetPreInitializationCodeForProcessingRun()
        {
            return string.Empty;
        }

        public override string GetPostInitializationCodeForProcessingRun()
        {
            return string.Empty;
        }

        public override string[] GetReferencesForProcessingRun()
        {
            // The compiled template references this assembly so it can resolve the params type
            // used in the field's cast.
            return new string[] { this.GetType().Assembly.Location };
        }

        public override string[] GetImportsForProcessingRun()
        {
            // Importing the params type's namespace lets the generated field's short type name
            // compile.
            return new string[] { ParamsType.Namespace };
        }

        /// <summary>
        /// The type of the ProcessingParams that the running TemplateProcessor stored, so the
        /// generators of both versions share this directive.
        /// </summary>
        private static Type ParamsType
        {
            // Requires Params to be set in CallContext. With nothing stored, LogicalGetData
            // returns null and GetType throws a NullReferenceException, so directives work only
            // while ProcessWithParams is running.
            get { return CallContext.LogicalGetData("Params").GetType(); }
        }
    }
}
