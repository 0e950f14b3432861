/*
 * Checks recurrent series. The tests cover how many events a series creates in the account, how
 * past and future occurrences are previewed, updated and removed, and the dates each period gives
 * with chosen week days or month days. With today fixed at 2024-03-15, a weekly series from 14
 * days back to 14 days ahead gives 1, 8, 15, 22 and 29 March. The last test checks that setting
 * the projected occurrence count moves the until date.
 */
using System;
using System.Linq;
using CashFlowPlanner;
using CashFlowPlanner.Model;
using Xunit;

namespace Model.Tests
{
	public class RecurrentTests : PlanTest
	{
		[Fact]
		public void AddPreviewUpdateAndRemoveOnlyFuture()
		{
			CFRecurrent rec = Rec(CFPeriod.Week, Today.AddDays(-14), Today.AddDays(14), 50);
			Assert.StartsWith(CultResources.STR_Rec_EventsToCreate + " 5 (",
				CFRecurrentBase.GetCorrectDetails(null, rec, false, false));
			Plan.AddRecurrent(rec, false, true);
			Assert.Equal(5, Acc.Events.Count(e => e.Recurrent == rec));

			int n; string dates; double sum;
			// Today's occurrence counts as future, so only 1 and 8 March are passed.
			rec.PreviewPassedEvents(out n, out dates, out sum, 2); // today's counts as future only
			Assert.Equal(2, n);
			Assert.Equal(DateUtil.Date2Str(Today.AddDays(-14)) + ", " + DateUtil.Date2Str(Today.AddDays(-7)), dates);
			rec.PreviewPropagateRemove(out n, out dates, out sum, true, 9);
			// The three future occurrences of 50 sum to 150.
			Assert.Equal(150, sum);
			string details = CFRecurrentBase.GetCorrectDetails(rec, rec, true, false);
			Assert.Contains(CultResources.STR_Rec_EventsToDiscard + " 3 (", details);
			Assert.Contains(CultResources.STR_Rec_EventsToReCreate + " 3 (", details);

			rec.AmountDouble = 70;
			Plan.UpdateRecurrent(rec, true);
			Assert.Equal(new[] { 50, 50, 70, 70, 70.0 }, Acc.Events.Where(e => e.Recurrent == rec).Select(e => e.AmountDouble));
			// Past occurrences keep 50, and the three from today on take 70. The start adjuster
			// resets the balance to 0 before them, leaving 3 × -70 = -210.
			Assert.Equal(-210, Acc.LatestEvent.BalanceDouble); // the adjuster of today resets to 0

			Plan.RemoveRecurrent(rec, true);
			Assert.Empty(Plan.RecurrentEvents);
			// After removal the two passed events stay beside the start adjuster, but they are no
			// longer tied to the series.
			Assert.Equal("2024-03-01,2024-03-08,2024-03-15", Dates(Acc.Events));
			Assert.DoesNotContain(Acc.Events, e => e.IsRecurrent);
		}

		[Fact]
		public void OnlyFutureStartsTodayAndNoEventsWhenNotAsked()
		{
			CFRecurrent rec = Rec(CFPeriod.Day, Today.AddDays(-2), Today.AddDays(2), 10);
			Plan.AddRecurrent(rec, true, true);
			Assert.Equal("2024-03-15,2024-03-16,2024-03-17", Dates(Acc.Events.Where(e => e.IsRecurrent)));

			// With false as the last argument the series adds no events, so the count stays at the
			// first series' three.
			Plan.AddRecurrent(Rec(CFPeriod.Day, Today, Today.AddDays(2), 10), false, false);
			Assert.Equal(3, Acc.Events.Count(e => e.IsRecurrent));
		}

		/// <summary>
		/// A month day past a month's end falls on its last day, so 31 gives 29 February and 30
		/// April. The week numbers 1 and 4 pick Mondays and Thursdays. TwoWeeks with 2 takes
		/// Tuesdays every other week from the first date, giving 5 and 19 March.
		/// </summary>
		[Theory]
		[InlineData(CFPeriod.Month, "2024-01-31", "2024-05-31", "", "2024-01-31,2024-02-29,2024-03-31,2024-04-30,2024-05-31")]
		[InlineData(CFPeriod.ThreeWeeks, "2024-02-29", "2024-04-11", "", "2024-02-29,2024-03-21,2024-04-11")]
		[InlineData(CFPeriod.Week, "2024-03-06", "2024-03-18", "1,4", "2024-03-07,2024-03-11,2024-03-14,2024-03-18")]
		[InlineData(CFPeriod.TwoWeeks, "2024-03-04", "2024-03-31", "2", "2024-03-05,2024-03-19")]
		[InlineData(CFPeriod.Month, "2024-01-20", "2024-03-20", "15,31", "2024-01-31,2024-02-15,2024-02-29,2024-03-15")]
		public void OccurrencesFollowPeriodWeekDaysAndMonthDays(CFPeriod period, string first, string until, string numbers, string expected)
		{
			int[] days = numbers.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
			CFRecurrent rec = Rec(period, DateTime.Parse(first), DateTime.Parse(until), 10, days);
			Plan.AddRecurrent(rec, false, true);
			Assert.Equal(expected, Dates(Acc.Events.Where(e => e.Recurrent == rec)));
		}

		/// <summary>
		/// From Wednesday 2024-01-31, six monthly occurrences end on 30 June, and the third
		/// Monday-or-Thursday falls on 8 February.
		/// </summary>
		[Theory]
		[InlineData(CFPeriod.Month, "", 6, "2024-06-30")]
		[InlineData(CFPeriod.Week, "1,4", 3, "2024-02-08")]
		public void SettingProjectedOccurrenceMovesUntilDate(CFPeriod period, string numbers, int count, string until)
		{
			int[] days = numbers.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
			CFRecurrent rec = Rec(period, new DateTime(2024, 1, 31), new DateTime(2024, 1, 31), 10, days);
			rec.ProjectedOccurrence = count;
			Assert.Equal(DateTime.Parse(until), rec.UntilDate);
			Assert.Equal(count, rec.ProjectedOccurrence);
		}
	}
}
