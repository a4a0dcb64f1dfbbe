/*
 * Converts numbers between a bound double value and either a text field or a slider position. The
 * direction is picked by the target type on the way in, and by whether the value is a string on
 * the way back. The base class keeps slider values unchanged and formats text with an optional
 * format string. The lens length subclass overrides all four conversions. It parses text and
 * rejects values under 0.786. It maps lengths onto a 0 to 2500 slider in three linear pieces and
 * maps positions back the same way.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.AutoCAD.Ribbon
{
	///------------------------------------------------------
	/// Convert slider actual values to view values
	///------------------------------------------------------
	internal class SliderItemToSliderControlConverter : System.Windows.Data.IValueConverter
	{
		private string msFormatString;

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Asking for a string gives text; any other target type gets the slider value.
			if (targetType.Equals(typeof(string)))
			{
				return ConvertToText((double)value);
			}
			else
			{
				return ConvertToSliderValue((double)value);
			}
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
		{
			if((value is string))
			{
				return ConvertFromText((string)value);
			}
			else
			{
				return ConvertFromSliderValue((double)value);
			}
		}
		
		protected virtual double ConvertToSliderValue(double fVal)
		{
			return fVal;
		}
		protected virtual double ConvertFromSliderValue(double fVal)
		{
			return fVal;
		}
		
		protected virtual string ConvertToText(double fVal)
		{
			double fIntVal = (double)fVal;
			if(!String.IsNullOrEmpty(msFormatString))
			{
				return fIntVal.ToString(msFormatString);
			}
			return fIntVal.ToString();
		}

		protected virtual object ConvertFromText(string sText)
		{
			// Empty or null text converts to 0; unparsable text returns DoNothing so the binding
			// leaves the source value unchanged.
			double fTempVal = 0;
			bool bSuccess = true;
			try 
			{ 
				if(!String.IsNullOrEmpty(sText))
				{
					fTempVal = System.Convert.ToDouble(sText);      
				}
			} 
			catch(System.FormatException) 
			{ 
				bSuccess = false;
			}
			if(!bSuccess)
			{
				return System.Windows.Data.Binding.DoNothing;
			}
			return fTempVal;
		}
		
		public string FormatString
		{
			get
			{
				return msFormatString;
			}
			set
			{
				msFormatString = value;
			}
		}
	}

	///------------------------------------------------------
	/// Convert slider actual values to view values
	///------------------------------------------------------
	internal class Nav3DLensLengthConverter : SliderItemToSliderControlConverter
	{
		#region Public Statics
		public static Boolean  TryParse(String sText, out double result)
		{
			if (String.IsNullOrEmpty(sText))
			{
				result = 0.0;
				return false;
			}

			sText = sText.Trim();
            // Only digits and a decimal point in the current culture are accepted, so signs, group
            // separators and exponents fail.
            Boolean bParse = System.Double.TryParse(sText, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.CurrentCulture, out result);
			//If bParse is true but the number is incorrect, return false
			if(result < 0.786)
			{
				return false;
			}
            return bParse;
		}

		public static double LensLengthToFOV(Double lenslength)
		{
			// Returns the full angle in radians, twice the arc tangent of 18 over the length; 50
			// gives about 2 × 0.3454 = 0.691.
			double fovHalf = Math.Atan(18/lenslength);
			double fov = fovHalf*2;
			return fov;
		}
		#endregion

		#region Overrides
		protected override string ConvertToText(double fVal)
		{
			return fVal.ToString("F2");
		}
		protected override object ConvertFromText(string sText)
		{
			double fValue;
			if(!TryParse(sText,out fValue))
			{
				return System.Windows.Data.Binding.DoNothing;
			}
			return fValue;
		}

		protected override double ConvertToSliderValue(double fVal)
		{
			double fSliderVal;
			double fLengthValue = fVal;
			//The LENSLENGTH variable has a maximum value of 100,000 mm, or 328.08 feet
			fSliderVal = 500;
			// Three linear pieces meet without jumps: 0.786 to 15 maps to 0 to 150, 15 to 200 maps
			// to 150 to 2000, and 200 to 100000 maps to 2000 to 2500. For example (15 − 0.786) /
			// 0.09476 ≈ 150 and 200 + 499.8 × 199.6 gives 2500 at 100000.
			if(fLengthValue > 100000)
			{
				fSliderVal = 2500;
			}
			else if(fLengthValue < 0.786)
			{
				fSliderVal = 0;	
			}
			else if(fLengthValue < 15)
			{
				double fLenRangeVal = 0.09476;
				fSliderVal = ((fLengthValue - 0.786) / fLenRangeVal);
			}
			else if(fLengthValue >= 15 && fLengthValue <= 200)
			{
				fSliderVal = fLengthValue * 10.0;
			}
			else
			{
				double fLenRangeVal2 = 199.6;
				fSliderVal = 2000 + ((fLengthValue-200) / fLenRangeVal2);
			}
			return fSliderVal;
		}
		protected override double ConvertFromSliderValue(double fVal)
		{
			double fLengthVal = 50;
			// Inverts the three pieces; for example slider 2500 gives (2500 − 2000) × 199.6 + 200
			// = 100000, and slider 0 gives the 0.786 minimum.
			if(fVal < 150)
			{
				double fLenRangeVal = 0.09476;
				fLengthVal = (.786 + (fVal * fLenRangeVal));
			}
			else if(fVal >= 150 && fVal <= 2000)
			{
				fLengthVal = fVal/10.0;
			}
			else
			{
				double fLenRangeVal2 = 199.6;
				fLengthVal = ((fVal-2000)*fLenRangeVal2) + 200;
			}
			return fLengthVal;	
		}
		#endregion
	}
}
