/*
 * Counts nonzero amounts and totals their absolute values; construction resets both.
 */
using System;

namespace CashFlowPlanner.Stats
{
	public class StatsBase
	{
		public StatsBase()
		{
			Reset();
		}

		protected int m_Count;
		protected double m_Sum;

		public int Count
		{
			get { return m_Count; }
		}

		public double Sum
		{
			get { return m_Sum; }
		}

		public void Reset()
		{
			m_Count = 0;
			m_Sum = 0;
		}

		public void AddAmount(double i_amount)
		{
			// Zero amounts change neither the count nor the sum.
			if (i_amount != 0)
			{
				m_Count++;
				m_Sum += Math.Abs(i_amount);
			}
		}
	}
}
