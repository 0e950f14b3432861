using System;
using System.Collections.Generic;

using CashFlowPlanner.Model;

namespace CashFlowPlanner.Stats
{
	/// <summary>
	/// The events of one direction that pass the settings' filter, summed per type name. Sum is
	/// the total of the list.
	/// </summary>
	public class CFEventListStats : StatsBase
	{
		private Dictionary<string, CFEventStats> m_StatsDic = new Dictionary<string, CFEventStats>();
		private List<CFEventStats> m_StatList = new List<CFEventStats>();
		private CFStatsSettings m_settings;

		public IList<CFEventStats> TheList { get { return m_StatList; } }

		public bool IsEmpty { get { return (m_StatList.Count == 0); } }

		public CFStatsSettings Settings { get { return m_settings; } }

		public void Reset(CFStatsSettings i_settings)
		{
			Reset();
			m_StatsDic.Clear();
			m_StatList.Clear();
			m_settings = i_settings;
		}

		public void AddEvent(CFEvent i_event)
		{
			// A zero amount, which StatsBase.AddAmount skips, adds no row either.
			if (i_event.AmountDouble == 0 || m_settings != null && !m_settings.Filter.Check(i_event))
				return;
			CFEventStats stat;
			if (!m_StatsDic.TryGetValue(i_event.EventTypeName, out stat))
			{
				stat = new CFEventStats(this);
				stat.EventName = i_event.EventTypeName;
				m_StatsDic.Add(stat.EventName, stat);
				m_StatList.Add(stat);
			}
			stat.AddAmount(i_event.AmountDouble);
			AddAmount(i_event.AmountDouble);
		}

		public void Complete()
		{
			m_StatList.Sort();
		}
	}
}
