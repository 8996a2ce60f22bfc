/*
 * Shows a window with one radio button per option string and reports the index of the chosen
 * option through Result. Each option text maps to its position in the given array. The window
 * cannot close until some option is checked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for win_useroption.xaml
    /// </summary>
    public partial class Win_UserOption : Window
    {
        private Dictionary<string, int> _options;
        private string selection;

        public Win_UserOption(string WinTitle, string[] Options)
        {
            InitializeComponent();

            // Option texts must be distinct, because Dictionary.Add throws on a repeated key.
            _options = new Dictionary<string, int>();
            for (int j = 0; j < Options.Length; j++ )
                _options.Add(Options[j], j);
            Title = WinTitle;
            INI();
        }

        private void INI()
        {
            selection = null;
            // 20 pixels per option on a base of 70: three options give 130.
            Height = 70 + (_options.Count * 20);
            MinHeight = Height;
            MinWidth = 300;
            INIStyle();
            foreach (KeyValuePair<string, int> option in _options)
            {
                RadioButton btn = new System.Windows.Controls.RadioButton();
                btn.Content = option.Key;
                btn.ApplyStyle("0101168");
                // Stores the option text; Result turns it back into the array index.
                btn.Checked += (s, e) => { selection = btn.Content.ToString(); };
                _Panel.Children.Add(btn);
            }
            _btn.Click += ButtonClicked;
            Closing += IsClosing;
        }

        private void INIStyle()
        {
            _Grid.ApplyStyle("0101166");
            _btn.ApplyStyle("0101167");
            _Panel.ApplyStyle("0101169");
        }

        public int Result
        {
            get
            {
                // -1 means nothing was checked.
                if (selection == null)
                    return -1;
                return _options[selection];
            }
        }

        #region Events
        private void ButtonClicked(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog. IsClosing then vetoes
            // the close if no option is checked.
            this.DialogResult = true;
        }

        private void IsClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks every kind of close, including the title bar, until a choice exists.
            if (selection == null)
                e.Cancel = true;
        }
        #endregion
    }
}
