using System;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms
{
    /// <summary>
    /// Base class for one page of the .NET Core wizard: the .NET Framework wizard's page, with the
    /// .NET Core processing parameters.
    /// </summary>
    public class Xstep : GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms.Xstep
    {
        protected new ProcessingParams pParams;

        public Xstep(Uri helpUrl) : base(helpUrl)
        {
        }
    }
}
