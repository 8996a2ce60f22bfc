/*
 * Searches movies by title and hands the chosen result to subscribers. Typing enables the search
 * button once the query has at least three characters, and Return also starts a search. Search
 * creates an InternetInfo, attaches error and completion handlers, disables the grid and starts an
 * asynchronous search. SearchMovieComplete returns to the dispatcher to bind the results to the
 * list and re-enable the grid. Selecting an item enables the select button, and clicking it raises
 * OnMovieSelected and then OnClose.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Collections.ObjectModel;

using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_MovieSearch.xaml
    /// </summary>
    public partial class Control_MovieSearch : System.Windows.Controls.UserControl
    {
        public delegate void MovieSelectHandler(FenrobexWebMovie Movie);

        /// <summary>
        /// Empty delegates let both events be raised without null checks.
        /// </summary>
        public event MovieSelectHandler OnMovieSelected = delegate { };
        public event RoutedEventHandler OnClose = delegate { };

        /// <summary>
        /// Bound as the list's ItemsSource, so SelectMovie can index it with the list's
        /// SelectedIndex.
        /// </summary>
        private ObservableCollection<FenrobexWebMovie> _movies;

        public Control_MovieSearch()
        {
            InitializeComponent();

            INI();
        }

        private void INI()
        {
            INIControls();
            INIEvents();
        }

        private void INIControls()
        {
            this._txtBox_query.Text = "";
            this._btnSelect.Content = FENROBEXLocalization.Localize("Select");
            this._btnSelect.IsEnabled = false;

            // TextChanged enables it once the query is long enough.
            this._btnSearch.IsEnabled = false;

            this._Grid.ApplyStyle("0101001");
            this._txtBox_query.ApplyStyle("0101002");
            this._btnSelect.ApplyStyle("0101003");
            this._btnSearch.ApplyStyle("0101004");
            this._listView.ApplyStyle("0101005");
        }

        private void INIEvents()
        {
            this._listView.SelectionChanged += new SelectionChangedEventHandler(this.SelectionChanged);
            this._txtBox_query.TextChanged += new TextChangedEventHandler(this.TextChanged);
            this._btnSearch.Click += new RoutedEventHandler(this.Search);
            this._txtBox_query.KeyDown += new System.Windows.Input.KeyEventHandler(this.TextKeyDown);
            this._btnSelect.Click += new RoutedEventHandler(this.SelectMovie);
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this._btnSelect.IsEnabled = this._listView.SelectedIndex >= 0;
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            int ncar = this._txtBox_query.Text.Length;

            // "ab" has length 2 and leaves the button disabled; "abc" has length 3 and enables it.
            this._btnSearch.IsEnabled = ncar > 2;
        }

        private void TextKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Search ignores its arguments, so passing nulls is harmless. This path does not
                // check the button's state, so Return starts a search whatever the query length.
                this.Search(null, null);
            }
        }

        private void Search(object sender, RoutedEventArgs e)
        {
            try
            {
                string conten = this._txtBox_query.Text;

                // Each search gets its own InternetInfo, and the handlers are attached only to
                // that instance.
                InternetInfo Internet = new InternetInfo(TOOLS.TMDB_APIKey);
                Internet.onError += new InternetInfo.ErrorReporterHandler(this.ReportError);
                // The grid stays disabled until SearchMovieComplete re-enables it.
                this.SetAvaible(false);
                // Both handlers are attached before SearchMovieAsync starts, so an early
                // completion or error still reaches them.
                Internet.onSearchMovieCompleted += new InternetInfo.SearchMovieHandler(this.SearchMovieComplete);
                Internet.SearchMovieAsync(conten);
            }
            catch (Exception ex)
            {
                // This only catches exceptions thrown while setting up or starting the search.
                GlobalVars.TheHost.ReportError(new ErrorReporter()
                {
                    ErrorMessage = "Error searching movie",
                    ErrorDetails = ex.ToString(),
                    ErrorCode = "Search001"
                });
            }
        }

        private void ReportError(ErrorReporter Error)
        {
            // The error is passed to the host unchanged.
            GlobalVars.TheHost.ReportError(Error);
        }

        private void SearchMovieComplete(List<FenrobexWebMovie> Results)
        {
            // The completion may arrive off the UI thread, so the list and grid are updated
            // through the dispatcher.
            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new System.Threading.ThreadStart(
                    delegate()
                    {
                        // Every completed search wraps its results in a new collection that
                        // replaces the old list, so earlier indices no longer apply.
                        this._movies = new ObservableCollection<FenrobexWebMovie>(Results);
                        this._listView.ItemsSource = this._movies;
                        this.SetAvaible(true);
                    }));
        }

        private void SearchImdbComplete(List<FenrobexWebMovie> Results)
        {
            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new System.Threading.ThreadStart(
                    delegate()
                    {
                        this.SetAvaible(true);
                        // Only exactly one result counts as a match. With zero or several results,
                        // a warning is shown and no movie is selected.
                        if (Results.Count == 1)
                        {
                            this.OnMovieSelected(Results[0]);
                        }
                        else
                        {
                            GlobalVars.TheHost.ShowMessage(GarmeVia.FENROBEXLocalization.Localize("Invalid IMDB id!"), FENROBEXLocalization.Localize("Warning"));
                        }
                    }));
        }

        private void SelectMovie(object sender, RoutedEventArgs e)
        {
            int index = this._listView.SelectedIndex;

            if (index == -1) return;

            this.OnMovieSelected(this._movies[index]);
            // OnClose follows OnMovieSelected, so subscribers receive the movie before the close
            // request.
            this.OnClose(this, new RoutedEventArgs());
        }

        private void SetAvaible(bool value)
        {
            // In WPF, setting IsEnabled to false also disables the elements inside the grid.
            this._Grid.IsEnabled = value;
        }
    }
}
