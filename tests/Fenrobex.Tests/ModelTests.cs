using System;
using System.IO;
using System.Linq;
using GarmeVia;
using SQLite;
using Xunit;

// MovieDataBaseInterop and FileDataBaseInterop open their files in the folder that the host's
// settings name (FenrobexFoldersEnum.DatabaseFolder.Value() through FenrobexHost.GetHost, an IHost),
// which cannot load under Mono; so PathIndex and AddNewFile are not tested here. These tests use the
// same tables on a plain connection.
public class ModelTests
{
    [Fact]
    public void ISO639_1_turns_an_index_into_a_code_and_back()
    {
        Assert.Equal(0, ISO639_1.GetLanguageIndex(""));
        Assert.Equal(1, ISO639_1.GetLanguageIndex("xx"));
        Assert.Equal("Other", ISO639_1.LoadLanguage(1).Country);

        int french = ISO639_1.GetLanguageIndex("fr");
        Assert.Equal("fr", ISO639_1.LoadLanguage(french).Code);
        Assert.Equal("French", ISO639_1.LoadLanguage(french).Country);
        // A code not in the list is Other.
        Assert.Equal(1, ISO639_1.GetLanguageIndex("zz"));
    }

    [Fact]
    public void Stored_movie_and_file_are_found_by_their_keys_as_MovieExist_and_FileExist_do()
    {
        string db = Path.Combine(Path.GetTempPath(), "fenrobex-" + Guid.NewGuid().ToString("N"));
        using (var cnn = new SQLiteConnection(db))
        {
            cnn.CreateTable<FenroBexBasicMovie>();
            cnn.CreateTable<FenroBexBasicFile>();
            cnn.Insert(new FenroBexBasicMovie { MovieCode = "603", MovieTitle = "The Matrix", MovieYear = "1999" });
            var file = new FenroBexBasicFile { FilePath = "/movies/matrix.srt", MovieCode = "603", ISO639_Code = ISO639_1.GetLanguageIndex("en") };
            cnn.Insert(file);

            Assert.True(cnn.Table<FenroBexBasicMovie>().Contains((FenroBexBasicMovie)"603"));
            Assert.False(cnn.Table<FenroBexBasicMovie>().Contains((FenroBexBasicMovie)"604"));
            Assert.True(cnn.Table<FenroBexBasicFile>().Contains((FenroBexBasicFile)file.FileID));
            Assert.False(cnn.Table<FenroBexBasicFile>().Contains((FenroBexBasicFile)(file.FileID + 1)));

            FenroBexBasicFile read = cnn.Get<FenroBexBasicFile>(file.FileID);
            Assert.Equal("en", read.Language);
            Assert.Equal("The Matrix", cnn.Get<FenroBexBasicMovie>("603").MovieTitle);
        }
    }
}
