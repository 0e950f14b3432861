/*
 * A mutable month-and-year value with ordering, equality and hashing based on both fields, plus
 * culture-dependent month names and month arithmetic. Either field can be set directly or from a
 * DateTime; Increment steps to the next month, rolling over the year after December.
 */
using System;
using System.Threading;


namespace CashFlowPlanner.Utils
{

public class MonthYear : IComparable<MonthYear>, IEquatable<MonthYear>
{


public MonthYear()
{
}


/// <summary>
/// Argument order is month first, then year.
/// </summary>
public MonthYear(int month, int year)
{
	m_MonthNum = month;
	m_Year = year;
}


public MonthYear(DateTime date)
{
	SetFromDate(date);
}


//-------------------------------------------------


public void SetFromDate(DateTime date)
{
	MonthNum = date.Month;
	Year = date.Year;
}


//-------------------------------------------------


public System.Boolean ContainsDate(DateTime date)
{
	return ((MonthNum == date.Month) && (Year == date.Year));
}


//-------------------------------------------------


public int MonthNum
{
	get
	{
		return m_MonthNum;
	}
	set
	{
		m_MonthNum = value;
	}
}


//-------------------------------------------------


public int Year
{
	get
	{
		return m_Year;
	}
	set
	{
		m_Year = value;
	}
}


//-------------------------------------------------


public string MonthStr
{
	get
	{
		// Month names are indexed by MonthNum - 1, so MonthNum must be 1..12.
		return Thread.CurrentThread.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[MonthNum - 1] + ", " + Year;
	}
}


//-------------------------------------------------


public string MonthStrLong
{
	get
	{
		return Thread.CurrentThread.CurrentCulture.DateTimeFormat.MonthNames[MonthNum - 1] + ", " + Year;
	}
}


//-------------------------------------------------


public void Increment()
{
	// December goes to January of the next year, for example 12/2023 becomes 1/2024.
	if ( m_MonthNum < 12 )
		++ m_MonthNum;
	else
	{
		++ m_Year;
		m_MonthNum = 1;
	}
}


//-------------------------------------------------


public static int GetMonthsBetween( MonthYear my1, MonthYear my2 )
{
	// Example: 11/2023 to 2/2024 gives 1 * 12 + (2 - 11) = 3; a later my1 gives a negative count.
	return (my2.Year - my1.Year) * 12 + (my2.MonthNum - my1.MonthNum);
} // GetMonthsBetween


//-------------------------------------------------


public int CompareTo( MonthYear other)
{
	int res = this.Year.CompareTo(other.Year);

	if (res == 0)
		res = this.MonthNum.CompareTo(other.MonthNum);

	return res;
}


//-------------------------------------------------


public override bool Equals(object obj)
{
	return this.Equals((MonthYear)obj);
}


//-------------------------------------------------


public bool Equals(MonthYear other)
{
	return (this.Year.Equals(other.Year) && this.MonthNum.Equals(other.MonthNum));
}


//-------------------------------------------------


public override int GetHashCode()
{
	// For example, March 2024 hashes to 202403; for months 1..12 each month-year gets its own
	// value, matching Equals.
	return Year * 100 + MonthNum;
}


//-------------------------------------------------


private int m_MonthNum;

private int m_Year;


}; // class MonthYear


}; // namespace CashFlowPlanner.Utils
