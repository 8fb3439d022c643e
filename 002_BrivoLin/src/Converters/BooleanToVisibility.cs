using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace BrivoLin.Converters
{
	/// <summary>
	/// Converts bool to Visibility.True=Visible, False=NonVisibleValue.
	/// </summary>
	public class BooleanToVisibility : IValueConverter
	{
		/// <summary>
		/// Initializes converter. Sets NonVisibleValue value to Hidden.
		/// </summary>
		public BooleanToVisibility()
		{
			// Hidden keeps the element's layout space; pass Collapsed to the other constructor to
			// free that space.
			NonVisibleValue = Visibility.Hidden;
			Inverted = false;
		}

		/// <summary>
		/// Initializes converter with given nonvisible value.
		/// </summary>
		/// <param name="nonVisible">Value to set as NonVisibleValue. Should be either Collapsed or Hidden (can be custom visibility value).</param>
		public BooleanToVisibility(Visibility nonVisible)
			: this()
		{
			// this() runs first, so Inverted stays false and only NonVisibleValue differs from the
			// defaults.
			NonVisibleValue = nonVisible;
		}

		/// <summary>
		/// Gets or sets value which determines whether result visibility is inverted.
		/// </summary>
		public bool Inverted
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets value which determines non visible value for Visibility. Typical value is Hidden or Collapsed.
		/// </summary>
		public Visibility NonVisibleValue
		{
			get; set;
		}

		/// <summary>
		/// Converts boolean visibility value to WPF Visibility.
		/// </summary>
		/// <param name="value">Boolean value to convert to WPF Visibility type.</param>
		/// <param name="targetType">Target type. Ignored.</param>
		/// <param name="parameter">Additional converter parameter. Ignored.</param>
		/// <param name="culture">Culture information for conversion. Ignored.</param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Inverted flips the input before mapping, so with Inverted set, false gives Visible
			// and true gives NonVisibleValue.
			bool res = Inverted ? !(bool)value : (bool)value;
			if(res)
			{
				return Visibility.Visible;
			}
			else
			{
				return NonVisibleValue;
			}
		}

		/// <summary>
		/// Converts WPF visibility to boolean visibility.
		/// </summary>
		/// <param name="value">Value (WFP Visibility) to convert.</param>
		/// <param name="targetType">Target type (ignored).</param>
		/// <param name="parameter">Additional converter parameter (ignored).</param>
		/// <param name="culture">Culture info(ignored).</param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Visibility vis = (Visibility) value;
			// Hidden and Collapsed both map to false (true when Inverted), whatever
			// NonVisibleValue is set to.
			if(vis == Visibility.Visible)
			{
				return !Inverted;
			}
			else
			{
				return Inverted;
			}
		}
	}
}
