/*
 * Edits the name of a transaction type and, for a new type, its direction. One shared instance is
 * reused: callers set EventType, Direction and TypeList, and each showing loads them into the
 * controls. Closing with OK checks the name against the types of the chosen direction. Only then
 * does it write the name into the type and the chosen side into Direction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Names a transaction type. On OK the name is written into EventType; a new type is added to
	/// the list by the caller, so a type already in the list is renamed in place.
	/// </summary>
	public class EventTypeForm : Form
	{
		private Label label1;
		private TextBox NameBox;
		private RadioButton IncomeRadioButton;
		private RadioButton ExpenseRadioButton;
		private Button DlgOkButton;
		private Button DlgCancelButton;

		private static EventTypeForm sm_Instance;

		/// <summary>
		/// Must be set before showing, since the showing reads its Name.
		/// </summary>
		private CFEventType m_EventType;
		private CFDirection m_Direction;
		private CFEventTypeList m_TypeList;

		public EventTypeForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// One shared dialog; callers set every field before showing it.
		/// </summary>
		public static EventTypeForm GetInstance()
		{
			if (sm_Instance == null)
				sm_Instance = new EventTypeForm();
			return sm_Instance;
		}

		public CFEventType EventType
		{
			get { return m_EventType; }
			set { m_EventType = value; }
		}

		public CFDirection Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		public CFEventTypeList TypeList
		{
			set { m_TypeList = value; }
		}

		/// <summary>
		/// A type that is already in the list keeps its direction; only a new one may change
		/// side.
		/// </summary>
		private bool isNewType()
		{
			// Without a list every type counts as new; a type not yet added to the list is not
			// contained either, so both radio buttons stay enabled for it.
			return m_TypeList == null || !m_TypeList.EventTypes(m_Direction).Contains(m_EventType);
		}

		private void EventTypeForm_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				bool bNew = isNewType();
				Text = bNew ? CultResources.STR_AddEventTypeTitle : CultResources.STR_EditEventTypeTitle;
				NameBox.Text = m_EventType.Name;
				IncomeRadioButton.Checked = m_Direction == CFDirection.Income;
				ExpenseRadioButton.Checked = m_Direction != CFDirection.Income;
				IncomeRadioButton.Enabled = bNew;
				ExpenseRadioButton.Enabled = bNew;
				ActiveControl = NameBox;
				NameBox.SelectAll();
			}
		}

		/// <summary>
		/// An empty name, or the name of another type of the same direction, keeps the dialog
		/// open.
		/// </summary>
		private void EventTypeForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				string sName = NameBox.Text.Trim();
				// For a type already in the list both buttons are disabled, so this is the
				// direction it was shown with.
				CFDirection dir = IncomeRadioButton.Checked ? CFDirection.Income : CFDirection.Expense;
				string sError = null;
				if (sName == "")
					sError = CultResources.STR_ErrorNoEventType;
				else if (m_TypeList != null)
				{
					foreach (CFEventType et in m_TypeList.EventTypes(dir))
					{
						// The comparison is exact and case sensitive, so "Food" beside "food"
						// passes; the type being edited is skipped, so keeping its own name is
						// allowed.
						if (et != m_EventType && et.Name == sName)
							sError = CultResources.STR_ErrorEventTypeExists;
					}
				}
				if (sError != null)
				{
					MessageBox.Show(this, sError, CultResources.STR_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel = true;
					return;
				}
				m_Direction = dir;
				if (m_EventType.Name != sName)
					m_EventType.Name = sName;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			label1 = new Label();
			NameBox = new TextBox();
			IncomeRadioButton = new RadioButton();
			ExpenseRadioButton = new RadioButton();
			DlgOkButton = new Button();
			DlgCancelButton = new Button();
			SuspendLayout();

			label1.AutoSize = true;
			label1.Location = new Point(12, 15);
			label1.Text = "Name:";

			NameBox.Location = new Point(12, 35);
			NameBox.Size = new Size(260, 20);

			IncomeRadioButton.AutoSize = true;
			IncomeRadioButton.Location = new Point(12, 65);
			IncomeRadioButton.Text = CultResources.STR_Income;

			ExpenseRadioButton.AutoSize = true;
			ExpenseRadioButton.Location = new Point(140, 65);
			ExpenseRadioButton.Text = CultResources.STR_Expense;

			DlgOkButton.DialogResult = DialogResult.OK;
			DlgOkButton.Location = new Point(116, 100);
			DlgOkButton.Size = new Size(75, 25);
			DlgOkButton.Text = "OK";

			DlgCancelButton.DialogResult = DialogResult.Cancel;
			DlgCancelButton.Location = new Point(197, 100);
			DlgCancelButton.Size = new Size(75, 25);
			DlgCancelButton.Text = "Cancel";

			AcceptButton = DlgOkButton;
			CancelButton = DlgCancelButton;
			ClientSize = new Size(284, 137);
			Controls.AddRange(new Control[] { label1, NameBox, IncomeRadioButton, ExpenseRadioButton, DlgOkButton, DlgCancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "EventTypeForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			FormClosing += new FormClosingEventHandler(EventTypeForm_FormClosing);
			VisibleChanged += new EventHandler(EventTypeForm_VisibleChanged);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
