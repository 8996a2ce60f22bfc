using System.Windows;

namespace FENROBEX
{
    /// <summary>
    /// Interakční logika pro App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
