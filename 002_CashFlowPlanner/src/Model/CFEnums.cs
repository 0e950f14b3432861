namespace CashFlowPlanner.Model {
    /// <summary>
    /// The direction of a transaction. Unknown is set when neither side is chosen.
    /// </summary>
    public enum CFDirection {
        Income,
        Expense,
        Unknown
    }

    /// <summary>
    /// The period of a recurrent transaction. The int value is the index into PeriodUtil.AllValues.
    /// </summary>
    public enum CFPeriod {
        Once,
        Day,
        Week,
        TwoWeeks,
        ThreeWeeks,
        FourWeeks,
        Month,
        TwoMonths,
        Quarter,
        HalfYear,
        Year
    }
}
