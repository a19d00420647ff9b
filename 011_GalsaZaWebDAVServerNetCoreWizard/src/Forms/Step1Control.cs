/*
 * Collects the first wizard page's storage choice (file system or SQL database), the storage
 * folder and the sample-data flag, and writes them into the shared ProcessingParams when
 * SetSettings is called. The folder box starts with a default under the project path and can be
 * changed through a folder dialog. For file-system storage, CanGoWithNtfs checks the text in
 * order: length, illegal characters, rooted path, non-empty folder confirmation, then drive
 * format. The first failure is reported through both the inline error label and the ErrorProvider.
 * For database storage, a LocalDB connection is tried and only a warning is shown on failure; the
 * page still accepts the choice.
 */
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms
{
    /// <summary>
    /// This is a first page of wizard. User choose where data should be stored.
    /// </summary>
    public class Step1Control : Xstep
    {
        /// <summary>
        /// One dialog instance is reused across Browse clicks, so its last SelectedPath is
        /// overwritten before each display.
        /// </summary>
        FolderBrowserDialog fldrBrwsDialog;
        /// <summary>
        /// Project folder passed in by the wizard; used for the default storage location and as the
        /// dialog's fallback start folder.
        /// </summary>
        string projectPath;

        /// <summary>
        /// Contructor. Sets processing parameters and default project path.
        /// </summary>
        /// <param name="processingParams">Processing parameters.</param>
        /// <param name="projectPath">Default file storage path.</param>
        /// <param name="helpUrl">Page which contains documentation about this step of wizard.</param>
        public Step1Control(ProcessingParams processingParams, string projectPath, Uri helpUrl)
            : base(helpUrl)
        {            
            InitializeComponent();

            this.pParams = processingParams;
            // Kept only as a field here; the textbox is filled later in the Load handler, after
            // the controls exist.
            this.projectPath = projectPath;
            fldrBrwsDialog = new FolderBrowserDialog();                      
        }
        
        /// <summary>
        /// Fills the textbox with the default storage path.
        /// </summary>
        private void Step1Control_Load(object sender, EventArgs e)
        {            
            if (!string.IsNullOrEmpty(projectPath))
            {
                // For example, a projectPath of "C:\Proj" yields
                // "C:\Proj\App_Data\WebDAV\Storage". With an empty or null projectPath the textbox
                // keeps its designer value.
                tbFileStorageLocation.Text = Path.Combine(projectPath, "App_Data\\WebDAV\\Storage");
            }            
        }

        /// <summary>
        /// Opens file dialog suggesting to choose folder in which storage will be created.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Opens the dialog at the typed folder when it already exists, otherwise at the
            // project folder, so a half-typed or new path does not become the start location.
            fldrBrwsDialog.SelectedPath = Directory.Exists(tbFileStorageLocation.Text) ?
                tbFileStorageLocation.Text : projectPath;

            if (fldrBrwsDialog.ShowDialog(this) == DialogResult.OK)
                tbFileStorageLocation.Text = fldrBrwsDialog.SelectedPath;
        }

        /// <summary>
        /// This method set process parameters
        /// </summary>
        /// <returns>True when success, otherwise false</returns>
        public override bool SetSettings()
        {
            // Removes any icon left from a previous attempt before the checks below run again.
            errorProvider.Clear();            
            // The path is copied even when database storage is selected or validation fails below.
            pParams.RepositoryPath = tbFileStorageLocation.Text;
            
            if (rbStoreInNtfs.Checked)
            {
                // A failed check leaves pParams.Storage and PopulateWithSampleData at their
                // previous values and keeps the wizard on this page.
                if (!CanGoWithNtfs())
                    return false;

                pParams.Storage = StorageType.Ntfs;
            }
            else if (rbStoreInDataBase.Checked)
                pParams.Storage = StorageType.Db;

            pParams.PopulateWithSampleData = cbPopulateWithSampleData.Checked;

            // Reads the Storage value just assigned, so the LocalDB probe and its warning happen
            // only for database storage. The method still returns true.
            if (pParams.Storage == StorageType.Db && !checkSqlExpressInstalled())
            {
                MessageBox.Show("The wizard could not detect MS SQL LocalDB or SQL Express instance installed." + "\n" +
                "You will need to run DB.sql manually and specify connection string in web.config");
            }

            return true;
        }

        /// <summary>
        /// Returns true only if a trusted connection to the default LocalDB instance opens. Only
        /// SqlException, or LocalDB not supported on this platform, counts as "not installed";
        /// other exceptions propagate.
        /// </summary>
        private bool checkSqlExpressInstalled()
        {
            try
            {
                try
                {
                    // The wait cursor covers the blocking Open call; the outer finally restores it
                    // on every exit path, including the early return false.
                    this.Cursor = Cursors.WaitCursor;                    
                    string dbConnect = @"Server=(localdb)\mssqllocaldb;" + // use this to connect to LocalDB db
                    "Trusted_Connection=True;MultipleActiveResultSets=true";
                    using (var connection = new SqlConnection(dbConnect))
                    {
                        connection.Open();
                    }
                }
                catch (Exception ex) when (ex is SqlException || ex is PlatformNotSupportedException)
                {
                    return false;
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;                
            }
            return true;
        }

        private void rbStorage_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so the label, path box and Browse button are
            // enabled exactly when file-system storage is selected.
            lblFileStorage.Enabled = tbFileStorageLocation.Enabled = btnBrowse.Enabled = rbStoreInNtfs.Checked;
        }

        bool IsNtfsDiskType(string path)
        {
            try
            {
                // For example, "D:\Data\Store" resolves to the root "D:\", whose DriveFormat must
                // equal "NTFS" exactly. DriveNotFoundException and other IOExceptions are not
                // caught here; they reach the handlers in CanGoWithNtfs.
                return new DriveInfo(Directory.GetDirectoryRoot(path)).DriveFormat.Equals("NTFS");
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private void tbFileStorageLocation_TextChanged(object sender, EventArgs e)
        {
            // Hides a stale error as soon as the user edits the path, instead of waiting for the
            // next SetSettings call.
            if (lblPathError.Visible)
                lblPathError.Visible = false;
        }

        /// <summary>
        /// Tests if path is fully qualified NTFS volume.
        /// Sets lblPathError message text when it not.
        /// </summary>
        /// <returns>True when path is fully qualified NTFS volume.</returns>
        bool CanGoWithNtfs()
        {
            // All checks use the trimmed text, while RepositoryPath has already received the
            // untrimmed textbox value.
            var trimmedText = tbFileStorageLocation.Text.Trim();
            // The label is shown up front with empty text, and it is hidden again only on the
            // success path at the end.
            lblPathError.Visible = true;
            lblPathError.Text = string.Empty;
            errorProvider.SetIconAlignment(tbFileStorageLocation, ErrorIconAlignment.MiddleLeft);

            // Rejects empty input and single characters such as "C". A bare "C:" passes on to the
            // next checks.
            if (string.IsNullOrEmpty(trimmedText) || trimmedText.Length < 2)
            {
                lblPathError.Text = RS.SpecifyFolder;
                errorProvider.SetError(tbFileStorageLocation, RS.SpecifyFolder);
                return false;
            }

            // Backslash is removed from the invalid file-name set because it separates the folders
            // of the path.
            char[] invalidChars = Path.GetInvalidFileNameChars().Except(new char[] { '\\' }).ToArray();
            // The search starts at index 2 so the colon in a drive prefix such as "C:" is not
            // reported; the colon is in the invalid file-name set.
            if (trimmedText.IndexOfAny(invalidChars, 2) > 0)
            {
                var prohibitedChars = invalidChars.Where(cha => cha > 40);//Exclude the unvisible characters. 40 is a magic value
                var message = string.Format(RS.ErrorPathInvalidChars, string.Join(" ", prohibitedChars));
                lblPathError.Text = message;
                errorProvider.SetError(tbFileStorageLocation, message);
                return false;
            }

            // Relative input such as "data\store" fails here even when all of its characters are
            // legal.
            if (!Path.IsPathRooted(trimmedText))
            {
                lblPathError.Text = RS.ErrorPathRelative;
                errorProvider.SetError(tbFileStorageLocation, RS.ErrorPathRelative);
                return false;
            }

            // Only when sample data will be written is an existing, non-empty folder confirmed;
            // the dialog's default button is No.
            if (cbPopulateWithSampleData.Checked)
            {
                if (Directory.Exists(trimmedText) && Directory.GetFileSystemEntries(trimmedText).Length != 0)
                {
                    var retVal = MessageBox.Show(RS.WarningFileStorageLocationNotEmpty,
                        FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                    if (retVal == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            try
            {
                // Runs last because DriveInfo needs a rooted path; only ArgumentException is
                // turned into false inside IsNtfsDiskType.
                if (!IsNtfsDiskType(trimmedText))
                {
                    lblPathError.Text = RS.NtfsRequired;
                    errorProvider.SetError(tbFileStorageLocation, RS.NtfsRequired);
                    return false;
                }
            }
            catch (DriveNotFoundException)
            {
                errorProvider.SetError(tbFileStorageLocation, RS.CanNotFindPath);
                lblPathError.Text = RS.CanNotFindPath;
                return false;
            }
            catch (IOException exc)
            {
                errorProvider.SetError(tbFileStorageLocation, exc.Message);
                lblPathError.Text = exc.Message;
                return false;
            }
            lblPathError.Visible = false;
            return true;
        }

        #region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary> 
        private void  InitializeComponent() 
        {              
            this.components = new System.ComponentModel.Container();
            this.rbStoreInNtfs = new System.Windows.Forms.RadioButton();
            this.rbStoreInDataBase = new System.Windows.Forms.RadioButton();
            this.lblFileStorage = new System.Windows.Forms.Label();
            this.tbFileStorageLocation = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.cbPopulateWithSampleData = new System.Windows.Forms.CheckBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblPathError = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            
            // 
            // rbStoreInNtfs
            // 
            this.rbStoreInNtfs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));            
            this.rbStoreInNtfs.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbStoreInNtfs.Checked = true;
            this.rbStoreInNtfs.Location = new System.Drawing.Point(18, 48);
            this.rbStoreInNtfs.Name = "rbStoreInNtfs";
            this.rbStoreInNtfs.Size = new System.Drawing.Size(457, 43);
            this.rbStoreInNtfs.TabIndex = 0;
            this.rbStoreInNtfs.TabStop = true;
            this.rbStoreInNtfs.Text = "Store files and metadata in file system. The metadata will be stored with each fil" +
                "e using NTFS Alternate Data Streams. Specify folder in which WebDAV will manage " +
                "files below.";
            this.rbStoreInNtfs.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbStoreInNtfs.UseVisualStyleBackColor = true;
            this.rbStoreInNtfs.CheckedChanged += new System.EventHandler(this.rbStorage_CheckedChanged);
            // 
            // rbStoreInDataBase
            // 
            this.rbStoreInDataBase.AutoSize = true;            
            this.rbStoreInDataBase.Location = new System.Drawing.Point(18, 21);
            this.rbStoreInDataBase.Name = "rbStoreInDataBase";
            this.rbStoreInDataBase.Size = new System.Drawing.Size(270, 17);
            this.rbStoreInDataBase.TabIndex = 3;
            this.rbStoreInDataBase.Text = "Store files and metadata in Microsoft SQL database.";
            this.rbStoreInDataBase.UseVisualStyleBackColor = true;
            this.rbStoreInDataBase.CheckedChanged += new System.EventHandler(this.rbStorage_CheckedChanged);
            // 
            // lblFileStorage
            // 
            this.lblFileStorage.AutoSize = true;            
            this.lblFileStorage.Location = new System.Drawing.Point(53, 93);
            this.lblFileStorage.Name = "lblFileStorage";
            this.lblFileStorage.Size = new System.Drawing.Size(109, 13);
            this.lblFileStorage.TabIndex = 3;
            this.lblFileStorage.Text = "Files storage location:";
            // 
            // tbFileStorageLocation
            //             
            this.tbFileStorageLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFileStorageLocation.Location = new System.Drawing.Point(56, 109);
            this.tbFileStorageLocation.Name = "tbFileStorageLocation";
            this.tbFileStorageLocation.Size = new System.Drawing.Size(338, 20);
            this.tbFileStorageLocation.TabIndex = 1;
            this.tbFileStorageLocation.TextChanged += new System.EventHandler(this.tbFileStorageLocation_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));            
            this.btnBrowse.Location = new System.Drawing.Point(400, 107);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // cbPopulateWithSampleData
            //             
            this.cbPopulateWithSampleData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));

            this.cbPopulateWithSampleData.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbPopulateWithSampleData.Checked = true;
            this.cbPopulateWithSampleData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPopulateWithSampleData.Location = new System.Drawing.Point(18, 162);
            this.cbPopulateWithSampleData.Name = "cbPopulateWithSampleData";
            this.cbPopulateWithSampleData.Size = new System.Drawing.Size(466, 30);
            this.cbPopulateWithSampleData.TabIndex = 5;
            this.cbPopulateWithSampleData.Text = "Populate storage with sample data. This Wizard will create several folders and fi" +
                "les in your storage.";
            this.cbPopulateWithSampleData.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbPopulateWithSampleData.UseVisualStyleBackColor = true;
            this.errorProvider.ContainerControl = this;            
            // 
            // lblPathError
            // 
            this.lblPathError.ForeColor = System.Drawing.Color.Red;
            this.lblPathError.Location = new System.Drawing.Point(53, 132);
            this.lblPathError.Name = "lblPathError";
            this.lblPathError.Size = new System.Drawing.Size(422, 30);
            this.lblPathError.TabIndex = 6;
            this.lblPathError.Text = "This option requires NTFS file system.";
            this.lblPathError.Visible = false;
            // 
            // Step1Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPathError);
            this.Controls.Add(this.cbPopulateWithSampleData);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.tbFileStorageLocation);
            this.Controls.Add(this.lblFileStorage);
            this.Controls.Add(this.rbStoreInDataBase);
            this.Controls.Add(this.rbStoreInNtfs);
            this.Name = "Step1Control";
            this.Size = new System.Drawing.Size(496, 333);
            this.Load += new System.EventHandler(Step1Control_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.RadioButton rbStoreInNtfs;
        private System.Windows.Forms.RadioButton rbStoreInDataBase;
        private System.Windows.Forms.Label lblFileStorage;
        private System.Windows.Forms.TextBox tbFileStorageLocation;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox cbPopulateWithSampleData;
        /// <summary>
        /// Created with the components container, so Dispose releases it through
        /// components.Dispose.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblPathError;
        private System.ComponentModel.IContainer components = null;
    }
}
