/*
 * Presents the numbers 1 through the given maximum in a list and reports the number the user picks
 * through OnIndexSelected. The row position is turned into a one-based number before the event is
 * raised.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace FenroBexBlack
{
    /// <summary>
    /// Interaction logic for Control_SelectIndex.xaml
    /// </summary>
    public partial class Control_SelectIndex : UserControl
    {
        int _max;
        ObservableCollection<IndexNumbers> _index;
        public delegate void IndexSelected(int Index);

        public Control_SelectIndex(int max)
        {
            InitializeComponent();
            _max = max;
            INI();
        }

        private void INI()
        {
            INIEvents();
            // INIEvents runs first, so the event already has its empty handler when it is raised
            // here for a maximum below 1.
            if (_max < 1)
                OnIndexSelected(1);
            _index = new ObservableCollection<IndexNumbers>();
            for (int i = 1; i <= _max; i++) 
                _index.Add(new IndexNumbers(i));
            _listView.ItemsSource = _index;
        }

        private void INIEvents()
        {
            OnIndexSelected += (Index) => { };
            _listView.SelectionChanged += SelectionChanged;
        }

        void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = _listView.SelectedIndex;
            if (index == -1) return;
            // Rows hold 1..max in order, so the row position plus one is the number shown; with
            // max 3, picking the third row (SelectedIndex 2) raises 3.
            OnIndexSelected(index + 1);
        }

        public event IndexSelected OnIndexSelected;

    }

    /// <summary>
    /// Used to display indexes in a listview
    /// </summary>
    public class IndexNumbers
    {
        int index;

        public IndexNumbers(int i) { Index = i; }

        public int Index { get { return index; } set { index = value; } }
    }
}
