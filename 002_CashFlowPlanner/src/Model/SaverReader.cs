using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// Plan files: the binary-serialized CashFlowPlan graph.
	/// </summary>
	public static class SaverReader
	{
		public static readonly string AppDocExtension = ".cyridor";

		/// <summary>
		/// Throws when the file cannot be read or holds no plan.
		/// </summary>
		public static CashFlowPlan Read(string i_fileName)
		{
			CashFlowPlan plan = read(i_fileName);
			plan.afterRead(i_fileName, false);
			return plan;
		}

		/// <summary>
		/// Reads a copy written by SaveCopy; the plan's FileName is the original file's.
		/// </summary>
		public static CashFlowPlan ReadCopy(string i_fileName)
		{
			CashFlowPlan plan = read(i_fileName);
			plan.afterRead(i_fileName, true);
			return plan;
		}

		/// <summary>
		/// Saves to i_fileName, or to the plan's own file when it is "", and clears Modified.
		/// </summary>
		public static void Save(CashFlowPlan i_plan, string i_fileName)
		{
			string fileName = (i_fileName == "") ? i_plan.FileName : i_fileName;
			bool modified = i_plan.m_Modified;
			// Cleared before writing, so the file holds an unmodified plan.
			i_plan.m_Modified = false;
			try
			{
				write(i_plan, fileName);
			}
			catch
			{
				i_plan.m_Modified = modified;
				throw;
			}
			if (fileName != i_plan.FileName)
				i_plan.FileName = fileName;
		}

		internal static void write(CashFlowPlan i_plan, string i_fileName)
		{
			using (FileStream stream = new FileStream(i_fileName, FileMode.Create))
				new BinaryFormatter().Serialize(stream, i_plan);
		}

		private static CashFlowPlan read(string i_fileName)
		{
			using (FileStream stream = new FileStream(i_fileName, FileMode.Open, FileAccess.Read))
				return (CashFlowPlan)new BinaryFormatter().Deserialize(stream);
		}
	}
}
