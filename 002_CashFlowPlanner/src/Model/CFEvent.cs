using System;

namespace CashFlowPlanner.Model {
    /// <summary>
    /// Maps each direction to its display text.
    /// </summary>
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
            // Any value not handled above, such as a cast integer, gets an empty string.
            return "";
        }

    }

    public static class PeriodUtil {
        private static string[] allPeriods;
        static PeriodUtil() {
            // Sized by the number of CFPeriod members and indexed by their int value, so each
            // member must lie in 0..count-1; a member not set below stays null.
            allPeriods = new string[Enum.GetValues(typeof(CFPeriod)).GetLength(0)];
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

        /// <summary>
        /// Returns the shared array itself, so a caller writing into it changes what AsString
        /// returns.
        /// </summary>
        public static string[] AllValues {
            get {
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
        /// Once and Day are in neither group, so they are never similar to anything, not even
        /// themselves.
        /// </summary>
        public static bool AreSimilarTypes(CFPeriod period1, CFPeriod period2) {
            return (IsWeekPeriod(period1) && IsWeekPeriod(period2)) || (IsMonthPeriod(period1) && IsMonthPeriod(period2));
        }
    }
}
