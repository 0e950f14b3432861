/*
 * Checks the account's event filter. The tests cover how the filtered list and its indexes follow
 * each change to the filter, to events and to event types, and how each criterion behaves at its
 * edges. They also cover how event types are created and renamed. The theory applies one filter
 * setting per row to the same three events plus the plan's start adjuster. Renames are followed
 * through to the filtered list and to CFStats.
 */
using System;
using System.Linq;
using CashFlowPlanner.Model;
using CashFlowPlanner.Stats;
using Xunit;

namespace Model.Tests
{
	public class FilterTests : PlanTest
	{
		[Fact]
		public void FilterChangesUpdateFilteredEventsAtOnce()
		{
			CFEvent pay = Add(CFDirection.Income, "Salary", 100, Today.AddDays(-1));
			CFEvent food = Add(CFDirection.Expense, "Food", 20, Today.AddDays(1));
			CFEvent rent = Add(CFDirection.Expense, "Mortgage", 500, Today.AddDays(2));
			Acc.Filter.IsOn = true;
			Acc.Filter.MinAmount = 50;
			// Adjusters pass whatever the minimum amount, so the zero start adjuster stays while
			// the 20 food expense drops out.
			Assert.Equal(new[] { pay, Start, rent }, Acc.FilteredEvents);
			Assert.Equal(2, rent.FilteredIndex);
			Assert.Equal(-1, food.FilteredIndex);
			// Index 1 is the start adjuster, which is the current balance event. Once adjusters
			// are hidden it has no filtered index, hence -1.
			Assert.Equal(1, Acc.GetCurFilteredEventIndex());

			Acc.Filter.IncludeAdjusters = false;
			Assert.Equal(-1, Acc.GetCurFilteredEventIndex());
			CFEvent gift = Add(CFDirection.Income, "Salary", 60, Today.AddDays(1));
			Assert.Equal(new[] { pay, gift, rent }, Acc.FilteredEvents);
			// Raising food to 80 lets it pass. It sorts before gift, which has the same date but
			// was added later.
			food.AmountDouble = 80;
			Assert.Equal(new[] { pay, food, gift, rent }, Acc.FilteredEvents);

			Acc.Filter.IsOn = false;
			Assert.Equal(Acc.Events, Acc.FilteredEvents);
		}

		/// <summary>
		/// Stands for no bound: the theory turns it into DateUtil.EmptyDate instead of a day
		/// offset.
		/// </summary>
		const int Open = 99;

		[Theory]
		[InlineData("", 1, Open, 0, true, true, "", "Lunch,rent")]
		[InlineData("", Open, 0, 0, true, true, "", "pay,adj")]
		[InlineData("lun", Open, Open, 0, true, true, "", "Lunch")]
		[InlineData("MORT", Open, Open, 0, true, true, "", "rent")]
		[InlineData("", Open, Open, 0, true, false, "", "adj,Lunch,rent")]
		[InlineData("", Open, Open, 0, true, true, "Food", "pay,adj,rent")]
		public void FilterEdgeCases(string search, int from, int to, int min, bool adjusters, bool incomes, string unselected, string expected)
		{
			Add(CFDirection.Income, "Salary", 100, Today.AddDays(-1), "pay");
			Add(CFDirection.Expense, "Food", 20, Today.AddDays(1), "Lunch");
			Add(CFDirection.Expense, "Mortgage", 500, Today.AddDays(2), "rent");
			CFEventFilter f = Acc.Filter;
			f.IsOn = true;
			f.SearchText = search;
			f.From = (from == Open) ? DateUtil.EmptyDate : Today.AddDays(from);
			f.To = (to == Open) ? DateUtil.EmptyDate : Today.AddDays(to);
			f.MinAmount = min;
			f.IncludeAdjusters = adjusters;
			f.IncludeIncomes = incomes;
			// In rows with an empty name no type is removed, so Food events still show.
			f.RemoveEventType(CFDirection.Expense, unselected);
			// Reading the rows: From +1 drops pay and today's adjuster, and To 0 keeps events up
			// to today. Search text matches the description or the type name in any case. Hiding
			// incomes drops pay.
			Assert.Equal(expected, string.Join(",", Acc.FilteredEvents.Select(e => (e is CFBalanceAdjuster) ? "adj" : e.Description)));
		}

		[Fact]
		public void EventTypesAddRenameAndGetOrCreate()
		{
			CFEventTypeList types = Plan.TypeList;
			string added = null, oldName = null;
			types.OnAddEventType += (dir, t) => added = dir + ":" + t.Name;
			CFEventType travel = types.GetOrCreateType(CFDirection.Expense, "Travel");
			Assert.Equal("Expense:Travel", added);
			// A second request for the same direction and name returns the existing instance.
			Assert.Same(travel, types.GetOrCreateType(CFDirection.Expense, "Travel"));
			Assert.Contains(travel, types.EventTypes(CFDirection.Expense));
			Assert.DoesNotContain(types.IncomeEventTypes, t => t.Name == "Travel");
			Assert.True(Plan.Modified);

			CFEvent food = Add(CFDirection.Expense, "Food", 40, Today);
			Acc.Filter.IsOn = true;
			CFEventType foodType = food.EventType;
			foodType.EventTypeChanged += (old, t) => oldName = old;
			foodType.Name = "Groceries";
			Assert.Equal("Food", oldName);
			Assert.Equal("Groceries", food.EventTypeName);
			Acc.Filter.MinAmount = 1; // the renamed type's events pass the filter and count in the stats
			Assert.Contains(food, Acc.FilteredEvents);
			CFStats stats = new CFStats();
			stats.Recalc(Acc, Plan.StatsSettings);
			Assert.Equal("Groceries", stats.ExpenseStats.TheList[0].EventName);
		}
	}
}
