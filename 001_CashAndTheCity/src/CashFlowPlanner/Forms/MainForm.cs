/*
 * Main window of a cash-flow planner: it holds one CashFlowPlan at a time and hands it to four tab
 * forms (events, recurrent, stats, settings), each of which binds to and unbinds from it. The user
 * actions that replace the plan (New, Open, drag and drop, Excel import) first ask keepItOpen
 * whether unsaved changes allow it. They then run unbindThePlan before bindThePlanToTheForm, so
 * the old plan's handlers are detached before the new plan's are attached. The toolbar shows the
 * main account's current balance, refreshed by account events and UI-setting changes. Saving and
 * Excel or CSV export go through file dialogs and separate reader and writer classes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CashFlowPlanner.Forms;
using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;

namespace CashFlowPlanner.Forms
{
	public class MainForm : Form
	{
		private TabControl                  MainTabControl;
		private TabPage                     EventsPage;
		private TabPage                     RecurrentPage;
		private ToolStrip                   toolStrip1;
		private ToolStripSeparator          toolStripSeparator1;
		private ToolStripButton             AddButton;
		private ToolStripButton             AddRecurrentButton;
		private ToolStripButton             AdjustBalanceButton;
		private ToolStripLabel              toolStripLabel1;
		private ToolStripTextBox            BalanceTextBox;
		private ToolStripContainer          toolStripContainer1;
		private TabPage                     StatsPage;
		private TabPage                     ConfigPage;
		private ToolStripSeparator          toolStripSeparator2;
		private ImageList                   imageList1;
		private ToolStripSeparator          toolStripSeparator3;
		private ToolStripSeparator          toolStripSeparator4;
		private ToolStripButton             AboutButton;
		private SaveFileDialog              saveFileDialog1;
		private OpenFileDialog              openFileDialog1;
		private ToolStripSplitButton        OpenSplitButton;
		private ToolStripMenuItem           OpenMenuItem;
		private ToolStripMenuItem           NewMenuItem;
		private ToolStripSplitButton        SaveSplitButton;
		private ToolStripMenuItem           SaveMenuItem;
		private ToolStripMenuItem           toolStripMenuItem2;
		private ToolStripMenuItem           exportToExcelToolStripMenuItem;
		private ToolStripMenuItem           ImportFromExcelMenuItem;
		private OpenFileDialog              openFileDialog_xls;
		private SaveFileDialog              saveFileDialog_xls;
		private ToolStripMenuItem           exportToCSVToolStripMenuItem;
		private SaveFileDialog              saveFileDialog_csv;

		/// <summary>
		/// Owns the ImageList created in InitializeComponent, so Dispose releases it with the form.
		/// </summary>
		private IContainer                  components = null;

		private TabEventsForm       m_TabEventsForm;
		private TabRecurrentForm    m_TabRecurrentForm;
		private TabSettingsForm     m_TabSettingsForm;
		private TabStatsForm        m_TabStatsForm;
		private CheckPswForm        m_CheckPswForm;
		private AboutBox            m_AboutBox;

		/// <summary>
		/// The plan every tab is bound to; it is null only between unbindThePlan and the next
		/// binding.
		/// </summary>
		private CashFlowPlan        m_Plan;
		/// <summary>
		/// Always the plan's MainAccount while bound; its balance event drives the toolbar balance
		/// box.
		/// </summary>
		private CFAccount           m_ActiveAccount;

		/// <summary>
		/// Window title taken after the resources are applied; the plan name is appended to it.
		/// </summary>
		private string              m_ProgramName;

		/// <summary>
		/// Created in MainForm_Load and posted by MainForm_DragDrop, so a drop is only handled
		/// after Load has run.
		/// </summary>
		private DelegateOpenFile    m_DelegateOpenFile;

		/// <summary>
		/// Used for the default file name patterns and as the only extension accepted on drag and
		/// drop.
		/// </summary>
		public static readonly string AppDocExtension = ".cyridor";

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the toolbar, tabs and dialogs from the form's resources. The Open split button
		/// and its Open item share one handler, as do the Save button and its Save item.
		/// Double-clicking the balance box runs the same handler as the Adjust Balance button.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			toolStripContainer1 = new ToolStripContainer();
			MainTabControl = new TabControl();
			EventsPage = new TabPage();
			RecurrentPage = new TabPage();
			StatsPage = new TabPage();
			ConfigPage = new TabPage();
			imageList1 = new ImageList(components);
			toolStrip1 = new ToolStrip();
			OpenSplitButton = new ToolStripSplitButton();
			OpenMenuItem = new ToolStripMenuItem();
			NewMenuItem = new ToolStripMenuItem();
			ImportFromExcelMenuItem = new ToolStripMenuItem();
			SaveSplitButton = new ToolStripSplitButton();
			SaveMenuItem = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripMenuItem();
			exportToExcelToolStripMenuItem = new ToolStripMenuItem();
			exportToCSVToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			AddButton = new ToolStripButton();
			AddRecurrentButton = new ToolStripButton();
			AdjustBalanceButton = new ToolStripButton();
			toolStripSeparator2 = new ToolStripSeparator();
			toolStripLabel1 = new ToolStripLabel();
			BalanceTextBox = new ToolStripTextBox();
			toolStripSeparator3 = new ToolStripSeparator();
			toolStripSeparator4 = new ToolStripSeparator();
			AboutButton = new ToolStripButton();
			saveFileDialog1 = new SaveFileDialog();
			openFileDialog1 = new OpenFileDialog();
			openFileDialog_xls = new OpenFileDialog();
			saveFileDialog_xls = new SaveFileDialog();
			saveFileDialog_csv = new SaveFileDialog();
			toolStripContainer1.ContentPanel.SuspendLayout();
			toolStripContainer1.TopToolStripPanel.SuspendLayout();
			toolStripContainer1.SuspendLayout();
			MainTabControl.SuspendLayout();
			toolStrip1.SuspendLayout();
			this.SuspendLayout();

			// toolStripContainer1
			resources.ApplyResources(toolStripContainer1, "toolStripContainer1");
			resources.ApplyResources(toolStripContainer1.BottomToolStripPanel, "toolStripContainer1.BottomToolStripPanel");
			toolStripContainer1.BottomToolStripPanelVisible = false;
			resources.ApplyResources(toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			toolStripContainer1.ContentPanel.Controls.Add(MainTabControl);
			resources.ApplyResources(toolStripContainer1.LeftToolStripPanel, "toolStripContainer1.LeftToolStripPanel");
			toolStripContainer1.LeftToolStripPanelVisible = false;
			toolStripContainer1.Name = "toolStripContainer1";
			resources.ApplyResources(toolStripContainer1.RightToolStripPanel, "toolStripContainer1.RightToolStripPanel");
			toolStripContainer1.RightToolStripPanelVisible = false;
			resources.ApplyResources(toolStripContainer1.TopToolStripPanel, "toolStripContainer1.TopToolStripPanel");
			toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip1);

			// MainTabControl
			resources.ApplyResources(MainTabControl, "MainTabControl");
			MainTabControl.Controls.Add(EventsPage);
			MainTabControl.Controls.Add(RecurrentPage);
			MainTabControl.Controls.Add(StatsPage);
			MainTabControl.Controls.Add(ConfigPage);
			MainTabControl.ImageList = imageList1;
			MainTabControl.Name = "MainTabControl";
			MainTabControl.SelectedIndex = 0;
			MainTabControl.Selected += new TabControlEventHandler(MainTabControl_Selected);

			// EventsPage
			resources.ApplyResources(EventsPage, "EventsPage");
			EventsPage.Name = "EventsPage";
			EventsPage.UseVisualStyleBackColor = true;

			// RecurrentPage
			resources.ApplyResources(RecurrentPage, "RecurrentPage");
			RecurrentPage.Name = "RecurrentPage";
			RecurrentPage.UseVisualStyleBackColor = true;

			// StatsPage
			resources.ApplyResources(StatsPage, "StatsPage");
			StatsPage.Name = "StatsPage";
			StatsPage.UseVisualStyleBackColor = true;

			// ConfigPage
			resources.ApplyResources(ConfigPage, "ConfigPage");
			ConfigPage.Name = "ConfigPage";
			ConfigPage.UseVisualStyleBackColor = true;

			// imageList1
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = Color.Magenta;
			imageList1.Images.SetKeyName(0, "Empty.bmp");
			imageList1.Images.SetKeyName(1, "Recurrent.bmp");
			imageList1.Images.SetKeyName(2, "_active_ PlusMinus.bmp");
			imageList1.Images.SetKeyName(3, "_active_ Charts.bmp");
			imageList1.Images.SetKeyName(4, "_active_ Settings.bmp");

			// toolStrip1
			resources.ApplyResources(toolStrip1, "toolStrip1");
			toolStrip1.Items.AddRange(new ToolStripItem[] {
				OpenSplitButton,
				SaveSplitButton,
				toolStripSeparator1,
				AddButton,
				AddRecurrentButton,
				AdjustBalanceButton,
				toolStripSeparator2,
				toolStripLabel1,
				BalanceTextBox,
				toolStripSeparator3,
				toolStripSeparator4,
				AboutButton });
			toolStrip1.Name = "toolStrip1";

			// OpenSplitButton
			resources.ApplyResources(OpenSplitButton, "OpenSplitButton");
			OpenSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			OpenSplitButton.DropDownItems.AddRange(new ToolStripItem[] {
				OpenMenuItem,
				NewMenuItem,
				ImportFromExcelMenuItem });
			OpenSplitButton.Name = "OpenSplitButton";
			OpenSplitButton.ButtonClick += new EventHandler(OpenButton_Click);

			// OpenMenuItem
			resources.ApplyResources(OpenMenuItem, "OpenMenuItem");
			OpenMenuItem.Name = "OpenMenuItem";
			OpenMenuItem.Click += new EventHandler(OpenButton_Click);

			// NewMenuItem
			resources.ApplyResources(NewMenuItem, "NewMenuItem");
			NewMenuItem.Name = "NewMenuItem";
			NewMenuItem.Click += new EventHandler(NewButton_Click);

			// ImportFromExcelMenuItem
			resources.ApplyResources(ImportFromExcelMenuItem, "ImportFromExcelMenuItem");
			ImportFromExcelMenuItem.Name = "ImportFromExcelMenuItem";
			ImportFromExcelMenuItem.Click += new EventHandler(ImportFromExcel_Click);

			// SaveSplitButton
			resources.ApplyResources(SaveSplitButton, "SaveSplitButton");
			SaveSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			SaveSplitButton.DropDownItems.AddRange(new ToolStripItem[] {
				SaveMenuItem,
				toolStripMenuItem2,
				exportToExcelToolStripMenuItem,
				exportToCSVToolStripMenuItem });
			SaveSplitButton.Name = "SaveSplitButton";
			SaveSplitButton.ButtonClick += new EventHandler(SaveButton_Click);

			// SaveMenuItem
			resources.ApplyResources(SaveMenuItem, "SaveMenuItem");
			SaveMenuItem.Name = "SaveMenuItem";
			SaveMenuItem.Click += new EventHandler(SaveButton_Click);

			// toolStripMenuItem2
			resources.ApplyResources(toolStripMenuItem2, "toolStripMenuItem2");
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Click += new EventHandler(SaveAsButton_Click);

			// exportToExcelToolStripMenuItem
			resources.ApplyResources(exportToExcelToolStripMenuItem, "exportToExcelToolStripMenuItem");
			exportToExcelToolStripMenuItem.Name = "exportToExcelToolStripMenuItem";
			exportToExcelToolStripMenuItem.Click += new EventHandler(ExportToExcel_Click);

			// exportToCSVToolStripMenuItem
			resources.ApplyResources(exportToCSVToolStripMenuItem, "exportToCSVToolStripMenuItem");
			exportToCSVToolStripMenuItem.Name = "exportToCSVToolStripMenuItem";
			exportToCSVToolStripMenuItem.Click += new EventHandler(ExportToCSV_Click);

			// toolStripSeparator1
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			toolStripSeparator1.Name = "toolStripSeparator1";

			// AddButton
			resources.ApplyResources(AddButton, "AddButton");
			AddButton.Name = "AddButton";
			AddButton.Click += new EventHandler(AddButton_Click);

			// AddRecurrentButton
			resources.ApplyResources(AddRecurrentButton, "AddRecurrentButton");
			AddRecurrentButton.Name = "AddRecurrentButton";
			AddRecurrentButton.Click += new EventHandler(AddRecurrentButton_Click);

			// AdjustBalanceButton
			resources.ApplyResources(AdjustBalanceButton, "AdjustBalanceButton");
			AdjustBalanceButton.Name = "AdjustBalanceButton";
			AdjustBalanceButton.Click += new EventHandler(AdjustBalanceButton_Click);

			// toolStripSeparator2
			resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
			toolStripSeparator2.Name = "toolStripSeparator2";

			// toolStripLabel1
			resources.ApplyResources(toolStripLabel1, "toolStripLabel1");
			toolStripLabel1.Name = "toolStripLabel1";

			// BalanceTextBox
			resources.ApplyResources(BalanceTextBox, "BalanceTextBox");
			BalanceTextBox.BackColor = Color.Red;
			BalanceTextBox.CausesValidation = false;
			BalanceTextBox.HideSelection = false;
			BalanceTextBox.Name = "BalanceTextBox";
			BalanceTextBox.ReadOnly = true;
			// The hosted box's own event: Mono's ToolStripTextBox does not pass its DoubleClick on.
			BalanceTextBox.TextBox.DoubleClick += new EventHandler(AdjustBalanceButton_Click);

			// toolStripSeparator3
			resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
			toolStripSeparator3.Name = "toolStripSeparator3";

			// toolStripSeparator4
			resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
			toolStripSeparator4.Name = "toolStripSeparator4";

			// AboutButton
			resources.ApplyResources(AboutButton, "AboutButton");
			AboutButton.Alignment = ToolStripItemAlignment.Right;
			AboutButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			AboutButton.Name = "AboutButton";
			AboutButton.Click += new EventHandler(AboutButton_Click);

			// saveFileDialog1
			saveFileDialog1.DefaultExt = "cyridor";
			resources.ApplyResources(saveFileDialog1, "saveFileDialog1");

			// openFileDialog1
			openFileDialog1.DefaultExt = "cyridor";
			resources.ApplyResources(openFileDialog1, "openFileDialog1");

			// openFileDialog_xls
			openFileDialog_xls.DefaultExt = "xls";
			resources.ApplyResources(openFileDialog_xls, "openFileDialog_xls");

			// saveFileDialog_xls
			saveFileDialog_xls.DefaultExt = "xls";
			resources.ApplyResources(saveFileDialog_xls, "saveFileDialog_xls");

			// saveFileDialog_csv
			saveFileDialog_csv.DefaultExt = "csv";
			resources.ApplyResources(saveFileDialog_csv, "saveFileDialog_csv");

			// MainForm
			resources.ApplyResources(this, "$this");
			this.AllowDrop = true;
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(toolStripContainer1);
			this.HelpButton = true;
			this.Name = "MainForm";
			this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
			this.Load += new EventHandler(MainForm_Load);
			this.Shown += new EventHandler(MainForm_Shown);
			this.DragDrop += new DragEventHandler(MainForm_DragDrop);
			this.DragEnter += new DragEventHandler(MainForm_DragEnter);

			toolStripContainer1.ContentPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.PerformLayout();
			toolStripContainer1.ResumeLayout(false);
			toolStripContainer1.PerformLayout();
			MainTabControl.ResumeLayout(false);
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}

		public MainForm()
		{
			InitializeComponent();

			ImportFromExcelMenuItem.Visible = Properties.Settings.Default.EnableImportFromExcel;

			// The recurrent tab is created first because the events tab takes it in its
			// constructor.
			m_TabRecurrentForm = new TabRecurrentForm();
			m_TabRecurrentForm.DisplayOn(RecurrentPage);

			m_TabEventsForm = new TabEventsForm(m_TabRecurrentForm);
			m_TabEventsForm.DisplayOn(EventsPage);

			m_TabSettingsForm = new TabSettingsForm();
			m_TabSettingsForm.DisplayOn(ConfigPage);

			m_TabStatsForm = new TabStatsForm();
			m_TabStatsForm.DisplayOn(StatsPage);

			// Read here, after InitializeComponent has applied the localized title and before any
			// plan name is added.
			m_ProgramName = this.Text;

			// initial dir for the file open dialog is by default:
			string sDefaultDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Cash And The City";

			openFileDialog1.InitialDirectory = sDefaultDir;
			saveFileDialog1.InitialDirectory = sDefaultDir;

			openFileDialog_xls.InitialDirectory = sDefaultDir;
			saveFileDialog_xls.InitialDirectory = sDefaultDir;

			// We want ourselves to be notified of changes in UI settings:
			m_TabSettingsForm.OnUISettingsChange += new TabSettingsForm.SimpleHandler(handleUISettingsChange);

			// make sure everyone else as well is notified:
			m_TabSettingsForm.OnUISettingsChange += new TabSettingsForm.SimpleHandler(m_TabEventsForm.HandleUISettingsChange);
			// Handlers run in the order they were added: this form's balance refresh first, then
			// the events tab, then the recurrent tab.
			m_TabSettingsForm.OnUISettingsChange += new TabSettingsForm.SimpleHandler(m_TabRecurrentForm.HandleUISettingsChange);
		}

		private void handleUISettingsChange()
		{
			// here the settings in CashFlowPlanner.Properties.Settings.Default.ShowDecimals
			// have already been set by TabSettingsForm.

			updateCurrentBalance();
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			m_DelegateOpenFile = new DelegateOpenFile(dropOpenFile);
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			string sFileToLoad = "";

			// Index 0 is the program's own path, so a document path, if given, is at index 1.
			string[] sArgs = System.Environment.GetCommandLineArgs();

			if (sArgs.Length > 1)
			{
				// A file is specified on the command-line -> open that
				sFileToLoad = sArgs[1];

				if (sFileToLoad != "")
				{
					// A file named on the command line reports errors, while the remembered last
					// file fails silently; either failure ends in a new empty plan.
					if (tryOpenFile(sFileToLoad))
						return;
				}
			}
			else
			{
				if (Properties.Settings.Default.AutoOpenLast)
				{
					// try to open the last-opened xml file:
					sFileToLoad = Properties.Settings.Default.LastOpenedFile;

					if (sFileToLoad != "")
					{
						if (tryOpenFile(sFileToLoad, true))
							return;
					}
				}
			}

			createNewPlan();
		}


		private void createNewPlan()
		{
			// At start-up m_Plan is still null, so keepItOpen asks nothing and a new plan is
			// always created.
			if (keepItOpen())
				return;

			unbindThePlan();

			m_Plan = new CashFlowPlan();

			bindThePlanToTheForm();
		}

		private void bindThePlanToTheForm()
		{
			// Set before the tabs bind so that updateCurrentBalance and the subscription below use
			// the new account.
			m_ActiveAccount = m_Plan.MainAccount;

			m_TabEventsForm.BindToPlan(m_Plan);
			m_TabRecurrentForm.BindToPlan(m_Plan);
			m_TabSettingsForm.BindToPlan(m_Plan);
			m_TabStatsForm.BindToPlan(m_Plan);

			updateCurrentBalance();

			// so that we are notified when it changes:
			m_ActiveAccount.OnCurBalanceChange += new CFAccount.CFAccountHandler(updateCurrentBalance);

			// so that we are notified when the name of the plan changes:
			m_Plan.OnPlanNameChange += new CashFlowPlan.CFPlanHandler(m_Plan_OnPlanNameChange);
			// The name event only fires on later changes, so the title is set once here by hand.
			m_Plan_OnPlanNameChange(m_Plan.Name);

			m_TabEventsForm.ScrollToCurrentEvent();
		}

		/// <summary>
		/// Mirrors bindThePlanToTheForm. Removing a freshly built delegate works because delegates
		/// compare equal by target and method. The fields are cleared before the refresh calls so
		/// the balance box shows "0" and the title shows the program name with an empty plan name.
		/// </summary>
		private void unbindThePlan()
		{
			if (m_Plan != null)
			{
				if (m_ActiveAccount != null)
					m_ActiveAccount.OnCurBalanceChange -= new CFAccount.CFAccountHandler(updateCurrentBalance);

				m_Plan.OnPlanNameChange -= new CashFlowPlan.CFPlanHandler(m_Plan_OnPlanNameChange);

				m_ActiveAccount = null;

				m_Plan = null;

				updateCurrentBalance();
				m_Plan_OnPlanNameChange("");

				m_TabEventsForm.UnbindFromPlan();
				m_TabRecurrentForm.UnbindFromPlan();
				m_TabSettingsForm.UnbindFromPlan();
				m_TabStatsForm.UnbindFromPlan();
			}
		}

		private void chooseAndOpenPlan()
		{
			if (keepItOpen())
				return;
			string sDefaultFileName = "*" + AppDocExtension;
			openFileDialog1.FileName = sDefaultFileName;
			DialogResult res = openFileDialog1.ShowDialog();
			if (res == DialogResult.Cancel)
				return;

			string sFileName = openFileDialog1.FileName;
			tryOpenFile(sFileName);
		}

		private delegate void DelegateOpenFile(string fileName);

		/// <summary>
		/// Runs later on the UI thread through BeginInvoke, so the unsaved-changes prompt appears
		/// after the drop has finished.
		/// </summary>
		private void dropOpenFile(string fileName)
		{
			if (keepItOpen())
				return;

			tryOpenFile(fileName);
		}

		/// <summary>
		/// Returns false instead of throwing; with bSilentIfError the failure is not shown to the
		/// user.
		/// </summary>
		private bool tryOpenFile(string fileName, bool bSilentIfError = false)
		{
			try
			{
				openPlan(fileName);
			}
			catch (Exception e)
			{
				if (!bSilentIfError)
				{
					MessageBox.Show(String.Format(CultResources.STR_CantOpenFileMsg, fileName) + "\n" + e.Message, CultResources.STR_Error, MessageBoxButtons.OK);
				}
				return false;
			}

			return true;
		}

		private void updateAppSettings()
		{
			// put remembering is part of Settings, so it
			//  will be preserved better when we upgrade the prog

			Properties.Settings.Default.LastOpenedFile = m_Plan.FileName;

			Properties.Settings.Default.Save();
		}

		private void openPlan(string fileName)
		{
			// The file is read before unbinding, so a read exception leaves the current plan bound
			// and shown.
			CashFlowPlan newPlan = SaverReader.Read(fileName);

			unbindThePlan();

			m_Plan = newPlan;
			if ( ! m_Plan.Password.IsEmpty())
			{
				if( ! checkPassword())
				{
					// A refused or cancelled password discards the loaded plan for an empty one,
					// and LastOpenedFile is left unchanged.
					m_Plan = new CashFlowPlan();
					bindThePlanToTheForm();
					return;
				}
			}

			updateAppSettings();

			bindThePlanToTheForm();
		}

		private bool checkPassword()
		{
			checkPswForm.Password = "";
			checkPswForm.ErrorLabel.Visible = false;

			DialogResult res = checkPswForm.ShowDialog();
			if (res == DialogResult.Cancel)
				return false;

			// Keeps asking until a non-empty password passes Check; each retry shows the error
			// label, and Cancel at any point returns false.
			while (checkPswForm.Password == "" || ! m_Plan.Password.Check(checkPswForm.Password))
			{
				checkPswForm.ErrorLabel.Visible = true;
				res = checkPswForm.ShowDialog();
				if (res == DialogResult.Cancel)
					return false;
			}

			return true;
		}

		private bool keepItOpen()
		{
			// Returns true when the user picks Cancel, or Yes and then cancels the save; No drops
			// the changes and Yes saves them first.
			if (m_Plan != null && m_Plan.Modified)
			{
				DialogResult res = MessageBox.Show(
										CultResources.STR_FileChangedSaveIt,
										this.Text,
										MessageBoxButtons.YesNoCancel,
										MessageBoxIcon.Question);
				if (res == DialogResult.Cancel)
					return true;	// stop what you were trying to do...

				if (res == DialogResult.Yes)
				{
					savePlan();
					return m_Plan.Modified;	// the save was cancelled
				}
			}

			return false;
		}

		private void savePlan(bool askName = false)
		{
			// Save As offers the current file name; an unnamed plan is offered "NewBook.cyridor".
			// Cancel returns without saving, which keepItOpen relies on to see Modified still set.
			if (m_Plan.Name == "" || askName)	// if new plan - even if user doesn't want it, it must have a name
			{
				if (m_Plan.Name == "")
					saveFileDialog1.FileName = "NewBook" + AppDocExtension;
				else
					saveFileDialog1.FileName = m_Plan.FileName;

				DialogResult res = saveFileDialog1.ShowDialog();
				if (res == DialogResult.Cancel)
					return;

				m_Plan.FileName = saveFileDialog1.FileName;

				updateAppSettings();
			}

			SaverReader.Save(m_Plan, "");

			// Repaints the tabs after the save.
			MainTabControl.Invalidate();
		}

		private void m_Plan_OnPlanNameChange(string i_planName)
		{
			this.Text = m_ProgramName + " - " + i_planName;
		}

		/// <summary>
		/// Created on first use and reused, so checkPassword clears the old password and error
		/// label itself each time.
		/// </summary>
		private CheckPswForm checkPswForm
		{
			get
			{
				if (m_CheckPswForm == null)
					m_CheckPswForm = new CheckPswForm();
				return m_CheckPswForm;
			}
		}

		private void updateCurrentBalance()
		{
			if (m_ActiveAccount == null)
				BalanceTextBox.Text = "0";
			else
			{
				if (Properties.Settings.Default.ShowDecimals)
					BalanceTextBox.Text = m_ActiveAccount.CurrentBalanceDouble.ToString("###,###,###,##0.00");
				else
					BalanceTextBox.Text = m_ActiveAccount.CurrentBalance.ToString("###,###,###,##0");

				// A balance of exactly 0 counts as not positive and shows red.
				if (m_ActiveAccount.CurrentBalance > 0)
					BalanceTextBox.BackColor = Color.Lime;
				else
					BalanceTextBox.BackColor = Color.Red;
			}
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			MainTabControl.SelectedTab = EventsPage;

			m_TabEventsForm.CallAddEventDialog(null);
		}

		private void AdjustBalanceButton_Click(object sender, EventArgs e)
		{
			MainTabControl.SelectedTab = EventsPage;

			m_TabEventsForm.CallAddAdjustBalanceDialog( m_ActiveAccount.CurrentBalance );
		}

		private void AddRecurrentButton_Click(object sender, EventArgs e)
		{
			// Stays on the Events tab if the user is there; from Stats or Settings it switches to
			// the Recurrent tab.
			if (MainTabControl.SelectedTab != EventsPage && MainTabControl.SelectedTab != RecurrentPage)
			{
				MainTabControl.SelectedTab = RecurrentPage;
			}

			m_TabRecurrentForm.CallAddRecurrentDialog();
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			savePlan();
		}

		private void SaveAsButton_Click(object sender, EventArgs e)
		{
			savePlan(true);
		}

		private void OpenButton_Click(object sender, EventArgs e)
		{
			chooseAndOpenPlan();
		}

		private void AboutButton_Click(object sender, EventArgs e)
		{
			if (m_AboutBox == null)
				m_AboutBox = new AboutBox();

			m_AboutBox.ShowDialog();
		}

		private void NewButton_Click(object sender, EventArgs e)
		{
			createNewPlan();
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Settings are saved only when the close goes ahead.
			if (keepItOpen())
				e.Cancel = true;
			else
			{
				Properties.Settings.Default.Save();
			}
		}


		///////////////
		// EXCEL-related stuff:
		///////////////

		private void ImportFromExcel_Click(object sender, EventArgs e)
		{
			if (keepItOpen())
				return;

			const string sDefaultFileName = "*.xls;*.xlsx";
			openFileDialog_xls.FileName = sDefaultFileName;
			DialogResult res = openFileDialog_xls.ShowDialog();

			if (res == DialogResult.Cancel)
				return;

			string sFileName = openFileDialog_xls.FileName;

			try
			{
				// clear out current contents ?
				unbindThePlan();

				//Load entries from the file, possibly a new one
				this.Cursor = Cursors.WaitCursor;

				using (ExcelReader exRead = new ExcelReader())
				{
					// After unbindThePlan m_Plan is null here, and the reader assigns the plan
					// through the ref parameter.
					exRead.Read(ref m_Plan, sFileName);
				}

				bindThePlanToTheForm();
			}
			catch (Exception ex)
			{
				MessageBox.Show(String.Format(CultResources.STR_CantOpenFileMsg, sFileName) + "\n" + ex.Message, CultResources.STR_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// The old plan is gone and the reader's is not bound: go on with a new plan.
				m_Plan = null;
				createNewPlan();
			}
			finally
			{
				// Runs after both success and failure, so the wait cursor never stays on.
				this.Cursor = this.DefaultCursor;
			}
		}

		private void ExportToExcel_Click(object sender, EventArgs e)
		{
			string sFileName = "not specified";

			// Excel format depends on the Excel version we want to output to
			try
			{
				this.Cursor = Cursors.WaitCursor;

				using (ExcelWriter exWr = new ExcelWriter())
				{
					// The wait cursor covers only creating the writer; it is reset before the
					// dialog and set again for the write.
					this.Cursor = this.DefaultCursor;

					string sExt;
					// Chooses the file type from the reported version string, for example "11.0"
					// gives ".xls" and "14.0" gives ".xlsx".
					if (exWr.ExcelVersion.CompareTo("12") < 0)
						sExt = ".xls";
					else
						sExt = ".xlsx";

					//Ask for a new file name
					if (m_Plan.Name == "")
						saveFileDialog_xls.FileName = "NewBook" + sExt;
					else
						saveFileDialog_xls.FileName = Path.GetFileNameWithoutExtension(m_Plan.FileName) + sExt;

					DialogResult res = saveFileDialog_xls.ShowDialog();
					if (res == DialogResult.Cancel)
						return;
					sFileName = saveFileDialog_xls.FileName;

					this.Cursor = Cursors.WaitCursor;
					exWr.Write(m_Plan, sFileName, m_TabEventsForm, m_TabRecurrentForm);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(CultResources.STR_CantExportToExcel + " '" + sFileName + "'.\n" + ex.Message, CultResources.STR_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			finally
			{
				this.Cursor = this.DefaultCursor;
			}
		}


		///////////////////////////////////////////
		////////// CSV-related stuff:
		///////////////////////////////////////////

		private void ExportToCSV_Click(object sender, EventArgs e)
		{
			// Kept as the name in the error message if the failure happens before a file is
			// chosen.
			string sFileName = "not specified";

			try
			{
				// CSV extension
				string sExt = ".csv";

				CSVWriter csvWrite = new CSVWriter();

				//Ask for a new file name
				if (m_Plan.Name == "")
					saveFileDialog_csv.FileName = "NewBook" + sExt;
				else
					saveFileDialog_csv.FileName = Path.GetFileNameWithoutExtension(m_Plan.FileName) + sExt;

				DialogResult res = saveFileDialog_csv.ShowDialog();
				if (res == DialogResult.Cancel)
					return;
				sFileName = saveFileDialog_csv.FileName;

				this.Cursor = Cursors.WaitCursor;

				csvWrite.Write(m_Plan, sFileName, m_TabEventsForm);
			}
			catch (Exception ex)
			{
				MessageBox.Show(CultResources.STR_CantExportToCSV + " '" + sFileName + "'.\n" + ex.Message, CultResources.STR_Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			finally
			{
				this.Cursor = this.DefaultCursor;
			}
		}

		private void MainTabControl_Selected(object sender, TabControlEventArgs e)
		{
			if (MainTabControl.SelectedTab == StatsPage)
			{
				// The statistics are recalculated only when their tab is selected, not on every
				// plan change.
				m_TabStatsForm.Recalculate();
			}
		}

		private void MainForm_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				Array files = (Array)e.Data.GetData(DataFormats.FileDrop);
				if (files.Length == 1)
				{
					string sFileName = files.GetValue(0).ToString();
					string sExt = System.IO.Path.GetExtension(sFileName);
					// The extension must match ".cyridor" exactly, including case, and only a single
					// dropped file is accepted.
					if (sExt == AppDocExtension)
						e.Effect = DragDropEffects.Copy;
				}
			}
		}

		private void MainForm_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// The drop may hold several files; only the first is opened, though DragEnter
				// already refuses anything but one file.
				Array files = (Array)e.Data.GetData(DataFormats.FileDrop);
				if (files != null)
				{
					string sFileName = files.GetValue(0).ToString();

					// This is dropOpenFile(sFileName), but we want to return quickly from the drag'n'drop, to avoid
					//  showing that appearance of the file dragged to the app...
					BeginInvoke(m_DelegateOpenFile, new Object[] { sFileName });

					// Brings this window forward, since the drop came from another application's
					// window.
					this.Activate();
				}
			}
			catch (Exception)
			{
			}
		}


		////////////// functions called from other classes, without a reference to MainForm instance:

		public static void _SetShowDecimals(bool showDec)
		{
			// Changes only the in-memory setting; it reaches disk at the next
			// Settings.Default.Save, for example on closing.
			Properties.Settings.Default.ShowDecimals = showDec;
		}

	}
}
