/*
 * Binding converter that turns a string of director names into a wrapping row of buttons, one per
 * entry from the ToList(";") extension. Clicking a button passes its text and the label "Director"
 * to the host's ShowMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using GarmeVia;

namespace FenroBexBlack
{
    public class ConvertDirectorListToButtons : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string s = value as string;

            List<string> L = new List<string>(s.ToList(";"));

            WrapPanel W = new WrapPanel();
            W.Orientation = Orientation.Horizontal;
            // Limiting the width makes the horizontal panel wrap buttons onto new lines instead of
            // growing past 390 units.
            W.MaxWidth = 390;

            Button B;

            foreach (var v in L)
            {
                B = new Button();
                B.Content = v;
                // The foreach variable is a fresh variable on each iteration in C#, so each
                // button's handler sends its own entry.
                B.Click += (o, et) => { ButtonClicked(new ButtonClickCaller { SenderCode = v, SenderName = "Director" }); };
                B.ApplyStyle("ButtonMarginPadding");
                W.Children.Add(B);
            }

            return W;
        }

        private void ButtonClicked(ButtonClickCaller e)
        {

            GlobalVars.TheHost.ShowMessage(e.SenderCode, e.SenderName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
