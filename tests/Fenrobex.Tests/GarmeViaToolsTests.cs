/*
 * Tests the settings store, the edit distance, pattern file search, the drive pool and the log,
 * using real temporary folders.
 */
using System;
using System.IO;
using System.Linq;
using GarmeVia;
using Xunit;

public class GarmeViaToolsTests
{
    static string NewFolder()
    {
        // A fresh folder per call keeps the SQLite files and logs of one test or run from meeting
        // those of another.
        string folder = Path.Combine(Path.GetTempPath(), "fenrobex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void SystemVars_keep_a_value_across_a_restart()
    {
        string folder = NewFolder();
        new FenrobexSystemVars(folder, "SystemVars").Set("FENROBEXSkin", "FenroBexBlack");

        // A second store over the same folder and name reads the file the first one wrote, which
        // plays the part of a restart.
        FenrobexSystemVars reopened = new FenrobexSystemVars(folder, "SystemVars");
        Assert.True(reopened.Exist<string>("FENROBEXSkin"));
        Assert.Equal("FenroBexBlack", reopened.Get<string>("FENROBEXSkin"));
        Assert.False(reopened.Exist<string>("FENROBEXLanguage"));
    }

    [Fact]
    public void DamerauLevenshteinDistance_counts_a_transposition_as_one_edit()
    {
        // "alien" to "aliens" is one insertion. "matrix" to "mtarix" swaps a and t, one
        // transposition where plain Levenshtein counts two. "kitten" to "sitting" needs k to s, e
        // to i and an added g, which makes three.
        Assert.Equal(1, TOOLS.DamerauLevenshteinDistance("alien", "aliens"));
        Assert.Equal(1, TOOLS.DamerauLevenshteinDistance("matrix", "mtarix"));
        Assert.Equal(3, TOOLS.DamerauLevenshteinDistance("kitten", "sitting"));
    }

    [Fact]
    public void GetFiles_matches_each_pattern_through_subfolders()
    {
        string folder = NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "Sub"));
        File.WriteAllText(Path.Combine(folder, "a.avi"), "");
        File.WriteAllText(Path.Combine(folder, "Sub", "b.mkv"), "");
        File.WriteAllText(Path.Combine(folder, "Sub", "c.txt"), "");

        // c.txt matches neither pattern and b.mkv lies in Sub, so the expected pair checks both
        // the filter and the descent into subfolders.
        var names = TOOLS.GetFiles(folder, "*.avi;*.mkv").Select(Path.GetFileName).OrderBy(n => n);
        Assert.Equal(new[] { "a.avi", "b.mkv" }, names);
    }

    [Fact]
    public void DrivePool_knows_the_drive_of_a_file_by_its_drive_id()
    {
        string file = Path.Combine(NewFolder(), "movie.avi");
        File.WriteAllText(file, "");

        FenrobexDrivePool pool = new FenrobexDrivePool();
        // The pool's value is the drive's root folder, which must equal the root of the file's own
        // path.
        Assert.Equal(Path.GetPathRoot(file), pool[TOOLS.GetDriveID(file)]);
    }

    [Fact]
    public void Log_Flush_writes_the_entries_to_its_file()
    {
        string folder = NewFolder();
        FenrobexLog log = new FenrobexLog(folder);
        log.AddLogEntry("Load Movie Completed");
        log.Flush();

        // Single expects exactly one .mojlog file, which the fresh folder makes possible.
        string file = Directory.GetFiles(folder, "*.mojlog").Single();
        Assert.Contains("Load Movie Completed", File.ReadAllText(file));
    }
}
