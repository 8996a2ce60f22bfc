using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace GarmeVia
{
    /// <summary>
    /// A movie with its files. The files are read once, when first asked for; a new FenrobexMovie
    /// reads them again.
    /// </summary>
    public class FenrobexMovie : FenroBexBasicMovie
    {
        /// <summary>The blank image shipped with the program, shown for an image the movie lacks.</summary>
        public static string NoImagePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "noPoster.jpg");

        List<FENROBEXFile> _files;
        FENROBEXOrganizeRules _rules;

        public FenrobexMovie(string MovieCode) : this(FenrobexHost.GetHost.FenroBexSystem.MoviesInterop.GetMovie(MovieCode)) { }

        public FenrobexMovie(FenroBexBasicMovie Movie)
        {
            MovieCode = Movie.MovieCode;
            MovieTitle = Movie.MovieTitle;
            MovieOriginalTitle = Movie.MovieOriginalTitle;
            MovieYear = Movie.MovieYear;
            MovieTagline = Movie.MovieTagline;
            MovieCast = Movie.MovieCast;
            MovieDirectors = Movie.MovieDirectors;
            MovieGenres = Movie.MovieGenres;
            MovieWriters = Movie.MovieWriters;
            IMDBID = Movie.IMDBID;
            CoverID = Movie.CoverID;
            BackdropID = Movie.BackdropID;
        }

        /// <summary>All the movie's files: video files as FenrobexMovieFile, subtitles as FenrobexSubtitleFile.</summary>
        public List<FENROBEXFile> Files => _files ?? (_files = FenrobexHost.GetHost.FenroBexSystem.FilesInterop.Table<FenroBexBasicFile>()
            .Where(z => z.MovieCode == MovieCode).ToList()
            .Select(z => z.FileType == (int)FENROBEXFileTypes.Video ? new FenrobexMovieFile(z, this)
                       : z.FileType == (int)FENROBEXFileTypes.Subtitle ? new FenrobexSubtitleFile(z, this)
                       : new FENROBEXFile(z, this)).ToList());

        public FenrobexMovieFileCollection MovieFiles => new FenrobexMovieFileCollection(Files.OfType<FenrobexMovieFile>());
        public FenrobexSubtitleFileCollection SubtitleFiles => new FenrobexSubtitleFileCollection(Files.OfType<FenrobexSubtitleFile>());
        public List<FENROBEXFile> ImageFiles => Files.Where(z => z.FileType == (int)FENROBEXFileTypes.Image).ToList();

        public string CoverPath => ImageFiles.FirstOrDefault(z => z.FileID == CoverID && z.IsAvaible)?.FilePath ?? NoImagePath;
        /// <summary>The chosen backdrop, else an image of the movie other than its cover.</summary>
        public string BackdropPath => (ImageFiles.FirstOrDefault(z => z.FileID == BackdropID && z.IsAvaible)
            ?? ImageFiles.FirstOrDefault(z => z.FileID != CoverID && z.IsAvaible))?.FilePath ?? NoImagePath;

        /// <summary>All its video and subtitle files are on a connected disk.</summary>
        public bool IsAvaible => MovieFiles.IsAvaible && SubtitleFiles.IsAvaible;
        public bool IsOrganized => Files.All(z => z.IsOrganized);
        public bool ContainsSubtitle(ISO639_1 Language) => SubtitleFiles.Any(z => z.ISO639_Code == Language.Index);

        /// <summary>The organize rules as they were when first asked for, shared by the movie's files.</summary>
        internal FENROBEXOrganizeRules OrganizeRules => _rules ?? (_rules = new FENROBEXOrganizeRules());

        public string ImdbUrl => "http://www.imdb.com/title/" + IMDBID;
        public string TheMovieDbUrl => "http://www.themoviedb.org/movie/" + MovieCode;

        #region Aliases
        [Ignore] public string Tagline { get => MovieTagline; set => MovieTagline = value; }
        [Ignore] public string OriginalTitle { get => MovieOriginalTitle; set => MovieOriginalTitle = value; }
        public string MovieCoverPath => CoverPath;
        public List<string> Cast => MovieCast.ToList(";");
        #endregion
    }

    public class FenrobexSubtitleFileCollection : List<FenrobexSubtitleFile>
    {
        public FenrobexSubtitleFileCollection(IEnumerable<FenrobexSubtitleFile> Files) : base(Files) { }

        /// <summary>Available only when every file is; no files count as available.</summary>
        public bool IsAvaible => this.All(z => z.IsAvaible);
    }
}
