using DetectLanguage02;
using Xunit;

public class DetectLanguageTests
{
    public DetectLanguageTests() => StandIn.Ensure();

    [Fact]
    public void SmartDetect_tells_english_from_french()
    {
        DetectLanguage api = new DetectLanguage("smart");
        Assert.Equal("en", api.SmartDetect("The cat is on the table, and it is not happy.").GetBestResult().Lang);
        Assert.Equal("fr", api.SmartDetect("Le chat est sur la table, et il n'est pas content.").GetBestResult().Lang);
    }

    [Fact]
    public void Detect_stops_when_the_daily_requests_are_used_up()
    {
        // Its own key keeps this test's request count apart from the "smart" key used by the other
        // test.
        DetectLanguage api = new DetectLanguage("quota");
        for (int i = 0; i < StandIn.DailyRequestLimit; i++)
            Assert.NotNull(api.Detect("the end"));
        Assert.True(api.IsLimitReach);
        Assert.Null(api.Detect("the end"));
        Assert.True(new DetectLanguage("quota").IsLimitReach);
    }
}
