/*
 * Keeps the named income and expense types of a plan and tells listeners when a type is renamed,
 * added or deleted. Setting Name always raises EventTypeChanged, even when the new name equals the
 * old one. CFEventTypeList holds two BindingLists and picks one by direction. AddEventType and
 * DeleteEventType change that list first and only then raise their event, so handlers already see
 * the new contents. GetOrCreateType goes through AddEventType, so a newly created type is
 * announced like any other addition.
 */
using System;
using System.ComponentModel;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// A transaction type. Types are compared by reference; renaming raises EventTypeChanged with
	/// the old name.
	/// </summary>
	[Serializable]
	public class CFEventType
	{
		public delegate void EventTypeChangedHandler(string i_oldName, CFEventType i_etype);

		/// <summary>
		/// Listeners are not written to plan files, so after reading, this field is null and
		/// renames raise nothing until handlers are attached again.
		/// </summary>
		[NonSerialized]
		private EventTypeChangedHandler m_EventTypeChanged;
		public event EventTypeChangedHandler EventTypeChanged
		{
			add { m_EventTypeChanged += value; }
			remove { m_EventTypeChanged -= value; }
		}

		private string m_Name = "";

		public CFEventType()
		{
		}

		public CFEventType(string i_name)
		{
			m_Name = i_name;
		}

		public string Name
		{
			get { return m_Name; }
			set
			{
				string oldName = m_Name;
				m_Name = value;
				if (m_EventTypeChanged != null)
					m_EventTypeChanged(oldName, this);
			}
		}

		public override string ToString()
		{
			return m_Name;
		}

		/// <summary>
		/// A null type casts to "", whereas calling ToString on a null reference would throw.
		/// </summary>
		public static explicit operator string(CFEventType i_etype)
		{
			return (i_etype == null) ? "" : i_etype.m_Name;
		}
	}

	/// <summary>
	/// The income and expense types of a plan, first filled from the default lists.
	/// </summary>
	[Serializable]
	public class CFEventTypeList
	{
		public delegate void EventTypeListHandler(CFDirection i_dir, CFEventType i_etype);

		[NonSerialized]
		private EventTypeListHandler m_OnAddEventType;
		public event EventTypeListHandler OnAddEventType
		{
			add { m_OnAddEventType += value; }
			remove { m_OnAddEventType -= value; }
		}

		[NonSerialized]
		private EventTypeListHandler m_OnDeleteEventType;
		public event EventTypeListHandler OnDeleteEventType
		{
			add { m_OnDeleteEventType += value; }
			remove { m_OnDeleteEventType -= value; }
		}

		private BindingList<CFEventType> m_IncomeEventTypes = new BindingList<CFEventType>();
		private BindingList<CFEventType> m_ExpenseEventTypes = new BindingList<CFEventType>();

		public CFEventTypeList()
		{
			// Each ';'-separated part becomes one type, in order. The constructor adds straight to
			// the lists, so OnAddEventType is not raised for the defaults.
			foreach (string name in CultResources.STR_DefaultIncomeTypes.Split(';'))
				m_IncomeEventTypes.Add(new CFEventType(name));
			foreach (string name in CultResources.STR_DefaultExpenseTypes.Split(';'))
				m_ExpenseEventTypes.Add(new CFEventType(name));
		}

		public BindingList<CFEventType> IncomeEventTypes { get { return m_IncomeEventTypes; } }

		public BindingList<CFEventType> ExpenseEventTypes { get { return m_ExpenseEventTypes; } }

		/// <summary>
		/// Any direction other than Expense gives the income list.
		/// </summary>
		public BindingList<CFEventType> EventTypes(CFDirection i_dir)
		{
			return (i_dir == CFDirection.Expense) ? m_ExpenseEventTypes : m_IncomeEventTypes;
		}

		public void AddEventType(CFDirection i_dir, CFEventType i_etype)
		{
			EventTypes(i_dir).Add(i_etype);
			if (m_OnAddEventType != null)
				m_OnAddEventType(i_dir, i_etype);
		}

		public void DeleteEventType(CFDirection i_dir, CFEventType i_etype)
		{
			// BindingList.Remove just returns false for a type that is not in the list, and
			// OnDeleteEventType is raised anyway.
			EventTypes(i_dir).Remove(i_etype);
			if (m_OnDeleteEventType != null)
				m_OnDeleteEventType(i_dir, i_etype);
		}

		public CFEventType GetOrCreateType(CFDirection i_dir, string i_name)
		{
			// Names are compared with ordinal string equality and the first match wins, so a later
			// type with a duplicate name is never returned.
			foreach (CFEventType etype in EventTypes(i_dir))
				if (etype.Name == i_name)
					return etype;
			CFEventType newType = new CFEventType(i_name);
			AddEventType(i_dir, newType);
			return newType;
		}
	}
}
