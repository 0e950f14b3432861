/*
 * Feeds a list view with the filtered events of one account, one row per event, styled by date and
 * balance. Count, the indexer and GetView read the account's FilteredEvents at each call, so they
 * follow the list as it is at that moment. GetView fills the texts and then applies colors in a
 * fixed order, where later steps override earlier ones. The direction colors the amount, today's
 * date colors the row, past or future colors the texts, and the balance cell is styled last for
 * adjusters, non-positive balances and the account's current balance event.
 */
using System;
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
	public class EventListAdapter : BaseAdapter< CFEvent >
	{
		protected Activity _context;
		protected CFAccount _account;
		
		private readonly Color todayBackground = Color.Yellow;
		private readonly Color balanceAdjusterColor= Color.Chocolate;
		private readonly Color pastTextColor= Color.Gray;
		private readonly Color todayFutureTextColor= Color.Black;
		private readonly Color expenseTextColor= Color.Red;
		private readonly Color incomeTextColor= Color.DarkGreen;
		private readonly Color positiveBalanceBackground= Color.Lime;
		private readonly Color positiveBalanceTextColor= Color.Black;
		private readonly Color negativeBalanceBackground= Color.Red;
		private readonly Color negativeBalanceTextColor= Color.White;
		
		public EventListAdapter( Activity context, CFAccount account )
		{
			_context = context;
			_account = account;
		}
		
		/// <summary>
		/// Returns true only when the context or the account actually changed, so the caller can
		/// tell whether the rows now come from a different source.
		/// </summary>
		public bool ReInit( Activity context, CFAccount account )
		{
			if (_context != context || _account != account)
			{
				_context = context;
				_account = account;
				return true;
			}
			return false;
		}
		
		public override CFEvent this[int position] 
		{
			get {return _account.FilteredEvents[position];}
		}
		
		/// <summary>
		/// Ids are plain positions, so they shift whenever the filtered list changes.
		/// </summary>
		public override long GetItemId(int position) { return position; }
		
		public override int Count 
		{
			get { return _account.FilteredEvents.Count; }
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var cfEvent = _account.FilteredEvents[position];
			
			// A recycled row keeps its earlier colors and typeface, which is why each branch below
			// sets every color rather than only the unusual ones.
			View view = convertView;   // re-use an existing view, if one is available
			if (view == null)
				view = _context.LayoutInflater.Inflate(Resource.Layout.EventListItem, parent, false);

			TextView dateView = view.FindViewById<TextView>(Resource.Id.dateView);
			TextView dayOfWeekView= view.FindViewById<TextView>(Resource.Id.dayOfWeekView);
			TextView typeView = view.FindViewById<TextView>(Resource.Id.typeView);
			TextView descrView = view.FindViewById<TextView>(Resource.Id.descrView);
			TextView amountView = view.FindViewById<TextView>(Resource.Id.amountView);
			TextView balanceView = view.FindViewById<TextView>(Resource.Id.balanceView);

			ISharedPreferences prefs= Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(_context);
			bool bUseDecimals= prefs.GetBoolean("useDecimals", false);

			dateView.SetText( cfEvent.Date.ToString("d"), TextView.BufferType.Normal );
			dayOfWeekView.SetText( cfEvent.DayOfWeek, TextView.BufferType.Normal );
			typeView.SetText( cfEvent.EventTypeName, TextView.BufferType.Normal );
			descrView.SetText( cfEvent.Description, TextView.BufferType.Normal );
			amountView.SetText( DecimalHelper.Number2DisplayString( cfEvent.AmountDouble), TextView.BufferType.Normal );
			balanceView.SetText( DecimalHelper.Number2DisplayString( cfEvent.BalanceDouble), TextView.BufferType.Normal );
			
			if( cfEvent.Direction == CFDirection.Expense )
				amountView.SetTextColor(expenseTextColor);
			else
				amountView.SetTextColor(incomeTextColor);
			
			Color backColor;
			// Rows that are not today get a background set explicitly, so a recycled row loses
			// today's yellow.
			if (cfEvent.Date.Date == DateUtil.Today)
				backColor = todayBackground;
			else
				backColor = view.DrawingCacheBackgroundColor;
			view.SetBackgroundColor(backColor);
			
			if (cfEvent is CFBalanceAdjuster)
			{
				typeView.SetTextColor(balanceAdjusterColor);
				descrView.SetTextColor(balanceAdjusterColor);
				balanceView.SetTextColor(balanceAdjusterColor);
			}
			
			// This step overrides the adjuster color just set on the type, description and balance
			// texts.
			if (cfEvent.Date.Date < DateUtil.Today)
			{
				dateView.SetTextColor(pastTextColor);
				dayOfWeekView.SetTextColor(pastTextColor);
				typeView.SetTextColor(pastTextColor);
				descrView.SetTextColor(pastTextColor);
				balanceView.SetTextColor(pastTextColor);
			}
			else
			{
				dateView.SetTextColor(todayFutureTextColor);
				dayOfWeekView.SetTextColor(todayFutureTextColor);
				typeView.SetTextColor(todayFutureTextColor);
				descrView.SetTextColor(todayFutureTextColor);
				balanceView.SetTextColor(todayFutureTextColor);
			}

			if (cfEvent is CFBalanceAdjuster)
			{
				// An adjuster's balance reads as "= " followed by the amount and gets the adjuster
				// color back after the past/future step.
				balanceView.Text = "= " + balanceView.Text;
				balanceView.SetTextColor(balanceAdjusterColor);
			}
			// A balance of zero or below overrides every other style. For example, an adjuster
			// that sets the balance to 0 shows its "= " text in white on red.
			if (cfEvent.Balance <= 0)
			{
				balanceView.SetBackgroundColor(negativeBalanceBackground);
				balanceView.SetTextColor(negativeBalanceTextColor);
			}
			else if (cfEvent == _account.CurrentBalanceEvent)
			{
				balanceView.SetBackgroundColor(positiveBalanceBackground);
				balanceView.SetTextColor(positiveBalanceTextColor);
			}
			else
			{
				// Other rows reset the balance cell to the row background, so a red or lime cell
				// from a recycled view does not carry over.
				balanceView.SetBackgroundColor(backColor);
			}
			// The style is set in both cases so that a recycled row does not stay bold.
			if (cfEvent == _account.CurrentBalanceEvent)
				balanceView.SetTypeface(balanceView.Typeface, TypefaceStyle.Bold);
			else
				balanceView.SetTypeface(balanceView.Typeface, TypefaceStyle.Normal);

			
			return view;
		}
	}

}
