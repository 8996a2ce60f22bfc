/*
 * Defines a WPF user control whose code-behind only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for Control_UserOptionSelection.xaml
    /// </summary>
    public partial class Control_UserOptionSelection : UserControl
    {
        public Control_UserOptionSelection()
        {
            // Builds the markup's elements; named fields stay null until this call.
            InitializeComponent();
        }
    }
}
