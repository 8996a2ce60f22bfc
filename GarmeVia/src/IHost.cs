/*
 * Declares the contract between the program and its screens, plug-ins and skins. A single IHost is
 * published through the static FenrobexHost.GetHost, and FenrobexVar reaches the settings and
 * status stores only through it, so it has to be assigned before those are used. IPanel and
 * IMetaData are swappable views that report changes through the delegates declared first. IPlugIn
 * and IStyle are what extensions implement, and ErrorReporter carries an error into ReportError.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace GarmeVia
{
    /// <summary>
    /// This is the type of the data-less signals OnLoadComplete and OnMovieInfoUpdated.
    /// </summary>
    public delegate void CallEventHandler(object sender);
    public delegate void SelectedMovieChangedHandler(object sender, SelectedMovieChangedArgs e);
    public delegate void SelectedFileChangedHandler(object sender, SelectedFileChangedArgs e);

    /// <summary>
    /// What the program offers its screens, plug-ins and skins. Both names lead to the one host
    /// that the FenrobexSystem constructor was given.
    /// </summary>
    public interface IHost
    {
        FenrobexSystem FenroBexSystem { get; }
        FenrobexSystem SystemVars { get; }
        MenuControl MainMenu { get; }
        ObservableCollection<FenrobexToolButton> ToolButtonCollection { get; }
        FenrobexDrivePool DrivePool { get; }
        IStyle HostStyle { get; }
        string sv_SelectedMovie { get; set; }
        string sv_SelectedFile { get; set; }
        string sv_DisplayPanel { get; }

        event StyleCalledHandlrer OnStyleCalled;
        void RaiseStyleCalled(object sender, ElementInfo info);

        WindowControl AddNewUserControl(UserControl control, WindowControlInfo info);
        int SelectOptions(string title, string[] options);
        void ShowMessage(string message, string title);
        void AddToasts(string text);
        void ReportError(ErrorReporter error);
        void AddLogEntry(string entry);
        void SetForegroundGrid(Visibility visibility);
        void SetMoviePanel(IPanel panel);
        object GetElement(string elementID);
        void ReloadElementsInfo();
        void ReloadDrivePool();
        void PlayFile(string path);
        void OpenFolder(string path);

        List<IStyle> GetStyles();
        void InstallStyle();
        Style LoadStyle(string key);

        FenrobexMovie LoadMovie(string movieCode);
        List<FenrobexMovie> LoadMovies();
        List<string> LoadMoviesCodes();
        bool MovieExistInDataBase(string movieCode);
        bool AddNewMovieToDataBase(FenroBexBasicMovie movie);
        FenroBexBasicFile GetFile(int fileID);
        List<FenroBexBasicFile> GetFiles();
        int AddNewFileToDataBase(FenroBexBasicFile file);
        bool RemoveFileFromDataBase(int fileID);
        void AddFileToFilePool(string path);
    }

    public static class FenrobexHost
    {
        /// <summary>
        /// It is settable from anywhere and null until the program assigns it. FenrobexVar
        /// dereferences it without a null check, so it must be set first.
        /// </summary>
        public static IHost GetHost { get; set; }
    }

    /// <summary>Another name for the same host.</summary>
    public static class GlobalVars
    {
        /// <summary>
        /// Read on each access, so it follows any later reassignment of GetHost.
        /// </summary>
        public static IHost TheHost => FenrobexHost.GetHost;
    }

    /// <summary>
    /// IEquatable lets equality checks on panels, such as List.Contains, use the panel's own Equals
    /// instead of reference identity.
    /// </summary>
    public interface IPanel : IEquatable<IPanel>
    {
        UserControl Control { get; }
        string PanelIdentifier { get; }
        string PanelType { get; }
        void LoadMovies();
        void Focus();
        void SelectNext();
        void SelectPrev();
        void SelectIndex(int Index);
        void SelectMovie(string MovieCode);
        void SelectMovies(List<string> MovieCodes);
        void SelectFile(int FileId);
        void SelectFiles(List<int> FileIds);
        int CollectionSize { get; }
        bool IsMultiSelect { get; }
        /// <summary>
        /// Movies are identified by a string code and files by an int id, matching
        /// SelectMovie(string) and SelectFile(int) above.
        /// </summary>
        string SelectedMovie { get; }
        int SelectedFile { get; }
        List<string> SelectedMovies { get; }
        List<int> SelectedFiles { get; }
        void ApplyMovieFilter();
        void ApplyMovieOrder();
        void ApplyFileFilter();
        void ApplyFileOrder();
        event SelectedMovieChangedHandler OnSelectedMovieChanged;
        event SelectedFileChangedHandler OnSelectedFileChanged;
        event CallEventHandler OnLoadComplete;
    }

    /// <summary>
    /// The status var MetaDataControl starts as EmptyMetaData, so an implementation of this
    /// interface is present even before a real one is set.
    /// </summary>
    public interface IMetaData : IEquatable<IMetaData>
    {
        string Identifier { get; }
        UserControl Control { get; }
        string LoadedMovie { get; }
        double Width { get; }
        double Height { get; }
        void LoadMovie(string MovieCode);
        void ReloadMovie();
        void Save();
        event CallEventHandler OnMovieInfoUpdated;
    }

    public interface IPlugIn : IDisposable
    {
        string PluginDeveloper { get; }
        string PluginVersion { get; }
        string PluginName { get; }
        string PluginWeb { get; }
        string PluginDescription { get; }
        void Install();
        void Unistall();
        void Inicialize();
    }

    public interface IStyle
    {
        string StyleName { get; }
        string StyleDeveloper { get; }
        double StyleVersion { get; }
        Style LoadStyle(ElementInfo Info);
        Style LoadStyleByKeyValue(string KeyValue);
        UserControl StyleSettings { get; }
    }

    /// <summary>
    /// These are the standard values for IPanel.PanelType. Each constant equals its own name and,
    /// being const, is copied into the code that uses it.
    /// </summary>
    public static class FenrobexIPanelStandardTypes
    {
        public const string BrowseMovies = "BrowseMovies";
        public const string ManageMovies = "ManageMovies";
    }

    public class ErrorReporter
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorDetails { get; set; }

        /// <summary>
        /// Code and message go on the first line and details on the next. For ErrorCode "E1",
        /// ErrorMessage "Failed" and ErrorDetails "x" it gives "E1: Failed", a newline, then "x". A
        /// null property renders as empty text.
        /// </summary>
        public override string ToString() => $"{ErrorCode}: {ErrorMessage}\n{ErrorDetails}";
    }
}
