/*
 * Imports a cash flow plan from an Excel workbook that holds events on sheet 1 and recurrent
 * events on sheet 2, in the column layout ExcelWriter produces. ReadIntoPlan reads the recurrent
 * sheet first and records a map from each row's ID cell to that row's position in the plan's
 * recurrent list. It then reads the events sheet and uses that map to link events to their
 * recurrents. Both sheet readers find the header row with startReadingSheet, read rows until
 * column 1 is empty, share readCommonColumns for direction, type and description, and release the
 * worksheet with endSheet. Malformed rows throw an Exception carrying the localized import-error
 * message.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;

using CashFlowPlanner.Model;

namespace CashFlowPlanner.Utils
{
	/// <summary>
	/// Класс для импорта из Excel.
	/// </summary>
	public class ExcelReader : ExcelToolBase
	{
		/// <summary>
		/// Passes Missing.Value for every optional argument so Excel uses its defaults; the
		/// workbook must be open before ReadIntoPlan runs.
		/// </summary>
		public void OpenFile( string sFileName )
		{
			workBook = excelApp.Workbooks.Open( sFileName, Missing.Value,
				Missing.Value, Missing.Value, Missing.Value, Missing.Value,
				Missing.Value, Missing.Value, Missing.Value, Missing.Value,
				Missing.Value, Missing.Value, Missing.Value, Missing.Value,
				Missing.Value );
		}

		/// <summary>
		/// An empty cell (null Value2) yields "", so callers can detect the end of data or a
		/// missing value with a string comparison.
		/// </summary>
		private static string getCellAsString( Excel._Worksheet workSheet, int iRow, int iCol )
		{
			return ( workSheet.Cells[ iRow, iCol ] as Excel.Range ).Value2 != null ?
				( workSheet.Cells[ iRow, iCol ] as Excel.Range ).Value2.ToString() : "";
		}
		/// <summary>
		/// An empty cell yields 0; any other cell must hold a number, since Value2 is unboxed
		/// straight to double and text would make the cast throw.
		/// </summary>
		private static double getCellAsDouble( Excel._Worksheet workSheet, int iRow, int iCol )
		{
			return ( workSheet.Cells[ iRow, iCol ] as Excel.Range ).Value2 != null ?
				(double)(( workSheet.Cells[ iRow, iCol ] as Excel.Range ).Value2)
				: 0;
		}

		/// <summary>
		/// Scans column 1 of rows 1 through 9 for either header name and leaves iRow on the first
		/// data row; for example, a header in row 3 gives iRow 4.
		/// </summary>
		private void startReadingSheet( int sheetNum, string firstColName1, string firstColName2,
														ref Excel._Worksheet workSheet, ref int iRow)
		{
			workSheet = (Excel._Worksheet) workBook.Worksheets[ sheetNum ];
			iRow = 1;

			// поиск первой строки с данными
			while ( iRow < 10 )
			{
				string sFirstColVal = getCellAsString( workSheet, iRow, 1 );
				if ( sFirstColVal == firstColName1 || 
					sFirstColVal == firstColName2 )	// была прочитана шапка
					break;
				iRow++;
			}
			// No header in the first nine rows means the sheet is not in the expected layout.
			if ( iRow >= 10 )	// если данные так и не были найдены
				throw new Exception( CultResources.STR_CantImportFromExcel );

			iRow++;	// если найдена скока, то данные начинаются на следующий строке
		}

		private void endSheet( ref Excel._Worksheet workSheet )
		{
			if ( Marshal.IsComObject( workSheet ) )
				Marshal.ReleaseComObject( workSheet );
			// Clearing the caller's variable keeps the released COM object from being used again.
			workSheet = null;
		}

		private bool isBalAdj( Excel._Worksheet workSheet, int iRow )
		{
			const int iAdjCol = 2;
			string val = getCellAsString( workSheet, iRow, iAdjCol );
			// Accepting both the current-culture and the invariant-culture word lets files saved
			// under another UI language still import.
			if ( val == CultResources.STR_Adjustment ||
				val == CultResources.ResourceManager.GetString( "STR_Adjustment", System.Globalization.CultureInfo.InvariantCulture ) )
				return true;
			return false;
		}

		private void readCommonColumns( Excel._Worksheet workSheet, int iRow, double amount, CFEventData ev, CFEventTypeList o_typeList )
		{
			CFDirection dir;
			if ( ev is CFBalanceAdjuster )	// для корректировок определяем направление по знаку суммы
			{
				// A zero amount falls to Expense: 250 gives Income, while 0 or -40 give Expense.
				if ( amount > 0 )
					dir = CFDirection.Income;
				else
					dir = CFDirection.Expense;
			}
			else
			{
				const int iDirColIndex = 2;
				string dirStr = getCellAsString( workSheet, iRow, iDirColIndex );
				// Accepts the English words, the Debit/Credit synonyms and the localized names;
				// any other text aborts the import.
				if ( dirStr == "Income" || dirStr == "Debit" || dirStr == CultResources.STR_Income )
					dir = CFDirection.Income;
				else if ( dirStr == "Expense" || dirStr == "Credit" || dirStr == CultResources.STR_Expense )
					dir = CFDirection.Expense;
				else
					throw new Exception( CultResources.STR_CantImportFromExcel );
			}

			ev.Direction = dir;
			const int iTypeColIndex = 3;
			string typeName = getCellAsString( workSheet, iRow, iTypeColIndex );
			if ( typeName == "" )
				throw new Exception( CultResources.STR_CantImportFromExcel );
			// The type lookup takes the direction resolved above, so direction must be settled
			// before the type name is used.
			ev.EventType = o_typeList.GetOrCreateType( dir, typeName );
			const int iDescColIndex = 4;
			ev.Description = getCellAsString( workSheet, iRow, iDescColIndex );
		}

		private void readRecurrents( CashFlowPlan o_plan, Dictionary<int,int> recurNums )
		{
			CFAccount mainAccount = o_plan.MainAccount;
			CFEventTypeList o_typeList = o_plan.TypeList;
			string[] periodNames = PeriodUtil.AllValues;

			Excel._Worksheet workSheet = null;
			int iRow = 0;
			startReadingSheet( 2, "ID", CultResources.STR_ID, ref workSheet, ref iRow );

			// пока данные есть продолжаем их читать
			while ( iRow <= workSheet.Rows.Count && getCellAsString( workSheet, iRow, 1 ) != "" )
			{
				CFRecurrent rec = new CFRecurrent();

				const int iIdIndex = 1;
				string sID = getCellAsString( workSheet, iRow, iIdIndex );
				int id;
				if ( sID != "" )
				{
					// The absolute ID maps to RecurrentEvents.Count before this row is added; with
					// two recurrents already in the plan, ID 7 maps to 2. A repeated ID makes
					// Dictionary.Add throw.
					id = Math.Abs( Convert.ToInt32( sID ) );
					recurNums.Add( id, o_plan.RecurrentEvents.Count );
				}


				const int iAmountIndex = 5;
				double am = getCellAsDouble( workSheet, iRow, iAmountIndex );
				readCommonColumns( workSheet, iRow, am, rec, o_typeList );
				// readCommonColumns only uses the amount to choose a direction for adjusters; the
				// value itself is stored here.
				rec.AmountDouble = am;
				const int iFirstDateIndex = 6;
				// Date cells must hold Excel serial numbers, which FromOADate turns into DateTime
				// values; an empty cell makes the cast throw.
				rec.FirstDate = DateTime.FromOADate( (double)( workSheet.Cells[ iRow, iFirstDateIndex ] as Excel.Range ).Value2 );
				const int iUntilDateIndex = 7;
				rec.UntilDate = DateTime.FromOADate( (double) ( workSheet.Cells[ iRow, iUntilDateIndex ] as Excel.Range ).Value2 );
				const int iPeriodIndex = 8;
				string period = getCellAsString( workSheet, iRow, iPeriodIndex );
				int periodNum;
				// The period's position in PeriodUtil.AllValues becomes the CFPeriod value; a
				// match at index 2 gives (CFPeriod)2.
				for ( periodNum = 0; periodNum < periodNames.Length; periodNum++ )
					if ( periodNames[ periodNum ] == period )
						break;
				if ( periodNum >= periodNames.Length )
					throw new Exception( CultResources.STR_CantImportFromExcel );
				else
					rec.Period = ( CFPeriod ) periodNum;
				rec.Account = mainAccount;
				o_plan.AddRecurrent( rec, false, false );
				iRow++;
			}
			endSheet( ref workSheet );
		}
		private void readEvents( CashFlowPlan o_plan, Dictionary<int, int> recurNums )
		{
			CFAccount mainAccount = o_plan.MainAccount;
			CFEventTypeList o_typeList = o_plan.TypeList;

			Excel._Worksheet workSheet = null;
			int iRow = 0;
			startReadingSheet( 1, "Date", CultResources.STR_Date, ref workSheet, ref iRow );

			// пока данные есть продолжаем их читать
			while ( iRow <= workSheet.Rows.Count && getCellAsString( workSheet, iRow, 1 ) != "" )
			{
				CFEvent ev;
				// The row's class is chosen first because readCommonColumns and the balance column
				// both depend on whether it is an adjuster.
				if ( isBalAdj( workSheet, iRow ) )
					ev = new CFBalanceAdjuster();
				else
					ev = new CFEvent();

				const int iDateIndex = 1;
				ev.Date = DateTime.FromOADate( (double)( workSheet.Cells[ iRow, iDateIndex ] as Excel.Range ).Value2 );

				const int iRecurIDIndex = 5;
				string recurID = getCellAsString( workSheet, iRow, iRecurIDIndex );
				if ( recurID != "" )
				{
					// IDs missing from the map or out of range leave the event unlinked instead of
					// failing the import.
					int oldRecurID = Math.Abs( Convert.ToInt32( recurID ) );
					if ( recurNums.ContainsKey( oldRecurID ) )
					{
						int newRecurID = recurNums[ oldRecurID ];
						if ( newRecurID >= 0 && newRecurID < o_plan.RecurrentEvents.Count )
						{
							ev.Recurrent = o_plan.RecurrentEvents[ newRecurID ];
							// The link is made in both directions: the event points to its
							// recurrent, and the recurrent records the event.
							ev.Recurrent.attachEvent( ev );
						}
					}
				}
					
				const int iAmColIndex = 6;
				double am = getCellAsDouble( workSheet, iRow, iAmColIndex );
				readCommonColumns( workSheet, iRow, am, ev, o_typeList );
				ev.AmountDouble = am;

				// Only adjusters read a balance from column 7; ordinary events ignore that column.
				if ( ev is CFBalanceAdjuster )
				{
					const int iBalColIndex = 7;
					ev.BalanceDouble = getCellAsDouble( workSheet, iRow, iBalColIndex );
				}

				mainAccount.AddEvent( ev, false );

				iRow++;
			}
			endSheet( ref workSheet );
		}

		public void ReadIntoPlan( CashFlowPlan o_plan )
		{
			// словарь старых индексов регулярных событий, которые могут использоваться в событиях
			Dictionary<int,int> recurNums = new Dictionary<int,int>();

			// Recurrents must come first, because events find their recurrent through the map
			// filled on this pass.
			readRecurrents( o_plan, recurNums );
			readEvents( o_plan, recurNums );
			o_plan.AwakeAfterRead();
		}

		public void Read( ref CashFlowPlan o_plan, string i_sFileName )
		{
			// The caller's plan reference is replaced by a fresh plan whose main account starts
			// with no events.
			o_plan = new CashFlowPlan();
			o_plan.MainAccount.Events.Clear();
			OpenFile( i_sFileName );
			ReadIntoPlan( o_plan );
		}
	}
}
