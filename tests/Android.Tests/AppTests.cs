/*
 * Drives the Android app's host program as a child process, one new temporary data folder per
 * test, by writing a script of commands to its standard input and asserting on the text it prints.
 * run starts the host through mono with CATC_DATA_DIR pointed at that folder, appends a quit
 * command and checks the exit code. play also splits the output into per-command screens. Several
 * tests call run or play more than once on the same folder, so saved plans, preferences and cache
 * files from one run shape the next. The date helpers all derive from one static today, so scripts
 * and expected list text agree.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Android.Tests
{
	/// <summary>
	/// The phone app at work, each task driven through the stand-in host as a user would, in a fresh data
	/// folder. play() returns the screens: [0] the first one, [i] the one after the i-th command.
	/// </summary>
	public class AppTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own GUID-named folder
		/// under the temp path, and the paths below are built inside it.
		/// </summary>
		private readonly string m_dir = Path.Combine(Path.GetTempPath(), "catc-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Where a fresh start is expected to put its plans folder and default plan, as the first
		/// toasts assert. Several tests delete, copy or re-time these paths directly.
		/// </summary>
		private readonly string m_planDir;
		private readonly string m_plan;
		/// <summary>
		/// Captured once for the class. day, shown and the recurrence dates all offset from it, so
		/// scripts and expected strings name the same day.
		/// </summary>
		private static readonly DateTime s_today = DateTime.Today;

		public AppTests()
		{
			m_planDir = Path.Combine(m_dir, "CashAndTheCity");
			m_plan = Path.Combine(m_planDir, "NewFinancePlan.cyridor");
		}

		public void Dispose()
		{
			// Nothing in this class creates m_dir, so a test whose host never wrote there has
			// nothing to delete. The recursive delete also removes plans, backups and the cache
			// subtree.
			if (Directory.Exists(m_dir))
				Directory.Delete(m_dir, true);
		}

		/// <summary>
		/// Runs the host on m_dir with i_input and returns all it printed.
		/// </summary>
		private string run(string i_input, string i_file = null)
		{
			// The host executable is expected beside the test assembly.
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndroidHost.exe");
			// Both paths are quoted so folders with spaces stay one argument. With no i_file the
			// argument list holds only the executable, and the host makes its own start-up choice
			// of plan.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + (i_file == null ? "" : "\"" + i_file + "\""));
			psi.UseShellExecute = false;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			// Points the host at the per-test folder, so what it saves, including the plans folder
			// and the Android/data cache path, lands under m_dir.
			psi.EnvironmentVariables["CATC_DATA_DIR"] = m_dir;
			using (Process p = Process.Start(psi))
			{
				// Every script ends with quit. Closing the input after it means the host meets end
				// of input instead of waiting for more commands.
				p.StandardInput.Write(i_input + "quit\n");
				p.StandardInput.Close();
				// Reading all output before WaitForExit keeps the child from blocking on a full
				// output pipe, which would stall both sides until the 60 s limit.
				string output = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(60000));
				// The whole output is the failure message, so a nonzero exit shows the screens
				// that led to it.
				Assert.True(p.ExitCode == 0, output);
				Assert.DoesNotContain("CRASH", output);
				return output;
			}
		}

		private string[] play(string i_input, string i_file = null)
		{
			string output = run(i_input, i_file);
			// Output with a line beginning "? " fails the test here; run alone does not check it.
			Assert.DoesNotContain("\n? ", output);
			// Each chunk after the first starts with the echoed command, followed by the screens
			// it produced, so s[i] belongs to the i-th script line. For "tap a\ntap b\n", s[1]
			// starts with "tap a" and s[2] with "tap b". Scripts must keep one command per line
			// for the tests' indices to line up.
			return output.Split(new[] { "\n> " }, StringSplitOptions.None);
		}

		/// <summary>The date command's text for today plus i_days.</summary>
		private static string day(int i_days)
		{
			// The invariant culture gives the date command a culture-independent year-month-day
			// text. day(0) is s_today itself and day(-3) is three days before it.
			return s_today.AddDays(i_days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		/// <summary>A date as the list shows it (the host's en-US culture).</summary>
		private static string shown(int i_days)
		{
			// The invariant culture with M/d/yyyy gives the same text as the host's en-US short
			// date. It is quoted as the row's dateView attribute, so a match also pins the column.
			return "dateView=\"" + s_today.AddDays(i_days).ToString("M/d/yyyy", CultureInfo.InvariantCulture) + "\"";
		}

		private static int count(string i_screen, string i_text)
		{
			// Counts lines, not occurrences: a line holding i_text twice counts once, which is how
			// the tests count rows or screen headers.
			return i_screen.Split('\n').Count(l => l.Contains(i_text));
		}

		/// <summary>The list row of a folder entry in BrowseFiles (row 0 is "..").</summary>
		private static int browseRow(string i_folder, string i_name)
		{
			// Assumes the host lists a folder in the order GetFileSystemInfos returns here.
			// FindIndex gives -1 for a missing name, so the result is then 0, the ".." row.
			return 1 + Array.FindIndex(new DirectoryInfo(i_folder).GetFileSystemInfos(), f => f.Name == i_name);
		}

		// Pay: income 1000 three days ago; Bank: Mortgage 700 in two days; Lunch: Food 40 in a week.
		private static readonly string s_threeEvents =
			"tap addEventButton\ntap income\ntype amountEdit 1000\ntype descrEdit Pay\ntap dateBtn\ndate " + day(-3) + "\ntap okDetailButton\n"
			+ "tap addEventButton\ntap expense\npick eventTypeSpinner 1\ntype amountEdit 700\ntype descrEdit Bank\ntap dateBtn\ndate " + day(2) + "\ntap okDetailButton\n"
			+ "tap addEventButton\ntap expense\npick eventTypeSpinner 2\ntype amountEdit 40\ntype descrEdit Lunch\ntap dateBtn\ndate " + day(7) + "\ntap okDetailButton\n";

		/// <summary>
		/// A fresh data folder gives a new plan; a restart opens the file opened last, a start with
		/// a file that file.
		/// </summary>
		[Fact]
		public void StartsWithNewPlanThenLastFileThenGivenFile()
		{
			// A new plan, the main screen with its four tabs; then an expense is added and the plan saved.
			string output = run("tap addEventButton\ntap expense\ntype amountEdit 100\ntap okDetailButton\nmenu save_file\n");
			// run returns every screen as one string, so each Contains holds if any screen of the
			// run shows the text, such as the first one before the expense was added.
			Assert.Contains("toast \"New CYRIDOR file created: " + m_plan + "\"", output);
			Assert.Contains("== MainActivity \"Cash And The City beta - NewFinancePlan.cyridor\"", output);
			Assert.Contains("text txt_curBal \"0\"", output);
			Assert.Contains("tabs 0:events* \"Events\" 1:recurrent \"Recurrent\" 2:stats \"Statistics\" 3:prefs \"Settings\"", output);
			Assert.Contains("list eventListView count=1", output);
			// menu save_file wrote to the default plan path named in the creation toast.
			Assert.True(File.Exists(m_plan));

			// Restarted: the LastOpenedFile preference reopens the saved plan.
			output = run("");
			// With empty input the host only gets quit, so this checks the start-up screen alone.
			// The saved expense now shows as a -100 balance and a second row.
			Assert.Contains("toast \"Existing CYRIDOR file opened: " + m_plan + "\"", output);
			Assert.Contains("text txt_curBal \"-100\"", output);
			Assert.Contains("list eventListView count=2", output);

			// Started with a file: that file is opened.
			string other = Path.Combine(m_dir, "Other.cyridor");
			// A byte copy outside the plans folder; passed as the host's file argument, it is
			// opened instead of the last file.
			File.Copy(m_plan, other);
			output = run("", other);
			Assert.Contains("== MainActivity \"Cash And The City beta - Other.cyridor\"", output);
			Assert.Contains("toast \"Existing CYRIDOR file opened: " + other + "\"", output);
		}

		/// <summary>
		/// Locks the plan with a password and saves it, so the second run in the same folder must
		/// ask for the password before the main screen.
		/// </summary>
		[Fact]
		public void PasswordIsAskedFirstAndOnlyTheRightOneShowsThePlan()
		{
			play("tab prefs\npref lockFile\npref lockFilePassword secret\nmenu save_file\n");

			// s[2] follows OK with the wrong password, s[3] the dialog's dismissal back to the
			// password screen, and s[5] OK with the right one.
			string[] s = play("type passwordEditText wrong\ntap CheckPswOKButton\nbutton positive\ntype passwordEditText secret\ntap CheckPswOKButton\n");
			Assert.StartsWith("== CheckPsw \"Cash And The City: Checking Password\"", s[0]);
			Assert.DoesNotContain("MainActivity", s[0]);
			Assert.Contains("dialog \"Cash And The City: Checking Password\" \"Wrong password. Please re-type it.\"", s[2]);
			Assert.Contains("\n== CheckPsw", s[3]);
			Assert.Contains("== MainActivity \"Cash And The City beta - NewFinancePlan.cyridor\"", s[5]);
			Assert.Contains("== tab TabEvents", s[5]);

			// Backing out of the password screen leaves an empty main screen on which nothing reacts.
			s = play("back\ntap addEventButton\ntap adjustBalanceButton\nmenu save_as_file\n");
			// s[1] to s[4] follow back and each of the three later commands. Each shows only the
			// bare main screen with the default title and an empty tab row; exactly one "== "
			// header means no detail screen, dialog or tab opened.
			for (int i = 1; i <= 4; i++)
			{
				Assert.Contains("== MainActivity \"Cash And The City beta (A2.3)\"\n  tabs\n", s[i]);
				Assert.DoesNotContain("TabEvents", s[i]);
				Assert.Equal(1, count(s[i], "== "));
			}
		}

		/// <summary>
		/// One run saves, saves under a new name, renames and starts a new plan. A second run
		/// reopens the renamed file through the browser, and a third replaces the plans folder with
		/// a file.
		/// </summary>
		[Fact]
		public void SaveSaveAsRenameNewAndOpenThroughTheFileBrowser()
		{
			string[] s = play("tap addEventButton\ntap income\ntype amountEdit 250\ntap okDetailButton\nmenu save_file\n"
				+ "menu save_as_file\ntype fileNameText Other.cyridor\ntap fileNameSaveButton\n"
				+ "menu rename_file\ntype dialog Renamed\nbutton positive\nmenu new_file\n");
			// s[6] is the save-as browser, opened in the plans folder with the current name filled
			// in. s[8] follows its Save, s[9] the rename menu, s[11] the rename's OK and s[12] the
			// new-file menu.
			Assert.Contains("== BrowseFiles \"" + m_planDir + "\"\n", s[6]);
			Assert.Contains("edit fileNameText \"NewFinancePlan.cyridor\"", s[6]);
			Assert.Contains("button fileNameSaveButton \"Save\"", s[6]);
			Assert.Contains("toast \"Saved as '" + Path.Combine(m_planDir, "Other.cyridor") + "'\"", s[8]);
			Assert.Contains("== MainActivity \"Cash And The City beta - Other.cyridor\"", s[8]);
			// The rename dialog shows the name without its extension, and s[11] shows the
			// extension added back.
			Assert.Contains("dialog \"Rename file\" \"New file name:\"\n  edit - \"Other\"", s[9]);
			Assert.Contains("== MainActivity \"Cash And The City beta - Renamed.cyridor\"", s[11]);
			// With NewFinancePlan.cyridor still in the folder, the new plan is named
			// NewFinancePlan2.cyridor.
			Assert.Contains("== MainActivity \"Cash And The City beta - NewFinancePlan2.cyridor\"", s[12]);
			Assert.Contains("toast \"New CYRIDOR file created: " + Path.Combine(m_planDir, "NewFinancePlan2.cyridor") + "\"", s[12]);
			Assert.Contains("text txt_curBal \"0\"", s[12]);
			// Save-as left the original file in place, while rename moved Other.cyridor to
			// Renamed.cyridor.
			Assert.True(File.Exists(m_plan));
			Assert.True(File.Exists(Path.Combine(m_planDir, "Renamed.cyridor")));
			Assert.False(File.Exists(Path.Combine(m_planDir, "Other.cyridor")));

			// Open: up to the storage root, into the plans folder, pick the file, Open.
			s = play("menu open_file\npick fileListView 0\npick fileListView " + browseRow(m_dir, "CashAndTheCity")
				+ "\npick fileListView " + browseRow(m_planDir, "Renamed.cyridor") + "\ntap fileNameSaveButton\n");
			Assert.Contains("button fileNameSaveButton \"Open\"", s[1]);
			Assert.Contains("== BrowseFiles \"" + m_dir + "\"\n", s[2]);
			Assert.Contains("row 0: fileIcon=folder | fileName=\"..\"", s[2]);
			Assert.Contains("edit fileNameText \"Renamed.cyridor\"", s[4]);
			Assert.Contains("== MainActivity \"Cash And The City beta - Renamed.cyridor\"", s[5]);
			// 250 is the income saved before the save-as, carried through to the renamed file.
			Assert.Contains("text txt_curBal \"250\"", s[5]);

			// The plans folder is a file: the browser can't list it, even after a rotation, and a
			// save there fails, is not reported as done, and keeps the app open.
			Directory.Delete(m_planDir, true);
			// An empty file now sits at the plans folder's path, so listing it and writing into it
			// both fail.
			File.WriteAllText(m_planDir, "");
			// s[5] opens save-as, s[6] rotates it, s[7] taps Save and s[8] goes back. s[9] answers
			// the dialog that follows with yes; its save fails again.
			s = play("tap addEventButton\ntap income\ntype amountEdit 9\ntap okDetailButton\n"
				+ "menu save_as_file\nrotate\ntap fileNameSaveButton\nback\nbutton positive\n");
			Assert.Contains("toast \"Problem retrieving contents of " + m_planDir, s[6]);
			Assert.Contains("toast \"Error while saving file", s[7]);
			Assert.DoesNotContain("Saved as", s[7]);
			Assert.Contains("toast \"Error while saving file", s[9]);
			// The chunk is the echoed command followed by the main screen, so the failed save did
			// not close the app.
			Assert.StartsWith("button positive\n== MainActivity", s[9]);
		}

		[Fact]
		public void AddEditCopyMoveAndDeleteTransactions()
		{
			// s[3] is OK with no type chosen and s[7] OK with an empty amount. s[14] follows
			// adding Lunch and s[21] adding Pay; s[22]–s[24] edit Lunch to 42, s[25]–s[29] copy it
			// to today, s[31] moves the copy up, and s[33] and s[34] delete it.
			string[] s = play("tap addEventButton\ntype amountEdit 30\ntap okDetailButton\nbutton positive\n"
				+ "type amountEdit\ntap expense\ntap okDetailButton\nbutton positive\n"
				+ "pick eventTypeSpinner 2\ntype amountEdit 40\ntype descrEdit Lunch\ntap dateBtn\ndate " + day(7) + "\ntap okDetailButton\n"
				+ "tap addEventButton\ntap income\ntype amountEdit 1000\ntype descrEdit Pay\ntap dateBtn\ndate " + day(-3) + "\ntap okDetailButton\n"
				+ "pick eventListView 2\ntype amountEdit 42\ntap okDetailButton\n"
				+ "long eventListView 2\nctx menu_copy\ntap dateBtn\ndate " + day(0) + "\ntap okDetailButton\n"
				+ "long eventListView 2\nctx menu_move_up\nlong eventListView 1\nctx menu_delete\nbutton positive\n");
			Assert.Contains("== EventDetails \"Add New Transaction\"", s[1]);
			Assert.Contains("dialog \"Error editing transaction.\" \"Transaction type not specified.\"", s[3]);
			// Choosing expense loads the expense type list; the index 2 picked next is Food.
			Assert.Contains("spinner eventTypeSpinner 0 \"Salary\" items \"Salary\" \"Mortgage\" \"Food\" \"Clothes\"", s[6]);
			Assert.Contains("dialog \"Error editing transaction.\" \"Transaction amount not specified\"", s[7]);
			Assert.Contains("list eventListView count=2", s[14]);
			// Before Pay exists, row 0 is the plan's initial adjustment and Lunch is row 1, with a
			// running balance of 0 − 40.
			Assert.Contains("row 1: " + shown(7) + " fg=Black | dayOfWeekView=", s[14]);
			Assert.Contains("typeView=\"Food\" fg=Black | descrView=\"Lunch\" fg=Black | amountView=\"40\" fg=Red | balanceView=\"-40\"", s[14]);
			Assert.Contains("spinner eventTypeSpinner 0 \"Salary\" items \"Salary\" \"Reimbursement\" \"Rent receipt\"", s[16]);
			// The earlier income goes first; today's adjustment keeps the balance at 0.
			Assert.Contains("row 0: " + shown(-3), s[21]);
			// Pay, three days back, has a running balance of 1,000, and the adjustment after it
			// posts −1,000 to bring the balance back to 0.
			Assert.Contains("descrView=\"Pay\" fg=Gray | amountView=\"1,000\" fg=DarkGreen | balanceView=\"1,000\"", s[21]);
			Assert.Contains("typeView=\"(Adjusting Balance.)\" fg=Black | descrView=\"\" fg=Black | amountView=\"-1,000\"", s[21]);
			Assert.Contains("text txt_curBal \"0\"", s[21]);
			// Edit by a tap on the row.
			Assert.Contains("== EventDetails \"Edit Transaction\"", s[22]);
			Assert.Contains("edit amountEdit \"40\"", s[22]);
			Assert.Contains("button okDetailButton \"Update\"", s[22]);
			// Lunch is still row 2, after Pay and the adjustment, and its new amount gives −42.
			Assert.Contains("amountView=\"42\" fg=Red | balanceView=\"-42\"", s[24]);
			// A copy, dated today, lands after today's adjustment and takes the current balance.
			Assert.Contains("item menu_copy \"Copy\"", s[25]);
			Assert.Contains("== EventDetails \"Add New Transaction\"", s[26]);
			Assert.Contains("spinner eventTypeSpinner 2 \"Food\"", s[26]);
			Assert.Contains("edit descrEdit \"Lunch\"", s[26]);
			// The copy is dated today, after the adjustment, so it counts: four rows and a current
			// balance of −42.
			Assert.Contains("list eventListView count=4", s[29]);
			Assert.Contains("text txt_curBal \"-42\"", s[29]);
			// Moved above the adjustment, the copy no longer counts.
			Assert.Contains("row 1 bg=Yellow: " + shown(0) + " fg=Black | dayOfWeekView=", s[31]);
			// Above the adjustment, the running balance is 1,000 − 42 = 958, and the adjustment
			// below resets it to 0.
			Assert.Contains("descrView=\"Lunch\" fg=Black | amountView=\"42\" fg=Red | balanceView=\"958\"", s[31]);
			Assert.Contains("text txt_curBal \"0\"", s[31]);
			Assert.Contains("dialog \"Confirm\" \"Are you sure you want to delete the selected transaction?\"", s[33]);
			Assert.Contains("list eventListView count=3", s[34]);
			// Deleting row 1 removes the copy, leaving one Lunch row.
			Assert.Equal(1, count(s[34], "descrView=\"Lunch\""));
		}

		[Fact]
		public void AdjustTheBalanceAndEditAnAdjustment()
		{
			// s[1] opens the adjustment screen and s[3] is OK with an emptied amount. s[6] is OK
			// with 500, s[7] reopens row 0, and s[11] saves it at 300 two days back.
			string[] s = play("tap adjustBalanceButton\ntype balanceEdit\ntap okDetailButton\nbutton positive\ntype balanceEdit 500\ntap okDetailButton\n"
				+ "pick eventListView 0\ntype balanceEdit 300\ntap dateBtn\ndate " + day(-2) + "\ntap okDetailButton\n");
			Assert.Contains("== AdjustBalanceDetails \"Adjust Balance\"", s[1]);
			Assert.Contains("edit balanceEdit \"0\"", s[1]);
			Assert.Contains("dialog \"Adjusting Balance Error\" \"Balance amount not specified!\"", s[3]);
			Assert.Contains("list eventListView count=2", s[6]);
			// The new adjustment is the second row; its amount 500 is the change from 0, and the
			// balance column shows the set value after "=".
			Assert.Contains("amountView=\"500\" fg=DarkGreen | balanceView=\"= 500\"", s[6]);
			Assert.Contains("text txt_curBal \"500\" fg=Black bg=Lime", s[6]);
			Assert.Contains("== AdjustBalanceDetails", s[7]);
			Assert.Contains("row 0: " + shown(-2), s[11]);
			Assert.Contains("balanceView=\"= 300\"", s[11]);
			// Moved two days back at 300, the first adjustment is now row 0, and the later one of
			// 500 posts the difference 500 − 300 = 200.
			Assert.Contains("amountView=\"200\" fg=DarkGreen | balanceView=\"= 500\"", s[11]);
		}

		[Fact]
		public void AddEditAndDeleteARecurrentTransaction()
		{
			// From the Sunday two weeks before the next one, Mondays and Wednesdays, six times: the
			// first ones are past, the last ones future.
			DateTime sunday = s_today.AddDays(7 - (int)s_today.DayOfWeek - 14);
			// s[8] sets the period and s[9]–s[12] are the weekday dialog. s[13] types six
			// occurrences, s[14] taps the past-and-future button and s[15] saves. s[16] is the
			// events tab, s[18]–s[20] edit the recurrent from its last event, s[22]–s[24] edit it
			// from the list, s[26]–s[27] leave an edit with back, s[29]–s[30] delete it and s[31]
			// returns to events.
			string[] s = play("tap addRecurrentButton\ntap expense\npick eventTypeSpinner 1\ntype amountEdit 800\ntype descrEdit Loan\n"
				+ "tap firstDateButton\ndate " + sunday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "\npick PeriodSpinner 2\n"
				+ "tap numbersEditText\nitem 1\nitem 3\nbutton positive\ntype occurEditText 6\ntap pastFutureButton\ntap okDetailButton\n"
				+ "tab events\nlong eventListView 6\nctx menu_edit_recurrent\ntype amountEdit 900\ntap okDetailButton\n"
				+ "tab recurrent\npick recurrentListView 0\ntype descrEdit Loan B\ntap okDetailButton\n"
				+ "long recurrentListView 0\nctx menu_editthis\nback\nlong recurrentListView 0\nctx menu_delete\nbutton positive\ntab events\n");
			Assert.Contains("== RecurrentDetails \"Add New Recurrent Transaction\"", s[1]);
			Assert.Contains("text RecDetailsView \"Transaction amount not specified\" fg=Red", s[1]);
			Assert.Contains("spinner PeriodSpinner 2 \"Week\"", s[8]);
			Assert.Contains("dialog \"Week Days\"", s[9]);
			Assert.Contains("item 1 [x] \"Mon\"", s[11]);
			Assert.Contains("item 3 [x] \"Wed\"", s[11]);
			Assert.Contains("edit numbersEditText \"Mon, Wed\"", s[12]);
			Assert.Contains("button untilDateButton \"" + sunday.AddDays(17).ToString("D", new CultureInfo("en-US")) + "\"", s[13]);
			Assert.DoesNotContain("Events To Create: 6", s[13]);
			// The preview starts at sunday + 1, the first Monday, and appears only once the button
			// is tapped.
			Assert.Contains("text RecDetailsView \"Events To Create: 6 (" + sunday.AddDays(1).ToString("M/d/yyyy", CultureInfo.InvariantCulture), s[14]);
			Assert.Contains("row 0: typeView=\"Mortgage\" fg=Black | periodView=\"Week\" fg=Black | amountView=\"800\" fg=Red | descrView=\"Loan\"", s[15]);
			// Seven rows: the six Loan events and the plan's initial adjustment.
			Assert.Contains("list eventListView count=7", s[16]);
			Assert.Equal(6, count(s[16], "descrView=\"Loan\""));
			// The last event's recurrent, edited from the event: its future events follow.
			Assert.Contains("== RecurrentDetails \"Edit Recurrent Transaction\"", s[18]);
			// Row 6 is the last Loan event; the edit gave it 900, while an earlier one still shows
			// 800.
			Assert.Contains("row 6: " + shown((sunday.AddDays(17) - s_today).Days) + " fg=Black", s[20]);
			Assert.Contains("amountView=\"900\" fg=Red", s[20]);
			Assert.Contains("amountView=\"800\" fg=Red", s[20]);
			Assert.Contains("== RecurrentDetails \"Edit Recurrent Transaction\"", s[22]);
			Assert.Contains("amountView=\"900\" fg=Red | descrView=\"Loan B\"", s[24]);
			Assert.Contains("== RecurrentDetails \"Edit Recurrent Transaction\"", s[26]);
			Assert.Contains("== tab TabRecurrent", s[27]);
			Assert.Contains("dialog \"Confirm\" \"Are you sure you want to delete the selected recurrent transaction?\"", s[29]);
			Assert.Contains("list recurrentListView count=0", s[30]);
			// The past events stay; the future ones go.
			Assert.DoesNotContain("amountView=\"900\"", s[31]);
			Assert.Contains("amountView=\"800\" fg=Red", s[31]);

			// Sunday ticked for a weekly period, then a monthly one: no month day is taken from it.
			s = play("tap addRecurrentButton\npick PeriodSpinner 2\ntap numbersEditText\nitem 0\nbutton positive\npick PeriodSpinner 6\n");
			Assert.Contains("edit numbersEditText \"Sun\"", s[5]);
			Assert.Contains("edit numbersEditText \"\"", s[6]);
		}

		[Fact]
		public void TheFilterNarrowsTheEventList()
		{
			// After the three events: a text filter; then expenses and Salary income off; then
			// expenses back on, adjustments off and a 600 minimum; then a zero minimum with a
			// from-date five days ahead.
			string[] s = play(s_threeEvents + "menu filter_events\ntap useTheFilterCheckBox\ntype searchTextEdit Lunch\ntap okDetailButton\n"
				+ "menu filter_events\ntype searchTextEdit\ntap showExpensesCheckBox\ntap incomesTypeButton\nitem 0\nbutton positive\ntap okDetailButton\n"
				+ "menu filter_events\ntap showExpensesCheckBox\ntap adjustmentsCheckBox\ntype minAmountTextEdit 600\ntap okDetailButton\n"
				+ "menu filter_events\ntype minAmountTextEdit 0\ntap takeOldestCheckBox\ntap fromDateButton\ndate " + day(5) + "\ntap okDetailButton\n");
			// s_threeEvents ends with a newline, so its 7 + 8 + 8 = 23 commands split into 24
			// pieces. n = 23 is the screen after its last command, and n + k is the one after the
			// k-th command added here.
			int n = s_threeEvents.Split('\n').Length - 1;
			// Three events plus the initial adjustment.
			Assert.Contains("list eventListView count=4", s[n]);
			Assert.Contains("== FilterDetails", s[n + 1]);
			Assert.Contains("edit searchTextEdit \"\" disabled", s[n + 1]);
			Assert.Contains("edit searchTextEdit \"\"\n", s[n + 2]);
			Assert.Contains("list eventListView count=1", s[n + 4]);
			Assert.Contains("descrView=\"Lunch\"", s[n + 4]);
			Assert.Contains("dialog \"Select Income Types\"", s[n + 8]);
			Assert.Contains("item 0 [ ] \"Salary\"", s[n + 9]);
			// No expenses, no Salary income: only the adjustment.
			Assert.Contains("list eventListView count=1", s[n + 11]);
			Assert.Contains("typeView=\"(Adjusting Balance.)\"", s[n + 11]);
			Assert.Contains("list eventListView count=1", s[n + 16]);
			// Expenses are back, but the 600 minimum leaves only Bank's 700: Lunch's 40 is too
			// small, Pay's Salary type is still unticked and adjustments are off.
			Assert.Contains("descrView=\"Bank\"", s[n + 16]);
			Assert.Contains("button fromDateButton \"" + s_today.AddDays(5).ToString("D", new CultureInfo("en-US")) + "\"", s[n + 21]);
			Assert.Contains("list eventListView count=1", s[n + 22]);
			// With the minimum back at 0, the from-date five days ahead keeps Lunch at day 7 and
			// drops Bank at day 2.
			Assert.Contains("descrView=\"Lunch\"", s[n + 22]);

			// Two income types named Salary, both ticked; a minimum past Int32 shows nothing.
			s = play("tab prefs\npref income_types\ntap prefsETValuesActAddButton\ntype dialog Salary\nbutton positive\nback\ntab events\n"
				+ "menu filter_events\ntap incomesTypeButton\nitem 0\nitem 3\nbutton positive\ntype minAmountTextEdit 99999999999\ntap okDetailButton\n");
			Assert.Contains("item 3 [x] \"Salary\"", s[11]);
			Assert.Contains("list eventListView count=0", s[14]);
		}

		[Fact]
		public void StatisticsFollowTheirSettingsAndAreRecalculatedOnEntry()
		{
			// From n + 1: the stats tab, its menu, the settings and the two date checkboxes, then
			// Mortgage unticked and OK at n + 9. A Clothes expense of 15 is then added on the
			// events tab, and the stats tab is entered again at n + 16.
			string[] s = play(s_threeEvents + "tab stats\nmenu\nmenu stat_settings\ntap fromJanCheckBox\ntap fromTodayCheckBox\n"
				+ "tap expensesTypeButton\nitem 1\nbutton positive\ntap okDetailButton\n"
				+ "tab events\ntap addEventButton\ntap expense\npick eventTypeSpinner 3\ntype amountEdit 15\ntap okDetailButton\ntab stats\n");
			int n = s_threeEvents.Split('\n').Length - 1;
			Assert.Contains("bar \"Salary\" 1000 \"1,000\" Green", s[n + 1]);
			Assert.Contains("bar \"Mortgage\" 700 \"700\" Red", s[n + 1]);
			Assert.Contains("item stat_settings \"Statistics settings\"", s[n + 2]);
			Assert.DoesNotContain("filter_events", s[n + 2]);
			// The settings open spanning the first of January of the current year to the 31st of
			// December.
			Assert.Contains("button fromDateButton \"" + new DateTime(s_today.Year, 1, 1).ToString("D", new CultureInfo("en-US")) + "\"", s[n + 3]);
			Assert.Contains("check toDecCheckBox [x] \"31st of December\"", s[n + 3]);
			Assert.Contains("button fromDateButton \"" + s_today.ToString("D", new CultureInfo("en-US")) + "\"", s[n + 5]);
			Assert.Contains("check fromTodayCheckBox [x]", s[n + 5]);
			// From today, without Mortgage: the past income and the mortgage are gone.
			Assert.DoesNotContain("\"Salary\"", s[n + 9]);
			Assert.DoesNotContain("\"Mortgage\"", s[n + 9]);
			// With Mortgage unticked, only Food's 40, seven days ahead, falls from today onward.
			Assert.Contains("bar \"Food\" 40 \"40\" Red", s[n + 9]);
			// The Clothes expense counts once the stats tab is entered again, without reopening
			// the settings.
			Assert.Contains("bar \"Clothes\" 15 \"15\" Red", s[n + 16]);
		}

		[Fact]
		public void PreferencesDecimalsLanguagePasswordAndTypes()
		{
			// s[1] shows the decimals preference before the change and s[2] after it. s[5] is the
			// add-type dialog, s[7] follows Bonus, s[8] edits row 0, s[10] follows its rename, and
			// s[12] turns the lock on with the password still empty.
			string[] s = play("tab prefs\npref decimalPlaces 2\npref language RU\npref income_types\n"
				+ "tap prefsETValuesActAddButton\ntype dialog Bonus\nbutton positive\npick prefsEventTypesActListView 0\ntype dialog Wage\nbutton positive\nback\n"
				+ "pref lockFile\npref lockFilePassword pw\nmenu save_file\n");
			Assert.Contains("pref list decimalPlaces \"0\"", s[1]);
			Assert.Contains("text txt_curBal \"0.00\"", s[2]);
			Assert.Contains("dialog \"Create new income event type\"", s[5]);
			Assert.Contains("row 3: eventTypeNameTextView=\"Bonus\"", s[7]);
			Assert.Contains("dialog \"Edit income event type\" \"Event type name:\"\n  edit - \"Salary\"", s[8]);
			Assert.Contains("row 0: eventTypeNameTextView=\"Wage\"", s[10]);
			Assert.Contains("pref edit lockFilePassword \"\" \"Password\"\n", s[12]);

			// Restarted: after the password the language shows in the numbers.
			s = play("type passwordEditText pw\ntap CheckPswOKButton\ntab prefs\npref lockFilePassword\nback\nbutton positive\n");
			// With the RU language the two decimals show with a comma separator.
			Assert.Contains("text txt_curBal \"0,00\"", s[2]);
			Assert.Contains("pref check lockFile \"true\"", s[3]);
			// Clearing the password turns lockFile off.
			Assert.Contains("pref check lockFile \"false\"", s[4]);
			Assert.Contains("dialog \"Confirm\" \"Save changes before exit?\"", s[5]);

			// With the lock off and the plan saved, the third run opens straight to the main
			// screen. Wage replaced Salary in place, and Bonus is last.
			s = play("tap addEventButton\ntap income\n");
			Assert.StartsWith("== MainActivity", s[0]);
			Assert.Contains("items \"Wage\" \"Reimbursement\" \"Rent receipt\" \"Bonus\"", s[2]);
		}

		[Fact]
		public void AboutAndBackWithUnsavedChanges()
		{
			// s[1] is the menu, and s[2] and s[5] are About before and after a new plan. s[14] is
			// back on an edit to 6 and s[15] follows No; s[18] is back on an edit to 7 and s[19]
			// follows Yes. s[20] is back on the main screen and s[21] follows No.
			string[] s = play("menu\nmenu about\nbutton positive\nmenu new_file\nmenu about\nbutton positive\n"
				+ "tap addEventButton\ntap income\ntype amountEdit 5\ntap okDetailButton\nmenu save_file\n"
				+ "pick eventListView 1\ntype amountEdit 6\nback\nbutton negative\n"
				+ "pick eventListView 1\ntype amountEdit 7\nback\nbutton positive\nback\nbutton negative\n");
			Assert.Contains("  item about \"About\"\n", s[1]);
			Assert.Contains("dialog \"About\" \"Cash And The City for Android,\\n Copyright 2015, Example Mobile Studio\"", s[2]);
			Assert.Contains("dialog \"About\"", s[5]);
			// Back on a detail screen with changes: No drops them, Yes saves them.
			Assert.Contains("dialog \"Confirm\" \"Save changes?\"", s[14]);
			Assert.Contains("amountView=\"5\"", s[15]);
			Assert.Contains("dialog \"Confirm\" \"Save changes?\"", s[18]);
			Assert.Contains("amountView=\"7\"", s[19]);
			// Row 1 is the income added at 5; Yes kept 7, and the balance follows it.
			Assert.Contains("text txt_curBal \"7\"", s[19]);
			// Back on the main screen with unsaved changes asks; No closes without saving.
			Assert.Contains("dialog \"Confirm\" \"Save changes before exit?\"", s[20]);
			// The chunk is the echoed No followed directly by the closed marker.
			Assert.StartsWith("button negative\n== closed", s[21]);
		}

		[Fact]
		public void UnsavedEditsComeBackFromTheCacheCopyOnlyWhileItIsNewer()
		{
			// Saves 70, then adds 5 with no save before the run ends; that later state is expected
			// in the cache file checked below.
			play("tap addEventButton\ntap income\ntype amountEdit 70\ntap okDetailButton\nmenu save_file\n"
				+ "tap addEventButton\ntap income\ntype amountEdit 5\ntap okDetailButton\n");
			string cache = Path.Combine(m_dir, "Android", "data", "cashandthecity", "files", "cache.NewFinancePlan.cyridor");
			// The cache was written after the plan, so the next start takes it and shows 70 + 5 =
			// 75.
			Assert.True(File.GetLastWriteTime(cache) > File.GetLastWriteTime(m_plan));
			Assert.Contains("text txt_curBal \"75\"", play("")[0]);

			// Making the plan one second newer than the cache makes the next start read the plan,
			// showing the saved 70.
			File.SetLastWriteTime(m_plan, File.GetLastWriteTime(cache).AddSeconds(1));
			Assert.Contains("text txt_curBal \"70\"", play("")[0]);
		}

		[Fact]
		public void AutoSaveWritesTheFileAndAutoBackupKeepsThePreviousOne()
		{
			// The backup copy is expected beside the plan file, with .bak appended to its full
			// name.
			string backup = m_plan + ".bak";
			// After saving 70, the autoSave preference is flipped and 5 is added with no save
			// command.
			play("tap addEventButton\ntap income\ntype amountEdit 70\ntap okDetailButton\nmenu save_file\n"
				+ "tab prefs\npref autoSave\ntab events\ntap addEventButton\ntap income\ntype amountEdit 5\ntap okDetailButton\n");
			// A restart shows 75, so the 5 reached the plan file, while opening the .bak directly
			// shows the previous 70.
			Assert.Contains("text txt_curBal \"75\"", play("")[0]);
			Assert.Contains("text txt_curBal \"70\"", play("", backup)[0]);

			byte[] before = File.ReadAllBytes(backup), plan = File.ReadAllBytes(m_plan);
			// Flips autoBackup and adds 1: the plan changes but the backup keeps its bytes, and a
			// restart shows 70 + 5 + 1 = 76.
			play("tab prefs\npref autoBackup\ntab events\ntap addEventButton\ntap income\ntype amountEdit 1\ntap okDetailButton\n");
			Assert.Equal(before, File.ReadAllBytes(backup));
			Assert.NotEqual(plan, File.ReadAllBytes(m_plan));
			Assert.Contains("text txt_curBal \"76\"", play("")[0]);
		}
	}
}
