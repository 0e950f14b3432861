/*
 * Drives the desktop program's main window in process, one user task per test, and checks both the
 * model and what the window shows. Each test runs inside App.Run, writes or builds a plan, then
 * opens it. Before each action it hands app.Answer the replies for the dialogs and message boxes
 * that action will raise, in the order they appear. It then clicks a control or raises a control
 * event by its protected method name. Finally it asserts on the plan, the account's events, the
 * recurrents, the type list, the grid rows, the balance text and the title. The small helpers
 * fill, ok, ev, dblClick and modelError are shared by several tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CashFlowPlanner;
using CashFlowPlanner.Forms;
using CashFlowPlanner.Model;
using Xunit;

namespace Desktop.Tests
{
	/// <summary>
	/// The desktop program at work, each task through its toolbar, menus, grid and dialogs. The
	/// plans opened are written with the model: an income "pay" of 500 today and an expense
	/// "food" of 120 in two days (current balance 500).
	/// </summary>
	[Collection("UI")]
	public class FormTests
	{
		private const string Title = "Cash Flow Planner - ";

		/// <summary>Fills EventForm or RecurrentForm: amount, direction, type index (0 = none), description.</summary>
		private static void fill(Form f, string i_amount, bool i_income, int i_type, string i_descr)
		{
			App.Get<TextBox>(f, "AmountBox").Text = i_amount;
			EventFormBase b = App.Get<EventFormBase>(f, "m_BaseForm");
			App.Get<RadioButton>(b, i_income ? "IncomeRadioButton" : "ExpenseRadioButton").Checked = true;
			App.Get<ComboBox>(b, i_income ? "IncomeEventTypeBox" : "ExpenseEventTypeBox").SelectedIndex = i_type;
			b.DescriptionBox.Text = i_descr;
		}

		private static void ok(Form f)
		{
			f.AcceptButton.PerformClick();
		}

		/// <summary>
		/// Takes the last event with that description, so after a copy the newest one is found. If
		/// none matches, Last throws and the test fails there.
		/// </summary>
		private static CFEvent ev(App app, string i_descr)
		{
			return app.Account.Events.Last(e => e.Description == i_descr);
		}

		private static void dblClick(App app, CFEvent i_event, string i_column = "Description")
		{
			App.Raise(app.Grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(app.Grid.Columns[i_column].Index, app.Row(i_event)));
		}

		/// <summary>
		/// Builds the exact message the form shows for an invalid event, from the model's own error
		/// text, after first asserting that the model rejects the event.
		/// </summary>
		private static string modelError(CFEvent i_event)
		{
			string error = "";
			Assert.False(i_event.CheckCorrectness(ref error));
			return CultResources.STR_ErrorEditingEvent + ": " + error;
		}

		/// <summary>
		/// A plan modified by adding "gift" must prompt before Open; Cancel keeps the same plan
		/// object, and No lets the open go ahead without saving.
		/// </summary>
		[Fact]
		public void Open_AsksToSaveAModifiedPlan_ByMenuButtonAndDrop_AndAsksAPassword()
		{
			App.Run(app =>
			{
				string plain = app.WritePlan("plain.cyridor");
				string locked = app.WritePlan("locked.cyridor", "secret");
				app.Answer(App.Dlg<EventForm>(f => fill(f, "40", true, 1, "gift")));
				app.Click("AddButton");
				CashFlowPlan modified = app.Plan;
				Assert.True(modified.Modified);

				app.Answer(App.Msg("Cancel"));
				app.Click("OpenMenuItem");
				Assert.Same(modified, app.Plan);
				Assert.EndsWith(CultResources.STR_FileChangedSaveIt, app.Messages.Last());

				app.Answer(App.Msg("No"), App.File(plain));
				app.Click("OpenSplitButton");
				Assert.Equal(Title + "plain.cyridor", app.Main.Text);
				Assert.Equal("500", app.Balance);
				Assert.Equal(Color.Lime, app.BalanceColor);

				// Dropping a file first needs DragEnter to accept it as Copy; the drop then asks
				// for the password twice, showing the error label only after the wrong one.
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { locked });
				DragEventArgs enter = new DragEventArgs(data, 0, 10, 10, DragDropEffects.Copy, DragDropEffects.None);
				App.Raise(app.Main, "OnDragEnter", enter);
				Assert.Equal(DragDropEffects.Copy, enter.Effect);
				app.Answer(App.Dlg<CheckPswForm>(f => { Assert.False(f.ErrorLabel.Visible); f.Password = "wrong"; }),
					App.Dlg<CheckPswForm>(f => { Assert.True(f.ErrorLabel.Visible); f.Password = "secret"; }));
				App.Raise(app.Main, "OnDragDrop", new DragEventArgs(data, 0, 10, 10, DragDropEffects.Copy, DragDropEffects.Copy));
				// The title is waited for rather than asserted at once after the drop.
				App.WaitFor(() => app.Main.Text == Title + "locked.cyridor");
			});
		}

		/// <summary>
		/// Creates, saves and saves-as files, then closes the window and checks what each file on
		/// disk holds.
		/// </summary>
		[Fact]
		public void NewSaveSaveAs_AndClosingAsksToSaveTheModifiedPlan()
		{
			App.Run(app =>
			{
				string a = Path.Combine(app.Dir, "a.cyridor"), b = Path.Combine(app.Dir, "b.cyridor");
				app.Answer(App.Dlg<EventForm>(f => fill(f, "10", true, 1, "one")));
				app.Click("AddButton");
				// Yes, then the save dialog cancelled: the plan stays.
				app.Answer(App.Msg("Yes"), f => f.Controls.OfType<Button>().First(x => x.Text == "Cancel").PerformClick());
				app.Click("NewMenuItem");
				Assert.Equal(2, app.Account.Events.Count);
				app.Answer(App.Msg("No"));
				app.Click("NewMenuItem");
				Assert.Single(app.Account.Events);
				Assert.Equal(Title, app.Main.Text);

				// Save on a plan with no file asks for a name, answered with a; a then holds the
				// starting event and "two".
				app.Answer(App.Dlg<EventForm>(f => fill(f, "20", true, 1, "two")), App.File(a));
				app.Click("AddButton");
				app.Click("SaveSplitButton");
				Assert.Equal(Title + "a.cyridor", app.Main.Text);
				Assert.False(app.Plan.Modified);
				Assert.Equal(2, SaverReader.Read(a).MainAccount.Events.Count);

				app.Answer(App.File(b));
				app.Click("toolStripMenuItem2");
				Assert.Equal(Title + "b.cyridor", app.Main.Text);

				// Closing with the unsaved "three" is answered Yes, so b gets 3 events: the
				// starting one, "two" and "three".
				app.Answer(App.Dlg<EventForm>(f => fill(f, "30", true, 1, "three")), App.Msg("Yes"));
				app.Click("AddButton");
				app.Main.Close();
				Assert.Equal(3, SaverReader.Read(b).MainAccount.Events.Count);
				Assert.Equal(2, SaverReader.Read(a).MainAccount.Events.Count);
			});
		}

		/// <summary>
		/// Checks that a transaction with no amount or no type is refused, and that a new type can
		/// be made from the type list.
		/// </summary>
		[Fact]
		public void AddTransaction_RefusesNoAmountAndNoType_NewTypeFromTheList()
		{
			App.Run(app =>
			{
				// The expected texts come from the model. The shown messages are at indexes 1 and
				// 2 because index 0 holds the start-up error about the host's arguments (see
				// StartTests).
				string noAmount = modelError(new CFEvent { Date = DateTime.Today, AmountEditString = "" });
				string noType = modelError(new CFEvent { Date = DateTime.Today, AmountEditString = "150", Direction = CFDirection.Income });
				app.Answer(App.Dlg<EventForm>(f =>
				{
					ok(f);
					Assert.True(f.Visible);
					fill(f, "150", true, 0, "bonus");
					ok(f);
					Assert.True(f.Visible);
					ComboBox types = App.Get<ComboBox>(App.Get<EventFormBase>(f, "m_BaseForm"), "IncomeEventTypeBox");
					types.SelectedIndex = types.Items.Count - 1;
				}), App.Msg("OK"), App.Msg("OK"), App.Dlg<EventTypeForm>(f => App.Get<TextBox>(f, "NameBox").Text = "Bonus"));
				app.Click("AddButton");
				Assert.Equal(noAmount, app.Messages[1]);
				Assert.Equal(noType, app.Messages[2]);
				CFEvent added = ev(app, "bonus");
				Assert.Equal("Bonus", added.EventTypeName);
				Assert.Equal(CFDirection.Income, added.Direction);
				Assert.Equal(150, added.Amount);
				Assert.Contains(added.EventType, app.Plan.TypeList.EventTypes(CFDirection.Income));
				// Balance is 150: the new plan's balance of 0 plus the income of 150 dated today.
				Assert.Equal("150", app.Balance);
			});
		}

		[Fact]
		public void EditDeleteCopyMove_FromGridMenuAndDeleteKey()
		{
			App.Run(app =>
			{
				app.Open(app.WritePlan("plain.cyridor"));
				CFEvent pay = ev(app, "pay"), food = ev(app, "food");
				// pay is dated today, so raising it to 550 raises the current balance to 550.
				app.Answer(App.Dlg<EventForm>(f => App.Get<TextBox>(f, "AmountBox").Text = "550"));
				dblClick(app, pay);
				Assert.Equal(550, pay.Amount);
				Assert.Equal("550", app.Balance);
				// The false argument leaves the dialog without accepting it; this step only needs
				// the row header double-click to pass without an error.
				app.Answer(App.Dlg<EventForm>(f => { }, false));
				// A row header double-click, as .NET's grid tells it (Mono's grid tells no such click).
				typeof(TabEventsForm).GetMethod("EventsGrid_CellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(app.Events, new object[] { app.Grid, new DataGridViewCellEventArgs(-1, app.Row(pay)) });

				// Called only to make food the current row, which the context menu items act on.
				app.Row(food);
				app.Answer(App.Dlg<EventForm>(f => f.Controls.Find("DescriptionBox", true)[0].Text = "copy"));
				App.Click(app.Events, "MenuItemCreateACopy");
				CFEvent copy = ev(app, "copy");
				Assert.Equal(120, copy.Amount);
				// A copy is inserted after its original; Move Up then puts it before food.
				Assert.True(app.Account.Events.IndexOf(copy) > app.Account.Events.IndexOf(food));
				app.Row(copy);
				App.Click(app.Events, "MenuItemMoveUp");
				Assert.True(app.Account.Events.IndexOf(copy) < app.Account.Events.IndexOf(food));

				app.Row(copy);
				app.Answer(App.Msg("OK"));
				App.Raise(app.Grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
				Assert.DoesNotContain(copy, app.Account.Events);
				Assert.EndsWith(CultResources.STR_DeleteSelEventQn, app.Messages.Last());

				app.Row(food);
				app.Answer(App.Msg("Cancel"));
				App.Click(app.Events, "MenuItemEventDelete");
				Assert.Contains(food, app.Account.Events);
				app.Row(food);
				// Ticking DeleteBox in the edit dialog deletes the event when the dialog is
				// accepted.
				app.Answer(App.Dlg<EventForm>(f => ((CheckBox)f.Controls.Find("DeleteBox", true)[0]).Checked = true));
				App.Click(app.Events, "MenuItemEventEdit");
				Assert.DoesNotContain(food, app.Account.Events);
			});
		}

		/// <summary>
		/// Adjusts the balance by the toolbar button and by double-clicking the balance box, then
		/// edits the adjustment row in place.
		/// </summary>
		[Fact]
		public void AdjustBalance_ByButtonAndBalanceBox_AndEditsTheAdjustmentInPlace()
		{
			App.Run(app =>
			{
				app.Open(app.WritePlan("plain.cyridor"));
				app.Answer(App.Dlg<AdjustBalanceForm>(f =>
				{
					Assert.Equal("500", App.Get<TextBox>(f, "BalanceBox").Text);
					App.Get<TextBox>(f, "BalanceBox").Text = "1000";
				}));
				app.Click("AdjustBalanceButton");
				Assert.Equal(1000, app.Account.CurrentBalance);
				// The format groups thousands by the current culture, so the expected text is
				// built the same way rather than written as "1000".
				Assert.Equal(1000.ToString("###,###,###,##0"), app.Balance);
				CFBalanceAdjuster adj = (CFBalanceAdjuster)app.Account.CurrentBalanceEvent;

				// Cancelled with false, so the balance stays 1000.
				app.Answer(App.Dlg<AdjustBalanceForm>(f => App.Get<TextBox>(f, "BalanceBox").Text = "5", false));
				App.Raise(app.Tab<ToolStripTextBox>("BalanceTextBox").TextBox, "OnDoubleClick", EventArgs.Empty);
				Assert.Equal(1000, app.Account.CurrentBalance);

				app.Answer(App.Dlg<AdjustBalanceForm>(f => App.Get<TextBox>(f, "BalanceBox").Text = "900"));
				// Double-clicking the adjuster row reopens AdjustBalanceForm on the same object,
				// so its value changes to 900 without a new event.
				dblClick(app, adj);
				Assert.Same(adj, app.Account.CurrentBalanceEvent);
				Assert.Equal(900, adj.BalanceDouble);
				Assert.Equal("900", app.Balance);
			});
		}

		/// <summary>
		/// Switches the filter on and off and tightens each condition in turn, checking the grid's
		/// rows after each step.
		/// </summary>
		[Fact]
		public void Filter_OnOffCollapseDatesAmountAdjustmentsTypes_GridFollows()
		{
			App.Run(app =>
			{
				app.Open(app.WritePlan("plain.cyridor"));
				FilterForm ff = App.Get<FilterForm>(app.Events, "m_FilterForm");
				// Each row is shown as Description/Amount; the first row "/0" is the balance
				// adjuster, with no description and amount 0.
				Func<string> rows = () => string.Join(",", app.Grid.Rows.Cast<DataGridViewRow>()
					.Select(r => r.Cells["Description"].Value + "/" + r.Cells["Amount"].Value));
				Assert.Equal("/0,pay/500,food/120", rows());
				Assert.True(ff.Collapsed);
				App.Click(ff, "ShowButton");
				Assert.False(ff.Collapsed);

				App.Get<CheckBox>(ff, "FilterOnCheckBox").Checked = true;
				App.Get<CheckBox>(ff, "AdjusterCB").Checked = false;
				Assert.Equal("pay/500,food/120", rows());
				App.Get<TextBox>(ff, "MinAmountBox").Text = "200";
				Assert.Equal("pay/500", rows());
				App.Get<TextBox>(ff, "MinAmountBox").Text = "99999999999";
				Assert.Equal("", rows());
				App.Get<TextBox>(ff, "MinAmountBox").Text = "0";
				// Unchecking pay's type in the incomes tree hides pay. With the "to" date set to
				// tomorrow, food, which is two days away, is hidden as well, so no rows are left.
				// With only the "from" date set to tomorrow, food is shown again.
				App.Get<TreeView>(ff, "IncomesTree").Nodes[0].Nodes[0].Checked = false;
				Assert.Equal("food/120", rows());
				App.Get<CheckBox>(ff, "ToFarthestDateCB").Checked = false;
				App.Get<DateTimePicker>(ff, "ToDTPicker").Value = DateTime.Today.AddDays(1);
				Assert.Equal("", rows());
				App.Get<CheckBox>(ff, "ToFarthestDateCB").Checked = true;
				App.Get<CheckBox>(ff, "FromOldestDateCB").Checked = false;
				App.Get<DateTimePicker>(ff, "FromDTPicker").Value = DateTime.Today.AddDays(1);
				Assert.Equal("food/120", rows());

				App.Get<CheckBox>(ff, "FilterOnCheckBox").Checked = false;
				Assert.Equal("/0,pay/500,food/120", rows());
				Assert.True(ff.Collapsed);
			});
		}

		/// <summary>
		/// Adds a weekly and a monthly recurrent, edits the weekly one from one of its
		/// transactions, then deletes it.
		/// </summary>
		[Fact]
		public void Recurrent_AddWeeklyAndMonthly_EditFromALinkedTransaction_Delete()
		{
			App.Run(app =>
			{
				app.Open(app.WritePlan("plain.cyridor"));
				TabRecurrentForm tab = app.Tab<TabRecurrentForm>("m_TabRecurrentForm");
				app.Answer(App.Dlg<RecurrentForm>(f =>
				{
					fill(f, "30", false, 3, "lunch");
					App.Get<ComboBox>(f, "PeriodBox").SelectedIndex = (int)CFPeriod.Week;
					CheckBox[] days = App.Get<CheckBox[]>(App.Get<WeekDaysForm>(f, "m_WeekDaysForm"), "m_DayBoxes");
					days[0].Checked = days[3].Checked = true;
					App.Get<NumericUpDown>(f, "OccurUpDown").Value = 6;
					// Lets pending UI events run so the details text reflects the occurrence count
					// of 6.
					Application.DoEvents();
					Assert.Contains("6", App.Get<TextBox>(f, "DetailsBox").Text);
				}));
				app.Click("AddRecurrentButton");
				CFRecurrent weekly = app.Plan.RecurrentEvents.Single();
				Assert.Equal(new[] { (int)DateUtil.Int2DayOfWeek(0), (int)DateUtil.Int2DayOfWeek(3) }.OrderBy(n => n), weekly.Numbers.OrderBy(n => n));
				CFEvent[] linked = app.Account.Events.Where(e => e.Recurrent == weekly).ToArray();
				Assert.Equal(6, linked.Length);

				app.Answer(App.Dlg<RecurrentForm>(f =>
				{
					fill(f, "700", false, 2, "rent");
					App.Get<ComboBox>(f, "PeriodBox").SelectedIndex = (int)CFPeriod.Month;
					// Box index 27 is day 28 of the month, so every linked rent event falls on day
					// 28. EndOfYearCBox sets UntilDate to 31 December of this year.
					CheckBox[] days = App.Get<CheckBox[]>(App.Get<MonthDaysForm>(f, "m_MonthDaysForm"), "m_DayBoxes");
					Assert.DoesNotContain(days, d => d.Checked); // the weekly's days are not carried over
					days[27].Checked = true;
					App.Get<CheckBox>(f, "EndOfYearCBox").Checked = true;
				}));
				App.Click(tab, "AddRecButton");
				CFRecurrent monthly = app.Plan.RecurrentEvents.Single(r => r.Description == "rent");
				Assert.Equal(new DateTime(DateTime.Today.Year, 12, 31), monthly.UntilDate);
				Assert.All(app.Account.Events.Where(e => e.Recurrent == monthly), e => Assert.Equal(28, e.Date.Day));

				app.Answer(App.Dlg<RecurrentForm>(f => App.Get<TextBox>(f, "AmountBox").Text = "35"));
				// Double-clicking the Recurrent column edits the whole series, so every linked
				// event gets 35, not just linked[2].
				dblClick(app, linked[2], "Recurrent");
				Assert.Equal(35, weekly.Amount);
				Assert.All(app.Account.Events.Where(e => e.Recurrent == weekly), e => Assert.Equal(35, e.Amount));
				Assert.Equal(2, tab.RecurrentGrid.Rows.Count);

				tab.RecurrentGrid.CurrentCell = tab.RecurrentGrid.Rows[app.Plan.RecurrentEvents.IndexOf(weekly)].Cells["RecEventType"];
				app.Answer(App.Msg("OK"));
				// The Delete key on the recurrent grid, confirmed with OK, removes the series
				// together with its "lunch" events.
				App.Raise(tab.RecurrentGrid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
				Assert.Same(monthly, app.Plan.RecurrentEvents.Single());
				Assert.DoesNotContain(app.Account.Events, e => e.Description == "lunch");
			});
		}

		/// <summary>
		/// Checks the statistics page: its date boxes, its past and future switches, and that the
		/// figures are recalculated each time the page is entered.
		/// </summary>
		[Fact]
		public void Statistics_RecalculatedOnEntry_PeriodBoxesFollowTheLogic()
		{
			App.Run(app =>
			{
				app.Open(app.WritePlan("plain.cyridor"));
				TabStatsForm stats = app.Tab<TabStatsForm>("m_TabStatsForm");
				// Each list is flattened to rows joined by ";", with cells joined by "|", such as
				// "Food|120".
				Func<string, string> list = name => string.Join(";", App.Get<ListView>(stats, name).Items.Cast<ListViewItem>()
					.Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
				app.Tab<TabControl>("MainTabControl").SelectedTab = app.Tab<TabPage>("StatsPage");
				App.Get<CheckBox>(stats, "Jan1stCBox").Checked = true;
				App.Get<CheckBox>(stats, "Dec31stCBox").Checked = true;
				Assert.Equal(new DateTime(DateTime.Today.Year, 1, 1), App.Get<DateTimePicker>(stats, "StatFromDTPicker").Value.Date);
				Assert.Equal(new DateTime(DateTime.Today.Year, 12, 31), App.Get<DateTimePicker>(stats, "StatToDTPicker").Value.Date);
				Assert.StartsWith("Salary|500", list("IncomeList"));
				Assert.Contains("Food|120", list("ExpenseList"));
				Assert.Contains("500", list("MonthList"));

				App.Get<CheckBox>(stats, "OnlyPastCBox").Checked = true;
				Assert.DoesNotContain("Food", list("ExpenseList"));
				App.Get<CheckBox>(stats, "OnlyFutureCBox").Checked = true;
				Assert.Contains("Food|120", list("ExpenseList"));
				// The end balance is 500 − 120 = 380.
				Assert.Contains("End Balance: 380", App.Get<Label>(stats, "BalanceLabel").Text);

				// Entering the page again recalculates: an event added meanwhile is counted.
				app.Tab<TabControl>("MainTabControl").SelectedTab = app.Tab<TabPage>("EventsPage");
				// Expense type index 3 is the type that shows as Food, so after re-entering the
				// page Food is 120 + 80 = 200.
				app.Answer(App.Dlg<EventForm>(f => { fill(f, "80", false, 3, "more"); App.Get<DateTimePicker>(f, "DateBox").Value = DateTime.Today.AddDays(1); }));
				app.Click("AddButton");
				app.Tab<TabControl>("MainTabControl").SelectedTab = app.Tab<TabPage>("StatsPage");
				Assert.Contains("Food|200", list("ExpenseList"));
			});
		}

		/// <summary>
		/// Checks the decimals switch, locking and unlocking with a password, and adding, renaming
		/// and deleting event types.
		/// </summary>
		[Fact]
		public void Settings_DecimalsLockAndEventTypes()
		{
			App.Run(app =>
			{
				app.Open(app.WritePlan("plain.cyridor"));
				TabSettingsForm set = app.Tab<TabSettingsForm>("m_TabSettingsForm");
				app.Tab<TabControl>("MainTabControl").SelectedTab = app.Tab<TabPage>("ConfigPage");
				// With decimals shown, the grid swaps the Amount column for AmountDouble and the
				// balance gets two decimals.
				App.Get<CheckBox>(set, "ShowDecimalsCBox").Checked = true;
				Assert.Equal(500.0.ToString("###,###,###,##0.00"), app.Balance);
				Assert.True(app.Grid.Columns["AmountDouble"].Visible);
				Assert.False(app.Grid.Columns["Amount"].Visible);
				App.Get<CheckBox>(set, "ShowDecimalsCBox").Checked = false;
				Assert.Equal("500", app.Balance);

				app.Answer(App.Dlg<LockForm>(f => App.Get<TextBox>(f, "PasswordBox").Text = App.Get<TextBox>(f, "ConfirmPasswordBox").Text = "pw"));
				App.Get<CheckBox>(set, "LockCBox").Checked = true;
				Assert.True(app.Plan.Password.Check("pw"));
				app.Answer(App.Msg("Yes"));
				// Unlocking asks a question; Yes clears the password.
				App.Get<CheckBox>(set, "LockCBox").Checked = false;
				Assert.True(app.Plan.Password.IsEmpty());

				ListBox incomes = App.Get<ListBox>(set, "IncomeTypesBox");
				// The type buttons are found by their text in cell (0, 2) of the table layout that
				// holds the list box.
				Action<string> button = text => ((TableLayoutPanel)incomes.Parent).GetControlFromPosition(0, 2)
					.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
				app.Answer(App.Dlg<EventTypeForm>(f => App.Get<TextBox>(f, "NameBox").Text = "Gift"));
				button("Add...");
				CFEventType gift = app.Plan.TypeList.EventTypes(CFDirection.Income).Single(t => t.Name == "Gift");
				Assert.Same(gift, incomes.SelectedItem);
				app.Answer(App.Dlg<EventTypeForm>(f => App.Get<TextBox>(f, "NameBox").Text = "Present"));
				button("Rename...");
				Assert.Equal("Present", gift.Name);
				app.Answer(App.Msg("OK"));
				button("Delete");
				Assert.DoesNotContain(gift, app.Plan.TypeList.EventTypes(CFDirection.Income));

				// Type index 0 is in use by an event, so Delete is refused with a message and the
				// type stays.
				incomes.SelectedIndex = 0;
				CFEventType used = (CFEventType)incomes.SelectedItem;
				app.Answer(App.Msg("OK"));
				button("Delete");
				Assert.EndsWith(CultResources.STR_ErrorCannotDeleteEventType, app.Messages.Last());
				Assert.Contains(used, app.Plan.TypeList.EventTypes(CFDirection.Income));
			});
		}

		[Fact]
		public void About_ShowsTheProgramAndItsVersion()
		{
			App.Run(app =>
			{
				// The version is read from the program's own assembly, so the test does not depend
				// on a fixed number.
				string version = typeof(MainForm).Assembly.GetName().Version.ToString();
				app.Answer(App.Dlg<AboutBox>(f => Assert.Contains(f.Controls.Cast<Control>(), c => c.Text.Contains(version))));
				app.Click("AboutButton");
			});
		}

		/// <summary>
		/// Exports the grid to CSV and Excel, then imports the Excel file back and checks the
		/// events, the balance and the recurrent links.
		/// </summary>
		[Fact]
		public void ExportCsvAndExcel_ImportExcelGivesBackEventsAndLinkedRecurrents()
		{
			App.Run(app =>
			{
				Assert.True(app.Tab<ToolStripMenuItem>("ImportFromExcelMenuItem").Available);
				CashFlowPlan plan = new CashFlowPlan();
				((CFBalanceAdjuster)plan.MainAccount.Events[0]).BalanceDouble = -300;
				App.NewEvent(plan, CFDirection.Income, 0, 500, 0, "pay");
				CFRecurrent rent = new CFRecurrent { FirstDate = DateTime.Today.AddDays(1), UntilDate = DateTime.Today.AddDays(70), Period = CFPeriod.Month,
					Direction = CFDirection.Expense, EventType = plan.TypeList.EventTypes(CFDirection.Expense)[1], AmountDouble = 70, Description = "rent" };
				plan.AddRecurrent(rent, false, true);
				plan.FileName = Path.Combine(app.Dir, "rec.cyridor");
				SaverReader.Save(plan, "");
				app.Open(plan.FileName);

				string csv = Path.Combine(app.Dir, "out.csv"), xlsx = Path.Combine(app.Dir, "out.xlsx");
				app.Answer(App.File(csv));
				app.Click("exportToCSVToolStripMenuItem");
				string text = File.ReadAllText(csv);
				Assert.Contains(app.Grid.Columns["Description"].HeaderText, text);
				Assert.Contains("pay", text);
				Assert.Equal(3, text.Split('\n').Count(l => l.Contains("rent")));

				app.Answer(App.File(xlsx));
				app.Click("exportToExcelToolStripMenuItem");
				Assert.True(File.Exists(xlsx));

				app.Answer(App.File(xlsx));
				app.Click("ImportFromExcelMenuItem");
				// An import gives a new plan with no file name, and the rent events are linked
				// again to the imported recurrent.
				Assert.Equal(Title, app.Main.Text);
				CFRecurrent back = app.Plan.RecurrentEvents.Single();
				Assert.Equal("rent", back.Description);
				Assert.Equal(70, back.AmountDouble);
				Assert.Equal(CFPeriod.Month, back.Period);
				Assert.Equal(new[] { "", "pay", "rent", "rent", "rent" }, app.Account.Events.Select(e => e.Description));
				Assert.Equal(-300, app.Account.Events[0].BalanceDouble);
				Assert.All(app.Account.Events.Where(e => e.Description == "rent"), e => Assert.Same(back, e.Recurrent));

				// Importing the plan file as Excel fails with a message. The import still leaves a
				// new plan with a balance of 0, so adding 9 shows "9".
				app.Answer(App.Msg("No"), App.File(plan.FileName), App.Msg("OK"), App.Dlg<EventForm>(f => fill(f, "9", true, 1, "after")));
				app.Click("ImportFromExcelMenuItem");
				app.Click("AddButton"); // a failed import leaves a new plan to work on
				Assert.Equal("9", app.Balance);
			}, a => App.Settings("EnableImportFromExcel", true));
		}

		/// <summary>
		/// Opens a file that is not a plan, and checks that the error is shown while the open plan
		/// and title stay as they were.
		/// </summary>
		[Fact]
		public void OpeningABadFile_ShowsTheErrorAndKeepsTheOpenPlan()
		{
			App.Run(app =>
			{
				string bad = Path.Combine(app.Dir, "bad.cyridor");
				File.WriteAllText(bad, "not a plan");
				app.Open(app.WritePlan("plain.cyridor"));
				CashFlowPlan open = app.Plan;
				app.Answer(App.File(bad), App.Msg("OK"));
				app.Click("OpenMenuItem");
				Assert.Contains(string.Format(CultResources.STR_CantOpenFileMsg, bad), app.Messages.Last());
				Assert.Same(open, app.Plan);
				Assert.Equal(Title + "plain.cyridor", app.Main.Text);
			});
		}
	}
}
