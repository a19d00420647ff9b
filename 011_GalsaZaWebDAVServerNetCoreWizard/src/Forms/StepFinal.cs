using System;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms
{
    /// <summary>
    /// The final page, which shows the generation's progress: the .NET Framework wizard's.
    /// </summary>
    public class StepFinal : GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms.StepFinal
    {
        public StepFinal(Uri helpUrl) : base(helpUrl)
        {
        }
    }
}
