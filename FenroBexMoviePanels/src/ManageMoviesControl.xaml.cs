/*
 * Lists the host's movies in a WPF list view and loads the selected movie into a details control
 * shared through the host's status variables. Each Loaded event calls LoadMovies, which runs
 * LoadMoviesAsync on a worker thread; that worker replaces the collections, wraps each host movie
 * in a FenrobexMovie and queues its add to the dispatcher, updating a progress bar and a waiting
 * overlay on the way. Every UI change, including the Select methods, is queued with
 * Dispatcher.BeginInvoke, so those methods return before the change is applied. Plugin registers
 * tool buttons and main-menu buttons whose clicks each hand the host a new panel.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using GarmeVia;
using FenroBexMoviePanels.Properties;

namespace FenroBexMoviePanels
{
    /// <summary>
    /// Representa um controlo que permite gerir Filmes no FenroBex
    /// </summary>
    public partial class ManageMoviesControl : UserControl, IPanel
    {
        /// <summary>
        /// Receives the same adds, in the same order, as _view.
        /// </summary>
        private ObservableCollection<FenrobexMovie> _movies;
        /// <summary>
        /// Bound as the list's ItemsSource by ResetCollection; OnSelectionChange indexes it by list
        /// position, so it must hold exactly the list's items in the list's order.
        /// </summary>
        private ObservableCollection<FenrobexMovie> _view;

        IMetaData _details;

        public ManageMoviesControl()
        {
            InitializeComponent();

            _Grid.ApplyStyle("FenrobexMoviePanels_ManageMovies_Grid_Background");
            _gridWaiting.ApplyStyle("FenrobexMoviePanels_ManageMovies_Grid_Waiting");
            _listView.ApplyStyle("FenrobexMoviePanels_ManageMovies_listView");
            _ProgBar.ApplyStyle("FenrobexMoviePanels_ManageMovies_ProgressBar");

            _gridWaiting.Visibility = Visibility.Hidden;

            _movies = new ObservableCollection<FenrobexMovie>();
            _view = new ObservableCollection<FenrobexMovie>();

            // Fetched from the host's status variables rather than created here.
            _details = FenrobexStatusVarsEnum.MetaDataControl.Value();
            // There is one details control: it leaves an earlier Manage panel for this one.
            (_details.Control?.Parent as Panel)?.Children.Remove(_details.Control);
            _grid_details.Children.Add(_details.Control);

            INIEvents();
        }

        private void INIEvents()
        {
            // Empty handlers give each event at least one subscriber; they do nothing themselves.
            OnSelectedFileChanged += new SelectedFileChangedHandler(

                delegate(object sender, SelectedFileChangedArgs e)
                { 
                }
            );

            OnSelectedMovieChanged += new SelectedMovieChangedHandler(

                delegate(object sender, SelectedMovieChangedArgs e)
                { 
                }
            );

            OnLoadComplete += new CallEventHandler(

                delegate(object sender)
                {
                }
            );

            // Loaded fires whenever the control is added to a visual tree, so re-showing the same
            // instance starts another full reload.
            this.Loaded += ((s, e) => this.LoadMovies());

            // Each selection change loads the chosen movie into the details control.
            _listView.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChange);
        }

        //IPanel
        public UserControl Control
        {
            get
            {
                return this;
            }
        }

        public string PanelIdentifier
        {
            get
            {
                return UserVars.ManageMoviesPanel;
            }
        }

        public string PanelType
        {
            get 
            {
                return FenrobexIPanelStandardTypes.ManageMovies;
            }
        }

        /// <summary>
        /// Runs LoadMoviesAsync on a thread-pool thread through the delegate's BeginInvoke; no
        /// EndInvoke is called, so LoadMoviesAsync reports its own errors.
        /// </summary>
        public void LoadMovies()
        {
            NoArgDelegate call = new NoArgDelegate(LoadMoviesAsync);
            call.BeginInvoke(null, null);
        }

        public void Focus()
        {
            // SelectIndex(0) queues its own dispatcher operation, so the selection is applied
            // after focus has moved. On an empty list nothing is selected.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                _listView.Focus();
                SelectIndex(0);
            });
        }


        public void SelectNext()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                // Example: with 3 items _maxItems is 2; selected index 2 steps to 3, which is past
                // 2 and wraps to 0, while no selection (-1) steps straight to 0.
                int _maxItems = _listView.Items.Count - 1;
                // An empty list leaves the selection unchanged.
                if (_maxItems == -1) return;
                int NewValue = _listView.SelectedIndex + 1;
                if (NewValue > _maxItems) NewValue = 0;
                _listView.SelectedIndex = NewValue;
            });
        }

        public void SelectPrev()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                int _maxItems = _listView.Items.Count - 1;
                if (_maxItems == -1) return;
                int NewValue = _listView.SelectedIndex - 1;
                // Wraps from the first item to the last; with no selection (-1) the step gives -2,
                // which lands on the last item too.
                if (NewValue < 0) NewValue = _maxItems;
                _listView.SelectedIndex = NewValue;
            });
        }

        public void SelectIndex(int Index)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                int _maxItems = _listView.Items.Count - 1;
                // Only the upper bound is checked. With an empty list _maxItems is -1, so even
                // index 0 is rejected.
                if (Index > _maxItems) return;

                _listView.SelectedIndex = Index;
                _listView.ScrollIntoView(_listView.SelectedItem);
            });
        }

        public void SelectMovie(string MovieCode)
        {
        }

        public void SelectMovies(List<string> MovieCodes)
        {
        }

        public void SelectFile(int FileId)
        {
        }

        public void SelectFiles(List<int> FileIds)
        {
        }

        public int CollectionSize
        {
            get 
            {
                // Counts the items added so far, so the value grows while a load is still running.
                return _view.Count;
            }
        }

        public bool IsMultiSelect
        {
            get
            {
                return false;
            }
        }

        public string SelectedMovie
        {
            get 
            {
                // A fixed placeholder that does not follow the list's actual selection.
                return "NULL";
            }
        }

        public int SelectedFile
        {
            get 
            {
                return -1;
            }
        }

        public List<string> SelectedMovies
        {
            get 
            {
                return new List<string>();
            }
        }

        public List<int> SelectedFiles
        {
            get 
            {
                return new List<int>();
            }
        }


        public void ApplyMovieFilter()
        {
        }

        public void ApplyMovieOrder()
        {
        }

        public void ApplyFileFilter()
        {
        }

        public void ApplyFileOrder()
        {
        }

        public event SelectedMovieChangedHandler OnSelectedMovieChanged;

        public event SelectedFileChangedHandler OnSelectedFileChanged;

        public event CallEventHandler OnLoadComplete;

        public bool Equals(IPanel Panel)
        {
            return this.PanelIdentifier == Panel.PanelIdentifier;
        }

        //-----

        private void SetWaitingStatus(bool Value)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                _gridWaiting.Visibility = Value ? Visibility.Visible : Visibility.Hidden;
                // The list is disabled while loading so the user cannot select rows while _view is
                // being replaced and filled.
                _listView.IsEnabled = !Value;
            });
        }

        private void SetProgressBar(double Value, double Max)
        {
            // Queued at the same Normal priority as the movie adds, so progress updates interleave
            // with them in loop order.
            DispatcherOperation call = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                _ProgBar.Maximum = Max;
                _ProgBar.Value = Value;
            });
            while (call.Status == DispatcherOperationStatus.Executing) ;
        }

        private void ResetCollection()
        {
            // Builds new collections instead of clearing the old ones and points ItemsSource at
            // the new _view. Clearing the bound list changes the selection, and OnSelectionChange
            // returns early when it becomes -1.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            (ThreadStart)delegate
            {
                _movies = new ObservableCollection<FenrobexMovie>();
                _view = new ObservableCollection<FenrobexMovie>();
                _listView.ItemsSource = _view;
            });
        }

        private void LoadMoviesAsync()
        {
            SetWaitingStatus(true);
            // Both calls are queued before any add. The dispatcher runs same-priority operations
            // in order, so the overlay appears and the collections are replaced before the first
            // movie is added.
            ResetCollection();

            // Counts movies handled so far. Example: the 3rd of 10 movies sets the bar to value 3
            // with maximum 10.
            int Curr = 0;
            try
            {
                // Read once before the loop. The host collection is read from this worker thread,
                // not the UI thread.
                int Max = FenrobexHost.GetHost.FenroBexSystem.MoviesInterop.Movies.Count;

                foreach (FenroBexBasicMovie movie in FenrobexHost.GetHost.FenroBexSystem.MoviesInterop.Movies)
                {
                    Curr++;
                    // The wrapper is built on the worker thread; only the collection adds run on
                    // the UI thread.
                    FenrobexMovie fenrobexMovie = new FenrobexMovie(movie);

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    (ThreadStart)delegate
                    {
                        // The closure captures this iteration's fenrobexMovie local, declared inside the
                        // loop, so each queued add gets its own movie.
                        _movies.Add(fenrobexMovie);
                        _view.Add(fenrobexMovie);
                    });

                    SetProgressBar(Curr, Max);
                }
            }
            catch (Exception e)
            {
                // Reported, and the list is shown with the movies loaded so far.
                FenrobexHost.GetHost.ReportError(new ErrorReporter { ErrorCode = "ManageMoviesControl.LoadMoviesAsync", ErrorMessage = "Error loading movies", ErrorDetails = e.ToString() });
            }

            // Queued after every add, so the overlay hides and the list re-enables only once all
            // queued adds have run, even after an error.
            SetWaitingStatus(false);
        }


        #region SelectionChanged

        private void OnSelectionChange(object sender, RoutedEventArgs e)
        {
            int Selected = _listView.SelectedIndex;
            // The index is -1 when nothing is selected, for example after ResetCollection rebinds
            // the list.
            if (Selected == -1) return;
            // The list index maps directly into _view because _view is the ItemsSource.
            _details.LoadMovie(_view[Selected].MovieCode);
        }

        #endregion
    }

    /// <summary>
    /// On Inicialize, adds two tool buttons and two main-menu buttons to the host. The Browse
    /// buttons share one click handler and the Manage buttons share the other.
    /// </summary>
    public class Plugin : IPlugIn
    {

        #region IPlugIn
        public string PluginDeveloper
        {
            get { return "Evnotor"; }
        }

        public string PluginVersion
        {
            get { return "1"; }
        }

        public string PluginName
        {
            get { return "MoJIPanelControls"; }
        }

        public string PluginWeb
        {
            get { return ""; }
        }

        public string PluginDescription
        {
            get 
            {
                return "Add 2 IPanels to FenroBex";
            }
        }

        public void Dispose()
        {
            //NoHandles
        }

        public void Install()
        {
            //nothing to install
        }

        public void Unistall()
        {
            //nothing to unistall
        }

        public void Inicialize()
        {
            INIToolButtons();
            INIMainMenu();
        }

        #endregion

        private void INIToolButtons()
        {

            FenrobexToolButton ButtonBrowse = new FenrobexToolButton("BP", UserVars.BrowseMoviesToolButton, "Show BrowseMovies Control", null);

            FenrobexToolButton ButtonManage = new FenrobexToolButton("MP", UserVars.ManageMoviesToolButton, "Show ManageMovies Control", null);

            LogicStatment BrowseStatment = new LogicStatment();
            // The condition is true while the displayed panel's identifier differs from the Browse
            // panel's identifier, which is inserted inside quotes.
            BrowseStatment.Code = String.Format("FenrobexStatusVarsEnum.DisplayPanel.Value().PanelIdentifier != \"{0}\"", UserVars.BrowseMoviesPanel);

            LogicStatment ManageStatment = new LogicStatment();
            ManageStatment.Code = String.Format("FenrobexStatusVarsEnum.DisplayPanel.Value().PanelIdentifier != \"{0}\"", UserVars.ManageMoviesPanel);

            ButtonBrowse.AddLogicStatment(BrowseStatment);
            ButtonBrowse.Click += new RoutedEventHandler(OnBrowseMoviesToolButtonClicked);

            ButtonManage.AddLogicStatment(ManageStatment);
            ButtonManage.Click += new RoutedEventHandler(OnManageMoviesToolButtonClicked);

            FenrobexHost.GetHost.ToolButtonCollection.Add(ButtonBrowse);

            FenrobexHost.GetHost.ToolButtonCollection.Add(ButtonManage);

        }

        private void INIMainMenu()
        {

            Button BrowseButton = new Button();
            BrowseButton.Content = "Browse Movies";
            BrowseButton.Click += new RoutedEventHandler(OnBrowseMoviesToolButtonClicked);
            BrowseButton.ApplyStyle("");

            // The second argument is the position in the main menu: Browse at 0 and Manage at 1.
            FenrobexHost.GetHost.MainMenu.AddNewButton(BrowseButton, 0);

            Button ManageButton = new Button();
            ManageButton.Content = "Manage";
            ManageButton.Click += new RoutedEventHandler(OnManageMoviesToolButtonClicked);
            ManageButton.ApplyStyle("");

            FenrobexHost.GetHost.MainMenu.AddNewButton(ManageButton, 1);

        }

        public void OnBrowseMoviesToolButtonClicked(object sender, RoutedEventArgs e)
        {
            // A new panel, and with it a new BrowseMoviesControl, is created on every click.
            FenrobexHost.GetHost.SetMoviePanel(new BrowseMoviesPanel());
        }

        public void OnManageMoviesToolButtonClicked(object sender, RoutedEventArgs e)
        {
            // A new control is created on every click. Its constructor moves the shared details
            // control out of any earlier Manage panel, and its Loaded event starts a fresh load.
            FenrobexHost.GetHost.SetMoviePanel(new ManageMoviesControl());
        }
    }
}
