/*
 * Base for wizard pages: stores each page's help address and offers SetSettings, Entering and
 * SetButtons hooks that WizardForm calls while navigating, defaulting to acceptance and no-ops.
 */
using System;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public class Xstep : UserControl
    {
        protected ProcessingParams pParams;

        /// <summary>
        /// Gets HELP url.
        /// </summary>
        public Uri HelpUri { get; private set;}

        Xstep()
        {
        }

        public Xstep(Uri helpUrl)
        {
            HelpUri = helpUrl;
        }

        public virtual bool SetSettings()
        {
            return true;
        }

        public virtual void Entering(){}

        public virtual void SetButtons(Button btnBack, Button btnNext, Button btnCancel){}

    }
}
