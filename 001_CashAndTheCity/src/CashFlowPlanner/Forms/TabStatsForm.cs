/*
 * Shows the main account's statistics for a chosen period, laid out as period controls, a bold
 * balance line and three lists. The constructor links each picker and check box to its wrapper in
 * StatsFilterUILogic, so the logic reads and writes the controls through delegates. Every control
 * change then goes through runLogic, whose nesting counter lets Recalculate run only once, after
 * the outermost handler ends. BindToPlan gives the logic the account and settings, pushes them
 * into the controls and recalculates. UnbindFromPlan empties the lists and the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;
using CashFlowPlanner.Properties;
using CashFlowPlanner.Stats;
using CashFlowPlanner.UILogic;
using CashFlowPlanner.Utils.UIWrappers;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Statistics of the main account over the period in the plan's stats settings: income and
	/// expense per type, the months, and the balances at both ends. The period controls are run
	/// by the shared StatsFilterUILogic.
	/// </summary>
	public class TabStatsForm : Form, ITabContentForm
	{
		private TableLayoutPanel panel1;
		private DateTimePicker StatFromDTPicker;
		private DateTimePicker StatToDTPicker;
		private CheckBox Jan1stCBox;
		private CheckBox Dec31stCBox;
		private CheckBox FromTodayCBox;
		private CheckBox ToTodayCBox;
		private CheckBox OnlyPastCBox;
		private CheckBox OnlyFutureCBox;
		private Label BalanceLabel;
		private ListView IncomeList;
		private ListView ExpenseList;
		private ListView MonthList;

		/// <summary>
		/// Works only on its wrapper fields, which wrapDate and wrapCheck attach to the real
		/// controls. Its Account and Settings come from BindToPlan.
		/// </summary>
		private StatsFilterUILogic m_Logic = new StatsFilterUILogic();
		/// <summary>
		/// Kept between calls; each Recalculate refills it with Recalc.
		/// </summary>
		private CFStats m_Stats = new CFStats();

		/// <summary>
		/// Null means unbound, and then runLogic and Recalculate do nothing.
		/// </summary>
		private CashFlowPlan m_Plan;

		/// <summary>
		/// Counts the control handlers running, so the figures are worked out once, when the
		/// outermost one ends, and not for every control the logic moves.
		/// </summary>
		private int m_Nesting = 0;

		public TabStatsForm()
		{
			InitializeComponent();

			wrapDate(m_Logic.StatFromDTPicker, StatFromDTPicker, delegate { m_Logic.StatFromDate_ValueChanged(); });
			wrapDate(m_Logic.StatToDTPicker, StatToDTPicker, delegate { m_Logic.StatToDate_ValueChanged(); });
			wrapCheck(m_Logic.Jan1stCBox, Jan1stCBox, delegate { m_Logic.Jan1stCBox_CheckedChanged(); });
			wrapCheck(m_Logic.Dec31stCBox, Dec31stCBox, delegate { m_Logic.Dec31stCBox_CheckedChanged(); });
			wrapCheck(m_Logic.FromTodayCBox, FromTodayCBox, delegate { m_Logic.FromTodayCBox_CheckedChanged(); });
			wrapCheck(m_Logic.ToTodayCBox, ToTodayCBox, delegate { m_Logic.ToTodayCBox_CheckedChanged(); });
			wrapCheck(m_Logic.OnlyPastCBox, OnlyPastCBox, delegate { m_Logic.OnlyPastCBox_CheckedChanged(); });
			wrapCheck(m_Logic.OnlyFutureCBox, OnlyFutureCBox, delegate { m_Logic.OnlyFutureCBox_CheckedChanged(); });
		}

		private void wrapDate(DateBoxWrapper i_wrapper, DateTimePicker i_picker, MethodInvoker i_handler)
		{
			// Date drops the time of day, so the logic only ever sees midnight values.
			i_wrapper.GetValue += delegate { return i_picker.Value.Date; };
			i_wrapper.SetValue += delegate(DateTime i_val) { i_picker.Value = i_val; };
			// When the logic sets a picker through SetValue, ValueChanged fires and re-enters
			// runLogic. That inner call only raises the nesting count, so the figures are not
			// worked out again.
			i_picker.ValueChanged += delegate { runLogic(i_handler); };
		}

		private void wrapCheck(CheckBoxWrapper i_wrapper, CheckBox i_box, MethodInvoker i_handler)
		{
			i_wrapper.GetValue += delegate { return i_box.Checked; };
			i_wrapper.SetValue += delegate(bool i_val) { i_box.Checked = i_val; };
			i_box.CheckedChanged += delegate { runLogic(i_handler); };
		}

		/// <summary>
		/// With no plan bound, or (for the past and future presets) no transaction to take the
		/// dates from, the logic is not run.
		/// </summary>
		private void runLogic(MethodInvoker i_handler)
		{
			if (m_Plan == null)
				return;
			// Unchecking a ticked box raises CheckedChanged again. The inner runLogic call,
			// finding both boxes clear, runs that box's handler and recalculates.
			if ((OnlyPastCBox.Checked || OnlyFutureCBox.Checked) && m_Plan.MainAccount.Events.Count == 0)
			{
				OnlyPastCBox.Checked = false;
				OnlyFutureCBox.Checked = false;
				return;
			}
			// Suppose a handler ticks a box: the outer call goes 0→1, the inner one 1→2 and back
			// to 1 with no recalculation, and the outer one returns to 0 and recalculates once.
			m_Nesting++;
			// The finally restores the count even if the handler throws; otherwise the count would
			// stay above 0 and no later change would recalculate.
			try { i_handler(); }
			finally { m_Nesting--; }
			if (m_Nesting == 0)
				Recalculate();
		}

		public void DisplayOn(Control i_ParentControl)
		{
			// Only panel1 is moved into the host control, because all the form's controls live on
			// it and the form itself is never shown.
			panel1.Parent = i_ParentControl;
		}

		public void BindToPlan(CashFlowPlan i_Plan)
		{
			m_Plan = i_Plan;
			// i_Plan must not be null, since its MainAccount is read here.
			m_Logic.Account = m_Plan.MainAccount;
			m_Logic.Settings = m_Plan.StatsSettings;
			// Setting the pickers runs the date handlers, which tick the matching boxes.
			m_Nesting++;
			try { m_Logic.Data2UI(); }
			finally { m_Nesting--; }
			Recalculate();
		}

		public void UnbindFromPlan()
		{
			// With no plan, later control changes are ignored, and the pickers and boxes keep
			// their last values.
			m_Plan = null;
			m_Logic.Account = null;
			m_Logic.Settings = null;
			IncomeList.Items.Clear();
			ExpenseList.Items.Clear();
			MonthList.Items.Clear();
			BalanceLabel.Text = "";
		}

		public void Recalculate()
		{
			if (m_Plan == null)
				return;
			m_Stats.Recalc(m_Plan.MainAccount, m_Plan.StatsSettings);

			// N2 gives two decimals and N0 none, both with group separators: 1234.56 shows as
			// 1,234.56 or 1,235 in en-US. The start and end balances always use N0.
			string sFormat = Settings.Default.ShowDecimals ? "N2" : "N0";
			BalanceLabel.Text = String.Format("Start Balance: {0}     End Balance: {1}     Margin: {2}",
				m_Stats.StartBalance.ToString("N0"), m_Stats.EndBalance.ToString("N0"), m_Stats.Margin.ToString(sFormat));

			fillTypeList(IncomeList, m_Stats.IncomeStats, sFormat);
			fillTypeList(ExpenseList, m_Stats.ExpenseStats, sFormat);

			MonthList.BeginUpdate();
			MonthList.Items.Clear();
			foreach (CFMonthStats ms in m_Stats.MonthsStats.TheList)
			{
				MonthList.Items.Add(new ListViewItem(new string[] { ms.MonthStrLong,
					ms.IncomeSum.ToString(sFormat), ms.ExpenseSum.ToString(sFormat),
					ms.Margin.ToString(sFormat), ms.EndBalance.ToString(sFormat) }));
			}
			MonthList.EndUpdate();
		}

		private void fillTypeList(ListView i_list, CFEventListStats i_stats, string i_sFormat)
		{
			// BeginUpdate and EndUpdate hold off redrawing while the list is emptied and refilled.
			i_list.BeginUpdate();
			i_list.Items.Clear();
			foreach (CFEventStats es in i_stats.TheList)
			{
				// Sum follows the decimals setting, but the month and week averages are always
				// shown in whole units.
				i_list.Items.Add(new ListViewItem(new string[] { es.EventName, es.Sum.ToString(i_sFormat),
					es.PercentStr, es.AvgPerMonth.ToString("N0"), es.AvgPerWeek.ToString("N0") }));
			}
			i_list.EndUpdate();
		}

		private CheckBox addCheckBox(Control i_parent, string i_text)
		{
			CheckBox box = new CheckBox();
			box.AutoSize = true;
			box.Text = i_text;
			i_parent.Controls.Add(box);
			return box;
		}

		/// <summary>
		/// A caption and its date picker; i_leftMargin is the caption's left margin.
		/// </summary>
		private DateTimePicker addDatePicker(Control i_parent, string i_caption, int i_leftMargin)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Margin = new Padding(i_leftMargin, 6, 3, 0);
			label.Text = i_caption;
			i_parent.Controls.Add(label);
			DateTimePicker picker = new DateTimePicker();
			picker.Width = 235;
			i_parent.Controls.Add(picker);
			return picker;
		}

		/// <summary>
		/// A captioned list; the first column is the name, the others are right-aligned figures.
		/// </summary>
		private ListView addList(string i_caption, int i_col, int i_row, int i_rowSpan, params string[] i_columns)
		{
			GroupBox group = new GroupBox();
			group.Dock = DockStyle.Fill;
			group.Text = i_caption;
			ListView list = new ListView();
			list.Dock = DockStyle.Fill;
			list.FullRowSelect = true;
			list.View = View.Details;
			for (int i = 0; i < i_columns.Length; i++)
				list.Columns.Add(i_columns[i], i == 0 ? 120 : 75, i == 0 ? HorizontalAlignment.Left : HorizontalAlignment.Right);
			group.Controls.Add(list);
			panel1.Controls.Add(group, i_col, i_row);
			// A span of 2 lets the month list cover both of the lower rows.
			panel1.SetRowSpan(group, i_rowSpan);
			return list;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Row 0 holds the period controls and row 1 the balance label, both sized to fit. Rows 2
		/// and 3 split the remaining height evenly. Income goes top left, expense bottom left, and
		/// the month list takes the right column across both rows.
		/// </summary>
		private void InitializeComponent()
		{
			panel1 = new TableLayoutPanel();
			panel1.ColumnCount = 2;
			panel1.RowCount = 4;
			panel1.Dock = DockStyle.Fill;
			panel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			panel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			panel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			panel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));

			// The period: from and to dates with their presets.
			FlowLayoutPanel dates = new FlowLayoutPanel();
			dates.AutoSize = true;
			dates.Dock = DockStyle.Fill;
			StatFromDTPicker = addDatePicker(dates, "From:", 3);
			Jan1stCBox = addCheckBox(dates, "Jan 1st");
			FromTodayCBox = addCheckBox(dates, "Today");
			StatToDTPicker = addDatePicker(dates, "To:", 20);
			Dec31stCBox = addCheckBox(dates, "Dec 31st");
			ToTodayCBox = addCheckBox(dates, "Today");
			OnlyPastCBox = addCheckBox(dates, "Only past");
			OnlyPastCBox.Margin = new Padding(20, 3, 3, 3);
			OnlyFutureCBox = addCheckBox(dates, "Only future");
			panel1.Controls.Add(dates, 0, 0);
			panel1.SetColumnSpan(dates, 2);

			BalanceLabel = new Label();
			BalanceLabel.AutoSize = true;
			BalanceLabel.Font = new Font(Font, FontStyle.Bold);
			BalanceLabel.Margin = new Padding(6);
			panel1.Controls.Add(BalanceLabel, 0, 1);
			panel1.SetColumnSpan(BalanceLabel, 2);

			IncomeList = addList(CultResources.STR_IncomeStatistics, 0, 2, 1, CultResources.STR_Incomes, "Sum", "%", "Per Month", "Per Week");
			ExpenseList = addList(CultResources.STR_ExpenseStatistics, 0, 3, 1, CultResources.STR_Expenses, "Sum", "%", "Per Month", "Per Week");
			MonthList = addList(CultResources.STR_StatsByMonth, 1, 2, 2, "Month", CultResources.STR_Incomes, CultResources.STR_Expenses, "Margin", CultResources.STR_Balance);

			Controls.Add(panel1);
			Name = "TabStatsForm";
			ShowInTaskbar = false;
		}
		#endregion
	}
}
