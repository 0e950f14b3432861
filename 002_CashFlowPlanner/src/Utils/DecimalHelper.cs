/*
 * Turns doubles into display and edit strings whose precision follows the application settings'
 * DecimalPlaces, so TheInstance and its Settings must be set before the parameterless members run.
 * Display formats group thousands and show exactly that many decimals. Edit formats skip grouping
 * and show at least that many, up to three.
 */
using System;

namespace CashFlowPlanner.Utils
{
	public class DecimalHelper
	{
		public static string GetNumberDisplayFormat()
		{
			return GetNumberDisplayFormat (App.CYRIDORApplication.TheInstance.Settings.DecimalPlaces);
		}

		public static string Number2DisplayString (double number)
		{
			return number.ToString (GetNumberDisplayFormat (App.CYRIDORApplication.TheInstance.Settings.DecimalPlaces));
		}

		public static string GetNumberEditFormat ()
		{
			return GetNumberEditFormat (App.CYRIDORApplication.TheInstance.Settings.DecimalPlaces);
		}

		public static string Number2EditString (double number)
		{
			return number.ToString (GetNumberEditFormat ());
		}

		#region Obsolete functions
		[Obsolete]
		public static string GetNumberDisplayFormat (bool showDecimals)
		{
			if (showDecimals)
				return "#,0.00";
			else
				return "#,0";
		}

		private static string GetNumberDisplayFormat (int decimalPlaces)
		{
			string format;
			switch (decimalPlaces)
			{
				case 3:
					format = "#,0.000";
					break;
				case 2:
					format = "#,0.00";
					break;
				case 1:
					format = "#,0.0";
					break;
                // Any count other than 1 to 3, including negatives, falls back to whole numbers.
                default:
				case 0:
					format = "#,0";
					break;
			}

			return format;
		}

		[Obsolete]
		public static string Number2DisplayString (double number, bool showDecimals)
		{
			return number.ToString (GetNumberDisplayFormat (showDecimals));
		}

		[Obsolete]
		public static string GetNumberEditFormat (bool showDecimals)
		{
			if (showDecimals)
				return "#0.00";
			else
				return "#0.###";
		}

		private static string GetNumberEditFormat (int decimalPlaces)
		{
			string format;
			switch (decimalPlaces)
			{
				case 3:
					format = "#0.000";
					break;
				case 2:
					// Two to three decimals: 1.5 edits as 1.50 and 1.125 as 1.125.
					format = "#0.00#";
					break;
				case 1:
					format = "#0.0##";
					break;
                default:
				case 0:
					// Zero places still keeps up to three decimals when editing, so 2.5 edits as
					// 2.5.
					format = "#0.###";
					break;
			}
			return format;
		}
		#endregion
	}
}
