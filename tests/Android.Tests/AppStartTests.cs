using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Android.Tests
{
	/// <summary>
	/// Starts the phone app through the stand-in host with a fresh data folder: a new plan, then the
	/// last opened file, then a file given on the command line.
	/// </summary>
	public class AppStartTests
	{
		internal static string run(string i_dataDir, string i_input, string i_file = null)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndroidHost.exe");
			bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
			ProcessStartInfo psi = new ProcessStartInfo(unix ? "mono" : exe);
			psi.Arguments = (unix ? "\"" + exe + "\" " : "") + (i_file == null ? "" : "\"" + i_file + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables["CATC_DATA_DIR"] = i_dataDir;
			using (Process p = Process.Start(psi))
			{
				p.StandardInput.Write(i_input + "quit\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(60000));
				Assert.True(p.ExitCode == 0, output);
				Assert.DoesNotContain("CRASH", output);
				return output;
			}
		}

		[Fact]
		public void StartsWithNewPlanThenLastFileThenGivenFile()
		{
			string dir = Path.Combine(Path.GetTempPath(), "catc-" + Guid.NewGuid().ToString("N"));
			try
			{
				string planPath = Path.Combine(dir, "CashAndTheCity", "NewFinancePlan.cyridor");

				// Fresh folder: a new plan, the main screen with its buttons and four tabs; then an
				// expense is added and the plan saved.
				string output = run(dir, "tap addEventButton\ntap expense\ntype amountEdit 100\ntap okDetailButton\nmenu save_file\n");
				Assert.Contains("toast \"New CYRIDOR file created: " + planPath + "\"", output);
				Assert.Contains("== MainActivity \"Cash And The City beta - NewFinancePlan.cyridor\"", output);
				Assert.Contains("text txt_curBal \"0\"", output);
				Assert.Contains("button addEventButton \"Add\"", output);
				Assert.Contains("button addRecurrentButton \"Add recurrent\"", output);
				Assert.Contains("button adjustBalanceButton \"Adjust balance\"", output);
				Assert.Contains("tabs 0:events* \"Events\" 1:recurrent \"Recurrent\" 2:stats \"Statistics\" 3:prefs \"Settings\"", output);
				Assert.Contains("list eventListView count=1", output);
				Assert.True(File.Exists(planPath));

				// Restarted: the LastOpenedFile preference reopens the saved plan.
				output = run(dir, "");
				Assert.Contains("toast \"Existing CYRIDOR file opened: " + planPath + "\"", output);
				Assert.Contains("text txt_curBal \"-100\"", output);
				Assert.Contains("list eventListView count=2", output);

				// Started with a file: that file is opened.
				string other = Path.Combine(dir, "Other.cyridor");
				File.Copy(planPath, other);
				output = run(dir, "", other);
				Assert.Contains("== MainActivity \"Cash And The City beta - Other.cyridor\"", output);
				Assert.Contains("toast \"Existing CYRIDOR file opened: " + other + "\"", output);
			}
			finally
			{
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}
		}
	}
}
