/*
 * Checks CFStats.Recalc against a fixed set of events, and checks StatsFilterUILogic driving its
 * date wrappers. Stats read the account through the settings' date range and filter. Excluded
 * types and adjusters drop out of the lists, but balances still come from the account. Bind lets
 * the UI logic run without controls: it stores each wrapper's value and raises its handler when
 * the value changes, which lets one checkbox clear another as in the UI test.
 */
using System;
using System.Linq;
using CashFlowPlanner.Model;
using CashFlowPlanner.Stats;
using CashFlowPlanner.UILogic;
using CashFlowPlanner.Utils.UIWrappers;
using Xunit;

namespace Model.Tests
{
	public class StatsTests : PlanTest
	{
		[Fact]
		public void RecalcGivesTypeListsMonthsAndBalancesThroughTheFilter()
		{
			Add(CFDirection.Income, "Salary", 1000, new DateTime(2024, 1, 10));
			Add(CFDirection.Income, "Salary", 2000, new DateTime(2024, 2, 1));
			Add(CFDirection.Expense, "Food", 300, new DateTime(2024, 2, 10));
			Add(CFDirection.Expense, "Mortgage", 800, new DateTime(2024, 3, 1));
			Add(CFDirection.Expense, "Food", 100, new DateTime(2024, 3, 5));
			Add(CFDirection.Expense, "Travel", 200, new DateTime(2024, 4, 2)); // a type made after the plan
			Add(CFDirection.Income, "Reimbursement", 500, new DateTime(2024, 4, 30));
			Add(CFDirection.Expense, "Food", 50, new DateTime(2024, 5, 1));
			Add(CFDirection.Expense, "Gift", 0, new DateTime(2024, 3, 2)); // a zero amount adds no row
			CFStatsSettings settings = Plan.StatsSettings;
			settings.From = new DateTime(2024, 2, 1);
			settings.To = new DateTime(2024, 4, 30);
			settings.Filter.IncludeAdjusters = false;
			settings.Filter.RemoveEventType(CFDirection.Expense, "Mortgage");

			CFStats stats = new CFStats();
			stats.Recalc(Acc, settings);
			// The balance before 1 February is the January salary. At 30 April it is today's zero
			// adjuster plus 500 - 200 = 300.
			Assert.Equal(1000, stats.StartBalance);
			Assert.Equal(300, stats.EndBalance); // today's adjuster set the balance to 0
			// The sums 2000 and 500 give 80% and 20% of 2500, and Food is 300 + 100. Each average
			// here is half its sum.
			Assert.Equal("Salary 2000 80% 1000,Reimbursement 500 20% 250", Lines(stats.IncomeStats));
			Assert.Equal("Food 400 67% 200,Travel 200 33% 100", Lines(stats.ExpenseStats));
			// Incomes of 2500 less expenses of 600, with the excluded Mortgage left out.
			Assert.Equal(1900, stats.Margin);
			// One row per month from February to April: 1000 + 2000 - 300 = 2700, then 0 after the
			// March adjuster, then 300.
			Assert.Equal(new[] { 2700, 0, 300.0 }, stats.MonthsStats.TheList.Select(m => m.EndBalance));
			Assert.Equal(new[] { 2000, 0, 500.0 }, stats.MonthsStats.TheList.Select(m => m.IncomeSum));

			// No settings: empty stats.
			stats.Recalc(Acc, null);
			Assert.True(stats.MonthsStats.IsEmpty && stats.IncomeStats.IsEmpty);
		}

		static string Lines(CFEventListStats list)
		{
			return string.Join(",", list.TheList.Select(s => s.EventName + " " + s.Sum + " " + s.PercentStr + " " + s.AvgPerMonth));
		}

		/// <summary>Stands for a control: it raises its change handler only when its value changes.</summary>
		static void Bind<T>(ValueWrapper<T> wrapper, Action changed)
		{
			T value = default(T);
			wrapper.GetValue += () => value;
			// Starting from default(T), the handler runs only when the new value differs, so a
			// setter called by the logic with an unchanged value raises nothing.
			wrapper.SetValue += v => { bool differs = !Equals(value, v); value = v; if (differs) changed(); };
		}

		[Fact]
		public void StatsFilterUILogicDrivesItsWrappers()
		{
			Add(CFDirection.Income, "Salary", 10, new DateTime(2023, 11, 5));
			Add(CFDirection.Expense, "Food", 10, new DateTime(2024, 6, 1));
			StatsFilterUILogic ui = new StatsFilterUILogic();
			ui.Account = Acc;
			ui.Settings = Plan.StatsSettings;
			Bind(ui.StatFromDTPicker, ui.StatFromDate_ValueChanged);
			Bind(ui.StatToDTPicker, ui.StatToDate_ValueChanged);
			Bind(ui.Jan1stCBox, ui.Jan1stCBox_CheckedChanged);
			Bind(ui.Dec31stCBox, ui.Dec31stCBox_CheckedChanged);
			Bind(ui.FromTodayCBox, ui.FromTodayCBox_CheckedChanged);
			Bind(ui.ToTodayCBox, ui.ToTodayCBox_CheckedChanged);
			Bind(ui.OnlyPastCBox, ui.OnlyPastCBox_CheckedChanged);
			Bind(ui.OnlyFutureCBox, ui.OnlyFutureCBox_CheckedChanged);
			ui.Data2UI(); // this year's Jan 1st to Dec 31st
			Assert.True(ui.Jan1stCBox.Checked && ui.Dec31stCBox.Checked);

			// Only past spans the earliest event to today and clears the year-end boxes.
			ui.OnlyPastCBox.Checked = true;
			Assert.Equal(new DateTime(2023, 11, 5), Plan.StatsSettings.From);
			Assert.Equal(Today, Plan.StatsSettings.To);
			Assert.False(ui.Jan1stCBox.Checked || ui.Dec31stCBox.Checked);

			// Only future spans today to the latest event and clears Only past.
			ui.OnlyFutureCBox.Checked = true;
			Assert.Equal(Today, Plan.StatsSettings.From);
			Assert.Equal(new DateTime(2024, 6, 1), Plan.StatsSettings.To);
			Assert.False(ui.OnlyPastCBox.Checked);

			ui.Dec31stCBox.Checked = true;
			Assert.Equal(new DateTime(2024, 12, 31), Plan.StatsSettings.To);
			Assert.False(ui.OnlyFutureCBox.Checked);

			// A date picked by hand that equals 1 January checks the matching box.
			ui.StatFromDTPicker.Value = new DateTime(2024, 1, 1); // picked by hand
			Assert.True(ui.Jan1stCBox.Checked);
			ui.ToTodayCBox.Checked = true;
			Assert.Equal(Today, Plan.StatsSettings.To);
			Assert.False(ui.Dec31stCBox.Checked);
		}
	}
}
