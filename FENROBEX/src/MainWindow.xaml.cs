using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GarmeVia;
using Microsoft.Win32;

namespace FENROBEX
{
    /// <summary>
    /// The program's window and the host of its screens, plug-ins and skin.
    /// </summary>
    public partial class MainWindow : Window, IHost
    {
        FenrobexSystem _system;
        FenrobexLog _log;
        List<IStyle> _styles;
        Dictionary<string, object> _elements = new Dictionary<string, object>();
        string _shownElement;
        ObservableCollection<FenrobexToolButton> _toolButtonCollection = new ObservableCollection<FenrobexToolButton>();

        public MainWindow()
        {
            // Before InitializeComponent: Control_Toasts reads the settings when it is made.
            _system = new FenrobexSystem(AppDomain.CurrentDomain.BaseDirectory, this);
            InitializeComponent();
            _log = new FenrobexLog(_system.LogFolder);
            _toolButtons.ItemsSource = _toolButtonCollection;
            Closed += (s, e) => { lock (_log) _log.Flush(); };

            // The plug-ins add their buttons to the main menu and tool bar here.
            _system.INI();
            // The TMDb calls made before any search use the key too.
            TheMovieDBV3.TmdbMovie.ApiKey = TOOLS.TMDB_APIKey;

            // The host's screens are made after INI, which gives the settings they read their
            // defaults. The managed-files screen exists from the start: Control_SelectFile reads
            // its list.
            _elements["PanelDisplayMovies"] = new Control_ImportMovies();
            _elements["FENROBEX_managefiles"] = new Control_HandleFiles();

            AddMenuButton("Movies", () => ShowElement("PanelDisplayMovies", (UserControl)_elements["PanelDisplayMovies"]));
            // A new add-movies and organize screen each time: each one runs its scan once.
            AddMenuButton("Add movies", () => ShowElement("FENROBEX_searchmovies", new Control_SearchMovies_Prepare()));
            AddMenuButton("Manage files", () => ShowElement("FENROBEX_managefiles", (UserControl)_elements["FENROBEX_managefiles"]));
            AddMenuButton("Organize", () => ShowElement("FENROBEX_organizemovies", new Control_OrganizeMovies()));
            AddMenuButton("Settings", ShowSettings);
        }

        void AddMenuButton(string Text, Action Click)
        {
            Button button = new Button();
            button.Content = Text.Localize();
            button.Click += (s, e) => Click();
            button.ApplyStyle("");
            _mainMenu.AddNewButton(button);
        }

        void ShowElement(string ElementID, UserControl Element)
        {
            _elements[ElementID] = Element;
            _shownElement = ElementID;
            _content.Content = Element;
        }

