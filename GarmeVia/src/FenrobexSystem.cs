/*
 * Sets up the application's runtime environment in two stages. The constructor registers the host,
 * opens the system variable store under the application folder, gives every folder a stored path
 * and a directory on disk, and builds the in-memory stores. INI must be called later to create the
 * databases, language list and plugin pool and to initialise the variable enums. The folder
 * properties and the by-name methods all read and write the same system variable store, so a
 * stored path decides where each folder lives.
 */
using System;
using System.IO;
namespace GarmeVia
{
    /// <summary>
    /// Owns the application's folders, variable stores, databases, language list and plugins.
    /// Construction prepares folders and variables. The databases, languages and plugins stay null
    /// until INI runs.
    /// </summary>
    public class FenrobexSystem
    {

        string _localFolder;
        FenrobexSystemVars _systemVars;
        FenrobexSystemVars _userVars;
        FenrobexDynamicVars _dynamicVars;
        FenrobexDynamicVars _statusVars;
        FenrobexDrivePool _drivePool;
        FileDataBaseInterop _filesDB;
        MovieDataBaseInterop _moviesDB;
        Languages_ISO639_1 _langPool;
        FenrobexPluginPool _pluginPool;
        StaticFileCollection _tempFiles;
        
        /// <summary>
        /// ApplicationPath is the root both for the system variable store and for every default
        /// folder location.
        /// </summary>
        public FenrobexSystem(string  ApplicationPath, IHost TheHost)
        {
            _localFolder = ApplicationPath;
            // The host is stored statically before anything else runs, so any error reported
            // during setup, and later by Localize, reaches this host.
            FenrobexHost.GetHost = TheHost;
            // Must exist before INIFolders, which reads and stores the folder paths in it.
            _systemVars = new FenrobexSystemVars(_localFolder,  "SystemVars");
            INIFolders();
            INIData();
        }
        private void INIFolders()
        {
          
            CreateFolder(FenrobexFoldersEnum.LanguagesFolder, Path.Combine(_localFolder, "Languages"));
            CreateFolder(FenrobexFoldersEnum.PluginsFolder, Path.Combine(_localFolder, "Plugins"));
            CreateFolder(FenrobexFoldersEnum.SkinsFolder, Path.Combine(_localFolder, "Skins"));
            CreateFolder(FenrobexFoldersEnum.TemporaryFolder, Path.Combine(_localFolder, "Temp"));
            CreateFolder(FenrobexFoldersEnum.DatabaseFolder, Path.Combine(_localFolder, "Databases"));
            CreateFolder(FenrobexFoldersEnum.ImagesFolder, Path.Combine(_localFolder, "Images"));
            CreateFolder(FenrobexFoldersEnum.LogsFolder, Path.Combine(_localFolder, "Logs"));
            CreateFolder(FenrobexFoldersEnum.FiltersFolder, Path.Combine(_localFolder, "Filters"));

            // now delete the potential remains of temporary folder
            string tempDirectory = _systemVars.Get<string>(FenrobexFoldersEnum.TemporaryFolder);
            // tempDirectory is whatever path is stored, which may be a location saved by an
            // earlier run rather than Temp under the application folder.
            if (Directory.Exists(tempDirectory))
            {
                // If the delete fails, the error is swallowed and the leftover contents stay, but
                // the folder is still ensured below.
                try
                {
                    Directory.Delete(tempDirectory, true);
                }
                catch (Exception )
                {

                }
            }
            // Recreated after the delete above. The path is already stored, so only the directory
            // is made.
            CreateFolder(FenrobexFoldersEnum.TemporaryFolder, tempDirectory);
        }
        /// <summary>
        /// Runs after INIFolders inside the constructor, so every folder path is already stored
        /// when this reads one.
        /// </summary>
        private void INIData()
        {

            // User vars are kept in the database folder, so INIFolders must run first.
            _userVars = new FenrobexSystemVars(_systemVars.Get<string>(FenrobexFoldersEnum.DatabaseFolder), "UserVars");

            // Dynamic and status variables are separate instances of the same type, so a value set
            // in one is not seen through the other.
            _dynamicVars = new FenrobexDynamicVars();
            _drivePool = new FenrobexDrivePool();
            _statusVars = new FenrobexDynamicVars();
            // This collection only exists until INI replaces it.
            _tempFiles = new StaticFileCollection();
            
            
        }
        public string ApplicationFolder
        {
            get
            {
                return _localFolder;
            }
        }
        /// <summary>
        /// Call this once after construction. The order matters: the variable enums are initialised
        /// before files are flushed, and the plugin pool is created last so that plugins see
        /// databases, languages and variables already in place.
        /// </summary>
        public void INI()
        {
            _filesDB = new FileDataBaseInterop();
            _moviesDB = new MovieDataBaseInterop();
            _langPool = new Languages_ISO639_1();
            // Replaces the collection made in INIData and drops any temp files registered before
            // INI.
            _tempFiles = new StaticFileCollection();
            FenrobexEnviromentVarsEnum.Inicialize();
            FenrobexStatusVarsEnum.Inicialize();
            FileManageTools.FlushFiles();
            // the external stuff, always last!
            _pluginPool = new FenrobexPluginPool();
            
        }
        #region Getters

        
        /// <summary>
        /// Returns a different object after INI than before it, so callers should not keep a
        /// reference taken before INI.
        /// </summary>
        public StaticFileCollection TempFiles
        {
            get
            {
                return _tempFiles;
            }
        }
        public FenrobexSystemVars SystemVars
        {
            get
            {
                return _systemVars;
            }
        }
        public FenrobexSystemVars UserVars
        {
            get
            {
                return _userVars;
            }
        }
        public FenrobexDynamicVars DynamicVars
        {
            get
            {
                return _dynamicVars;
            }
        }
        public FenrobexDynamicVars StatusVars
        {
            get
            {
                return _statusVars;
            }
        }
        public FenrobexDrivePool DrivePool
        {
            get
            {
                return _drivePool;
            }
        }
        public FileDataBaseInterop FilesInterop
        {
            get
            {
                return _filesDB;
            }
        }
        public MovieDataBaseInterop MoviesInterop
        {
            get
            {
                return _moviesDB;
            }
        }
        public Languages_ISO639_1 LanguagePool
        {
            get
            {
                return _langPool;
            }
        }
        public FenrobexPluginPool Plugins
        {
            get
            {
                return _pluginPool;
            }
        
        }
        #endregion

