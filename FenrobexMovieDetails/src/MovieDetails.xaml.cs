/*
 * A WPF user control that shows one movie's details, video files, subtitles and images on four
 * tabs, and lets the user edit them for a host through IMetaData. LoadMovie stores the movie code,
 * and ReloadMovie reads the movie again from MoviesInterop (or sets it to null when it no longer
 * exists), then refills every tab. Each editing handler writes through FilesInterop or
 * MoviesInterop and then calls ReloadMovie, so the lists are always rebuilt from stored data
 * rather than patched in place. Detail text boxes save on lost focus through checkText, which
 * calls Save; Save raises OnMovieInfoUpdated and shows a toast.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using GarmeVia;

namespace FenrobexMovieDetails
{
    /// <summary>
    /// Lógica de interacción para MovieDetails.xaml
    /// </summary>
    public partial class MovieDetails : UserControl, IMetaData
    {
        /// <summary>
        /// Code passed to LoadMovie. It is kept even when no such movie exists, so ReloadMovie can
        /// check again and LoadedMovie still reports it.
        /// </summary>
        private string _movieCode;
        /// <summary>
        /// Movie being shown, or null when the code is not found. Every handler that changes data
        /// returns early on null.
        /// </summary>
        private FenrobexMovie _movie;
        /// <summary>
        /// Source of the files list view, rebuilt by FillMovies in FileIndex order. SelectedIndex
        /// on the list view is used directly as an index into this collection.
        /// </summary>
        private ObservableCollection<FenrobexMovieFile> _movieFiles;
        /// <summary>
        /// Source of the subtitles list view, rebuilt by FillSubtitles in FileIndex order.
        /// </summary>
        private ObservableCollection<FenrobexSubtitleFile> _subFiles;

        bool IsSelectIndexVisible = false;
        public MovieDetails()
        {
            // InitializeComponent must run first, because INIStyle and INIEvents reach the named
            // controls it creates.
            InitializeComponent();
            INIStyle();
            INIEvents();
        }

        /// <summary>
        /// Sets localized header, label and button text and applies the named styles. Each style
        /// key passes through BuildName, so "TabControl" becomes "blkx_MovieDetails_TabControl".
        /// </summary>
        private void INIStyle()
        {
            _Grid.ApplyStyle(BuildName("BackgroundGrid"));
            _tabControl.ApplyStyle(BuildName("TabControl"));

            _tabDetails.Header = "Details".Localize();
            _tabFiles.Header = "Files".Localize();
            _tabImages.Header = "Images".Localize();
            _tabSubtitles.Header = "Subtitles".Localize();

            _lbl_details_cast.Content = "Cast".Localize() + ": ";
            _lbl_details_cast.ApplyStyle(BuildName("Details_Cast_Label"));

            _lbl_details_director.Content = "Director".Localize() + ": ";
            _lbl_details_director.ApplyStyle(BuildName("Details_Director_Label"));

            _lbl_details_genre.Content = "Genres".Localize() + ": ";
            _lbl_details_genre.ApplyStyle(BuildName("Details_Genre_Label"));

            _lbl_details_origin.Content = "Original".Localize() + ": ";
            _lbl_details_origin.ApplyStyle(BuildName("Details_TitleOriginal_Label"));

            _lbl_details_tagline.Content = "Tagline".Localize() + ": ";
            _lbl_details_tagline.ApplyStyle(BuildName("Details_TagLine_Label"));

            _lbl_details_title.Content = "Title".Localize() + ": ";
            _lbl_details_title.ApplyStyle(BuildName("Details_Title_Label"));

            _lbl_details_writer.Content = "Writers".Localize() + ": ";
            _lbl_details_writer.ApplyStyle(BuildName("Details_Writer_Label"));

            _lbl_details_year.Content = "Year".Localize() + ": ";
            _lbl_details_year.ApplyStyle(BuildName("Details_Year_Label"));

            _txt_details_director.ApplyStyle(BuildName("Details_Director_TextBox"));
            _txt_details_origin.ApplyStyle(BuildName("Details_Origin_TextBox"));
            _txt_details_tagline.ApplyStyle(BuildName("Details_Tagline_TextBox"));
            _txt_details_title.ApplyStyle(BuildName("Details_Title_TextBox"));
            _txt_details_writer.ApplyStyle(BuildName("Details_Writer_TextBox"));
            _txt_details_year.ApplyStyle(BuildName("Details_Year_TextBox"));

            _listBox_details_cast.ApplyStyle(BuildName("Details_Cast_ListBox"));
            _listBox_details_genres.ApplyStyle(BuildName("Details_Cast_ListBox"));

            // Remove and Index stay disabled until a row is selected;
            // OnListViewMoviesSelectionChanged turns them on and off after that.
            _btn_files_remove.IsEnabled = false;
            _btn_files_fileIndex.IsEnabled = false;

            _listView_Files.ApplyStyle(BuildName("MovieFiles_ListView"));
            _btn_files_add.Content = "Add".Localize();
            _btn_files_add.ApplyStyle(BuildName("MovieFiles_Button_Add"));

            _btn_files_fileIndex.Content = "Index".Localize();
            _btn_files_fileIndex.ApplyStyle(BuildName("MovieFiles_Button_Index"));

            _btn_files_remove.Content = "Remove".Localize();
            _btn_files_remove.ApplyStyle(BuildName("MovieFiles_Button_Remove"));


            _lbl_files_movieOriginalName.Content = "Release".Localize() + ": ";
            _lbl_files_movieOriginalName.ApplyStyle(BuildName("MovieFiles_Label_Release"));

            _lbl_files_moviePath.Content = "Path".Localize() + ": ";
            _lbl_files_moviePath.ApplyStyle(BuildName("MovieFiles_Label_Path"));

            _txtBox_files_movieOriginalName.ApplyStyle(BuildName("MovieFiles_TextBox_Release"));

            _txtBox_files_moviePath.ApplyStyle(BuildName("MovieFiles_TextBox_Path"));

            // The three subtitle actions start disabled and are enabled by
            // OnListViewSubtitlesSelectionChanged once a subtitle row is selected.
            _btn_subs_remove.IsEnabled = false;
            _btn_subs_language.IsEnabled = false;
            _btn_subs_fileIndex.IsEnabled = false;


            _listView_subtitles.ApplyStyle(BuildName("Subs_ListView"));

            _btn_subs_add.Content = "Add".Localize();
            _btn_subs_add.ApplyStyle(BuildName("Subs_Button_Add"));

            _btn_subs_fileIndex.Content = "Index".Localize();
            _btn_subs_fileIndex.ApplyStyle(BuildName("Subs_Button_Index"));

            _btn_subs_language.Content = "Language".Localize();
            _btn_subs_language.ApplyStyle(BuildName("Subs_Button_Language"));


            _btn_subs_remove.Content = "Remove".Localize();
            _btn_subs_remove.ApplyStyle(BuildName("Subs_Button_Remove"));

            _lbl_subs_moviePath.Content = "Path".Localize() + ": ";
            _lbl_subs_moviePath.ApplyStyle(BuildName("Subs_Label_Path"));

            _txtBox_subs_moviePath.ApplyStyle(BuildName("Subs_TextBox_Path"));

            _btn_imgs_selectCover.Content = "Select Cover".Localize();
            _btn_imgs_selectBackdrop.Content = "Select Backdrop".Localize();
            _btn_imgs_selectBackdrop.ApplyStyle(BuildName("Images_Button_SelectBackdrop"));
            _btn_imgs_selectCover.ApplyStyle(BuildName("Images_Button_SelectCover"));
        }

        private void INIEvents()
        {
            // An empty subscriber keeps the event from ever being null, so Save can raise it
            // without a null check.
            OnMovieInfoUpdated += (sender) => { };

            // Only direct children of _Grid_Details whose type is exactly TextBox get the handler.
            // Text boxes nested in other panels, or of a TextBox subclass, are not hooked.
            foreach (var control in _Grid_Details.Children)
                if (control.GetType() == typeof(TextBox))
                    (control as TextBox).LostFocus += checkText;


            _listView_subtitles.SelectionChanged += OnListViewSubtitlesSelectionChanged;
            _btn_subs_fileIndex.Click += SelectSubtitleIndex;
            _btn_subs_language.Click += SelectSubtitleLanguage;
            // Add and Remove serve both tabs.
            _btn_subs_add.Click += AddNewMovieFile;
            _btn_subs_remove.Click += RemoveSelectedMovieFile;

            // Both image buttons share SelectImage, which tells cover from backdrop by comparing
            // the sender.
            _btn_imgs_selectCover.Click += SelectImage;
            _btn_imgs_selectBackdrop.Click += SelectImage;

            // Movies Tab

            _listView_Files.SelectionChanged += OnListViewMoviesSelectionChanged;

            _btn_files_fileIndex.Click += SelectMovieIndex;
            // The files tab uses the same add and remove handlers as the subtitles tab;
            // RemoveSelectedMovieFile picks its list by the sender.
            _btn_files_remove.Click += RemoveSelectedMovieFile;
            _btn_files_add.Click += AddNewMovieFile;
        }



        #region IMPLEMENTATIONS

        /// <summary>
        /// Fixed identifier. Equals compares only this value, so any two instances count as equal
        /// whatever movie they hold.
        /// </summary>
        public string Identifier => "FenrobexMetaData";

        /// <summary>
        /// Detaches the control from its current parent before handing it out. A WPF element may
        /// have only one logical parent, so the host can then place it in a new container.
        /// </summary>
        public UserControl Control
        {
            get
            {
                ReleaseParent();
                return this;
            }
        }
        public string LoadedMovie
        {
            get
            {
                return _movieCode;
            }
        }
        /// <summary>
        /// Fixed size reported to the host: 600 by 400.
        /// </summary>
        public double Width
        {
            get
            {
                return 600;
            }
        }
        public double Height
        {
            get
            {
                return 400;
            }
        }
        public void LoadMovie(string MovieCode)
        {
            _movieCode = MovieCode;
            // Reloading straight away makes the tabs show the new code's movie, or keep their old
            // content when the movie does not exist.
            ReloadMovie();
        }
        public void ReloadMovie()
        {
            // The existence check decides whether a FenrobexMovie is built. A missing code leaves
            // _movie null, and every later action becomes a no-op.
            if (FenrobexHost.GetHost.FenroBexSystem.MoviesInterop.MovieExist(_movieCode))
                _movie = new FenrobexMovie(_movieCode);
            else
                _movie = null;

            // Each Fill method returns early when _movie is null. For a missing movie the controls
            // therefore keep whatever they showed before.
            FillDetails();
            FillMovies();
            FillSubtitles();
            FillImages();

        }
        /// <summary>
        /// Copies every detail field from the controls into _movie, not just the one that changed,
        /// then stores the whole movie.
        /// </summary>
        public void Save()
        {
            if (_movie == null) return;

            // Cast and genres are written back with ";" as the separator, the same separator
            // FillDetails splits on.
            _movie.MovieCast = _listBox_details_cast.Items.Cast<string>().ToString(";");
            _movie.MovieDirectors = _txt_details_director.Text;
            _movie.MovieGenres = _listBox_details_genres.Items.Cast<string>().ToString(";");
            _movie.MovieOriginalTitle = _txt_details_origin.Text;
            _movie.MovieTagline = _txt_details_tagline.Text;
            _movie.MovieTitle = _txt_details_title.Text;
            _movie.MovieWriters = _txt_details_writer.Text;
            _movie.MovieYear = _txt_details_year.Text;

            FenrobexHost.GetHost.FenroBexSystem.MoviesInterop.UpdateMovie(_movie);

            // Raised after UpdateMovie, so subscribers that read the movie see the stored values.
            OnMovieInfoUpdated(this);
            FenrobexHost.GetHost.AddToasts($"Movie {_txt_details_title.Text}  was updated!");
        }

        public event CallEventHandler OnMovieInfoUpdated;

        public bool Equals(IMetaData data) => Identifier == data.Identifier;

        #endregion

        #region PRIVATE

        /// <summary>
        /// First tries the parent as a Panel and removes this control from its Children. When the
        /// parent is not a Panel, the cast yields null, the member access throws and the exception
        /// is swallowed. The second block then tries a ContentControl and clears its Content. A
        /// parent of any other type keeps the control.
        /// </summary>
        void ReleaseParent()
        {
            if (this.Parent != null)
            {
                try
                {
                    var parent = this.Parent as Panel;
                    parent.Children.Remove(this);
                    return;
                }
                catch
                {
                }
            }

            if (this.Parent != null)
            {
                try
                {
                    var parent = this.Parent as ContentControl;
                    parent.Content = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Prefixes a control key with the shared style namespace used by every ApplyStyle call in
        /// INIStyle.
        /// </summary>
        string BuildName(string Control)
        {
            return $"blkx_MovieDetails_{Control}";
        }

        /// <summary>
        /// Dispatches on the text box's Name. Each case saves only when the text differs from the
        /// value on _movie, so leaving an unchanged box writes nothing.
        /// </summary>
        void checkText(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;

            var text = (sender as TextBox).Text;
            var textBoxName = (sender as TextBox).Name;
         
            switch (textBoxName)
            {
                case "_txt_details_title":

                    // A title shorter than three characters, such as "Up", is reverted to the
                    // stored title. The comparison below then finds no change, so nothing is
                    // saved.
                    if (text.Length < 3) _txt_details_title.Text = _movie.MovieTitle;
                    if (_movie.MovieTitle != _txt_details_title.Text)
                    {
                        _movie.MovieTitle = _txt_details_title.Text;
                        // Save rereads all detail boxes, so any other box edited without losing
                        // focus is stored as well.
                        Save();
                    }

                    break;
                case "_txt_details_origin":
                    if (_movie.MovieOriginalTitle != _txt_details_origin.Text)
                    {
                        _movie.MovieOriginalTitle = _txt_details_origin.Text;
                        Save();
                    }

                    break;
                case "_txt_details_year":

                    // The year must be integer text of exactly four characters. "1999" is kept,
                    // while "99" or "19a9" is reverted to the stored year.
                    var isvalid = text.IsInt() && text.Length == 4;
                    if (!isvalid) _txt_details_year.Text = _movie.MovieYear;
                    if (_movie.MovieYear != _txt_details_year.Text)
                    {
                        _movie.MovieYear = _txt_details_year.Text;
                        Save();
                    }

                    break;
                case "_txt_details_tagline":
                    if (_movie.MovieTagline != _txt_details_tagline.Text)
                    {
                        _movie.MovieTagline = _txt_details_tagline.Text;
                        Save();
                    }

                    break;
                case "_txt_details_director":
                    if (_movie.MovieDirectors != _txt_details_director.Text)
                    {
                        _movie.MovieDirectors = _txt_details_director.Text;
                        Save();
                    }

                    break;
                case "_txt_details_writer":
                    if (_movie.MovieWriters != _txt_details_writer.Text)
                    {
                        _movie.MovieWriters = _txt_details_writer.Text;
                        Save();
                    }

                    break;
            }  
               
        }



        /// <summary>
        /// Lets the user choose the FileIndex of the selected video file and then reloads, which
        /// re-sorts the list by the new index.
        /// </summary>
        void SelectMovieIndex(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;
            var index = _listView_Files.SelectedIndex;

            if (index == -1) return;

            var count = _movieFiles.Count;

            if (count < 1) return;

            // With a single file there is nothing to choose, so its index is forced to 1 and
            // stored only if it differs.
            if (count == 1)
            {

                var file = _movieFiles[0];
                if (file.FileIndex == 1) return;

                file.FileIndex = 1;
                FenrobexHost.GetHost.FenroBexSystem.FilesInterop.UpdateFile(file);
                ReloadMovie();
            }
            else
            {
                // Offers one choice per file, one-based. For example, three files give "1", "2",
                // "3", and picking position 2 yields index 3 after the increment.
                var options = new string[count];


                for (int i = 0; i < count; i++)
                    options[i] = (i + 1).ToString();

                var selectedOption = FenrobexHost.GetHost.SelectOptions("".Localize(), options);
                selectedOption++;


                // Only the selected file's index changes; the other files keep their stored
                // indexes.
                var file = _movieFiles[index];
                if (file.FileIndex == selectedOption) return;

                file.FileIndex = selectedOption;
                FenrobexHost.GetHost.FenroBexSystem.FilesInterop.UpdateFile(file);
                ReloadMovie();
            }

        }

        /// <summary>
        /// Enables the file actions for a selected row and publishes the selected file's ID as a
        /// status variable, or "NULL" when nothing is selected.
        /// </summary>
        void OnListViewMoviesSelectionChanged(object sender, RoutedEventArgs e)
        {
            var index = _listView_Files.SelectedIndex;

            _btn_files_remove.IsEnabled = index != -1;

            _btn_files_fileIndex.IsEnabled = index != -1;

            if (index == -1)
                FenrobexStatusVarsEnum.SelectedFile.Set("NULL");
            else
                FenrobexStatusVarsEnum.SelectedFile.Set(_movieFiles[index].FileID.ToString());

            // Shows the selected file's release name and path, and clears both boxes when no row
            // is selected.
            _txtBox_files_movieOriginalName.Text = index == -1 ? "" : _movieFiles[index].OriginalName;
            _txtBox_files_moviePath.Text = index == -1 ? "" : _movieFiles[index].FilePath;
        }

        void OnListViewSubtitlesSelectionChanged(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null when nothing is selected, which the lines below turn into
            // disabled buttons and an empty path.
            var file = _listView_subtitles.SelectedItem as FenrobexSubtitleFile;

            // Remove, index and language need a selected row, as on the files tab.
            _btn_subs_remove.IsEnabled = file != null;
            _btn_subs_fileIndex.IsEnabled = file != null;
            _btn_subs_language.IsEnabled = file != null;

            _txtBox_subs_moviePath.Text = file?.FilePath ?? "";
        }

        void RemoveSelectedMovieFile(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;
            // The file selected in the list of the clicked button's tab.
            var file = (FENROBEXFile)(sender == _btn_subs_remove ? _listView_subtitles : _listView_Files).SelectedItem;

            if (file == null) return;


            // Choice 0 removes only the stored record. Choice 1 also queues the file's full path
            // for deletion. Choice 2 leaves everything as it is.
            var options = new string[] { "Keep files", "Delete files", "Cancel" };
            var select = FenrobexHost.GetHost.SelectOptions("Delete File".Localize(), options);

            switch (select)
            {
                case 0:

                    FenrobexHost.GetHost.FenroBexSystem.FilesInterop.RemoveFile(file.FileID);
                    ReloadMovie();
                    break;
                case 1:

                    // The path is taken from the record before the record is removed.
                    FileManageTools.AddToDelete(file.FileFullPath);
                    FenrobexHost.GetHost.FenroBexSystem.FilesInterop.RemoveFile(file.FileID);
                    ReloadMovie();
                    break;
                case 2:
                    break;
            }

        }

        /// <summary>
        /// Offers "Browse File" followed by the host's temporary files. For example, with two
        /// temporary files the options are Browse, a and b, and choice 2 maps to files[1].
        /// </summary>
        void AddNewMovieFile(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;
            var files = new List<string>(FenrobexHost.GetHost.FenroBexSystem.TempFiles.FileCollection);
            var itemCount = files.Count + 1;
            string[] listOptions = new string[itemCount];
            listOptions[0] = "Browse File".Localize();

            for (int i = 0; i < files.Count; i++)
            {
                listOptions[i + 1] = files[i];
            }

            var select = FenrobexHost.GetHost.SelectOptions("Select File".Localize(), listOptions);

            string path;
            if (select == 0)
            {
                var dialog = new Microsoft.Win32.OpenFileDialog() { Filter = TOOLS.GetFilesFilter() };
                // Cancelling the file dialog returns without adding anything.
                if (dialog.ShowDialog() != true) return;
                path = dialog.FileName;
            }
            else
                path = files[select - 1];

            // The type is the first of the video, subtitle and image settings (FENROBEXFileTypes 1, 2
            // and 3) that lists the extension; a file of none of them is not added.
            var type = Array.FindIndex(new[] { "VideoType", "SubtitleType", "ImageType" },
                z => FenrobexHost.GetHost.FenroBexSystem.GetVar(z).IndexOf(Path.GetExtension(path).ToLower()) != -1) + 1;
            // FindIndex gives -1 when no setting lists the extension, so 0 here means no type. The
            // extension is lowercased first, and a match found only in SubtitleType (position 1)
            // gives type 2.
            if (type == 0) return;

            // The new file comes after the movie's others of its type; a path already stored is refused.
            FenroBexBasicFile.AddNewFenrobexBasicFile(path, (FENROBEXFileTypes)type, _movieCode);
            // The path is dropped from the temporary collection so it is not offered again; this
            // also runs when the path came from the dialog.
            FenrobexHost.GetHost.FenroBexSystem.TempFiles.RemoveFile(path);
            ReloadMovie();
        }




        /// <summary>
        /// Sets the selected subtitle's FileIndex from three fixed choices, then stores it and
        /// reloads.
        /// </summary>
        void SelectSubtitleIndex(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;
            var file = (FenrobexSubtitleFile)_listView_subtitles.SelectedItem;

            var options = new []{ "1","2","3"};
            var select = FenrobexHost.GetHost.SelectOptions("Select Subtitle Index", options);

            // SelectOptions returns a zero-based position, and FileIndex is one-based.
            file.FileIndex = select + 1;
            FenrobexHost.GetHost.FenroBexSystem.FilesInterop.UpdateFile(file);
            ReloadMovie();

        }
        /// <summary>
        /// Sets the selected subtitle's ISO639_Code from the language list the user picks from,
        /// then stores it and reloads.
        /// </summary>
        void SelectSubtitleLanguage(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;
            var file = (FenrobexSubtitleFile)_listView_subtitles.SelectedItem;

            // The options shown are the language names in the order GetLanguages returns them; the
            // comment below maps a position to its code.
            var _isos = new Languages_ISO639_1().GetLanguages;

            var _iso6391 = _isos.ToArray();
            var select = FenrobexHost.GetHost.SelectOptions("Select language", _iso6391);
            // The list runs in ISO639_1's order from its index 1 (Other), so position 0 is index 1.
            file.ISO639_Code = select + 1;
            FenrobexHost.GetHost.FenroBexSystem.FilesInterop.UpdateFile(file);
            ReloadMovie();
        }

        /// <summary>Stores one of the movie's images as its cover or its backdrop, by the clicked button.</summary>
        void SelectImage(object sender, RoutedEventArgs e)
        {
            if (_movie == null) return;
            var images = _movie.ImageFiles;
            // The option window cannot be closed without a choice.
            if (images.Count == 0) return;

            // The choices show only file names, and the chosen position indexes ImageFiles in the
            // same order.
            var select = FenrobexHost.GetHost.SelectOptions("Select Image".Localize(), images.Select(z => Path.GetFileName(z.FilePath)).ToArray());
            if (sender == _btn_imgs_selectCover)
                _movie.CoverID = images[select].FileID;
            else
                _movie.BackdropID = images[select].FileID;
            // The whole movie is stored, and the reload refreshes the cover and backdrop previews.
            FenrobexHost.GetHost.FenroBexSystem.MoviesInterop.UpdateMovie(_movie);
            ReloadMovie();
        }
        #region INFO
        /// <summary>
        /// Copies the movie's text fields into the details boxes and rebuilds both list boxes.
        /// </summary>
        void FillDetails()

        {
            if (_movie == null) return;

            _txt_details_director.Text = _movie.MovieDirectors;
            _txt_details_origin.Text = _movie.MovieOriginalTitle;
            _txt_details_tagline.Text = _movie.MovieTagline;
            _txt_details_title.Text = _movie.MovieTitle;
            _txt_details_writer.Text = _movie.MovieWriters;
            _txt_details_year.Text = _movie.MovieYear;

            _listBox_details_cast.Items.Clear();
            // Each ";"-separated entry of the stored cast becomes one list item; genres below are
            // split the same way.
            foreach (var cast in _movie.MovieCast.ToList(";"))
                _listBox_details_cast.Items.Add(cast);

            _listBox_details_genres.Items.Clear();
            foreach (var genre in _movie.MovieGenres.ToList(";"))
                _listBox_details_genres.Items.Add(genre);

        }
        /// <summary>
        /// Loads the cover and backdrop from the movie's paths. The Uri constructor needs absolute
        /// paths and rejects relative strings.
        /// </summary>
        void FillImages()
        {
            if (_movie == null) return;
            _img_imgs_Cover.Source = new BitmapImage(new Uri(_movie.CoverPath));
            _img_imgs_backdrop.Source = new BitmapImage(new Uri(_movie.BackdropPath));
        }
        void FillMovies()
        {
            if (_movie == null) return;
            // The files grid is enabled or disabled as a whole, from the movie's file collection.
            _Grid_Files.IsEnabled = _movie.MovieFiles.IsAvaible;
            // The view is detached from the old collection before the new sorted collection is
            // bound.
            _listView_Files.ItemsSource = null;

            // Sorting by FileIndex makes list positions, and so SelectedIndex, follow index order
            // rather than storage order.
            _movieFiles = new ObservableCollection<FenrobexMovieFile>(_movie.MovieFiles.OrderBy(z => z.FileIndex));

            _listView_Files.ItemsSource = _movieFiles;
        }
        /// <summary>
        /// Same rebuild as FillMovies, applied to the subtitle grid and list.
        /// </summary>
        void FillSubtitles()
        {
            if (_movie == null) return;
            _Grid_Subtitles.IsEnabled = _movie.SubtitleFiles.IsAvaible;

            _listView_subtitles.ItemsSource = null;

            _subFiles = new ObservableCollection<FenrobexSubtitleFile>(_movie.SubtitleFiles.OrderBy(z => z.FileIndex));

            _listView_subtitles.ItemsSource = _subFiles;

        }
        #endregion


        #endregion
    }
}
