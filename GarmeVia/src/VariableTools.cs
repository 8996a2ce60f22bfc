/*
 * Tracks sets of existing file paths. FilePoolInterop stores lowercased paths as keys in a
 * FenrobexDynamicVars. StaticFileCollection holds paths that the host's FilesInterop does not
 * index, meaning PathIndex returns -1, and raises OnSizeChange whenever the list changes.
 * BuildControl prunes now-indexed paths, then makes one menu button per file plus a Browse button,
 * and each button raises OnFileSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace GarmeVia
{
    public class FilePoolInterop
    {
        private FenrobexDynamicVars _files;
        public FilePoolInterop() 
        {
            _files = new FenrobexDynamicVars();
        }

        public void AddFile(string FilePath)
        {
            // Keys are lowercased, so AddFile and RemoveFile match regardless of case, and
            // LoadFiles returns the lowercased forms.
            string _path = FilePath.ToLower();
            if (!File.Exists(_path))
                return;

            if (_files.Exist(_path))
                return;

            _files.Set(_path, _path);
        }

        public void RemoveFile(string FilePath)
        {
            string _path = FilePath.ToLower();
            _files.Remove(_path);
        }

       public List<string> LoadFiles()
        {
            return _files.GetKeys();
        }
    }

    public class StaticFileCollection
    {
        private List<string> _files;

        public StaticFileCollection() 
        {
            _files = new List<string>();
            // Empty handlers let OnSizeChange and OnFileSelected be raised without a null check
            // when no one has subscribed.
            this.OnSizeChange += (z) => { };
            this.OnFileSelected += (z, s) => { };
        }

        public bool AddFile(string FilePath)
        {
            if (!File.Exists(FilePath))
                return false;

            if (_files.Contains(FilePath))
                return false;

            // Paths already indexed by the host's FilesInterop are rejected, so this list keeps
            // only files the host does not know.
            if (FenrobexHost.GetHost.FenroBexSystem.FilesInterop.PathIndex(FilePath) != -1)
                return false;

            _files.Add(FilePath);
            OnSizeChange(this);
            return true;
        }

        public bool RemoveFile(string FilePath)
        {
            if (!_files.Contains(FilePath))
                return false;

            _files.Remove(FilePath);
            OnSizeChange(this);
            return true;
        }

        public void CheckFiles()
        {
            // Matches are collected first because removing from _files while enumerating it would
            // throw.
            List<string> _knownFiles = new List<string>();
            foreach (var f in _files)
            {
                if (FenrobexHost.GetHost.FenroBexSystem.FilesInterop.PathIndex(f) != -1)
                    _knownFiles.Add(f);
            }

            foreach (var f in _knownFiles)
            {
                _files.Remove(f);
            }

            // OnSizeChange fires once, and only when at least one path was removed.
            if(_knownFiles.Count > 0)
                OnSizeChange(this);
        }

        public List<string> FileCollection
        {
            // The live list is returned, so callers' changes bypass AddFile's checks and
            // OnSizeChange.
            get { return _files; }
        }

        public MenuControl BuildControl(int Width, int Height) 
        {
            Button _launchButton = new Button();
            // This button exists only to supply the styled Style for the menu buttons.
            _launchButton.ApplyStyle("FENROBEX_MenuControl_Button");

            MenuControl _control = new MenuControl();
            _control.ButtonHeight = Height;
            _control.ButtonWidth = Width;
            _control.ButtonStyle = _launchButton.Style;

            CheckFiles();
            foreach (var fi in _files) 
            {
                // Each click handler captures its own path, so every button reports the file it
                // shows.
                string _file = fi;
                Button _fileButton = new Button();
                _fileButton.Content = Path.GetFileNameWithoutExtension(_file);
                _fileButton.ToolTip = _file;

                _fileButton.Click += delegate
                {
                    OnFileSelected(this, _file);
                };
                _control.AddNewButton(_fileButton);
            }

            Button _browse = new Button();
            _browse.Content = FENROBEXLocalization.Localize("Browse File");
            _browse.Click += delegate 
            {
                // The string "OPEN" tells subscribers that the user asked to browse rather than
                // picked a listed file.
                OnFileSelected(this, "OPEN");
            };
            _control.AddNewButton(_browse);

            return _control;
        }

        public event CallEventHandler OnSizeChange;

        public event StringSelectionHandler OnFileSelected;
    }
}
