using System;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Picks the month days of a monthly recurrent; box i stands for day i+1. The days are stored
	/// in CFRecurrent.Numbers as 1..31.
	/// </summary>
	public class MonthDaysForm : DaysFormBase
	{
		public MonthDaysForm() : base(31)
		{
		}

		protected override void initBox(CheckBox o_box, int i_slot)
		{
			o_box.Margin = new Padding(0);
			o_box.Size = new System.Drawing.Size(37, 18);
			o_box.Text = slotToNumber(i_slot).ToString();
		}

		protected override int slotToNumber(int i_slot)
		{
			return i_slot + 1;
		}
	}
}
