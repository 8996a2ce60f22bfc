/*
 * Shows the host system's plug-ins in a list view and lets the user toggle, install or remove
 * them. Events are wired in the constructor, but the list is first filled on Loaded. Each action
 * changes the plug-in manager and then calls LoadPlugins, which rechecks plug-ins and rebuilds
 * _plugins as the ItemsSource, so a list index is an index into _plugins.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using GarmeVia;
using Microsoft.Win32;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_PluginsSettings.xaml
    /// </summary>
    public partial class Control_PluginsSettings : UserControl
    {
        FenrobexSystem _system;

        /// <summary>
        /// Snapshot copy of the manager's plug-in list; it is the ItemsSource, so
        /// _listView.SelectedIndex indexes it directly.
        /// </summary>
        ObservableCollection<FenrobexPlugin> _plugins;

        public Control_PluginsSettings()
        {
            InitializeComponent();

            _system = FenrobexHost.GetHost.FenroBexSystem;

            INIStyle();
            INIEvents();
        }

        void INIStyle()
        {
            _btnActivation.IsEnabled = false;
            _btnRemove.IsEnabled = false;

            _btnRemove.Content = FENROBEXLocalization.Localize("Remove");
            _btnInstall.Content = FENROBEXLocalization.Localize("Install");

            _grid.ApplyStyle("");
            _listView.ApplyStyle("");
            _btnActivation.ApplyStyle("");
            _btnInstall.ApplyStyle("");
            _btnRemove.ApplyStyle("");
        }

        void INIEvents()
        {
            _btnActivation.Click += ActivateClick;
            _btnInstall.Click += InstallClick;
            _btnRemove.Click += RemoveClick;
            _listView.SelectionChanged += SelectionChanged;

            // Loading waits for Loaded, and WPF can raise Loaded again when the control re-enters
            // the tree, which refreshes the list each time.
            this.Loaded += (s, e) =>
            {
                LoadPlugins();
            };
        }



        public void ActivateClick(object sender, RoutedEventArgs e)
        {
            int index = _listView.SelectedIndex;
            if (index == -1) return;

            // ChangeActiveStatus acts as a toggle: the button label set in SelectionChanged reads
            // Deactivate for an active plug-in and Activate otherwise.
            _system.Plugins.ChangeActiveStatus(_plugins[index]);
            _system.Plugins.CheckPlugins();

            LoadPlugins();
        }
        /// <summary>
        /// Copies the chosen plug-in assembly into the plug-ins folder; the list then shows its
        /// plug-ins, active and initialized.
        /// </summary>
        public void InstallClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Plugin (*.dll)|*.dll";
            if (dialog.ShowDialog() != true) return;

            // Copies the file under its own name into the plug-ins folder, overwriting any file of
            // that name already there.
            File.Copy(dialog.FileName, Path.Combine(FenrobexFoldersEnum.PluginsFolder.Value(), Path.GetFileName(dialog.FileName)), true);

            LoadPlugins();
        }
        public void RemoveClick(object sender, RoutedEventArgs e)
        {
            int index = _listView.SelectedIndex;
            if (index == -1) return;

            // Order: the plug-in's own Unistall runs first, then its path goes to
            // FileManageTools.AddToDelete instead of being deleted here, and an active plug-in is
            // toggled off before the manager rechecks.
            _plugins[index].Plugin.Unistall();

            FileManageTools.AddToDelete(_plugins[index].PluginPath);

            if (_plugins[index].IsActivated)
                _system.Plugins.ChangeActiveStatus(_plugins[index]);

            FenrobexHost.GetHost.ShowMessage("Plugin Removed!","Warning");

            _system.Plugins.CheckPlugins();

            LoadPlugins();
        }


        public void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = _listView.SelectedIndex;

            _btnActivation.IsEnabled = index != -1;
            _btnRemove.IsEnabled = index != -1;

            if (index != -1)
                _btnActivation.Content = _plugins[index].IsActivated ?
                    FENROBEXLocalization.Localize("Deactivate") :
                    FENROBEXLocalization.Localize("Activate");
        }



        private void LoadPlugins()
        {
            // Detaching the source before rebuilding drops the old selection, so both buttons
            // return to disabled until the user picks again.
            _listView.ItemsSource = null;
            _system.Plugins.CheckPlugins();
            _plugins = new ObservableCollection<FenrobexPlugin>(_system.Plugins.Plugins);
            _listView.ItemsSource = _plugins;
        }
    }
}
