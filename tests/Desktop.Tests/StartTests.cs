/*
 * Starts the program the way a user does and checks which file it opens. The in-process check
 * comes first, where the test host's own arguments make it show an error and a new plan. The built
 * program is then run as a separate mono process with HOME set to a test directory, and its X
 * display window titles are polled through Xlib until the expected title appears. A second run
 * without a file, after AutoOpenLast is switched on in the user.config that the first run left,
 * must reopen the same file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using CashFlowPlanner;
using CashFlowPlanner.Forms;
using Xunit;

namespace Desktop.Tests
{
	/// <summary>The program started as its users start it.</summary>
	[Collection("UI")]
	public class StartTests
	{
		/// <summary>
		/// Xlib calls; XOpenDisplay with a null name connects to the display named by the DISPLAY
		/// environment variable.
		/// </summary>
		[DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr i_name);
		[DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr i_display);
		[DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr i_display);
		[DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr i_display, IntPtr i_window, out IntPtr o_root, out IntPtr o_parent, out IntPtr o_children, out int o_count);
		[DllImport("libX11.so.6")] private static extern int XFetchName(IntPtr i_display, IntPtr i_window, out IntPtr o_name);
		[DllImport("libX11.so.6")] private static extern int XFree(IntPtr i_data);

		/// <summary>The titles of the windows on the display, two levels down from the root.</summary>
		private static List<string> titles()
		{
			List<string> result = new List<string>();
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			Assert.NotEqual(IntPtr.Zero, display);
			collect(display, XDefaultRootWindow(display), 2, result);
			XCloseDisplay(display);
			return result;
		}

		/// <summary>
		/// XQueryTree returns 0 on failure, in which case nothing is collected. Children come back
		/// as an array of window ids, read with an IntPtr.Size stride. i_depth 2 reads the root's
		/// children and their children, and at depth 1 there is no recursion. The names and the
		/// array are given back with XFree.
		/// </summary>
		private static void collect(IntPtr i_display, IntPtr i_window, int i_depth, List<string> o_titles)
		{
			IntPtr root, parent, children, name;
			int count;
			if (XQueryTree(i_display, i_window, out root, out parent, out children, out count) == 0)
				return;
			for (int i = 0; i < count; i++)
			{
				IntPtr w = Marshal.ReadIntPtr(children, i * IntPtr.Size);
				if (XFetchName(i_display, w, out name) != 0 && name != IntPtr.Zero)
				{
					o_titles.Add(Marshal.PtrToStringAnsi(name));
					XFree(name);
				}
				if (i_depth > 1)
					collect(i_display, w, i_depth - 1, o_titles);
			}
			if (children != IntPtr.Zero)
				XFree(children);
		}

		/// <summary>Starts the program as a user does, with its settings in i_home; waits for a title.</summary>
		private static void startAndSee(string i_home, string i_arg, string i_title)
		{
			// The program path and the argument are quoted so that paths with spaces stay one
			// argument.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CashFlowPlannerDesktop.exe") + "\"" + (i_arg == null ? "" : " \"" + i_arg + "\""));
			psi.UseShellExecute = false; psi.RedirectStandardError = true;
			psi.EnvironmentVariables["HOME"] = i_home;
			psi.EnvironmentVariables.Remove("XDG_DATA_HOME");
			psi.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
			using (Process p = Process.Start(psi))
			{
				try
				{
					DateTime end = DateTime.Now.AddSeconds(30);
					// Polls every 200 ms for up to 30 seconds, stopping early if the process
					// exits.
					while (!titles().Contains(i_title) && DateTime.Now < end && !p.HasExited)
						Thread.Sleep(200);
					// An early exit fails with the process's standard error as the message.
					if (p.HasExited) throw new Exception(p.StandardError.ReadToEnd());
					Assert.Contains(i_title, titles());
				}
				finally
				{
					// The process is always stopped, even when an assertion fails.
					if (!p.HasExited)
						p.Kill();
					p.WaitForExit();
				}
			}
		}

		[Fact]
		public void Start_OpensTheNamedFile_ElseTheLastOne_ElseANewPlan()
		{
			App.Run(app =>
			{
				// Started in the test host, MainForm reads the host's arguments as a file name: the
				// error is shown, then a new plan.
				Assert.Contains(string.Format(CashFlowPlanner.CultResources.STR_CantOpenFileMsg, "--port"), app.Messages[0]);
				Assert.Equal("Cash Flow Planner - ", app.Main.Text);
				Assert.Equal("0", app.Balance);
				Assert.Equal(Color.Red, app.BalanceColor);

				// A random part in the file name keeps the expected title apart from any other
				// window.
				string file = app.WritePlan("start-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".cyridor");
				string home = Path.Combine(app.Dir, "home");
				Directory.CreateDirectory(home);
				string title = "Cash Flow Planner - " + Path.GetFileName(file);

				startAndSee(home, file, title);

				// With AutoOpenLast set, a start without a file opens the file opened last.
				string config = Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).Single();
				string text = File.ReadAllText(config);
				// Sets the value element that follows the AutoOpenLast setting to True; ${1} keeps
				// the captured text up to that element.
				File.WriteAllText(config, Regex.Replace(text, "(\"AutoOpenLast\"[^>]*>\\s*<value>)[^<]*", "${1}True"));
				startAndSee(home, null, title);
			});
		}
	}
}
