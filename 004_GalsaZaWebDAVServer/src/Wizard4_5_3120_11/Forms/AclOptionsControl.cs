/*
 * A wizard step that collects the anonymous-access account and the domain, then writes them into
 * the shared processing parameters. Static jobs on background threads fill DataSingleton with the
 * domain names (an LDAP search) and the local user names (a WMI query). Load waits for the domain
 * list before filling the combo box, so RunThreadToGetDomains must have been started before this
 * step loads. Picking a combo entry fetches and caches that entry's user names, then builds a
 * default account name that is not yet in that list. SetSettings stores either that generated name
 * or the browsed account, together with the password.
 */
using System;
using System.Windows.Forms;
using System.DirectoryServices.AccountManagement;
using System.Threading;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using System.DirectoryServices;
using System.Management;
using System.Collections.Generic;
using System.Linq;
using CubicOrange.Windows.Forms.ActiveDirectory;
using System.Runtime.InteropServices;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    public partial class AclOptionsControl : Xstep
    {
        /// <summary>
        /// Base account name; GenerateUniqueUserName appends 1, 2, ... to it while the name is
        /// already taken.
        /// </summary>
        private const string defaultUserName = "WebDAV_anonymous";
        /// <summary>
        /// Domain-qualified name built by GenerateUniqueUserName; SetSettings uses it when the
        /// create-new option is checked.
        /// </summary>
        private string newAccountName;

        public AclOptionsControl(ProcessingParams processingParams, Uri helpUrl)
            : base(helpUrl)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // SetSettings writes the chosen account and domain into this object.
            pParams = processingParams;
        }

        // Index of "Local Machine" item on combo box.
        int localMachineInd;

        // Text for Create new Windows account for anonymous access.
        string rbCreateNewWindowsAccountText = "Create new Windows account for anonymous access: <USERNAME>";

        // Contains pairs - domain names and dictionaries with corresponding group/user names.
        static readonly Dictionary<string, List<string>> domainsUsers = new Dictionary<string, List<string>>();
        private void AclOptionsControl_Load(object sender, EventArgs e)
        {
            // Fills the combo only once, so a repeated Load does not add duplicate entries.
            if (this.cmbDomains.Items.Count == 0)
            {
                // Polls every 200 ms until DataSingleton reports the domain list ready; the list
                // is filled by the job that RunThreadToGetDomains starts.
                while (!DataSingleton.Instance.DomainListFormed)
                {
                    Thread.Sleep(200);
                }
                foreach (string domain in DataSingleton.Instance.DomainList)
                    this.cmbDomains.Items.Add(domain);
                // The machine name is added after all domains and its index is kept, so other
                // methods can tell the local entry apart; with two domains it sits at index 2.
                localMachineInd = this.cmbDomains.Items.Add(System.Environment.MachineName);
                // Setting the index raises cmbDomains_SelectedIndexChanged, which loads the users
                // for the first entry and builds its default account name.
                this.cmbDomains.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The thread is a background thread, so it does not keep the process alive if the wizard
        /// closes first.
        /// </summary>
        internal static void RunThreadToGetDomains()
        {
            Thread thrd = new Thread(GetDomainsJob);
            thrd.Priority = ThreadPriority.AboveNormal;
            thrd.IsBackground = true;
            thrd.Start();
        }
        
        private static void GetDomainsJob()
        {
            DataSingleton.Instance.DomainList = FindAllDomains();
        }

        internal static void RunThreadToGetLocalUsers()
        {
            Thread thrd = new Thread(GetLocalUsersJob);
            thrd.Priority = ThreadPriority.AboveNormal;
            thrd.IsBackground = true;
            thrd.Start();
        }

        private static void GetLocalUsersJob()
        {
            DataSingleton.Instance.LocalUsers = GetLocalObjects(ObjectTypes.Users);
        }

        /// <summary>
        /// Reads the configuration naming context from rootDSE and searches it for entries that
        /// carry a NETBIOSName, keeping the first dnsroot of each in upper case. A COMException
        /// ends the search and returns whatever names were already collected, which may be none.
        /// </summary>
        private static List<string> FindAllDomains()
        {
            List<string> domainList = new List<string>(1);
            try
            {
                DirectoryEntry rootDse = new DirectoryEntry("LDAP://rootDSE");
                string configNamingContext = rootDse.Properties["configurationNamingContext"].Value.ToString();
                DirectoryEntry searchRoot = new DirectoryEntry("LDAP://" + configNamingContext);
                DirectorySearcher search = new DirectorySearcher(searchRoot);
                search.Filter = "(NETBIOSName=*)";
                search.PropertiesToLoad.Add("dnsroot");
                search.PropertiesToLoad.Add("ncname");
                SearchResultCollection result = search.FindAll();
                foreach (SearchResult sr in result)
                {
                    string dnsRoot = sr.Properties["dnsroot"][0].ToString();
                    domainList.Add(dnsRoot.ToUpper());
                }
            }
            catch (COMException) {}
            return domainList;
        }

        /// <summary>
        /// Searches the whole given domain for objects of class user, or Group. The page size makes
        /// the search return more results than a single server page, and the first name value of
        /// each object is returned.
        /// </summary>
        public List<string> GetAllObjects(string domain, ObjectTypes type)
        {
            string ldapStr = "LDAP://" + domain;
            using (DirectoryEntry searchRoot = new DirectoryEntry(ldapStr))
            {
                DirectorySearcher search = new DirectorySearcher(searchRoot);
                search.Filter = "(objectClass=" + (type == ObjectTypes.Groups ? "Group" : "user") + ")";
                search.PageSize = 1000;
                SearchResultCollection result = search.FindAll();
                List<string> localUsers = new List<string>(result.Count);
                foreach (SearchResult sr in result)
                    localUsers.Add(sr.Properties["name"][0].ToString());
                return localUsers;
            }
        }

        /// <summary>
        /// With anonymous access off, both login and password become null. The domain is the
        /// selected combo entry, or null if nothing is selected. The method returns true in every
        /// case.
        /// </summary>
        public override bool SetSettings()
        {
            if (ckBoxAllowAnonymousAccess.Checked)
            {
                pParams.AnonymousUserLogin = rbCreateNewWindowsAccount.Checked ? newAccountName : tbAccountName.Text;
                pParams.AnonymousUserPassword = tbPassword.Text;
            }
            else
            {
                pParams.AnonymousUserLogin = null;
                pParams.AnonymousUserPassword = null;
            }

            pParams.Domain = this.cmbDomains.SelectedItem != null ? this.cmbDomains.SelectedItem.ToString() : null;

            return true;
        }

        private void ckBoxAllowAnonymousAccess_CheckedChanged(object sender, EventArgs e)
        {
            // One checkbox sets the enabled state of all the account controls at once.
            panelAccounts.Enabled = tbAccountName.Enabled = tbPassword.Enabled = tbConfirmPassword.Enabled = 
                btnBrowseAccounts.Enabled = ckBoxGrantRead.Enabled = ckBoxGrantWrite.Enabled = lblAcName.Enabled = lblPswrd.Enabled = lblCnfrmPswrd.Enabled = ckBoxAllowAnonymousAccess.Checked;
            // Re-applies the radio-button rule, so the name and password fields stay enabled only
            // when "use following account" is chosen.
            if (ckBoxAllowAnonymousAccess.Checked) rbUseFollowingAccount_CheckedChanged(sender, e);
        }


        /// <summary>
        /// Returns null instead of throwing when the lookup raises PrincipalOperationException.
        /// </summary>
        private static UserPrincipal FindUser(string name)
        {
            try
            {
                return UserPrincipal.FindByIdentity(GetPrincipalContext(), IdentityType.Name, name);
            }
            catch (PrincipalOperationException) //When domain controller is down
            {
                return null;
            }
        }

        private static PrincipalContext GetPrincipalContext()
        {
            // The domain context is created on first use and then shared by all later lookups.
            if (PrincipalContext == null)
                PrincipalContext = new PrincipalContext(ContextType.Domain);
            return PrincipalContext;
        }

        private static PrincipalContext PrincipalContext { set; get; }

        private void rbUseFollowingAccount_CheckedChanged(object sender, EventArgs e)
        {
            tbConfirmPassword.Enabled = btnBrowseAccounts.Enabled = tbPassword.Enabled = tbAccountName.Enabled = this.rbUseFollowingAccount.Checked;
        }

        private void btnBrowseAccounts_Click(object sender, EventArgs e)
        {
            try
            {
                DirectoryObjectPickerDialog dlg = new DirectoryObjectPickerDialog();
                dlg.AllowedObjectTypes = ObjectTypes.Users;
                dlg.DefaultObjectTypes = ObjectTypes.Users;
                dlg.AllowedLocations = Locations.All;
                // The picker opens at the local computer when the machine entry is selected in the
                // combo box, and at the joined domain otherwise.
                dlg.DefaultLocations = localMachineInd == cmbDomains.SelectedIndex ? Locations.LocalComputer : Locations.JoinedDomain;
                dlg.MultiSelect = false;
                dlg.TargetComputer = null;

                DialogResult res = dlg.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    DirectoryObject obj = dlg.SelectedObject;
                    if (obj == null)
                        return;
                    string domain = this.cmbDomains.Items[this.cmbDomains.SelectedIndex].ToString();
                    // Prefixes the picked name with the selected combo entry, giving DOMAIN\name.
                    // Any exception from the dialog is shown in a message box.
                    this.tbAccountName.Text = domain + "\\" + obj.Name;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private static List<string> GetLocalObjects(ObjectTypes type)
        {
            List<string> names = new List<string>();
                try
                {
                    // Limits the WMI query to Win32_Group or Win32_UserAccount entries whose
                    // Domain equals this machine's name. On an error the message is shown and the
                    // names gathered so far are returned.
                    SelectQuery query = new SelectQuery(String.Concat("Win32_", type == ObjectTypes.Groups ? "Group" : "UserAccount"), String.Concat("Domain='", Environment.MachineName, "'"));
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                    foreach (ManagementObject account in searcher.Get())
                        names.Add(account["Name"].ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            return names;
        }

        private void GenerateUserList(string selected)
        {
            try
            {
                // The static cache is keyed by combo entry, so each entry is looked up once and
                // the result is shared by all instances of this control.
                if (!domainsUsers.ContainsKey(selected))
                    if (localMachineInd != cmbDomains.SelectedIndex)
                    {
                        List<string> users = GetAllObjects(selected, ObjectTypes.Users);
                        domainsUsers.Add(selected, users);
                    }
                    else
                    {
                        // For the machine entry, waits for the local-users job started by
                        // RunThreadToGetLocalUsers. Its key, the machine name, is the same text as
                        // the combo entry.
                        while (!DataSingleton.Instance.UserListFormed)
                        {
                            Thread.Sleep(200);
                        }
                        domainsUsers.Add(Environment.MachineName, DataSingleton.Instance.LocalUsers);
                    }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Checks the name against the users GenerateUserList found for the selected domain, if it
        /// found any.
        /// </summary>
        private void GenerateUniqueUserName(string selected)
        {
            string defUserName = defaultUserName;
            int j = 1;
            // The comparison ignores case. If the cached list holds WebDAV_anonymous and
            // webdav_anonymous1, the loop tries 1 and then 2, giving WebDAV_anonymous2. If nothing
            // was cached, the base name is kept.
            while (domainsUsers.ContainsKey(selected) && domainsUsers[selected].Contains(defUserName, StringComparer.OrdinalIgnoreCase))
            {
                defUserName = defaultUserName + j.ToString();
                j++;
            }
            newAccountName = selected + "\\" + defUserName;
            // The template's placeholder is replaced with the qualified name, so the radio button
            // shows the exact account that will be created.
            rbCreateNewWindowsAccount.Text = rbCreateNewWindowsAccountText.Replace("<USERNAME>", newAccountName);
        }

        private void cmbDomains_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selected = this.cmbDomains.Items[this.cmbDomains.SelectedIndex].ToString();
            // The user list must be cached before the unique-name check; otherwise the check finds
            // no list and keeps the base name.
            GenerateUserList(selected);
            GenerateUniqueUserName(selected);
        }
    }
}
