/*
 * Supplies the theme's IStyle identity, settings page and styles. LoadStyle tries a key equal to
 * the element's ID, then "Default" plus its type name. Keys resolve in the Settings control's
 * resources, except one key that selects a movie-browser view from the saved display setting.
 */
using System.Windows;
using System.Windows.Controls;
using GarmeVia;

namespace FenroBexBlack
{
    public class MyStyle : IStyle
    {
        #region IStyle Members

        public string StyleName
        {
            get { return "FenroBexBlack"; }
        }

        public string StyleDeveloper
        {
            get { return "Evnotor"; }
        }

        public double StyleVersion
        {
            get { return 0.1; }
        }

        public Style LoadStyle(ElementInfo Info)
        {
            Style s = null;

            s = LoadStyleByKeyValue(Info.ElementID);

            // A missing key, or a resource that is not a Style, gives null, which triggers this
            // fallback; for example, a Button with no entry for its ID uses "DefaultButton".
            if (s == null)
                s = LoadStyleByKeyValue("Default" + Info.ElementType.Name);
         

            return s;
        }

        public Style LoadStyleByKeyValue(string KeyValue)
        {
            if (KeyValue == "0101057")
                return GetMovieBrowserStyle();
            else
                return new Settings().Resources[KeyValue] as System.Windows.Style;

        }


        public UserControl StyleSettings
        {
            get { return new Settings(); }
        }

        #endregion



        #region Methods

        public Style GetMovieBrowserStyle()
        {
            int DiplayFromSettings = GlobalVars.TheHost.SystemVars.GetVar("FenroBexBlack_DisplayStyle").ToInt();

            // The values 0, 1 and 2 follow the Settings DisplayStyle order; any other number falls
            // back to the list-details view.
            switch (DiplayFromSettings)
            {
                case 0:
                    return LoadStyleByKeyValue("ViewMovies_CoverFlow");

                case 1:
                    return LoadStyleByKeyValue("ViewMovies_ListDetails");

                case 2:
                    return LoadStyleByKeyValue("ViewMovies_CoverDetails");

                default:
                    return LoadStyleByKeyValue("ViewMovies_ListDetails");
            }
        }

        #endregion


    }
}
