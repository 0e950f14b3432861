/*
 * Edits program settings held in Settings.Default and, while a plan is bound, that plan's password
 * and transaction types. BindToPlan enables and fills the plan controls; UnbindFromPlan disables
 * and empties them. The shared m_IsLoading flag lets code set check boxes without their handlers
 * writing settings, asking for a password or raising OnUISettingsChange. Type edits go through the
 * shared EventTypeForm and the plan's type list, and both lists are rebound after each change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;
using CashFlowPlanner.Properties;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// The program's settings (decimals, opening the last file, import from Excel) and the
	/// plan's own ones (password lock, transaction types).
	/// </summary>
	public class TabSettingsForm : Form, ITabContentForm
	{
		public delegate void SimpleHandler();

		/// <summary>
		/// Holds the subscribers; the explicit add and remove below combine into it, and null means
		/// nobody listens.
		/// </summary>
		[NonSerialized()] private SimpleHandler m_OnUISettingsChange;

		private FlowLayoutPanel panel1;
		private CheckBox ShowDecimalsCBox;
		private CheckBox AutoOpenLastCBox;
		private CheckBox ImportFromExcelCBox;
		private CheckBox LockCBox;
		private GroupBox TypesGroup;
		private ListBox IncomeTypesBox;
		private ListBox ExpenseTypesBox;

		private LockForm m_LockForm;

		private CashFlowPlan m_Plan;

		/// <summary>
		/// Set while the controls are filled from code, so their handlers do nothing.
		/// </summary>
		private bool m_IsLoading = false;

		public TabSettingsForm()
		{
			InitializeComponent();

			// Without the flag, loading a true EnableImportFromExcel would store it again and show
			// the restart message while the form is built.
			m_IsLoading = true;
			ShowDecimalsCBox.Checked = Settings.Default.ShowDecimals;
			AutoOpenLastCBox.Checked = Settings.Default.AutoOpenLast;
			ImportFromExcelCBox.Checked = Settings.Default.EnableImportFromExcel;
			m_IsLoading = false;
		}

		/// <summary>
		/// Raised after Settings.Default.ShowDecimals has been changed.
		/// </summary>
		public event SimpleHandler OnUISettingsChange
		{
			add { m_OnUISettingsChange = (SimpleHandler)Delegate.Combine(m_OnUISettingsChange, value); }
			remove { m_OnUISettingsChange = (SimpleHandler)Delegate.Remove(m_OnUISettingsChange, value); }
		}

		public void DisplayOn(Control i_ParentControl)
		{
			panel1.Parent = i_ParentControl;
		}

		public void BindToPlan(CashFlowPlan i_Plan)
		{
			m_Plan = i_Plan;
			m_IsLoading = true;
			// The box shows whether the plan has a password; the flag keeps this from opening the
			// lock dialog.
			LockCBox.Checked = !m_Plan.Password.IsEmpty();
			m_IsLoading = false;
			LockCBox.Enabled = true;
			TypesGroup.Enabled = true;
			refreshTypeLists();
		}

		public void UnbindFromPlan()
		{
			m_Plan = null;
			LockCBox.Enabled = false;
			TypesGroup.Enabled = false;
			IncomeTypesBox.DataSource = null;
			ExpenseTypesBox.DataSource = null;
		}

		private void ShowDecimalsCBox_CheckedChanged(object sender, EventArgs e)
		{
			if (m_IsLoading)
				return;
			MainForm._SetShowDecimals(ShowDecimalsCBox.Checked);
			if (m_OnUISettingsChange != null)
				m_OnUISettingsChange();
		}

		private void AutoOpenLastCBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_IsLoading)
				Settings.Default.AutoOpenLast = AutoOpenLastCBox.Checked;
		}

		/// <summary>
		/// The main form reads this setting only when it is built.
		/// </summary>
		private void ImportFromExcelCBox_CheckedChanged(object sender, EventArgs e)
		{
			if (m_IsLoading)
				return;
			Settings.Default.EnableImportFromExcel = ImportFromExcelCBox.Checked;
			MessageBox.Show(CultResources.STR_MsgRestartProgram, CultResources.STR_AppLongName,
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Checking asks for the new password; unchecking asks whether to drop it. A refusal puts
		/// the box back.
		/// </summary>
		private void LockCBox_CheckedChanged(object sender, EventArgs e)
		{
			if (m_IsLoading || m_Plan == null)
				return;
			if (LockCBox.Checked)
			{
				if (m_LockForm == null)
					m_LockForm = new LockForm();
				// A cancelled password dialog leaves the plan's password as it was.
				if (m_LockForm.ShowDialog() == DialogResult.OK)
					m_Plan.Password.Set(m_LockForm.Password);
			}
			else
			{
				if (MessageBox.Show(CultResources.STR_UnlockTheFileQn, CultResources.STR_UnlockingTheFileTitle,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					m_Plan.Password.Set("");
			}
			// The box is resynced from the plan either way: checking it and cancelling the dialog
			// leaves no password, so it is unchecked again. The flag stops that change from
			// reentering this handler.
			m_IsLoading = true;
			LockCBox.Checked = !m_Plan.Password.IsEmpty();
			m_IsLoading = false;
		}

		/// <summary>
		/// The lists are bound again so renamed types show their new names.
		/// </summary>
		private void refreshTypeLists()
		{
			// Clearing the sources first forces a rebind even when the same list objects are
			// assigned again; an unbound form keeps both lists empty.
			IncomeTypesBox.DataSource = null;
			ExpenseTypesBox.DataSource = null;
			if (m_Plan == null)
				return;
			IncomeTypesBox.DataSource = m_Plan.TypeList.EventTypes(CFDirection.Income);
			IncomeTypesBox.DisplayMember = "Name";
			ExpenseTypesBox.DataSource = m_Plan.TypeList.EventTypes(CFDirection.Expense);
			ExpenseTypesBox.DisplayMember = "Name";
		}

		private ListBox typesBox(CFDirection i_dir)
		{
			return i_dir == CFDirection.Income ? IncomeTypesBox : ExpenseTypesBox;
		}

		private void selectType(CFDirection i_dir, CFEventType i_type)
		{
			refreshTypeLists();
			// Selected after the rebind, which resets any selection.
			typesBox(i_dir).SelectedItem = i_type;
		}

		/// <summary>
		/// With a null type a new one is made and, on OK, added to the plan under the direction
		/// the dialog returns; an existing type is renamed by the dialog itself.
		/// </summary>
		private void callEventTypeDialog(CFDirection i_dir, CFEventType i_type)
		{
			if (m_Plan == null)
				return;
			EventTypeForm etf = EventTypeForm.GetInstance();
			// A new type starts with an empty name, which the dialog refuses on OK, so an added
			// type has a name.
			etf.EventType = i_type == null ? new CFEventType("") : i_type;
			etf.Direction = i_dir;
			etf.TypeList = m_Plan.TypeList;
			if (etf.ShowDialog() == DialogResult.OK)
			{
				if (i_type == null)
					m_Plan.TypeList.AddEventType(etf.Direction, etf.EventType);
				selectType(etf.Direction, etf.EventType);
			}
		}

		/// <summary>
		/// A type used by a transaction or a recurrent cannot be deleted.
		/// </summary>
		private void deleteEventType(CFDirection i_dir)
		{
			CFEventType et = typesBox(i_dir).SelectedItem as CFEventType;
			if (m_Plan == null || et == null)
				return;
			bool bUsed = false;
			// Every transaction and recurrent is compared with == against the selected type; the
			// OR keeps the flag set once any match is found.
			foreach (CFEvent ev in m_Plan.MainAccount.Events)
				bUsed |= ev.EventType == et;
			foreach (CFRecurrent rec in m_Plan.RecurrentEvents)
				bUsed |= rec.EventType == et;
			if (bUsed)
			{
				MessageBox.Show(CultResources.STR_ErrorCannotDeleteEventType, CultResources.STR_Error,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (MessageBox.Show(CultResources.STR_DeleteSelTransTypeQn, CultResources.STR_Confirm,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				m_Plan.TypeList.DeleteEventType(i_dir, et);
				refreshTypeLists();
			}
		}

		private CheckBox addCheckBox(Control i_parent, string i_text, EventHandler i_handler)
		{
			CheckBox box = new CheckBox();
			box.AutoSize = true;
			box.Text = i_text;
			box.CheckedChanged += i_handler;
			i_parent.Controls.Add(box);
			return box;
		}

		/// <summary>
		/// One column per direction: its caption, its types, and the add, rename and delete
		/// buttons.
		/// </summary>
		private ListBox addTypeColumn(TableLayoutPanel i_table, int i_col, CFDirection i_dir, string i_caption)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Text = i_caption;
			// Row 0 holds the caption, row 1 the list and row 2 the buttons, all in the given
			// column.
			i_table.Controls.Add(label, i_col, 0);

			ListBox list = new ListBox();
			list.Size = new Size(200, 160);
			list.IntegralHeight = false;
			// A double-click with nothing selected passes null, which opens the dialog to add a
			// new type.
			list.DoubleClick += delegate { callEventTypeDialog(i_dir, list.SelectedItem as CFEventType); };
			i_table.Controls.Add(list, i_col, 1);

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.AutoSize = true;
			buttons.WrapContents = false;
			// The handlers capture i_dir and list, so each column's buttons act on their own
			// direction.
			addButton(buttons, "Add...", delegate { callEventTypeDialog(i_dir, null); });
			addButton(buttons, "Rename...", delegate
			{
				if (list.SelectedItem != null)
					callEventTypeDialog(i_dir, list.SelectedItem as CFEventType);
			});
			addButton(buttons, "Delete", delegate { deleteEventType(i_dir); });
			i_table.Controls.Add(buttons, i_col, 2);
			return list;
		}

		private void addButton(Control i_parent, string i_text, EventHandler i_handler)
		{
			Button button = new Button();
			button.AutoSize = true;
			button.Text = i_text;
			button.Click += i_handler;
			i_parent.Controls.Add(button);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// LockCBox and TypesGroup start disabled and are enabled only by BindToPlan.
		/// </summary>
		private void InitializeComponent()
		{
			panel1 = new FlowLayoutPanel();
			panel1.AutoScroll = true;
			panel1.Dock = DockStyle.Fill;
			panel1.FlowDirection = FlowDirection.TopDown;
			panel1.Padding = new Padding(8);
			panel1.WrapContents = false;

			ShowDecimalsCBox = addCheckBox(panel1, "Show decimals", new EventHandler(ShowDecimalsCBox_CheckedChanged));
			AutoOpenLastCBox = addCheckBox(panel1, "Open the last file on start", new EventHandler(AutoOpenLastCBox_CheckedChanged));
			ImportFromExcelCBox = addCheckBox(panel1, "Enable import from Excel", new EventHandler(ImportFromExcelCBox_CheckedChanged));
			LockCBox = addCheckBox(panel1, "Protect the file with a password", new EventHandler(LockCBox_CheckedChanged));
			LockCBox.Enabled = false;

			TypesGroup = new GroupBox();
			TypesGroup.AutoSize = true;
			TypesGroup.Enabled = false;
			TypesGroup.Text = "Transaction Types";
			TableLayoutPanel table = new TableLayoutPanel();
			table.AutoSize = true;
			table.ColumnCount = 2;
			table.RowCount = 3;
			table.Location = new Point(6, 18);
			IncomeTypesBox = addTypeColumn(table, 0, CFDirection.Income, CultResources.STR_Incomes);
			ExpenseTypesBox = addTypeColumn(table, 1, CFDirection.Expense, CultResources.STR_Expenses);
			TypesGroup.Controls.Add(table);
			panel1.Controls.Add(TypesGroup);

			Controls.Add(panel1);
			Name = "TabSettingsForm";
			ShowInTaskbar = false;
		}
		#endregion
	}
}
