/*
 * A test control whose button asks the host to pick one of three fixed options and then shows the
 * chosen option in a message box.
 */
using System.Windows;
using System.Windows.Controls;
using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_Test.xaml
    /// </summary>
    public partial class Control_Test : UserControl
    {
        public Control_Test()
        {
            InitializeComponent();
            _grid.ApplyStyle("");
            btn.Click += Calculate;
        }

        void Calculate(object sender, RoutedEventArgs e)
        {
            // Test optionss menu
            string[] options = new string[] { "Option1", "Option2", "Option3" };
            // SelectOptions returns the chosen position in options, or -1, which ends the handler
            // without a message; otherwise the index picks the option text to show.
            int index =  GlobalVars.TheHost.SelectOptions("MyOptions", options);
            if (index == -1) return;
            GlobalVars.TheHost.ShowMessage(options[index], "Result");
        }
    }
}
