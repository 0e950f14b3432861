/*
 * A fixed-size modal box showing the program's long name and its assembly version, closed by its
 * one button through both Enter and Escape.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Shows the program's name and version.
	/// </summary>
	public class AboutBox : Form
	{
		private Label NameLabel;
		private Label VersionLabel;
		private Button DlgOkButton;

		public AboutBox()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			NameLabel = new Label();
			VersionLabel = new Label();
			DlgOkButton = new Button();
			SuspendLayout();

			NameLabel.AutoSize = true;
			NameLabel.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
			NameLabel.Location = new Point(20, 20);
			NameLabel.Text = CultResources.STR_AppLongName;

			// The version is the program assembly's own.
			VersionLabel.AutoSize = true;
			VersionLabel.Location = new Point(22, 55);
			VersionLabel.Text = String.Format(CultResources.STR_AboutVersion, Assembly.GetExecutingAssembly().GetName().Version);

			DlgOkButton.DialogResult = DialogResult.OK;
			DlgOkButton.Location = new Point(197, 90);
			DlgOkButton.Size = new Size(75, 25);
			DlgOkButton.Text = "OK";

			AcceptButton = DlgOkButton;
			CancelButton = DlgOkButton;
			ClientSize = new Size(284, 127);
			Controls.AddRange(new Control[] { NameLabel, VersionLabel, DlgOkButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutBox";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = CultResources.STR_AboutTitle;
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
