using System;
using System.Globalization;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Picks the week days of a weekly recurrent. Not shown as a window of its own: RecurrentForm
	/// places BaseControl in its days panel. The days are stored in CFRecurrent.Numbers as
	/// (int)DayOfWeek.
	/// </summary>
	public class WeekDaysForm : Form
	{
		private FlowLayoutPanel panel1;
		/// <summary>
		/// One box per day, in the culture's week order (slot 0 is its first day).
		/// </summary>
		private CheckBox[] m_DayBoxes = new CheckBox[7];
		/// <summary>
		/// Set while the boxes are filled from an event, so that raises no FormDataChanged.
		/// </summary>
		private bool m_isLoading = false;

		public event EventHandler FormDataChanged;

		public WeekDaysForm()
		{
			panel1 = new FlowLayoutPanel();
			panel1.Dock = DockStyle.Fill;
			panel1.AutoScroll = true;
			string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
			for (int i = 0; i < 7; i++)
			{
				m_DayBoxes[i] = new CheckBox();
				m_DayBoxes[i].AutoSize = true;
				m_DayBoxes[i].Text = dayNames[(int)DateUtil.Int2DayOfWeek(i)];
				m_DayBoxes[i].CheckedChanged += new EventHandler(DayBox_CheckedChanged);
				panel1.Controls.Add(m_DayBoxes[i]);
			}
			Controls.Add(panel1);
		}

		public Control BaseControl
		{
			get { return panel1; }
		}

		/// <summary>
		/// Numbers that are not week days (left by another period) are ignored.
		/// </summary>
		public void Event2Form(CFRecurrent i_event)
		{
			m_isLoading = true;
			try
			{
				foreach (CheckBox box in m_DayBoxes)
					box.Checked = false;
				foreach (int i in i_event.Numbers)
				{
					if (i >= 0 && i < 7)
						m_DayBoxes[DateUtil.DayOfWeek2Int((DayOfWeek)i)].Checked = true;
				}
			}
			finally { m_isLoading = false; }
		}

		public void Form2Event(CFRecurrent o_event)
		{
			o_event.ClearNumbers();
			for (int i = 0; i < 7; i++)
			{
				if (m_DayBoxes[i].Checked)
					o_event.AddNumber((int)DateUtil.Int2DayOfWeek(i));
			}
		}

		private void DayBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_isLoading && FormDataChanged != null)
				FormDataChanged(sender, e);
		}
	}
}
