using System;
using System.Collections.Generic;

namespace CashFlowPlanner.Model
{
	[Serializable]
	public class SimpleOnChangeRaiser
	{
		public delegate void SimpleHandler();

		protected static void raise(SimpleHandler i_handler)
		{
			if (i_handler != null)
				i_handler();
		}
	}

	/// <summary>
	/// Decides which events an account shows or the statistics count. Every change raises OnShrink
	/// and then OnExpand, so a filtered list drops what no longer passes and takes in what now does.
	/// </summary>
	[Serializable]
	public class CFEventFilter : SimpleOnChangeRaiser
	{
		[NonSerialized]
		private SimpleHandler m_OnExpand;
		public event SimpleHandler OnExpand
		{
			add { m_OnExpand += value; }
			remove { m_OnExpand -= value; }
		}

		[NonSerialized]
		private SimpleHandler m_OnShrink;
		public event SimpleHandler OnShrink
		{
			add { m_OnShrink += value; }
			remove { m_OnShrink -= value; }
		}

		private bool m_IsOn;
		private string m_SearchText = "";
		private DateTime m_From = DateUtil.EmptyDate;
		private DateTime m_To = DateUtil.EmptyDate;
		private int m_MinAmount;
		private bool m_IncludeAdjusters = true;
		private bool m_IncludeIncomes = true;
		private bool m_IncludeExpenses = true;
		private Dictionary<string, CFEventType> m_SelIncomeEventTypes = new Dictionary<string, CFEventType>();
		private Dictionary<string, CFEventType> m_SelExpenseEventTypes = new Dictionary<string, CFEventType>();
		private CFEventTypeList m_EventTypeList;

		public CFEventFilter()
		{
		}

		/// <summary>
		/// Starts with every type of the list selected.
		/// </summary>
		public CFEventFilter(CFEventTypeList i_typeList)
		{
			m_EventTypeList = i_typeList;
			AddAllEventTypes(CFDirection.Income);
			AddAllEventTypes(CFDirection.Expense);
		}

		public CFEventTypeList EventTypeList { get { return m_EventTypeList; } }

		public bool IsOn { get { return m_IsOn; } set { m_IsOn = value; changed(); } }

		public string SearchText { get { return m_SearchText; } set { m_SearchText = (value == null) ? "" : value; changed(); } }

		/// <summary>
		/// DateUtil.EmptyDate is an open end.
		/// </summary>
		public DateTime From { get { return m_From; } set { m_From = value; changed(); } }

		public DateTime To { get { return m_To; } set { m_To = value; changed(); } }

		/// <summary>
		/// 0 means no minimum. Amounts count by magnitude.
		/// </summary>
		public int MinAmount { get { return m_MinAmount; } set { m_MinAmount = value; changed(); } }

		public bool IncludeAdjusters { get { return m_IncludeAdjusters; } set { m_IncludeAdjusters = value; changed(); } }

		public bool IncludeIncomes { get { return m_IncludeIncomes; } set { m_IncludeIncomes = value; changed(); } }

		public bool IncludeExpenses { get { return m_IncludeExpenses; } set { m_IncludeExpenses = value; changed(); } }

		public Dictionary<string, CFEventType> SelIncomeEventTypes { get { return m_SelIncomeEventTypes; } }

		public Dictionary<string, CFEventType> SelExpenseEventTypes { get { return m_SelExpenseEventTypes; } }

		public bool GetInclude(CFDirection i_dir)
		{
			return (i_dir == CFDirection.Expense) ? m_IncludeExpenses : m_IncludeIncomes;
		}

		public void SetInclude(CFDirection i_dir, bool i_include)
		{
			if (i_dir == CFDirection.Expense)
				IncludeExpenses = i_include;
			else
				IncludeIncomes = i_include;
		}

		/// <summary>
		/// The selected types of a direction, keyed by name. Any direction other than Expense gives
		/// the income selection.
		/// </summary>
		public Dictionary<string, CFEventType> SelEventTypes(CFDirection i_dir)
		{
			return (i_dir == CFDirection.Expense) ? m_SelExpenseEventTypes : m_SelIncomeEventTypes;
		}

