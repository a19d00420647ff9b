/*
 * Base for generators: holds one ProcessingParams instance that derived classes fill through
 * Params, and declares Generate for a view object.
 */
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator
{
    public abstract class GeneratorBase
    {
        readonly ProcessingParams prms = new ProcessingParams();
        public ProcessingParams Params
        {
            get { return prms; }
        }
        
        public abstract bool Generate(object view);
    }
}
