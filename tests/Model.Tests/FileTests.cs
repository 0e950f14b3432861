/*
 * Tests saving and reading plans through SaverReader and CashFlowPlan: a full round trip, backup
 * and working copies, renaming the file, rejecting a file that is not a plan, and storing the
 * password. Each test writes into its own folder from PlanTest, so the files of one test never
 * meet those of another. The checks cover the restored data and the Modified flag, which saving
 * clears and editing sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CashFlowPlanner.Model;
using Xunit;

namespace Model.Tests
{
	public class FileTests : PlanTest
	{
		string File1 { get { return Path.Combine(Dir, "Plan" + SaverReader.AppDocExtension); } }

		[Fact]
		public void SaveAndReadRoundTripAWholePlan()
		{
			Add(CFDirection.Income, "Salary", 1000.5, Today.AddDays(-1));
			CFRecurrent rec = Rec(CFPeriod.Month, Today, Today.AddMonths(2), 300);
			Plan.AddRecurrent(rec, false, true);
			Plan.TypeList.GetOrCreateType(CFDirection.Income, "Bonus");
			Acc.Filter.IsOn = true;
			Acc.Filter.MinAmount = 400;
			Plan.StatsSettings.From = new DateTime(2024, 2, 1);
			string named = null;
			Plan.OnPlanNameChange += n => named = n;
			SaverReader.Save(Plan, File1);
			// The name handler gets the file name with its extension, .cyridor.
			Assert.Equal("Plan.cyridor", named);
			Assert.False(Plan.Modified);

			CashFlowPlan back = SaverReader.Read(File1);
			Assert.Equal(File1, back.FileName);
			Assert.False(back.Modified);
			Assert.Equal(Acc.Events.Select(e => e.BalanceDouble), back.MainAccount.Events.Select(e => e.BalanceDouble));
			CFRecurrent rec2 = back.RecurrentEvents.Single();
			// The plan that was read links each recurrent event back to its series. The series has
			// three monthly occurrences: today, and the 15th of April and of May.
			Assert.Equal(rec2.Events, back.MainAccount.Events.Where(e => e.Recurrent == rec2));
			Assert.Equal(3, rec2.EventsCount);
			Assert.Same(back.TypeList.GetOrCreateType(CFDirection.Expense, "Mortgage"), rec2.EventType);
			Assert.Contains(back.TypeList.IncomeEventTypes, t => t.Name == "Bonus");
			Assert.True(back.MainAccount.Filter.EqualTo(Acc.Filter));
			// Adjusters pass whatever the minimum amount, so the 1000.5 salary and the zero start
			// adjuster remain. All three 300 occurrences are below 400.
			Assert.Equal(2, back.MainAccount.FilteredEvents.Count);
			Assert.Equal(Plan.StatsSettings.From, back.StatsSettings.From);

			back.TypeList.GetOrCreateType(CFDirection.Income, "Salary").Name = "Pay";
			Assert.True(back.Modified);
			back.MainAccount.Filter.MinAmount = 0; // the read plan's views follow changes, renames too
			// With no minimum, all five events show: the salary, the start adjuster and the three
			// occurrences.
			Assert.Equal(5, back.MainAccount.FilteredEvents.Count);
		}

		[Fact]
		public void BackupCopyAndRename()
		{
			SaverReader.Save(Plan, File1);
			byte[] first = File.ReadAllBytes(File1);
			Add(CFDirection.Expense, "Food", 5, Today);

			string cache = Path.Combine(Dir, "cache.tmp");
			// Writing a copy leaves the plan modified. The copy read back keeps the real file
			// name, reports itself as modified, and holds the start adjuster and the new expense.
			Plan.SaveCopy(cache);
			Assert.True(Plan.Modified);
			CashFlowPlan copy = SaverReader.ReadCopy(cache);
			Assert.Equal(File1, copy.FileName);
			Assert.True(copy.Modified);
			Assert.Equal(2, copy.MainAccount.Events.Count);

			Plan.Save(true);
			Assert.False(Plan.Modified);
			// Saving with a backup keeps the previous file bytes as the .bak file.
			Assert.Equal(first, File.ReadAllBytes(File1 + ".bak"));
			Assert.Equal(2, SaverReader.Read(File1).MainAccount.Events.Count);

			Plan.Rename("Other");
			Assert.Equal("Other", Plan.NameNoExt);
			Assert.True(File.Exists(Path.Combine(Dir, "Other.cyridor")));
			Assert.False(File.Exists(File1));
		}

		[Fact]
		public void ReadingAFileThatIsNotAPlanThrows()
		{
			File.WriteAllText(File1, "not a plan");
			Assert.ThrowsAny<Exception>(() => SaverReader.Read(File1));
		}

		[Fact]
		public void PasswordIsKeptAcrossFilesAsAHash()
		{
			Plan.Password.Set("Pa55word");
			Assert.True(Plan.Modified);
			Assert.False(Plan.Password.Check("pa55word"));
			SaverReader.Save(Plan, File1);
			// BitConverter writes each byte as two hex digits joined by hyphens, so these
			// substring checks match only whole runs of bytes.
			string bytes = BitConverter.ToString(File.ReadAllBytes(File1));
			Assert.DoesNotContain(BitConverter.ToString(Encoding.UTF8.GetBytes("Pa55word")), bytes);
			Assert.DoesNotContain(BitConverter.ToString(Encoding.Unicode.GetBytes("Pa55word")), bytes);

			CashFlowPlan back = SaverReader.Read(File1);
			Assert.True(back.Password.Check("Pa55word"));
			back.Password.Set("");
			Assert.True(back.Password.IsEmpty());
		}
	}
}
