using System;
using System.ComponentModel;

namespace CashFlowPlanner.Model
{
	/// <summary>
	/// Sets the account's balance at its date to its own BalanceDouble. Its amount is the
	/// difference to the balance before it, and its direction follows the amount's sign.
	/// </summary>
	[Serializable]
	public class CFBalanceAdjuster : CFEvent
	{
		// Hidden from grids: Mono's grid takes the columns from the first row's type, so an
		// adjuster must show the same properties as a plain event.
		[Browsable(false)]
		public string BalanceEditString
		{
			get { return Number2EditString(m_Balance); }
			set { BalanceDouble = EditString2Number(value); }
		}

		protected override string getDirectionName()
		{
			return CultResources.STR_Adjustment;
		}

		protected override string getEventTypeName()
		{
			return CultResources.STR_AdjustingBalanceDescr;
		}

		public override bool EqualTo(CFEvent i_other)
		{
			return i_other is CFBalanceAdjuster && m_Date == i_other.Date && m_Balance == i_other.BalanceDouble &&
				m_Description == i_other.Description;
		}

		public override bool CheckCorrectness(ref string o_error)
		{
			return checkDate(m_Date, ref o_error);
		}

		internal override double applyTo(double i_balance)
		{
			double amount = Math.Round(m_Balance - i_balance, 2);
			m_Direction = (amount > 0) ? CFDirection.Income : CFDirection.Expense;
			if (amount != m_Amount)
			{
				m_Amount = amount;
				notifyPropertyChanged("AmountDouble");
			}
			return m_Balance;
		}
	}
}
