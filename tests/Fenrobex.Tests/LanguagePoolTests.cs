/*
 * Checks how LanguagePool picks a best result from detection results.
 */
using DetectLanguage02;
using Newtonsoft.Json.Linq;
using Xunit;

public class LanguagePoolTests
{
    /// <summary>
    /// bool.ToString gives "True", so it is lowered to make valid JSON.
    /// </summary>
    static DetectLanguageResult Result(string lang, bool reliable, double confidence) =>
        new DetectLanguageResult(JToken.Parse($"{{\"language\":\"{lang}\",\"isReliable\":{reliable.ToString().ToLower()},\"confidence\":{confidence}}}"));

    [Fact]
    public void GetBestResult_prefers_reliable_then_honours_MinScore()
    {
        LanguagePool pool = new LanguagePool();
        pool.Add(Result("fr", false, 0.9));
        pool.Add(Result("en", true, 0.1));
        // en wins with confidence 0.1 over fr at 0.9 because only en is reliable.
        Assert.Equal("en", pool.GetBestResult().Lang);

        LanguagePool unreliable = new LanguagePool();
        unreliable.Add(Result("de", false, 0.2));
        // With no reliable result, the lone de at 0.2 is expected to fail a minimum of 30 and to
        // pass 10.
        Assert.Null(unreliable.GetBestResult(30));
        Assert.Equal("de", unreliable.GetBestResult(10).Lang);
    }
}
