// Stand-in of the BarChart component for running the app on this machine: a view that keeps its
// bars and level lines, which the host prints in place of drawing them. Only the members the app calls.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics;
using Android.Views;

[assembly: InternalsVisibleTo("AndroidHost")]

namespace BarChart
{
	public class BarModel
	{
		public float Value { get; set; }
		public string Legend { get; set; }
		public bool ValueCaptionHidden { get; set; }
		public Color Color { get; set; }
		public string ValueCaption { get; set; }
	}

	/// <summary>One bar per model, in list order; the list is read again each time the chart shows.</summary>
	public class BarChartView : View
	{
		internal readonly List<float> m_levels = new List<float>();
		internal bool m_autoLevels = true;

		public BarChartView(Context context)
			: base(context)
		{
		}

		public IEnumerable<BarModel> ItemsSource { get; set; }
		public Color BarCaptionInnerColor { get; set; }
		public bool LevelsHidden { get; set; }

		/// <summary>Turning auto levels on removes the levels added.</summary>
		public bool AutoLevelsEnabled
		{
			get { return m_autoLevels; }
			set
			{
				m_autoLevels = value;
				if (value)
					m_levels.Clear();
			}
		}

		public void AddLevelIndicator(float value, string title)
		{
			m_levels.Add(value);
		}
	}
}
