/*
 * Starts Excel through COM interop and sets the current thread's culture to en-US while it runs.
 * Quit closes Excel, releases the workbook and application COM objects, nulls them and restores
 * the saved culture; Dispose calls Quit, so later calls do nothing.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Globalization;
using System.Threading;

namespace CashFlowPlanner.Utils
{
	/// <summary>
	/// This is a base class which holds basic functionality that is common to both the
	/// original ExcelTool and the newer including charts ExcelToolDocer.
	/// </summary>
	public class ExcelToolBase : IDisposable
	{
		protected Excel.Application excelApp;
		protected Excel.Workbook workBook;
		protected CultureInfo originalCulture;

		public ExcelToolBase()
		{
			// Saved first so that Quit can put the thread's culture back.
			originalCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo( "en-US" );

			excelApp = new Excel.ApplicationClass();
		}

		public string ExcelVersion
		{
			get
			{
				// Returns an empty string once Quit has run.
				if ( excelApp == null ) return "";

				return excelApp.Version;
			}
		}

		public void Quit()
		{
			if ( excelApp != null )
			{
				excelApp.Quit();

				if ( workBook != null && System.Runtime.InteropServices.Marshal.IsComObject( workBook ) )
					System.Runtime.InteropServices.Marshal.ReleaseComObject( workBook );
				workBook = null;
				if ( System.Runtime.InteropServices.Marshal.IsComObject( excelApp ) )
					System.Runtime.InteropServices.Marshal.ReleaseComObject( excelApp );
				excelApp = null;

				// Runs only on the first Quit, because excelApp is nulled above.
				Thread.CurrentThread.CurrentCulture = originalCulture;
			}
		}

		public void ShowExcel() 
		{ 
			if ( excelApp != null )
				excelApp.Visible = true;
		}

		public void Dispose()
		{
			Quit();
		}
	}
}
