using System.Linq;
using GarmeVia;
using Xunit;

public class InternetInfoTests
{
    public InternetInfoTests() => StandIn.Ensure();

    [Fact]
    public void SearchMovie_finds_the_catalog_movies_with_their_years()
    {
        var movies = new InternetInfo("key").SearchMovie("silent harbor");
        // Both catalog titles holding "silent" and "harbor" are expected, with 1998 before 2016.
        Assert.Equal(new[] { "1998", "2016" }, movies.Select(m => m.Year));
        FenrobexWebMovie first = movies[0];
        Assert.Equal(("The Silent Harbor", "1001", "tt9000101"), (first.Title, first.MovieId, first.Imdb_Id));
        Assert.Equal("Marta Quill;Owen Pike", first.Writer.ToString(";"));
        Assert.Equal(2, first.Posters.Count);
    }
}
