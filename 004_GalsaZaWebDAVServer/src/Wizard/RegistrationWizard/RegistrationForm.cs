/*
 * Runs a four-step registration wizard in which State picks which RegStep control fills the upper
 * panel. The Next and Previous buttons call the current step's Next or Back, which can change
 * State through RegStep.State, and then ChangeView swaps the view. Step controls are created on
 * first use and cached by type, so a revisited step keeps its entries. Reaching State.Finished
 * closes the form, and the caller then reads License.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// A RegForm is a window with steps of registration
    /// </summary>
    public partial class RegistrationForm : Form
    {
        // RegStep for showing at RegForm
        private RegStep step;

        /// <summary>
        /// Creates the new instance of the RegForm object.
        /// </summary>
        public RegistrationForm()
        {
            // State is set before InitializeComponent so the Load handler shows the first step.
            this.State = State.Step1;
            InitializeComponent();
        }

        internal static string AppName = "GalsaZa WebDAV Server Engine for .Net Registration";

        internal State State { get; set; }

        private void RegistrationForm_Load(object sender, EventArgs e)
        {
            // Building steps is skipped inside the designer.
            if (!DesignMode)
            {
                ChangeView();
            }
        }

        /// <summary>
        /// Holds one instance per step type, filled lazily by GetControl.
        /// </summary>
        private Dictionary<Type, RegStep> controls = new Dictionary<Type, RegStep>(4);

        private void ChangeView()
        {
            try
            {
                // Finished has no control of its own, so it is handled before GetControl, which
                // would throw for it.
                if (this.State == State.Finished)
                {
                    Close();
                    return;
                }
                if (step != null) step.Hide();
                step = GetControl(this.State);
                if (step != null)
                {
                    this.smallContainer.Panel1.Controls.Add(step);
                    step.Dock = DockStyle.Fill;
                    // The new step stays hidden while the buttons are relabelled and is shown at
                    // the end. On Step1 Previous reads Close, and on Step4 Next reads Close while
                    // Previous is hidden.
                    step.Hide();
                }
                if (this.State == State.Step4) btnNext.Text = "&Close";
                btnBack.Text = this.State == State.Step1 ? "&Close" : "< &Previous";
                btnBack.Visible = !(this.State == State.Step4);
                step.Show();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Gets a RegStep depending on the registration state.
        /// </summary>
        /// <param name="st">State of the registration.</param>
        /// <returns>Step of registration</returns>
        private RegStep GetControl(State st)
        {
            Type type = null;
            switch (st)
            {
                case State.Step1:
                    type = typeof(Step1Control);
                    if (!controls.ContainsKey(type))
                        controls.Add(type, new Step1Control());
                    break;
                case State.Step2:
                    type = typeof(Step2Control);
                    if (!controls.ContainsKey(type))
                        controls.Add(type, new Step2Control());
                    break;
                case State.Step3:
                    type = typeof(Step3Control);
                    // Only the third step receives the form itself.
                    if (!controls.ContainsKey(type))
                        controls.Add(type, new Step3Control(this));
                    break;
                case State.Step4:
                    type = typeof(Step4Control);
                    if (!controls.ContainsKey(type))
                        controls.Add(type, new Step4Control());
                    break;
            }

            // A state with no case, such as Finished, leaves type null and throws.
            if (type != null)
                return controls[type];
            else throw new ArgumentNullException();
        }

        /// <summary>
        /// Opens the purchase page with the system's default handler.
        /// </summary>
        private void btnBuy_Click(object sender, EventArgs e)
        {
            //Buy license
            Process.Start("http://www.license-shop.example/server/buy");
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // The step may update State, and ChangeView then shows whichever step State now names.
            this.GetControl(this.State).Back();
            ChangeView();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            this.GetControl(this.State).Next();
            ChangeView();
        }

        /// <summary>
        /// Property for getting activation key.
        /// </summary>
        public string License { get; set; }
    }
}
