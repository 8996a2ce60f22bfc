using System.Windows;
using System.Windows.Controls;

namespace GarmeVia
{
    /// <summary>
    /// A row of buttons (the main menu, the file pool's chooser), each given the menu's size and,
    /// when set, its style.
    /// </summary>
    public class MenuControl : WrapPanel
    {
        public double ButtonWidth { get; set; } = double.NaN;
        public double ButtonHeight { get; set; } = double.NaN;
        public Style ButtonStyle { get; set; }

        public void AddNewButton(Button Button)
        {
            AddNewButton(Button, Children.Count);
        }

        public void AddNewButton(Button Button, int Index)
        {
            Button.Width = ButtonWidth;
            Button.Height = ButtonHeight;
            // With no menu style a button keeps the style it has.
            if (ButtonStyle != null) Button.Style = ButtonStyle;
            Children.Insert(Index, Button);
        }
    }
}
