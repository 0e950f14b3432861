/*
 * Groups events by calendar month for statistics. Reset clears both collections and pre-creates
 * one empty entry per month of the settings' range. AddEvent files each event under its month and
 * adds an entry on demand when the date falls outside that range. The dictionary serves lookup by
 * month and the list holds the same entries; Complete sorts the list, so it belongs after the last
 * event.
 */
using System;
using System.Collections.Generic;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;

namespace CashFlowPlanner.Stats
{
   public class CFMonthListStats
   {
      private Dictionary<MonthYear, CFMonthStats> m_MonthStatsDic = new Dictionary<MonthYear, CFMonthStats>();
      private List<CFMonthStats> m_MonthStatList = new List<CFMonthStats>();

      private CFStatsSettings m_settings;
      public IList<CFMonthStats> TheList { 
         get {
            return m_MonthStatList; 
         }
      }
      public bool IsEmpty
      {
         get
         {
            return (m_MonthStatList.Count == 0);
         }
      }
      public CFStatsSettings Settings
      {
         get
         {
            return m_settings;
         }
      }

      public void Reset(CFStatsSettings i_settings)
      {
         m_MonthStatsDic.Clear();
         m_MonthStatList.Clear();
         m_settings = i_settings;
         // Null settings leave the list empty.
         if (m_settings == null)
            return;
         // Months run from From up to but excluding To; From 15 January to 10 March yields January
         // and February.
         for (DateTime dt = m_settings.From; dt < m_settings.To; dt = dt.AddMonths(1))
         {
            MonthYear my = new MonthYear(dt);
            addMonth(my);
         }
      }
      public void AddEvent(CFEvent i_event)
      {
         CFMonthStats stat;
         MonthYear mKey = new MonthYear(i_event.Date);
         if (m_MonthStatsDic.ContainsKey(mKey))
         {
            stat = m_MonthStatsDic[mKey];
         }
         else
         {
            stat = addMonth(mKey);
         }
         stat.AddEvent(i_event);
      }
      private CFMonthStats addMonth(MonthYear month)
      {
         CFMonthStats statMonth = new CFMonthStats();
         statMonth.Month = month;
         // Dictionary.Add throws on a duplicate month, which is why AddEvent checks the key first.
         m_MonthStatsDic.Add(month, statMonth);
         m_MonthStatList.Add(statMonth);
         return statMonth;
      }
      public void Complete()
      {
         // Only the list is reordered, using the default comparison of CFMonthStats.
         m_MonthStatList.Sort();
      }
   }
}
