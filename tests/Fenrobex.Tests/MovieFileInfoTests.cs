/*
 * Reads a small sample video from the data folder beside the tests and checks its codec name,
 * frame size and length.
 */
using System;
using System.IO;
using GarmeVia;
using Xunit;

public class MovieFileInfoTests
{
    [Fact]
    public void Reads_codec_resolution_and_duration_of_a_video()
    {
        MovieFileInfo info = new MovieFileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "tiny.mp4"));
        Assert.Equal("AVC(Advanced Video Codec)", info.VideoCodec);
        Assert.Equal("64x48", info.Resolution);
        Assert.Equal(TimeSpan.FromSeconds(1), info.Duration);
    }
}
