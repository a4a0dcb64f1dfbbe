using System;

namespace Autodesk.AutoCAD.Runtime
{
	/// <summary>
	/// Provides distance and angle format conversion functions.
	/// </summary>
	public sealed partial class Converter
	{
		/// <summary>
		/// Private, so the class is used only through its static methods.
		/// </summary>
		private Converter()
		{
		}


		#region Distance
		/// <summary>
		/// Converts a raw distance value to a string using the current distance setting for units.
		/// </summary>
		/// <param name="value">Distance value</param>
		/// <returns>String</returns>
		public static string DistanceToString( double value )
		{
			// Each one-argument form forwards to its overload with the Current format. The result
			// therefore follows the unit settings in effect at the moment of the call, not at any
			// earlier time.
			return DistanceToString( value, DistanceUnitFormat.Current, -1 );
		}

		/// <summary>
		/// Converts a distance string to a raw distance value using the current distance setting for units.
		/// </summary>
		/// <param name="value">Distance value</param>
		/// <returns>String</returns>
		public static double StringToDistance( string value )
		{
			return StringToDistance( value, DistanceUnitFormat.Current );
		}
		#endregion

		#region Angle
		/// <summary>
		/// Convert an angle from radians to a string using the current angle settings for conversion.
		/// </summary>
		/// <param name="value">Angle value</param>
		/// <returns>String</returns>
		public static string AngleToString( double value )
		{
			return AngleToString( value, AngularUnitFormat.Current, -1 );
		}
		
		/// <summary>
		/// Convert an angle string to radians using the current angle settings for conversion.
		/// </summary>
		/// <param name="value">Angle value</param>
		/// <returns>String</returns>
		public static double StringToAngle( string value )
		{
			return StringToAngle( value, AngularUnitFormat.Current );
		}

		/// <summary>
		/// Converts raw angle value (positive counter-clockwise) to a string using the current angle settings for conversion.
		/// </summary>
		/// <param name="value">Angle value</param>
		/// <returns>String</returns>
		public static string RawAngleToString( double value )
		{
			return RawAngleToString( value, AngularUnitFormat.Current, -1 );
		}

		/// <summary>
		/// Converts an angle string to radians using the current angle settings for conversion.
		/// </summary>
		/// <param name="value">Angle value</param>
		/// <returns>String</returns>
		public static double StringToRawAngle( string value )
		{
			return StringToRawAngle( value, AngularUnitFormat.Current );
		}
		#endregion
	}
}
