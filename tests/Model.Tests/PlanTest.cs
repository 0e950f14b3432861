/*
 * Base class for the model tests. Its constructor fixes the culture and today's date for both
 * DateUtil classes, makes a temporary folder and creates a new plan. Dispose resets the dates and
 * deletes the folder. The helpers build events, adjusters and recurrent series from the plan's
 * type list and add them to the main account. Dates renders a list of events as text that can be
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CashFlowPlanner.Model;
using Xunit;

// Both DateUtil classes keep the fake today in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Model.Tests
{
	/// <summary>
	/// Every test gets a new plan, today fixed at Friday 2024-03-15, the invariant culture and a
	/// folder of its own.
	/// </summary>
	public abstract class PlanTest : IDisposable
	{
		protected static readonly DateTime Today = new DateTime(2024, 3, 15);
		protected readonly CashFlowPlan Plan;
		/// <summary>
		/// A fresh GUID for each test instance keeps file tests from sharing paths.
		/// </summary>
		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "cfp-" + Guid.NewGuid().ToString("N"));

		protected PlanTest()
		{
			// Fixed so that number and date text such as 30.25 parses and formats the same on
			// every machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			DateUtil.SetFakeDate(Today);
			CashFlowPlanner.Utils.DateUtil.SetFakeDate(Today);
			Directory.CreateDirectory(Dir);
			// Created after the fake date is set, so its start adjuster falls on that fixed today.
			Plan = new CashFlowPlan();
		}

		public void Dispose()
		{
			DateUtil.ResetFakeDate();
			CashFlowPlanner.Utils.DateUtil.ResetFakeDate();
			Directory.Delete(Dir, true);
		}

		protected CFAccount Acc { get { return Plan.MainAccount; } }

		/// <summary>The new plan's own zero balance adjustment, dated today.</summary>
		protected CFBalanceAdjuster Start { get { return (CFBalanceAdjuster)Acc.Events.First(e => e is CFBalanceAdjuster); } }

		protected CFEvent Add(CFDirection dir, string type, double amount, DateTime date, string descr = "")
		{
			CFEvent ev = new CFEvent();
			ev.Date = date;
			ev.Direction = dir;
			ev.EventType = Plan.TypeList.GetOrCreateType(dir, type);
			ev.AmountDouble = amount;
			ev.Description = descr;
			Acc.AddEvent(ev, false);
			return ev;
		}

		protected CFBalanceAdjuster Adjust(string balance, DateTime date)
		{
			CFBalanceAdjuster adj = new CFBalanceAdjuster();
			adj.Date = date;
			adj.BalanceEditString = balance;
			Acc.AddEvent(adj, false);
			return adj;
		}

		/// <summary>
		/// Series are always Mortgage expenses. The numbers pick week days or month days, as the
		/// recurrence tests use them.
		/// </summary>
		protected CFRecurrent Rec(CFPeriod period, DateTime first, DateTime until, double amount, params int[] numbers)
		{
			CFRecurrent rec = new CFRecurrent();
			rec.Direction = CFDirection.Expense;
			rec.EventType = Plan.TypeList.GetOrCreateType(CFDirection.Expense, "Mortgage");
			rec.AmountDouble = amount;
			rec.Period = period;
			rec.FirstDate = first;
			rec.UntilDate = until;
			foreach (int n in numbers)
				rec.AddNumber(n);
			return rec;
		}

		protected static string Dates(IEnumerable<CFEvent> events)
		{
			return string.Join(",", events.Select(e => e.Date.ToString("yyyy-MM-dd")));
		}
	}
}
