using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// Registration wizard step 2
    /// </summary>
    public partial class Step2Control : RegStep
    {
        public Step2Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Go to next step
        /// </summary>
        public override void Next()
        {
            // Step2 only tells the user to check their e-mail; Next always moves to the licence
            // file step.
            this.State = State.Step3;
        }

        /// <summary>
        /// Go back to previous step
        /// </summary>
        public override void Back()
        {
            // Returning to Step1 lets the user request again or switch to an existing licence.
            this.State = State.Step1;
        }
    }
}
