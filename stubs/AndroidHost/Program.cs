// Stand-in Android device for running the phone app on this machine. It starts the activity marked
// [Activity(MainLauncher = true)] (with a file given on the command line as Intent.Data, a file://
// uri), prints the screen after every step and reads the user's actions from standard input.
//
//   mono AndroidHost.exe [file]
//   Environment: CATC_DATA_DIR = the device's external storage (default ./catc-data),
//                CATC_ROWS = list rows on screen (default 10), CATC_LOCALE (default en-US).
//
// Commands, one a line (ids are the android:id names of the layouts and menus; rows count from 0):
//   tap <id>                  tap a view (button, check box, radio button, edit box)
//   type <id> <text>          set the text of an edit box; id "dialog" = the edit box of the open dialog
//   pick <id> <row>           tap a list row, or choose a spinner item
//   scroll <id> <row>         scroll a list so that the row is the first shown
//   long <id> <row>           long-press a list row (opens its context menu)
//   ctx <itemId>              choose an item of the open context menu
//   menu [<itemId>]           open the options menu, or choose one of its items
//   tab <index or tag>        switch tab
//   button positive|negative  press a button of the open dialog
//   item <index>              tick or untick an item of the open dialog
//   date <yyyy-mm-dd>         set the open date picker and press its Set button
//   pref <key> [<value>]      tap a preference (a check box toggles) or set its value
//   back                      the Back key
//   rotate                    turn the device (the top activity is recreated from its saved state)
//   quit                      end (so does the end of the input)
//
// Output: the first screen, then for each command "> command", "? reason" when it could not be
// done, and the screen, which ends with "--":
//   == Activity "title"            the top activity; "== tab Activity "title"" for the current tab
//   <kind> <id> <value> [attrs]    a view: text, edit, button "text"; check, radio [x]/[ ] "text";
//                                  image <drawable>; spinner <id> <selected> <text> items <texts>;
//                                  list <id> count=N first=F, then "row <n>: <id>=<value> | ...";
//                                  chart, then "bar <caption> <value> <legend> <colour>";
//                                  id "-" = no id; attrs: disabled, fg=, bg=, bold
//   tabs 0:tag* "label" ...        the tabs, * on the current one
//   pref <kind> <key> "value" "title"   the preferences (check, edit, list, screen, category)
//   dialog "title" "message" / dialog date yyyy-mm-dd, then items, its view, "buttons positive=..."
//   menu / context menu, then "item <id> "title"" for each item shown
//   toast "text"                   each toast shown since the last screen
// "== closed" when the app has no activity left; a crash of the app prints "CRASH type: message"
// (the stack on standard error) and ends with 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using BarChart;

namespace AndroidHost
{
	internal static class Program
	{
		private static bool s_contextMenu;

		private static int Main(string[] args)
		{
			Console.Out.NewLine = "\n";
			CultureInfo culture = new CultureInfo(Environment.GetEnvironmentVariable("CATC_LOCALE") ?? "en-US");
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;
			int rows;
			if (int.TryParse(Environment.GetEnvironmentVariable("CATC_ROWS"), out rows))
				Device.Rows = rows;
			try
			{
				Type launcher = findLauncher();
				Device.Init(launcher);
				Intent intent = new Intent(Device.AppContext, launcher);
				if (args.Length > 0)
					intent.Data = new Android.Net.Uri(args[0].Contains("://") ? args[0] : new Uri(Path.GetFullPath(args[0])).AbsoluteUri);
				Device.Launch(intent, null, -1);
				string line = "";
				do
				{
					line = line.Trim();
					if (line == "quit")
						break;
					if (line != "")
					{
						Console.WriteLine("> " + line);
						string error = run(line);
						if (error != null)
							Console.WriteLine("? " + error);
					}
					else if (Device.Stack.Count > 0)
						continue;
					Device.Settle();
					if (Device.Stack.Count == 0)
					{
						Console.WriteLine("== closed");
						return 0;
					}
					print();
				}
				while ((line = Console.ReadLine()) != null);
			}
			catch (Exception ex)
			{
				while (ex is TargetInvocationException && ex.InnerException != null)
					ex = ex.InnerException;
				Console.WriteLine("CRASH " + ex.GetType().FullName + ": " + ex.Message);
				Console.Error.WriteLine(ex);
				return 1;
			}
			return 0;
		}

