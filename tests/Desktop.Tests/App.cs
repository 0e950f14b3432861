using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CashFlowPlanner.Forms;
using CashFlowPlanner.Model;
using Xunit;

namespace Desktop.Tests
{
	/// <summary>The tests share one WinForms thread and the program's static settings.</summary>
	[CollectionDefinition("UI", DisableParallelization = true)]
	public class UiCollection { }

	/// <summary>
	/// The program's main form, made and shown on one STA thread that runs a message loop for all
	/// tests. A test's script runs on that thread once the form is shown; the modal dialogs it opens
	/// are answered in turn, from a timer that ticks in their own modal loops.
	/// </summary>
	internal sealed class App
	{
		private static Control s_invoker;
		private static App s_current;

		public MainForm Main;
		public readonly List<string> Messages = new List<string>();
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "catc-desk-" + Guid.NewGuid().ToString("N"));
		private readonly Queue<Action<Form>> m_answers = new Queue<Action<Form>>();
		private readonly HashSet<Form> m_answered = new HashSet<Form>();
		private readonly HashSet<Form> m_hooked = new HashSet<Form>();
		private readonly ManualResetEvent m_done = new ManualResetEvent(false);
		private Exception m_error;
		private bool m_closing;
		private DateTime m_waiting = DateTime.MaxValue;

