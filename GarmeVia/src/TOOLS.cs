using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarmeVia
{
    public static class TOOLS
    {
        public static string TMDB_APIKey => GlobalVars.TheHost.SystemVars.GetVar("TMDB_APIKey");

        /// <summary>
        /// The id of the drive that holds the path: its label and size, which stay when the drive
        /// gets another letter. The drive pool uses the same id.
        /// </summary>
        public static string GetDriveID(string FilePath)
        {
            DriveInfo d = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(FilePath)));
            return d.IsReady ? d.VolumeLabel + "_" + d.TotalSize.ToString("X") : d.Name;
        }

        /// <summary>
        /// The files under Folder, subfolders included, that match one of the ';'-separated
        /// patterns of Filter. A folder that may not be read (a drive's System Volume Information,
        /// the default folder being a drive) is passed over.
        /// </summary>
        public static List<string> GetFiles(string Folder, string Filter)
        {
            List<string> files = new List<string>();
            try
            {
                files.AddRange(Filter.ToList(";").SelectMany(f => Directory.GetFiles(Folder, f.Trim())));
                foreach (string sub in Directory.GetDirectories(Folder)) files.AddRange(GetFiles(sub, Filter));
            }
            catch (UnauthorizedAccessException) { }
            return files.Distinct().ToList();
        }

        /// <summary>An open-file dialog filter from the video, subtitle and image types.</summary>
        public static string GetFilesFilter()
        {
            FenrobexSystem sys = GlobalVars.TheHost.SystemVars;
            return string.Join("|", new[] { "VideoType", "SubtitleType", "ImageType" }
                .Select(t => t.Replace("Type", "").Localize() + "|" + sys.GetVar(t)));
        }

        /// <summary>
        /// Edits (insert, delete, substitute, swap of two neighbours) that turn one text into the
        /// other.
        /// </summary>
        public static int DamerauLevenshteinDistance(string a, string b)
        {
            int[,] d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++)
                for (int j = 1; j <= b.Length; j++)
                {
                    int cost = a[i - 1] == b[j - 1] ? 0 : 1;
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                    if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
                        d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + cost);
                }
            return d[a.Length, b.Length];
        }
    }
}
