/*
 * Wizard step where the user chooses where generated calendars and address books are stored: a
 * Microsoft SQL database (checked by default), a file-system folder on an NTFS volume, or no
 * implementation. Load fills the folder box with a default under the project path, and Browse
 * edits it. SetSettings copies the choice into the shared ProcessingParams and returns false to
 * keep the wizard on this step. The file-system choice must pass CanGoWithNtfs first. The SQL
 * choice probes for a local SQL instance to decide GenerateStorage.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Resources;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
	public class CalDavCardDavStorageTypeControl : Xstep
	{
		/// <summary>
		/// Created once in the constructor and reused by every Browse click.
		/// </summary>
		FolderBrowserDialog fldrBrwsDialog;
		string projectPath;

		private RadioButton rbStoreInNtfs;
		private RadioButton rbStoreInDataBase;
		private RadioButton rbLeaveBlank;
		private Label lblFileStorage;
		private TextBox tbFileStorageLocation;
        private Button btnBrowse;
		private CheckBox cbPopulateWithSampleData;
        private System.Windows.Forms.ErrorProvider errorProvider;
        /// <summary>
        /// Red inline message that repeats the text given to errorProvider for the folder box.
        /// </summary>
        private Label lblPathError;

		private System.ComponentModel.IContainer components = null;

        public CalDavCardDavStorageTypeControl(ProcessingParams processingParams, string projectPath, Uri helpUrl)
            : base(helpUrl)
        {
			InitializeComponent();
			this.pParams = processingParams;
			this.projectPath = projectPath;
			this.fldrBrwsDialog = new FolderBrowserDialog();
		}

		private void CalDavCardDavStorageTypeControl_Load(object sender, EventArgs e) 
		{
			if (!string.IsNullOrEmpty(projectPath))
			{
				// For example, a projectPath of C:\Site gives C:\Site\App_Data\WebDAV\Storage; an
				// empty path leaves the box unchanged.
				tbFileStorageLocation.Text = Path.Combine(projectPath, @"App_Data\WebDAV\Storage");
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e) 
		{
			// Opens at the typed folder if it exists, otherwise at the project folder.
			fldrBrwsDialog.SelectedPath=(Directory.Exists(tbFileStorageLocation.Text))
				?tbFileStorageLocation.Text
				:projectPath;
			if (DialogResult.OK == fldrBrwsDialog.ShowDialog(this))
				tbFileStorageLocation.Text = fldrBrwsDialog.SelectedPath;
		}

		public override bool SetSettings() 
		{
            errorProvider.Clear();
			// Written before any validation, so a rejected path still reaches
			// pParams.RepositoryPath.
			pParams.RepositoryPath = tbFileStorageLocation.Text;

			if (rbStoreInNtfs.Checked)
            {
                if (!CanGoWithNtfs())
                {
					return false;
				}
				pParams.Storage = StorageType.FileSystem;
			}	
			else if (rbStoreInDataBase.Checked) 
			{
				pParams.Storage = StorageType.MsSql;
			}	
			else if (rbLeaveBlank.Checked) 
			{
				pParams.Storage = StorageType.None;
			}	

			// GenerateStorage is false only for SQL storage when the probe fails; file-system and
			// blank choices set it to true.
			if (pParams.Storage == StorageType.MsSql && !checkSqlExpressInstalled())
			{
				MessageBox.Show("The wizard could not detect SQL Express instance installed.\nYou will need to run DB.sql manually and specify connection string in web.config");
				pParams.GenerateStorage = false;
			}
			else
			{
				pParams.GenerateStorage = true;
			}

			pParams.PopulateWithSampleData = cbPopulateWithSampleData.Checked;
			return true;
		}

		/// <summary>
		/// Returns true only if a connection opens; only SqlException, or LocalDB not supported on
		/// this platform, counts as "not installed", other exceptions propagate. Visual Studio 11
		/// and later check LocalDB instead of SQLEXPRESS.
		/// </summary>
		private bool checkSqlExpressInstalled()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				string connectionString = @"data source=.\SQLEXPRESS;Integrated Security=SSPI;User Instance=true";
				if (pParams.VisualStudioVersionNumber >= 11) {
					connectionString = @"Server=(localdb)\v11.0;Integrated Security=SSPI;";
				}

				// The connection is opened only as a probe, and the using block closes it at once.
				using (SqlConnection connection = new SqlConnection(connectionString))
				{
					connection.Open();
				}
			}
			catch (Exception ex) when (ex is SqlException || ex is PlatformNotSupportedException)
			{
				return false;
			}
			finally
			{
				// Restores the cursor on every exit, including exceptions that propagate.
				this.Cursor = Cursors.Default;
			}
			return true;
		}

		private void rbLeaveBlank_CheckedChanged(object sender, EventArgs e) 
		{
			// All three radio buttons share this handler, so the path controls are enabled exactly
			// when the file-system option is selected.
			tbFileStorageLocation.Enabled=lblFileStorage.Enabled=btnBrowse.Enabled=rbStoreInNtfs.Checked;
        }

		private bool IsNtfsDiskType(string path) 
		{
			try 
			{
				// Checks the format of the root volume, so C:\data tests C:\. Only
				// ArgumentException yields false here; drive and IO errors reach the catches in
				// CanGoWithNtfs.
				return new DriveInfo(Directory.GetDirectoryRoot(path)).DriveFormat.Equals("NTFS");
			} 
			catch (ArgumentException) 
			{
				return false;
			} 
		}
      
        private void tbFileStorageLocation_TextChanged(object sender, EventArgs e) 
        {
            // Hides a stale error as soon as the user edits the path.
            if (lblPathError.Visible) lblPathError.Visible = false;
        }

        private bool CanGoWithNtfs()
        {
            string storageFolder = tbFileStorageLocation.Text.Trim();

            // Shown up front and hidden only on success, so every false return leaves an error
            // message visible.
            lblPathError.Visible = true;
            lblPathError.Text = string.Empty;

            errorProvider.SetIconAlignment(this.tbFileStorageLocation, ErrorIconAlignment.MiddleLeft);

            // Rejects an empty path or a single character such as "C".
            if (string.IsNullOrEmpty(storageFolder) || storageFolder.Length < 2)
            {
                lblPathError.Text = RS.SpecifyFolder;
                errorProvider.SetError(this.tbFileStorageLocation, RS.SpecifyFolder);
                return false;
            }

            // Backslash is allowed as the separator, but the colon stays invalid, so the search
            // starts at index 2 to skip a drive prefix; C:\a|b fails on '|' at index 4.
            char[] invalidChars = Path.GetInvalidFileNameChars().Except(new[] { '\\' }).ToArray();

            if (storageFolder.IndexOfAny(invalidChars, 2) > 0)
            {
                // Lists only characters above '(', which keeps control characters and the double
                // quote out of the message.
                var wrongChars = invalidChars.Where(cha => cha > '(');
                string msg = String.Format(RS.ErrorPathInvalidChars, String.Join(" ", wrongChars));

                lblPathError.Text = msg;
                errorProvider.SetError(this.tbFileStorageLocation, msg);
                return false;
            }

            if (!Path.IsPathRooted(storageFolder))
            {
                lblPathError.Text = RS.ErrorPathRelative;
                errorProvider.SetError(this.tbFileStorageLocation, RS.ErrorPathRelative);
                return false;
            }

            // An existing, non-empty folder needs confirmation only when sample data is requested;
            // the prompt defaults to No, and No blocks the step.
            if (cbPopulateWithSampleData.Checked &&
                Directory.Exists(storageFolder) &&
                Directory.GetFileSystemEntries(storageFolder).Length != 0)
            {
                DialogResult dialogResult = MessageBox.Show(RS.WarningFileStorageLocationNotEmpty, this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (dialogResult == DialogResult.No)
                {
                    return false;
                }
            }

            try
            {
                if (!IsNtfsDiskType(storageFolder))
                {
                    lblPathError.Text = RS.NtfsRequired;
                    errorProvider.SetError(this.tbFileStorageLocation, RS.NtfsRequired);
                    return false;
                }
            }
            catch (DriveNotFoundException)
            {
                errorProvider.SetError(this.tbFileStorageLocation, RS.CanNotFindPath);
                lblPathError.Text = RS.CanNotFindPath;
                return false;
            }
            catch (IOException ex)
            {
                errorProvider.SetError(this.tbFileStorageLocation, ex.Message);
                lblPathError.Text = ex.Message;
                return false;
            }
            lblPathError.Visible = false;
 
            return true;
        }
       
		/// <summary>
		/// The components container owns errorProvider, so disposing the container also disposes
		/// errorProvider.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.rbStoreInNtfs = new System.Windows.Forms.RadioButton();
            this.rbStoreInDataBase = new System.Windows.Forms.RadioButton();
            this.rbLeaveBlank = new System.Windows.Forms.RadioButton();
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
            this.rbStoreInNtfs.Location = new System.Drawing.Point(18, 73);
            this.rbStoreInNtfs.Name = "rbStoreInNtfs";
            this.rbStoreInNtfs.Size = new System.Drawing.Size(447, 43);
            this.rbStoreInNtfs.TabIndex = 0;
            this.rbStoreInNtfs.Text = "Store calendars and address books in file system. The metadata will be stored wit" +
                "h each file using NTFS Alternate Data Streams. Specify folder in which CalDAV/Ca" +
                "rdDAV will manage files below.";
            this.rbStoreInNtfs.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbStoreInNtfs.UseVisualStyleBackColor = true;
            this.rbStoreInNtfs.CheckedChanged += new System.EventHandler(this.rbLeaveBlank_CheckedChanged);
            // 
            // rbStoreInDataBase
            // 
            this.rbStoreInDataBase.AutoSize = true;
            this.rbStoreInDataBase.Checked = true;
            this.rbStoreInDataBase.Location = new System.Drawing.Point(18, 46);
            this.rbStoreInDataBase.Name = "rbStoreInDataBase";
            this.rbStoreInDataBase.Size = new System.Drawing.Size(323, 17);
            this.rbStoreInDataBase.TabIndex = 3;
            this.rbStoreInDataBase.TabStop = true;
            this.rbStoreInDataBase.Text = "Store calendars and address books in Microsoft SQL database.";
            this.rbStoreInDataBase.UseVisualStyleBackColor = true;
            this.rbStoreInDataBase.CheckedChanged += new System.EventHandler(this.rbLeaveBlank_CheckedChanged);
            // 
            // rbLeaveBlank
            // 
            this.rbLeaveBlank.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbLeaveBlank.AutoSize = true;
            this.rbLeaveBlank.Location = new System.Drawing.Point(18, 20);
            this.rbLeaveBlank.Name = "rbLeaveBlank";
            this.rbLeaveBlank.Size = new System.Drawing.Size(209, 17);
            this.rbLeaveBlank.TabIndex = 4;
            this.rbLeaveBlank.Text = "Leave interfaces implementation blank.";
            this.rbLeaveBlank.UseVisualStyleBackColor = true;
            this.rbLeaveBlank.CheckedChanged += new System.EventHandler(this.rbLeaveBlank_CheckedChanged);
            // 
            // lblFileStorage
            // 
            this.lblFileStorage.AutoSize = true;
            this.lblFileStorage.Location = new System.Drawing.Point(53, 129);
            this.lblFileStorage.Name = "lblFileStorage";
            this.lblFileStorage.Size = new System.Drawing.Size(109, 13);
            this.lblFileStorage.TabIndex = 3;
            this.lblFileStorage.Text = "Files storage location:";
            // 
            // tbFileStorageLocation
            // 
            this.tbFileStorageLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | (System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Right)));
            this.tbFileStorageLocation.Enabled = false;
            this.tbFileStorageLocation.Location = new System.Drawing.Point(56, 145);
            this.tbFileStorageLocation.Name = "tbFileStorageLocation";
            this.tbFileStorageLocation.Size = new System.Drawing.Size(338, 20);
            this.tbFileStorageLocation.TabIndex = 1;
            this.tbFileStorageLocation.TextChanged += new System.EventHandler(this.tbFileStorageLocation_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Enabled = false;
            this.btnBrowse.Location = new System.Drawing.Point(400, 143);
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
            this.cbPopulateWithSampleData.Enabled = false;
            this.cbPopulateWithSampleData.Location = new System.Drawing.Point(18, 198);
            this.cbPopulateWithSampleData.Name = "cbPopulateWithSampleData";
            this.cbPopulateWithSampleData.Size = new System.Drawing.Size(466, 30);
            this.cbPopulateWithSampleData.TabIndex = 5;
            this.cbPopulateWithSampleData.Text = "Populate storage with sample data. This Wizard will create several folders and fi" +
                "les in your storage.";
            this.cbPopulateWithSampleData.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbPopulateWithSampleData.UseVisualStyleBackColor = true;
            this.cbPopulateWithSampleData.Visible = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblPathError
            // 
            this.lblPathError.ForeColor = System.Drawing.Color.Red;
            this.lblPathError.Location = new System.Drawing.Point(53, 168);
            this.lblPathError.Name = "lblPathError";
            this.lblPathError.Size = new System.Drawing.Size(422, 30);
            this.lblPathError.TabIndex = 6;
            this.lblPathError.Text = "This option requires NTFS file system.";
            this.lblPathError.Visible = false;
            // 
            // CalDavCardDavStorageTypeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPathError);
            this.Controls.Add(this.cbPopulateWithSampleData);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.tbFileStorageLocation);
            this.Controls.Add(this.lblFileStorage);
            this.Controls.Add(this.rbLeaveBlank);
            this.Controls.Add(this.rbStoreInDataBase);
            this.Controls.Add(this.rbStoreInNtfs);
            this.Name = "CalDavCardDavStorageTypeControl";
            this.Size = new System.Drawing.Size(496, 333);
            this.Load += new System.EventHandler(this.CalDavCardDavStorageTypeControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
