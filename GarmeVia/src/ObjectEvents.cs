/*
 * Plain data holders for change notifications. Four classes record a before and after value for a
 * change to a status, the selected movie, the selected file or the display panel, and ElementInfo
 * pairs an object with an ID and a Type. Every property just reads and writes a private field,
 * with no validation.
 */
using System;

namespace GarmeVia
{
    /// <summary>
    /// Carries a status variable's name with its old and new values, all kept as strings.
    /// </summary>
    public class StatusVarChangedArgs
    {
        private string _statusName, _statusChangedFrom, _statusChangedTo;
        public string StatusName
        {
            get { return _statusName; }
            set { _statusName = value; }
        }
        public string StatusChangedFrom
        {
            get { return _statusChangedFrom; }
            set { _statusChangedFrom = value; }
        }
        public string StatusChangedTo
        {
            get { return _statusChangedTo; }
            set { _statusChangedTo = value; }
        }
    }
    /// <summary>
    /// Identifies the previous and the newly selected movie by their code strings.
    /// </summary>
    public class SelectedMovieChangedArgs
    {
        private string _originalMovieCode, _newMovieCode;

        public string OriginalMovieCode
        {
            get { return _originalMovieCode; }
            set { _originalMovieCode = value; }
        }
        public string NewMovieCode
        {
            get { return _newMovieCode; }
            set { _newMovieCode = value; }
        }
    }
    public class SelectedFileChangedArgs
    {
        /// <summary>
        /// Tracks file selections by string IDs, not by file objects.
        /// </summary>
        private string _originalFileID, _newFileID;

        public string OriginalFileID
        {
            get { return _originalFileID; }
            set { _originalFileID = value; }
        }
        public string NewFileID
        {
            get { return _newFileID; }
            set { _newFileID = value; }
        }
    }
    public class DisplayPanelChangedArgs
    {
        private IPanel _originalPanel, _newPanel;

        public IPanel OriginalPanel
        {
            get { return _originalPanel; }
            set { _originalPanel = value; }
        }
        public IPanel NewPanel
        {
            get { return _newPanel; }
            set { _newPanel = value; }
        }
    }
    /// <summary>
    /// Element is typed as object, so ElementType tells a consumer what to cast it to. Nothing
    /// checks that the two agree.
    /// </summary>
    public class ElementInfo
    {
        private object _element;
        private string _elementID;
        private Type _elementType;

        public string ElementID
        {
            get { return _elementID; }
            set { _elementID = value; }
        }
        public Type ElementType
        {
            get { return _elementType; }
            set { _elementType = value; }
        }

        public object Element
        {
            get { return _element; }
            set { _element = value; }
        }
    }
}