		/// <summary>The activity with MainLauncher = true in the app's assembly CashAndTheCity.</summary>
		private static Type findLauncher()
		{
			foreach (Type t in Assembly.Load("CashAndTheCity").GetTypes())
			{
				ActivityAttribute a = (ActivityAttribute)Attribute.GetCustomAttribute(t, typeof(ActivityAttribute));
				if (a != null && a.MainLauncher)
					return t;
			}
			throw new InvalidOperationException("no activity with MainLauncher = true");
		}

		private static View find(string i_id)
		{
			foreach (Activity a in Device.Visible().AsEnumerable().Reverse())
			{
				View v = a.m_decor.Find(x => x.m_idName == i_id);
				if (v != null)
					return v;
			}
			return null;
		}

		private static string run(string i_line)
		{
			string[] w = i_line.Split(new[] { ' ' }, 3);
			string cmd = w[0], arg = w.Length > 1 ? w[1] : null, rest = w.Length > 2 ? w[2] : null;
			AlertDialog dialog = Device.Dialogs.LastOrDefault() as AlertDialog;
			Menu menu = Device.OpenMenu;
			if (cmd != "menu" && cmd != "ctx")
				Device.OpenMenu = null;
			int n;
			bool number = int.TryParse(rest ?? arg, out n);
			if (dialog != null && (cmd == "tap" || cmd == "pick" || cmd == "scroll" || cmd == "long" || cmd == "menu" || cmd == "tab" || cmd == "pref"
				|| cmd == "type" && arg != "dialog"))
				return "a dialog is open";
			View v = cmd == "type" && arg == "dialog" ? (dialog != null && dialog.m_view != null ? dialog.m_view.Find(x => x is EditText) : null)
				: arg != null ? find(arg) : null;
			switch (cmd)
			{
				case "tap":
					if (v == null)
						return "no view " + arg;
					return v.PerformClick() ? null : "disabled";
				case "type":
					if (!(v is EditText))
						return "no edit box " + arg;
					if (!v.m_enabled)
						return "disabled";
					((EditText)v).Text = rest ?? "";
					return null;
				case "pick":
				case "scroll":
				case "long":
					AdapterView list = v as AdapterView;
					if (list == null || !number)
						return "no list " + arg + " or no row";
					if (n < 0 || list.m_adapter == null || n >= list.m_adapter.Count)
						return "no row " + n;
					if (!list.m_enabled)
						return "disabled";
					if (list is Spinner)
						((Spinner)list).SetSelection(n);
					else if (cmd == "pick")
						((ListView)list).PerformItemClick(n);
					else if (cmd == "scroll")
						((ListView)list).SetSelection(n);
					else
						return openContextMenu((ListView)list, n);
					return null;
				case "ctx":
				case "menu":
					if (cmd == "ctx" ? !s_contextMenu || menu == null : arg == null)
					{
						if (cmd == "ctx")
							return "no context menu";
						s_contextMenu = false;
						Device.Top.OpenOptionsMenu();
						return null;
					}
					if (cmd == "menu")
					{
						s_contextMenu = false;
						Device.Top.OpenOptionsMenu();
						menu = Device.OpenMenu;
					}
					Android.Views.MenuItem item = menu == null ? null : menu.m_items.FirstOrDefault(i => i.m_idName == arg && i.m_visible);
					Device.OpenMenu = null;
					if (item == null)
						return "no menu item " + arg;
					if (!item.m_enabled)
						return "disabled";
					if (cmd == "ctx")
						Device.MenuOwner.OnContextItemSelected(item);
					else
						Device.MenuOwner.OnOptionsItemSelected(item);
					return null;
				case "tab":
					TabHost tabs = Device.Top.m_decor.Find(x => x is TabHost) as TabHost;
					if (tabs == null)
						return "no tabs";
					int index = tabs.m_tabs.FindIndex(t => t.m_tag == arg);
					if (index < 0 && (!number || n < 0 || n >= tabs.m_tabs.Count))
						return "no tab " + arg;
					tabs.CurrentTab = index >= 0 ? index : n;
					return null;
				case "button":
					index = Array.IndexOf(new[] { "positive", "negative" }, arg);
					if (dialog == null || index < 0 || dialog.m_buttons[index] == null)
						return "no button " + arg;
					dialog.m_buttons[index].PerformClick();
					return null;
				case "item":
					if (dialog == null || dialog.m_items == null || !number || n < 0 || n >= dialog.m_items.Length)
						return "no item " + arg;
					dialog.ClickItem(n);
					return null;
				case "date":
					DateTime date;
					DatePickerDialog picker = dialog as DatePickerDialog;
					if (picker == null)
						return "no date picker";
					if (!DateTime.TryParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						return "bad date " + arg;
					picker.m_date = date;
					picker.m_buttons[0].PerformClick();
					return null;
				case "pref":
					PreferenceActivity prefs = Device.Visible().OfType<PreferenceActivity>().LastOrDefault();
					Preference pref = prefs == null || arg == null ? null : prefs.FindPreference(arg);
					if (pref == null)
						return "no preference " + arg;
					if (!pref.m_enabled)
						return "disabled";
					return pref.UserSet(rest) ? null : "bad value " + rest;
				case "back":
					if (menu != null)
						return null;
					if (dialog != null)
					{
						dialog.Dismiss();
						return null;
					}
					Device.Top.OnBackPressed();
					return null;
				case "rotate":
					Device.Recreate();
					return null;
				default:
					return "unknown command " + cmd;
			}
		}

		/// <summary>The list must be registered for a context menu by its activity, which fills and handles it.</summary>
		private static string openContextMenu(ListView i_list, int i_row)
		{
			if (!i_list.m_contextMenu)
				return "no context menu on " + i_list.m_idName;
			Activity owner = (Activity)i_list.m_context;
			Menu menu = new Menu();
			AdapterView.AdapterContextMenuInfo info = new AdapterView.AdapterContextMenuInfo(i_row);
			owner.OnCreateContextMenu(menu, i_list, info);
			foreach (Android.Views.MenuItem i in menu.m_items)
				i.m_info = info;
			if (menu.m_items.Count > 0)
			{
				Device.OpenMenu = menu;
				Device.MenuOwner = owner;
				s_contextMenu = true;
			}
			return null;
		}

		private static string q(string s)
		{
			return s == null ? "null" : "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
		}

		private static void print()
		{
			foreach (Activity a in Device.Visible())
			{
				Console.WriteLine((a.m_parent != null ? "== tab " : "== ") + a.GetType().Name + " " + q(a.Title));
				dump(a.m_decor, "  ");
				PreferenceActivity prefs = a as PreferenceActivity;
				if (prefs != null && prefs.m_screen != null)
					foreach (Preference p in prefs.m_screen.m_children)
						dumpPref(p, "  ");
			}
			foreach (AlertDialog d in Device.Dialogs.OfType<AlertDialog>())
			{
				DatePickerDialog picker = d as DatePickerDialog;
				Console.WriteLine(picker != null ? "dialog date " + picker.m_date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
					: "dialog " + q(d.m_title) + " " + q(d.m_message));
				for (int i = 0; d.m_items != null && i < d.m_items.Length; i++)
					Console.WriteLine("  item " + i + (d.m_checkedItems[i] ? " [x] " : " [ ] ") + q(d.m_items[i]));
				if (d.m_view != null)
					dump(d.m_view, "  ");
				string[] names = { "positive", "negative" };
				Console.WriteLine("  buttons" + string.Concat(Enumerable.Range(0, 2).Where(i => d.m_buttons[i] != null)
					.Select(i => " " + names[i] + "=" + q(d.m_buttons[i].m_text))));
			}
			if (Device.OpenMenu != null)
			{
				Console.WriteLine(s_contextMenu ? "context menu" : "menu");
				foreach (Android.Views.MenuItem i in Device.OpenMenu.m_items.Where(i => i.m_visible))
					Console.WriteLine("  item " + i.m_idName + " " + q(i.m_title) + (i.m_enabled ? "" : " disabled"));
			}
			foreach (string t in Device.Toasts)
				Console.WriteLine("toast " + q(t));
			Device.Toasts.Clear();
			Console.WriteLine("--");
		}

		private static void dump(View v, string i_indent)
		{
			string s = describe(v);
			if (s != null)
				Console.WriteLine(i_indent + s);
			TabHost tabs = v as TabHost;
			if (tabs != null)
				Console.WriteLine(i_indent + "tabs" + string.Concat(tabs.m_tabs.Select((t, i) =>
					" " + i + ":" + t.m_tag + (i == tabs.CurrentTab ? "*" : "") + " " + q(t.m_label))));
			ListView list = v as ListView;
			if (list != null)
				for (int i = 0; i < list.m_rows.Count; i++)
					Console.WriteLine(i_indent + "  row " + (list.FirstVisiblePosition + i) + attributes(list.m_rows[i]) + ": "
						+ string.Join(" | ", leaves(list.m_rows[i]).Select(x => (x.m_idName ?? "-") + "=" + value(x) + attributes(x))));
			ViewGroup group = v as ViewGroup;
			if (group != null && !(v is AdapterView))
				foreach (View c in group.m_children)
					dump(c, i_indent);
			BarChartView chart = v as BarChartView;
			if (chart != null && chart.ItemsSource != null)
				foreach (BarModel b in chart.ItemsSource)
					Console.WriteLine(i_indent + "  bar " + q(b.ValueCaption) + " " + b.Value.ToString("0.##", CultureInfo.InvariantCulture)
						+ " " + q(b.Legend) + " " + b.Color + (b.ValueCaptionHidden ? " caption-hidden" : ""));
		}

		private static IEnumerable<View> leaves(View v)
		{
			ViewGroup g = v as ViewGroup;
			return g == null ? new[] { v } : g.m_children.SelectMany(leaves);
		}

		private static string value(View v)
		{
			if (v is ImageView)
				return ((ImageView)v).m_image ?? "-";
			string text = v is TextView ? q(((TextView)v).m_text) : "";
			return v is CompoundButton ? (((CompoundButton)v).m_checked ? "[x] " : "[ ] ") + text : text;
		}

		private static string attributes(View v)
		{
			TextView t = v as TextView;
			string s = v.m_enabled ? "" : " disabled";
			if (t != null && t.m_textColor != null)
				s += " fg=" + t.m_textColor;
			if (v.m_background != null && v.m_background.Value.ToString() != "Transparent")
				s += " bg=" + v.m_background;
			if (t != null && t.m_style == Android.Graphics.TypefaceStyle.Bold)
				s += " bold";
			return s;
		}

		private static string describe(View v)
		{
			string id = " " + (v.m_idName ?? "-") + " ";
			string kind = v is CheckBox ? "check" : v is RadioButton ? "radio" : v is EditText ? "edit" : v is Button ? "button"
				: v is TextView ? "text" : v is ImageView ? "image" : null;
			if (kind != null)
				return kind + id + value(v) + attributes(v);
			Spinner spinner = v as Spinner;
			if (spinner != null)
			{
				List<string> items = new List<string>();
				for (int i = 0; spinner.m_adapter != null && i < spinner.m_adapter.Count; i++)
					items.Add(string.Join(" ", leaves(spinner.m_adapter.GetView(i, null, spinner)).Select(value)));
				return "spinner" + id + spinner.SelectedItemPosition + " " + (spinner.SelectedItemPosition >= 0 ? items[spinner.SelectedItemPosition] : "null")
					+ " items " + string.Join(" ", items) + attributes(v);
			}
			ListView list = v as ListView;
			if (list != null)
				return "list" + id + "count=" + (list.m_adapter == null ? 0 : list.m_adapter.Count) + " first=" + list.FirstVisiblePosition + attributes(v);
			if (v is BarChartView)
			{
				BarChartView chart = (BarChartView)v;
				return "chart" + id + "levels" + (chart.LevelsHidden ? "(hidden)" : "") + (chart.m_autoLevels ? " auto" : "")
					+ string.Concat(chart.m_levels.Select(l => " " + l.ToString("0.##", CultureInfo.InvariantCulture)));
			}
			return null;
		}

		private static void dumpPref(Preference p, string i_indent)
		{
			string kind = p is CheckBoxPreference ? "check" : p is EditTextPreference ? "edit" : p is ListPreference ? "list"
				: p is PreferenceScreen ? "screen" : p is PreferenceGroup ? "category" : "pref";
			ListPreference list = p as ListPreference;
			Console.WriteLine(i_indent + "pref " + kind + " " + (p.m_key ?? "-") + (p.Value != null ? " " + q(p.Value) : "") + " " + q(p.m_title)
				+ (list != null ? " values " + string.Join(" ", list.m_values.Select(q)) : "") + (p.m_enabled ? "" : " disabled"));
			PreferenceGroup g = p as PreferenceGroup;
			if (g != null)
				foreach (Preference c in g.m_children)
					dumpPref(c, i_indent + "  ");
		}
	}
}
