/*
 * Shows one movie's details in an editable panel and keeps them in step with the database.
 * LoadMovie builds a FenrobexMovie from an ID, and SetMovie fills the text boxes, cast list, file
 * list and cover on the dispatcher while the grid is disabled. Text box edits are written back
 * when a box loses focus, but only if a value differs from the movie. Adding or removing files,
 * choosing a cover and the online reload all change stored data and then call SetMovie again to
 * redraw. Two flags stop a second file or image picker window from opening while one is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using GarmeVia;
using System.Threading;
using System.Windows.Threading;

using TheMovieDBV3;
using System.Diagnostics;


namespace FENROBEX
{
    public partial class Control_MovieDetails : UserControl
    {

        /// <summary>
        /// Null after UnLoadMovie; UpdateMovieDetails and SetMovieAsync test for that before
        /// reading it.
        /// </summary>
        private GarmeVia.FenrobexMovie _movie;
        /// <summary>
        /// Bound as the list view's ItemsSource, so _listView.SelectedIndex indexes straight into
        /// it; ClearStatus and SetMovieAsync replace it together with ItemsSource to keep the two
        /// in step.
        /// </summary>
        private ObservableCollection<GarmeVia.FenroBexBasicFile> _files;
        /// <summary>
        /// Holds the image picker window; OnImageSelected closes it, and _ctrl_selectFile below
        /// plays the same part for the file picker.
        /// </summary>
        private GarmeVia.WindowControl _ctrl;
        private GarmeVia.WindowControl _ctrl_selectFile;

        //-----------------------------
        #region Initialize Control
        public Control_MovieDetails()
        {
            // INI must come after InitializeComponent because it uses the named controls that call
            // creates.
            InitializeComponent();
            INI();
        }

        private void INI()
        {
            // The panel starts disabled and empty until LoadMovie is called.
            UnLoadMovie();
            INIElements();
            INIEvents();
        }

        private void INIElements()
        {
            // Labels get the localized caption plus ": ", while buttons get the bare localized
            // caption.
            _lbl_cast.Content = FENROBEXLocalization.Localize("Cast") + ": ";
            _lbl_director.Content = FENROBEXLocalization.Localize("Director") + ": ";
            _lbl_files.Content = FENROBEXLocalization.Localize("Files") + ": ";
            _lbl_genres.Content = FENROBEXLocalization.Localize("Genres") + ": ";
            _lbl_tagline.Content = FENROBEXLocalization.Localize("Tagline") + ": ";
            _lbl_title.Content = FENROBEXLocalization.Localize("Title") + ": ";
            _lbl_writers.Content = FENROBEXLocalization.Localize("Writers") + ": ";
            _lbl_year.Content = FENROBEXLocalization.Localize("Year") + ": ";
            _btn_imdb.Content = FENROBEXLocalization.Localize("IMDb");
            _btn_tmdb.Content = FENROBEXLocalization.Localize("TMDb");
            _btn_reload.Content = FENROBEXLocalization.Localize("Reload");
            _btn_select.Content = FENROBEXLocalization.Localize("Select cover");
            _btn_add.Content = FENROBEXLocalization.Localize("Add file");
            _btn_remove.Content = FENROBEXLocalization.Localize("Remove file");

            // Each control gets its own style code, passed to ApplyStyle as it stands.
            _btn_add.ApplyStyle("0101016");
            _btn_imdb.ApplyStyle("0101017");
            _btn_reload.ApplyStyle("0101018");
            _btn_remove.ApplyStyle("0101019");
            _btn_select.ApplyStyle("0101020");
            _btn_tmdb.ApplyStyle("0101021");
            _lbl_cast.ApplyStyle("0101022");
            _lbl_director.ApplyStyle("0101023");
            _lbl_files.ApplyStyle("0101024");
            _lbl_genres.ApplyStyle("0101025");
            _lbl_tagline.ApplyStyle("0101026");
            _lbl_title.ApplyStyle("0101027");
            _lbl_writers.ApplyStyle("0101028");
            _lbl_year.ApplyStyle("0101029");
            _txtbox_directors.ApplyStyle("0101034");
            _txtbox_genres.ApplyStyle("0101035");
            _txtbox_maintitle.ApplyStyle("0101036");
            _txtbox_tagline.ApplyStyle("0101037");
            _txtbox_writers.ApplyStyle("0101038");
            _txtbox_year.ApplyStyle("0101039");
            _Grid_main.ApplyStyle("0101030");
            _image.ApplyStyle("0101031");
            _listBox_cast.ApplyStyle("0101032");
            _listView.ApplyStyle("0101033");
            _plitter.ApplyStyle("0101106");

            // Remove stays disabled until ListViewSelectionChanged sees a selection; single
            // selection lets one SelectedIndex stand for the chosen file.
            _btn_remove.IsEnabled = false;
            _listView.SelectionMode = SelectionMode.Single;


        }

        private void INIEvents()
        {
            // The lambdas read _movie when clicked, not when hooked, so they open the links of
            // whichever movie is loaded at that moment.
            _btn_imdb.Click += (_, _2) =>
           {
               Process.Start(_movie.ImdbUrl);
           };
            _btn_tmdb.Click += (_, _2) =>
           {
               Process.Start(_movie.TheMovieDbUrl);
           };
            this.Unloaded += ElemUnloaded;
            _listView.SelectionChanged += ListViewSelectionChanged;
            _listView.MouseDoubleClick += PlayMediaFile;
            _btn_remove.Click += BtnRemoveClicked;
            _btn_add.Click += BtnAddClicked;
            _btn_select.Click += BtnSelectImageClick;
            _btn_reload.Click += BtnReloadClick;
            // Only direct TextBox children of _Grid_main are hooked, so each of them saves the
            // movie when it loses focus.
            foreach (var item in _Grid_main.Children)
            {
                if (item.GetType() == typeof(TextBox))
                {
                    ((TextBox)item).LostFocus += UpdateMovieDetails;
                }
            }
        }
        #endregion

        //-----------------------------

        #region LoadMovie

        public void LoadMovie(string MovieID)
        {
            GlobalVars.TheHost.AddLogEntry("Start loading movie: " + MovieID);
            _Grid_main.IsEnabled = true;
            ClearStatus();
            // The movie object is built from the ID here on the UI thread; SetMovie then only
            // fills the controls from it.
            _movie = new GarmeVia.FenrobexMovie(MovieID);
            SetMovie();
        }

        public void UnLoadMovie()
        {
            _Grid_main.IsEnabled = false;
            ClearStatus();
            _movie = null;
        }
        public void ClearStatus()
        {
            _txtbox_directors.Clear();
            _txtbox_genres.Clear();
            _txtbox_maintitle.Clear();
            _txtbox_tagline.Clear();
            _txtbox_writers.Clear();
            _txtbox_year.Clear();
            _listBox_cast.Items.Clear();
            _image.Source = null;
            // A new empty collection is bound rather than clearing the old one, so the list view
            // is rebound to a fresh source.
            _files = new ObservableCollection<GarmeVia.FenroBexBasicFile>();
            _listView.ItemsSource = _files;
        }


        private void SetMovie()
        {
            // The grid stays disabled until the dispatcher work in SetMovieAsync calls
            // SetWaitStatus(false).
            SetWaitStatus(true);
            NoArgsThread th = new NoArgsThread(SetMovieAsync);
            // BeginInvoke on the delegate runs SetMovieAsync on a thread-pool thread, which at
            // once posts the real work back to the dispatcher at Send priority, so every control
            // change happens on the UI thread.
            th.BeginInvoke(null, null);
        }

        private void SetMovieAsync()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
            {
                // _movie may have been unloaded between posting and running; in that case only the
                // wait state is lifted.
                if (_movie == null)
                {
                    SetWaitStatus(false);
                    return;
                }
                // Clearing first makes sure no cast entry, file or cover from an earlier movie
                // remains.
                ClearStatus();

                _txtbox_directors.Text = _movie.MovieDirectors;
                _txtbox_genres.Text = _movie.MovieGenres;
                _txtbox_maintitle.Text = _movie.MovieTitle;
                _txtbox_tagline.Text = _movie.Tagline;
                _txtbox_writers.Text = _movie.MovieWriters;
                _txtbox_year.Text = _movie.MovieYear;
                // The files are copied into a new collection, so later changes to _files do not
                // touch _movie.Files.
                _files = new ObservableCollection<GarmeVia.FenroBexBasicFile>(_movie.Files);
                _listView.ItemsSource = _files;
                _listBox_cast.Items.Clear();
                foreach (string cast in _movie.Cast)
                {
                    _listBox_cast.Items.Add(cast);
                }
                // The cover path is turned into a Uri, so a plain absolute file path loads as a
                // file URI.
                _image.Source = new BitmapImage(new Uri(_movie.MovieCoverPath));

                SetWaitStatus(false);
                GlobalVars.TheHost.AddLogEntry("Load Movie Completed");
            }));
        }
        #endregion

        //-----------------------------

        #region ListView
        private bool SelectImageWinShow = false;
        private bool SelectFileWinShow = false;
        private void ListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example right after the list is
            // rebound.
            int selectedIndex = _listView.SelectedIndex;
            if (selectedIndex == -1)
            {
                _btn_remove.IsEnabled = false;
                // The host is given the string "NULL" when nothing is selected, and otherwise the
                // selected file's ID as text.
                GlobalVars.TheHost.sv_SelectedFile = "NULL";
            }
            else
            {
                _btn_remove.IsEnabled = true;
                GlobalVars.TheHost.sv_SelectedFile = _files[selectedIndex].FileID.ToString();
            }
        }

        private void PlayMediaFile(object sender, MouseButtonEventArgs e)
        {
            // A double click on an empty area leaves SelectedIndex at -1, so nothing is played.
            int Index = _listView.SelectedIndex;
            if (Index == -1) return;
            GarmeVia.FenroBexBasicFile file = _files[Index];
            GlobalVars.TheHost.PlayFile(file.FileFullPath);

        }

        private void BtnRemoveClicked(object sender, RoutedEventArgs e)
        {

            // Remove is enabled only while an item is selected, so SelectedIndex is not -1 here.
            int SelectedIndex = _listView.SelectedIndex;
            GarmeVia.FenroBexBasicFile file = _files[SelectedIndex];
            // A cover file can only go once another image takes its place: with image files 5 (the
            // cover) and 8, CoverID becomes 8 and the movie is saved before 5 is deleted; with
            // image 5 alone, the delete is refused.
            if (file.FileID == _movie.CoverID)
            {
                //Delete Image Stuff
                if (_files.Where(z => z.FileType == (int)GarmeVia.FENROBEXFileTypes.FileTypeImage && z.FileID != file.FileID).Count() > 0)
                {
                    _movie.CoverID = _files.Where(z => z.FileType == (int)GarmeVia.FENROBEXFileTypes.FileTypeImage && z.FileID != file.FileID).First().FileID;
                    GlobalVars.TheHost.FenroBexSystem.MoviesInterop.UpdateMovie(_movie);
                }
                else
                {
                    GlobalVars.TheHost.ShowMessage(FENROBEXLocalization.Localize("Need at least one image"), FENROBEXLocalization.Localize("Cant delete"));
                    return;

                }
            }
            // After the removal the movie is reread from its code, so its file lists and cover
            // match the database.
            GlobalVars.TheHost.RemoveFileFromDataBase(file.FileID);
            _movie = new FenrobexMovie(_movie.MovieCode);
            SetMovie();
        }

        /// <summary>
        /// Reached from the file picker's search event; it closes the picker and lets the user
        /// choose files from disk instead.
        /// </summary>
        private void BtnAddFile(object sender, RoutedEventArgs e)
        {
            _ctrl_selectFile.Close();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = TOOLS.GetFilesFilter();
            openFileDialog.Multiselect = true;
            openFileDialog.Title = FENROBEXLocalization.Localize("Select files to import");

            // ShowDialog returns a nullable bool, and .Value is true only when the user confirms.
            if (openFileDialog.ShowDialog().Value)
            {
                foreach (string str in openFileDialog.FileNames)
                {
                    // Each file is sorted by its lower-cased extension, looked for anywhere in the
                    // VideoType, SubtitleType and ImageType setting strings in that order. The
                    // duplicate check compares full paths exactly, including case.
                    if (GlobalVars.TheHost.SystemVars.GetVar("VideoType").IndexOf(Path.GetExtension(str).ToLower()) != -1)
                    {
                        if (_movie.MovieFiles.Where(z => z.FileFullPath == str).Count() == 0)
                            GarmeVia.FenroBexBasicFile.AddNewFenrobexBasicFile(str, FENROBEXFileTypes.FileTypeVideo, _movie.MovieCode);
                        else
                            GarmeVia.GlobalVars.TheHost.ShowMessage("Movie file allready added", "Warning");
                    }
                    else if (GlobalVars.TheHost.SystemVars.GetVar("SubtitleType").IndexOf(Path.GetExtension(str).ToLower()) != -1)
                    {
                        if (_movie.SubtitleFiles.Where(z => z.FileFullPath == str).Count() == 0)
                            GarmeVia.FenroBexBasicFile.AddNewFenrobexBasicFile(str, FENROBEXFileTypes.FileTypeSubtitle, _movie.MovieCode);
                        else
                            GarmeVia.GlobalVars.TheHost.ShowMessage("Subtitle file allready added", "Warning");
                    }

                    else if (GlobalVars.TheHost.SystemVars.GetVar("ImageType").IndexOf(Path.GetExtension(str).ToLower()) != -1)
                    {
                        if (_movie.ImageFiles.Where(z => z.FileFullPath == str).Count() == 0)
                            GarmeVia.FenroBexBasicFile.AddNewFenrobexBasicFile(str, FENROBEXFileTypes.FileTypeImage, _movie.MovieCode);
                        else
                            GarmeVia.GlobalVars.TheHost.ShowMessage("Image file allready added", "Warning");
                    }

                }
                // The movie is reread after the loop whether or not any file was added.
                _movie = new FenrobexMovie(_movie.MovieCode);
                SetMovie();
            }
        }

        private void BtnAddClicked(object sender, RoutedEventArgs e)
        {
            // While a picker window is open, further clicks do nothing.
            if (SelectFileWinShow) return;
            Control_SelectFile ctrl = new Control_SelectFile();
            ctrl.OnSearchFile += BtnAddFile;
            ctrl.OnFileSelected += SelectFile;
            // Opens the picker as a 300 by 400 host window centred on screen; its two events lead
            // to BtnAddFile or SelectFile.
            _ctrl_selectFile = GlobalVars.TheHost.AddNewUserControl( ctrl, new GarmeVia.WindowControlInfo(300, 400) { DefaultPosition = GarmeVia.WindowPosition.WindowPositionScreenCenter, WindowTitle = FENROBEXLocalization.Localize("Select File") });
            // The flag is reset only when the window closes, which also happens when a handler
            // closes it, so Add can open a new picker afterwards.
            _ctrl_selectFile.OnClosed +=(_,_2) => { SelectFileWinShow = false; };
            SelectFileWinShow = true;
        }

        /// <summary>
        /// Called with a file chosen from the pending list and its index there; the entry is
        /// removed from the FENROBEX_managefiles element's list before it is matched to this movie.
        /// </summary>
        private void SelectFile(File2Add File, int Index)
        {
            _ctrl_selectFile.Close();
            ((FENROBEX.Control_HandleFiles)GlobalVars.TheHost.GetElement("FENROBEX_managefiles")).RemoveAt(Index);
            // The path is lower-cased before matching and storing, and stored paths are
            // lower-cased for the duplicate check, so "C:\A.mkv" and "c:\a.mkv" count as the same
            // file.
            string str = File.FilePath.ToLower();
            if (GlobalVars.TheHost.SystemVars.GetVar("VideoType").IndexOf(Path.GetExtension(str).ToLower()) != -1)
            {
                if (_movie.MovieFiles.Where(z => z.FileFullPath.ToLower() == str).Count() == 0)
                    GarmeVia.FenroBexBasicFile.AddNewFenrobexBasicFile(str, FENROBEXFileTypes.FileTypeVideo, _movie.MovieCode);
                else
                    GarmeVia.GlobalVars.TheHost.ShowMessage("Movie file allready added", "Warning");
            }
            else if (GlobalVars.TheHost.SystemVars.GetVar("SubtitleType").IndexOf(Path.GetExtension(str).ToLower()) != -1)
            {
                if (_movie.SubtitleFiles.Where(z => z.FileFullPath.ToLower() == str).Count() == 0)
                    GarmeVia.FenroBexBasicFile.AddNewFenrobexBasicFile(str, FENROBEXFileTypes.FileTypeSubtitle, _movie.MovieCode);
                else
                    GarmeVia.GlobalVars.TheHost.ShowMessage("Subtitle file allready added", "Warning");
            }
            // The movie is reread by its code so the new file shows in the list.
            _movie = new FenrobexMovie(_movie.MovieCode);
            SetMovie();
        }

        #endregion

        //-----------------------------

        #region Select Image Handling
        private void BtnSelectImageClick(object sender, RoutedEventArgs e)
        {
            if (SelectImageWinShow) return;
            // The flag is set before the window is built, so a second click while it opens returns
            // at once.
            SelectImageWinShow = true;
            Control_ImportImage ctrl = new Control_ImportImage();
            ctrl.OnImageSelected += OnImageSelected;
            // The picker is given the movie code so it can list candidate images for this movie.
            ctrl.LoadImages(_movie.MovieCode);

            _ctrl = GlobalVars.TheHost.AddNewUserControl(ctrl, new GarmeVia.WindowControlInfo(350, 300) { DefaultPosition = GarmeVia.WindowPosition.WindowPositionScreenCenter, WindowTitle = "Select new Image" });
            _ctrl.OnClosed += (_, _2) =>
            {
                SelectImageWinShow = false;
            };
        }

        /// <summary>
        /// Replaces the current cover's file record rather than adding a new file: the record with
        /// ID CoverID takes the downloaded original's path and that path's drive ID.
        /// </summary>
        private void OnImageSelected(FenrobexWebImage IMAGE)
        {
            //Select Image
            _ctrl.Close();
            IMAGE.DownloadOriginalFile();
            var file = GlobalVars.TheHost.GetFile(_movie.CoverID);
            file.FilePath = IMAGE.OriginalPath;
            // DiskID is taken from the new path so it names the drive the cover now lives on.
            file.DiskID = TOOLS.GetDriveID(file.FilePath);
            GlobalVars.TheHost.FenroBexSystem.FilesInterop.UpdateFile(file);
            _movie = new GarmeVia.FenrobexMovie(_movie.MovieCode);
            SetMovie();

        }
        #endregion

        //-----------------------------
        #region CheckInfo
        private void BtnReloadClick(object sender, RoutedEventArgs e)
        {
            // The grid stays disabled until SetMovie, posted at the end of ReloadMovieData,
            // finishes redrawing.
            SetWaitStatus(true);
            // The movie is taken here, on the UI thread, so a movie loaded or unloaded meanwhile
            // is not the one the worker changes.
            GarmeVia.FenrobexMovie movie = _movie;
            NoArgsThread th = new NoArgsThread(() => ReloadMovieData(movie));
            th.BeginInvoke(null, null);
        }
        /// <summary>
        /// Runs on a worker thread; it changes the given movie and writes it to the database off
        /// the UI thread, then returns to the dispatcher to redraw, also after an error.
        /// </summary>
        private void ReloadMovieData(GarmeVia.FenrobexMovie movie)
        {
            try
            {
                // The online lookup uses MovieCode, and both it and the database write below run
                // on the worker thread.
                FenrobexWebMovie webmovie = new FenrobexWebMovie(new TmdbMovie(movie.MovieCode));
                movie.MovieTitle = webmovie.Title;
                movie.OriginalTitle = webmovie.OriginalTitle;
                movie.IMDBID = webmovie.Imdb_Id;
                // List fields such as cast, directors, genres and writers are joined with ";" into
                // single strings.
                movie.MovieCast = webmovie.Cast.ToString(";");
                movie.MovieDirectors = webmovie.Director.ToString(";");
                movie.MovieGenres = webmovie.Genres.ToString(";");
                movie.MovieWriters = webmovie.Writer.ToString(";");
                movie.MovieYear = webmovie.Year;
                movie.Tagline = webmovie.Tagline;

                GlobalVars.TheHost.FenroBexSystem.MoviesInterop.UpdateMovie(movie);
            }
            catch (Exception e)
            {
                // Errors are reported rather than rethrown, so the redraw below still runs and the
                // grid is enabled again.
                GlobalVars.TheHost.ReportError(new ErrorReporter { ErrorCode = "Control_MovieDetails.ReloadMovieData", ErrorMessage = "Error reloading movie", ErrorDetails = e.ToString() });
            }
            // SetMovie redraws from _movie, which is the reloaded object only if no other movie
            // was loaded in the meantime.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
            {
                SetMovie();
            }));
        }

        #endregion

        //---------------

        #region Events Handle

        private void UpdateMovieDetails(object sender, RoutedEventArgs e)
        {
            // A focus loss with no movie loaded resets the panel instead of saving.
            if (_movie == null)
            {
                UnLoadMovie();
                return;
            }
            // Tabbing through the boxes without typing leaves every value equal, so nothing is
            // written.
            if (IsDiferent() == false) return;

            _movie.MovieTitle = _txtbox_maintitle.Text;
            _movie.MovieDirectors = _txtbox_directors.Text;
            _movie.MovieGenres = _txtbox_genres.Text;
            _movie.MovieWriters = _txtbox_writers.Text;
            _movie.MovieYear = _txtbox_year.Text;
            _movie.Tagline = _txtbox_tagline.Text;
            // Only the basic movie columns are written, through MoviesInterop's FenroBexBasicMovie
            // table mapping.
            GlobalVars.TheHost.FenroBexSystem.MoviesInterop.UpdateMovie(_movie);

        }

        private bool IsDiferent()
        {
            // Compares the six edited fields with the movie's values; cast is shown in a list box
            // and is not part of this check.
            if (_movie.MovieTitle != _txtbox_maintitle.Text || _movie.MovieDirectors != _txtbox_directors.Text || _movie.MovieGenres != _txtbox_genres.Text || _movie.MovieWriters != _txtbox_writers.Text || _movie.MovieYear != _txtbox_year.Text || _movie.Tagline != _txtbox_tagline.Text) return true;
            return false;
        }

        private void SetWaitStatus(bool IsWait)
        {
            if (IsWait)
            {
                // Disabling the whole grid blocks every input inside it while loading is under
                // way.
                _Grid_main.IsEnabled = false;
            }
            else
            {
                _Grid_main.IsEnabled = true;
            }
        }

        /// <summary>
        /// Used only for its BeginInvoke, which runs SetMovieAsync or ReloadMovieData on a
        /// thread-pool thread.
        /// </summary>
        private delegate void NoArgsThread();

        private void ElemUnloaded(object sender, RoutedEventArgs e)
        {
            // When this control unloads while the host's display panel is "PanelDisplayMovies",
            // the host reloads its element info.
            if (GlobalVars.TheHost.sv_DisplayPanel == "PanelDisplayMovies") GlobalVars.TheHost.ReloadElementsInfo();
        }

        #endregion

    }
}
