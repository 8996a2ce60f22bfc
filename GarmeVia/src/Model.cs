using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace GarmeVia
{
    /// <summary>
    /// The kinds of file a movie has; the other names are aliases of the same values.
    /// </summary>
    public enum FENROBEXFileTypes
    {
        Video = 1,
        Subtitle = 2,
        Image = 3,
        FileTypeVideo = Video,
        FileTypeSubtitle = Subtitle,
        FileTypeImage = Image,
        VIDEO = Video,
        SUBTITLE = Subtitle,
    }

    /// <summary>
    /// A movie as the "Movies" database keeps it.
    /// </summary>
    public class FenroBexBasicMovie
    {
        [PrimaryKey]
        public string MovieCode { get; set; }
        public string MovieTitle { get; set; }
        public string MovieOriginalTitle { get; set; }
        public string MovieYear { get; set; }
        public string MovieTagline { get; set; }
        // Cast, directors, genres and writers are lists joined by ';'.
        public string MovieCast { get; set; }
        public string MovieDirectors { get; set; }
        public string MovieGenres { get; set; }
        public string MovieWriters { get; set; }
        public string IMDBID { get; set; }
        /// <summary>FileID of the movie's cover image.</summary>
        public int CoverID { get; set; }
        /// <summary>FileID of the movie's backdrop image; 0 when none is chosen.</summary>
        public int BackdropID { get; set; }

        public static explicit operator FenroBexBasicMovie(string MovieCode) => new FenroBexBasicMovie { MovieCode = MovieCode };

        /// <summary>
        /// Two movies are the same movie when their codes are equal; MovieDataBaseInterop.MovieExist
        /// finds a movie in its table by this.
        /// </summary>
        public override bool Equals(object obj) => obj is FenroBexBasicMovie m && m.MovieCode == MovieCode;
        public override int GetHashCode() => MovieCode?.GetHashCode() ?? 0;
        public override string ToString() => MovieTitle;
    }

    /// <summary>
    /// A file of a movie as the "Files" database keeps it.
    /// </summary>
    public class FenroBexBasicFile
    {
        [PrimaryKey, AutoIncrement]
        public int FileID { get; set; }
        public string FilePath { get; set; }
        /// <summary>The file's number among the movie's files (its part); below 1 when it has none.</summary>
        public int FileIndex { get; set; }
        /// <summary>A FENROBEXFileTypes value.</summary>
        public int FileType { get; set; }
        public string MovieCode { get; set; }
        public string OriginalName { get; set; }
        public string DiskID { get; set; }
        /// <summary>ISO 639-1 code of the file's language; empty when it has none.</summary>
        public string Language { get; set; }

        [Ignore] public string FileFullPath => FilePath;
        /// <summary>The ISO639_1 index of Language.</summary>
        [Ignore] public int ISO639_Code { get => ISO639_1.GetLanguageIndex(Language); set => Language = ISO639_1.LoadLanguage(value).Code; }

        /// <summary>Writes the file's columns to the database.</summary>
        public void UpdateInfo() => FenrobexHost.GetHost.FenroBexSystem.FilesInterop.UpdateFile(this);

        /// <summary>
        /// Adds a file to the movie. Its index follows the movie's files of that type and language,
        /// so the first is 1. Returns -1 when the path is already stored.
        /// </summary>
        public static int AddNewFenrobexBasicFile(string FilePath, FENROBEXFileTypes FileType, string MovieCode, int LanguageIndex = 0)
        {
            FileDataBaseInterop files = FenrobexHost.GetHost.FenroBexSystem.FilesInterop;
            string language = ISO639_1.LoadLanguage(LanguageIndex).Code;
            int type = (int)FileType;
            int index = files.Table<FenroBexBasicFile>().Count(z => z.MovieCode == MovieCode && z.FileType == type && z.Language == language) + 1;
            return files.AddNewFile(FilePath, index, FileType, MovieCode, language);
        }

        public static explicit operator FenroBexBasicFile(int FileID) => new FenroBexBasicFile { FileID = FileID };

        /// <summary>
        /// Two files are the same file when their ids are equal; FileDataBaseInterop.FileExist finds a
        /// file in its table by this.
        /// </summary>
        public override bool Equals(object obj) => obj is FenroBexBasicFile f && f.FileID == FileID;
        public override int GetHashCode() => FileID;
        public override string ToString() => FilePath;
    }

    /// <summary>
    /// A language by its ISO 639-1 code. Index 0 is no language, 1 is "xx" (Other, what an
    /// undetected subtitle gets), then the order of Languages_ISO639_1.
    /// </summary>
    public class ISO639_1
    {
        static readonly Languages_ISO639_1 _names = new Languages_ISO639_1();
        static readonly List<string> _codes = new[] { "" }.Concat(_names.GetType1).ToList();

        public int Index { get; private set; }
        public string Code => _codes[Index];
        public string Country => Index == 0 ? "" : _names[Code];

        public static ISO639_1 LoadLanguage(int Index) => new ISO639_1 { Index = Index };

        /// <summary>Every language, Other included, without "no language".</summary>
        public static List<ISO639_1> LoadLanguages() => Enumerable.Range(1, _codes.Count - 1).Select(LoadLanguage).ToList();

        /// <summary>The index of a code: 0 for none, 1 (Other) for a code not in the list.</summary>
        public static int GetLanguageIndex(string Code)
        {
            int index = _codes.IndexOf(Code ?? "");
            return index == -1 ? 1 : index;
        }

        public override string ToString() => Country;
    }

    /// <summary>A file found by the manage-files screen, and whether it is chosen.</summary>
    public class File2Add
    {
        public File2Add(string FilePath, bool IsSelected)
        {
            this.FilePath = FilePath;
            this.IsSelected = IsSelected;
        }

        public string FilePath { get; set; }
        public bool IsSelected { get; set; }
        public override string ToString() => FilePath;
    }
}
