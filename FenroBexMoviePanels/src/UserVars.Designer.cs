namespace FenroBexMoviePanels
{
    public class UserVars
    {
        public static string BrowseMoviesPanel
        {
            get 
            {
                return "draderex_ipanel_browsemovies";
            }
        }
        public static string ManageMoviesPanel
        {
            get
            {
                return "draderex_ipanel_managemovies";
            }
        }
        public static string BrowseMoviesToolButton
        {
            get 
            {
                return "draderex_toolbutton_browsemovies";
            }
        }
        public static string ManageMoviesToolButton
        {
            get
            {
                return "draderex_toolbutton_managemovies";
            }
        }
    }
}
