/*
 * Exports the plan's main account events to a comma-separated file: a header row of the events
 * grid's column captions, then one row per event. Write opens the stream and resets isNewLine, and
 * writeValue uses that flag to put commas only between fields.
 */
using System;
using CashFlowPlanner.Model;
using System.Windows.Forms;
using System.IO;
using CashFlowPlanner.Forms;
using CashFlowPlanner.Properties;

namespace CashFlowPlanner.Utils
{
	public class CSVWriter
	{
		StreamWriter m_Stream;
		/// <summary>
		/// True at row start, so writeValue skips the leading comma.
		/// </summary>
		bool isNewLine;

		void writeString(string str)
		{
			// Doubles quotes and replaces newlines so the quoted field stays on one row.
			string sOut = str.Replace("\"", "\"\"");
			sOut = sOut.Replace("\n", " ");
			writeValue("\"" + sOut + "\"");
		}

		void writeValue(string val)
		{
			if (!isNewLine)
				m_Stream.Write(",");
			m_Stream.Write(val);
			isNewLine = false;
		}

		void writeNewLine()
		{
			m_Stream.WriteLine();
			isNewLine = true;
		}

		void writeEvents(CFAccount i_acc, TabEventsForm evForm)
		{
			DataGridViewColumnCollection cols = evForm.EventsGrid.Columns;
			writeValue(cols["Date"].HeaderText);
			writeValue(cols["IncExp"].HeaderText);
			writeValue(cols["EventType"].HeaderText);
			writeValue(cols["Description"].HeaderText);
			writeValue(cols["Recurrent"].HeaderText);
			writeValue(cols["Amount"].HeaderText);
			writeValue(cols["Balance"].HeaderText);
			writeNewLine();
			foreach (CFEvent e in i_acc.Events)
			{
				writeString(DateUtil.Date2Str(e.Date));
				writeValue(e.DirectionName);
				writeString(e.EventTypeName);
				writeString(e.Description);
				if (e.IsRecurrent)
					writeValue("*");
				else
					writeValue("");
				// Double amounts are quoted because their text may hold a culture-specific comma.
				if (Settings.Default.ShowDecimals)
				{
					writeString(e.AmountDouble.ToString());
					writeString(e.BalanceDouble.ToString());
				}
				else
				{
					writeValue(e.Amount.ToString());
					writeValue(e.Balance.ToString());
				}
				writeNewLine();
			}
		}

		public void Write(CashFlowPlan i_plan, string i_sFileName, TabEventsForm evForm = null)
		{
			// Without a form, a new TabEventsForm supplies the header captions.
			if (evForm == null)
				evForm = new TabEventsForm(null);
			using (m_Stream = new StreamWriter(i_sFileName, false))
			{
				isNewLine = true;
				writeEvents(i_plan.MainAccount, evForm);
			}
			m_Stream = null;
		}
	}
}
