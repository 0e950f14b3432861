using System;
using System.Windows.Forms;
using CashFlowPlanner.Forms;

namespace CashFlowPlanner
{
	static class Program
	{
		/// <summary>
		/// The program's entry point; MainForm reads the file to open from the command line.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
