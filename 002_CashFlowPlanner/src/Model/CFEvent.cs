/*
 * Maps direction and period enums to localized display labels, sorts periods into week-based and
 * month-based families, and defines one dated account transaction that carries a running balance.
 * The account passes the balance before an event to applyTo, which adds or subtracts the amount,
 * rounds to cents and returns the result for the next event. Date and balance edits go through
 * onDataChanged, which also reports to the owning account through eventChanged. setBalance and the
 * Recurrent setter raise only a property notification and do not call back into the account.
 */
using System;

namespace CashFlowPlanner.Model {
    public static class DirectionUtil {
        public static string AsString(CFDirection dir) {
            switch (dir) {
                case CFDirection.Income:
                    return CultResources.STR_Income;
                case CFDirection.Expense:
                    return CultResources.STR_Expense;
                case CFDirection.Unknown:
                    return "<?>";
            }
            // Reached for any direction value not matched by the cases above.
            return "";
        }

    }

    public static class PeriodUtil {
        private static string[] allPeriods;
        static PeriodUtil() {
            // Each label is stored at the index equal to the period's numeric value, so every
            // CFPeriod value must lie between zero and the member count minus one.
            allPeriods = new string[Enum.GetValues(typeof(CFPeriod)).GetLength(0)];
            // Once has no repeat interval, so its label is empty.
            allPeriods[(int)CFPeriod.Once] = "";
            allPeriods[(int)CFPeriod.Day] = CultResources.STR_PeriodDay;
            allPeriods[(int)CFPeriod.Week] = CultResources.STR_PeriodWeek;
            allPeriods[(int)CFPeriod.TwoWeeks] = CultResources.STR_PeriodTwoWeeks;
            allPeriods[(int)CFPeriod.Month] = CultResources.STR_PeriodMonth;
            allPeriods[(int)CFPeriod.TwoMonths] = CultResources.STR_PeriodTwoMonths;
            allPeriods[(int)CFPeriod.Quarter] = CultResources.STR_PeriodQuarter;
            allPeriods[(int)CFPeriod.ThreeWeeks] = CultResources.STR_PeriodThreeWeeks;
            allPeriods[(int)CFPeriod.FourWeeks] = CultResources.STR_PeriodFourWeeks;
            allPeriods[(int)CFPeriod.HalfYear] = CultResources.STR_PeriodHalfYear;
            allPeriods[(int)CFPeriod.Year] = CultResources.STR_PeriodYear;
        }
        
        public static string AsString(CFPeriod period) {
            return allPeriods[(int)period];
        }

        public static string[] AllValues {
            get {
                // Position i holds the label of the period whose numeric value is i.
                return allPeriods;
            }
        }

        public static bool IsWeekPeriod(CFPeriod period) {
            return (period == CFPeriod.Week || period == CFPeriod.TwoWeeks || period == CFPeriod.ThreeWeeks || period == CFPeriod.FourWeeks);
        }

        public static bool IsMonthPeriod(CFPeriod period) {
            return (period == CFPeriod.Month || period == CFPeriod.TwoMonths || period == CFPeriod.Quarter || period == CFPeriod.HalfYear || period == CFPeriod.Year);
        }

        /// <summary>
        /// Once and Day belong to neither family, so they are never similar, not even to
        /// themselves; Week with FourWeeks gives true, Month with Week gives false.
        /// </summary>
        public static bool AreSimilarTypes(CFPeriod period1, CFPeriod period2) {
            return (IsWeekPeriod(period1) && IsWeekPeriod(period2)) || (IsMonthPeriod(period1) && IsMonthPeriod(period2));
        }
    }

    /// <summary>
    /// One transaction of an account. Balance is the running balance after it, set by the account.
    /// </summary>
    [Serializable]
    public class CFEvent : CFEventData {
        protected DateTime m_Date = DateUtil.Today;
        protected double m_Balance;
        private CFRecurrent m_Recurrent;
        internal CFAccount m_Account;

        public DateTime Date {
            get { return m_Date; }
            set { m_Date = value; onDataChanged("Date"); }
        }

        public string DayOfWeek { get { return DateUtil.GetWeekDayShort(m_Date); } }

        /// <summary>
        /// Whole-unit rounding uses Math.Round's default to-even rule, so 12.5 gives 12 and 13.5
        /// gives 14.
        /// </summary>
        public int Balance { get { return (int)Math.Round(m_Balance); } }

        public double BalanceDouble {
            get { return m_Balance; }
            // Unlike setBalance, this setter goes through onDataChanged and so also reports to the
            // owning account.
            set { m_Balance = Math.Round(value, 2); onDataChanged("BalanceDouble"); }
        }

        public CFRecurrent Recurrent {
            get { return m_Recurrent; }
            set { m_Recurrent = value; notifyPropertyChanged("Recurrent"); }
        }

        public bool IsRecurrent { get { return m_Recurrent != null; } }

        /// <summary>
        /// The position in the account's filtered list, -1 when filtered out or in no account.
        /// </summary>
        public int FilteredIndex { get { return (m_Account == null) ? -1 : m_Account.FilteredEvents.IndexOf(this); } }

        /// <summary>
        /// Lines whose description holds the TOCHECK mark are to be checked.
        /// </summary>
        public bool IsToCheck { get { return m_Description.Contains("TOCHECK"); } }

        /// <summary>
        /// Only base data and date are compared; balance and recurrence are ignored.
        /// </summary>
        public virtual bool EqualTo(CFEvent i_other) {
            return dataEqualTo(i_other) && m_Date == i_other.m_Date;
        }

        /// <summary>
        /// Validation is delegated to the base data check, with this event's date passed in.
        /// </summary>
        public virtual bool CheckCorrectness(ref string o_error) {
            return checkData(m_Date, ref o_error);
        }

        /// <summary>
        /// Takes the balance before this event and returns the balance after it.
        /// </summary>
        internal virtual double applyTo(double i_balance) {
            // An Unknown direction leaves the balance as it was, but it is still stored; for
            // example, 100 followed by an income of 20.5 gives 120.5.
            if (m_Direction == CFDirection.Income)
                i_balance += m_Amount;
            else if (m_Direction == CFDirection.Expense)
                i_balance -= m_Amount;
            setBalance(i_balance);
            return m_Balance;
        }

        protected void setBalance(double i_balance) {
            i_balance = Math.Round(i_balance, 2);
            // A notification is raised only when the rounded value actually differs, so
            // recomputing an unchanged chain raises none.
            if (i_balance != m_Balance) {
                m_Balance = i_balance;
                notifyPropertyChanged("BalanceDouble");
            }
        }

        /// <summary>
        /// The base notification runs first, then the owning account is told; an event outside any
        /// account only notifies.
        /// </summary>
        protected override void onDataChanged(string i_propertyName) {
            base.onDataChanged(i_propertyName);
            if (m_Account != null)
                m_Account.eventChanged(this);
        }
    }
}
