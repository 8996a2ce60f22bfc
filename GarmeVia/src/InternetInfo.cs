using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TheMovieDBV3;

namespace GarmeVia
{
    /// <summary>
    /// Searches TMDb for movies, at once or in the background with the result raised as an event.
    /// </summary>
    public class InternetInfo
    {
        public delegate void SearchMovieHandler(List<FenrobexWebMovie> Movies);
        public delegate void ErrorReporterHandler(ErrorReporter Error);

        public event SearchMovieHandler onSearchMovieCompleted;
        public event ErrorReporterHandler onError;

        /// <summary>The key is used for every TMDb call from now on, TmdbMovie's own included.</summary>
        public InternetInfo(string apiKey)
        {
            TmdbMovie.ApiKey = apiKey;
        }

        public List<FenrobexWebMovie> SearchMovie(string Query)
        {
            return TmdbMovie.Search(Query).Select(m => new FenrobexWebMovie(m)).ToList();
        }

        /// <summary>
        /// Searches on a worker thread; raises onSearchMovieCompleted there, or onError when the
        /// search fails.
        /// </summary>
        public void SearchMovieAsync(string Query)
        {
            Task.Run(() =>
            {
                try
                {
                    onSearchMovieCompleted?.Invoke(SearchMovie(Query));
                }
                catch (Exception ex)
                {
                    onError?.Invoke(new ErrorReporter { ErrorCode = "InternetInfo.SearchMovie", ErrorMessage = "Error searching movie", ErrorDetails = ex.ToString() });
                }
            });
        }
    }
}
