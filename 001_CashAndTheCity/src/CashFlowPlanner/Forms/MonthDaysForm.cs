using System;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Picks the month days of a monthly recurrent. Not shown as a window of its own:
	/// RecurrentForm places BaseControl in its days panel. The days are stored in
	/// CFRecurrent.Numbers as 1..31.
	/// </summary>
	public class MonthDaysForm : Form
	{
		private FlowLayoutPanel panel1;
		/// <summary>
		/// Box i stands for day i+1.
		/// </summary>
		private CheckBox[] m_DayBoxes = new CheckBox[31];
		/// <summary>
		/// Set while the boxes are filled from an event, so that raises no FormDataChanged.
		/// </summary>
		private bool m_isLoading = false;

		public event EventHandler FormDataChanged;

		public MonthDaysForm()
		{
			panel1 = new FlowLayoutPanel();
			panel1.Dock = DockStyle.Fill;
			panel1.AutoScroll = true;
			for (int i = 0; i < 31; i++)
			{
				m_DayBoxes[i] = new CheckBox();
				m_DayBoxes[i].Margin = new Padding(0);
				m_DayBoxes[i].Size = new System.Drawing.Size(37, 18);
				m_DayBoxes[i].Text = (i + 1).ToString();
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
		/// Numbers that are not month days (left by another period) are ignored.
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
					if (i >= 1 && i <= 31)
						m_DayBoxes[i - 1].Checked = true;
				}
			}
			finally { m_isLoading = false; }
		}

		public void Form2Event(CFRecurrent o_event)
		{
			o_event.ClearNumbers();
			for (int i = 0; i < 31; i++)
			{
				if (m_DayBoxes[i].Checked)
					o_event.AddNumber(i + 1);
			}
		}

		private void DayBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_isLoading && FormDataChanged != null)
				FormDataChanged(sender, e);
		}
	}
}
