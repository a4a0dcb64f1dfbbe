/*
 * Converts distances and angles between numbers and the text forms that the drawing's unit
 * settings describe. When the format is Current or the precision is negative, formatting reads
 * LUNITS/LUPREC or AUNITS/AUPREC from the host. Parsing tries each written form in turn and falls
 * back to a plain number last. Angles go through two layers: AngleToString and StringToAngle apply
 * ANGBASE and ANGDIR, then call the raw converters, where east is zero and counter-clockwise is
 * positive. All numbers are written and read in the invariant culture.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.AutoCAD.Runtime
{
	public sealed partial class Converter
	{
		/// <summary>
		/// The unit, precision and ANGDIR variables are all read through this, so a value that does
		/// not convert to Int16 throws here.
		/// </summary>
		private static short Var(string name)
		{
			return Convert.ToInt16(StandIn.HostCore.GetVariable(name));
		}

		/// <summary>
		/// Formats a distance in the given units (Current: LUNITS) with the given precision
		/// (-1: LUPREC). Engineering and architectural distances are in feet and inches.
		/// </summary>
		public static string DistanceToString(double value, DistanceUnitFormat format, int precision)
		{
			if (format == DistanceUnitFormat.Current)
				format = (DistanceUnitFormat)Var("LUNITS");
			if (precision < 0)
				precision = Var("LUPREC");
			CultureInfo ci = CultureInfo.InvariantCulture;
			switch (format)
			{
				case DistanceUnitFormat.Scientific:
					// At precision 2 the format is 0.00E+00, so 1234.5 gives 1.23E+03.
					return value.ToString("0." + new string('0', precision) + "E+00", ci);
				case DistanceUnitFormat.Engineering:
				{
					// Feet are taken from the absolute value so the sign is written once, in
					// front. For 30 at precision 2, feet is 2 and the rest is 6, giving 2'-6.00".
					double feet = Math.Truncate(Math.Abs(value) / 12.0);
					return (value < 0 ? "-" : "") + feet.ToString("0", ci) + "'-" + (Math.Abs(value) - feet * 12.0).ToString("0." + new string('0', precision), ci) + "\"";
				}
				case DistanceUnitFormat.Architectural:
				{
					double feet = Math.Truncate(Math.Abs(value) / 12.0);
					// The leftover inches are written as a fraction, so 30.375 at precision 3
					// gives 2'-6 3/8".
					return (value < 0 ? "-" : "") + feet.ToString("0", ci) + "'-" + Fraction(Math.Abs(value) - feet * 12.0, precision) + "\"";
				}
				case DistanceUnitFormat.Fractional:
					return Fraction(value, precision);
				default:
					return value.ToString("0." + new string('0', precision), ci).TrimEnd('.');
			}
		}

		/// <summary>
		/// Writes a value as a whole number and a fraction whose denominator is 2 to the precision.
		/// </summary>
		private static string Fraction(double value, int precision)
		{
			// A precision above 8 is capped, so the finest step is 1/256. A precision of 0 gives
			// whole numbers only.
			int denominator = 1 << Math.Min(precision, 8);
			// The value is rounded to a whole count of steps before it is split. For example, 2.5
			// at precision 4 is 40 sixteenths: whole 2, numerator 8.
			long units = (long)Math.Round(Math.Abs(value) * denominator);
			long whole = units / denominator;
			long numerator = units % denominator;
			string sign = value < 0 && units != 0 ? "-" : "";
			if (numerator == 0)
				return sign + whole.ToString(CultureInfo.InvariantCulture);
			// Halving while the numerator is even reduces 8/16 to 1/2. The numerator is nonzero
			// here, so the loop ends.
			while (numerator % 2 == 0)
			{
				numerator /= 2;
				denominator /= 2;
			}
			return sign + (whole != 0 ? whole + " " : "") + numerator + "/" + denominator;
		}

		/// <summary>
		/// Matches optional feet ending in an apostrophe, an optional dash, then either inches with
		/// an optional fraction or a bare fraction, and an optional inch mark. Every part is
		/// optional, so a blank string matches too.
		/// </summary>
		private static readonly Regex s_feetInches = new Regex(@"^\s*(?:(?<feet>-?[\d.]+)')?\s*-?\s*(?:(?<whole>[\d.]+)(?:[\s-]+(?<num>\d+)/(?<den>\d+))?|(?<num>\d+)/(?<den>\d+))?\s*""?\s*$");

		/// <summary>
		/// Reads a distance written in any of the unit formats: decimal or scientific numbers,
		/// fractions, and feet-and-inches forms.
		/// </summary>
		public static double StringToDistance(string value, DistanceUnitFormat format)
		{
			double result;
			// A plain number such as -4 is taken here as inches and never reaches the pattern.
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				return result;
			Match m = s_feetInches.Match(value);
			// The blank check is needed because the all-optional pattern also accepts empty text.
			if (!m.Success || value.Trim().Length == 0)
				throw new Exception(ErrorStatus.InvalidInput, value);
			double feet = m.Groups["feet"].Success ? double.Parse(m.Groups["feet"].Value, CultureInfo.InvariantCulture) : 0;
			double inches = m.Groups["whole"].Success ? double.Parse(m.Groups["whole"].Value, CultureInfo.InvariantCulture) : 0;
			if (m.Groups["num"].Success)
				inches += double.Parse(m.Groups["num"].Value, CultureInfo.InvariantCulture) / double.Parse(m.Groups["den"].Value, CultureInfo.InvariantCulture);
			// The inches take the sign of the whole text. For example, 3'-4 1/2" gives 36 + 4.5 =
			// 40.5, -3'-4 gives -36 - 4 = -40, and -1/2 gives -0.5.
			return feet < 0 || value.TrimStart().StartsWith("-") ? feet * 12 - inches : feet * 12 + inches;
		}

		/// <summary>
		/// Formats an angle (radians) measured from ANGBASE in the ANGDIR direction.
		/// </summary>
		public static string AngleToString(double value, AngularUnitFormat format, int precision)
		{
			// After this step the angle is measured from east, counter-clockwise. StringToAngle
			// undoes these steps in reverse order: it flips first, then adds ANGBASE.
			double angle = value - Convert.ToDouble(StandIn.HostCore.GetVariable("ANGBASE"));
			if (Var("ANGDIR") == 1)
				angle = -angle;
			return RawAngleToString(angle, format, precision);
		}

		public static double StringToAngle(string value, AngularUnitFormat format)
		{
			double angle = StringToRawAngle(value, format);
			if (Var("ANGDIR") == 1)
				angle = -angle;
			return Normalize(angle + Convert.ToDouble(StandIn.HostCore.GetVariable("ANGBASE")));
		}

		private static double Normalize(double angle)
		{
			// The C# remainder keeps the dividend's sign, so a negative result is shifted up; -π/2
			// becomes 3π/2.
			angle %= 2 * Math.PI;
			return angle < 0 ? angle + 2 * Math.PI : angle;
		}

		/// <summary>
		/// Formats an angle (radians) in the given units (Current: AUNITS) with the given
		/// precision (-1: AUPREC), east being zero and counter-clockwise positive.
		/// </summary>
		public static string RawAngleToString(double value, AngularUnitFormat format, int precision)
		{
			if (format == AngularUnitFormat.Current)
				format = (AngularUnitFormat)Var("AUNITS");
			if (precision < 0)
				precision = Var("AUPREC");
			CultureInfo ci = CultureInfo.InvariantCulture;
			string digits = "0." + new string('0', precision);
			// Every format writes the normalized angle, so -90 degrees appears as 270.
			double degrees = Normalize(value) * 180.0 / Math.PI;
			switch (format)
			{
				case AngularUnitFormat.Radians:
					return Normalize(value).ToString(digits, ci).TrimEnd('.') + "r";
				case AngularUnitFormat.Grads:
					return (degrees * 400.0 / 360.0).ToString(digits, ci).TrimEnd('.') + "g";
				case AngularUnitFormat.DegreesMinutesSeconds:
					return Dms(degrees);
				case AngularUnitFormat.Surveyor:
				{
					double a = Normalize(value);
					// The bearing is measured from the north-south axis. At 30 degrees from east,
					// cos is 0.866 and sin is 0.5, so the bearing is 60 and the text is N 60d0'0"
					// E.
					double fromAxis = Math.Atan2(Math.Abs(Math.Cos(a)), Math.Abs(Math.Sin(a))) * 180.0 / Math.PI;
					return (Math.Sin(a) >= 0 ? "N " : "S ") + Dms(fromAxis) + (Math.Cos(a) >= 0 ? " E" : " W");
				}
				default:
					return degrees.ToString(digits, ci).TrimEnd('.');
			}
		}

		private static string Dms(double degrees)
		{
			int d = (int)Math.Floor(degrees);
			double rest = (degrees - d) * 60.0;
			// The tiny nudge keeps a minute count such as 29.9999999 from flooring to 29; 45.5
			// degrees gives 45d30'0".
			int m = (int)Math.Floor(rest + 1e-9);
			int s = (int)Math.Round((rest - m) * 60.0);
			return d + "d" + m + "'" + s + "\"";
		}

		private static readonly Regex s_dms = new Regex(@"^\s*(?<d>-?[\d.]+)d(?:(?<m>[\d.]+)')?(?:(?<s>[\d.]+)"")?\s*$");

		/// <summary>
		/// Reads an angle written in degrees, degrees-minutes-seconds, grads (g), radians (r) or
		/// surveyor's units (N 45d E); a plain number is in the given format's units.
		/// </summary>
		public static double StringToRawAngle(string value, AngularUnitFormat format)
		{
			if (format == AngularUnitFormat.Current)
				format = (AngularUnitFormat)Var("AUNITS");
			string text = value.Trim();
			CultureInfo ci = CultureInfo.InvariantCulture;
			double number;
			// A written suffix overrides the format argument: r means radians and g means grads,
			// with 200 grads equal to π.
			if (text.EndsWith("r") && double.TryParse(text.TrimEnd('r'), NumberStyles.Float, ci, out number))
				return number;
			if (text.EndsWith("g") && double.TryParse(text.TrimEnd('g'), NumberStyles.Float, ci, out number))
				return number * Math.PI / 200.0;
			Match m = s_dms.Match(text);
			if (m.Success)
				return DmsToDegrees(m) * Math.PI / 180.0;
			Match survey = Regex.Match(text, @"^(?<ns>[NS])\s*(?<a>.*?)\s*(?<ew>[EW])$", RegexOptions.IgnoreCase);
			if (survey.Success)
			{
				double a = StringToRawAngle(survey.Groups["a"].Value, AngularUnitFormat.Degrees) * 180.0 / Math.PI;
				bool north = char.ToUpperInvariant(survey.Groups["ns"].Value[0]) == 'N';
				bool east = char.ToUpperInvariant(survey.Groups["ew"].Value[0]) == 'E';
				// The bearing turns from north (90) or south (270) toward east or west. N 45d E
				// gives 45 and S 30d W gives 240; the inner angle is read as degrees.
				double degrees = north ? (east ? 90 - a : 90 + a) : (east ? 270 + a : 270 - a);
				return Normalize(degrees * Math.PI / 180.0);
			}
			if (!double.TryParse(text, NumberStyles.Float, ci, out number))
				throw new Exception(ErrorStatus.InvalidInput, value);
			// Only a bare number reaches this switch. Every format other than radians and grads
			// reads it as degrees.
			switch (format)
			{
				case AngularUnitFormat.Radians: return number;
				case AngularUnitFormat.Grads: return number * Math.PI / 200.0;
				default: return number * Math.PI / 180.0;
			}
		}

		private static double DmsToDegrees(Match m)
		{
			double d = double.Parse(m.Groups["d"].Value, CultureInfo.InvariantCulture);
			double min = m.Groups["m"].Success ? double.Parse(m.Groups["m"].Value, CultureInfo.InvariantCulture) : 0;
			double sec = m.Groups["s"].Success ? double.Parse(m.Groups["s"].Value, CultureInfo.InvariantCulture) : 0;
			// 45d30'15" gives 45 + 0.5 + 0.00417 = 45.50417 degrees.
			return d + min / 60.0 + sec / 3600.0;
		}
	}
}
