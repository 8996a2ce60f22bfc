using GarmeVia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Controls;

namespace FENROBEX
{
    /// <summary>
    /// Report auto-sort, list how many files were added, not and identified movies 
    /// </summary>
    public class ProcessReport
    {
        /// <summary>
        /// new movies added by file
        /// </summary>
        private List<string> _newMovies;

        /// <summary>
        /// list of added files
        /// </summary>
        private List<FilePreProcessDetails> _filesAdded;

        /// <summary>
        /// list of not added files
        /// </summary>
        private List<FilePreProcessDetails> _filesNotAdded;
        /// <summary>
        /// All three lists start empty, so WriteReport prints zero counts rather than failing when
        /// nothing was processed.
        /// </summary>
        public ProcessReport()
        {
            NewMovies = new List<string>();
            FilesAdded = new List<FilePreProcessDetails>();
            FilesNotAdded = new List<FilePreProcessDetails>();
        }

        /// <summary>
        /// new movies added by file
        /// </summary>
        public List<string> NewMovies
        {
            get { return _newMovies; }
            set { _newMovies = value; }
        }

        /// <summary>
        /// list of added files
        /// </summary>
        public List<FilePreProcessDetails> FilesAdded
        {
            get { return _filesAdded; }
            set { _filesAdded = value; }
        }

        /// <summary>
        /// list of not added files
        /// </summary>
        public List<FilePreProcessDetails> FilesNotAdded
        {
            get { return _filesNotAdded; }
            set { _filesNotAdded = value; }
        }

        /// <summary>
        /// add file to added list
        /// </summary>
        /// <param name="file">file details</param>
        /// <param name="MovieID">id of movie identified</param>
        public void AddSucess(FilePreProcessDetails file, string MovieID)
        {
            // Report stores the movie ID here, so WriteReport can turn it back into a title and
            // year.
            file.Report = MovieID;
            FilesAdded.Add(file);
        }

        /// <summary>
        /// add file to not added list
        /// </summary>
        /// <param name="file">file details</param>
        /// <param name="Report">report string</param>
        public void AddInsucess(FilePreProcessDetails file, string Report)
        {
            // Report stores the reason text here, so the same field means a movie ID in FilesAdded
            // and a reason in FilesNotAdded.
            file.Report = Report;
            FilesNotAdded.Add(file);
        }

        /// <summary>
        /// fill the list with the report
        /// </summary>
        /// <param name="_list">list that shows report</param>
        public void WriteReport(ListBox _list)
        {
            // Clears the list box first, so calling this again replaces the previous report
            // instead of appending to it.
            _list.Items.Clear();
            _list.Items.Add("**********************");
            _list.Items.Add("******* Report *******");
            _list.Items.Add("**********************");
            _list.Items.Add(string.Format("New Movies Added {0}: ", NewMovies.Count));
            int cont =0;
            FenrobexMovie mov;
            foreach(string s in NewMovies)
            {
                cont++;
                // Each entry is a movie ID passed to FenrobexMovie to read its title and year; the list
                // is printed in insertion order, numbered from 1.
                mov = new FenrobexMovie(s);
                _list.Items.Add(string.Format("{0}- {1} ({2})", cont, mov.MovieTitle, mov.MovieYear));
            }
            _list.Items.Add("**********************");
            _list.Items.Add(string.Format("New Files Added {0}: ", FilesAdded.Count));
            cont = 0;
            foreach (FilePreProcessDetails f in FilesAdded)
            {
                cont++;
                _list.Items.Add(string.Format("** File {0} **", cont));
                _list.Items.Add(f.FilePath);
                // For added files Report holds the movie ID set by AddSucess, so it is read back
                // here as a movie rather than printed as text.
                mov = new FenrobexMovie(f.Report);
                _list.Items.Add(string.Format("Identified as {0} ({1})", mov.MovieTitle, mov.MovieYear));
                _list.Items.Add("*************");
            }
            _list.Items.Add("**********************");
            _list.Items.Add(string.Format("Files not Added {0}: ", FilesNotAdded.Count));
            cont = 0;
            foreach (FilePreProcessDetails f in FilesNotAdded)
            {
                cont++;
                _list.Items.Add(string.Format("** File {0} **", cont));
                _list.Items.Add(f.FilePath);
                // For rejected files Report holds the reason text set by AddInsucess and is shown
                // as is.
                _list.Items.Add(string.Format("Reason: {0}", f.Report));
                _list.Items.Add("*************");
            }
        }
    }
}
