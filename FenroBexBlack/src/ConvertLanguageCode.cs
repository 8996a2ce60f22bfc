/*
 * Binding converter that takes a file ID, looks up the file's ISO639_Code and shows the matching
 * language's Country as a button, or an empty string when the code is 0. Clicking opens a
 * Control_SelectLanguage window with the foreground grid shown behind it. Picking a language
 * closes the window, writes the language's Index into the file's code, updates the file and
 * reloads the host's element info.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using GarmeVia;


namespace FenroBexBlack
{
    public class ConvertLanguageCode : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int temp = (int)value;

            FenroBexBasicFile file = GlobalVars.TheHost.GetFile(temp);

            temp = file.ISO639_Code;

            if (temp == 0) return "";

            // The value read here is the Index that SelectLanguage below writes from the chosen
            // ISO639_1 entry.
            string Country = ISO639_1.LoadLanguage(temp).Country;


            Button NewB = new Button();
            NewB.Style = GlobalVars.TheHost.LoadStyle("DefaultButton");
            NewB.Content = Country;
            NewB.Click += (s, e) => { SelectLanguage(file.FileID); };
            NewB.MinWidth = 30;
            NewB.Height = 20;
            return NewB;
        }

        /// <summary>
        /// Takes the ID rather than the file, so the current file is fetched from the host when the
        /// button is clicked.
        /// </summary>
        private void SelectLanguage(int FileID) 
        {
            FenroBexBasicFile file = GlobalVars.TheHost.GetFile(FileID);

            Control_SelectLanguage SelLanguage = new Control_SelectLanguage();

            GlobalVars.TheHost.SetForegroundGrid(Visibility.Visible);
            WindowControl win = GlobalVars.TheHost.AddNewUserControl(SelLanguage, new WindowControlInfo(200, 450)
            {
                DefaultPosition = WindowPosition.Center,
                ZIndex = 1000,
                WindowTitle = FENROBEXLocalization.Localize("Languages")
            });

            SelLanguage.OnSelectLanguage += (Lang) =>
            {
                win.Close();
                file.ISO639_Code = Lang.Index;
                file.UpdateInfo();
                GlobalVars.TheHost.ReloadElementsInfo();
            };

            win.OnClosed += (s, e) => { GlobalVars.TheHost.SetForegroundGrid(Visibility.Hidden); };
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
