/*
 * A WPF user control that scans a chosen folder for movie files and then subtitle files,
 * identifies each one against an online movie search, and records the matches in the host's
 * database. StartProcess saves the inputs, locks the form and runs ProcessFilesAsync on a
 * background thread. ProcessFilesAsync makes one pass over videos and then one over subtitles, and
 * the order matters: AddSub only attaches subtitles to movies that already exist in the database.
 * Both passes share one ProcessReport in _reporter. The worker never touches controls directly;
 * every list, progress and message update is marshalled through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using DetectLanguage02;
using GarmeVia;



namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_SearchMovies_Prepare.xaml
    /// </summary>
    public partial class Control_SearchMovies_Prepare : UserControl
    {
        /// <summary>
        /// Its signature matches ProcessFilesAsync, so StartProcess can start the scan through the
        /// delegate's BeginInvoke.
        /// </summary>
        private delegate void Thread3Params(string folder, string filterMovies, string filterSubs);
        /// <summary>
        /// Replaced at the start of each scan and filled by both passes. CompleteProcess later
        /// reads it on the UI thread, once the worker has finished with it.
        /// </summary>
        private ProcessReport _reporter;
        /// <summary>
        /// Wires the buttons and then fills and styles the form; a scan can start only after this.
        /// </summary>
        public Control_SearchMovies_Prepare()
        {
            InitializeComponent();
            INI();
        }
        
        private void INI()
        {
            INIEvents();
            INIStyle();
        }

        private void INIEvents()
        {
            _btn_setfolder.Click += SetFolder;
            _btn_start.Click += StartProcess;
        }

        /// <summary>
        /// Prefills the inputs from the host's saved variables, so a new instance shows the folder
        /// and filters used in the last scan.
        /// </summary>
        private void INIStyle()
        {
            // Seeds a default folder the first time, so the GetVar on the next line has a stored
            // value to read.
            if (!GlobalVars.TheHost.SystemVars.VarExist("FenroBexBrowseFilesDir")) GlobalVars.TheHost.SystemVars.SetVar("FenroBexBrowseFilesDir", @"c:\");
            _txtBox_Folder.Text = GlobalVars.TheHost.SystemVars.GetVar("FenroBexBrowseFilesDir");
            _txtBox_movies.Text = GlobalVars.TheHost.SystemVars.GetVar("VideoType");
            _txtBox_subtitles.Text = GlobalVars.TheHost.SystemVars.GetVar("SubtitleType");
            _progBar.Maximum = 100; _progBar.Value = 0;

            _btn_start.Content = FENROBEXLocalization.Localize("Start");
            _lbl_folder.Content = FENROBEXLocalization.Localize("Folder") + ": ";
            _lbl_movies.Content = FENROBEXLocalization.Localize("Movies")+": ";
            _lbl_subtitles.Content = FENROBEXLocalization.Localize("Subtitles")+": ";

            // Each control gets its own style code from the host's style table.
            _Grid.ApplyStyle("0101107");
            _lbl_folder.ApplyStyle("0101108");
            _lbl_movies.ApplyStyle("0101109");
            _lbl_subtitles.ApplyStyle("0101110");
            _txtBox_Folder.ApplyStyle("0101111");
            _txtBox_movies.ApplyStyle("0101112");
            _txtBox_subtitles.ApplyStyle("0101113");
            _btn_setfolder.ApplyStyle("0101114");
            _btn_start.ApplyStyle("0101115");
            _rect_diviser.ApplyStyle("0101116");
            _listBox.ApplyStyle("0101117");
            _progBar.ApplyStyle("0101118");
            _progBar_infinite.ApplyStyle("0101119");

        }

        /// <summary>
        /// If the dialog is cancelled, the folder text box keeps its previous value.
        /// </summary>
        private void SetFolder(object sender, RoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _txtBox_Folder.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Runs on the UI thread: it checks the inputs, locks the form, stores the filters and
        /// hands the scan to a background thread.
        /// </summary>
        private void StartProcess(object sender, RoutedEventArgs e)
        {
            
            // An empty subtitle filter is allowed; the subtitle pass then finds no files and does
            // nothing.
            if (_txtBox_Folder.Text.IsNullorEmpty() || _txtBox_movies.Text.IsNullorEmpty()) return; //return if no folder selected or movie type not set
            // Locking the inputs and the start button stops a second scan from starting while one
            // is running, since both would share _reporter and the list box.
            _txtBox_Folder.IsEnabled = false;
            _txtBox_movies.IsEnabled = false;
            _txtBox_subtitles.IsEnabled = false;
            _btn_setfolder.IsEnabled = false;
            _btn_start.IsEnabled = false;
            _progBar_infinite.IsIndeterminate = true;
            // Stored before the scan starts, so the values are kept even if the scan later fails.
            GlobalVars.TheHost.SystemVars.SetVar("FenroBexBrowseFilesDir", _txtBox_Folder.Text);
            GlobalVars.TheHost.SystemVars.SetVar("VideoType", _txtBox_movies.Text);
            GlobalVars.TheHost.SystemVars.SetVar("SubtitleType", _txtBox_subtitles.Text);
            Thread3Params P = ProcessFilesAsync;
            // Runs the scan on a thread-pool thread through the delegate's BeginInvoke, so the UI
            // stays responsive. The result is never awaited, so exceptions are handled inside
            // ProcessFilesAsync, which re-enables the inputs disabled above when it ends.
            IAsyncResult result = P.BeginInvoke(_txtBox_Folder.Text, _txtBox_movies.Text, _txtBox_subtitles.Text, null, null);
        }

        /// <summary>
        /// Runs on a background thread. Each file goes through the same steps: search by its
        /// cleaned file name, fall back to its directory name, pick the best hit with FindMovie,
        /// then store it with AddMovie or AddSub. Every outcome goes to the list box and to
        /// _reporter.
        /// </summary>
        private void ProcessFilesAsync(string folder, string filterMovies, string filterSubs)
        {
            try
            {
                // A fresh report per scan, so counts and lists from an earlier run are not carried
                // over.
                _reporter = new ProcessReport();
                AddListBoxEntry("Loading Movie Files...");
                List<FilePreProcessDetails> preFilesMovie = new List<FilePreProcessDetails>();
                // If there is no movie filter, the list stays empty and the loop below is skipped.
                if (!filterMovies.IsNullorEmpty()) preFilesMovie = new List<FilePreProcessDetails>(GetFiles(folder, filterMovies));
                AddListBoxEntry("Completed");
                int Total_Preprocessed_File_Movies = preFilesMovie.Count;
                int Total_Preprocessed_File_Movies_Remain = Total_Preprocessed_File_Movies;
                int Total_Preprocessed_File_Movies_Counter = 0;
                // One search client is created here and reused by the subtitle pass.
                InternetInfo T_InternetInfo = new InternetInfo(TOOLS.TMDB_APIKey);
                foreach (var preFile in preFilesMovie)
                {
                    AddListBoxEntry("---------------------------");
                    // The remaining count is shown before it is decremented, so with 10 files the
                    // first round prints "Remain Movie Files: 10" and "Processing File 1/10".
                    AddListBoxEntry("Remain Movie Files: " + Total_Preprocessed_File_Movies_Remain.ToString());
                    AddListBoxEntry("---------------------------");
                    Total_Preprocessed_File_Movies_Remain--;
                    Total_Preprocessed_File_Movies_Counter++;

                    AddListBoxEntry($"Processing File {Total_Preprocessed_File_Movies_Counter}/{Total_Preprocessed_File_Movies}: ");

                    // Files flagged as blacklisted are never searched. They are reported as
                    // failures, and the progress bar still advances so the count stays correct.
                    if (preFile.IsBlackListed)
                    {
                        AllAlertListBox($"File { preFile.FilePath} is Black listed");
                        AddListBoxEntry($"****Completed File {Total_Preprocessed_File_Movies_Counter}******");
                        SetProgBar(Total_Preprocessed_File_Movies_Counter, Total_Preprocessed_File_Movies);
                        _reporter.AddInsucess(preFile, "Blacklist");
                        continue;
                    }

                    FenrobexWebMovie T_Movie = null;
                    
                    AddListBoxEntry($"Searching Movie \"{preFile.FileProcessedName}\" ...");
                    // The search results come from the cleaned file name, and the same name is
                    // used as the query for title distance in FindMovie.
                    T_Movie = FindMovie(preFile, T_InternetInfo.SearchMovie(preFile.FileProcessedName), preFile.FileProcessedName);

                    // A blacklisted match from the file name also triggers a second search by
                    // directory name, which may find another movie. If that second search also
                    // returns nothing or a blacklisted movie, the checks below report it.
                    if (T_Movie == null||T_Movie.IsBlacklisted)
                    {
                        AddListBoxEntry($"Cant find Movie \"{preFile.FileProcessedName}\" ...");
                        AddListBoxEntry($"Searching Movie \"{preFile.DirectoryProcessedName}\" ...");
                        T_Movie = FindMovie(preFile, T_InternetInfo.SearchMovie(preFile.DirectoryProcessedName), preFile.DirectoryProcessedName);
                    }

                    // At most one of these three outcomes applies to each file; only the last
                    // stores anything.
                    if (T_Movie == null)
                    {
                        AllAlertListBox("Movie not found for file:");
                        AllAlertListBox(preFile.FilePath);
                        _reporter.AddInsucess(preFile, "Movie not identified");
                    }
                    else if (T_Movie.IsBlacklisted)
                    {
                        AllAlertListBox(string.Format("Movie {0} ({1}) is Blacklisted", T_Movie.Title, T_Movie.Imdb_Id));
                        AllAlertListBox(preFile.FilePath);
                        _reporter.AddInsucess(preFile, $"Movie {T_Movie.Title} ({T_Movie.Imdb_Id}) is Blacklisted");
                    }
                    else if (T_Movie != null)
                    {
                        AddListBoxEntry("Movie  for file:");
                        AddListBoxEntry(preFile.FilePath);
                        AddListBoxEntry("Indentified as: " + T_Movie.Title + "(" + T_Movie.Year + ")");
                        AddMovie(T_Movie, preFile);
                    }
                    
                    AddListBoxEntry($"****Completed File {Total_Preprocessed_File_Movies_Counter}******");
                    SetProgBar(Total_Preprocessed_File_Movies_Counter, Total_Preprocessed_File_Movies);
                }


                // Subtitles are handled after every video, so a subtitle whose movie was added
                // earlier in this scan already finds it in the database.
                AddListBoxEntry("Loading Subtitles...");
                List<FilePreProcessDetails> preFilesSub = new List<FilePreProcessDetails>();
                // An empty subtitle filter leaves this list empty, and the pass is skipped.
                if (!filterSubs.IsNullorEmpty()) preFilesSub = new List<FilePreProcessDetails>(GetFiles(folder, filterSubs));
                AddListBoxEntry("Completed");
                int Total_Preprocessed_File_Sub = preFilesSub.Count;
                int Total_Preprocessed_File_Sub_Remain = Total_Preprocessed_File_Sub;
                int Total_Preprocessed_File_Sub_Counter = 0;
                foreach (var preFile in preFilesSub)
                {
                    AddListBoxEntry("---------------------------");
                    AddListBoxEntry("Remain Sub Files: " + Total_Preprocessed_File_Sub_Remain.ToString());
                    AddListBoxEntry("---------------------------");
                    Total_Preprocessed_File_Sub_Remain--;
                    Total_Preprocessed_File_Sub_Counter++;

                    AddListBoxEntry($"Processing File {Total_Preprocessed_File_Sub_Counter}/{Total_Preprocessed_File_Sub}: ");

                    FenrobexWebMovie T_Movie = null;

                    AddListBoxEntry($"Searching Movie \"{preFile.FileProcessedName}\" ...");
                    T_Movie = FindMovie(preFile, T_InternetInfo.SearchMovie(preFile.FileProcessedName), preFile.FileProcessedName);

                    // In this pass only a null result starts the directory-name search, and any
                    // match is passed to AddSub without a blacklist check.
                    if (T_Movie == null)
                    {
                        AddListBoxEntry($"Cant find Movie \"{preFile.FileProcessedName}\" ...");
                        AddListBoxEntry($"Searching Movie \"{preFile.DirectoryProcessedName}\" ...");
                        T_Movie = FindMovie(preFile, T_InternetInfo.SearchMovie(preFile.DirectoryProcessedName), preFile.DirectoryProcessedName);
                    }
                    
                    if (T_Movie != null)
                    {
                        AddListBoxEntry("Movie  for file:");
                        AddListBoxEntry(preFile.FilePath);
                        AddListBoxEntry("Indentified as: "+T_Movie.Title +"(" + T_Movie.Year+")");
                        // AddSub itself checks whether the movie is already in the database and
                        // reports either outcome.
                        AddSub(T_Movie, preFile);
                    }
                    else
                    {
                        AllAlertListBox("Movie not found for file:");
                        AllAlertListBox(preFile.FilePath);
                        _reporter.AddInsucess(preFile, "Movie not identified");
                    }
                    AddListBoxEntry($"****Completed File {Total_Preprocessed_File_Sub_Counter}******");
                    SetProgBar(Total_Preprocessed_File_Sub_Counter, Total_Preprocessed_File_Sub);
                }


                // Only reached when both passes finish. After an exception the catch block reports
                // the error instead.
                CompleteProcess();

            }
            catch (Exception err )
            {
                GlobalVars.TheHost.ReportError(new ErrorReporter()
                {
                    ErrorCode = "Control_SearchMovies_Prepare.ProcessFilesAsync",
                    ErrorMessage = "Error processing files",
                    ErrorDetails = err.ToString()
                });
            }
            finally
            {
                // Either way the scan has ended: the bar stops and another scan can start.
                Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                    {
                        _progBar_infinite.IsIndeterminate = false;
                        _txtBox_Folder.IsEnabled = _txtBox_movies.IsEnabled = _txtBox_subtitles.IsEnabled = _btn_setfolder.IsEnabled = _btn_start.IsEnabled = true;
                    }));
            }
        }

        /// <summary>
        /// Wraps each path that TOOLS.GetFiles returns for the folder and filter in a
        /// FilePreProcessDetails, which provides the cleaned names, years and blacklist flag used
        /// by the passes.
        /// </summary>
        private List<FilePreProcessDetails> GetFiles(string Folder, string filter)
        {
            List<string> _filesDB = new List<string>(GlobalVars.TheHost.GetFiles().Select(z => z.FileFullPath.ToLower()));
            List<FilePreProcessDetails> returnF = new List<FilePreProcessDetails>();
            foreach (var file in TOOLS.GetFiles(Folder, filter))
            {
                returnF.Add(new FilePreProcessDetails(file));
            }
            return returnF;
        }

        /// <summary>
        /// Chooses one result from the search list. A year narrows the list first; then the title
        /// closest to the query wins. Ties go to the earliest result.
        /// </summary>
        private FenrobexWebMovie FindMovie(FilePreProcessDetails File, List<FenrobexWebMovie> movies, string query)
        {


            // An empty result list means no match, and the caller either falls back to the
            // directory name or reports a failure.
            if (movies.Count==0) return null;

            //try with year
            string year = File.FileYear != null ? File.FileYear : File.DirectoryYear;
            // The year comes from the file name, or from the directory name if the file has none.
            // If the year matches no result, the full list is kept.
            if (year != null)
            {
                // Example: results from 1999, 1999 and 2001 with year "1999" gives yearCount 2, so
                // only the two 1999 results go on to the title comparison. With exactly one match,
                // that result is returned without comparing titles.
                int yearCount = movies.Where(z => z.Year == year).Count();
                if (yearCount == 1) return movies.Where(z => z.Year == year).First();
                if (yearCount > 1) movies = new List<FenrobexWebMovie>(movies.Where(z => z.Year == year));

            }
            // One Damerau-Levenshtein distance per result, compared in lower case. Index i in
            // distance belongs to movies[i].
            List<int> distance = new List<int>();
            for (int i = 0; i < movies.Count; i++)
            {
                int dist = TOOLS.DamerauLevenshteinDistance(query.ToLower(), movies[i].Title.ToLower());
                distance.Add(dist);
            }
            // Example: distances [3, 1, 1] give min 1, and the loop returns movies[1], the first
            // result at that distance.
            int min = distance.Min();
            if (distance.Count(z => z == min) >= 1)
            {
                for (int i = 0; i < movies.Count; i++) if (distance[i] == min) return movies[i];
            }

            return null;
            

        }

        /// <summary>
        /// The movie row is only created when the movie is new. The cover is stored first, because
        /// the movie record needs its FileID as CoverID; a match with no poster is added without a
        /// cover (CoverID 0). If saving the movie fails, the cover is
        /// removed again so that no orphan file is left behind. In both failure cases the video
        /// file is not added and no outcome is reported.
        /// </summary>
        private void AddMovie(FenrobexWebMovie TheMovie, FilePreProcessDetails File)
        {
            if (!GlobalVars.TheHost.MovieExistInDataBase(TheMovie.MovieId))
            {
                FenroBexBasicMovie T_movieDB = TheMovie.GetFenroBexMovieClass;
                // A match with no poster path skips the download, and the movie keeps CoverID 0.
                if (TheMovie.Cover.FilePath != null)
                {
                    TheMovie.Cover.DownloadOriginalFile();
                    FenroBexBasicFile T_coverDB = TheMovie.Cover.GetFenroBexImageClass();
                    T_coverDB.MovieCode = T_movieDB.MovieCode;
                    T_coverDB.FileID = GlobalVars.TheHost.AddNewFileToDataBase(T_coverDB);
                    // A FileID of -1 from the host means the cover was not stored.
                    if (T_coverDB.FileID == -1)
                    {
                        return;
                    }
                    T_movieDB.CoverID = T_coverDB.FileID;
                }
                // If CoverID is still 0 here, the removal call below receives 0.
                if (!GlobalVars.TheHost.AddNewMovieToDataBase(T_movieDB))
                {
                    GlobalVars.TheHost.RemoveFileFromDataBase(T_movieDB.CoverID);
                    return;
                }
                _reporter.NewMovies.Add(TheMovie.MovieId);
            }
            // Runs for new and for existing movies alike, so several video files can attach to one
            // movie. The last argument is 0 for videos.
            FenroBexBasicFile.AddNewFenrobexBasicFile(File.FilePath, FENROBEXFileTypes.VIDEO, TheMovie.MovieId, 0);
            _reporter.AddSucess(File, TheMovie.MovieId);
        }

        /// <summary>
        /// Attaches a subtitle file only to a movie that is already stored. Otherwise the file goes
        /// to the host's file pool and is reported as a failure.
        /// </summary>
        private void AddSub(FenrobexWebMovie TheMovie, FilePreProcessDetails File)
        {
            if (GlobalVars.TheHost.MovieExistInDataBase(TheMovie.MovieId))
            {
                int language = 0;
                // The language stays 0 unless the detector setting is on. GetLanguage then returns
                // an index into ISO639_1.
                if (GlobalVars.TheHost.SystemVars.GetVar("FenroBex_UseLangDetector").ToBool()) language = GetLanguage(File.FilePath);

                FenrobexMovie T_FenrobexMovie = new FenrobexMovie(TheMovie.MovieId);
                // At most one subtitle per language per movie. A duplicate is only logged; it is
                // not stored or reported.
                if (T_FenrobexMovie.ContainsSubtitle(ISO639_1.LoadLanguage(language)))
                {
                    AddListBoxEntry($"Movie {TheMovie.Title} already has a {ISO639_1.LoadLanguage(language).Country} Subtitle");
                }
                else
                {
                    FenroBexBasicFile.AddNewFenrobexBasicFile(File.FilePath, FENROBEXFileTypes.SUBTITLE, TheMovie.MovieId, language);
                    _reporter.AddSucess(File, TheMovie.MovieId);
                }
            }
            else
            {
                AddListBoxEntry($"Movie {TheMovie.Title} not found in database");

                // The file is handed to the host's pool rather than discarded, so it can be
                // handled without a known movie.
                GlobalVars.TheHost.AddFileToFilePool(File.FilePath);
                _reporter.AddInsucess(File, $"Movie {TheMovie.Title} not found in database");
            }
        }

        /// <summary>
        /// Detects the language of a subtitle's text with the DetectLanguage client and returns an
        /// ISO639_1 index. Files that are not .srt, and text whose language is not detected, get 1.
        /// </summary>
        private int GetLanguage(string FilePath)
        {
            // Only the file extension is checked, in lower case, so ".SRT" also passes.
            if (System.IO.Path.GetExtension(FilePath).ToLower() != ".srt") return 1;

            string T_DetectLangingKeyAPI = GlobalVars.TheHost.SystemVars.GetVar("FenroBex_Lang_API_KEY");
            string file = File.ReadAllText(FilePath);
            AddListBoxEntry("Searching Subtitle Language");
            DetectLanguage api = new DetectLanguage(T_DetectLangingKeyAPI);

            // The whole file text is sent to SmartDetect; a null pool means nothing was detected.
            LanguagePool languagePool = api.SmartDetect(file);
            if (languagePool == null)
            {
                AddListBoxEntry("Language not detected");
                return 1;
            }

            // GetBestResult is called with 30; a null result is treated as not detected.
            DetectLanguageResult result = languagePool.GetBestResult(30);

            if (result != null)
            {
                AddListBoxEntry(string.Format("Subtitles detected as {0} - {1} - {2}", result.Lang, result.Confidence, result.IsReliable));
                return ISO639_1.GetLanguageIndex(result.Lang);
            }

            AddListBoxEntry("Language not detected");
            return 1;

        }

        private void AddListBoxEntry(string entry)
        {
            // The entry is numbered with the list's count before it is added, so the first entry
            // reads "0 - ...". The worker then waits in the loop below until the UI thread has
            // added it, so entries appear in call order.
            var T = Dispatcher.BeginInvoke(DispatcherPriority.Normal,new ThreadStart(()=>
                {
                    _listBox.Items.Add(_listBox.Items.Count.ToString() + " - " +entry);
                    _listBox.ScrollIntoView(_listBox.Items[_listBox.Items.Count - 1]);
                } ));
            while (T.Status != DispatcherOperationStatus.Completed) { };
        }
        /// <summary>
        /// Same as AddListBoxEntry, but the entry is a red TextBlock so failures stand out; the
        /// worker waits the same way until it is shown.
        /// </summary>
        private void AllAlertListBox(string entry)
        {
            var T = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                TextBlock T_text = new TextBlock();
                T_text.Foreground = Brushes.Red;
                T_text.Text = _listBox.Items.Count.ToString() + " - " + entry;
                _listBox.Items.Add(T_text);
                _listBox.ScrollIntoView(_listBox.Items[_listBox.Items.Count - 1]);
            }));
            while (T.Status != DispatcherOperationStatus.Completed) { };
        }

        /// <summary>
        /// Replaces the whole list with a single "Filtering files" line showing the given value. It
        /// does not wait for the UI thread.
        /// </summary>
        private void RefreshListBox(int value)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                {
                    _listBox.Items.Clear();
                    _listBox.Items.Add("Filtering files " + value.ToString());
                }));
        }

        /// <summary>
        /// Posted without waiting. Maximum is set before Value, so a value such as 3 with max 10
        /// lands inside the new range. The same bar is reused with a new maximum in the subtitle
        /// pass.
        /// </summary>
        private void SetProgBar(int value, int max)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                {
                    _progBar.Maximum = max;
                    _progBar.Value = value;
                }));

        }
        /// <summary>
        /// Runs on the UI thread after both passes. It shows how many files were added, asks the
        /// host to reload its data, and writes the report into the list box.
        /// </summary>
        private void CompleteProcess( )
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(() =>
                {
                    _progBar_infinite.IsIndeterminate = false;
                    GlobalVars.TheHost.ShowMessage($"{_reporter.FilesAdded.Count} Files added to database", "Complete");
                    GlobalVars.TheHost.ReloadElementsInfo();
                    _reporter.WriteReport(_listBox);
                }));
        }

    }
}
