/*
 * Keeps a persistent queue of file paths to delete in a SQLite database, delete.db, in the
 * application folder. AddToDelete queues a path only if the file currently exists and the path is
 * not already queued, ignoring case. FlushFiles later tries to delete each queued file and removes
 * a row only once its file is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Windows;

using SQLite;

namespace GarmeVia
{
    public class FileManageTools
    {
        public static void AddToDelete(string FilePath)
        {
            if (!File.Exists(FilePath))
                return;
            using (var db = new SQLiteConnection(System.IO.Path.Combine(FenrobexHost.GetHost.FenroBexSystem.ApplicationFolder, "delete.db")))
            {
                db.CreateTable<FileToDelete>();
                // The comparison lowercases both sides, so "C:\A.txt" is not queued again after
                // "c:\a.txt".
                if (db.Table<FileToDelete>().Count(z => z.FilePath.ToLower() == FilePath.ToLower()) == 0)
                    db.Insert(new FileToDelete() { FilePath = FilePath });
            }
        }

        public static void FlushFiles()
        {
            using (var db = new SQLiteConnection(Path.Combine(FenrobexHost.GetHost.FenroBexSystem.ApplicationFolder, "delete.db")))
            {
                db.CreateTable<FileToDelete>();
                // All rows are read into a list first, so rows are deleted only after the query
                // has been fully read.
                List<FileToDelete> _files = new List<FileToDelete>(db.Table<FileToDelete>());
                foreach (var sf in _files)
                {
                    try
                    {
                        File.Delete(sf.FilePath);
                    }
                    catch { }
                        
                    // Delete errors are swallowed above, so a file that still exists keeps its row
                    // and is retried on the next flush.
                    if(!File.Exists(sf.FilePath))
                        db.Delete(sf);
                }
            }
         
        }

        class FileToDelete
        { 
            /// <summary>
            /// sqlite-net's Delete(sf) locates the row through this primary key.
            /// </summary>
            [PrimaryKey]
            public string FilePath { get; set; }
        }
    }
}
