/*
 * Supplies date arithmetic for recurring periods, culture-based day names and week-day numbering,
 * and a Today that can be pinned with SetFakeDate. IncrementDate steps a date forward by whole
 * periods, and GetPeriodsBetween counts how many whole periods fit between two dates. The
 * double-returning helpers give approximate spans instead.
 */
using System;
using System.Globalization;
using System.Threading;

using CashFlowPlanner.Model;

namespace CashFlowPlanner.Utils 
{
	public static class DateUtil
	{
		/// <summary>
		/// Used as the no-fake-date marker, so a fake date equal to DateTime.MinValue acts as no
		/// fake date.
		/// </summary>
		public static readonly DateTime EmptyDate = DateTime.MinValue;

		public static readonly DateTime MinDate = new DateTime(2000, 1, 1); // just an arbitrary min date that is okay for today
		public static readonly DateTime MaxDate = new DateTime(2100, 1, 1); // just an arbitrary max date that is okay for today

		private static DateTime m_fakeDate = EmptyDate;
		public static void SetFakeDate (DateTime fd) 
		{
			m_fakeDate = fd;
		}
		public static void ResetFakeDate () 
		{
			m_fakeDate = EmptyDate;
		}
		public static DateTime Today 
		{
			get 
			{
				return ((m_fakeDate != EmptyDate) ? m_fakeDate : DateTime.Today.Date);
			}
		}

		/// <summary>
		/// For month-based periods AddMonths clamps to the month's last day, and a positive dayNum
		/// restores the wanted day where the month allows it.
		/// </summary>
		public static DateTime IncrementDate (DateTime i_date, CFPeriod i_period, int i_iteration, int dayNum = 0) 
		{
			DateTime retVal;
			switch (i_period) 
			{
				case CFPeriod.Day:
					retVal = i_date.AddDays(i_iteration);
					break;
				case CFPeriod.Week:
					retVal = i_date.AddDays(7 * i_iteration);
					break;
				case CFPeriod.TwoWeeks:
					retVal = i_date.AddDays(14 * i_iteration);
					break;
				case CFPeriod.ThreeWeeks:
					retVal = i_date.AddDays(21 * i_iteration);
					break;
				case CFPeriod.FourWeeks:
					retVal = i_date.AddDays(28 * i_iteration);
					break;
				case CFPeriod.Month:
					retVal = i_date.AddMonths(1 * i_iteration);
					break;
				case CFPeriod.TwoMonths:
					retVal = i_date.AddMonths(2 * i_iteration);
					break;
				case CFPeriod.Quarter:
					retVal = i_date.AddMonths(3 * i_iteration);
					break;
				case CFPeriod.HalfYear:
					retVal = i_date.AddMonths(6 * i_iteration);
					break;
				case CFPeriod.Year:
					retVal = i_date.AddMonths(12 * i_iteration);
					break;
				default:
					throw new NotSupportedException ("Cannot increment on period: " + i_period);
			}

			if (PeriodUtil.IsMonthPeriod (i_period))
			{
				// Example: 28 Feb 2023, Month, iteration 1, dayNum 31 gives 28 Mar, raised to 31
				// Mar; for April the same dayNum gives 30 April, the month's last day.
				if ((dayNum > 0) && (retVal.Day < dayNum))
				{
					if (dayNum <= DateTime.DaysInMonth (retVal.Year, retVal.Month))
						retVal = new DateTime (retVal.Year, retVal.Month, dayNum);
					else
						retVal = new DateTime (retVal.Year, retVal.Month, DateTime.DaysInMonth (retVal.Year, retVal.Month));
				}
			}

			return retVal;
		}

