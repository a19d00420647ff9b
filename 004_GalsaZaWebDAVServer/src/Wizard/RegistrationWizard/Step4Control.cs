/*
 * Shows the final confirmation page; Next sets State to Finished and Back returns to Step3, the
 * licence-file page.
 */
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// Registration wizard step 4, confirms the registration.
    /// </summary>
    public partial class Step4Control : RegStep
    {
        public Step4Control()
        {
            InitializeComponent();
        }


        public override void Next()
        {
            this.State = State.Finished;
        }

        public override void Back()
        {
            this.State = State.Step3;
        }
    }
}
