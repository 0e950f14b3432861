using System;
using System.Globalization;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Picks the week days of a weekly recurrent, one box per day in the culture's week order
	/// (slot 0 is its first day). The days are stored in CFRecurrent.Numbers as (int)DayOfWeek.
	/// </summary>
	public class WeekDaysForm : DaysFormBase
	{
		public WeekDaysForm() : base(7)
		{
		}

		protected override void initBox(CheckBox o_box, int i_slot)
		{
			o_box.AutoSize = true;
			o_box.Text = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[slotToNumber(i_slot)];
		}

		protected override int slotToNumber(int i_slot)
		{
			return (int)DateUtil.Int2DayOfWeek(i_slot);
		}
	}
}
