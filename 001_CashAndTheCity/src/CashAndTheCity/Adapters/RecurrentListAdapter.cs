/*
 * Feeds a list view with the plan's recurring events, reading
 * CashFlowPlan.GetInstance().RecurrentEvents at every call instead of keeping its own list.
 * GetView fills the type, description, period, amount and the first and until dates. It colors the
 * amount by direction and grays the other texts once the until date has passed.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using DateUtil = CashFlowPlanner.Utils.DateUtil;
using Android.Graphics;

namespace CashAndTheCity.Adapters
{
	public class RecurrentListAdapter : BaseAdapter< CFRecurrent >
	{
		protected Activity _context;
		
		public RecurrentListAdapter( Activity context )
		{
			_context = context;
		}
		
		/// <summary>
		/// Returns true only when a different activity is passed in.
		/// </summary>
		public bool ReInit( Activity context )
		{
			if (_context != context)
			{
				_context = context;
				return true;
			}
			return false;
		}
		
		public override CFRecurrent this[int position] 
		{
			get {return CashFlowPlan.GetInstance().RecurrentEvents[position];}
		}
		
		/// <summary>
		/// Ids are plain positions, so they shift whenever the plan's recurring list changes.
		/// </summary>
		public override long GetItemId(int position) { return position; }
		
		public override int Count 
		{
			get { return CashFlowPlan.GetInstance().RecurrentEvents.Count; }
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var recEvent = CashFlowPlan.GetInstance().RecurrentEvents[position];
			
			// A recycled row keeps its earlier colors, which is why both branches below set all
			// five text colors.
			View view = convertView;   // re-use an existing view, if one is available
			if (view == null)
				view = _context.LayoutInflater.Inflate(Resource.Layout.RecurrentListItem, parent, false);

			TextView typeView = view.FindViewById<TextView>(Resource.Id.typeView);
			TextView descrView = view.FindViewById<TextView>(Resource.Id.descrView);
			TextView periodView = view.FindViewById<TextView>(Resource.Id.periodView);
			TextView amountView = view.FindViewById<TextView>(Resource.Id.amountView);
			TextView fromView = view.FindViewById<TextView>(Resource.Id.fromView);
			TextView untilView = view.FindViewById<TextView>(Resource.Id.untilView);

			ISharedPreferences prefs= Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(_context);
			bool bUseDecimals= prefs.GetBoolean("useDecimals", false);
			
			typeView.SetText( recEvent.EventTypeName, TextView.BufferType.Normal );
			descrView.SetText( recEvent.Description, TextView.BufferType.Normal );
			periodView.SetText( recEvent.PeriodName, TextView.BufferType.Normal);
			amountView.SetText( DecimalHelper.Number2DisplayString( recEvent.AmountDouble), TextView.BufferType.Normal );
			fromView.SetText( recEvent.FirstDate.ToString("d"), TextView.BufferType.Normal );
			untilView.SetText( recEvent.UntilDate.ToString("d"), TextView.BufferType.Normal );
			
			if( recEvent.Direction == CFDirection.Expense )
				amountView.SetTextColor(Color.Red);
			else
				amountView.SetTextColor(Color.DarkGreen);
			
			// The check compares whole days, so a series ending today still shows in black and one
			// that ended yesterday shows in gray. The amount keeps its direction color in both
			// cases.
			if (recEvent.UntilDate.Date < DateUtil.Today)
			{
				Color color= Color.Gray;
				typeView.SetTextColor(color);
				descrView.SetTextColor(color);
				periodView.SetTextColor(color);
				fromView.SetTextColor(color);
				untilView.SetTextColor(color);
			}
			else
			{
				Color color= Color.Black;
				typeView.SetTextColor(color);
				descrView.SetTextColor(color);
				periodView.SetTextColor(color);
				fromView.SetTextColor(color);
				untilView.SetTextColor(color);
			}
			
			return view;
		}
	}

}
