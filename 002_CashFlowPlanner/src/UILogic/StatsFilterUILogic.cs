/*
 * Keeps a statistics date range, stored in CFStatsSettings.From and To, in step with two date
 * fields and six shortcut checkboxes reached through wrappers. A manual date change records the
 * date and works out which shortcuts still match it. A checked shortcut sets the dates and
 * unchecks the shortcuts that compete with it. The bUpdatingDates flag stops the date handlers
 * from clearing shortcuts while a shortcut handler writes the dates. Settings and the wrapper
 * handlers must be set before any call, and Account before the past or future shortcuts are used.
 */
using System;
using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using DateUtil = CashFlowPlanner.Utils.DateUtil;
using CashFlowPlanner.Utils.UIWrappers;

namespace CashFlowPlanner.UILogic
{
	public class StatsFilterUILogic
	{
		public CFAccount Account
		{
			get {return m_Account;}
			set {m_Account = value;}
		}

		public CFStatsSettings Settings
		{
			get {return m_StatsSettings;}
			set {m_StatsSettings = value;}
		}

		public void Data2UI()
		{
			StatFromDTPicker.Value = m_StatsSettings.From;
			StatToDTPicker.Value = m_StatsSettings.To;
		}

		public void UI2Data()
		{
			m_StatsSettings.From = StatFromDTPicker.Value;
			m_StatsSettings.To = StatToDTPicker.Value;
		}

		public void StatFromDate_ValueChanged () 
		{
			m_StatsSettings.From = StatFromDTPicker.Value;

			// Skipped while a shortcut handler is writing the date, so the checkbox states stay as
			// that handler sets them.
			if (!bUpdatingDates) 
			{
				// For example, a From of 1 January of any year checks Jan1stCBox, and 2 January
				// unchecks it.
				Jan1stCBox.Checked = ((StatFromDTPicker.Value.Month == 1) && (StatFromDTPicker.Value.Day == 1));
				FromTodayCBox.Checked = (StatFromDTPicker.Value == DateUtil.Today);

				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
			}
		}
		public void StatToDate_ValueChanged () 
		{
			m_StatsSettings.To = StatToDTPicker.Value;

			if (!bUpdatingDates) 
			{
				Dec31stCBox.Checked = ((StatToDTPicker.Value.Month == 12) && (StatToDTPicker.Value.Day == 31));
				ToTodayCBox.Checked = (StatToDTPicker.Value == DateUtil.Today);
				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
			}
		}

		public void Jan1stCBox_CheckedChanged()
		{
			// Unchecking does nothing; the dates keep their values.
			if (Jan1stCBox.Checked)
			{
				bUpdatingDates = true;
				// Keeps the current year, so 14 May 2024 becomes 1 January 2024.
				StatFromDTPicker.Value = new System.DateTime (StatFromDTPicker.Value.Year, 1, 1);
				FromTodayCBox.Checked = false;
				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
				bUpdatingDates = false;
			}
		}

		public void Dec31stCBox_CheckedChanged()
		{
			if (Dec31stCBox.Checked)
			{
				bUpdatingDates = true;
				StatToDTPicker.Value = new System.DateTime (StatToDTPicker.Value.Year, 12, 31);
				ToTodayCBox.Checked = false;
				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
				bUpdatingDates = false;
			}
		}

		public void FromTodayCBox_CheckedChanged()
		{
			if (FromTodayCBox.Checked)
			{
				bUpdatingDates = true;
				StatFromDTPicker.Value = DateUtil.Today;
				Jan1stCBox.Checked = false;
				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
				bUpdatingDates = false;
			}
		}

		public void ToTodayCBox_CheckedChanged()
		{
			if (ToTodayCBox.Checked)
			{
				bUpdatingDates = true;
				StatToDTPicker.Value = DateUtil.Today;
				Dec31stCBox.Checked = false;
				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
				bUpdatingDates = false;
			}
		}

		public void OnlyPastCBox_CheckedChanged()
		{
			if (OnlyPastCBox.Checked)
			{
				bUpdatingDates = true;
				// Needs Account set and holding an earliest event; the range then runs from that
				// event's date to today.
				StatFromDTPicker.Value = m_Account.EarliestEvent.Date;
				StatToDTPicker.Value = DateUtil.Today;
				Jan1stCBox.Checked = false;
				Dec31stCBox.Checked = false;
				FromTodayCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
				bUpdatingDates = false;
			}
		}

		public void OnlyFutureCBox_CheckedChanged()
		{
			if (OnlyFutureCBox.Checked)
			{
				bUpdatingDates = true;
				StatFromDTPicker.Value = DateUtil.Today;
				// Max keeps To at or after From: if the latest event is already past, the range
				// becomes today to today.
				StatToDTPicker.Value = DateUtil.Max(m_Account.LatestEvent.Date, DateUtil.Today);
				Jan1stCBox.Checked = false;
				Dec31stCBox.Checked = false;
				ToTodayCBox.Checked = false;
				OnlyPastCBox.Checked = false;
				bUpdatingDates = false;
			}
		}

		public DateBoxWrapper StatFromDTPicker = new DateBoxWrapper();
		public DateBoxWrapper StatToDTPicker = new DateBoxWrapper();
		public CheckBoxWrapper Jan1stCBox = new CheckBoxWrapper();
		public CheckBoxWrapper Dec31stCBox = new CheckBoxWrapper();
		public CheckBoxWrapper FromTodayCBox = new CheckBoxWrapper();
		public CheckBoxWrapper ToTodayCBox = new CheckBoxWrapper();
		public CheckBoxWrapper OnlyPastCBox = new CheckBoxWrapper();
		public CheckBoxWrapper OnlyFutureCBox = new CheckBoxWrapper();

		/// <summary>
		/// True only inside a shortcut handler while it writes the date fields.
		/// </summary>
		private bool bUpdatingDates = false;

		private CFAccount m_Account;
		private CFStatsSettings m_StatsSettings;
	}
}
