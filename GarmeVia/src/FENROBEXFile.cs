using System;
using System.IO;

namespace GarmeVia
{
    /// <summary>
    /// A file of a movie with the organize rules: where the rules put it, and whether it is there.
    /// </summary>
    public class FENROBEXFile : FenroBexBasicFile
    {
        /// <summary>How organizing treats a file (its FileType).</summary>
        public static class FENROBEXFileType
        {
            public const int FileInvalid = 0;
            public const int FileMovie = (int)FENROBEXFileTypes.Video;
            public const int FileSubtitle = (int)FENROBEXFileTypes.Subtitle;
        }

        FenrobexMovie _movie;

        public FENROBEXFile(FenroBexBasicFile File, FenrobexMovie Movie = null)
        {
            FileID = File.FileID;
            FilePath = File.FilePath;
            FileIndex = File.FileIndex;
            FileType = File.FileType;
            MovieCode = File.MovieCode;
            OriginalName = File.OriginalName;
            DiskID = File.DiskID;
            base.Language = File.Language;
            _movie = Movie;
        }

        FenrobexMovie Movie => _movie ?? (_movie = new FenrobexMovie(MovieCode));

        public new ISO639_1 Language => ISO639_1.LoadLanguage(ISO639_Code);

        public MovieFileInfo Info => new MovieFileInfo(FilePath);

        public bool IsAvaible => System.IO.File.Exists(FilePath);

        public bool IsOrganized => string.Equals(FilePath, GetOrganizedPath(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The disk (the file's own when the rules keep it, else the rules' disk), the folder name,
        /// the file name with the number when it applies, and the file's extension. Only movie and
        /// subtitle files are organized: any other file (the images in the images folder) stays
        /// where it is.
        /// </summary>
        public string GetOrganizedPath()
        {
            if (FileType != FENROBEXFileType.FileMovie && FileType != FENROBEXFileType.FileSubtitle) return FilePath;

            FENROBEXOrganizeRules rules = Movie.OrganizeRules;
            string root = rules.KeepFileDisk ? Path.GetPathRoot(FilePath) : GlobalVars.TheHost.DrivePool[rules.DiskID];
            string number = !rules.ShowFileNumberOnlyOnMultiMovies || Movie.MovieFiles.Count > 1 ? rules.FileNumber : "";
            return Path.Combine(root, FillName(rules.FolderName), FillName(rules.FileName + number) + Path.GetExtension(FilePath));
        }

        /// <summary>
        /// Puts the movie's title and year and the file's index into a name, dropping the characters
        /// a file name cannot hold.
        /// </summary>
        string FillName(string Name)
        {
            Name = Name.Replace(FENROBEXOrganizeRules.Title, Movie.MovieTitle)
                       .Replace(FENROBEXOrganizeRules.Year, Movie.MovieYear)
                       .Replace(FENROBEXOrganizeRules.Number, FileIndex.ToString());
            return string.Concat(Name.Split(Path.GetInvalidFileNameChars()));
        }
    }

    public class FenrobexMovieFile : FENROBEXFile
    {
        public FenrobexMovieFile(FenroBexBasicFile File, FenrobexMovie Movie = null) : base(File, Movie) { }

        public FileInfo FileInfo => new FileInfo(FilePath);

        public MovieFileInfo MovieInfo => Info;
    }

    public class FenrobexSubtitleFile : FENROBEXFile
    {
        public FenrobexSubtitleFile(FenroBexBasicFile File, FenrobexMovie Movie = null) : base(File, Movie) { }
    }

    /// <summary>
    /// The organize rules as the organize settings keep them. The folder name, file name and
    /// number take the placeholders Title, Year and Number.
    /// </summary>
    public class FENROBEXOrganizeRules
    {
        public const string Title = "%TITLE%";
        public const string Year = "%YEAR%";
        public const string Number = "%NUMBER%";

        public FENROBEXOrganizeRules()
        {
            FenrobexSystem sys = GlobalVars.TheHost.SystemVars;
            FolderName = sys.GetVar("FenrobexOrgFolderName");
            FileName = sys.GetVar("FenrobexOrgFileName");
            FileNumber = sys.GetVar("FenrobexOrgNumber");
            KeepFileDisk = sys.GetVar("FenrobexOrgKeepFileDisk").ToBool();
            ShowFileNumberOnlyOnMultiMovies = sys.GetVar("FenrobexOrgShowOnlyOnMulti").ToBool();
            DiskID = sys.GetVar("FenrobexOrgDiskID");
        }

        public string FolderName { get; }
        public string FileName { get; }
        /// <summary>Added to the file name when the number applies.</summary>
        public string FileNumber { get; }
        public bool KeepFileDisk { get; }
        /// <summary>The number applies only to a movie of more than one video file.</summary>
        public bool ShowFileNumberOnlyOnMultiMovies { get; }
        /// <summary>The target disk (a FenrobexDrivePool key) when files don't keep their own.</summary>
        public string DiskID { get; }
    }
}
