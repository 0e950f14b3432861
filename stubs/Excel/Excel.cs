// Stand-in for the Excel interop assembly (Excel can't run here): only the members the desktop
// program calls, handing the work on to ClosedXML, so a workbook is a real .xlsx file.
using System;
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlBorderWeight { xlThin }
	public enum XlColorIndex { xlColorIndexAutomatic }
	public enum XlSaveAsAccessMode { xlNoChange }

	public class Application
	{
		private Workbooks m_Workbooks = new Workbooks();

		public string Version { get { return "16.0"; } }
		public bool Visible { set { } }
		public Workbooks Workbooks { get { return m_Workbooks; } }

		/// <summary>
		/// Closes every workbook without saving.
		/// </summary>
		public void Quit()
		{
			foreach ( Workbook wb in m_Workbooks.m_Open )
				wb.m_Book.Dispose();
			m_Workbooks.m_Open.Clear();
		}
	}

	public class ApplicationClass : Application
	{
	}

	public class Workbooks
	{
		internal List<Workbook> m_Open = new List<Workbook>();

		/// <summary>
		/// A new workbook has one sheet, as Excel's default.
		/// </summary>
		public Workbook Add( object Template )
		{
			XLWorkbook book = new XLWorkbook();
			book.AddWorksheet( "Sheet1" );
			return open( book );
		}

		public Workbook Open( string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
			object Notify, object Converter, object AddToMru, object Local, object CorruptLoad )
		{
			return open( new XLWorkbook( Filename ) );
		}

		private Workbook open( XLWorkbook i_Book )
		{
			Workbook wb = new Workbook( i_Book );
			m_Open.Add( wb );
			return wb;
		}
	}

	public class Workbook
	{
		internal XLWorkbook m_Book;

		internal Workbook( XLWorkbook i_Book ) { m_Book = i_Book; }

		public Sheets Worksheets { get { return new Sheets( m_Book ); } }

		public void SaveAs( object Filename, object FileFormat, object Password, object WriteResPassword,
			object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
			object AddToMru, object TextCodepage, object TextVisualLayout, object Local )
		{
			m_Book.SaveAs( (string)Filename );
		}
	}

	public class Sheets
	{
		private XLWorkbook m_Book;

		internal Sheets( XLWorkbook i_Book ) { m_Book = i_Book; }

		/// <summary>
		/// 1-based position.
		/// </summary>
		public object this[ object Index ] { get { return new _Worksheet( m_Book.Worksheet( Convert.ToInt32( Index ) ) ); } }

		public int Count { get { return m_Book.Worksheets.Count; } }

		/// <summary>
		/// Adds one sheet right after the sheet After.
		/// </summary>
		public object Add( object Before, object After, object Count, object Type )
		{
			return new _Worksheet( m_Book.AddWorksheet( ( (_Worksheet)After ).m_Sheet.Position + 1 ) );
		}
	}

	public class _Worksheet
	{
		internal IXLWorksheet m_Sheet;

		internal _Worksheet( IXLWorksheet i_Sheet ) { m_Sheet = i_Sheet; }

		public string Name { set { m_Sheet.Name = value; } }
		public Range Cells { get { return new Range( m_Sheet, 'C', null ); } }
		public Range Rows { get { return new Range( m_Sheet, 'R', null ); } }
		public Range Columns { get { return new Range( m_Sheet, 'L', null ); } }
	}

	/// <summary>
	/// All cells, all rows or all columns of a sheet (indexed from 1), or one range of them.
	/// </summary>
	public class Range
	{
		private IXLWorksheet m_Sheet;
		private char m_Kind;
		private IXLRangeBase m_Range;

		internal Range( IXLWorksheet i_Sheet, char i_Kind, IXLRangeBase i_Range )
		{
			m_Sheet = i_Sheet;
			m_Kind = i_Kind;
			m_Range = i_Range;
		}

		public object this[ object RowIndex, object ColumnIndex ]
		{
			get
			{
				IXLRangeBase r;
				if ( m_Kind == 'R' )
					r = m_Sheet.Row( Convert.ToInt32( RowIndex ) );
				else if ( m_Kind == 'L' )
					r = m_Sheet.Column( Convert.ToInt32( RowIndex ) );
				else
					r = m_Sheet.Cell( Convert.ToInt32( RowIndex ), Convert.ToInt32( ColumnIndex ) ).AsRange();
				return new Range( m_Sheet, ' ', r );
			}
			set { ( (Range)this[ RowIndex, ColumnIndex ] ).Value2 = value; }
		}

		/// <summary>
		/// Numbers and dates come back as double (dates as OLE dates), an empty cell as null.
		/// </summary>
		public object Value2
		{
			get
			{
				XLCellValue v = m_Range.FirstCell().Value;
				switch ( v.Type )
				{
					case XLDataType.Blank: return null;
					case XLDataType.Text: return v.GetText();
					default: return v.GetUnifiedNumber();
				}
			}
			set { m_Range.FirstCell().Value = XLCellValue.FromObject( value ); }
		}

		/// <summary>
		/// Only a sheet's Rows are counted.
		/// </summary>
		public int Count { get { return XLHelper.MaxRowNumber; } }

		public Font Font { get { return new Font( m_Range.Style.Font ); } }

		public object BorderAround( object LineStyle, XlBorderWeight Weight, XlColorIndex ColorIndex, object Color )
		{
			m_Range.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
			return true;
		}

		/// <summary>
		/// Fits the width of the range's columns to their contents.
		/// </summary>
		public object AutoFit()
		{
			m_Sheet.Columns( m_Range.RangeAddress.FirstAddress.ColumnNumber, m_Range.RangeAddress.LastAddress.ColumnNumber ).AdjustToContents();
			return true;
		}
	}

	public class Font
	{
		private IXLFont m_Font;

		internal Font( IXLFont i_Font ) { m_Font = i_Font; }

		public object Bold { set { m_Font.Bold = Convert.ToBoolean( value ); } }
	}
}
