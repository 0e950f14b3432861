/*
 * Date helpers for the planner: a replaceable "today", stepping a date by a recurring period,
 * counting periods or rough months and weeks between two dates, and culture-dependent day names
 * and week-day numbering. Today reads the shared static m_fakeDate, which SetFakeDate and
 * ResetFakeDate change for every caller. IncrementDate and GetPeriodsBetween both branch on
 * CFPeriod, splitting day-based periods from month-based ones.
 */
using System;
using System.Threading;

using CashFlowPlanner.Utils;


namespace CashFlowPlanner.Model
{


public static class DateUtil
{


/// <summary>
/// Sentinel for "no date"; m_fakeDate holds it when no fake date is active, so passing it to
/// SetFakeDate acts like ResetFakeDate.
/// </summary>
public static readonly DateTime EmptyDate = DateTime.MinValue;

public static readonly DateTime MinDate = new DateTime(2000, 1, 1);

public static readonly DateTime MaxDate = new DateTime(2100, 1, 1);

/// <summary>
/// Static and shared by all callers, so a fake date set anywhere changes Today everywhere until
/// reset.
/// </summary>
private static DateTime m_fakeDate = EmptyDate;


//-------------------------------------------------


public static void SetFakeDate( DateTime fd )
{
	m_fakeDate = fd;
}


//-------------------------------------------------


public static void ResetFakeDate()
{
	m_fakeDate = EmptyDate;
}


//-------------------------------------------------


public static DateTime Today
{
	get
	{
		// A fake date is returned as stored, without dropping its time part; the real date is
		// truncated to midnight.
		if ( m_fakeDate == EmptyDate )
			return DateTime.Today.Date;
		else
			return m_fakeDate;
	}
}


//-------------------------------------------------


public static DateTime IncrementDate(DateTime i_date, CFPeriod i_period, int i_iteration, int dayNum=0)
{
	// Steps i_date by i_iteration periods, then for month-based periods moves the day forward to
	// dayNum when AddMonths clamped it to a shorter month.
	DateTime res;

	switch ( i_period )
	{
	case CFPeriod.Day:
	{
		res = i_date.AddDays(1*i_iteration);
		break;
	}
	case CFPeriod.Week:
	{
		res = i_date.AddDays(7*i_iteration);
		break;
	}
	case CFPeriod.TwoWeeks:
	{
		res = i_date.AddDays(14*i_iteration);
		break;
	}
	case CFPeriod.Month:
	{
		res = i_date.AddMonths(1*i_iteration);
		break;
	}
	case CFPeriod.TwoMonths:
	{
		res = i_date.AddMonths(2*i_iteration);
		break;
	}
	case CFPeriod.Quarter:
	{
		res = i_date.AddMonths(3*i_iteration);
		break;
	}
	default:
	{
		throw new NotSupportedException("Cannot increment on period: " + i_period);
	}
	}


	switch (i_period)
	{
	case CFPeriod.Month:
	case CFPeriod.TwoMonths:
	case CFPeriod.Quarter:
	{
		// Example: i_date Feb 28, Month, i_iteration 1, dayNum 31 gives Mar 28, and 31 fits March,
		// so the result is Mar 31. Jan 31 with dayNum 31 gives Feb 28, and 31 does not fit, so it
		// stays at the month's last day.
		if (dayNum > 0 && res.Day < dayNum)
		{

			if (dayNum <= DateTime.DaysInMonth(res.Year, res.Month))
				res = new DateTime(res.Year, res.Month, dayNum);
			else
				res = new DateTime(res.Year, res.Month, DateTime.DaysInMonth(res.Year, res.Month));
		}
		break;
	}
	}
	return res;
} // IncrementDate


//-------------------------------------------------


public static int GetPeriodsBetween(DateTime i_from, DateTime i_to, CFPeriod i_period)
{
	int res = 0;

	if ( PeriodUtil.IsMonthPeriod(i_period) )
	{
		MonthYear d1 = new MonthYear(i_from);
		MonthYear d2 = new MonthYear(i_to);
		
		int nmonths = MonthYear.GetMonthsBetween(d1, d2);
		
		// Calendar months can overshoot: Jan 31 to Mar 15 counts 2, but Jan 31 plus 2 months is
		// Mar 31, past i_to, so only 1 whole month is counted.
		DateTime startdate = i_from.AddMonths(nmonths);
		
		if ( i_to < startdate )
			-- nmonths;
		
		switch ( i_period )
		{
		case CFPeriod.Month:
		{
			res = nmonths;
			break;
		}
		case CFPeriod.TwoMonths:
		{
			// Integer division keeps only whole periods: 5 months are 2 two-month periods and 1
			// quarter.
			res = nmonths / 2;
			break;
		}
		case CFPeriod.Quarter:
		{
			res = nmonths / 3;
			break;
		}
		}
	}
	else
	{
		TimeSpan ts = i_to.Subtract(i_from);

		switch ( i_period )
		{
		case CFPeriod.Day:
		{
			// TimeSpan.Days counts only whole days; a period that no case here matches leaves res
			// at 0.
			res = ts.Days;
			break;
		}
		case CFPeriod.Week:
		{
			res = ts.Days / 7;
			break;
		}
		case CFPeriod.TwoWeeks:
		{
			res = ts.Days / 14;
			break;
		}
		}
	}

	return res;
}


//-------------------------------------------------


public static string GetWeekDayShort(DateTime i_date)
{
	return Thread.CurrentThread.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)i_date.DayOfWeek];
}