		public static int GetPeriodsBetween (DateTime i_from, DateTime i_to, CFPeriod i_period)
		{
			int retVal = 0;

			if (PeriodUtil.IsMonthPeriod (i_period))
			{
				MonthYear fromMY = new MonthYear (i_from);
				MonthYear toMY = new MonthYear (i_to);

				// Starts from the month gap between the two month-year pairs, then drops one if
				// stepping i_from forward that many months passes i_to, so only complete months
				// count; if that gap is 2, 31 Jan to 15 Mar yields 1 month.
				int months = MonthYear.GetMonthsBetween (fromMY, toMY);
				DateTime nextFromDate = i_from.AddMonths (months);
				
				if (i_to < nextFromDate)
					months--;

				// Whole periods only: integer division truncates, so 11 months gives 0 years.
				switch (i_period)
				{
					case CFPeriod.Month:
						retVal = months;
						break;
					case CFPeriod.TwoMonths:
						retVal = months / 2;
						break;
					case CFPeriod.Quarter:
						retVal = months / 3;
						break;
					case CFPeriod.HalfYear:
						retVal = months / 6;
						break;
					case CFPeriod.Year:
						retVal = months / 12;
						break;
				}
			}
			else
			{
				TimeSpan ts = i_to.Subtract(i_from);
				switch (i_period)
				{
					case CFPeriod.Day:
						retVal = ts.Days;
						break;
					case CFPeriod.Week:
						retVal = ts.Days / 7;
						break;
					case CFPeriod.TwoWeeks:
						retVal = ts.Days / 14;
						break;
					case CFPeriod.ThreeWeeks:
						retVal = ts.Days / 21;
						break;
					case CFPeriod.FourWeeks:
						retVal = ts.Days / 28;
						break;
				}
			}

			return retVal;
		}

		public static string GetWeekDayShort (DateTime i_date) 
		{
			return System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)i_date.DayOfWeek];
		}

		/// <summary>
		/// Approximate: the day difference counts as thirtieths of a month, so 15 Jan to 30 Mar
		/// gives 2 + 15/30 = 2.5.
		/// </summary>
		public static double GetMonthsBetween (DateTime i_from, DateTime i_to) 
		{
			int yearDiff = i_to.Year - i_from.Year;
			int monthDiff = i_to.Month - i_from.Month;
			int dayDiff = i_to.Day - i_from.Day;

			return 12 * yearDiff + monthDiff + dayDiff / 30.0;
		}

		/// <summary>
		/// Approximate: 52.2 weeks per year of difference plus the day-of-year gap over 7, so 1 Jan
		/// to 15 Jan of one year gives 2.
		/// </summary>
		public static double GetWeeksBetween (DateTime i_from, DateTime i_to) 
		{
			int yearDiff = i_to.Year - i_from.Year;
			double doyDiff = i_to.DayOfYear - i_from.DayOfYear;

			// week = 7 days = 7 * 24 hrs
			return ((52.2) * yearDiff + doyDiff / 7);
		}

		public static string Date2Str (DateTime i_date)
		{
			return i_date.ToString("d");
		}

		public static DateTime Min (DateTime date1, DateTime date2) 
		{
			return ((date1 <= date2) ? date1 : date2);
		}
		public static DateTime Max (DateTime date1, DateTime date2) 
		{
			return ((date1 >= date2) ? date1 : date2);
		}

		/// <summary>
		/// dow indexes DayNames with Sunday as 0, whatever the culture's first day of week.
		/// </summary>
		public static string DayName (int dow) 
		{
			return Thread.CurrentThread.CurrentCulture.DateTimeFormat.DayNames[dow];
		}
		public static string AbbreviatedDayName (int dow) 
		{
			return Thread.CurrentThread.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[dow];
		}

		/// <summary>
		/// Numbers days from the culture's first day of week: with Monday first, Monday maps to 0
		/// and Sunday to 0 - 1 + 7 = 6.
		/// </summary>
		public static int DayOfWeek2Int (DayOfWeek dow) 
		{
            int iDow = (int)dow; 
            int iFowDow = (int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

            return (iFowDow <= iDow) ? iDow - iFowDow : iDow - iFowDow + 7;
		}
		/// <summary>
		/// Inverse of DayOfWeek2Int: with Monday first, 6 gives 1 + 6 - 7 = 0, Sunday.
		/// </summary>
		public static DayOfWeek Int2DayOfWeek (int num)
		{
            int iFowDow = (int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int i = ((iFowDow + num) < 7) ? (num + iFowDow) : (num + iFowDow - 7);
            return (DayOfWeek)i;
		}
	}
}
