/*
 * A WPF settings panel where the user picks a UI language and a style. At construction, and again
 * on every Loaded event, LoadControls rebuilds both combo boxes from the language folder's XML
 * files and the host's styles, then preselects the entries that match the current settings.
 * Installing a style refreshes the lists the same way. Saving writes the chosen language path (or
 * DEFAULT) and the style name (or NULL) into the host's system variables.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.IO;

using GarmeVia;

using Microsoft.Win32;


namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_GeneralSettings.xaml
    /// </summary>
    public partial class Control_GeneralSettings : System.Windows.Controls.UserControl
    {
        public Control_GeneralSettings()
        {
            InitializeComponent();
            // INI must run after InitializeComponent because it uses the named controls created
            // there.
            INI();
        }

        //Constructor actions
        void INI()
        {
            // The lists are filled here and again on each Loaded event registered below, so
            // LoadControls clears both combo boxes before adding anything.
            LoadControls();
            INIStyles();  
         //Event Handlers
            Loaded += (s, e) => { LoadControls(); };
            _btnSave.Click += (s, e) => { SaveData(); };
            _btn_installStyle.Click += InstallStyle;
            
        }
        //Language Styling
        void INIStyles()
        {
            _lblLang.Content = FENROBEXLocalization.Localize("Language") + ": ";
            _lblStyle.Content = FENROBEXLocalization.Localize("Style") + ": ";
            _btnSave.Content = FENROBEXLocalization.Localize("Save");
            _btn_installStyle.Content = FENROBEXLocalization.Localize("Install Style");

            _lblLang.ApplyStyle("0101061");
            _lblStyle.ApplyStyle("0101062");
            _cmbLang.ApplyStyle("0101063");
            _cmbStyles.ApplyStyle("0101064");
            _btnSave.ApplyStyle("0101065");
            _btn_installStyle.ApplyStyle("0101105");

        }
        //LoadControls
        void LoadControls()
        {
         //Clear Controls
            _cmbStyles.Items.Clear();
         //Language
            _cmbLang.Items.Clear();
            // "Default" is always at index 0, ahead of the file names, and SaveData stores it as
            // "DEFAULT" rather than as a file path.
            _cmbLang.Items.Add("Default");

            // Only top-level *.xml files are listed, each shown by its name without extension; for
            // example, French.xml appears as French.
            List<string> LangsPath = new List<string>(Directory.EnumerateFiles(GlobalVars.TheHost.SystemVars.LanguageFolder, "*.xml",
                                SearchOption.TopDirectoryOnly));
            foreach (string LangPath in LangsPath)
                _cmbLang.Items.Add(System.IO.Path.GetFileNameWithoutExtension(LangPath));

            for (int _i = 0; _i < _cmbLang.Items.Count; _i++)
            {
                // The comparison ignores case and extension, so a LanguageFile ending in
                // french.XML selects "French"; with no match the selection stays at -1 from the
                // Clear.
                if (System.IO.Path.GetFileNameWithoutExtension(_cmbLang.Items[_i].ToString().ToLower()) == System.IO.Path.GetFileNameWithoutExtension(GlobalVars.TheHost.SystemVars.LanguageFile.ToLower()))
                    _cmbLang.SelectedIndex = _i;
            }
         //Populate Styles
            foreach (IStyle Style in GlobalVars.TheHost.GetStyles())
                _cmbStyles.Items.Add(Style);

            // With no styles the combo box is disabled and left with no selection, so SaveData
            // stores "NULL".
            if (_cmbStyles.Items.Count > 0)
            {
                _cmbStyles.IsEnabled = true;
                if (GlobalVars.TheHost.HostStyle != null)
                {
                    // Styles are matched by StyleName, and when two styles share a name the last
                    // one is selected.
                    for (int _i = 0; _i < _cmbStyles.Items.Count; _i++)
                        if (((IStyle)_cmbStyles.Items[_i]).StyleName == GlobalVars.TheHost.HostStyle.StyleName)
                            _cmbStyles.SelectedIndex = _i;
                }

            }
            else
            {
                _cmbStyles.IsEnabled = false;
            }

        }

        void InstallStyle(object sender, RoutedEventArgs e)
        {
            // The lists are reloaded so that a newly installed style can appear.
            GlobalVars.TheHost.InstallStyle();
            LoadControls();
        }


        void SaveData()
        {
         //Language
            string _SelLanguage = _cmbLang.SelectedItem == null ? string.Empty : _cmbLang.SelectedItem.ToString();
            //If _SelLanguage is Empty, then "Default"
            if (_SelLanguage.IsNullorEmpty() || _SelLanguage.ToLower() == "default")
                _SelLanguage = "DEFAULT";
            else
            {
                // A chosen language name becomes a full path, for example French becomes
                // LanguageFolder\French.xml.
                _SelLanguage = System.IO.Path.Combine(GlobalVars.TheHost.SystemVars.LanguageFolder, _SelLanguage + ".xml");
            }
            GlobalVars.TheHost.SystemVars.SetVar("FENROBEXLanguage", _SelLanguage);
            //Style
            string _SelSkin = _cmbStyles.SelectedIndex == -1 ? "NULL" : ((IStyle)_cmbStyles.SelectedItem).StyleName;
            // When nothing is selected, the literal "NULL" is stored instead of a style name.
            GlobalVars.TheHost.SystemVars.SetVar("FENROBEXSkin", _SelSkin);
        }
            
       
        
    }
}