		/// <summary>
		/// Adding a type that is already selected changes nothing.
		/// </summary>
		public void AddEventType(CFDirection i_dir, CFEventType i_etype)
		{
			SelEventTypes(i_dir)[i_etype.Name] = i_etype;
			followName(i_etype);
			changed();
		}

		public void RemoveEventType(CFDirection i_dir, string i_name)
		{
			SelEventTypes(i_dir).Remove(i_name);
			changed();
		}

		public void AddAllEventTypes(CFDirection i_dir)
		{
			foreach (CFEventType etype in m_EventTypeList.EventTypes(i_dir))
			{
				SelEventTypes(i_dir)[etype.Name] = etype;
				followName(etype);
			}
			changed();
		}

		/// <summary>
		/// Follows again the renaming of the selected types, which files do not keep.
		/// </summary>
		internal void AwakeAfterRead()
		{
			foreach (Dictionary<string, CFEventType> sel in new[] { m_SelIncomeEventTypes, m_SelExpenseEventTypes })
				foreach (CFEventType etype in sel.Values)
					followName(etype);
		}

		private void followName(CFEventType i_etype)
		{
			i_etype.EventTypeChanged -= typeRenamed;
			i_etype.EventTypeChanged += typeRenamed;
		}

		/// <summary>
		/// The selection is keyed by name, so a selected type that is renamed moves to its new name.
		/// </summary>
		private void typeRenamed(string i_oldName, CFEventType i_etype)
		{
			foreach (Dictionary<string, CFEventType> sel in new[] { m_SelIncomeEventTypes, m_SelExpenseEventTypes })
			{
				CFEventType selected;
				if (sel.TryGetValue(i_oldName, out selected) && selected == i_etype)
				{
					sel.Remove(i_oldName);
					sel[i_etype.Name] = i_etype;
				}
			}
			changed();
		}

		public bool Check(CFEvent i_event)
		{
			if (!m_IsOn)
				return true;
			if ((m_From != DateUtil.EmptyDate && i_event.Date < m_From) || (m_To != DateUtil.EmptyDate && i_event.Date > m_To))
				return false;
			if (m_SearchText != "" && i_event.Description.IndexOf(m_SearchText, StringComparison.CurrentCultureIgnoreCase) < 0 &&
				i_event.EventTypeName.IndexOf(m_SearchText, StringComparison.CurrentCultureIgnoreCase) < 0)
				return false;
			if (i_event is CFBalanceAdjuster)
				return m_IncludeAdjusters;
			if (Math.Abs(i_event.AmountDouble) < m_MinAmount)
				return false;
			if (i_event.Direction != CFDirection.Income && i_event.Direction != CFDirection.Expense)
				return true;
			return GetInclude(i_event.Direction) && SelEventTypes(i_event.Direction).ContainsKey(i_event.EventTypeName);
		}

		public bool EqualTo(CFEventFilter i_other)
		{
			return m_IsOn == i_other.m_IsOn && m_SearchText == i_other.m_SearchText && m_From == i_other.m_From &&
				m_To == i_other.m_To && m_MinAmount == i_other.m_MinAmount && m_IncludeAdjusters == i_other.m_IncludeAdjusters &&
				m_IncludeIncomes == i_other.m_IncludeIncomes && m_IncludeExpenses == i_other.m_IncludeExpenses &&
				sameKeys(m_SelIncomeEventTypes, i_other.m_SelIncomeEventTypes) &&
				sameKeys(m_SelExpenseEventTypes, i_other.m_SelExpenseEventTypes);
		}

		private static bool sameKeys(Dictionary<string, CFEventType> i_sel1, Dictionary<string, CFEventType> i_sel2)
		{
			if (i_sel1.Count != i_sel2.Count)
				return false;
			foreach (string name in i_sel1.Keys)
				if (!i_sel2.ContainsKey(name))
					return false;
			return true;
		}

		private void changed()
		{
			raise(m_OnShrink);
			raise(m_OnExpand);
		}
	}
}
