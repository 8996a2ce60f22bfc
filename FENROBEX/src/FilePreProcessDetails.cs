#region
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GarmeVia;

#endregion

namespace FENROBEX
{
    public class FilePreProcessDetails
    {
        private List<String> _blacklist;
        private String _filePath;
        private string _fileProcessedName;
        private string _fileYear;
        private string _directoryProcessedName;
        private string _directoryYear;
        private string _report;

        /// <summary>
        ///     New instance with specified path
        /// </summary>
        /// <param name="path">Full filesystem path for the file targeted</param>
        public FilePreProcessDetails(String path)
        {
            // For a missing file every property stays null.
            if (!File.Exists(path))
                return;
            FilePath = path; // Full Path
            // Must be loaded before GetName runs, since GetName iterates it.
            _blacklist =
                new List<string>(GlobalVars.TheHost.SystemVars.GetVar("FenroBexFileIgnore").ToList(";"));
            FileProcessedName = GetName(FileName);
            FileYear = GetYear(FileName);
            DirectoryProcessedName = GetName(DirectoryName);
            DirectoryYear = GetYear(DirectoryName);
        }
        /// <summary>
        ///     Trim garbage from specified target
        /// </summary>
        /// <param name="target">Source to process</param>
        /// <returns>Strips unnecesary tokens </returns>
        private String GetName(String target)
        {
            // Punctuation is stripped before the ignore words, so those words are matched against
            // the space-separated form.
            target = target.Replace(".", " ");
            target = target.Replace("(", "");
            target = target.Replace(")", "");
            target = target.Replace("[", "");
            target = target.Replace("]", "");
            target = target.Replace("-", "");
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (String ignore in _blacklist)
                target = target.ToLower().Replace(ignore.ToLower(), "");

            if (target.Length < 5)
                return target;
            // Skips the first four characters so a title that begins with a year, such as "2001 a
            // space odyssey 1968", keeps its leading number; only a later four-digit run ends the
            // title.
            var sample = target.Substring(4);
            Match match = Regex.Match(sample, @"\d{4}");
            if (match.Success)
                target = target.Substring(0, match.Index + 4);
            return target;
        }
        /// <summary>
        ///     Strip all but year information
        /// </summary>
        /// <param name="target">Source to parse</param>
        /// <returns>Possible YEAR</returns>
        private String GetYear(String target)
        {
            if (target.Length < 5)
                return null;
            // Works on the raw name, and any four digits count: "Heat.1080p" yields "1080".
            var sample = target.Substring(4);
            Match match = Regex.Match(sample, @"\d{4}");
            target = match.Success ? match.Value : null;
            return target;
        }

        #region File Path

        /// <summary>
        ///     Return Fully Qualified Path
        /// </summary>
        public String FilePath { get { return _filePath; } set { _filePath = value; } }
        /// <summary>
        ///     Return Name without Path and Extension
        /// </summary>
        public String FileName
        {
            get { return Path.GetFileNameWithoutExtension(FilePath); }
        }
        /// <summary>
        ///     Return Processed Name
        /// </summary>
        public String FileProcessedName { 
            get
            {
                return _fileProcessedName;
            }
            set
            {
                _fileProcessedName = value;
            }
        }
        /// <summary>
        ///     Return File Year
        /// </summary>
        public String FileYear { 
            get
            {
                return _fileYear;
            }
            set
            {
                _fileYear = value;
            }
        }
        #endregion
        #region Directory Path
        /// <summary>
        ///     Return the name of the file's directory.
        /// </summary>
        public String DirectoryName
        {
            get
            {
                var directory = Path.GetDirectoryName(FilePath);
                // Only a backslash separates folders here; a file in a drive root gives an empty
                // name.
                int start = directory.LastIndexOf("\\") + 1;
                return directory.Substring(start);
            }
        }
        /// <summary>
        ///     Return Directory Processed Name
        /// </summary>
        public String DirectoryProcessedName { 
            get
            {
                return _directoryProcessedName;
            }
            set
            {
                _directoryProcessedName = value;
            }
        }
        /// <summary>
        ///     Return Directory Year
        /// </summary>
        public string DirectoryYear
        {
            get { return _directoryYear; }
            set { _directoryYear = value; }
        }
        #endregion

        /// <summary>
        ///     Report
        /// </summary>
        public string Report { get { return _report; } set { _report = value; } }


        /// <summary>
        ///     Is File Blacklisted?
        /// </summary>
        public bool IsBlackListed
        {
            get
            {
                foreach (var item in GlobalVars.TheHost.SystemVars.GetVar("FenroBexFileBlackList").ToList(";"))
                {
                    // Case-insensitive substring match against the cleaned file name, re-reading
                    // the list on every access.
                    if (FileProcessedName.ToLower().IndexOf(item.ToLower()) != -1)
                        return true;
                }
                return false;
            }
        }
    }
}
