/*
 * Works like the 30-pixel converter but decodes the first file's image at 90 pixels wide for a
 * larger thumbnail; an empty list gives Images/noPoster.jpg.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using GarmeVia;

namespace FenroBexBlack
{
    public class ConvertListToImage90 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList<FenroBexBasicFile> l = value as IList<FenroBexBasicFile>;
            List<FenroBexBasicFile> list = new List<FenroBexBasicFile>(l);


            // Only list[0] is used; any later files in the list are ignored.
            if (list.Count > 0)
            {
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // Decoding at 90 pixels wide keeps only a small bitmap in memory instead of the
                // full-size image, and the height follows the aspect ratio.
                bi.DecodePixelWidth = 90;
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.UriSource = new Uri(list[0].FileFullPath);
                bi.EndInit();
                return bi;
            }
            else
                return new BitmapImage(new Uri("Images/noPoster.jpg", UriKind.Relative));
		}

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
