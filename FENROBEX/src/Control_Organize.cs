/*
 * Shows and saves the rules for organizing movie files: a disk, file name and folder name
 * patterns, a numbering pattern and two checkboxes. The constructor localizes and styles the
 * controls and wires the events. Each time the control loads, it fills the fields from a new
 * FENROBEXOrganizeRules object. Clicking Save writes every field back as a string through the
 * host's SystemVars. The disk combo lists only the display values of the host's DrivePool, so both
 * loading and saving translate between pool keys and those display strings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// UserControl responsable to organize environment variables
    /// </summary>
    public partial class Control_Organize : UserControl
    {
        /// <summary>
        /// Represents the system variables
        /// </summary>
        private FenrobexSystem _system;

        /// <summary>
        /// Constructor. Starts the control
        /// </summary>
        public Control_Organize()
        {
            // The named elements used below are created here, so this must run before the styling
            // and event wiring.
            InitializeComponent();
            // Kept for SaveVars, which writes every value through this reference.
            _system = GlobalVars.TheHost.SystemVars;
            INIStyle();
            // The fields are filled on Loaded rather than in the constructor, so they are read
            // again each time the control is loaded.
            this.Loaded += new RoutedEventHandler(OnLoad);
            _btn_save.Click += new RoutedEventHandler(SaveVars);
        }

        /// <summary>
        /// Build style of control. Apply style and tranlate (localize) the strings
        /// </summary>
        private void INIStyle()
        {
            // The ": " is added after localizing, so translated strings never contain the colon.
            _btn_save.Content = FENROBEXLocalization.Localize("Save");
            _lbl_diskid.Content = FENROBEXLocalization.Localize("Disk") + ": ";
            _lbl_file.Content = FENROBEXLocalization.Localize("File Name") + ": ";
            _lbl_folder.Content = FENROBEXLocalization.Localize("Folder Name") + ": ";
            _lbl_num.Content = FENROBEXLocalization.Localize("File Numeration") + ": ";
            _chk_FenrobexOrgKeepFileDisk.Content = FENROBEXLocalization.Localize("Keep file disk");
            _chk_ShowFileNumerOnlyOnMultiMovies.Content = FENROBEXLocalization.Localize("Show file number only on multi movies");

            //#### 0101140 is the style of control
            _Grid.ApplyStyle("0101140");

            // After the grid, each child element gets its own style key.
            _lbl_diskid.ApplyStyle("0101141");
            _lbl_file.ApplyStyle("0101142");
            _lbl_folder.ApplyStyle("0101143");
            _lbl_num.ApplyStyle("0101144");
            _txt_file.ApplyStyle("0101145");
            _txt_folder.ApplyStyle("0101146");
            _txt_num.ApplyStyle("0101147");
            _chk_ShowFileNumerOnlyOnMultiMovies.ApplyStyle("0101148");
            _chk_FenrobexOrgKeepFileDisk.ApplyStyle("0101149");
            _cmb_diskid.ApplyStyle("0101150");
            _btn_save.ApplyStyle("0101151");
        }

        /// <summary>
        /// Triggered when control is loaded. Fill textbox and checkbox with values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Values come from a new rules object, not from _system, so each load reflects the
            // rules as they stand at that moment.
            FENROBEXOrganizeRules OrgRules = new FENROBEXOrganizeRules();

            _txt_file.Text = OrgRules.FileName;
            _txt_folder.Text = OrgRules.FolderName;
            _txt_num.Text = OrgRules.FileNumber;
            _chk_FenrobexOrgKeepFileDisk.IsChecked = OrgRules.KeepFileDisk;
            _chk_ShowFileNumerOnlyOnMultiMovies.IsChecked = OrgRules.ShowFileNumberOnlyOnMultiMovies;


            // Cleared first so that loading again does not duplicate the disk entries.
            _cmb_diskid.Items.Clear();
            foreach (KeyValuePair<string, string> pair in GlobalVars.TheHost.DrivePool) _cmb_diskid.Items.Add(pair.Value);

            // If the saved disk ID is not a pool key, nothing is selected. For example, DiskID "3"
            // with pool keys "1" and "2" leaves SelectedIndex at -1.
            if (GlobalVars.TheHost.DrivePool.ContainsKey(OrgRules.DiskID))
            {
                for (int cont = 0; cont < _cmb_diskid.Items.Count; cont++)
                {
                    // Matches on display text, so if two pool entries share a value, the first
                    // matching item is selected.
                    if (_cmb_diskid.Items[cont].ToString() == GlobalVars.TheHost.DrivePool[OrgRules.DiskID])
                    {
                        _cmb_diskid.SelectedIndex = cont;
                        break;
                    }
                }
            }
            else _cmb_diskid.SelectedIndex = -1;


        }

        /// <summary>
        /// Save environment variables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveVars(object sender, RoutedEventArgs e)
        {
            _system.SetVar("FenrobexOrgFolderName", _txt_folder.Text);
            _system.SetVar("FenrobexOrgFileName", _txt_file.Text);
            _system.SetVar("FenrobexOrgNumber", _txt_num.Text);
            // Checkbox states are stored as Boolean text, "True" or "False".
            _system.SetVar("FenrobexOrgKeepFileDisk", _chk_FenrobexOrgKeepFileDisk.IsChecked.Value.ToString());
            _system.SetVar("FenrobexOrgShowOnlyOnMulti", _chk_ShowFileNumerOnlyOnMultiMovies.IsChecked.Value.ToString());

            int selectIndex = _cmb_diskid.SelectedIndex;
            if (selectIndex != -1)
            {
                string value = _cmb_diskid.Items[selectIndex].ToString();
                // This is a reverse lookup: the first pool entry whose value equals the selected
                // text supplies the key. The return then skips the fallback below.
                foreach (KeyValuePair<string, string> pair in GlobalVars.TheHost.DrivePool)
                {
                    if (pair.Value == value)
                    {
                        _system.SetVar("FenrobexOrgDiskID", pair.Key);
                        return;
                    }
                }
            }
            // Reached when nothing is selected or when no pool entry matches the selected text.
            _system.SetVar("FenrobexOrgDiskID", "0");
        }

       
    }
}
