/*
 * Collects one calendar month's income and expense sums from events and keeps the balance of the
 * latest-dated event added, which becomes the month's end balance. AddEvent routes each event to
 * the income or expense StatsBase by direction and then offers its balance to pushBalance.
 * Instances sort by month.
 */
using System;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using DateUtil = CashFlowPlanner.Utils.DateUtil;


namespace CashFlowPlanner.Stats
{
//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------

public class CFMonthStats : IComparable<CFMonthStats>
{

public MonthYear Month
{
	get
	{
		return m_MonthYear;
	}
	set
	{
		m_MonthYear = value;
	}
}


//-------------------------------------------------


public string MonthStr
{
	get
	{
		return m_MonthYear.MonthStr;
	}
}


//-------------------------------------------------


public string MonthStrLong
{
	get
	{
		return m_MonthYear.MonthStrLong;
	}
}


//-------------------------------------------------


public StatsBase IncomeStats
{
	get
	{
		return m_IncomeStats;
	}
}


//-------------------------------------------------


public StatsBase ExpenseStats
{
	get
	{
		return m_ExpenseStats;
	}
}



//-------------------------------------------------


public double IncomeSum
{
	get
	{
		return m_IncomeStats.Sum;
	}
}

//-------------------------------------------------


public double ExpenseSum
{
	get
	{
		return m_ExpenseStats.Sum;
	}
}


//-------------------------------------------------


public double Margin
{
	get
	{
		// Income minus expense for the month; a negative value means the month spent more than it
		// earned.
		return m_IncomeStats.Sum - m_ExpenseStats.Sum;
	}
}

//-------------------------------------------------


public double EndBalance
{
	get
	{
		return m_Balance;
	}
}


//-------------------------------------------------


public void AddEvent(CFEvent i_event)
{
	// An event with any other direction adds to neither sum but still offers its balance below.
	if ( i_event.Direction == CFDirection.Income )
		IncomeStats.AddAmount(i_event.AmountDouble);
	else
	if ( i_event.Direction == CFDirection.Expense )
		ExpenseStats.AddAmount(i_event.AmountDouble);

	pushBalance(i_event.BalanceDouble, i_event.Date);
}


//-------------------------------------------------


private void pushBalance(double balance, DateTime date)
{
	// If the date of event is greater or equal then the date of last added
	// balance, then save the balance
	if ( date >= m_BalanceDate )
	{
		m_Balance = balance;
		
		m_BalanceDate = date;
	}
}


//-------------------------------------------------


public int CompareTo( CFMonthStats other )
{
	// Delegates to MonthYear, which orders by year and then by month number.
	return Month.CompareTo(other.Month);
}


//-------------------------------------------------


private MonthYear m_MonthYear;

private double m_Balance;

private StatsBase m_IncomeStats = new StatsBase();

private StatsBase m_ExpenseStats = new StatsBase();

/// <summary>
/// Starting point for the date check in pushBalance; this DateUtil is the alias to
/// CashFlowPlanner.Utils, not the Model one.
/// </summary>
private DateTime m_BalanceDate = DateUtil.MinDate;



}; // CFMonthStats


//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------
}; // namespace CashFlowPlanner.Stats
