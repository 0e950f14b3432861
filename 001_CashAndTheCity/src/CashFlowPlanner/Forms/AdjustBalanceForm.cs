/*
 * Edits the date and balance of a balance adjuster. On each showing, the fields come from the
 * adjuster, or from today and CurrentBalance for a new one. On OK the text must parse as a number
 * first. Only then is the adjuster created if needed and written back, so the caller reads Event
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Adds a balance adjuster (Event null) or edits the given one in place. The caller sets the
	/// title.
	/// </summary>
	public class AdjustBalanceForm : Form
	{
		private Label label1;
		private DateTimePicker DateBox;
		private Label label2;
		private TextBox BalanceBox;
		private Label label3;
		private Button DlgOkButton;
		private Button DlgCancelButton;

		private CFBalanceAdjuster m_Event;
		/// <summary>
		/// Read only when Event is null; for example, 1500 fills the balance box with "1500".
		/// </summary>
		private int m_CurrentBalance;

		public AdjustBalanceForm()
		{
			InitializeComponent();
		}

		public CFBalanceAdjuster Event
		{
			get { return m_Event; }
			set { m_Event = value; }
		}

		/// <summary>
		/// Prefills the balance of a new adjuster.
		/// </summary>
		public int CurrentBalance
		{
			set { m_CurrentBalance = value; }
		}

		/// <summary>
		/// The dialog is shared by add and edit, so the fields are reloaded on every showing.
		/// </summary>
		private void AdjustBalanceForm_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				if (m_Event == null)
				{
					DateBox.Value = DateUtil.Today;
					BalanceBox.Text = m_CurrentBalance.ToString();
				}
				else
				{
					DateBox.Value = m_Event.Date;
					BalanceBox.Text = m_Event.BalanceEditString;
				}
				ActiveControl = BalanceBox;
				BalanceBox.SelectAll();
			}
		}

		/// <summary>
		/// An empty or unreadable balance keeps the dialog open. A new adjuster is made only
		/// after the input has passed.
		/// </summary>
		private void AdjustBalanceForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				double dBalance;
				// Parsing uses the current culture's number rules, which accept surrounding
				// spaces, so the trimmed text stored below is the same number.
				if (!Double.TryParse(BalanceBox.Text, out dBalance))
				{
					MessageBox.Show(this, CultResources.STR_ErrorNoBalance, CultResources.STR_ErrorAdjustingBalanceTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel = true;
					return;
				}
				if (m_Event == null)
					m_Event = new CFBalanceAdjuster();
				// Only the date part of the picker's value is kept, dropping any time of day.
				m_Event.Date = DateBox.Value.Date;
				m_Event.BalanceEditString = BalanceBox.Text.Trim();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			label1 = new Label();
			DateBox = new DateTimePicker();
			label2 = new Label();
			BalanceBox = new TextBox();
			label3 = new Label();
			DlgOkButton = new Button();
			DlgCancelButton = new Button();
			SuspendLayout();

			label1.AutoSize = true;
			label1.Location = new Point(12, 15);
			label1.Text = CultResources.STR_Date + ":";

			DateBox.Location = new Point(100, 12);
			DateBox.Size = new Size(240, 20);

			label2.AutoSize = true;
			label2.Location = new Point(12, 45);
			label2.Text = CultResources.STR_Balance + ":";

			BalanceBox.Location = new Point(100, 42);
			BalanceBox.Size = new Size(240, 20);
			BalanceBox.TextAlign = HorizontalAlignment.Right;

			label3.AutoSize = true;
			label3.Location = new Point(100, 70);
			label3.Text = CultResources.STR_AdjustingBalanceDescr;

			DlgOkButton.DialogResult = DialogResult.OK;
			DlgOkButton.Location = new Point(184, 100);
			DlgOkButton.Size = new Size(75, 25);
			DlgOkButton.Text = "OK";

			DlgCancelButton.DialogResult = DialogResult.Cancel;
			DlgCancelButton.Location = new Point(265, 100);
			DlgCancelButton.Size = new Size(75, 25);
			DlgCancelButton.Text = "Cancel";

			AcceptButton = DlgOkButton;
			CancelButton = DlgCancelButton;
			ClientSize = new Size(352, 137);
			Controls.AddRange(new Control[] { label1, DateBox, label2, BalanceBox, label3, DlgOkButton, DlgCancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AdjustBalanceForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			FormClosing += new FormClosingEventHandler(AdjustBalanceForm_FormClosing);
			VisibleChanged += new EventHandler(AdjustBalanceForm_VisibleChanged);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
