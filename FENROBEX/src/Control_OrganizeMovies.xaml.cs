/*
 * Organizes unorganized movie files into their target paths in two phases. On the first load the
 * control checks the configured destination disk and starts a background scan. The scan loads
 * available, unorganized movies and keeps each movie's valid, unorganized files. Where two files
 * map to the same target path, it asks the user through a duplicate prompt which to keep, and the
 * survivors go into ListFiles. Preview and Start then walk ListFiles on a worker thread, either
 * listing or performing the move or copy for each file. Workers reach the UI only through the
 * dispatcher helpers, and SetLoadingStatus disables both buttons while a worker runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using System.IO;
using System.Runtime;

using GarmeVia;

using System.Security.Principal;
using System.Security.AccessControl;

using System.Threading;
using System.Windows.Threading;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_OrganizeMovies.xaml
    /// </summary>
    public partial class Control_OrganizeMovies : UserControl
    {
        /// <summary>
        /// Set on the first successful Loaded and never cleared afterwards, so the scan runs once
        /// per control; only the missing-disk path resets it.
        /// </summary>
        private bool IsLoading = false;

        /// <summary>
        /// Files approved by the scan; Preview and Start read it, and a failed Start trims it.
        /// </summary>
        List<FENROBEXFile>       ListFiles;
        List<FenrobexMovie>      Movies;

        /// <summary>
        /// Read once at load: KeepFileDisk and DiskID decide both the disk check and whether each
        /// file is moved or copied.
        /// </summary>
        FENROBEXOrganizeRules    _rules;

        /// <summary>
        /// Invoked through BeginInvoke so the scan, the preview and the processing run off the UI
        /// thread.
        /// </summary>
        private delegate void NoArgs();

        public Control_OrganizeMovies()
        {
            InitializeComponent();
            INI();
        }

        private void INI()
        {
            _btn_start.Content      = "Start".Localize();
            _btn_preview.Content    = "Preview".Localize();

            _Grid.            ApplyStyle("0101152");
            _Prog_isAlive.    ApplyStyle("0101153");
            _Prog_progress.   ApplyStyle("0101154");
            _ListBox.         ApplyStyle("0101155");
            _btn_start.       ApplyStyle("0101156");
            _btn_preview.     ApplyStyle("0101165");

            this.Loaded                 += OnLoaded;

            _btn_start.Click    += StartProcess;
            _btn_preview.Click  += StartPreview;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (IsLoading) return;

            IsLoading = true;

            // The drive pool is reloaded before the check below so that a newly connected disk is
            // seen.
            GlobalVars.TheHost.ReloadDrivePool();
            _rules = new FENROBEXOrganizeRules();

            // When files must be collected onto one disk, that disk has to be connected; otherwise
            // no scan is started and the buttons are disabled.
            if (!_rules.KeepFileDisk && !GlobalVars.TheHost.DrivePool.ContainsKey(_rules.DiskID))
            {
                GlobalVars.TheHost.ReportError(new ErrorReporter
                {
                    ErrorCode       = "NoDiskINPOOL",
                    ErrorMessage    = "Please connect destination disk to computer",
                    ErrorDetails    = "Change diskID in settings",
                });
                // A later Loaded tries again.
                _btn_start.IsEnabled    = _btn_preview.IsEnabled = false;
                IsLoading               = false;
            }
            else
            {
                // ListFiles is created only here, before the worker fills it; when the disk is
                // missing it stays unset and the buttons stay disabled.
                ListFiles       = new List<FENROBEXFile>();
                NoArgs f        = new NoArgs(StartPreProcess);

                SetLoadingStatus(true);

                f.BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Runs on a worker thread. Any exception ends the scan, is reported and re-enables the
        /// buttons, and files from movies already checked stay in ListFiles.
        /// </summary>
        private void StartPreProcess()
        {
            try
            {
                Movies = new List<FenrobexMovie>();

                AddListBoxEntry("Loading movies...");

                #region Load data from Data Base

                foreach (FenrobexMovie movie in GlobalVars.TheHost.LoadMovies())
                {
                    // Movies that are not available or are already organized are left out
                    // entirely.
                    if (!movie.IsAvaible || movie.IsOrganized) continue;

                    Movies.Add(movie);
                }

                AddListBoxEntry(string.Format("Loaded {0} unorganized movies", Movies.Count));

                #endregion

                #region Check Movies

                AddListBoxEntry("Checking files...");

                int count = 0;

                foreach (FenrobexMovie movie in Movies)
                {
                    // Progress is set before count is incremented, so with 4 movies the first
                    // shows 0 of 4 while its list entry reads 1/4.
                    SetProgress(count++, Movies.Count);
                    AddListBoxEntry(string.Format("{2}/{3} - Cheking files of movie {0} ({1})", movie.MovieTitle, movie.MovieYear, count, Movies.Count));

                    // Holds this movie's files that will be organized; duplicates are only looked
                    // for within one movie.
                    List<FENROBEXFile> correctFiles = new List<FENROBEXFile>();

                    foreach (FENROBEXFile file in movie.Files)
                    {
                        if (file.FileType == FENROBEXFile.FENROBEXFileType.FileInvalid) continue;
                        if (!file.IsOrganized)
                        {
                            // A duplicate means the same organized path ignoring case, e.g.
                            // targets ending in Movie.mkv and movie.MKV collide. theFile, the one
                            // already accepted, becomes File 1 in the prompt and the new file
                            // becomes File 2.
                            if (correctFiles.Count(z => z.GetOrganizedPath().ToLower() == file.GetOrganizedPath().ToLower()) > 0)
                            {
                                int         result      = -1;
                                FENROBEXFile     theFile     = correctFiles.First(z => z.GetOrganizedPath().ToLower() == file.GetOrganizedPath().ToLower());
                                WindowControl _ctrl;

                                // The duplicate prompt is a control, so it must be created on the
                                // UI thread; this worker thread waits until it is shown (a failure
                                // to show it is thrown here) and then for the answer.
                                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate()
                                           {
                                               Control_DuplicateFile _ctrl_duplicate = new Control_DuplicateFile(theFile, file);

                                               _ctrl = GlobalVars.TheHost.AddNewUserControl(_ctrl_duplicate, new WindowControlInfo(600, 450)
                                               {
                                                   DefaultPosition     = WindowPosition.Center,
                                                   WindowTitle         = "Duplicate files".Localize()
                                               });

                                               _ctrl_duplicate.OnResult    += (p, a) => 
                                                   {
                                                       result  = _ctrl_duplicate.Result;
                                                       _ctrl.Close();
                                                   };
                                               // Closing the prompt without a choice skips both files.
                                               _ctrl.OnClosed              += (p, a) => { if (result == -1) result = 2; };

                                           }));

                                // Waits until the prompt's OnResult or OnClosed handler writes
                                // result, so the worker stays blocked until the prompt is answered
                                // or closed.
                                while (result == -1) Thread.Sleep(100);

                                // Keeping file 1 removes the new file from the database and leaves
                                // it out. Keeping file 2 removes the earlier file from the
                                // database and the list, then adds the new one. Skipping drops the
                                // earlier file from the list and never adds the new one, with no
                                // database change.
                                switch (result)
                                {
                                    // Keep File 1
                                    case 0:
                                        GlobalVars.TheHost.RemoveFileFromDataBase(file.FileID);
                                        break;

                                    // Keep File 2
                                    case 1:
                                        for (int p = 0; p < correctFiles.Count; p++)
                                        {
                                            if (correctFiles[p].FileID == theFile.FileID)
                                            {
                                                GlobalVars.TheHost.RemoveFileFromDataBase(correctFiles[p].FileID);
                                                correctFiles.RemoveAt(p);
                                                break;
                                            }
                                        }

                                        correctFiles.Add(file);
                                        break;

                                    // Skip Both
                                    case 2:
                                        for (int p = 0; p < correctFiles.Count; p++)
                                        {
                                            if (correctFiles[p].FileID == theFile.FileID)
                                            {
                                                correctFiles.RemoveAt(p);
                                                break;
                                            }
                                        }
                                        break;
                                }
                            }
                            else correctFiles.Add(file);
                        }
                    }

                    // Only this movie's surviving files reach ListFiles.
                    foreach (FENROBEXFile file in correctFiles) ListFiles.Add(file);
                }

                AddListBoxEntry("Checking files process completed");
                AddListBoxEntry(string.Format("{0} Files to be processed", ListFiles.Count));
                #endregion

                SetLoadingStatus(false);
            }
            catch (Exception e)
            {
                GlobalVars.TheHost.ReportError(new ErrorReporter
                {
                    ErrorCode       = "asyncPreProcess",
                    ErrorMessage    = "IMPOSSIBLE",
                    ErrorDetails    = e.ToString(),
                });
                SetLoadingStatus(false);
            }
        }

        /// <summary>
        /// Clears the previous output and disables the buttons so no second worker is started while
        /// this one runs.
        /// </summary>
        private void StartProcess(object sender, RoutedEventArgs e)
        {
            _ListBox.Items.Clear();
            NoArgs f = new NoArgs(StartProcessAsync);

            SetLoadingStatus(true);

            f.BeginInvoke(null, null);
        }

        /// <summary>
        /// Runs on a worker thread and stops at the first failing file; File.Move and File.Copy
        /// throw when a file already exists at the target, which lands in the catch below.
        /// </summary>
        private void StartProcessAsync()
        {
            try
            {
                #region Process files

                int count = 0;

                foreach (FENROBEXFile file in ListFiles)
                {
                    count++;

                    #region Change File to Basic Normal Directions

                    // A file is moved when files stay on their own disk or when it already sits on
                    // the target disk; otherwise it is copied to the target disk.
                    string accao = (_rules.KeepFileDisk || _rules.DiskID == file.DiskID) ? "Move" : "Copy";


                    AddListBoxEntry("-------------------");
                    AddListBoxEntry(string.Format("File {0}/{1}", count, ListFiles.Count));
                    AddListBoxEntry(string.Format("{0} From : {1}", accao, file.FileFullPath));
                    AddListBoxEntry(string.Format("To : {1}", accao, file.GetOrganizedPath()));

                    #region Moving or Copying File

                    // The target folder is created if missing; the source folder is checked
                    // after a move so it can be removed once empty.
                    string targetFolder = Path.GetDirectoryName(file.GetOrganizedPath());
                    string sourceFolder = Path.GetDirectoryName(file.FileFullPath);

                    // SetDirectoryPermissions also creates the folder, so it must run before the
                    // move or copy writes into it.
                    SetDirectoryPermissions(targetFolder);
                    if (accao == "Move") SetDirectoryPermissions(sourceFolder);

                    // Move or copy File; a copy leaves the source where it was
                    if (accao == "Move") System.IO.File.Move(file.FileFullPath, file.GetOrganizedPath());
                    else System.IO.File.Copy(file.FileFullPath, file.GetOrganizedPath());

                    // Change DataBase
                    file.FilePath = file.GetOrganizedPath();
                    // The disk ID is derived from the new path, so a file copied to the target
                    // disk records that disk.
                    file.DiskID = TOOLS.GetDriveID(file.FilePath);
                    // UpdateInfo runs after FilePath and DiskID change, so it sees the new
                    // location.
                    file.UpdateInfo();


                    // Delete Empty Folders
                    // Check if any folder or files are rest
                    DirectoryInfo deleteFolders = new DirectoryInfo(sourceFolder);

                    // The source folder is removed only after a move, and only when it has no
                    // subfolders and no files left; the non-recursive delete leaves parent folders
                    // alone.
                    if (accao == "Move" && deleteFolders.EnumerateDirectories().Count() == 0 && deleteFolders.EnumerateFiles().Count() == 0) Directory.Delete(sourceFolder, false);

                    AddListBoxEntry("SUCESS");

                    #endregion
                    AddListBoxEntry("-------------------");
                    // Progress advances only after the file is done, so the bar shows count of
                    // total completed files.
                    SetProgress(count, ListFiles.Count);
                    #endregion
                }

                SetLoadingStatus(false);
                // The list is cleared after every file succeeds. If a move throws, the catch
                // reports it and drops the files already moved, which are organized now.
                ListFiles.Clear();
                #endregion
            }
            catch (System.Exception e)
            {
                GlobalVars.TheHost.ReportError(new ErrorReporter
                {
                    ErrorCode = "Control_OrganizeMovies.StartProcessAsync",
                    ErrorMessage = "Error organizing files",
                    ErrorDetails = e.ToString(),
                });
                // Removes every entry whose IsOrganized is set, leaving the rest so Start can be
                // pressed again for them.
                ListFiles.RemoveAll(z => z.IsOrganized);
                SetLoadingStatus(false);
            }
        }

        /// <summary>
        /// Ensures folder p exists and adds a rule giving the current Windows user full control of
        /// it. Start applies this to the target folder and, for a move, to the source folder too.
        /// </summary>
        private void SetDirectoryPermissions(string p)
        {
            #region Permissions

            DirectoryInfo createLogsDirectory   = new DirectoryInfo(p);

            if (!createLogsDirectory.Exists) createLogsDirectory.Create();

            // get logs directory security setting.
            IdentityReference logsSecurityIdentifier = WindowsIdentity.GetCurrent().User;

            DirectorySecurity logsSecurity      = createLogsDirectory.GetAccessControl();

            // ObjectInherit with ContainerInherit and PropagationFlags.None makes the rule apply
            // to the folder, its files and its subfolders.
            logsSecurity.AddAccessRule(new FileSystemAccessRule(logsSecurityIdentifier, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));

            // result to the directory
            createLogsDirectory.SetAccessControl(logsSecurity);

            #endregion
        }

        /// <summary>
        /// Same setup as StartProcess, but the worker only lists the planned actions.
        /// </summary>
        private void StartPreview(object sender, RoutedEventArgs e)
        {
            _ListBox.Items.Clear();
            NoArgs f = new NoArgs(PreviewAsync);

            SetLoadingStatus(true);

            f.BeginInvoke(null, null);
        }

        /// <summary>
        /// Uses the same move-or-copy rule as StartProcessAsync but changes no files or records.
        /// SetLoadingStatus is called after the try, so the buttons are restored on success and on
        /// failure.
        /// </summary>
        private void PreviewAsync()
        {
            #region Process files

            int count = 0;

            try
            {
                foreach (FENROBEXFile file in ListFiles)
                {
                    count++;

                    #region Change File to Basic Normal Directions

                    string accao = (_rules.KeepFileDisk || _rules.DiskID == file.DiskID) ? "Move" : "Copy";


                    AddListBoxEntry("-------------------");
                    AddListBoxEntry(string.Format("File {0}/{1}", count, ListFiles.Count));
                    AddListBoxEntry(string.Format("{0} From : {1}", accao, file.FileFullPath));
                    AddListBoxEntry(string.Format("To : {1}", accao, file.GetOrganizedPath()));
                    AddListBoxEntry("-------------------");

                    #endregion
                }
            }
            catch (System.Exception e)
            {
                GlobalVars.TheHost.ReportError(new ErrorReporter
                {
                    ErrorCode = "Control_OrganizeMovies.PreviewAsync",
                    ErrorMessage = "Error previewing files",
                    ErrorDetails = e.ToString(),
                });
            }
            SetLoadingStatus(false);


            #endregion
        }

        #region Change Control

        /// <summary>
        /// Queues the entry on the UI thread, prefixed with the list's item count at that moment,
        /// so the first entry reads 0- and the next 1-. Entries queued at the same priority appear
        /// in call order.
        /// </summary>
        private void AddListBoxEntry(string entry)
        {
            var operation = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    _ListBox.Items.Add(_ListBox.Items.Count.ToString() + "- " + entry);
                    _ListBox.ScrollIntoView(_ListBox.Items[_ListBox.Items.Count - 1]);
                }));

            while (operation.Status == DispatcherOperationStatus.Executing) { }
        }

        /// <summary>
        /// Maximum is set before Value, so the new value is checked against the new range rather
        /// than the old one.
        /// </summary>
        private void SetProgress(int value, int max)
        {
            var operation = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                _Prog_progress.Maximum  = max;
                _Prog_progress.Value    = value;
            }));

            while (operation.Status == DispatcherOperationStatus.Executing) { }
        }

        /// <summary>
        /// Not waited on, so the change shows once the dispatcher runs it. True disables both
        /// buttons and starts the busy indicator, and false reverses both.
        /// </summary>
        private void SetLoadingStatus(bool Value)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                _btn_start.IsEnabled        = !Value;
                _btn_preview.IsEnabled      = !Value;
                _Prog_isAlive.IsIndeterminate= Value;
            }));
        }

        #endregion
    }
}
