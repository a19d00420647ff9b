using System.Windows.Forms;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// A RegStep is an control with steps of registration.
    /// </summary>
    public partial class RegStep : UserControl
    {
        /// <summary>
        /// Creates the new instance of the RegStep object.
        /// </summary>
        protected RegStep()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Change state of this step.
        /// </summary>
        public virtual void Next()
        {
        }

        /// <summary>
        /// Default Back and Next leave State unchanged, so the same step is shown again.
        /// </summary>
        public virtual void Back()
        {
        }

        internal State State
        {
            // Valid only while the step sits on a RegistrationForm. Otherwise FindForm or the cast
            // fails.
            get
            {
                return ((RegistrationForm)this.FindForm()).State; ;
            }
            set
            {
                ((RegistrationForm)this.FindForm()).State = value;
            }
        }
    }
}
