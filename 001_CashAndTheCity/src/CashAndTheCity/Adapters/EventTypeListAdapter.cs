/*
 * Feeds a list view with one row per CFEventType from a BindingList, showing each type's Name.
 * Item ids are simply positions. ReInit lets a caller point an existing adapter at another
 * activity or list.
 */
using Android.Locations;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using CashFlowPlanner.Model;
using System.ComponentModel;
using CashAndTheCity.Activities;

namespace CashAndTheCity.Adapters
{
	public class EventTypeListAdapter : BaseAdapter<CFEventType>
	{
		protected Android.App.Activity _context;
		protected BindingList<CFEventType> _eventTypes = null;
		
		public EventTypeListAdapter(Android.App.Activity context, BindingList<CFEventType> eventTypes) {
			_context = context;
			_eventTypes = eventTypes;
		}
		
		/// <summary>
		/// Compares by reference and returns true only when something was replaced. It does not
		/// call NotifyDataSetChanged itself.
		/// </summary>
		public bool ReInit(Android.App.Activity context, BindingList<CFEventType> eventTypes) {
			if (_context != context || _eventTypes != eventTypes) {
				_context = context;
				_eventTypes = eventTypes;
				
				return true;
			}
			else
				return false;
		}

		public override CFEventType this[int position]
		{
			get
			{ 
				return _eventTypes[position];
			}
		}
		
		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count { get { return _eventTypes.Count; } }
		
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			CFEventType eventTypeItem = _eventTypes[position];

			// Reuses a recycled row when given one. Otherwise it inflates EventTypeRow without
			// attaching it, because the list view attaches rows itself.
			View view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.EventTypeRow, parent, false);
			var text = view.FindViewById<TextView>(Resource.Id.eventTypeNameTextView);
			text.SetText(eventTypeItem.Name, TextView.BufferType.Normal);
			
			return view;
		}
	}
}
