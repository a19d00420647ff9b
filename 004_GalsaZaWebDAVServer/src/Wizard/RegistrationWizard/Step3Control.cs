/*
 * Takes the path of a licence file on the third wizard page and validates the file's contents.
 * Only if they pass does it store the text on the RegistrationForm passed to the constructor and
 * move to Step4. Back returns to Step1, and the Browse button fills the path box from a file
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    public partial class Step3Control : RegStep
    {
        private RegistrationForm registrationForm;


        public Step3Control(RegistrationForm regForm)
        {
            InitializeComponent();
            this.registrationForm = regForm;
        }

        public override void Next()
        {
            // The wait cursor is set and DoEvents lets it paint before the file is read; the
            // finally block clears it on every return path.
            this.UseWaitCursor = true;
            Application.DoEvents();
            try
            {
                if (string.IsNullOrEmpty(tbPath.Text.Trim()))
                {
                    MessageBox.Show(this, "Please specify path to license file.", RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!File.Exists(tbPath.Text))
                {
                    MessageBox.Show(this, "License file not found.", RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string xmlLicense;
                using (StreamReader sr = File.OpenText(tbPath.Text.Trim()))
                    xmlLicense = sr.ReadToEnd();
                
                try
                {
                    // The validator signals an invalid licence by throwing; its message is shown
                    // on the hosting form and State stays unchanged.
                    GalsaZa.WebDAV.Server.License.LicenseValidator.CheckLicenseIsValid(xmlLicense);
                }
                catch (Exception ex)
                {
                    Control findForm = this;
                    while (!(findForm is Form))
                        findForm = findForm.Parent;
                    UrlMessageBox.Show(findForm as Form, ex.Message, RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The licence text is stored before the state change, so it is in place when the
                // wizard moves to Step4.
                this.registrationForm.License = xmlLicense;
                this.State = GalsaZa.WebDAV.Server.Wizard.RegistrationWizard.State.Step4;
            }
            finally
            {
                this.UseWaitCursor = false;
            }
        }

        public override void Back()
        {
            this.State = GalsaZa.WebDAV.Server.Wizard.RegistrationWizard.State.Step1;
        }

        private void btSelectLicense_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.Filter = "License files (*.lic)|*.lic";
            dlgOpen.Title="Select license file.";
            if (!string.IsNullOrEmpty(tbPath.Text))
                dlgOpen.InitialDirectory = tbPath.Text;
            // The path box changes only when the dialog is confirmed with OK; cancelling keeps the
            // old text.
            if (dlgOpen.ShowDialog() == DialogResult.OK)
                this.tbPath.Text = dlgOpen.FileName;
        }


    }
}
