/*
 * Edits the search settings kept in the host's system variables: file and movie blacklists,
 * ignored strings, and video and subtitle extension lists. The constructor runs INI, which stores
 * the host, seeds missing defaults, localizes and styles the controls, fills the text boxes from
 * the variables, and wires the Save button. Defaults are seeded before the boxes are filled, so
 * those three variables exist when they are read. The boxes are filled only once, at construction.
 * Saving copies all five boxes back to their variables as typed.
 */
using System.Windows;
using System.Windows.Controls;
using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// UserControl responsable to system search and organize environment variables
    /// </summary>
    public partial class Control_SearchOrganizeSettings : UserControl
    {
        /// <summary>
        /// host container
        /// </summary>
        private IHost _host;

        /// <summary>
        /// Constructor. Initilize variables
        /// </summary>
        public Control_SearchOrganizeSettings()
        {
            InitializeComponent();
            INI();
        }

        private void INI()
        {
            // INIVars, INIStyle and INIEvents all dereference _host, so it must be set first.
            _host = GlobalVars.TheHost;

            // Must run before INIStyle, which reads these variables back into the text boxes.
            INIVars();
            INIStyle();
            INIEvents();
        }
        /// <summary>
        /// Initilize variables
        /// </summary>
        private void INIVars()
        {
            // Each default is written only when the variable is absent, so values already stored
            // are kept. Both blacklists start empty.
            if (!_host.SystemVars.VarExist("FenroBexFileBlackList")) _host.SystemVars.SetVar("FenroBexFileBlackList", "");
            if (!_host.SystemVars.VarExist("FenroBexMoviesBlackList")) _host.SystemVars.SetVar("FenroBexMoviesBlackList", "");
            // The default ignore list holds four entries separated by semicolons.
            if (!_host.SystemVars.VarExist("FenroBexFileIgnore")) _host.SystemVars.SetVar("FenroBexFileIgnore", "xvid;divx;x264;h264");

        }

        /// <summary>
        /// Build style of control. Apply style and tranlate (localize) the strings
        /// </summary>
        private void INIStyle()
        {
            _lbl_blacklist.Content = FENROBEXLocalization.Localize("Movies Blacklist") + ": ";
            _lbl_movExt.Content = FENROBEXLocalization.Localize("Movies Extensions") + ": ";
            // The "Files Blacklist" label belongs to _lbl_skiplist and _txt_skiplist, not to the
            // _blacklist controls, which hold the movies blacklist.
            _lbl_skiplist.Content = FENROBEXLocalization.Localize("Files Blacklist") + ": ";
            _lbl_subExt.Content = FENROBEXLocalization.Localize("Subtitles Extensions") + ": ";
            _lbl_ignore.Content = FENROBEXLocalization.Localize("Ignored strings") + ": ";
            _btn_save.Content = FENROBEXLocalization.Localize("Save");


            _txt_skiplist.Text = _host.SystemVars.GetVar("FenroBexFileBlackList");
            _txt_blacklist.Text = _host.SystemVars.GetVar("FenroBexMoviesBlackList");
            _txt_ignore.Text = _host.SystemVars.GetVar("FenroBexFileIgnore");
            // VideoType and SubtitleType are read here but are not seeded by INIVars.
            _txt_movExt.Text = _host.SystemVars.GetVar("VideoType");
            _txt_subExt.Text = _host.SystemVars.GetVar("SubtitleType");

            //#### 0101128 is the style of control
            _Grid.ApplyStyle("0101128");

            _lbl_blacklist.ApplyStyle("0101129");
            _lbl_movExt.ApplyStyle("0101130");
            _lbl_skiplist.ApplyStyle("0101131");
            _lbl_subExt.ApplyStyle("0101132");
            _txt_blacklist.ApplyStyle("0101133");
            _txt_movExt.ApplyStyle("0101134");
            _txt_skiplist.ApplyStyle("0101135");
            _txt_subExt.ApplyStyle("0101136");
            _btn_save.ApplyStyle("0101137");
            _lbl_ignore.ApplyStyle("0101138");
            _txt_ignore.ApplyStyle("0101139");
        }

        /// <summary>
        /// Register event handlers
        /// </summary>
        private void INIEvents()
        {
            _btn_save.Click += new RoutedEventHandler(SaveSettings);
        }

        /// <summary>
        /// Save environment variables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveSettings(object sender, RoutedEventArgs e)
        {
            
            // The text is written as typed, with no trimming or checking. _txt_skiplist maps to
            // FenroBexFileBlackList and _txt_blacklist maps to FenroBexMoviesBlackList.
            _host.SystemVars.SetVar("FenroBexFileBlackList", _txt_skiplist.Text);
            _host.SystemVars.SetVar("FenroBexMoviesBlackList", _txt_blacklist.Text);
            _host.SystemVars.SetVar("VideoType", _txt_movExt.Text);
            _host.SystemVars.SetVar("SubtitleType", _txt_subExt.Text);
            _host.SystemVars.SetVar("FenroBexFileIgnore", _txt_ignore.Text);
        }

       
    }
}
