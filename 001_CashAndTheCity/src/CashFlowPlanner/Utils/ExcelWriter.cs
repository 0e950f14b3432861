/*
 * Exports a cash flow plan to a new Excel workbook, with the main account's events on the first
 * sheet and the recurrent events on the second. Column headers are copied from the grid columns of
 * the events and recurrent tab forms, which are created on the spot when the caller passes none.
 * Recurrents are numbered 1, 2, 3… in an ID column, and each recurrent event stores that number;
 * ExcelReader uses it to relink them on import. Each sheet is taken with nextSheet, filled, then
 * autofitted and released by endSheet, and SaveAs writes the workbook to disk.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;

using CashFlowPlanner.Model;
using CashFlowPlanner.Forms;

namespace CashFlowPlanner.Utils
{
	/// <summary>
	/// Класс для логики экспорта плана в файл Excel.
	/// </summary>
	public class ExcelWriter : ExcelToolBase
	{

		public ExcelWriter()
		{
			// Each writer owns a fresh workbook, and with the index at 0 the first nextSheet call
			// takes sheet 1.
			workBook = excelApp.Workbooks.Add( Missing.Value );
			m_sheetIndex = 0;
		}
		#region Private variables

		/// <summary>
		/// Count of sheets already handed out; the order of nextSheet calls decides which sheet
		/// each table lands on.
		/// </summary>
		private int m_sheetIndex;

		#endregion

		#region Private methods

		/// <summary>
		/// Excel sheet indexes start at 1, so the first call takes sheet 1. A sheet is added after
		/// the last one when the new workbook has fewer.
		/// </summary>
		private void nextSheet( ref Excel._Worksheet workSheet, string i_sSheetName )
		{
			m_sheetIndex++;
			// For example, if the new workbook has one sheet, the second call adds a sheet after
			// it.
			if ( workBook.Worksheets.Count < m_sheetIndex )
				workBook.Worksheets.Add( Missing.Value, workBook.Worksheets[ workBook.Worksheets.Count ], Missing.Value, Missing.Value );
			workSheet = (Excel._Worksheet) workBook.Worksheets[ m_sheetIndex ];
			workSheet.Name = i_sSheetName;
		}

		/// <summary>
		/// colCount must equal the number of columns written so that every filled column is
		/// autofitted before the COM reference is released.
		/// </summary>
		private void endSheet( ref Excel._Worksheet workSheet, int colCount )
		{
			for ( int i = 1 ; i <= colCount; i++ )
				( workSheet.Columns[ i, Missing.Value ] as Excel.Range ).AutoFit();
			if ( Marshal.IsComObject( workSheet ) )
				Marshal.ReleaseComObject( workSheet );
			workSheet = null;
		}

		private void writeEvents( CFAccount i_acc, string i_sSheetName, IList<CFRecurrent> recurrents, TabEventsForm evForm )
		{
			Excel._Worksheet workSheet = null;
			nextSheet( ref workSheet, i_sSheetName );
			
			// header
			int row = 1;
			int col = 1;
			// Header texts come from the events grid, so the sheet shows the same column titles as
			// the UI.
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "Date" ].HeaderText;
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "IncExp" ].HeaderText;
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "EventType" ].HeaderText;
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "Description" ].HeaderText;
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "Recurrent" ].HeaderText;
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "Amount" ].HeaderText;
			workSheet.Cells[ row, col++ ] = evForm.EventsGrid.Columns[ "Balance" ].HeaderText;
			( workSheet.Rows[ row, Missing.Value ] as Excel.Range ).Font.Bold = true;
			( workSheet.Rows[ row, Missing.Value ] as Excel.Range ).BorderAround( Missing.Value, Excel.XlBorderWeight.xlThin,
				Excel.XlColorIndex.xlColorIndexAutomatic, Missing.Value );
			row++;

			for ( int i = 0; i < i_acc.Events.Count; i++ )
			{
				CFEvent ev = i_acc.Events[ i ];
				
				col = 1;
				// Columns 1 to 7 hold date, direction, type, description, recurrent ID, amount and
				// balance, the positions ExcelReader reads back.
				workSheet.Cells[ row, col++ ] = ev.Date;
				workSheet.Cells[ row, col++ ] = ev.DirectionName;
				workSheet.Cells[ row, col++ ] = ev.EventTypeName;
				workSheet.Cells[ row, col++ ] = ev.Description;
				if ( ev.IsRecurrent )
					workSheet.Cells[ row, col++ ] = recurrents.IndexOf( ev.Recurrent ) + 1;
				else
					col++;
				// ShowDecimals chooses between the double values and the Amount/Balance properties
				// for both cells.
				if ( Properties.Settings.Default.ShowDecimals )
				{
					workSheet.Cells[ row, col++ ] = ev.AmountDouble;
					workSheet.Cells[ row, col++ ] = ev.BalanceDouble;
				}
				else
				{
					workSheet.Cells[ row, col++ ] = ev.Amount;
					workSheet.Cells[ row, col++ ] = ev.Balance;
				}

				row++;
			}
			endSheet( ref workSheet, 7 );
		}
		
		private void writeRecurrents( IList<CFRecurrent> recurrents, string i_sSheetName, TabRecurrentForm recForm )
		{
			Excel._Worksheet workSheet = null;
			nextSheet( ref workSheet, i_sSheetName );

			// header
			int row = 1;
			int col = 1;
			// Column 1 uses the localized ID label, one of the two header names ExcelReader
			// accepts on this sheet.
			workSheet.Cells[ row, col++ ] = CultResources.STR_ID;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "RecDirection" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "RecEventType" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "RecDescription" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "RecAmount" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "FirstDate" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "UntilDate" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "Period" ].HeaderText;
			workSheet.Cells[ row, col++ ] = recForm.RecurrentGrid.Columns[ "EventsCount" ].HeaderText;
			( workSheet.Rows[ row, Missing.Value ] as Excel.Range ).Font.Bold = true;
			( workSheet.Rows[ row, Missing.Value ] as Excel.Range ).BorderAround( Missing.Value, Excel.XlBorderWeight.xlThin,
				Excel.XlColorIndex.xlColorIndexAutomatic, Missing.Value );
			row++;

			for ( int i = 0; i < recurrents.Count; i++ )
			{
				CFRecurrent rec = recurrents[ i ];
				col = 1;
				// This 1-based row number is the ID that event rows refer to.
				workSheet.Cells[ row, col++ ] = i + 1;
				workSheet.Cells[ row, col++ ] = rec.DirectionName;
				workSheet.Cells[ row, col++ ] = rec.EventTypeName;
				workSheet.Cells[ row, col++ ] = rec.Description;
				if ( Properties.Settings.Default.ShowDecimals )
					workSheet.Cells[ row, col++ ] = rec.AmountDouble;
				else
					workSheet.Cells[ row, col++ ] = rec.Amount;
				workSheet.Cells[ row, col++ ] = rec.FirstDate;
				workSheet.Cells[ row, col++ ] = rec.UntilDate;
				workSheet.Cells[ row, col++ ] = rec.PeriodName;
				// Column 9 holds the events count, which ExcelReader does not read back.
				workSheet.Cells[ row, col++ ] = rec.EventsCount;

				row++;
			}

			endSheet( ref workSheet, 9 );
		}

		#endregion

		/// <summary>
		/// Events are written before recurrents so they land on sheets 1 and 2, the sheet numbers
		/// ExcelReader reads; a second call on the same writer would go on to later sheets.
		/// </summary>
		public void WriteFromPlan( CashFlowPlan i_plan, TabEventsForm evForm = null, TabRecurrentForm recForm = null )
		{
			// The forms are used only for their grid header texts.
			if ( evForm == null )
				evForm = new TabEventsForm( null );
			if ( recForm == null )
				recForm = new TabRecurrentForm();
			writeEvents( i_plan.MainAccount, CultResources.STR_WorksheetEvents, i_plan.RecurrentEvents, evForm );
			writeRecurrents( i_plan.RecurrentEvents, CultResources.STR_WorksheetRecurrent, recForm );
		}

		public void SaveAs( string i_sFileName )
		{
			// Saves with the xlNoChange access mode and Excel defaults for all other options.
			workBook.SaveAs( i_sFileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
				Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value );
		}

		public void Write( CashFlowPlan i_plan, string i_sFileName, TabEventsForm evForm = null, TabRecurrentForm recForm = null )
		{
			// SaveAs stores whatever the workbook holds at that moment, so the plan must be
			// written first.
			WriteFromPlan( i_plan, evForm, recForm );
			SaveAs( i_sFileName );
		}
	}
}
