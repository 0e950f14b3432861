/*
 * Recomputes an account's statistics for a settings range: income and expense lists, per-month
 * stats, and the balances at the start and end of the range. Recalc resets all three collections,
 * walks the account's events from the index returned for From up to the first event after To, then
 * completes each collection.
 */
using CashFlowPlanner.Model;


namespace CashFlowPlanner.Stats
{
public class CFStats
{

public double Margin
{
	get
	{
		return IncomeStats.Sum - ExpenseStats.Sum;
	}
}


//-------------------------------------------------


public int StartBalance
{
	get;
	private set;
}


//-------------------------------------------------

public int EndBalance
{
	get;
	private set;
}



//-------------------------------------------------


public void Recalc( CFAccount i_account, CFStatsSettings i_settings )
{
	// The reset runs before the null check, so a null account or settings still leaves the stats
	// empty.
	IncomeStats.Reset(i_settings);
	ExpenseStats.Reset(i_settings);
	MonthsStats.Reset(i_settings);
	
	if ( i_account == null || i_settings == null )
		return;
	
	
	// Let's add events
	int i = i_account.LowerBoundEventIndex(i_settings.From);
	
	// The start balance is taken from the event just before the first one walked, or 0 when there
	// is none.
	if ( i > 0 )
		StartBalance = i_account.Events[i-1].Balance;
	else
		StartBalance = 0;
	
	
	while ( i < i_account.Events.Count && i_account.Events[i].Date <= i_settings.To )
	{
		// Add the event into the stats
		if ( i_account.Events[i].Direction == CFDirection.Income )
			IncomeStats.AddEvent(i_account.Events[i]);
		else
		if ( i_account.Events[i].Direction == CFDirection.Expense )
			ExpenseStats.AddEvent(i_account.Events[i]);

		// Every walked event reaches MonthsStats whatever its direction.
		MonthsStats.AddEvent(i_account.Events[i]);

		++ i;
	}
	
	// With no events in range, i stays at its first index, so this takes the balance of the event
	// before From.
	if ( i > 0 )
		EndBalance = i_account.Events[i-1].Balance;
	else
		EndBalance = 0;


	// Complete all stats
	IncomeStats.Complete();
	ExpenseStats.Complete();
	MonthsStats.Complete();
}



//-------------------------------------------------


public CFEventListStats IncomeStats = new CFEventListStats();

public CFEventListStats ExpenseStats = new CFEventListStats();

public CFMonthListStats MonthsStats = new CFMonthListStats();



}; // class CFStats


}; // namespace CashFlowPlanner.Stats