//-------------------------------------------------


public static double GetMonthsBetween(DateTime i_from, DateTime i_to)
{
	// Integer arithmetic: ndays/30 is non-zero only for a day difference of ±30, so Jan 15 to Mar
	// 10 gives 0 + 2 + (-5/30 = 0) = 2.
	int nyears = i_to.Year - i_from.Year;
	int nmonths = i_to.Month - i_from.Month;
	int ndays = i_to.Day - i_from.Day;
	
	// Days loose their meaning because we don't count 30 days a month
	return 12*nyears + nmonths + ndays/30;
}


//-------------------------------------------------


public static double GetWeeksBetween(DateTime i_from, DateTime i_to)
{
	int nyears = i_to.Year - i_from.Year;
	double ndays = i_to.DayOfYear - i_from.DayOfYear;
	
	// Example: Dec 25, 2023 to Jan 8, 2024 gives 52.2 * 1 + (8 - 359) / 7 ≈ 2.06 weeks.
	return 52.2*nyears + ndays/7;
}


//-------------------------------------------------


public static string Date2Str(DateTime i_date)
{
	return i_date.ToString("d");
}


//-------------------------------------------------


public static DateTime Min(DateTime date1, DateTime date2)
{
	// On equal dates both Min and Max return date1.
	return (date1 <= date2) ? date1 : date2;
}


//-------------------------------------------------


public static DateTime Max(DateTime date1, DateTime date2)
{
	return (date1 >= date2) ? date1 : date2;
}


//-------------------------------------------------


public static string DayName(int dow)
{
	// DayNames starts at Sunday, so dow must be 0..6 in DayOfWeek order, not the culture-relative
	// number from DayOfWeek2Int.
	return Thread.CurrentThread.CurrentCulture.DateTimeFormat.DayNames[dow];
}




//-------------------------------------------------

/// <summary>
/// Convert DayOfWeek to 0 .. 6. Depends on current culture
/// </summary>
public static int DayOfWeek2Int(DayOfWeek dow)
{
	int thisDay = (int)dow;
	int beginofWeek = (int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
	// Example with Monday as first day: Sunday (0) gives 0 - 1 + 7 = 6 and Wednesday (3) gives 2.
	return (thisDay >= beginofWeek) ? thisDay - beginofWeek : thisDay - beginofWeek + 7;
}

//-------------------------------------------------

/// <summary>
/// Convert 0 .. 6 to DayOfWeek. Uses current culture
/// </summary>
public static DayOfWeek Int2DayOfWeek(int num)
{
	int beginofWeek = (int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
	// Inverse of DayOfWeek2Int: with Monday first, 6 gives 6 + 1 - 7 = 0, which is Sunday.
	int thisDay = (beginofWeek + num < 7) ? num + beginofWeek : num + beginofWeek - 7;
	return (DayOfWeek)thisDay;
}


}; // class DateUtil


}; // namespace CashFlowPlanner.Model
