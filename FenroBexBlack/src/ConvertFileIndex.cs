/*
 * Binding converter that takes a file ID, looks the file up through the host and shows its
 * FileIndex as a small button, or an empty string when the index is below 1. Clicking the button
 * opens a Control_SelectIndex window offering 1 up to the number of files in the file's movie,
 * with the foreground grid shown behind it. On a choice it stores the new index, updates the file
 * and reloads the host's element info.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using GarmeVia;

namespace FenroBexBlack
{
    public class ConvertFileIndex : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int temp = (int)value;

            FenroBexBasicFile file = GlobalVars.TheHost.GetFile(temp);

            temp = file.FileIndex;
            
            if(temp < 1) 
                return "";

            Button NewB = new Button();
            NewB.Style = GlobalVars.TheHost.LoadStyle("DefaultButton");
            NewB.Content = temp.ToString();
            // The handler keeps only the ID, and SelectIndex fetches the file again from the host
            // when the button is clicked.
            NewB.Click += (s, e) => { SelectIndex(file.FileID); };
            NewB.MinWidth = 30;
            NewB.Height = 20;
            return NewB;

           
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private void SelectIndex(int FileID) 
        {
            FenroBexBasicFile file = GlobalVars.TheHost.GetFile(FileID);

            FenrobexMovie Movie = GlobalVars.TheHost.LoadMovie(file.MovieCode);

            Control_SelectIndex SelIndex = new Control_SelectIndex(Movie.MovieFiles.Count);

            GlobalVars.TheHost.SetForegroundGrid(Visibility.Visible);
            WindowControl win = GlobalVars.TheHost.AddNewUserControl(SelIndex, new WindowControlInfo(120, 100)
            {
                DefaultPosition = WindowPosition.Center,
                ZIndex = 1000,
                WindowTitle = FENROBEXLocalization.Localize("Index")
            });

            SelIndex.OnIndexSelected += (index) => {
                win.Close();
                file.FileIndex = index;
                file.UpdateInfo();
                GlobalVars.TheHost.ReloadElementsInfo();
            };

            // Hiding the foreground grid when the window closes undoes the Visible set before the
            // window was opened.
            win.OnClosed += (s, e) => { GlobalVars.TheHost.SetForegroundGrid(Visibility.Hidden); };
        }
    }
}
