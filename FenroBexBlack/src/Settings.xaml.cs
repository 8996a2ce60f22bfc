/*
 * Settings page for the display style stored in the host's system variable
 * FenroBexBlack_DisplayStyle. The constructor saves "1" if the variable is missing. On load, the
 * combo box is filled with the DisplayStyle names so its position matches the stored number, and
 * Save writes the chosen position back.
 */
using System.Windows;
using System.Windows.Controls;
using GarmeVia;

namespace FenroBexBlack
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        /// <summary>
        /// Order matters: the values 0, 1 and 2 are the numbers saved, and the same numbers
        /// MyStyle.GetMovieBrowserStyle maps to views.
        /// </summary>
        private enum DisplayStyle { CoverFlow, ListDetails, CoverDetails }

        public Settings()
        {
            InitializeComponent();
            INI();
        }

        private void INI()
        {
            if (!GlobalVars.TheHost.SystemVars.VarExist("FenroBexBlack_DisplayStyle"))
                GlobalVars.TheHost.SystemVars.SetVar("FenroBexBlack_DisplayStyle", "1");
            INIevents();
        }


        private void INIevents()
        {
            // Labels and items are set on Loaded, not in the constructor; Loaded can fire again
            // when the control is re-added to the visual tree, so INIstyles clears the items
            // before adding them.
            Loaded += (s, e) => { INIstyles(); };
            _btnSave.Click += SaveData;

        }

        private void INIstyles()
        {
            _lblDisplay.Content = FENROBEXLocalization.Localize("Display Style");
            _btnSave.Content = FENROBEXLocalization.Localize("Save");

            string DispStyle = GlobalVars.TheHost.SystemVars.GetVar("FenroBexBlack_DisplayStyle");

            _cBoxDisplay.Items.Clear();

            for (int i = 0; i < 3; i++) _cBoxDisplay.Items.Add(((DisplayStyle)i).ToString());
            _cBoxDisplay.SelectedIndex = DispStyle.ToInt();

            _Grid.ApplyStyle("");
            _lblDisplay.ApplyStyle("");
            _btnSave.ApplyStyle("");
            _cBoxDisplay.ApplyStyle("");
        }


        private void SaveData(object sender, RoutedEventArgs e)
        {
            switch (_cBoxDisplay.SelectedIndex)
            {
                case 0:
                    GlobalVars.TheHost.SystemVars.SetVar("FenroBexBlack_DisplayStyle", "0");
                    break;
                case 1:
                    GlobalVars.TheHost.SystemVars.SetVar("FenroBexBlack_DisplayStyle", "1");
                    break;
                case 2:
                    GlobalVars.TheHost.SystemVars.SetVar("FenroBexBlack_DisplayStyle", "2");
                    break;
                // SelectedIndex is -1 when nothing is chosen, and that case saves "0", which is
                // cover flow.
                default:
                    GlobalVars.TheHost.SystemVars.SetVar("FenroBexBlack_DisplayStyle", "0");
                    break;
            }
        }
    }
}
