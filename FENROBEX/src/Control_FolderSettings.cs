/*
 * Shows the six program folder paths (languages, plugins, skin, images, logs, temp) in text boxes
 * and lets the user change them by typing or through a folder picker. Labels, styles and values
 * are set once at construction, and the values are loaded again from the host's system settings
 * each time the control is loaded. The Save button writes all six boxes back as named settings.
 * Each browse button shares one handler that picks its text box by the button's name.
 */
using System.Windows;
using System.Windows.Controls;
using GarmeVia;


namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_FolderSettings.xaml
    /// </summary>
    public partial class Control_FolderSettings : UserControl
    {
        #region VARS
        /// <summary>
        /// Set from GlobalVars.TheHost in the constructor, so the host must exist before this
        /// control is created; LoadData and SaveData both read SystemVars through it.
        /// </summary>
        IHost _host;
        #endregion

        #region MEMBERS
        public Control_FolderSettings()
        {
            InitializeComponent();
            // The host has to be assigned before INI runs, because INI ends with LoadData, which
            // dereferences _host.
            _host = GlobalVars.TheHost;
            INI();
        }
        #endregion

        #region INI
        void INI()
        {
            // Events are wired before LoadData, but LoadData only fills text boxes, so the order
            // of the three steps matters only in that _host is already set.
            INIEvents();
            INIStyles();
            LoadData();
        }
        void INIEvents()
        {
            // Reloading on every Loaded refreshes the boxes from the stored settings whenever the
            // control is shown again, which also discards edits that were never saved.
            this.Loaded += (s, e) => { LoadData(); };
            // Nothing is written until Save is clicked; editing a box or picking a folder only
            // changes the text box.
            _btnSave.Click += (s, e) => { SaveData(); };

            // All six browse buttons share LocateFolder, which tells them apart by their Name, so
            // renaming a button in the markup needs the same change in its switch.
            _btnImages.Click += LocateFolder;
            _btnLang.Click += LocateFolder;
            _btnLog.Click += LocateFolder;
            _btnPlugin.Click += LocateFolder;
            _btnSkin.Click += LocateFolder;
            _btnTemp.Click += LocateFolder;
        }
        void INIStyles()
        {
            _lblLang.ApplyStyle("0101066");
            // The empty-string prefix turns the localized text into a string before the colon is
            // appended.
            _lblLang.Content = "" + FENROBEXLocalization.Localize("Languages") + ": ";
            _txtBoxLang.ApplyStyle("0101067");
            _btnLang.ApplyStyle("0101068");

            _lblPlug.ApplyStyle("0101069");
            _lblPlug.Content = "" + FENROBEXLocalization.Localize("Plugins") + ": ";
            _txtBoxPlug.ApplyStyle("0101070");
            _btnPlugin.ApplyStyle("0101071");

            _lblSkin.ApplyStyle("0101072");
            _lblSkin.Content = "" + FENROBEXLocalization.Localize("Skin") + ": ";
            _txtBoxSkin.ApplyStyle("0101073");
            _btnSkin.ApplyStyle("0101074");

            _lblImages.ApplyStyle("0101075");
            _lblImages.Content = "" + FENROBEXLocalization.Localize("Images") + ": ";
            _txtBoxImages.ApplyStyle("0101076");
            _btnImages.ApplyStyle("0101077");

            _lblLog.ApplyStyle("0101078");
            _lblLog.Content = "" + FENROBEXLocalization.Localize("Logs") + ": ";
            _txtboxLogs.ApplyStyle("0101079");
            _btnLog.ApplyStyle("0101080");

            _lblTemp.ApplyStyle("0101081");
            _lblTemp.Content = "" + FENROBEXLocalization.Localize("Temp") + ": ";
            _txtBoxTemp.ApplyStyle("0101082");
            _btnTemp.ApplyStyle("0101083");

            _btnSave.ApplyStyle("0101084");
            _btnSave.Content = FENROBEXLocalization.Localize("Save");
        }
        #endregion


        #region LOADS
        /// <summary>
        /// Reads the six folder values from the host's SystemVars properties into the text boxes;
        /// it saves nothing itself.
        /// </summary>
        void LoadData()
        {
            FenrobexSystem _sys = _host.SystemVars;
            _txtBoxImages.Text = _sys.ImagesFolder;
            _txtBoxLang.Text = _sys.LanguageFolder;
            _txtboxLogs.Text = _sys.LogFolder;
            _txtBoxPlug.Text = _sys.PluginFolders;
            _txtBoxSkin.Text = _sys.StyleFolder;
            _txtBoxTemp.Text = _sys.TempFolder;
        }
        /// <summary>
        /// Writes each text box back under its own setting key, stored as typed, with nothing
        /// checked.
        /// </summary>
        void SaveData()
        {
            FenrobexSystem _sys = _host.SystemVars;
            _sys.SetVar("FENROBEXLanguageFolder", _txtBoxLang.Text);
            _sys.SetVar("FENROBEXPluginFolder", _txtBoxPlug.Text);
            _sys.SetVar("FENROBEXSkinFolder", _txtBoxSkin.Text);
            _sys.SetVar("FENROBEXTempFolder", _txtBoxTemp.Text);
            _sys.SetVar("FENROBEXImagesFolder", _txtBoxImages.Text);
            _sys.SetVar("FENROBEXLogFolder", _txtboxLogs.Text);
        }
        #endregion

        #region HABLE BROWSE FOLDER
        /// <summary>
        /// The switch uses the button's Name as declared in the markup; a button whose name matches
        /// no case changes nothing.
        /// </summary>
        private void LocateFolder(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            switch (btn.Name)
            {
                case "_btnImages":
                    _txtBoxImages.Text = GetFolder(_txtBoxImages.Text);
                    break;
                case "_btnLang":
                    _txtBoxLang.Text = GetFolder(_txtBoxLang.Text);
                    break;
                case "_btnLog":
                    _txtboxLogs.Text = GetFolder(_txtboxLogs.Text);
                    break;
                case "_btnPlugin":
                    _txtBoxPlug.Text = GetFolder(_txtBoxPlug.Text);
                    break;
                case "_btnSkin":
                    _txtBoxSkin.Text = GetFolder(_txtBoxSkin.Text);
                    break;
                case "_btnTemp":
                    _txtBoxTemp.Text = GetFolder(_txtBoxTemp.Text);
                    break;
            }
        }
        /// <summary>
        /// Shows the Windows Forms folder browser with a localized caption. If the user cancels, it
        /// returns StartPoint, so the caller writes the old text back and the box is left
        /// unchanged.
        /// </summary>
        string GetFolder(string StartPoint)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = FENROBEXLocalization.Localize("Select Folder");
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return dlg.SelectedPath;
            else
                return StartPoint;
        }
        #endregion
    }
}
