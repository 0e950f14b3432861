/*
 * Checks how the main account orders its events, carries running balances through them and reacts
 * when events are added, edited, moved and removed, using the plan and helpers of PlanTest.
 * Balance adjusters set the running balance instead of adding to it, so each test reads balances
 * on both sides of them. The last test reads private delegate fields by reflection to count the
 * handlers that are subscribed.
 */
using System;
using System.Linq;
using System.Reflection;
using CashFlowPlanner.Model;
using Xunit;

namespace Model.Tests
{
	public class AccountTests : PlanTest
	{
		[Fact]
		public void EventsKeepDateOrderAndRunningBalances()
		{
			int raised = 0;
			Acc.OnCurBalanceChange += () => raised++;
			CFEvent start = Start;
			CFEvent food = Add(CFDirection.Expense, "Food", 30.25, Today.AddDays(2));
			CFEvent pay = Add(CFDirection.Income, "Salary", 100, Today.AddDays(-3));
			CFEvent adj = Adjust("500", Today.AddDays(1));
			Start.BalanceEditString = "1000";

			// By date the order is pay (-3 days), the start adjuster (today), adj (+1), food (+2).
			// Balances run 100, then 1000 and 500 as set by the two adjusters, then 500 - 30.25 =
			// 469.75.
			Assert.Equal(new[] { pay, start, adj, food }, Acc.Events);
			Assert.Equal(new[] { 100, 1000, 500, 469.75 }, Acc.Events.Select(e => e.BalanceDouble));
			Assert.Same(start, Acc.CurrentBalanceEvent);
			Assert.Equal(1000, Acc.CurrentBalance);
			Assert.Equal(4, raised);
		}

		[Fact]
		public void RemoveAndMoveUpdateOrderAndBalances()
		{
			CFEvent a = Add(CFDirection.Income, "Salary", 100, Today.AddDays(1));
			CFEvent b = Add(CFDirection.Expense, "Food", 40, Today.AddDays(1));
			CFEvent c = Add(CFDirection.Expense, "Food", 10, Today.AddDays(2));
			Assert.True(Acc.CanMoveEventForward(a));
			Assert.False(Acc.CanMoveEventForward(b)); // the next event has another date
			Assert.False(Acc.CanMoveEventBackward(a)); // so has the one before

			// Moving a past b, which has the same date, gives Start, b, a, c and returns a's new
			// index. Balances become -40, then -40 + 100 = 60, then 60 - 10 = 50.
			Assert.Equal(2, Acc.MoveEventForward(a));
			Assert.Equal(new[] { -40, 60.0, 50 }, new[] { b, a, c }.Select(e => e.BalanceDouble));
			Assert.Equal(1, Acc.MoveEventBackward(a));
			Assert.Equal(new[] { Start, a, b, c }, Acc.Events);

			// The call returns b's index before removal, and c then holds 100 - 10 = 90.
			Assert.Equal(2, Acc.RemoveEvent(b, true, false));
			Assert.Equal(new[] { Start, a, c }, Acc.Events);
			Assert.Equal(90, c.BalanceDouble);
		}

		[Fact]
		public void EditedEventMovesToItsDateAndAnAdjusterAfterItAbsorbsTheChange()
		{
			CFEvent rent = Add(CFDirection.Expense, "Mortgage", 300, Today.AddDays(1));
			CFBalanceAdjuster adj = Adjust("1000", Today.AddDays(5));
			CFEvent food = Add(CFDirection.Expense, "Food", 50, Today.AddDays(6));

			rent.AmountDouble = 200;
			Assert.Equal(-200, rent.BalanceDouble);
			Assert.Equal(950, food.BalanceDouble);

			// Once rent is dated after the adjuster at +5, the adjuster's amount is 1000 from a
			// balance of 0 instead of 1200 from -200, and rent lands at 950 - 200 = 750.
			rent.Date = Today.AddDays(7);
			Assert.Equal(new[] { Start, adj, food, rent }, Acc.Events);
			Assert.Equal(1000, adj.AmountDouble);
			Assert.Equal(750, rent.BalanceDouble);
		}

		[Fact]
		public void AwakeAfterRead_AnyNumberOfTimes_LeavesOneFilteredListAndOneOfEachHandler()
		{
			// Calling it twice checks that wiring after a read does not stack handlers.
			Plan.AwakeAfterRead();
			Plan.AwakeAfterRead();
			Assert.Single(Handlers(Acc.Filter, "m_OnShrink"));
			Assert.Single(Handlers(Acc, "m_OnCurBalanceChange"));
			Assert.Single(Handlers(Plan.TypeList, "m_OnDeleteEventType"));
			Assert.Equal(2, Handlers(Plan.TypeList, "m_OnAddEventType").Length); // the plan's and the statistics filter's
		}

		/// <summary>
		/// Reads a private instance delegate field by name and returns its subscribers. A field
		/// with no subscriber is null, so the call throws rather than return an empty array.
		/// </summary>
		static Delegate[] Handlers(object i_owner, string i_field)
		{
			return ((Delegate)i_owner.GetType().GetField(i_field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(i_owner)).GetInvocationList();
		}
	}
}
