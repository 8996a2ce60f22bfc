// Stands in for the TMDb v3 client library (TheMovieDBV3): a movie's details, credits and posters,
// and the movie search, read from The Movie Database's v3 web API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace TheMovieDBV3
{
    public class TmdbMovie
    {
        /// <summary>The API's base address; TMDB_API_URL points it elsewhere (e.g. the stand-in server).</summary>
        public static string ApiUrl { get; set; } = Environment.GetEnvironmentVariable("TMDB_API_URL") ?? "https://api.themoviedb.org/3/";

        /// <summary>The images' base address (a size, then the file path follows); TMDB_IMAGE_URL overrides it.</summary>
        public static string ImageUrl { get; set; } = Environment.GetEnvironmentVariable("TMDB_IMAGE_URL") ?? "https://image.tmdb.org/t/p/";

        public static string ApiKey { get; set; } = Environment.GetEnvironmentVariable("TMDB_API_KEY") ?? "";

        /// <summary>Loads the movie's details with its credits and posters.</summary>
        public TmdbMovie(string movieId)
        {
            JObject movie = Call($"movie/{Uri.EscapeDataString(movieId)}?append_to_response=credits,images");
            Id = (string)movie["id"];
            Title = (string)movie["title"];
            OriginalTitle = (string)movie["original_title"];
            ReleaseDate = (string)movie["release_date"] ?? "";
            ImdbId = (string)movie["imdb_id"];
            Tagline = (string)movie["tagline"];
            PosterPath = (string)movie["poster_path"];
            Genres = movie["genres"].Select(g => (string)g["name"]).ToList();
            Cast = movie["credits"]["cast"].OrderBy(c => (int)c["order"]).Select(c => (string)c["name"]).ToList();
            Directors = Crew(movie, c => (string)c["job"] == "Director");
            Writers = Crew(movie, c => (string)c["department"] == "Writing");
            Posters = movie["images"]["posters"].Select(p => (string)p["file_path"]).ToList();
        }

        public string Id { get; }
        public string Title { get; }
        public string OriginalTitle { get; }
        /// <summary>yyyy-MM-dd, empty when unknown.</summary>
        public string ReleaseDate { get; }
        public string ImdbId { get; }
        public string Tagline { get; }
        /// <summary>The main poster's file path, as in ImageUrl + size + PosterPath.</summary>
        public string PosterPath { get; }
        public List<string> Genres { get; }
        public List<string> Cast { get; }
        public List<string> Directors { get; }
        public List<string> Writers { get; }
        /// <summary>The file paths of all the movie's posters.</summary>
        public List<string> Posters { get; }

        /// <summary>The movies the service finds for the query (its first page), each loaded in full.</summary>
        public static List<TmdbMovie> Search(string query)
        {
            return Call("search/movie?query=" + Uri.EscapeDataString(query))["results"]
                .Select(r => new TmdbMovie((string)r["id"])).ToList();
        }

        private static List<string> Crew(JObject movie, Func<JToken, bool> which) =>
            movie["credits"]["crew"].Where(which).Select(c => (string)c["name"]).Distinct().ToList();

        private static JObject Call(string route)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                return JObject.Parse(client.DownloadString(ApiUrl + route + "&api_key=" + Uri.EscapeDataString(ApiKey)));
        }
    }
}
