/*
 * Collects a proxy address, port and optional credentials, and on OK sets them as the process-wide
 * WebRequest.DefaultWebProxy. Cancel closes the dialog without touching the proxy, and an invalid
 * port keeps the dialog open.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.RegistrationWizard
{
    /// <summary>
    /// Proxy settings for the trial licence request. OK sets the process's default proxy, which
    /// the request's binding uses; an empty address removes the proxy.
    /// </summary>
    public class SetProxyForm : Form
    {
        private Label lblAddress;
        private TextBox tbAddress;
        private Label lblPort;
        private TextBox tbPort;
        private Label lblUserName;
        private TextBox tbUserName;
        private Label lblPassword;
        private TextBox tbPassword;
        private Button btnOk;
        private Button btnCancel;

        public SetProxyForm()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string address = tbAddress.Text.Trim();
            // A blank or whitespace-only address clears the default proxy and closes the dialog
            // without reading the port.
            if (address.Length == 0)
            {
                WebRequest.DefaultWebProxy = null;
                DialogResult = DialogResult.OK;
                return;
            }

            int port;
            // Rejects non-numeric ports and values outside 1–65535, such as "0" or "70000";
            // DialogResult stays unset, so the form remains open.
            if (!int.TryParse(tbPort.Text.Trim(), out port) || port < 1 || port > 65535)
            {
                MessageBox.Show(this, "Please specify a port between 1 and 65535.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            WebProxy proxy = new WebProxy(address, port);
            // Credentials are attached only when a user name is given; the password is used
            // untrimmed.
            if (tbUserName.Text.Trim().Length > 0)
            {
                proxy.Credentials = new NetworkCredential(tbUserName.Text.Trim(), tbPassword.Text);
            }
            WebRequest.DefaultWebProxy = proxy;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblAddress = new Label { Text = "Proxy address:", Location = new System.Drawing.Point(12, 15), AutoSize = true };
            this.tbAddress = new TextBox { Name = "tbAddress", Location = new System.Drawing.Point(110, 12), Size = new System.Drawing.Size(180, 20), TabIndex = 0 };
            this.lblPort = new Label { Text = "Port:", Location = new System.Drawing.Point(12, 41), AutoSize = true };
            this.tbPort = new TextBox { Name = "tbPort", Location = new System.Drawing.Point(110, 38), Size = new System.Drawing.Size(60, 20), TabIndex = 1 };
            this.lblUserName = new Label { Text = "User name:", Location = new System.Drawing.Point(12, 67), AutoSize = true };
            this.tbUserName = new TextBox { Name = "tbUserName", Location = new System.Drawing.Point(110, 64), Size = new System.Drawing.Size(180, 20), TabIndex = 2 };
            this.lblPassword = new Label { Text = "Password:", Location = new System.Drawing.Point(12, 93), AutoSize = true };
            this.tbPassword = new TextBox { Name = "tbPassword", Location = new System.Drawing.Point(110, 90), Size = new System.Drawing.Size(180, 20), TabIndex = 3, UseSystemPasswordChar = true };
            this.btnOk = new Button { Name = "btnOk", Text = "OK", Location = new System.Drawing.Point(134, 124), Size = new System.Drawing.Size(75, 23), TabIndex = 4 };
            this.btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new System.Drawing.Point(215, 124), Size = new System.Drawing.Size(75, 23), TabIndex = 5, DialogResult = DialogResult.Cancel };
            this.btnOk.Click += new EventHandler(this.btnOk_Click);

            this.Controls.AddRange(new Control[] { lblAddress, tbAddress, lblPort, tbPort, lblUserName, tbUserName, lblPassword, tbPassword, btnOk, btnCancel });
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 159);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Proxy";
        }
    }
}
