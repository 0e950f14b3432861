/*
 * Asks for a password twice and closes with DialogResult.OK only when it is non-empty and both
 * entries match; otherwise it shows an error and stays open. Enter triggers the OK check and
 * Escape closes with Cancel through the form's AcceptButton and CancelButton. Both boxes are
 * emptied each time the form becomes visible, so callers read Password after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CashFlowPlanner.Forms
{
	public class LockForm : Form
	{
		private Button DlgCancelButton;
		private Button DlgOkButton;
		private Label label1;
		private TextBox PasswordBox;
		private TextBox ConfirmPasswordBox;
		private Label label2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LockForm()
		{
			InitializeComponent();
		}

		public string Password
		{
			get { return PasswordBox.Text; }
			set	
			{
				// Filling both boxes makes the pair match, but showing the form afterwards clears
				// them again.
				PasswordBox.Text = value;
				ConfirmPasswordBox.Text = value;
			}
		}

		private void LockForm_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				PasswordBox.Clear();
				ConfirmPasswordBox.Clear();
			}
		}

		private void DlgOkButton_Click(object sender, EventArgs e)
		{
			// Emptiness is tested before matching, so two empty boxes report the empty-password
			// error.
			if (PasswordBox.Text == "")
			{
				MessageBox.Show(this, CultResources.STR_ErrorEmptyPassword, CultResources.STR_ErrorCannotLock, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else if (PasswordBox.Text != ConfirmPasswordBox.Text)
			{
				MessageBox.Show(this, CultResources.STR_ErrorConfirmingPassword, CultResources.STR_ErrorCannotLock, MessageBoxButtons.OK, MessageBoxIcon.Error);			
			}
			else
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LockForm));
			DlgCancelButton = new System.Windows.Forms.Button();
			DlgOkButton = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			PasswordBox = new System.Windows.Forms.TextBox();
			ConfirmPasswordBox = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// DlgCancelButton
			// 
			resources.ApplyResources(DlgCancelButton, "DlgCancelButton");
			DlgCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			DlgCancelButton.Name = "DlgCancelButton";
			DlgCancelButton.UseVisualStyleBackColor = true;
			// 
			// DlgOkButton
			// 
			resources.ApplyResources(DlgOkButton, "DlgOkButton");
			DlgOkButton.Name = "DlgOkButton";
			DlgOkButton.UseVisualStyleBackColor = true;
			DlgOkButton.Click += new System.EventHandler(this.DlgOkButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// PasswordBox
			// 
			resources.ApplyResources(PasswordBox, "PasswordBox");
			PasswordBox.Name = "PasswordBox";
			// 
			// ConfirmPasswordBox
			// 
			resources.ApplyResources(ConfirmPasswordBox, "ConfirmPasswordBox");
			ConfirmPasswordBox.Name = "ConfirmPasswordBox";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// LockForm
			// 
			AcceptButton = DlgOkButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode  = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = DlgCancelButton;
			Controls.Add(ConfirmPasswordBox);
			Controls.Add(PasswordBox);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(DlgCancelButton);
			Controls.Add(DlgOkButton);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "LockForm";
			ShowInTaskbar = false;
			VisibleChanged += new System.EventHandler(this.LockForm_VisibleChanged);
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
	}
}
