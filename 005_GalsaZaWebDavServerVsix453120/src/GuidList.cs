/*
 * Holds the package GUID string and the menu command-set GUID string, which is also parsed once
 * into a Guid for building menu command IDs.
 */
#define DEBUG

using System;

namespace GalsaZa.WebDav.Server.Vsix4_5_3120
{
    static class GuidList
    {
        // VSix project.
        public const string guidVSPackage2012PkgString  = "3b3b52f0-9eba-4ea7-a770-5f94716791ba";
        /// <summary>
        /// guidWizardPackage2010Project is parsed from this string, so changing it changes the
        /// command set of every registered menu command.
        /// </summary>
        public const string guidVSPackage2012CmdSetString = "509131a3-c363-4295-90f5-0864a022ca00";

        // WizardPackage2010 project.
        public static readonly Guid guidWizardPackage2010Project =
            new Guid(guidVSPackage2012CmdSetString);
    };
}
