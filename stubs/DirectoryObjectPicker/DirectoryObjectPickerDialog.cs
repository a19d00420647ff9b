// Stand-in for CubicOrange's DirectoryObjectPickerDialog (not served), which wraps the Windows
// directory object picker: the members the wizard calls. There is no Windows directory here, so
// the dialog picks nothing and answers Cancel.
using System;
using System.Windows.Forms;

namespace CubicOrange.Windows.Forms.ActiveDirectory
{
    [Flags]
    public enum ObjectTypes
    {
        None = 0,
        Users = 1,
        Groups = 2
    }

    [Flags]
    public enum Locations
    {
        None = 0,
        LocalComputer = 1,
        JoinedDomain = 2,
        All = 3
    }

    public class DirectoryObject
    {
        public string Name { get; set; }
    }

    public class DirectoryObjectPickerDialog
    {
        public ObjectTypes AllowedObjectTypes { get; set; }
        public ObjectTypes DefaultObjectTypes { get; set; }
        public Locations AllowedLocations { get; set; }
        public Locations DefaultLocations { get; set; }
        public bool MultiSelect { get; set; }
        public string TargetComputer { get; set; }
        public DirectoryObject SelectedObject { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return DialogResult.Cancel;
        }
    }
}
