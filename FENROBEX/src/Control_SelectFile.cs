/*
 * Shows the files kept by the file-management control as a single-select list, with a Browse Files
 * button. Each time it is loaded, it takes a fresh copy of that control's FilesToAdd, found
 * through the host by element name. Choosing a row raises OnFileSelected with the file and its
 * position, and the button raises OnSearchFile. Both events are given empty handlers up front, so
 * they can be raised even when no one has subscribed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GarmeVia;
using System.Collections.ObjectModel;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_SelectFile.xaml
    /// </summary>
    public partial class Control_SelectFile : UserControl
    {
        #region VARS
        ObservableCollection<File2Add> _files;
        #endregion

        #region VARS & DELEGATES
        /// <summary>
        /// Index is the row's position in this list, which keeps the order of FilesToAdd as copied
        /// at load time.
        /// </summary>
        public delegate void FileSelected(File2Add File, int Index);
        public event FileSelected OnFileSelected;
        public event RoutedEventHandler OnSearchFile;
        #endregion


        #region MEMBERS
        public Control_SelectFile()
        {
            InitializeComponent();
            INI();
        }
        #endregion

        #region INI
        void INI()
        {
            INIEvents();
            INIStyles();
        }
        void INIStyles()
        {
            _btn.Content = FENROBEXLocalization.Localize("Browse Files");
            _listView.SelectionMode = SelectionMode.Single;

            _Grid.ApplyStyle("0101098");
            _listView.ApplyStyle("0101099");
            _btn.ApplyStyle("0101100");

        }
        void INIEvents()
        {
            // The empty handlers mean OnFileSelected and OnSearchFile are never null, so
            // SearchFile and SelectFile raise them without checking.
            OnFileSelected += (File, Index) => { return; };
            OnSearchFile += (s, e) => { return; };

            this.Loaded += ThisLoaded;
            

            _btn.Click += SearchFile;
            _listView.SelectionChanged += SelectFile;
            
        }

        #endregion

        void ThisLoaded(object sender, RoutedEventArgs e)
        {
           
            // The element registered as "FENROBEX_managefiles" must be a Control_HandleFiles or
            // the cast throws. Files added there after this load appear only on the next Loaded.
            _files = new ObservableCollection<File2Add>(((Control_HandleFiles)GlobalVars.TheHost.GetElement("FENROBEX_managefiles")).FilesToAdd);
            _listView.ItemsSource = _files;
        }
        void SearchFile(object sender, RoutedEventArgs e)
        {
            OnSearchFile(sender,e);
        }
        void SelectFile(object sender, RoutedEventArgs e)
        {
            int index = _listView.SelectedIndex;
            // SelectionChanged also fires when the selection is cleared, which gives -1, and no
            // event is raised then.
            if (index == -1) return;

            OnFileSelected(_files[index], index);
        }
    }
}
