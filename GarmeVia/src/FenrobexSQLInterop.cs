/*
 * Keeps movie and file records in two SQLite databases inside the application's database folder,
 * with one connection class per table, and gathers a movie's video files into a bindable
 * collection. Each connection creates its table when it is built, so a new instance can be queried
 * at once. Lookups test for the row first and then call the sqlite-net primary-key methods, so a
 * missing row gives null, false or -1 instead of an exception. The collection reads the file table
 * through the host's shared FilesInterop and sums size and duration over its items.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections.ObjectModel;
using SQLite;
using System.Collections;
using System.Windows;

namespace GarmeVia
{
    public class MovieDataBaseInterop : SQLiteConnection
    {
        public static String DataBaseLocal
        {
            get
            {
                // The database file is named "Movies" with no extension; the file records sit
                // beside it as "Files".
                return Path.Combine(FenrobexFoldersEnum.DatabaseFolder.Value(), "Movies");
            }
        }

        public MovieDataBaseInterop()
            : base(DataBaseLocal, false)
        {
            // CreateTable creates the table when it is absent and adds any new columns of the
            // mapped type, keeping existing rows.
            CreateTable<FenroBexBasicMovie>();
        }

        #region CRUD
        public Boolean MovieExist(FenroBexBasicMovie Movie)
        {
            // Contains is not turned into SQL: it reads the table and compares each row with Equals,
            // which matches on MovieCode.
            return Table<FenroBexBasicMovie>().Contains(Movie);
        }

        public Boolean MovieExist(String MovieCode)
        {
            // The string becomes a movie through the type's conversion operator, so the same
            // Contains check applies.
            return MovieExist((FenroBexBasicMovie)MovieCode);
        }

        public void UpdateMovie(FenroBexBasicMovie Movie)
        {
            // Insert or update: a movie already in the table is updated and any other is inserted,
            // and each call scans the table first.
            if (MovieExist(Movie))
                base.Update(Movie, typeof(FenroBexBasicMovie));

            else
                base.Insert(Movie, typeof(FenroBexBasicMovie));
        }

        public FenroBexBasicMovie GetMovie(String MovieCode)
        {
            if (!MovieExist(MovieCode)) return null;

            // Get looks the row up by primary key and throws when none matches, which the check
            // above prevents.
            return base.Get<FenroBexBasicMovie>(MovieCode);
        }

        public bool RemoveMovie(String MovieCode)
        {
            if (!MovieExist(MovieCode)) return false;

            base.Delete<FenroBexBasicMovie>(MovieCode);
            return true;
        }

        public List<FenroBexBasicMovie> Movies
        {
            get
            {
                // Copies every row into a new list, so edits to the list are not written back.
                return new List<FenroBexBasicMovie>(base.Table<FenroBexBasicMovie>());
            }
        }
        #endregion
    }

    public class FileDataBaseInterop : SQLiteConnection
    {
        public static String DataBaseLocal
        {
            get
            {
                return Path.Combine(FenrobexFoldersEnum.DatabaseFolder.Value(), "Files");
            }
        }

        public FileDataBaseInterop()
            : base(DataBaseLocal, false)
        {
            CreateTable<FenroBexBasicFile>();
        }

        #region CRUD
        public Boolean FileExist(FenroBexBasicFile File)
        {
            // Reads the table and compares each row with Equals, which matches on FileID.
            return Table<FenroBexBasicFile>().Contains(File);
        }

        public Boolean FileExist(Int32 FileID)
        {
            return FileExist((FenroBexBasicFile)FileID);
        }

        public int PathIndex(string FilePath)
        {
            // Compares lower-cased paths, so "D:\Films\A.mkv" matches "d:\films\a.MKV"; the first
            // match's FileID is returned, and -1 means no row has that path.
            if (Table<FenroBexBasicFile>().Count(z => z.FilePath.ToLower() == FilePath.ToLower()) > 0)
                return Table<FenroBexBasicFile>().First(z => z.FilePath.ToLower() == FilePath.ToLower()).FileID;
            else 
                return -1;
        }

        public FenroBexBasicFile GetFile(Int32 FileId)
        {
            if (!FileExist(FileId)) return null;

            return base.Get<FenroBexBasicFile>(FileId);
        }

        public void UpdateFile(FenroBexBasicFile File)
        {
            // Unlike UpdateMovie, a file that is not yet stored is ignored here; new files go
            // through AddNewFile.
            if (FileExist(File))
                base.Update(File, typeof(FenroBexBasicFile));
        }

        public int AddNewFile(FenroBexBasicFile File)
        {
            // Paths are unique regardless of case, so a path already stored returns -1 and nothing
            // is inserted.
            if (PathIndex(File.FilePath) != -1) return -1;

            // sqlite-net's Insert returns the number of rows added, so success gives 1 rather than
            // the new FileID; PathIndex can fetch the ID afterwards.
            return base.Insert(File, typeof(FenroBexBasicFile));
        }

        public int AddNewFile(String FilePath, Int32 FileIndex, FENROBEXFileTypes FileType, String MovieCode, String LanguageCode = "")
        {
            // The duplicate check runs here before the record is built, and again inside
            // AddNewFile.
            if (PathIndex(FilePath) != -1) return -1;

            // OriginalName keeps the name without folder or extension, so "D:\Films\A.mkv" gives
            // "A"; Language stays empty unless a code is passed.
            FenroBexBasicFile x = new FenroBexBasicFile()
            {
                FilePath = FilePath,
                FileIndex = FileIndex,
                FileType = (int)FileType,
                MovieCode = MovieCode,
                OriginalName = Path.GetFileNameWithoutExtension(FilePath),
                DiskID = TOOLS.GetDriveID(FilePath),
                Language = LanguageCode

            };
            return AddNewFile(x);
        }

        public bool RemoveFile(Int32 FileId)
        {
            if (!FileExist(FileId)) return false;

            base.Delete<FenroBexBasicFile>(FileId);
            return true;
        }

        public List<FenroBexBasicFile> Files
        {
            get
            {
                return new List<FenroBexBasicFile>(base.Table<FenroBexBasicFile>());
            }
        }
        #endregion
    }

    public class FenrobexMovieFileCollection : ObservableCollection<FenrobexMovieFile>
    {
        public FenrobexMovieFileCollection(IEnumerable<FenrobexMovieFile> EnumerableCollection) : base(EnumerableCollection) { }

        public FenrobexMovieFileCollection(String MovieCode)
        {
            var FileInterop = FenrobexHost.GetHost.FenroBexSystem.FilesInterop;
            // Keeps only this movie's rows whose FileType is Video; other file types stored under
            // the same code are left out.
            foreach (FenroBexBasicFile x in FileInterop.Table<FenroBexBasicFile>().Where(z => z.MovieCode == MovieCode && z.FileType == (int)FENROBEXFileTypes.Video))
                this.Add(new FenrobexMovieFile(x));
        }


        public Int64 ByteSize
        {
            get
            {
                // Adds FileInfo.Length over all items, so an empty collection gives 0.
                Int64 Out = 0;

                foreach (FenrobexMovieFile x in this)
                    Out += x.FileInfo.Length;

                return Out;
            }
        }

        public TimeSpan TotalDuration
        {
            get
            {
                // Starts from zero and adds each item's duration, so two files of 1:00:00 and
                // 0:45:00 give 1:45:00.
                TimeSpan s = new TimeSpan(0, 0, 0);

                foreach (FenrobexMovieFile x in this)
                    s = s.Add(x.MovieInfo.Duration);

                return s;
            }
        }

        public Boolean IsAvaible
        {
            get
            {
                // Every item must be available, and an empty collection counts as available.
                foreach (FenrobexMovieFile x in this)
                    if (!x.IsAvaible) return false;
                return true;
            }
        }

    }




}
