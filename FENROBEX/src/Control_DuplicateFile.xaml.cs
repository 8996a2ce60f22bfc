/*
 * Shows two files that would land on the same organized path and lets the user keep one of them or
 * skip both. The constructor stores both files, then localizes and styles the texts. It fills one
 * list box per file with its current path, its target path and its movie or subtitle details,
 * fills the three-choice combo box and wires the buttons. Pressing OK with a choice stores the
 * combo index in Result and raises OnResult, and the caller reads Result from that handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GarmeVia;


namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_DuplicateFile.xaml
    /// </summary>
    public partial class Control_DuplicateFile : UserControl
    {
        /// <summary>
        /// Stays -1 until OK is pressed with a choice; then holds the combo index: 0 keeps file 1,
        /// 1 keeps file 2, 2 skips both.
        /// </summary>
        int         _result = -1;
        FENROBEXFile     _file1;
        FENROBEXFile     _file2;

        public Control_DuplicateFile(FENROBEXFile File1, FENROBEXFile File2)
        {
            InitializeComponent();

            _file1  = File1;
            _file2  = File2;

            // INI reads both fields to fill the lists, so they must be assigned before it runs.
            INI();
        }

        private void INI()
        {
            INIStyle();

            FillListBox(_listBox_item1, _file1);
            FillListBox(_listBox_item2, _file2);

            FillComboBox();

            INIEvents();
        }

        #region Style

        private void INIStyle()
        {
            _txt.Text       = "Duplicate files identified, please chose what to do".Localize();

            _btn_ok.Content = "OK".Localize();

            _btn_Open1.Content = "Open Folder".Localize();
            _btn_Open2.Content = "Open Folder".Localize();

            _Grid.            ApplyStyle("0101157");
            _txt.             ApplyStyle("0101158");
            _listBox_item1.   ApplyStyle("0101159");
            _listBox_item2.   ApplyStyle("0101160");
            _cmb_action.      ApplyStyle("0101161");
            _btn_ok.          ApplyStyle("0101162");
            _btn_Open1.       ApplyStyle("0101163");
            _btn_Open2.       ApplyStyle("0101164");
        }

        #endregion

        #region Fill

        /// <summary>
        /// Appends plain text rows rather than bound items; the detail block depends on FileType,
        /// and any other type shows only the two paths and a separator.
        /// </summary>
        private void FillListBox(ListBox list, FENROBEXFile _file)
        {
            list.Items.Add("Original Path".Localize() + ":");
            list.Items.Add(_file.FileFullPath);

            list.Items.Add("Move To".Localize() + ":");
            list.Items.Add(_file.GetOrganizedPath());
            list.Items.Add("-------------------");

            if (_file.FileType == FENROBEXFile.FENROBEXFileType.FileMovie)
            {
                MovieFileInfo info = _file.Info;

                list.Items.Add("Movie File".Localize());
                list.Items.Add("Index".Localize() + ": " + _file.FileIndex);

                list.Items.Add("Size".Localize() + ": " + info.FileSize);
                // Duration is printed as total minutes and can be fractional, e.g. 90 minutes 30
                // seconds prints 90.5 m.
                list.Items.Add("Duration".Localize() + ": " + info.Duration.TotalMinutes + " m");
                list.Items.Add("Format".Localize() + ": " + info.FileFormat);
                list.Items.Add("FrameRate".Localize() + ": " + info.FrameRate);
                list.Items.Add("Resolution".Localize() + ": " + info.Resolution);
                list.Items.Add("Audio Codec".Localize() + ": " + info.AudioCodec);
                list.Items.Add("Video Codec".Localize() + ": " + info.VideoCodec);

                list.Items.Add("-------------------");
            }
            else if (_file.FileType == FENROBEXFile.FENROBEXFileType.FileSubtitle)
            {
                list.Items.Add("Subtitle File".Localize());
                list.Items.Add("Index".Localize() + ": " + _file.FileIndex);

                list.Items.Add("Language File".Localize() + ": " + _file.Language.Country);

                list.Items.Add("-------------------");
            }
        }

        /// <summary>
        /// The order of these items defines the Result values, because ClickOK returns the selected
        /// index as is.
        /// </summary>
        private void FillComboBox()
        {
            _cmb_action.Items.Add("Keep File 1".Localize());
            _cmb_action.Items.Add("Keep File 2".Localize());
            _cmb_action.Items.Add("Skip Files".Localize());
        }

        #endregion

        #region Events

        private void INIEvents()
        {
            // An empty handler keeps OnResult non-null, so ClickOK can raise it even when no
            // caller has subscribed.
            this.OnResult   += (s, e) => { };

            // Each Open button passes its own file's full path to the host.
            _btn_Open1.Click    += (s, e) => { GlobalVars.TheHost.OpenFolder(_file1.FileFullPath); };
            _btn_Open2.Click    += (s, e) => { GlobalVars.TheHost.OpenFolder(_file2.FileFullPath); };
            _btn_ok.Click       += new RoutedEventHandler(ClickOK);
        }

        public event RoutedEventHandler OnResult;

        private void ClickOK(object sender, RoutedEventArgs e)
        {
            int index = _cmb_action.SelectedIndex;

            // OK without a selection does nothing: Result keeps its last value and no event is
            // raised.
            if (index == -1) return;

            _result = index;

            OnResult(this, new RoutedEventArgs());
        }

        public int Result
        {
            get { return _result; }
        }
        #endregion
    }
}
