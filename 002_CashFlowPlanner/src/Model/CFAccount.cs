using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// Holds events for the recurrent transactions that create and remove them.
	/// </summary>
	public interface ICFEventContainer
	{
		int AddEvent(CFEvent i_event, bool i_massChange);
		int RemoveEvent(CFEvent i_event, bool i_detachRecurrent, bool i_massChange);
		/// <summary>
		/// Recomputes what the mass change left, from the given event index on.
		/// </summary>
		void AfterMassChange(int i_fromIndex);
	}

	/// <summary>
	/// An account: its events in date order with their running balances, and the filtered view of
	/// them that the screens show.
	/// </summary>
	[Serializable]
	public class CFAccount : ICFEventContainer
	{
		public delegate void CFAccountHandler();

		[NonSerialized]
		private CFAccountHandler m_OnCurBalanceChange;
		/// <summary>
		/// Raised after every recomputation of the balances.
		/// </summary>
		public event CFAccountHandler OnCurBalanceChange
		{
			add { m_OnCurBalanceChange += value; }
			remove { m_OnCurBalanceChange -= value; }
		}

		private List<CFEvent> m_Events = new List<CFEvent>();
		private CFEventFilter m_Filter;
		[NonSerialized]
		private CFFilteredEventList m_FilteredList;

		public CFAccount(CFEventTypeList i_typeList)
		{
			m_Filter = new CFEventFilter(i_typeList);
			AwakeAfterRead();
		}

		/// <summary>
		/// Rebuilds the filtered view and the balances, which are not kept in files.
		/// </summary>
		public void AwakeAfterRead()
		{
			// Made once, so no earlier list stays hooked to the filter.
			if (m_FilteredList == null)
			{
				m_FilteredList = new CFFilteredEventList();
				m_FilteredList.Filter = m_Filter;
			}
			m_Filter.AwakeAfterRead();
			m_FilteredList.InitFromList(m_Events);
			foreach (CFEvent ev in m_Events)
				ev.m_Account = this;
			AfterMassChange(0);
		}

		public IList<CFEvent> Events { get { return m_Events; } }

		public BindingList<CFEvent> FilteredEvents { get { return m_FilteredList.Events; } }

		public CFEventFilter Filter { get { return m_Filter; } }

		public CFEvent EarliestEvent { get { return (m_Events.Count > 0) ? m_Events[0] : null; } }

		public CFEvent LatestEvent { get { return (m_Events.Count > 0) ? m_Events[m_Events.Count - 1] : null; } }

		/// <summary>
		/// The last event dated today or earlier, null when there is none.
		/// </summary>
		public CFEvent CurrentBalanceEvent
		{
			get
			{
				int i = upperBound(DateUtil.Today);
				return (i > 0) ? m_Events[i - 1] : null;
			}
		}

		public double CurrentBalanceDouble
		{
			get
			{
				CFEvent ev = CurrentBalanceEvent;
				return (ev == null) ? 0 : ev.BalanceDouble;
			}
		}

		public int CurrentBalance { get { return (int)Math.Round(CurrentBalanceDouble); } }

		/// <summary>
		/// The filtered index of the current balance event, -1 when it is not shown.
		/// </summary>
		public int GetCurFilteredEventIndex()
		{
			CFEvent ev = CurrentBalanceEvent;
			return (ev == null) ? -1 : FilteredEvents.IndexOf(ev);
		}

		/// <summary>
		/// The index of the first event dated i_date or later; Events.Count when there is none.
		/// </summary>
		public int LowerBoundEventIndex(DateTime i_date)
		{
			int i = 0;
			while (i < m_Events.Count && m_Events[i].Date < i_date)
				i++;
			return i;
		}

		private int upperBound(DateTime i_date)
		{
			int i = LowerBoundEventIndex(i_date);
			while (i < m_Events.Count && m_Events[i].Date <= i_date)
				i++;
			return i;
		}

		/// <summary>
		/// Inserts after the events of the same date and returns the index in Events.
		/// </summary>
		public int AddEvent(CFEvent i_event, bool i_massChange)
		{
			int index = upperBound(i_event.Date);
			m_Events.Insert(index, i_event);
			i_event.m_Account = this;
			m_FilteredList.AddEvent(i_event, index);
			if (!i_massChange)
				AfterMassChange(index);
			return index;
		}

		/// <summary>
		/// Returns the index the event had in Events, -1 when it was not there.
		/// </summary>
		public int RemoveEvent(CFEvent i_event, bool i_detachRecurrent, bool i_massChange)
		{
			int index = m_Events.IndexOf(i_event);
			if (index < 0)
				return -1;
			m_Events.RemoveAt(index);
			m_FilteredList.RemoveEvent(i_event);
			i_event.m_Account = null;
			if (i_detachRecurrent && i_event.Recurrent != null)
			{
				i_event.Recurrent.detachEvent(i_event);
				i_event.Recurrent = null;
			}
			if (!i_massChange)
				AfterMassChange(index);
			return index;
		}

		public void AfterMassChange(int i_fromIndex)
		{
			double balance = (i_fromIndex > 0) ? m_Events[i_fromIndex - 1].BalanceDouble : 0;
			for (int i = i_fromIndex; i < m_Events.Count; i++)
				balance = m_Events[i].applyTo(balance);
			if (m_OnCurBalanceChange != null)
				m_OnCurBalanceChange();
		}

		/// <summary>
		/// Moving stays within the events of the same date, so the date order holds.
		/// </summary>
		public bool CanMoveEventForward(CFEvent i_event)
		{
			int index = m_Events.IndexOf(i_event);
			return index >= 0 && index < m_Events.Count - 1 && m_Events[index + 1].Date == i_event.Date;
		}

		public bool CanMoveEventBackward(CFEvent i_event)
		{
			int index = m_Events.IndexOf(i_event);
			return index > 0 && m_Events[index - 1].Date == i_event.Date;
		}

		/// <summary>
		/// Returns the event's new filtered index.
		/// </summary>
		public int MoveEventForward(CFEvent i_event)
		{
			if (!CanMoveEventForward(i_event))
				return FilteredEvents.IndexOf(i_event);
			int index = m_Events.IndexOf(i_event);
			CFEvent next = m_Events[index + 1];
			m_Events[index] = next;
			m_Events[index + 1] = i_event;
			int newIndex = m_FilteredList.MoveEventForward(i_event, next);
			AfterMassChange(index);
			return newIndex;
		}

		public int MoveEventBackward(CFEvent i_event)
		{
			if (!CanMoveEventBackward(i_event))
				return FilteredEvents.IndexOf(i_event);
			int index = m_Events.IndexOf(i_event);
			CFEvent prev = m_Events[index - 1];
			m_Events[index] = prev;
			m_Events[index - 1] = i_event;
			int newIndex = m_FilteredList.MoveEventBackward(i_event, prev);
			AfterMassChange(index - 1);
			return newIndex;
		}

		/// <summary>
		/// An edited event moves to its date's place, is filtered again, and the balances are
		/// recomputed from where it was or now is.
		/// </summary>
		internal void eventChanged(CFEvent i_event)
		{
			int index = m_Events.IndexOf(i_event);
			m_Events.RemoveAt(index);
			m_FilteredList.RemoveEvent(i_event);
			int newIndex = upperBound(i_event.Date);
			// An event that keeps its date keeps its place among the events of that date.
			if (index <= m_Events.Count && (index == 0 || m_Events[index - 1].Date <= i_event.Date) &&
				(index == m_Events.Count || m_Events[index].Date >= i_event.Date))
				newIndex = index;
			m_Events.Insert(newIndex, i_event);
			m_FilteredList.AddEvent(i_event, newIndex);
			AfterMassChange(Math.Min(index, newIndex));
		}
	}
}
