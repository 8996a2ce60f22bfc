/*
 * Lets the user pick one poster image for a movie code. LoadImages shows the wait overlay, clears
 * the list and starts LoadImagesAsync on another thread. That method builds the poster collection,
 * downloads each file, then returns to the dispatcher to hide the overlay and bind the list. The
 * shared _imgs field backs the list, so the select button, enabled only while an item is selected,
 * raises OnImageSelected with the item at the list's selected index.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GarmeVia;
using System.Collections.ObjectModel;
using TheMovieDBV3;

namespace FENROBEX
{
	public partial class Control_ImportImage : UserControl
	{

        public delegate void ImageSelected(FenrobexWebImage WebImage);
        /// <summary>
        /// The empty delegate means raising the event needs no null check, even with no
        /// subscribers.
        /// </summary>
        public event ImageSelected OnImageSelected = delegate { };



        /// <summary>
        /// The list's items are this collection, so a list index is also an index here.
        /// </summary>
        private ObservableCollection<FenrobexWebImage> _imgs;

		public Control_ImportImage()
		{
			InitializeComponent();

            INI();
		}

        private void INI()
        {
            INIElements();
            INIEvents();
        }

        private void INIElements()
        {
            _btn_select.Content = FENROBEXLocalization.Localize("Select");
            _Grid.ApplyStyle("0101049");
            _btn_select.ApplyStyle("0101050");
            _listView.ApplyStyle("0101051");
            _Grid_Foreground.ApplyStyle("0101052");
            _progressBar_await.ApplyStyle("0101053");
            // Stays disabled until ListViewSelectionChanged sees a selection.
            this._btn_select.IsEnabled = false;
        }

        private void INIEvents()
        {
            this._btn_select.Click += new RoutedEventHandler(this.BtnSelectedClick);
            this._listView.SelectionChanged += new SelectionChangedEventHandler(this.ListViewSelectionChanged);
        }

        private void BtnSelectedClick(object sender, RoutedEventArgs e)
        {
            int index = this._listView.SelectedIndex;
            // -1 means nothing is selected, and it must not be used to index _imgs.
            if (index == -1) return;
            this.OnImageSelected(this._imgs[index]);
        }

        private void ListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this._btn_select.IsEnabled = !(this._listView.SelectedIndex == -1);
        }

        private void AwaitState(bool IsWait)
        {
            if (IsWait)
            {
                this._Grid_Foreground.Visibility = Visibility.Visible;
            }
            else
            {
                this._Grid_Foreground.Visibility = Visibility.Collapsed;
            }
        }

        public void LoadImages(String MovieCode)
        {
            AwaitState(true);
            // The list shows nothing from an earlier movie while the new posters load.
            this._listView.ItemsSource = null;

            ThreadStartString tss = new ThreadStartString(LoadImagesAsync);
            // BeginInvoke runs LoadImagesAsync on a thread-pool thread and returns at once; with
            // no callback, no completion is collected.
            tss.BeginInvoke(MovieCode, null, null);
        }

        private delegate void ThreadStartString(String data);

        /// <summary>
        /// Runs off the UI thread; every poster is downloaded before the list is shown, so the
        /// overlay stays up for the full download. A failure is reported and the overlay hidden.
        /// </summary>
        private void LoadImagesAsync(String MovieCode)
        {
            try
            {
                FenrobexWebMovie webMovie = new FenrobexWebMovie(new TmdbMovie(MovieCode));
                // If the lookup throws before this line, _imgs keeps its earlier value, and that
                // is what the dispatcher step binds.
                _imgs = new ObservableCollection<FenrobexWebImage>(webMovie.Posters);
                //DOWNLOAD FILES:
                foreach (FenrobexWebImage WebImg in _imgs) WebImg.DownloadFiles();
            }
            catch (Exception e)
            {
                GlobalVars.TheHost.ReportError(new ErrorReporter { ErrorCode = "Control_ImportImage.LoadImagesAsync", ErrorMessage = "Error loading images", ErrorDetails = e.ToString() });
            }

            // Runs after success and failure alike; UI elements may only be changed on their
            // dispatcher thread.
            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new System.Threading.ThreadStart(
                        delegate()
                        {
                            AwaitState(false);
                            this._listView.ItemsSource = _imgs;
                        }));
        }
    }
}
