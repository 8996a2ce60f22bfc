using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace GarmeVia
{
    public static class Extensions
    {
        /// <summary>
        /// Tells the host that the element asks for a style, then sets the style that the host's
        /// skin has for it, if any.
        /// </summary>
        public static void ApplyStyle(this FrameworkElement Element, string ElementID)
        {
            IHost host = FenrobexHost.GetHost;
            ElementInfo info = new ElementInfo { Element = Element, ElementID = ElementID, ElementType = Element.GetType() };
            host.RaiseStyleCalled(Element, info);
            Style style = host.HostStyle?.LoadStyle(info);
            if (style != null) Element.Style = style;
        }

        public static string Localize(this string Text) => FENROBEXLocalization.Localize(Text);

        public static bool IsNullorEmpty(this string Text) => string.IsNullOrEmpty(Text);

        public static bool ToBool(this string Text) => bool.TryParse(Text, out bool b) && b;

        public static bool IsInt(this string Text) => int.TryParse(Text, out _);

        public static int ToInt(this string Text) => int.TryParse(Text, out int i) ? i : 0;

        public static double ToDouble(this string Text) => double.Parse(Text, CultureInfo.InvariantCulture);

        /// <summary>The parts of Text between the separators, empty parts dropped.</summary>
        public static List<string> ToList(this string Text, string Separator) =>
            (Text ?? "").Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries).ToList();

        public static string ToString(this IEnumerable<string> Items, string Separator) => string.Join(Separator, Items);
    }
}