		/// <summary>
		/// Runs the program's main form with i_script. The test host's own arguments reach
		/// MainForm as a file name that cannot be opened, so the first answer is that error's OK.
		/// </summary>
		public static App Run(Action<App> i_script, Action<App> i_before = null)
		{
			startUiThread();
			// Mono's file dialog falls back to the desktop folder when the program's initial folder
			// is missing, and refuses a typed name while that folder does not exist.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
			App app = new App();
			Directory.CreateDirectory(app.Dir);
			try
			{
				app.Answer(Msg("OK"));
				s_invoker.BeginInvoke((Action)(() => app.start(i_script, i_before)));
				if (!app.m_done.WaitOne(90000))
					throw new TimeoutException("the UI script did not end: " + string.Join(" | ", app.Messages) + " / open: "
						+ string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => describe(f) + (f.Visible ? " visible" : "") + (app.m_answered.Contains(f) ? " answered" : "")))
						+ " / answers left " + app.m_answers.Count + " / " + app.m_error);
				if (app.m_error != null)
					ExceptionDispatchInfo.Capture(app.m_error).Throw();
			}
			finally
			{
				Directory.Delete(app.Dir, true);
			}
			return app;
		}

		private static void startUiThread()
		{
			if (s_invoker != null)
				return;
			// MainForm saves its settings in the user's data folder: the tests use one of their own,
			// as StartTests gives the program a HOME of its own.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "catc-tests-home"));
			ManualResetEvent ready = new ManualResetEvent(false);
			Thread t = new Thread(() =>
			{
				s_invoker = new Control();
				s_invoker.CreateControl();
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 60;
				timer.Tick += delegate { if (s_current != null) s_current.tick(); };
				timer.Start();
				ready.Set();
				Application.Run();
			});
			t.IsBackground = true;
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			ready.WaitOne();
		}

		private void start(Action<App> i_script, Action<App> i_before)
		{
			s_current = this;
			try
			{
				Settings("AutoOpenLast", false);
				Settings("ShowDecimals", false);
				Settings("EnableImportFromExcel", false);
				if (i_before != null)
					i_before(this);
				Main = new MainForm();
				// MainForm's own Shown handler (subscribed first) has made the plan by now.
				Main.Shown += delegate { Main.BeginInvoke((Action)(() => runScript(i_script))); };
				Main.Show();
			}
			catch (Exception e)
			{
				m_error = e;
				finish();
			}
		}

		private void runScript(Action<App> i_script)
		{
			try
			{
				i_script(this);
				Assert.True(m_answers.Count == 0, "unused answers: " + m_answers.Count);
			}
			catch (Exception e)
			{
				if (m_error == null)
					m_error = e;
			}
			m_closing = true;
			if (!Main.IsDisposed)
				Main.Close();
			finish();
		}

		private void finish()
		{
			if (Main != null && !Main.IsDisposed)
				Main.Dispose();
			s_current = null;
			m_done.Set();
		}

		/// <summary>Queues the answer to the next modal dialog that opens.</summary>
		public void Answer(params Action<Form>[] i_answers)
		{
			foreach (Action<Form> a in i_answers)
				m_answers.Enqueue(a);
		}

		/// <summary>
		/// Answers the topmost modal dialog not answered yet. A dialog with no answer queued is an
		/// error after 5 s, and is cancelled; so is any dialog while the main form closes.
		/// </summary>
		private void tick()
		{
			Form top = Application.OpenForms.Cast<Form>().ToList()
				.LastOrDefault(f => f.Visible && f.Modal && !m_answered.Contains(f));
			if (top == null)
			{
				m_waiting = DateTime.MaxValue;
				return;
			}
			Action<Form> answer;
			if (m_answers.Count > 0)
				answer = m_answers.Dequeue();
			else if (m_closing)
				answer = f => close(f, "No", "OK", "Cancel");
			else
			{
				if (m_waiting == DateTime.MaxValue)
					m_waiting = DateTime.Now;
				if (DateTime.Now - m_waiting < TimeSpan.FromSeconds(5))
					return;
				if (m_error == null)
					m_error = new Exception("unexpected dialog: " + describe(top));
				answer = f => close(f, "Cancel", "OK");
			}
			m_waiting = DateTime.MaxValue;
			m_answered.Add(top);
			if (m_hooked.Add(top))
				top.VisibleChanged += delegate { if (!top.Visible) m_answered.Remove(top); };
			top.BeginInvoke((Action)(() =>
			{
				try { answer(top); }
				catch (Exception e)
				{
					if (m_error == null)
						m_error = e;
					close(top, "Cancel", "OK");
				}
			}));
		}

		private static string describe(Form f)
		{
			string text = Get<string>(f, "msgbox_text");
			return f.GetType().Name + " \"" + f.Text + "\" " + text;
		}

		private static void close(Form f, params string[] i_buttons)
		{
			foreach (string b in i_buttons)
			{
				Button button = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text == b);
				if (button != null)
				{
					button.PerformClick();
					return;
				}
			}
			f.DialogResult = DialogResult.Cancel;
		}

		// ---------------------------------------------------------------
		// answers

		/// <summary>A message box: its text is kept in Messages, then i_button is clicked.</summary>
		public static Action<Form> Msg(string i_button)
		{
			return f =>
			{
				Assert.True(f.GetType().Name == "MessageBoxForm", "not a message box: " + describe(f));
				s_current.Messages.Add(f.Text + ": " + Get<string>(f, "msgbox_text"));
				close(f, i_button);
			};
		}

		/// <summary>One of the program's dialogs: i_fill fills it, then its OK (accept) button.</summary>
		public static Action<Form> Dlg<T>(Action<T> i_fill, bool i_ok = true) where T : Form
		{
			return f =>
			{
				Assert.True(f is T, "expected " + typeof(T).Name + ", got " + describe(f));
				i_fill((T)f);
				IButtonControl button = i_ok ? f.AcceptButton : f.CancelButton;
				button.PerformClick();
			};
		}

		/// <summary>A file dialog: the name is typed into its file name box and Open/Save clicked.</summary>
		public static Action<Form> File(string i_path)
		{
			return f =>
			{
				Assert.True(f.GetType().Name == "DialogForm", "not a file dialog: " + describe(f));
				ComboBox name = f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
				name.Text = i_path;
				f.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
			};
		}

		// ---------------------------------------------------------------
		// the program's parts

		public CashFlowPlan Plan { get { return Get<CashFlowPlan>(Main, "m_Plan"); } }

		public CFAccount Account { get { return Plan.MainAccount; } }

		public string Balance { get { return Get<ToolStripTextBox>(Main, "BalanceTextBox").Text; } }

		public System.Drawing.Color BalanceColor { get { return Get<ToolStripTextBox>(Main, "BalanceTextBox").BackColor; } }

		public T Tab<T>(string i_field) { return Get<T>(Main, i_field); }

		public TabEventsForm Events { get { return Tab<TabEventsForm>("m_TabEventsForm"); } }

		public DataGridView Grid { get { return Events.EventsGrid; } }

		/// <summary>Clicks a toolbar button or menu item, or a button, of a form or tab form.</summary>
		public static void Click(object i_owner, string i_field)
		{
			object item = Get<object>(i_owner, i_field);
			if (item is ToolStripSplitButton)
				((ToolStripSplitButton)item).PerformButtonClick();
			else if (item is ToolStripItem)
				((ToolStripItem)item).PerformClick();
			else
				((Button)item).PerformClick();
		}

		public void Click(string i_field) { Click(Main, i_field); }

		/// <summary>Opens a plan file through the Open menu item (the plan must be unmodified).</summary>
		public void Open(string i_path)
		{
			Answer(File(i_path));
			Click("OpenMenuItem");
		}

		/// <summary>The grid row of an event, made current as a mouse click on it does.</summary>
		public int Row(CFEvent i_event)
		{
			int row = Account.FilteredEvents.IndexOf(i_event);
			Raise(Grid, "OnCellMouseDown", new DataGridViewCellMouseEventArgs(4, row, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)));
			return row;
		}

		/// <summary>Pumps messages (and so answers dialogs) until i_done holds, for at most 10 s.</summary>
		public static void WaitFor(Func<bool> i_done)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!i_done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(i_done(), "timed out");
		}

		public static void Settings(string i_name, object i_value)
		{
			object settings = typeof(MainForm).Assembly.GetType("CashFlowPlanner.Properties.Settings")
				.GetProperty("Default").GetValue(null);
			settings.GetType().GetProperty(i_name).SetValue(settings, i_value);
		}

		public static T Get<T>(object i_obj, string i_field)
		{
			for (Type t = i_obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(i_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(i_obj);
			}
			return default(T);
		}

		/// <summary>Calls a protected On... method, as the control does for the user's input.</summary>
		public static void Raise(object i_obj, string i_method, params object[] i_args)
		{
			i_obj.GetType().GetMethod(i_method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
				null, i_args.Select(a => a.GetType()).ToArray(), null).Invoke(i_obj, i_args);
		}

		// ---------------------------------------------------------------
		// plans written with the model, to open

		public static CFEvent NewEvent(CashFlowPlan i_plan, CFDirection i_dir, int i_type, double i_amount, int i_days, string i_descr)
		{
			CFEvent ev = new CFEvent();
			ev.Date = DateTime.Today.AddDays(i_days);
			ev.Direction = i_dir;
			ev.EventType = i_plan.TypeList.EventTypes(i_dir)[i_type];
			ev.AmountDouble = i_amount;
			ev.Description = i_descr;
			i_plan.MainAccount.AddEvent(ev, false);
			return ev;
		}

		/// <summary>A plan with an income of 500 today and an expense of 120 in two days, saved as i_name.</summary>
		public string WritePlan(string i_name, string i_password = null)
		{
			CashFlowPlan plan = new CashFlowPlan();
			// The new plan's adjustment (balance 0) is moved ten days back.
			plan.MainAccount.RemoveEvent(plan.MainAccount.Events[0], true, false);
			plan.MainAccount.AddEvent(new CFBalanceAdjuster { Date = DateTime.Today.AddDays(-10) }, false);
			NewEvent(plan, CFDirection.Income, 0, 500, 0, "pay");
			NewEvent(plan, CFDirection.Expense, 2, 120, 2, "food");
			if (i_password != null)
				plan.Password.Set(i_password);
			string path = Path.Combine(Dir, i_name);
			plan.FileName = path;
			SaverReader.Save(plan, "");
			return path;
		}
	}
}
