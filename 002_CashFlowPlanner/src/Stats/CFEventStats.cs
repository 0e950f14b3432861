/*
 * Holds the figures for one named event within a list's stats: its sum as a share of the parent
 * list's sum, and its sum averaged per month and per week over the parent's From–To range. Sorting
 * puts the largest sums first and breaks ties by name.
 */
using System;
using CashFlowPlanner.Model;


namespace CashFlowPlanner.Stats
{
//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------

public class CFEventStats : StatsBase, IComparable<CFEventStats>
{

public CFEventStats(CFEventListStats i_ParentListStats)
{
	m_ParentListStats = i_ParentListStats;
}

public string EventName
{
	get
	{
		return m_EventName;
	}
	set
	{
		m_EventName = value;
	}
}

public int Percent
{
	get
	{
		if (m_ParentListStats.Sum == 0.0d)
			return 0;

		// Example: Sum 250 of a parent Sum 1000 gives 25; a zero parent sum gives 0 instead of a
		// division by zero.
		return (int)Math.Round(this.Sum * 100 / m_ParentListStats.Sum);
	}
}

public string PercentStr
{
	get
	{
		return Percent + "%";
	}
}

public int AvgPerMonth
{
	get
	{
		double months = DateUtil.GetMonthsBetween(m_ParentListStats.Settings.From, m_ParentListStats.Settings.To);

		// GetMonthsBetween yields whole months here, so the check returns 0 when the range spans
		// less than a month.
		if (Math.Abs(months) < 0.03) // if days time interval, get 0 months
			return 0;

		return (int)Math.Round(Sum / months);
	}
}

public int AvgPerWeek
{
	get
	{
		double weeks = DateUtil.GetWeeksBetween(m_ParentListStats.Settings.From, m_ParentListStats.Settings.To);

		if (Math.Abs(weeks) < 0.1) // if days time interval, get 0 weeks
			return 0;

		return (int)Math.Round(Sum / weeks);
	}
}

public int CompareTo(CFEventStats other)
{
	// Reversed order: the larger Sum compares as smaller, so a sort puts it first, and equal sums
	// fall back to ascending names.
	if ( Sum < other.Sum )
		return 1;
	
	if ( Sum > other.Sum )
		return -1;

	return EventName.CompareTo(other.EventName);
}


//-------------------------------------------------

private string m_EventName;

private CFEventListStats m_ParentListStats;

}; // CFEventStats


//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------
//-------------------------------------------------
}; // namespace CashFlowPlanner.Stats
