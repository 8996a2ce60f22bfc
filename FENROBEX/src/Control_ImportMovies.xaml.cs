/*
 * Loads the host's movie codes on a background thread into a list with a progress overlay, then
 * sorts them by title and restores the earlier selection. The background load hands each movie to
 * the UI thread and waits for it, so items arrive in order and the progress bar counts them. The
 * selected index lives in _Selected across reloads. Selecting a row loads its details into the
 * embedded details control and publishes the movie code to the host.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_ImportMovies.xaml
    /// </summary>
    public partial class Control_ImportMovies : UserControl
    {
        public Control_ImportMovies()
        {
            // InitializeComponent must run first, because INI uses the named elements it creates.
            InitializeComponent();
            INI();
        }

        #region INI and UpdateList

        private void INI()
        {
            INIVisualElements();
            INIEvents();
        }

        private void INIVisualElements()
        {
            // The details view is created here and docked beside the list, so LoadMovie and
            // UnLoadMovie always have a target.
            _details = new Control_MovieDetails();

            _listView_Titles.SelectionMode = SelectionMode.Single;
            _listView_Titles.ItemsSource = null;
            _movies = new ObservableCollection<FenrobexMovie>();
            // -1 means no row is selected, matching ListView.SelectedIndex.
            _Selected = -1;
            _dockPanel.Children.Add(_details);

            _ForegroundGrid.Visibility = Visibility.Collapsed;


            _Grid.ApplyStyle("0101013");
            _listView_Titles.ApplyStyle("0101015");
            _dockPanel.ApplyStyle("0101014");
            _ForegroundGrid.ApplyStyle("0101126");
            _ProgBar.ApplyStyle("0101127");
        }

        private void INIEvents()
        {
            _listView_Titles.SelectionChanged += SelectedMovieChanged;
            // Each time the control is loaded, it reloads the whole list.
            Loaded += ElementLoaded;
        }

        public void UpdateList()
        {
            noArgs update = UpdateListAsync;
            // The delegate's BeginInvoke runs UpdateListAsync on a thread-pool thread, so this
            // returns at once.
            update.BeginInvoke(null, null);
        }

        #endregion

        #region load and delete

        private void UpdateListAsync()
        {
            // This flag stops a second load from starting while one is running. It is read and set
            // on background threads, so under a lock.
            lock (_loadingLock)
            {
                if (_loading)
                    return;
                _loading = true;
            }

            try
            {
                SetUpdateStatus(true);
                // The codes are copied into a list so their count is known for the progress total.
                var mediaCodes = new List<string>(GlobalVars.TheHost.LoadMoviesCodes());
                foreach (string mo in mediaCodes)
                {
                    // The movie is built here on the background thread; only the collection add
                    // happens on the UI thread.
                    var m = new FenrobexMovie(mo);
                    var task = Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                      new ThreadStart(delegate
                      {
                          _movies.Add(m);
                          SetProgess(_movies.Count, mediaCodes.Count);
                      }));
                    // Polls until the UI thread has added this movie, so adds stay in order and
                    // the progress bar counts them one by one.
                    while (task.Status != System.Windows.Threading.DispatcherOperationStatus.Completed)
                    { }
                }

                // Sorting swaps in a new ordered collection and rebinds it, rather than reordering
                // the bound one. This is queued before SetUpdateStatus(false) at the same
                // priority, so the reselect runs against the sorted list.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                  new ThreadStart(delegate
                      {
                          _listView_Titles.ItemsSource = null;
                          _movies = new ObservableCollection<FenrobexMovie>(_movies.OrderBy(m => m.MovieTitle));
                          _listView_Titles.ItemsSource = _movies;
                      }));
                SetUpdateStatus(false);
            }

            catch (Exception er)
            {
                // Any failure is sent to the host with an empty error code, and the overlay is
                // then hidden.
                GlobalVars.TheHost.ReportError(new ErrorReporter()
                {
                    ErrorCode = "",
                    ErrorDetails = er.ToString(),
                    ErrorMessage = "Error loading movies"
                });
                SetUpdateStatus(false);
            }
            _loading = false;
        }

        private void SetUpdateStatus(bool value)
        {
            // Callers wait below until the UI thread has run this delegate, so it relies on the UI
            // thread being free.
            var task = this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ThreadStart(delegate
                    {
                        if (value)
                        {
                            _ForegroundGrid.Visibility = Visibility.Visible;
                            // A load always starts from an empty collection bound to the list, so
                            // old entries disappear while the progress bar is shown. It is made
                            // before the unbinding, so the selection change that raises is ignored
                            // and the stored index survives for the reselect.
                            _movies = new ObservableCollection<FenrobexMovie>();
                            _listView_Titles.ItemsSource = null;
                            _listView_Titles.ItemsSource = _movies;
                            _ProgBar.Value = 0;
                        }
                        else
                        {
                            _ForegroundGrid.Visibility = Visibility.Collapsed;
                            // Reapplies the stored index. If the new list is shorter,
                            // TrySelectMovie clears the selection instead.
                            TrySelectMovie(_Selected);
                        }
                    }));
            while (task.Status != System.Windows.Threading.DispatcherOperationStatus.Completed)
            { }
        }
        #endregion

        #region update tab and details

        private void SelectedMovieChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the events raised while the collection is swapped or emptied, which keeps
            // _Selected unchanged.
            if (_movies == null || _movies.Count == 0)
                return;

            _Selected = _listView_Titles.SelectedIndex;
            if (_Selected == -1)
            {
                _details.UnLoadMovie();
                // The host gets the literal string "NULL" when no movie is selected.
                GlobalVars.TheHost.sv_SelectedMovie = "NULL";
            }
            else
            {
                string movieCode = _movies[_Selected].MovieCode;
                _details.LoadMovie(movieCode);
                GlobalVars.TheHost.sv_SelectedMovie = movieCode;
            }
        }

        private void ElementLoaded(object sender, RoutedEventArgs e)
        {
            UpdateList();
        }

        public void TrySelectMovie(int index)
        {
            // An index of -1 passes this test and clears the selection without scrolling. With 5
            // items, index 2 selects and scrolls to row 2, while index 7 falls to the else branch.
            if (_listView_Titles.Items.Count > index)
            {
                // Changing SelectedIndex raises SelectedMovieChanged, which loads the details.
                _listView_Titles.SelectedIndex = index;
                if (index != -1)
                    _listView_Titles.ScrollIntoView(_listView_Titles.Items[index]);
            }
            else
            {
                _listView_Titles.SelectedIndex = -1;
                // Set here directly, since setting an index that is already -1 raises no selection
                // event.
                GlobalVars.TheHost.sv_SelectedMovie = "NULL";
            }
        }
        #endregion


        public void SetProgess(int Value, int Total)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ThreadStart(delegate
                        {
                            // Maximum is set before Value because ProgressBar clamps Value to
                            // Maximum. With an old maximum of 10, a total of 50 and a value of 20,
                            // the reverse order would store 10.
                            _ProgBar.Maximum = Total;
                            _ProgBar.Value = Value;
                        }));
        }

        private bool _loading = false;
        private readonly object _loadingLock = new object();
        private Control_MovieDetails _details;
        /// <summary>
        /// The bound collection is replaced on each load and sort, never cleared in place.
        /// </summary>
        private ObservableCollection<FenrobexMovie> _movies;
        private int _Selected;

        private delegate void ThreadHandler(int index);
        private delegate void noArgs();
        
    }
}
