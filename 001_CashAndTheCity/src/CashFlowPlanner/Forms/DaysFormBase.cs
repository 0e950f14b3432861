using System;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Picks the days of a recurrent, one box per slot. Not shown as a window of its own:
	/// RecurrentForm places BaseControl in its days panel. A subclass names the slots and maps each
	/// to the number stored in CFRecurrent.Numbers.
	/// </summary>
	public abstract class DaysFormBase : Form
	{
		private FlowLayoutPanel panel1;
		private CheckBox[] m_DayBoxes;
		/// <summary>
		/// Set while the boxes are filled from an event, so that raises no FormDataChanged.
		/// </summary>
		private bool m_IsLoading = false;

		public event EventHandler FormDataChanged;

		protected DaysFormBase(int i_slots)
		{
			m_DayBoxes = new CheckBox[i_slots];
			InitializeComponent();
		}

		/// <summary>
		/// Sets the box's text and size.
		/// </summary>
		protected abstract void initBox(CheckBox o_box, int i_slot);

		protected abstract int slotToNumber(int i_slot);

		public Control BaseControl
		{
			get { return panel1; }
		}

		public void Event2Form(CFRecurrent i_event)
		{
			m_IsLoading = true;
			try
			{
				for (int i = 0; i < m_DayBoxes.Length; i++)
					m_DayBoxes[i].Checked = i_event.Numbers.Contains(slotToNumber(i));
			}
			finally { m_IsLoading = false; }
		}

		public void Form2Event(CFRecurrent o_event)
		{
			o_event.ClearNumbers();
			for (int i = 0; i < m_DayBoxes.Length; i++)
			{
				if (m_DayBoxes[i].Checked)
					o_event.AddNumber(slotToNumber(i));
			}
		}

		private void DayBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_IsLoading && FormDataChanged != null)
				FormDataChanged(sender, e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The constructor sizes m_DayBoxes first; one box per slot.
		/// </summary>
		private void InitializeComponent()
		{
			panel1 = new FlowLayoutPanel();
			panel1.Dock = DockStyle.Fill;
			panel1.AutoScroll = true;
			for (int i = 0; i < m_DayBoxes.Length; i++)
			{
				m_DayBoxes[i] = new CheckBox();
				initBox(m_DayBoxes[i], i);
				m_DayBoxes[i].CheckedChanged += new EventHandler(DayBox_CheckedChanged);
				panel1.Controls.Add(m_DayBoxes[i]);
			}
			Controls.Add(panel1);
		}
		#endregion
	}
}
