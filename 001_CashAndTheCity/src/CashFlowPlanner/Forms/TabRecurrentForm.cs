/*
 * Shows the plan's recurrent transactions in a read-only grid whose panel is placed on a host
 * control. BindToPlan points the binding source at the plan's recurrent list, and UnbindFromPlan
 * clears it. Add, edit and delete go through one reused RecurrentForm and the plan's AddRecurrent,
 * UpdateRecurrent and RemoveRecurrent, then the affected row is selected again. Cell formatting
 * colours rows by direction and end date, and the decimals setting switches between two amount
 * columns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;
using CashFlowPlanner.Properties;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// The list of the plan's recurrent transactions, with add, edit and delete through
	/// RecurrentForm.
	/// </summary>
	public class TabRecurrentForm : Form, ITabContentForm
	{
		private Panel panel1;
		private ToolStrip toolStrip1;
		private ToolStripButton AddRecButton;
		private ToolStripButton EditRecButton;
		private ToolStripButton DeleteRecButton;
		private BindingSource RecurrentBindingSource;
		public DataGridView RecurrentGrid;

		private RecurrentForm m_RecurrentForm;

		private CashFlowPlan m_Plan;

		/// <summary>
		/// Needs no plan: the Excel export builds one only to read the column header texts.
		/// </summary>
		public TabRecurrentForm()
		{
			InitializeComponent();

			HandleUISettingsChange();
		}

		/// <summary>
		/// The panel, holding the grid and tool strip, is moved into the host control.
		/// </summary>
		public void DisplayOn(Control i_ParentControl)
		{
			panel1.Parent = i_ParentControl;
		}

		public void BindToPlan(CashFlowPlan i_Plan)
		{
			m_Plan = i_Plan;
			RecurrentBindingSource.DataSource = m_Plan.RecurrentEvents;
		}

		public void UnbindFromPlan()
		{
			m_Plan = null;
			RecurrentBindingSource.DataSource = null;
		}

		/// <summary>
		/// Exactly one of the two amount columns is visible: "RecAmount" uses format N0 for whole
		/// numbers, "RecAmountDouble" uses N2 for two decimals.
		/// </summary>
		public void HandleUISettingsChange()
		{
			RecurrentGrid.Columns["RecAmount"].Visible = !Settings.Default.ShowDecimals;
			RecurrentGrid.Columns["RecAmountDouble"].Visible = Settings.Default.ShowDecimals;
		}

		private RecurrentForm recurrentForm
		{
			get
			{
				// Created on first use and reused; the fields it reads are set before each showing.
				if (m_RecurrentForm == null)
					m_RecurrentForm = new RecurrentForm();
				return m_RecurrentForm;
			}
		}

		public void CallAddRecurrentDialog()
		{
			recurrentForm.Event = null;
			// The type list is passed on every call because the reused dialog may have last been
			// shown for another plan.
			recurrentForm.TypeList = m_Plan.TypeList;
			if (recurrentForm.ShowDialog() == DialogResult.OK)
			{
				// The dialog creates the recurrent on OK; the plan creates its transactions.
				CFRecurrent rec = recurrentForm.Event;
				// The new recurrent is attached to the plan's main account before the plan adds
				// it.
				rec.Account = m_Plan.MainAccount;
				m_Plan.AddRecurrent(rec, recurrentForm.OnlyFutureRB.Checked, true);
				selectRecurrent(rec);
			}
		}

		/// <summary>
		/// The dialog writes the edits into the recurrent itself; the plan then renews or removes
		/// its transactions, only the future ones when OnlyFutureRB is checked.
		/// </summary>
		public void CallEditRecurrentDialog(CFRecurrent i_rec)
		{
			recurrentForm.Event = i_rec;
			recurrentForm.TypeList = m_Plan.TypeList;
			if (recurrentForm.ShowDialog() == DialogResult.OK)
			{
				if (recurrentForm.IsDeleteBoxChecked())
					m_Plan.RemoveRecurrent(i_rec, recurrentForm.OnlyFutureRB.Checked);
				else
					m_Plan.UpdateRecurrent(i_rec, recurrentForm.OnlyFutureRB.Checked);
				// After a removal the recurrent is no longer in the binding source, so nothing
				// ends up selected.
				selectRecurrent(i_rec);
			}
		}

		private void confirmAndDeleteRecurrent(CFRecurrent i_rec)
		{
			if (MessageBox.Show(CultResources.STR_DeleteSelRecEventQn,
				CultResources.STR_Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				// Passes true, the same flag the edit dialog takes from OnlyFutureRB.
				m_Plan.RemoveRecurrent(i_rec, true);
				selectRecurrent(null);
			}
		}

		/// <summary>
		/// A recurrent no longer in the list selects nothing.
		/// </summary>
		private void selectRecurrent(CFRecurrent i_rec)
		{
			RecurrentGrid.ClearSelection();
			// IndexOf gives -1 for a recurrent the binding source no longer holds, which skips the
			// selection.
			int idx = i_rec == null ? -1 : RecurrentBindingSource.IndexOf(i_rec);
			if (idx >= 0)
			{
				// The current cell goes in the type column, which stays visible whichever amount
				// column the decimals setting hides.
				RecurrentGrid.CurrentCell = RecurrentGrid.Rows[idx].Cells["RecEventType"];
				RecurrentGrid.Rows[idx].Selected = true;
			}
		}

		private CFRecurrent currentRecurrent
		{
			// With no rows there is no current row, so null is returned instead of reading
			// Current.
			get { return RecurrentGrid.CurrentRow == null ? null : RecurrentBindingSource.Current as CFRecurrent; }
		}

		private void AddRecButton_Click(object sender, EventArgs e)
		{
			if (m_Plan != null)
				CallAddRecurrentDialog();
		}

		private void EditRecButton_Click(object sender, EventArgs e)
		{
			if (currentRecurrent != null)
				CallEditRecurrentDialog(currentRecurrent);
		}

		private void DeleteRecButton_Click(object sender, EventArgs e)
		{
			if (currentRecurrent != null)
				confirmAndDeleteRecurrent(currentRecurrent);
		}

		private void RecurrentGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A double-click on a column header has row index -1 and opens nothing.
			if (e.RowIndex >= 0 && currentRecurrent != null)
				CallEditRecurrentDialog(currentRecurrent);
		}

		/// <summary>
		/// The Delete key goes through the plan too. The grid's own removal is off: Mono's grid
		/// removes the row from the list by itself, without UserDeletingRow.
		/// </summary>
		private void RecurrentGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && currentRecurrent != null)
				confirmAndDeleteRecurrent(currentRecurrent);
		}

		/// <summary>
		/// Ended recurrents (until date before today) are grey; amounts are red for expenses and
		/// dark green otherwise.
		/// </summary>
		private void RecurrentGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			CFRecurrent rec = RecurrentGrid.Rows[e.RowIndex].DataBoundItem as CFRecurrent;
			if (rec == null)
				return;
			string colName = RecurrentGrid.Columns[e.ColumnIndex].Name;
			// Example: an expense whose until date was yesterday shows amount and direction in red
			// and its other cells in grey.
			if (colName == "RecAmount" || colName == "RecAmountDouble" || colName == "RecDirection")
				e.CellStyle.ForeColor = rec.Direction == CFDirection.Expense ? Color.Red : Color.DarkGreen;
			else
				e.CellStyle.ForeColor = rec.UntilDate < DateUtil.Today ? Color.Gray : Color.Black;
		}

		private DataGridViewTextBoxColumn addColumn(string i_name, string i_property, string i_header, string i_format = null)
		{
			DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
			col.Name = i_name;
			col.DataPropertyName = i_property;
			col.HeaderText = i_header;
			col.ReadOnly = true;
			// Only formatted columns (amounts, dates and count) are right-aligned.
			if (i_format != null)
			{
				col.DefaultCellStyle.Format = i_format;
				col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			}
			RecurrentGrid.Columns.Add(col);
			return col;
		}

		private ToolStripButton addButton(string i_text, EventHandler i_handler)
		{
			ToolStripButton button = new ToolStripButton(i_text);
			button.Click += i_handler;
			toolStrip1.Items.Add(button);
			return button;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// AutoGenerateColumns is off, so only the columns declared here appear. The grid is added
		/// before the tool strip, so the strip docks at the top first and the grid fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			panel1 = new Panel();
			toolStrip1 = new ToolStrip();
			RecurrentGrid = new DataGridView();
			RecurrentBindingSource = new BindingSource();
			((System.ComponentModel.ISupportInitialize)RecurrentGrid).BeginInit();
			SuspendLayout();

			AddRecButton = addButton("Add...", new EventHandler(AddRecButton_Click));
			EditRecButton = addButton("Edit...", new EventHandler(EditRecButton_Click));
			DeleteRecButton = addButton("Delete", new EventHandler(DeleteRecButton_Click));
			toolStrip1.GripStyle = ToolStripGripStyle.Hidden;

			// The header texts are exported to Excel.
			addColumn("RecDirection", "DirectionName", "Inc/Exp");
			addColumn("RecEventType", "EventTypeName", "Type");
			addColumn("RecDescription", "Description", "Description").AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			addColumn("RecAmount", "Amount", "Amount", "N0");
			addColumn("RecAmountDouble", "AmountDouble", "Amount", "N2");
			addColumn("FirstDate", "FirstDate", "First Date", "d");
			addColumn("UntilDate", "UntilDate", "Until Date", "d");
			addColumn("Period", "PeriodName", "Period");
			addColumn("EventsCount", "EventsCount", "Count", "N0");

			RecurrentGrid.AllowUserToAddRows = false;
			RecurrentGrid.AllowUserToResizeRows = false;
			RecurrentGrid.AutoGenerateColumns = false;
			RecurrentGrid.BackgroundColor = SystemColors.Window;
			RecurrentGrid.DataSource = RecurrentBindingSource;
			RecurrentGrid.Dock = DockStyle.Fill;
			RecurrentGrid.MultiSelect = false;
			RecurrentGrid.Name = "RecurrentGrid";
			RecurrentGrid.ReadOnly = true;
			RecurrentGrid.RowHeadersWidth = 24;
			RecurrentGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			RecurrentGrid.CellDoubleClick += new DataGridViewCellEventHandler(RecurrentGrid_CellDoubleClick);
			RecurrentGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(RecurrentGrid_CellFormatting);
			RecurrentGrid.AllowUserToDeleteRows = false;
			RecurrentGrid.KeyDown += new KeyEventHandler(RecurrentGrid_KeyDown);

			panel1.Dock = DockStyle.Fill;
			panel1.Controls.Add(RecurrentGrid);
			panel1.Controls.Add(toolStrip1);

			Controls.Add(panel1);
			Name = "TabRecurrentForm";
			ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)RecurrentGrid).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