        void ShowSettings()
        {
            List<FenrobexSettingsTabControItem> items = new List<FenrobexSettingsTabControItem>
            {
                new FenrobexSettingsTabControItem { Title = "General".Localize(), Item = new Control_GeneralSettings() },
                new FenrobexSettingsTabControItem { Title = "Folders".Localize(), Item = new Control_FolderSettings() },
                new FenrobexSettingsTabControItem { Title = "Plugins".Localize(), Item = new Control_PluginsSettings() },
                new FenrobexSettingsTabControItem { Title = "Search".Localize(), Item = new Control_SearchOrganizeSettings() },
                new FenrobexSettingsTabControItem { Title = "Organize".Localize(), Item = new Control_Organize() },
            };
            if (HostStyle != null)
                items.Add(new FenrobexSettingsTabControItem { Title = HostStyle.StyleName, Item = HostStyle.StyleSettings });

            TabControl tabs = new TabControl();
            foreach (FenrobexSettingsTabControItem item in items)
                tabs.Items.Add(new TabItem { Header = item.Title, Content = item.Item });

            new Window { Title = "Settings".Localize(), Content = tabs, Owner = this, Width = 650, Height = 450, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
        }

        #region IHost: system, menus and status
        public FenrobexSystem FenroBexSystem => _system;
        public FenrobexSystem SystemVars => _system;
        public MenuControl MainMenu => _mainMenu;
        public ObservableCollection<FenrobexToolButton> ToolButtonCollection => _toolButtonCollection;
        public FenrobexDrivePool DrivePool => _system.DrivePool;
        public void ReloadDrivePool() => _system.DrivePool.Reload();

        public string sv_SelectedMovie
        {
            get { return FenrobexStatusVarsEnum.SelectedMovie.Value(); }
            set { FenrobexStatusVarsEnum.SelectedMovie.Set(value); }
        }
        public string sv_SelectedFile
        {
            get { return FenrobexStatusVarsEnum.SelectedFile.Value(); }
            set { FenrobexStatusVarsEnum.SelectedFile.Set(value); }
        }
        /// <summary>The shown screen's element id, or the shown panel's identifier.</summary>
        public string sv_DisplayPanel => _shownElement;

        public object GetElement(string elementID) => _elements.ContainsKey(elementID) ? _elements[elementID] : null;

        public void SetMoviePanel(IPanel panel)
        {
            FenrobexStatusVarsEnum.DisplayPanel.Set(panel);
            ShowElement(panel.PanelIdentifier, panel.Control);
            foreach (FenrobexToolButton button in _toolButtonCollection)
                button.CheckStatments();
        }

        /// <summary>Reloads the movies of the shown movie list or panel.</summary>
        public void ReloadElementsInfo()
        {
            IPanel panel = FenrobexStatusVarsEnum.DisplayPanel.Value();
            if (_content.Content is Control_ImportMovies movies)
                movies.UpdateList();
            else if (panel != null && _content.Content == panel.Control)
                panel.LoadMovies();
        }

        public void SetForegroundGrid(Visibility visibility) => _ForegroundGrid.Visibility = visibility;
        #endregion

        #region IHost: windows, messages and log
        public WindowControl AddNewUserControl(UserControl control, WindowControlInfo info) => new WindowControl(control, info, this);

        public int SelectOptions(string title, string[] options)
        {
            Win_UserOption win = new Win_UserOption(title, options);
            win.Owner = this;
            win.ShowDialog();
            return win.Result;
        }

        public void ShowMessage(string message, string title) => MessageBox.Show(message, title);

        public void AddToasts(string text) => _toasts.Add(text);

        /// <summary>Also called from worker threads; the message box needs no owner.</summary>
        public void ReportError(ErrorReporter error)
        {
            AddLogEntry(error.ToString());
            MessageBox.Show(error.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void AddLogEntry(string entry)
        {
            lock (_log) _log.AddLogEntry(entry);
        }

        public void PlayFile(string path) => Process.Start(path);

        public void OpenFolder(string path) => Process.Start("explorer.exe", "/select,\"" + path + "\"");
        #endregion

        #region IHost: styles
        public event StyleCalledHandlrer OnStyleCalled;

        public void RaiseStyleCalled(object sender, ElementInfo info) => OnStyleCalled?.Invoke(sender, info);

        /// <summary>The skins found in the skins folder's assemblies, found once.</summary>
        public List<IStyle> GetStyles()
        {
            if (_styles == null)
                _styles = Directory.GetFiles(_system.StyleFolder, "*.dll")
                    .SelectMany(z => Assembly.LoadFrom(z).GetExportedTypes())
                    .Where(z => z.IsClass && !z.IsAbstract && typeof(IStyle).IsAssignableFrom(z))
                    .Select(z => (IStyle)Activator.CreateInstance(z)).ToList();
            return _styles;
        }

        /// <summary>
        /// The skin named by FENROBEXSkin; before one is saved, the first skin found, so the
        /// shipped one shows at first start. "NULL" (none chosen) gives none.
        /// </summary>
        public IStyle HostStyle
        {
            get
            {
                string name = _system.GetVar("FENROBEXSkin");
                return name == null ? GetStyles().FirstOrDefault() : GetStyles().FirstOrDefault(z => z.StyleName == name);
            }
        }

        public Style LoadStyle(string key) => HostStyle?.LoadStyleByKeyValue(key);

        public void InstallStyle()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Skin (*.dll)|*.dll";
            if (dialog.ShowDialog() != true) return;

            File.Copy(dialog.FileName, Path.Combine(_system.StyleFolder, Path.GetFileName(dialog.FileName)), true);
            // Found again on the next GetStyles.
            _styles = null;
        }
        #endregion

        #region IHost: movies and files
        public FenrobexMovie LoadMovie(string movieCode) => new FenrobexMovie(movieCode);

        public List<FenrobexMovie> LoadMovies() => _system.MoviesInterop.Movies.Select(z => new FenrobexMovie(z)).ToList();

        public List<string> LoadMoviesCodes() => _system.MoviesInterop.Movies.Select(z => z.MovieCode).ToList();

        public bool MovieExistInDataBase(string movieCode) => _system.MoviesInterop.MovieExist(movieCode);

        /// <summary>False when the movie is already stored.</summary>
        public bool AddNewMovieToDataBase(FenroBexBasicMovie movie)
        {
            if (_system.MoviesInterop.MovieExist(movie)) return false;
            _system.MoviesInterop.UpdateMovie(movie);
            return true;
        }

        public FenroBexBasicFile GetFile(int fileID) => _system.FilesInterop.GetFile(fileID);

        public List<FenroBexBasicFile> GetFiles() => _system.FilesInterop.Files;

        /// <summary>
        /// The new file's id, -1 when its path is already stored. AddNewFile returns the inserted
        /// row count; the insert sets the new id on the file.
        /// </summary>
        public int AddNewFileToDataBase(FenroBexBasicFile file) => _system.FilesInterop.AddNewFile(file) > 0 ? file.FileID : -1;

        public bool RemoveFileFromDataBase(int fileID) => _system.FilesInterop.RemoveFile(fileID);

        /// <summary>A file no movie was found for waits in the temporary file collection.</summary>
        public void AddFileToFilePool(string path) => _system.TempFiles.AddFile(path);
        #endregion
    }
}
