using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace BrivoLin.Converters
{
	/// <summary>
	/// Converts MessageBoxImage value to icon image source.
	/// </summary>
	[ValueConversion(typeof(System.Drawing.Image), typeof(ImageSource))]
	public class MsgBoxImageToImageSource : IValueConverter
	{
		/// <summary>
		/// Converts MessageBoxImave value to ImageSource ready for display by wpf image control.<see cref="BitmapSource"/>
		/// </summary>
		/// <param name="value">MessageBoxImage enum value.</param>
		/// <param name="targetType">Concrete ImageSource type to convert to. ignored.</param>
		/// <param name="parameter">Additional parameter for convertion.</param>
		/// <param name="culture">Culture information for convertion.</param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The cast throws on null or on a value that is not a MessageBoxImage.
			System.Windows.MessageBoxImage res = (MessageBoxImage) value;
			System.Drawing.Icon windowsIcon;
			// Error and Stop share Hand's value, Information shares Asterisk's, and Warning shares
			// Exclamation's, so these cases cover every named kind.
			switch (res)
			{
			case MessageBoxImage.Asterisk:windowsIcon = System.Drawing.SystemIcons.Asterisk;break;
			case MessageBoxImage.Exclamation: windowsIcon = System.Drawing.SystemIcons.Exclamation; break;
			case MessageBoxImage.Hand: windowsIcon = System.Drawing.SystemIcons.Hand; break;
			// UnsetValue lets the binding use its fallback value instead of showing an empty
			// image.
			case MessageBoxImage.None: return DependencyProperty.UnsetValue;
			case MessageBoxImage.Question: windowsIcon = System.Drawing.SystemIcons.Question; break;
			default : return DependencyProperty.UnsetValue; ;
			}
			// Int32Rect.Empty takes the whole icon and the empty size options keep its own size. A
			// new bitmap is built on every call.
			ImageSource iconSource
				= Imaging.CreateBitmapSourceFromHIcon(
					windowsIcon.Handle,
					Int32Rect.Empty,
					System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

			if (iconSource == null)
			{
				return DependencyProperty.UnsetValue;
			}
			else
			{
				return iconSource;
			}
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns>Throws exception always.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException("Reversed conversion not supported.");
		}
	}
}
