/*
 * Draws a bar chart of the plan's main-account statistics, with one bar per income entry and one
 * per expense entry. Every resume recomputes CFStats with the plan's stats settings and rebuilds
 * the bar list: a blank leading bar, green income bars, then red expense bars. Chart levels are
 * then derived from the largest sum. The same list object is the chart's ItemsSource, so refilling
 * it and invalidating the view redraws the chart.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using CashFlowPlanner.Stats;
using BarChart;

using FlowRes = CashFlowPlanner.Utils.Res;
using FlowResource = CashFlowPlanner.Resource;

namespace CashAndTheCity.Activities
{
    [Activity(Label = "TabStats")]
    public class TabStats : Activity
    {
		private CFStats m_Stats = new CFStats ();

		private CFAccount m_Account;
        private CFStatsSettings m_StatsSettings;

        private List<BarModel> m_AllBars = new List<BarModel>();
		private BarChartView m_chart;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            m_Account = CashFlowPlan.GetInstance().MainAccount;
            m_StatsSettings = CashFlowPlan.GetInstance().StatsSettings;

            setEmptyBars();
            createChart();

            // The chart is added as the whole content without a layout resource and fills the
            // window.
            AddContentView(m_chart, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));

        }

        private void createChart()
        {
            m_chart = new BarChartView(this) { ItemsSource = m_AllBars };
            m_chart.BarCaptionInnerColor = Color.Black;
            m_chart.LevelsHidden = true;
        }
        
        private void adjustChartLevels(long maxVal)
        {
            m_chart.AutoLevelsEnabled = true;
            m_chart.AutoLevelsEnabled = false;

            // The step grows by powers of ten while step + 5 × previous step stays below the
            // maximum, and the previous step becomes the level spacing. Example: max 3000 stops at
            // step 10000 (10000 + 5000 ≥ 3000), so levels are drawn at 0, 1000 and 2000.
            long step = 1;
            long prev_step = 0;
            while(step + 5 * prev_step < maxVal)
            {
                prev_step = step;
                step *= 10;
            }
            // A maximum of 0 or 1 never enters the loop, so the spacing falls back to 1; 0 then
            // adds no levels and 1 adds only level 0.
            if(prev_step == 0)
                prev_step = 1;

            for(long l = 0; l < maxVal; l+= prev_step)
            {
                m_chart.AddLevelIndicator(l, null);
            }

        }

        protected override void OnResume()
        {
            base.OnResume();

            Recalc();
        }

        protected void setEmptyBars()
        {
            // A zero-value bar with its caption hidden; recalc_impl re-adds it after each clear,
            // so it always comes first.
            BarModel model = new BarModel();
            model.Value = 0;
            model.Legend = "";
            model.ValueCaptionHidden = true;
            m_AllBars.Add(model);
        }

		private void recalc_impl()
		{
		    m_Stats.Recalc (m_Account, m_StatsSettings);

            m_AllBars.Clear();
            setEmptyBars();

            double maxIncome = fillTypeChart(m_AllBars, m_Stats.IncomeStats, FlowRes.Str(FlowResource.String.STR_IncomeStatistics), 
                            FlowRes.Str(FlowResource.String.STR_Incomes), Color.Green);
            double maxExpense = fillTypeChart(m_AllBars, m_Stats.ExpenseStats, FlowRes.Str(FlowResource.String.STR_ExpenseStatistics), 
                            FlowRes.Str(FlowResource.String.STR_Expenses), Color.Red);

            // The larger maximum is truncated to a whole number before levels are built.
            adjustChartLevels((long)Math.Max(maxExpense, maxIncome));
		}

        public void Recalc()
        {
            recalc_impl();
            m_chart.ItemsSource = m_AllBars;
            m_chart.Invalidate();
        }

		private double fillTypeChart(List<BarModel> bars, CFEventListStats listStats, 
                    string sTitle, string sLabelName, Color brushColor)
		{
			// Adds no bars and reports 0 when the account or settings are missing, the list is
			// empty, or its only entry sums to 0.
			if (m_Account == null || m_StatsSettings == null || listStats.IsEmpty || 
				    (listStats.TheList.Count == 1 && listStats.TheList [0].Sum == 0))
			{
				return 0;
			}

            double maxSum = 0;
			foreach (CFEventStats stats in listStats.TheList)
			{
                // A list with only negative sums leaves the maximum at 0.
                if(maxSum < stats.Sum)
                    maxSum = stats.Sum;

                BarModel model = new BarModel();
                model.Value = (float)stats.Sum;
                model.Color = brushColor;
                // Group separators and no decimals, for example 1234567.8 becomes 1,234,568 under
                // a culture that groups with commas.
                model.Legend = String.Format("{0:###,###,###,##0}", stats.Sum);
                model.ValueCaption = stats.EventName;
                bars.Add(model);
			}

            return maxSum;
		}


        public void ShowSettings()
        {
            // No result is requested; returning from the settings screen resumes this one, and
            // OnResume recalculates.
            var filterDetails = new Intent(this, typeof(StatsFilterDetails));
            StartActivity(filterDetails);            
        }
    }
}
