using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;

namespace BrivoLin.Converters
{
	/// <summary>
	/// Converts a System.Drawing image to image source.
	/// </summary>
	[ValueConversion(typeof(System.Drawing.Image), typeof(ImageSource))]
	public class ImageToImageSource : IValueConverter
	{
		/// <summary>
		/// Converts a System.Drawing image to an ImageSource ready for display by wpf image control.
		/// </summary>
		/// <param name="value">System.Drawing.Image, may be null.</param>
		/// <param name="targetType">ignored.</param>
		/// <param name="parameter">ignored.</param>
		/// <param name="culture">ignored.</param>
		/// <returns>Frozen bitmap, null for no image, UnsetValue when the image can't be converted.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			System.Drawing.Image image = value as System.Drawing.Image;
			if (image == null)
			{
				return null;
			}
			try
			{
				using (MemoryStream stream = new MemoryStream())
				{
					image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
					stream.Position = 0;
					BitmapImage bitmap = new BitmapImage();
					bitmap.BeginInit();
					bitmap.CacheOption = BitmapCacheOption.OnLoad;
					bitmap.StreamSource = stream;
					bitmap.EndInit();
					bitmap.Freeze();
					return bitmap;
				}
			}
			catch (Exception)
			{
				return DependencyProperty.UnsetValue;
			}
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>Throws exception always.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException("Reversed conversion not supported.");
		}
	}
}
