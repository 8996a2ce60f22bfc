/*
 * Keeps named variables in four stores and gives typed access to them. FenrobexSystemVars writes
 * each value as an invariant-culture string row in a SQLite file. FenrobexDynamicVars holds
 * objects in a dictionary for the life of the process. FenrobexVar<T> records only a name and a
 * StorageType. On every read or write it asks FenrobexHost.GetHost.FenroBexSystem for the store
 * that kind maps to, so the host and its system must be set before any Value, Set or Default call.
 * The static classes declare the well-known variables and seed them in their Inicialize methods,
 * and FenrobexDrivePool maps drive ids to the roots of the ready drives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SQLite;

namespace GarmeVia
{
    /// <summary>
    /// Settings kept on disk: a SQLite file named Name in Folder, so a value set survives a restart.
    /// </summary>
    public class FenrobexSystemVars
    {
        private readonly SQLiteConnection _db;

        public FenrobexSystemVars(string Folder, string Name)
        {
            // The SQLite file is opened, or created when absent, at Folder joined with Name, so
            // two stores given the same pair share one file.
            _db = new SQLiteConnection(Path.Combine(Folder, Name));
            // The table is created only where it is missing, so rows written in an earlier run are
            // still there when the same file is reopened.
            _db.CreateTable<StoredVar>();
        }

        /// <summary>
        /// Existence is a primary-key lookup on Name alone and the type argument plays no part, so
        /// a stored name counts as present for any T.
        /// </summary>
        public bool Exist<T>(string Name) => _db.Find<StoredVar>(Name) != null;

        public T Get<T>(string Name)
        {
            StoredVar v = _db.Find<StoredVar>(Name);
            // A missing name yields default(T), which is null for string and 0 for int. Stored
            // text is parsed back with the invariant culture, so Set("n", 1.5) writes "1.5" and
            // Get<double>("n") returns 1.5 on any machine. Text that does not parse as T throws
            // from Convert.ChangeType.
            return v == null ? default(T) : (T)Convert.ChangeType(v.Value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// InsertOrReplace on the Name key means a second Set of one name overwrites the row. A
        /// null value is written as an empty string, so a later Get&lt;string&gt; gives "" rather
        /// than null.
        /// </summary>
        public void Set<T>(string Name, T Value) =>
            _db.InsertOrReplace(new StoredVar { Name = Name, Value = Convert.ToString(Value, CultureInfo.InvariantCulture) });

        class StoredVar
        {
            /// <summary>
            /// Name is the primary key that Find and InsertOrReplace match on.
            /// </summary>
            [PrimaryKey]
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }

    /// <summary>
    /// Values kept in memory for the running program.
    /// </summary>
    public class FenrobexDynamicVars
    {
        /// <summary>
        /// Names are compared with the default case-sensitive ordinal string comparer.
        /// </summary>
        private readonly Dictionary<string, object> _vars = new Dictionary<string, object>();

        public bool Exist(string Name) => _vars.ContainsKey(Name);

        /// <summary>
        /// A missing name gives null, the same as a name that was set to null.
        /// </summary>
        public object Get(string Name) => Exist(Name) ? _vars[Name] : null;

        public void Set(string Name, object Value) => _vars[Name] = Value;

        /// <summary>
        /// Removing a name that is absent does nothing.
        /// </summary>
        public void Remove(string Name) => _vars.Remove(Name);

        /// <summary>
        /// Returns a copy of the keys, so the caller may Set or Remove while walking the list.
        /// </summary>
        public List<string> GetKeys() => _vars.Keys.ToList();
    }

    /// <summary>
    /// Names one variable and the store that keeps it; where a string is wanted it is its name.
    /// </summary>
    public class FenrobexVar<T>
    {
        /// <summary>
        /// Only the name and kind are stored and no store is touched, which lets the static fields
        /// below be built before the host exists.
        /// </summary>
        public FenrobexVar(string Name, StorageType Storage)
        {
            this.Name = Name;
            this.Storage = Storage;
        }

        public string Name { get; }
        public StorageType Storage { get; }

        /// <summary>The settings store that keeps the var, null for one kept in memory.</summary>
        FenrobexSystemVars Stored
        {
            get
            {
                // The host is looked up on every access, so a var uses whatever host
                // FenrobexHost.GetHost holds at that moment. It throws when no host is set yet.
                FenrobexSystem sys = FenrobexHost.GetHost.FenroBexSystem;
                // SystemVar and UserVar map to the two SQLite stores. Any other kind gives null,
                // which sends callers to Memory instead.
                return Storage == StorageType.SystemVar ? sys.SystemVars : Storage == StorageType.UserVar ? sys.UserVars : null;
            }
        }

        FenrobexDynamicVars Memory
        {
            get
            {
                FenrobexSystem sys = FenrobexHost.GetHost.FenroBexSystem;
                // Reached only when Stored is null: DynamicVar picks DynamicVars and every other
                // such kind picks StatusVars.
                return Storage == StorageType.DynamicVar ? sys.DynamicVars : sys.StatusVars;
            }
        }

        /// <summary>
        /// A memory value is cast straight to T, so a missing name with a value-type T throws when
        /// unboxing null. A settings value instead goes through the string conversion in
        /// FenrobexSystemVars.Get.
        /// </summary>
        public T Value() => Stored != null ? Stored.Get<T>(Name) : (T)Memory.Get(Name);

        public void Set(T Value)
        {
            if (Stored != null) Stored.Set(Name, Value);
            else Memory.Set(Name, Value);
        }

        /// <summary>Gives the default only where nothing is stored yet.</summary>
        public void Default(T Value)
        {
            // Checks the same store that Set would write to. For example, when FENROBEXLanguage
            // already holds a saved choice, LanguageFile.Default("DEFAULT") leaves it as it is.
            if (!(Stored?.Exist<T>(Name) ?? Memory.Exist(Name))) Set(Value);
        }

        /// <summary>
        /// Lets a var be passed wherever a string key is wanted, handing over its Name.
        /// </summary>
        public static implicit operator string(FenrobexVar<T> Var) => Var.Name;
    }

    public static class FenrobexFoldersEnum
    {
        public static readonly FenrobexVar<string> LanguagesFolder = new FenrobexVar<string>("FENROBEXLanguageFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> PluginsFolder = new FenrobexVar<string>("FENROBEXPluginFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> SkinsFolder = new FenrobexVar<string>("FENROBEXSkinFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> TemporaryFolder = new FenrobexVar<string>("FENROBEXTempFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> DatabaseFolder = new FenrobexVar<string>("FENROBEXDatabaseFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> ImagesFolder = new FenrobexVar<string>("FENROBEXImagesFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> LogsFolder = new FenrobexVar<string>("FENROBEXLogFolder", StorageType.SystemVar);
        public static readonly FenrobexVar<string> FiltersFolder = new FenrobexVar<string>("FENROBEXFiltersFolder", StorageType.SystemVar);
    }

    public static class FenrobexEnviromentVarsEnum
    {
        public static readonly FenrobexVar<string> LanguageFile = new FenrobexVar<string>("FENROBEXLanguage", StorageType.SystemVar);

        /// <summary>
        /// Defaults for the settings that code reads before any screen writes them.
        /// </summary>
        public static void Inicialize()
        {
            // Default is used rather than Set, so values saved earlier survive every startup and
            // only names never written get these texts.
            LanguageFile.Default("DEFAULT");
            // Every entry becomes a string SystemVar. Empty strings are stored as rows too, so
            // those names count as present afterwards.
            foreach (var v in new Dictionary<string, string>
            {
                ["VideoType"] = "*.avi;*.mkv;*.mp4;*.m4v;*.mpg;*.mpeg;*.wmv;*.mov",
                ["SubtitleType"] = "*.srt;*.sub;*.ssa;*.ass",
                ["ImageType"] = "*.jpg;*.jpeg;*.png;*.bmp",
                ["FenroBexFileBlackList"] = "",
                ["FenroBexMoviesBlackList"] = "",
                ["FenroBexFileIgnore"] = "xvid;divx;x264;h264",
                ["FenroBex_UseLangDetector"] = "False",
                ["FenroBex_Lang_API_KEY"] = "demo",
                ["TMDB_APIKey"] = "",
                ["FenrobexOrgFolderName"] = "%TITLE% (%YEAR%)",
                ["FenrobexOrgFileName"] = "%TITLE% (%YEAR%)",
                ["FenrobexOrgNumber"] = " CD%NUMBER%",
                ["FenrobexOrgKeepFileDisk"] = "True",
                ["FenrobexOrgShowOnlyOnMulti"] = "True",
                ["FenrobexOrgDiskID"] = "0",
            })
                new FenrobexVar<string>(v.Key, StorageType.SystemVar).Default(v.Value);
        }
    }

    public static class FenrobexStatusVarsEnum
    {
        /// <summary>
        /// These live in the in-memory StatusVars and are lost when the process ends.
        /// </summary>
        public static readonly FenrobexVar<IMetaData> MetaDataControl = new FenrobexVar<IMetaData>("MetaDataControl", StorageType.StatusVar);
        public static readonly FenrobexVar<IPanel> DisplayPanel = new FenrobexVar<IPanel>("DisplayPanel", StorageType.StatusVar);
        public static readonly FenrobexVar<string> SelectedMovie = new FenrobexVar<string>("SelectedMovie", StorageType.StatusVar);
        public static readonly FenrobexVar<string> SelectedFile = new FenrobexVar<string>("SelectedFile", StorageType.StatusVar);

        public static void Inicialize()
        {
            // Set is used rather than Default, so every call resets these. The selections start as
            // the text "NULL" rather than a null reference.
            MetaDataControl.Set(new EmptyMetaData());
            SelectedMovie.Set("NULL");
            SelectedFile.Set("NULL");
        }
    }

    /// <summary>
    /// The ready drives: drive id (TOOLS.GetDriveID) to the drive's root folder.
    /// </summary>
    public class FenrobexDrivePool : Dictionary<string, string>
    {
        public FenrobexDrivePool()
        {
            // The pool is filled at once, so a new pool already lists the drives that are ready at
            // that moment.
            Reload();
        }

        public void Reload()
        {
            // Clearing first drops drives that have gone away since the last load.
            Clear();
            // IsReady skips drives without media. The indexer is used rather than Add, so two
            // roots giving one id keep the later root instead of throwing.
            foreach (DriveInfo d in DriveInfo.GetDrives().Where(z => z.IsReady))
                this[TOOLS.GetDriveID(d.RootDirectory.FullName)] = d.RootDirectory.FullName;
        }
    }
}
