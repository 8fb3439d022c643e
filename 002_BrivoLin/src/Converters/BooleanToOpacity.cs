using System;
using System.Windows.Data;
using System.Globalization;

namespace BrivoLin.Converters
{
	/// <summary>
	/// Converts true to 1.0 and false to FalseOpacity.
	/// </summary>
	/// <remarks>Used for properties like disabled, selected etc.</remarks>
	public class BooleanToOpacity : IValueConverter
	{
		/// <summary>
		/// Default constructor. Sets FalseOpacity to 0.5.
		/// </summary>
		public BooleanToOpacity()
		{
			FalseOpacity = 0.5;
		}

		/// <summary>
		/// Gets or sets value to be used when value is false.
		/// </summary>
		public double FalseOpacity
		{
			get; set;
		}

		/// <summary>
		/// Converts true to 1 and otherwise to FalseOpacity.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The cast throws on null or on any non-bool value, so the binding source must always
			// supply a bool.
			if ((bool)value)
			{
				return 1.0;
			}
			else
			{
				return FalseOpacity;
			}
		}

		/// <summary>
		/// Converts opacity greater than FalseOpacity to true and otherwise to false.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any opacity above FalseOpacity counts as true. With 0.5, the values 1.0 and 0.7 give
			// true and 0.5 gives false. A round trip holds only while FalseOpacity stays below
			// 1.0.
			if ((double)value > FalseOpacity)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
