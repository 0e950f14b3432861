/*
 * Shows the filtered events of one account in a list and lets the user open, reorder, copy,
 * recurrence-edit or delete them. Detail screens are started with the row's filtered index, and
 * each change made here goes straight to the account, then refreshes the adapter and writes the
 * plan cache. Results from new-event and balance-adjuster screens use request code 0 and may
 * return a new index to scroll to. The scroll position comes either from the first visible row
 * saved with the instance state or from a centred event index, which is taken from the account on
 * the first resume.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using CashAndTheCity.Adapters;

using FlowRes = CashFlowPlanner.Utils.Res;
using FlowResource = CashFlowPlanner.Resource;

namespace CashAndTheCity.Activities
{
    [Activity(Label = "TabEvents")]
    public class TabEvents : Activity
    {
        protected int m_centeredEventIndex  = -1;
		protected int m_savedFirstVisibleIndex = -1;

        protected CFAccount m_Account;

	    protected EventListAdapter m_eventListAdp = null;
	    protected ListView m_eventListView;

        private CFEvent m_selectedEvent = null;
        private Helpers.MessageBox msgBox = new Helpers.MessageBox();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

			// The account is picked by its position in the plan's account list; without the extra,
			// or with a negative value, m_Account is left null.
			int accIndex = Intent.GetIntExtra("AccountIndex", -1);
            if (accIndex >= 0)
                m_Account = CashFlowPlan.GetInstance().Accounts[accIndex];

			SetContentView (Resource.Layout.tab_events);

			m_eventListView = FindViewById<ListView>(Resource.Id.eventListView);
			m_eventListView.ItemClick += (sender, e) => {
				editEvent(e.Position);
			};

		    updateFilterButton();

			RegisterForContextMenu(m_eventListView);

            if(bundle != null)
                m_savedFirstVisibleIndex = bundle.GetInt("FirstVisiblePosition", -1);
        }

        protected override void OnResume()
        {
            base.OnResume();

		    bool bNewAdapter;
            if(m_eventListAdp == null)
            {
		        m_eventListAdp = new EventListAdapter(this, m_Account);
                bNewAdapter = true;
            }
            else
            {
                bNewAdapter = m_eventListAdp.ReInit(this, m_Account);                
            }
            m_eventListView.Adapter = m_eventListAdp;

		    // Only the first resume asks the account for its current event; later resumes keep
		    // whatever index the last scroll centred.
		    if (m_centeredEventIndex < 0)
			    m_centeredEventIndex = m_Account.GetCurFilteredEventIndex();

            // Row 0 counts as unsaved here, so a saved top position falls back to centring the
            // event index instead.
            if(m_savedFirstVisibleIndex > 0)
                m_eventListView.SetSelection(m_savedFirstVisibleIndex);
			else
                scrollToEventIndex(m_centeredEventIndex);

            updateFilterButton();            
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The position goes into the field as well as the bundle, so a resume without
            // recreation returns to the same first row.
            m_savedFirstVisibleIndex = m_eventListView.FirstVisiblePosition;
            outState.PutInt("FirstVisiblePosition", m_savedFirstVisibleIndex);
            base.OnSaveInstanceState(outState);
        }
        
        private void updateFilterButton()
        {

        }

		public void ShowFilter()
		{
			int accIndex = CashFlowPlan.GetInstance().Accounts.IndexOf(m_Account);

            var filterDetails = new Intent(this, typeof(FilterDetails));
            filterDetails.PutExtra("AccountIndex", accIndex);
            StartActivity(filterDetails);

		    updateFilterButton();
		}


        private void scrollToEventIndex(int index)
        {
			if (index < 0)
				return;

            m_centeredEventIndex = index;
            // The scroll replaces the position saved for the next resume.
            m_savedFirstVisibleIndex = -1;
			// Half the visible row count is subtracted so the event lands near the middle, with 2
			// used before the list has laid out any rows. Example: rows 10 to 20 visible gives
			// middle 5, so index 30 selects row 25; index 1 gives -1, which is clamped to 0.
			int middle = m_eventListView.LastVisiblePosition > 0 ? (m_eventListView.LastVisiblePosition - m_eventListView.FirstVisiblePosition) / 2 : 2;
			index -= middle;
			if (index< 0)
				index = 0;
            m_eventListView.SetSelection(index);
        }



		public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) 
		{
			base.OnCreateContextMenu(menu, v, menuInfo);

			MenuInflater.Inflate(Resource.Menu.evetents_context_menu, menu);
		}

		public override bool OnPrepareOptionsMenu (IMenu menu)
		{
            return base.OnPrepareOptionsMenu(menu);
		}        

		public override bool OnContextItemSelected(IMenuItem item) 
		{
		    // The menu position is a filtered index; the event is kept in m_selectedEvent because
		    // the delete confirmation acts on it later, after the dialog closes.
		    var menuInfo = (AdapterView.AdapterContextMenuInfo)item.MenuInfo;
		    int index = menuInfo.Position;
            m_selectedEvent = m_Account.FilteredEvents[index];

		    switch(item.ItemId)
		    {
		        case Resource.Id.menu_edit_this:
                    editEvent(index);
                    return true;

                case Resource.Id.menu_edit_recurrent:
                    editRecurrentFor(m_selectedEvent);
                    return true;

                case Resource.Id.menu_move_up:
                    moveUp(m_selectedEvent);
                    return true;

                case Resource.Id.menu_move_down:
                    moveDown(m_selectedEvent);
                    return true;

                case Resource.Id.menu_copy:
                    createCopyFor(index);
                    return true;

                case Resource.Id.menu_delete:
                    deleteSelectedEventIfConfirmed();
                    return true;


                default:
				    return base.OnContextItemSelected(item);
		    }
		}

        /// <summary>
        /// EventIndex -1 is sent every time; a copy also carries the filtered index of the source
        /// event, and a plain new event carries -1 there.
        /// </summary>
        public void CreateNewEvent(int eventToCopyIndex = -1)
        {
            var eventDetails = new Intent(this, typeof(EventDetails));
            eventDetails.PutExtra("EventIndex", -1);
            eventDetails.PutExtra("EventToCopyIndex", eventToCopyIndex);
            StartActivityForResult(eventDetails, 0);
        }

        public void CreateBalanceAdjuster()
        {
            var adjustBalanceDetails = new Intent(this, typeof(AdjustBalanceDetails));
            adjustBalanceDetails.PutExtra("EventIndex", -1);
            // The adjuster screen receives the account's current balance along with the -1 index.
            adjustBalanceDetails.PutExtra("CurrentBalance", m_Account.CurrentBalanceDouble);
            StartActivityForResult(adjustBalanceDetails, 0);
        }
        

	    protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
	    {
		    base.OnActivityResult (requestCode, resultCode, data);
		    switch (requestCode)
            {
		        // Request code 0 is shared by the new-event and balance-adjuster screens; a
		        // missing or negative NewEventIndex leaves the scroll as it is.
		        case 0:
                    if(resultCode == Result.Ok)
                    {
                        int newEventIndex = data.GetIntExtra("NewEventIndex", -1);
                        if(newEventIndex >= 0)
                            scrollToEventIndex(newEventIndex);

                        m_eventListAdp.NotifyDataSetChanged();
                    }
                    break;
            }
	    }

		private void editEvent(int eventIndex)
		{
            CFEvent ev = m_Account.FilteredEvents[eventIndex];
            m_selectedEvent = ev;

            Intent eventDetails;
		    // Balance adjusters open their own screen; every other event uses the general event
		    // screen.
		    if (ev is CFBalanceAdjuster)
                eventDetails = new Intent(this, typeof(AdjustBalanceDetails));
            else
                eventDetails = new Intent(this, typeof(EventDetails));

            eventDetails.PutExtra("EventIndex", eventIndex);
            StartActivity(eventDetails);


		    // StartActivity returns at once, so this reads the event's FilteredIndex before the
		    // detail screen runs and scrolls only when it differs from the tapped row.
		    int nextIndex = ev.FilteredIndex;
		    if(nextIndex != eventIndex)
                scrollToEventIndex(nextIndex);
		}

		private void editRecurrentFor(CFEvent anEvent)
		{
			if (!anEvent.IsRecurrent)
				return;

            // Non-recurrent events are ignored; otherwise the recurrence this event belongs to is
            // located in the plan-wide recurrent list and opened by that position.
            int eventIndex = CashFlowPlan.GetInstance().RecurrentEvents.IndexOf(anEvent.Recurrent);

            var recurrentDetails = new Intent(this, typeof(RecurrentDetails));
            recurrentDetails.PutExtra("EventIndex", eventIndex);
            StartActivity(recurrentDetails);
		}

		private void moveUp(CFEvent anEvent)			
		{
		    // Reordering changes the account directly, so the list is refreshed and the cache
		    // written with no confirmation step.
		    m_Account.MoveEventBackward(anEvent);
		    m_eventListAdp.NotifyDataSetChanged();
            MainActivity.SaveInstanceCache(this);
		}

		private void moveDown(CFEvent anEvent)	
		{
		    m_Account.MoveEventForward(anEvent);
		    m_eventListAdp.NotifyDataSetChanged();
            MainActivity.SaveInstanceCache(this);
		}

		private void createCopyFor(int eventIndex)	
		{
            CreateNewEvent(eventIndex);
		}

		private void deleteSelectedEventIfConfirmed()
		{
		    // No handler is given for the negative button, so only the positive answer does
		    // anything.
		    msgBox.ShowConfirmation(this,
                FlowRes.Str(FlowResource.String.STR_Confirm), 
                FlowRes.Str(FlowResource.String.STR_DeleteSelEventQn),
                new EventHandler<DialogClickEventArgs>(ConfirmDeleteClicked), null);
		}

		private void ConfirmDeleteClicked(object sender, DialogClickEventArgs e)
		{
			if (m_selectedEvent != null) 
			{
				// The event removed is the one stored when the context menu opened.
				m_Account.RemoveEvent(m_selectedEvent, true, false);

                MainActivity.SaveInstanceCache(this);
                m_eventListAdp.NotifyDataSetChanged();
			}
		}
        
		private void CancelClicked(object sender, DialogClickEventArgs e)
		{
		}
    }
}
