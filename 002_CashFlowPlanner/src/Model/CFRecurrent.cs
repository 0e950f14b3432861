using System;
using System.Collections.Generic;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// A recurrent transaction: from FirstDate to UntilDate once per Period, or, for week and month
	/// periods with Numbers, on those week days ((int)DayOfWeek) or month days (1..31) of each period.
	/// </summary>
	[Serializable]
	public class CFRecurrent : CFRecurrentBase
	{
		private DateTime m_FirstDate = DateUtil.Today;
		private DateTime m_UntilDate = DateUtil.Today;
		private CFPeriod m_Period = CFPeriod.Once;
		private List<int> m_Numbers = new List<int>();
		private CFAccount m_Account;

		public DateTime FirstDate { get { return m_FirstDate; } set { m_FirstDate = value; notifyPropertyChanged("FirstDate"); } }

		public DateTime UntilDate { get { return m_UntilDate; } set { m_UntilDate = value; notifyPropertyChanged("UntilDate"); } }

		/// <summary>
		/// Week days and month days share Numbers, so a change between a week, a month and another
		/// period clears them.
		/// </summary>
		public CFPeriod Period
		{
			get { return m_Period; }
			set
			{
				if (PeriodUtil.IsWeekPeriod(value) != PeriodUtil.IsWeekPeriod(m_Period) || PeriodUtil.IsMonthPeriod(value) != PeriodUtil.IsMonthPeriod(m_Period))
					m_Numbers.Clear();
				m_Period = value;
				notifyPropertyChanged("Period");
			}
		}

		public string PeriodName { get { return PeriodUtil.AsString(m_Period); } }

		public CFAccount Account { get { return m_Account; } set { m_Account = value; } }

		public IList<int> Numbers { get { return m_Numbers; } }

		public void ClearNumbers()
		{
			m_Numbers.Clear();
		}

		public void AddNumber(int i_number)
		{
			if (!m_Numbers.Contains(i_number))
				m_Numbers.Add(i_number);
		}

		/// <summary>
		/// The chosen week days as short day names, or month days as numbers.
		/// </summary>
		public string PeriodDaysStr
		{
			get
			{
				string str = "";
				bool week = PeriodUtil.IsWeekPeriod(m_Period);
				if (usesNumbers())
				{
					for (int i = 0; i < (week ? 7 : 31); i++)
					{
						int number = week ? (int)Utils.DateUtil.Int2DayOfWeek(i) : i + 1;
						if (m_Numbers.Contains(number))
							str += ((str == "") ? "" : ", ") + (week ? Utils.DateUtil.AbbreviatedDayName(number) : number.ToString());
					}
				}
				return str;
			}
		}

		/// <summary>
		/// The number of occurrences from FirstDate to UntilDate. Setting it moves UntilDate to the
		/// last of that many occurrences.
		/// </summary>
		public int ProjectedOccurrence
		{
			get { return occurrenceDates(m_UntilDate, int.MaxValue).Count; }
			set
			{
				List<DateTime> dates = occurrenceDates(DateUtil.MaxDate, value);
				if (dates.Count > 0)
					UntilDate = dates[dates.Count - 1];
			}
		}

		public bool EqualTo(CFRecurrent i_other)
		{
			if (!dataEqualTo(i_other) || m_FirstDate != i_other.m_FirstDate || m_UntilDate != i_other.m_UntilDate ||
				m_Period != i_other.m_Period || m_Numbers.Count != i_other.m_Numbers.Count)
				return false;
			foreach (int number in m_Numbers)
				if (!i_other.m_Numbers.Contains(number))
					return false;
			return true;
		}

		public bool CheckCorrectness(ref string o_error)
		{
			if (!checkData(m_FirstDate, ref o_error) || !checkDate(m_UntilDate, ref o_error))
				return false;
			if (m_Period == CFPeriod.Once)
				o_error = CultResources.STR_ErrorPeriodNotSpecified;
			else if (m_UntilDate < m_FirstDate)
				o_error = CultResources.STR_ErrorUntilEarlierFirst;
			else
				return true;
			return false;
		}

		public void PreviewPropagateInsert(out int o_count, out string o_strDates, out double o_amount,
			bool i_onlyFuture, int i_maxDates)
		{
			o_count = 0;
			o_strDates = "";
			o_amount = 0.0;
			foreach (DateTime date in occurrenceDates(m_UntilDate, int.MaxValue))
				if (!i_onlyFuture || date >= DateUtil.Today)
					stepPreviewPropagate(ref o_count, ref o_strDates, ref o_amount, i_maxDates, date, m_Amount);
		}

		public override void propagateInsertEvents(ICFEventContainer i_EventContainer, bool i_onlyFuture)
		{
			int minIndex = -1;
			foreach (DateTime date in occurrenceDates(m_UntilDate, int.MaxValue))
			{
				if (i_onlyFuture && date < DateUtil.Today)
					continue;
				CFEvent ev = new CFEvent();
				ev.Date = date;
				ev.Direction = m_Direction;
				ev.EventType = m_EventType;
				ev.Description = m_Description;
				ev.AmountDouble = m_Amount;
				ev.Recurrent = this;
				attachEvent(ev);
				int index = i_EventContainer.AddEvent(ev, true);
				if (minIndex < 0 || index < minIndex)
					minIndex = index;
			}
			i_EventContainer.AfterMassChange(minIndex < 0 ? 0 : minIndex);
			notifyPropertyChanged("EventsCount");
		}

		private bool usesNumbers()
		{
			return m_Numbers.Count > 0 && (PeriodUtil.IsWeekPeriod(m_Period) || PeriodUtil.IsMonthPeriod(m_Period));
		}

		/// <summary>
		/// The occurrence dates up to i_until, at most i_maxCount of them, in date order.
		/// </summary>
		private List<DateTime> occurrenceDates(DateTime i_until, int i_maxCount)
		{
			List<DateTime> dates = new List<DateTime>();
			if (m_Period == CFPeriod.Once)
			{
				if (m_FirstDate <= i_until && i_maxCount > 0)
					dates.Add(m_FirstDate);
				return dates;
			}
			for (int k = 0; dates.Count < i_maxCount; k++)
			{
				DateTime step = Utils.DateUtil.IncrementDate(m_FirstDate, m_Period, k, m_FirstDate.Day);
				if (!usesNumbers())
				{
					if (step > i_until)
						break;
					dates.Add(step);
				}
				else if (PeriodUtil.IsWeekPeriod(m_Period))
				{
					if (step > i_until)
						break;
					for (int i = 0; i < 7; i++)
						addNumberDate(dates, step.AddDays(i), (int)step.AddDays(i).DayOfWeek, i_until, i_maxCount);
				}
				else
				{
					if (new DateTime(step.Year, step.Month, 1) > i_until)
						break;
					// Days past the month's end fall on its last day, once.
					for (int day = 1; day <= DateTime.DaysInMonth(step.Year, step.Month); day++)
					{
						bool last = (day == DateTime.DaysInMonth(step.Year, step.Month));
						int number = m_Numbers.Find(n => n == day || (last && n > day));
						addNumberDate(dates, new DateTime(step.Year, step.Month, day), number, i_until, i_maxCount);
					}
				}
			}
			return dates;
		}

		private void addNumberDate(List<DateTime> o_dates, DateTime i_date, int i_number, DateTime i_until, int i_maxCount)
		{
			if (m_Numbers.Contains(i_number) && i_date >= m_FirstDate && i_date <= i_until && o_dates.Count < i_maxCount)
				o_dates.Add(i_date);
		}
	}
}
