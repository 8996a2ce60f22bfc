/*
 * Wraps a BrowseMoviesControl so it can be handed to the host as an IPanel. Apart from Control,
 * PanelIdentifier, PanelType and Equals, every member is inert: the selection, loading, filter and
 * ordering methods do nothing, CollectionSize is zero and the selected values are fixed
 * placeholders. Nothing in this class raises its three events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using GarmeVia;

namespace FenroBexMoviePanels
{
    public class BrowseMoviesPanel : IPanel
    {
        BrowseMoviesControl _ctrl;

        public BrowseMoviesPanel()
        {
            // The control is created once per panel instance, and Control returns that same
            // instance on every read, so each new BrowseMoviesPanel brings its own view.
            _ctrl = new BrowseMoviesControl();
        }

        public UserControl Control
        {
            get { return _ctrl; }
        }

        public string PanelIdentifier
        {
            get 
            {
                return UserVars.BrowseMoviesPanel;
            }
        }

        public string PanelType
        {
            get 
            {
                return FenrobexIPanelStandardTypes.BrowseMovies;
            }
        }

        public void LoadMovies()
        {
            //nothing happens
        }

        public void Focus()
        {
            //nothing happens
        }


        public void SelectNext()
        {
            //nothing happens
        }

        public void SelectPrev()
        {
            //nothing happens
        }

        public void SelectIndex(int Index)
        {
            //nothing happens
        }

        public void SelectMovie(string MovieCode)
        {
            //nothing happens
        }

        public void SelectMovies(List<string> MovieCodes)
        {
            //nothing happens
        }

        public void SelectFile(int FileId)
        {
            //nothing happens
        }

        public void SelectFiles(List<int> FileIds)
        {
            //nothing happens
        }

        public int CollectionSize
        {
            get { return 0; }
        }

        public bool IsMultiSelect
        {
            get { return false; }
        }

        public string SelectedMovie
        {
            // Returns the literal string "NULL", not a null reference, so a caller testing for
            // null will not see this as "no selection".
            get { return "NULL"; }
        }

        public int SelectedFile
        {
            get { return -1; }
        }

        public List<string> SelectedMovies
        {
            // Each read builds a new empty list, so anything a caller adds to it is not kept.
            get { return new List<string>(); }
        }

        public List<int> SelectedFiles
        {
            get { return new List<int>(); }
        }


        public void ApplyMovieFilter()
        {
            //nothing happens
        }

        public void ApplyMovieOrder()
        {
            //nothing happens
        }

        public void ApplyFileFilter()
        {
            //nothing happens
        }

        public void ApplyFileOrder()
        {
            //nothing happens
        }


        /// <summary>
        /// No member of this class raises these events, so subscribers are stored but never called
        /// from here.
        /// </summary>
        public event SelectedMovieChangedHandler OnSelectedMovieChanged;

        public event SelectedFileChangedHandler OnSelectedFileChanged;

        public event CallEventHandler OnLoadComplete;


        public bool Equals(IPanel Panel)
        {
            // Panels are equal by PanelIdentifier alone, so any two BrowseMoviesPanel instances
            // count as the same; a null Panel argument throws NullReferenceException.
            return this.PanelIdentifier == Panel.PanelIdentifier;
        }

    }
}
