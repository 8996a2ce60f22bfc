using System.Collections.Generic;
using System.Linq;
using TheMovieDBV3;

namespace GarmeVia
{
    /// <summary>
    /// A movie as TMDb knows it, in the names the screens use, and its record for the database.
    /// </summary>
    public class FenrobexWebMovie
    {
        public FenrobexWebMovie(TmdbMovie Movie)
        {
            Title = Movie.Title;
            OriginalTitle = Movie.OriginalTitle;
            Year = Movie.ReleaseDate.Length >= 4 ? Movie.ReleaseDate.Substring(0, 4) : "";
            Imdb_Id = Movie.ImdbId;
            MovieId = Movie.Id;
            Tagline = Movie.Tagline;
            Cast = Movie.Cast;
            Director = Movie.Directors;
            Genres = Movie.Genres;
            Writer = Movie.Writers;
            Cover = new FenrobexWebImage(Movie.PosterPath);
            Posters = Movie.Posters.Select(p => new FenrobexWebImage(p)).ToList();
        }

        public string Title { get; }
        public string OriginalTitle { get; }
        /// <summary>The release year, empty when unknown.</summary>
        public string Year { get; }
        public string Imdb_Id { get; }
        /// <summary>The TMDb id: the movie's MovieCode in the database.</summary>
        public string MovieId { get; }
        public string Tagline { get; }
        public IEnumerable<string> Cast { get; }
        public IEnumerable<string> Director { get; }
        public IEnumerable<string> Genres { get; }
        public IEnumerable<string> Writer { get; }
        public FenrobexWebImage Cover { get; }
        public List<FenrobexWebImage> Posters { get; }

        /// <summary>True when the title, the TMDb id or the IMDb id is in the FenroBexMoviesBlackList setting.</summary>
        public bool IsBlacklisted
        {
            get
            {
                List<string> blackList = GlobalVars.TheHost.SystemVars.GetVar("FenroBexMoviesBlackList").ToList(";");
                return new[] { Title, MovieId, Imdb_Id }.Any(blackList.Contains);
            }
        }

        /// <summary>A new database record of the movie; its CoverID is left for the caller.</summary>
        public FenroBexBasicMovie GetFenroBexMovieClass => new FenroBexBasicMovie
        {
            MovieCode = MovieId,
            MovieTitle = Title,
            MovieOriginalTitle = OriginalTitle,
            MovieYear = Year,
            MovieTagline = Tagline,
            MovieCast = Cast.ToString(";"),
            MovieDirectors = Director.ToString(";"),
            MovieGenres = Genres.ToString(";"),
            MovieWriters = Writer.ToString(";"),
            IMDBID = Imdb_Id,
        };

        public override string ToString() => $"{Title} ({Year})";
    }
}
