using System;
using System.ComponentModel;
using System.Globalization;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// The data shared by transactions and recurrent transactions: direction, type, description and
	/// amount. The amount is kept once, as a double; Amount is its whole-unit view.
	/// </summary>
	[Serializable]
	public abstract class CFEventData : INotifyPropertyChanged
	{
		[NonSerialized]
		private PropertyChangedEventHandler m_PropertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { m_PropertyChanged += value; }
			remove { m_PropertyChanged -= value; }
		}

		protected CFDirection m_Direction = CFDirection.Unknown;
		protected CFEventType m_EventType;
		protected string m_Description = "";
		protected double m_Amount;

		public CFDirection Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; onDataChanged("Direction"); }
		}

		public CFEventType EventType
		{
			get { return m_EventType; }
			set { m_EventType = value; onDataChanged("EventType"); }
		}

		public string Description
		{
			get { return m_Description; }
			set { m_Description = (value == null) ? "" : value; onDataChanged("Description"); }
		}

		public double AmountDouble
		{
			get { return m_Amount; }
			set { m_Amount = Math.Round(value, 2); onDataChanged("AmountDouble"); }
		}

		public int Amount { get { return (int)Math.Round(m_Amount); } }

		/// <summary>
		/// The amount as the edit boxes show it: no group separator, up to two decimals in the
		/// current culture. Text that is not a number sets 0.
		/// </summary>
		public string AmountEditString
		{
			get { return Number2EditString(m_Amount); }
			set { AmountDouble = EditString2Number(value); }
		}

		// Not virtual: a grid bound to events reads these through the first row's type, which may
		// be a subclass.
		public string DirectionName { get { return getDirectionName(); } }

		public string EventTypeName { get { return getEventTypeName(); } }

		protected virtual string getDirectionName()
		{
			return DirectionUtil.AsString(m_Direction);
		}

		protected virtual string getEventTypeName()
		{
			return (m_EventType == null) ? "" : m_EventType.Name;
		}

		protected void notifyPropertyChanged(string i_propertyName)
		{
			if (m_PropertyChanged != null)
				m_PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
		}

		protected virtual void onDataChanged(string i_propertyName)
		{
			notifyPropertyChanged(i_propertyName);
		}

		public static string Number2EditString(double i_number)
		{
			return i_number.ToString("0.##", CultureInfo.CurrentCulture);
		}

		public static double EditString2Number(string i_text)
		{
			double number;
			if (!double.TryParse(i_text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
				number = 0;
			return number;
		}

		protected bool dataEqualTo(CFEventData i_other)
		{
			return i_other != null && m_Direction == i_other.m_Direction && m_EventType == i_other.m_EventType &&
				m_Description == i_other.m_Description && m_Amount == i_other.m_Amount;
		}

		/// <summary>
		/// Adds the first error of the amount, the type or the date to o_error.
		/// </summary>
		protected bool checkData(DateTime i_date, ref string o_error)
		{
			if (m_Amount == 0)
				o_error = CultResources.STR_ErrorNoAmount;
			// The desktop form's empty item is a type with no name, so it counts as no type.
			else if (m_EventType == null || m_EventType.Name == "" || m_Direction == CFDirection.Unknown)
				o_error = CultResources.STR_ErrorNoEventType;
			else
				return checkDate(i_date, ref o_error);
			return false;
		}

		protected static bool checkDate(DateTime i_date, ref string o_error)
		{
			if (i_date < DateUtil.MinDate)
				o_error = CultResources.STR_ErrorTooOldDate;
			else if (i_date > DateUtil.MaxDate)
				o_error = CultResources.STR_ErrorDateIsTooFar;
			else
				return true;
			return false;
		}
	}
}
