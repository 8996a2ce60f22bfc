/*
 * Lists the languages from ISO639_1.LoadLanguages, sorted by Country, and raises OnSelectLanguage
 * with the language object the user picks.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarmeVia;

namespace FenroBexBlack
{
    /// <summary>
    /// Interaction logic for Control_SelectLanguage.xaml
    /// </summary>
    public partial class Control_SelectLanguage : UserControl
    {
        ObservableCollection<ISO639_1> _langs;

        public delegate void SelectLanguage(ISO639_1 Language);

        public Control_SelectLanguage()
        {
            InitializeComponent();
            INI();
        }

        private void INI(){
            FillLanguages();
            INIEvents();
        }

        private void INIEvents(){
            // The empty handler keeps the event non-null, so Select can raise it without a null
            // check even before anyone subscribes.
            OnSelectLanguage += (ISO639_1 Language) => { };
            _listView.SelectionChanged += Select;
        }

        private void FillLanguages()
        {
            _langs = new ObservableCollection<ISO639_1>(ISO639_1.LoadLanguages().OrderBy(z => z.Country));
            _listView.ItemsSource = _langs;
        }

        private void Select(object sender, SelectionChangedEventArgs e)
        {
            int index = _listView.SelectedIndex;
            if (index == -1) return;
            // _langs is also the ItemsSource, so the selected position indexes straight into it;
            // -1 means nothing is selected and is skipped above.
            OnSelectLanguage(_langs[index]);

        }

        public event SelectLanguage OnSelectLanguage;

    }
}
