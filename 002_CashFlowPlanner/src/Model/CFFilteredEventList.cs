/*
 * Maintains a bindable list of the source-list events that pass a filter, in source order.
 * InitFromList rebuilds it, and the filter's expand and shrink notifications update it
 * incrementally, so Filter must be set before any other call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CashFlowPlanner.Model
{
	public class CFFilteredEventList
	{
		private BindingList<CFEvent> m_Events = new BindingList<CFEvent>();
		public BindingList<CFEvent> Events { get { return m_Events; } }

		private CFEventFilter m_Filter;
		public CFEventFilter Filter 
		{
			get { return m_Filter; }
			set 
			{
				m_Filter = value;
				m_Filter.OnExpand += new SimpleOnChangeRaiser.SimpleHandler(expand);
				m_Filter.OnShrink += new SimpleOnChangeRaiser.SimpleHandler(shrink);
			}
		}

		private IList<CFEvent> m_AllEvents;

		public void InitFromList(IList<CFEvent> i_list) 
		{
			m_AllEvents = i_list;
			update();
		}

		private void update()
		{
			m_Events.Clear();
			foreach (CFEvent e in m_AllEvents)
				if (Filter.Check(e))
					m_Events.Add(e);
		}

		private void shrink()
		{
			// Walks backward so that removals do not shift the indices still to be visited.
			for (int i = m_Events.Count - 1; i >= 0; i--)
			{
				CFEvent e = m_Events[i];
				if (!Filter.Check(e))
					m_Events.Remove(e);
			}
		}

		private void expand()
		{
			if (m_Events.Count == 0)
			{
				update();
				return;
			}
			// Merges in one pass, with evIndex tracking the next visible event: for visible [B]
			// and source [A,B,C] all passing, A is inserted at 0, B advances the cursor, and C is
			// appended, giving [A,B,C].
			int evIndex = 0;
			CFEvent filterCurEvent = m_Events[evIndex];
			foreach (CFEvent evt in m_AllEvents)
			{
				if (evt == filterCurEvent)
				{
					evIndex++;
					filterCurEvent = (evIndex < m_Events.Count) ? m_Events[evIndex] : null;
				}
				else if (Filter.Check(evt))
				{
					m_Events.Insert(evIndex, evt);
					evIndex++;
				}
			}
		}

		public void AddEvent(CFEvent i_event, int allEventsIndex)
		{
			if (Filter.Check(i_event))
			{
				int i;
				// Finds the next source event that passes the filter; the new event goes before
				// it, or at the end if none follows.
				for (i = allEventsIndex + 1; i < m_AllEvents.Count && !Filter.Check(m_AllEvents[i]); i++);
				int index = (i == m_AllEvents.Count) ? m_Events.Count : m_Events.IndexOf(m_AllEvents[i]);
				m_Events.Insert(index, i_event);
			}
		}

		public void RemoveEvent(CFEvent i_event)
		{
			m_Events.Remove(i_event);
		}

		public int MoveEventForward(CFEvent i_event, CFEvent i_nextEvent)
		{
			int index = m_Events.IndexOf(i_event);
			// Swaps only when i_nextEvent directly follows; otherwise returns the unchanged index,
			// which is -1 when i_event is absent.
			if (index >= 0 && index < m_Events.Count - 1 && m_Events[index + 1] == i_nextEvent)
			{
				m_Events[index] = m_Events[index + 1];
				m_Events[index + 1] = i_event;
				return index + 1;
			}
			else
				return index;
		}

		public int MoveEventBackward(CFEvent i_event, CFEvent i_prevEvent)
		{
			int index = m_Events.IndexOf(i_event);
			if (index > 0 && m_Events[index - 1] == i_prevEvent)
			{
				m_Events[index] = m_Events[index - 1];
				m_Events[index - 1] = i_event;
				return index - 1;
			} 
			else
				return index;
		}
	}
}
