/*
 * A reusable password prompt: the caller reads and resets the typed text through Password.
 * ErrorLabel starts hidden and is public so the caller can reveal it after a wrong try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Asks for the password of a locked plan. The caller checks the password and shows
	/// ErrorLabel before asking again.
	/// </summary>
	public class CheckPswForm : Form
	{
		private Label label1;
		private TextBox PasswordBox;
		public Label ErrorLabel;
		private Button DlgOkButton;
		private Button DlgCancelButton;

		public CheckPswForm()
		{
			InitializeComponent();
		}

		public string Password
		{
			get { return PasswordBox.Text; }
			// Lets the caller clear or prefill the masked box between tries.
			set { PasswordBox.Text = value; }
		}

		/// <summary>
		/// The dialog is reused, so the box gets the focus again on every showing, with a
		/// refused password selected for retyping.
		/// </summary>
		private void CheckPswForm_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				ActiveControl = PasswordBox;
				PasswordBox.SelectAll();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			label1 = new Label();
			PasswordBox = new TextBox();
			ErrorLabel = new Label();
			DlgOkButton = new Button();
			DlgCancelButton = new Button();
			SuspendLayout();

			label1.AutoSize = true;
			label1.Location = new Point(12, 15);
			label1.Text = "Password:";

			PasswordBox.Location = new Point(12, 35);
			PasswordBox.Size = new Size(260, 20);
			PasswordBox.UseSystemPasswordChar = true;

			ErrorLabel.AutoSize = true;
			ErrorLabel.ForeColor = Color.Red;
			ErrorLabel.Location = new Point(12, 62);
			ErrorLabel.Text = "Wrong password. Please re-type it.";
			ErrorLabel.Visible = false;

			DlgOkButton.DialogResult = DialogResult.OK;
			DlgOkButton.Location = new Point(116, 85);
			DlgOkButton.Size = new Size(75, 25);
			DlgOkButton.Text = "OK";

			DlgCancelButton.DialogResult = DialogResult.Cancel;
			DlgCancelButton.Location = new Point(197, 85);
			DlgCancelButton.Size = new Size(75, 25);
			DlgCancelButton.Text = "Cancel";

			AcceptButton = DlgOkButton;
			CancelButton = DlgCancelButton;
			ClientSize = new Size(284, 122);
			Controls.AddRange(new Control[] { label1, PasswordBox, ErrorLabel, DlgOkButton, DlgCancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CheckPswForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = CultResources.STR_AppLongName;
			VisibleChanged += new EventHandler(CheckPswForm_VisibleChanged);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
