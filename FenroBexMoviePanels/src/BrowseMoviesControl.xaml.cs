using System.Windows;
using System.Windows.Controls;

using GarmeVia;

namespace FenroBexMoviePanels
{
    /// <summary>
    /// Representa um controlo que permite Procurar por Filmes no FenroBex
    /// </summary>
    public partial class BrowseMoviesControl : UserControl
    {

        public BrowseMoviesControl()
        {
            InitializeComponent();

            // The grid and list view get their look from named styles resolved by ApplyStyle, not
            // from XAML.
            _grid.ApplyStyle("Draderex_BrowseMoviesControl_Grid");

            _listView.ApplyStyle("Draderex_BrowseMoviesControl_listView");
        }
    }
}
