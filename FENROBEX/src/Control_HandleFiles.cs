/*
 * Lets the user pick a folder and a filter, search that folder off the UI thread, and tick results
 * in a candidate list before adding them to a kept list of files. The search builds its results on
 * a background call and hands them back to the UI thread through the Dispatcher, first locking the
 * controls and then refilling the candidates and unlocking. Adding skips any path already kept,
 * comparing without regard to case through File2AddComparer. The kept list is exposed as a copy
 * through FilesToAdd and can be trimmed by index. The folder path is read from the host's settings
 * on Loaded and written back on Unloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarmeVia;
using System.Collections.ObjectModel;
using System.Threading;
using System.Collections;
using System.Windows.Threading;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_HandleFiles.xaml
    /// </summary>
    public partial class Control_HandleFiles : UserControl
    {
        #region VARS
            /// <summary>
            /// Files the user has added; bound to _listView_Files and handed out as a copy through
            /// FilesToAdd.
            /// </summary>
            ObservableCollection<File2Add> _files; // Hold Added Files
            /// <summary>
            /// Search results waiting to be ticked and added; cleared and refilled by every search.
            /// </summary>
            ObservableCollection<File2Add> _toAdd; // To be added Files
        #endregion

        #region METODS & FUNCTION

            #region MEMBERS
            public Control_HandleFiles()
            {
                InitializeComponent();
                INI();
            }
            #endregion

            #region INI
            void INI()
            {
                // Both collections must exist before they are bound as ItemsSource at the end of
                // INI.
                _files = new ObservableCollection<File2Add>();
                _toAdd = new ObservableCollection<File2Add>();
                INIEvents();
                INIStyle();
                INIVars();
                _listView_Files.ItemsSource = _files;
                _listView_files2add.ItemsSource = _toAdd;
            }
            void INIEvents()
            {
                _btnSetFolder.Click += SetFolder;
                _btnSearch.Click += Search;
                _btnAdd.Click += AddFiles;
                // Remove is enabled only while a row of the kept list is selected; a SelectedIndex
                // of -1 means no selection.
                _listView_Files.SelectionChanged += (s, e) => { _btnRemove.IsEnabled = !(_listView_Files.SelectedIndex == -1); };
                _btnRemove.Click += RemoveFile;
                _btnAll.Click += SelectAll;
                _btnNone.Click += SelectNone;

                this.Loaded += LoadVars;
                // Unloaded stores the folder path so the next Loaded can restore it through
                // LoadVars.
                this.Unloaded += SaveVars;
            }
            void INIStyle()
            {
                _lblFilter.Content = FENROBEXLocalization.Localize("Filter") + ": ";
                _lblFolder.Content = FENROBEXLocalization.Localize("Folder") + ": ";
                _btnAdd.Content = FENROBEXLocalization.Localize("Add");
                _btnRemove.Content = FENROBEXLocalization.Localize("Remove");

                _progBar_isWaiting.IsEnabled = false;

                _grid.ApplyStyle("0101085");
                _lblFilter.ApplyStyle("0101086");
                _lblFolder.ApplyStyle("0101087");
                _listView_Files.ApplyStyle("0101088");
                _listView_files2add.ApplyStyle("0101089");
                _txtBox_Filter.ApplyStyle("0101090");
                _txtBox_folderPath.ApplyStyle("0101091");
                _btnAdd.ApplyStyle("0101092");
                _btnRemove.ApplyStyle("0101093");
                _btnSetFolder.ApplyStyle("0101094");
                _btnSearch.ApplyStyle("0101095");
                _btnAll.ApplyStyle("0101096");
                _btnNone.ApplyStyle("0101097");
                _progBar_isWaiting.ApplyStyle("0101124");
                

                _btnRemove.IsEnabled = false;
            }
            void INIVars()
            {
                FenrobexSystem _sys = GlobalVars.TheHost.SystemVars;

                // Sets a default folder only when the setting is missing, so LoadVars always has a
                // stored value to read and an existing choice is never overwritten.
                if (!_sys.VarExist("FenroBexBrowseFilesDir")) _sys.SetVar("FenroBexBrowseFilesDir", "C:\\");
            }
            #endregion

            #region PUBLIC
            public List<File2Add> FilesToAdd
            {
                get
                {
                    // Returns a new list each time, so callers can change it without changing the
                    // bound collection.
                    return new List<File2Add>(_files);
                }
            }

            public void RemoveAt(int index)
            {
                // Indexes at or past the end are ignored instead of removed.
                if (index < _files.Count) _files.RemoveAt(index);
            }
            #endregion
        #region FOLDER METODS
            void SetFolder(object sender, RoutedEventArgs e)
            {
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                dlg.Description = FENROBEXLocalization.Localize("Select Folder");
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _txtBox_folderPath.Text = dlg.SelectedPath;
                }
            }
            void Search(object sender, RoutedEventArgs e)
            {
                // Searching needs both a filter and a folder; if either is empty, nothing is
                // started and the candidate list keeps its old contents.
                if (_txtBox_Filter.Text.IsNullorEmpty() || _txtBox_folderPath.Text.IsNullorEmpty()) return;
                string folder = _txtBox_folderPath.Text;
                string filter = _txtBox_Filter.Text;

                // Calling through the delegate's BeginInvoke runs AsyncSearch away from the UI
                // thread, so the window stays responsive during a long search; no callback or
                // result is collected.
                thread2String thread = new thread2String(AsyncSearch);
                thread.BeginInvoke(folder, filter, null, null);

            }
            /// <summary>
            /// Signature matching AsyncSearch, needed so it can be started through BeginInvoke.
            /// </summary>
            delegate void thread2String(string folder, string filter);

            void AsyncSearch(string folder, string filter)
            {
                // Control state may only be changed on the UI thread, so the waiting state is
                // queued to the Dispatcher at Send priority.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)delegate() { IsWaiting(true); });

                // Results are gathered in a local list and passed to the UI thread in one step,
                // since the bound ObservableCollection must not be changed from this background
                // thread.
                var temp = new List<File2Add>();
                try
                {
                    foreach (string f in TOOLS.GetFiles(folder, filter))
                    {
                        temp.Add(new File2Add(f, false));
                    }
                }
                catch (Exception e)
                {
                    // A folder that cannot be listed is reported and gives no results.
                    GlobalVars.TheHost.ReportError(new ErrorReporter { ErrorCode = "Control_HandleFiles.AsyncSearch", ErrorMessage = "Error searching files", ErrorDetails = e.ToString() });
                }

                // Queued at the same Send priority after the first call, so the controls are
                // locked before they are unlocked. The candidates are replaced and unlocking also
                // happens after an error, when temp may be empty or partly filled.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)delegate(){

                    _toAdd.Clear();
                    foreach (var t in temp)
                        _toAdd.Add(t);

                    IsWaiting(false);
                });
            }
        #endregion

        #region ANOTEHER METODS

        /// <summary>
        /// Adds only ticked candidates. The comparer treats paths as equal when their lowercase
        /// forms match, so "C:\A.mkv" and "c:\a.MKV" are added once.
        /// </summary>
        void AddFiles(object sender, RoutedEventArgs e)
        {
            foreach (File2Add f in _toAdd)
            {
                if (f.IsSelected && !_files.Contains(f,new File2AddComparer()))
                {
                    _files.Add(f);
                }
            }
        }
        /// <summary>
        /// true disables the inputs, buttons and both lists and starts the progress bar spinning;
        /// false reverses all of it. The Add and Remove buttons are not touched here.
        /// </summary>
        void IsWaiting(bool value)
        {
            _txtBox_Filter.IsEnabled = !value;
            _txtBox_folderPath.IsEnabled = !value;
            _btnSearch.IsEnabled = !value;
            _btnSetFolder.IsEnabled = !value;
            _btnAll.IsEnabled = !value;
            _btnNone.IsEnabled = !value;
            _listView_Files.IsEnabled = !value;
            _listView_files2add.IsEnabled = !value;
            _progBar_isWaiting.IsEnabled =value;
            _progBar_isWaiting.IsIndeterminate = value;
        }
        void RemoveFile(object sender, RoutedEventArgs e)
        {
            int index = _listView_Files.SelectedIndex;
            if (index == -1) return;

            // The index comes from the kept list's selection, which matches _files because that
            // list is bound to it.
            _files.RemoveAt(index);
            try
            {
                // Moves the selection to the first row so Remove stays usable for the next item.
                _listView_Files.SelectedIndex = 0;
            }
            catch { }
        }
        void SelectAll(object sender, RoutedEventArgs e)
        {
            foreach (File2Add add in _toAdd)
                add.IsSelected = true;

            // Rebinding makes the list redraw every row so the changed IsSelected values show.
            _listView_files2add.ItemsSource = null;
            _listView_files2add.ItemsSource = _toAdd;
        }
        void SelectNone(object sender, RoutedEventArgs e)
        {
            foreach (File2Add add in _toAdd)
                add.IsSelected = false;

            _listView_files2add.ItemsSource = null;
            _listView_files2add.ItemsSource = _toAdd;
        }

        #endregion

        #region Loading and Saving
        void LoadVars(object sender, RoutedEventArgs e)
        {
            FenrobexSystem _sys = GlobalVars.TheHost.SystemVars;
            _txtBox_folderPath.Text = _sys.GetVar("FenroBexBrowseFilesDir");
            // The filter text is the video type and subtitle type settings joined by a semicolon.
            _txtBox_Filter.Text = _sys.GetVar("VideoType") + ";" + _sys.GetVar("SubtitleType");
        }
        void SaveVars(object sender, RoutedEventArgs e)
        {
            FenrobexSystem _sys = GlobalVars.TheHost.SystemVars;
            _sys.SetVar("FenroBexBrowseFilesDir", _txtBox_folderPath.Text);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Compares File2Add items by file path without regard to case. GetHashCode lowercases the same
    /// way, so items that compare equal always hash the same.
    /// </summary>
    public class File2AddComparer : IEqualityComparer<File2Add>
        {

            public bool Equals(File2Add b1, File2Add b2)
            {
                if (b1.FilePath.ToLower() == b2.FilePath.ToLower())
                    return true;
                else
                    return false;
            }

            public int GetHashCode(File2Add bx)
            {
                return bx.FilePath.ToLower().GetHashCode();
            }
        }
}
