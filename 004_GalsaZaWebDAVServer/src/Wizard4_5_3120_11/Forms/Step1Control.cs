using System;
using System.Windows.Forms;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms
{
    /// <summary>
    /// The WebDAV wizard's storage page: where files and metadata are kept. It is the CalDAV/CardDAV
    /// storage page with the texts for files, file system storage chosen at first and no blank
    /// option.
    /// </summary>
    public class Step1Control : CalDavCardDavStorageTypeControl
    {
        public Step1Control(ProcessingParams processingParams, string projectPath, Uri helpUrl)
            : base(processingParams, projectPath, helpUrl)
        {
            RadioButton rbStoreInNtfs = (RadioButton)Controls["rbStoreInNtfs"];
            rbStoreInNtfs.Text = "Store files and metadata in file system. The metadata will be stored with each file " +
                "using NTFS Alternate Data Streams. Specify folder in which WebDAV will manage files below.";
            rbStoreInNtfs.Checked = true;
            Controls["rbStoreInDataBase"].Text = "Store files and metadata in Microsoft SQL database.";
            Controls["rbLeaveBlank"].Visible = false;
            Name = "Step1Control";
        }
    }
}
