/*
 * Holds the number, heading and WPF user control for one settings tab, as read-write properties
 * that do not check the values they are given.
 */
using System.Windows.Controls;
namespace GarmeVia
{
    public class FenrobexSettingsTabControItem
    {
        int _id;
        string _title;
        UserControl _item;
        public int ID
        {
            get { return _id; }
            set { _id = value; }

        }
        public string Title
        {
            get { return _title; }
            set { _title = value; }

        }
        public UserControl Item
        {
            get { return _item; }
            set { _item = value; }

        }
    }
}
