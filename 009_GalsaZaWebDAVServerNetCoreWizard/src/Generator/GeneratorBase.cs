/*
 * Each generator owns one ProcessingParams object, exposed through Params, and each subclass
 * implements Generate against a view object.
 */
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;


namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator
{
    public abstract class GeneratorBase
    {
        private readonly ProcessingParams prms = new ProcessingParams();
        public ProcessingParams Params {
            get {
                return this.prms;
            }
        }

        public abstract bool Generate(object view);
    }
}
