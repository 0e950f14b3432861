using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// The lock of a plan file. Only a hash of the password is kept.
	/// </summary>
	[Serializable]
	public class CFPassword
	{
		[NonSerialized]
		internal SimpleOnChangeRaiser.SimpleHandler m_OnChange;

		private string m_Hash = "";

		public bool IsEmpty()
		{
			return m_Hash == "";
		}

		public bool Check(string i_password)
		{
			return m_Hash == hash(i_password);
		}

		/// <summary>
		/// An empty password removes the lock.
		/// </summary>
		public void Set(string i_password)
		{
			m_Hash = (i_password == "") ? "" : hash(i_password);
			if (m_OnChange != null)
				m_OnChange();
		}

		private static string hash(string i_password)
		{
			using (SHA256 sha = SHA256.Create())
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes("CashFlowPlan:" + i_password)));
		}
	}

	/// <summary>
	/// The period and the categories the statistics count.
	/// </summary>
	[Serializable]
	public class CFStatsSettings
	{
		private DateTime m_From = new DateTime(DateUtil.Today.Year, 1, 1);
		private DateTime m_To = new DateTime(DateUtil.Today.Year, 12, 31);
		private CFEventFilter m_Filter;

		public CFStatsSettings(CFEventTypeList i_typeList)
		{
			m_Filter = new CFEventFilter(i_typeList);
			m_Filter.IsOn = true;
		}

		public DateTime From { get { return m_From; } set { m_From = value; } }

		public DateTime To { get { return m_To; } set { m_To = value; } }

		public CFEventFilter Filter { get { return m_Filter; } }
	}

	/// <summary>
	/// A plan: its accounts, recurrent transactions, types, statistics settings and password, and
	/// the file it is kept in. The phone app holds one current plan.
	/// </summary>
	[Serializable]
	public class CashFlowPlan
	{
		public delegate void CFPlanHandler(string i_planName);

		[NonSerialized]
		private CFPlanHandler m_OnPlanNameChange;
		public event CFPlanHandler OnPlanNameChange
		{
			add { m_OnPlanNameChange += value; }
			remove { m_OnPlanNameChange -= value; }
		}

		private static CashFlowPlan sm_TheInstance;

		public static CashFlowPlan GetInstance()
		{
			return sm_TheInstance;
		}

		public static void SetTheInstance(CashFlowPlan i_plan)
		{
			sm_TheInstance = i_plan;
		}

		/// <summary>
		/// The new plan becomes the current one.
		/// </summary>
		public static CashFlowPlan CreateNewInstance()
		{
			sm_TheInstance = new CashFlowPlan();
			return sm_TheInstance;
		}

		public static bool IsAnyInstance()
		{
			return sm_TheInstance != null;
		}

		[NonSerialized]
		private string m_FileName = "";
		private string m_OriginalFileName;
		internal bool m_Modified;
		private CFEventTypeList m_TypeList = new CFEventTypeList();
		private List<CFAccount> m_Accounts = new List<CFAccount>();
		private BindingList<CFRecurrent> m_RecurrentEvents = new BindingList<CFRecurrent>();
		private CFStatsSettings m_StatsSettings;
		private CFPassword m_Password = new CFPassword();

		/// <summary>
		/// A new plan's main account starts with a zero balance adjustment dated today.
		/// </summary>
		public CashFlowPlan()
		{
			m_Accounts.Add(new CFAccount(m_TypeList));
			m_StatsSettings = new CFStatsSettings(m_TypeList);
			MainAccount.AddEvent(new CFBalanceAdjuster(), false);
			AwakeAfterRead();
		}

		/// <summary>
		/// Rebuilds what files do not keep, and links the plan to its parts so any change marks it
		/// modified. Each handler is removed before it is added, so it is hooked once however often
		/// this runs.
		/// </summary>
		public void AwakeAfterRead()
		{
			bool modified = m_Modified;
			foreach (CFAccount account in m_Accounts)
			{
				account.AwakeAfterRead();
				account.OnCurBalanceChange -= setModified;
				account.OnCurBalanceChange += setModified;
			}
			m_StatsSettings.Filter.AwakeAfterRead();
			m_TypeList.OnAddEventType -= typesChanged;
			m_TypeList.OnAddEventType += typesChanged;
			// The statistics have no type choice on the desktop: new types are counted.
			m_TypeList.OnAddEventType -= m_StatsSettings.Filter.AddEventType;
			m_TypeList.OnAddEventType += m_StatsSettings.Filter.AddEventType;
			m_TypeList.OnDeleteEventType -= typesChanged;
			m_TypeList.OnDeleteEventType += typesChanged;
			foreach (CFDirection dir in new[] { CFDirection.Income, CFDirection.Expense })
				foreach (CFEventType etype in m_TypeList.EventTypes(dir))
					typesChanged(dir, etype);
			m_Password.m_OnChange = setModified;
			m_Modified = modified;
		}

		private void setModified()
		{
			m_Modified = true;
		}

		/// <summary>
		/// A type that is read or added is also heard when it is renamed.
		/// </summary>
		private void typesChanged(CFDirection i_dir, CFEventType i_etype)
		{
			i_etype.EventTypeChanged -= typeRenamed;
			i_etype.EventTypeChanged += typeRenamed;
			m_Modified = true;
		}

		private void typeRenamed(string i_oldName, CFEventType i_etype)
		{
			m_Modified = true;
		}

		public bool Modified { get { return m_Modified; } }

		public string FileName
		{
			get { return m_FileName; }
			set
			{
				m_FileName = value;
				if (m_OnPlanNameChange != null)
					m_OnPlanNameChange(Name);
			}
		}

		/// <summary>
		/// The file name without its folder; "" for a plan that has no file yet.
		/// </summary>
		public string Name { get { return Path.GetFileName(m_FileName); } }

		public string NameNoExt { get { return Path.GetFileNameWithoutExtension(m_FileName); } }

		/// <summary>
		/// The file a cache copy was saved from; null on a plan that was not read as a copy.
		/// </summary>
		public string OriginalFileName { get { return m_OriginalFileName; } }

		/// <summary>
		/// Renames the plan's file in its folder, on disk too when it exists there.
		/// </summary>
		public void Rename(string i_newNameNoExt)
		{
			string newFileName = Path.Combine(Path.GetDirectoryName(m_FileName), i_newNameNoExt + SaverReader.AppDocExtension);
			if (File.Exists(m_FileName))
				File.Move(m_FileName, newFileName);
			FileName = newFileName;
		}

		/// <summary>
		/// Writes the plan to its file, keeping the previous file as FileName.bak when asked.
		/// </summary>
		public void Save(bool i_backup)
		{
			if (i_backup && File.Exists(m_FileName))
				File.Copy(m_FileName, m_FileName + ".bak", true);
			SaverReader.Save(this, "");
		}

		/// <summary>
		/// Writes a copy that records this plan's file name; the plan stays modified.
		/// </summary>
		public void SaveCopy(string i_fileName)
		{
			m_OriginalFileName = m_FileName;
			try
			{
				SaverReader.write(this, i_fileName);
			}
			finally
			{
				m_OriginalFileName = null;
			}
		}

		internal void afterRead(string i_fileName, bool i_copy)
		{
			m_FileName = i_copy ? m_OriginalFileName : i_fileName;
			AwakeAfterRead();
		}

		public CFPassword Password { get { return m_Password; } }

		public CFAccount MainAccount { get { return m_Accounts[0]; } }

		public IList<CFAccount> Accounts { get { return m_Accounts; } }

		public BindingList<CFRecurrent> RecurrentEvents { get { return m_RecurrentEvents; } }

		public CFEventTypeList TypeList { get { return m_TypeList; } }

		public CFStatsSettings StatsSettings { get { return m_StatsSettings; } }

		/// <summary>
		/// Appends the recurrent transaction and, with i_createEvents, creates its occurrences in its
		/// account (the main account when it names none), only from today on with i_onlyFuture.
		/// </summary>
		public void AddRecurrent(CFRecurrent i_rec, bool i_onlyFuture, bool i_createEvents)
		{
			if (i_rec.Account == null)
				i_rec.Account = MainAccount;
			m_RecurrentEvents.Add(i_rec);
			if (i_createEvents)
				i_rec.propagateInsertEvents(i_rec.Account, i_onlyFuture);
			m_Modified = true;
		}

		/// <summary>
		/// Replaces the occurrences (only those from today on with i_onlyFuture) by ones made from the
		/// recurrent transaction's current values.
		/// </summary>
		public void UpdateRecurrent(CFRecurrent i_rec, bool i_onlyFuture)
		{
			i_rec.propagateUpdateEvents(i_rec.Account, i_onlyFuture);
			m_Modified = true;
		}

		/// <summary>
		/// Removes the recurrent transaction and its occurrences; with i_onlyFuture the passed ones stay
		/// as plain transactions.
		/// </summary>
		public void RemoveRecurrent(CFRecurrent i_rec, bool i_onlyFuture)
		{
			i_rec.propagateRemoveEvents(i_rec.Account, i_onlyFuture);
			i_rec.detachEvents();
			m_RecurrentEvents.Remove(i_rec);
			m_Modified = true;
		}
	}
}