        #region System vars by name
        /// <summary>
        /// These read and write the same store as the folder properties. Setting a folder key here
        /// changes what those properties return but does not create the directory, because only
        /// CreateFolder does that.
        /// </summary>
        public bool VarExist(string Name) => _systemVars.Exist<string>(Name);
        public string GetVar(string Name) => _systemVars.Get<string>(Name);
        public void SetVar(string Name, string Value) => _systemVars.Set(Name, Value);
        public string ImagesFolder => _systemVars.Get<string>(FenrobexFoldersEnum.ImagesFolder);
        public string LanguageFolder => _systemVars.Get<string>(FenrobexFoldersEnum.LanguagesFolder);
        public string LogFolder => _systemVars.Get<string>(FenrobexFoldersEnum.LogsFolder);
        public string PluginFolders => _systemVars.Get<string>(FenrobexFoldersEnum.PluginsFolder);
        public string StyleFolder => _systemVars.Get<string>(FenrobexFoldersEnum.SkinsFolder);
        public string TempFolder => _systemVars.Get<string>(FenrobexFoldersEnum.TemporaryFolder);
        public string LanguageFile => _systemVars.Get<string>(FenrobexEnviromentVarsEnum.LanguageFile);
        #endregion
        #region Implementation


        
        /// <summary>
        /// Stores defaultPath only when no path is saved yet, so a chosen location survives
        /// restarts. Then it creates the directory if it is missing.
        /// </summary>
        private void CreateFolder(string FolderName, string defaultPath)
        {
            // Example: on the first run the Temp key is missing, so the Temp path under the
            // application folder is stored. On later runs the saved path is kept even if it points
            // somewhere else.
            if (!_systemVars.Exist<string>(FolderName))
                _systemVars.Set<string>(FolderName, defaultPath);

            // The directory is created at the stored path, not at defaultPath, so a saved custom
            // location is the one made on disk.
            if (!Directory.Exists(_systemVars.Get<string>(FolderName)))
                Directory.CreateDirectory(_systemVars.Get<string>(FolderName));
        }
        #endregion
    }
}
