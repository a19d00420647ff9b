/*
 * Runs the first wizard page, where the user either requests a trial licence or states one is
 * already held. Next checks the e-mail and name boxes, sends the request through a WCF channel
 * configured from a file beside the assembly, then moves to Step2, or to Step3 when a licence is
 * already held; Back closes the hosting form.
 */
using System;
using System.Windows.Forms;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.RegistrationWizard;
using GalsaZa.WebDAV.Server.Wizard.WebRef;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Configuration;
using System.IO;

namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    public partial class Step1Control : RegStep
    {
        /// <summary>
        /// Created on the first proxy click and reused on later clicks.
        /// </summary>
        private SetProxyForm setProxyForm;

        public Step1Control()
        {
            InitializeComponent();
        }   

        public override void Next()
        {
            // Validation and the service call apply only to a trial request; with rbSetLic checked
            // the method drops straight to the state change below.
            if (this.rbNewLic.Checked)
            {
                // Each check trims the text first, so a box holding only spaces counts as empty;
                // the first empty box shows its message and leaves State unchanged.
                if (string.IsNullOrEmpty(this.tbEMail.Text.Trim()))
                {
                    MessageBox.Show(this, "Please fill in e-mail address field.", RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (string.IsNullOrEmpty(this.tbFirstName.Text.Trim()))
                {
                    MessageBox.Show(this, "Please fill in First Name field.", RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (string.IsNullOrEmpty(this.tbLastName.Text.Trim()))
                {
                    MessageBox.Show(this, "Please fill in Last Name field.", RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                

                try
                {
                    RequestTrialLicense();
                }
                catch (Exception ex)
                {
                    // Any failure, including the missing config file thrown by
                    // RequestTrialLicense, is shown in full and keeps the user on this step.
                    MessageBox.Show(this, ex.ToString(), RegistrationForm.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
            }
            
            this.State= this.rbNewLic.Checked ? GalsaZa.WebDAV.Server.Wizard.RegistrationWizard.State.Step2 : GalsaZa.WebDAV.Server.Wizard.RegistrationWizard.State.Step3;
        }

        /// <summary>
        /// Sends the trial licence request. Kept in its own method so that a missing type is
        /// reported by the caller's catch.
        /// </summary>
        private void RequestTrialLicense()
        {
            // Looks for the config file in the folder of the calling assembly's code base,
            // converted from a URI to a local path.
            string codeBase = new Uri(System.Reflection.Assembly.GetCallingAssembly().CodeBase).LocalPath;
            string txtConfigFile = Path.GetDirectoryName(codeBase);
            txtConfigFile = Path.Combine(txtConfigFile, "GalsaZa.WebDAV.Server.Wizard.dll.config");
            if (!File.Exists(txtConfigFile))
                throw new Exception("File not found: " + txtConfigFile);
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = txtConfigFile;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            // The endpoint named WSHttpBinding_IReg is read from that mapped config rather than
            // the application's own config; the factory is disposed once the call returns.
            using (ConfigurationChannelFactory<IReg> factory = new ConfigurationChannelFactory<IReg>("WSHttpBinding_IReg", config, null))
            {
                IReg reg = factory.CreateChannel();
                reg.GetEvaluationLicense(this.tbEMail.Text.Trim(), this.tbFirstName.Text.Trim(), this.tbLastName.Text.Trim());
            }
        }

        /// <summary>
        /// Close the wizard
        /// </summary>
        public override void Back()
        {
            Control findForm=this;
            // Walks up the Parent chain until it reaches the Form that hosts this step.
            while (!(findForm is Form))
                findForm = findForm.Parent;
            (findForm as Form).Close();
        }

        private void linkLicDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(this.linkLicDownload.Text);
        }

        private void rbSetLic_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise this handler, so the text boxes follow whichever one is now
            // checked.
            this.tbEMail.Enabled = this.tbFirstName.Enabled = this.tbLastName.Enabled = this.rbNewLic.Checked;
        }

        private void btnProxy_Click(object sender, EventArgs e)
        {
            if(this.setProxyForm==null)
                setProxyForm = new SetProxyForm();
            setProxyForm.ShowDialog(this);
        }
    }
}
