/*
 * Lists the recurrent events of the whole plan, not of one account, and opens, adds or deletes
 * them. Taps and the edit menu item start RecurrentDetails with the row's index in the plan's
 * recurrent list; new entries use request code 0 and may return an index to scroll to. Delete asks
 * first and then removes the recurrence from the plan, writes the cache and refreshes the list. On
 * resume, a first visible row restored from the saved state takes priority; otherwise the list
 * scrolls to the centred index, which stays -1, meaning no scroll, until a result or an edit sets
 * it.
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
    [Activity(Label = "TabRecurrent")]
    public class TabRecurrent : Activity
    {
        protected int m_centeredEventIndex  = -1;
  		protected int m_savedFirstVisibleIndex = -1;

        protected RecurrentListAdapter _eventListAdp = null;
		protected ListView _eventListView;

        private CFRecurrent m_selectedEvent = null;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

			SetContentView (Resource.Layout.tab_recurrent);

			_eventListView = FindViewById<ListView>(Resource.Id.recurrentListView);
			_eventListView.ItemClick += (sender, e) => {
				editRecurrent(e.Position);
			};

			RegisterForContextMenu(_eventListView);

            if (bundle != null)
                m_savedFirstVisibleIndex = bundle.GetInt("FirstVisiblePosition", -1);
        }

        protected override void OnResume()
        {
            base.OnResume();

            bool bNewAdapter;
            if(_eventListAdp == null)
            {
		        _eventListAdp = new RecurrentListAdapter(this);
                bNewAdapter = true;
            }
            else
            {
                bNewAdapter = _eventListAdp.ReInit(this);                
            }
            _eventListView.Adapter = _eventListAdp;

            // Here row 0 counts as a saved position; the value is kept across resumes until a
            // scroll resets it to -1.
            if(m_savedFirstVisibleIndex >= 0)
			    _eventListView.SetSelection(m_savedFirstVisibleIndex);
			else
			    scrollToEventIndex(m_centeredEventIndex);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Only the bundle receives the position. The field keeps the value read in OnCreate
            // until a scroll.
            outState.PutInt("FirstVisiblePosition", _eventListView.FirstVisiblePosition);
            base.OnSaveInstanceState(outState);
        }
        


        private void scrollToEventIndex(int index)
        {
			if (index < 0)
				return;

            m_centeredEventIndex = index;
            // The scroll replaces the position restored after a recreation.
            m_savedFirstVisibleIndex = -1;
			// An index already on screen causes no scroll, although the centred index and saved
			// position have already been updated. Example: rows 5 to 15 visible and index 8
			// returns here.
			if (_eventListView.LastVisiblePosition >= 0 && _eventListView.FirstVisiblePosition>= 0 &&
				index >= _eventListView.FirstVisiblePosition && index <= _eventListView.LastVisiblePosition)
				return;

			// Otherwise the index is moved back by half the visible rows, or by 2 before layout:
			// rows 5 to 15 give middle 5, so index 30 selects row 25.
			int middle = _eventListView.LastVisiblePosition > 0 ? (_eventListView.LastVisiblePosition - _eventListView.FirstVisiblePosition) / 2 : 2;
			index -= middle;
			if (index< 0)
				index = 0;
            _eventListView.SetSelection(index);
        }



		public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) 
		{
			base.OnCreateContextMenu(menu, v, menuInfo);

			MenuInflater.Inflate(Resource.Menu.recurrent_context_menu, menu);
		}

		public override bool OnPrepareOptionsMenu (IMenu menu)
		{
            return base.OnPrepareOptionsMenu(menu);
		}
        

		public override bool OnContextItemSelected(IMenuItem item) 
		{
		    var menuInfo = (AdapterView.AdapterContextMenuInfo)item.MenuInfo;
		    int index = menuInfo.Position;
            // The menu position indexes the plan's recurrent list directly; the choice is kept for
            // the delete confirmation.
            m_selectedEvent = CashFlowPlan.GetInstance().RecurrentEvents[index];

		    switch(item.ItemId)
		    {
                case Resource.Id.menu_editthis:
                    editRecurrent(index);
                    return true;

		        case Resource.Id.menu_delete:
                    deleteSelectedEventIfConfirmed();
                    return true;


                default:
				    return base.OnContextItemSelected(item);
		    }
		}

        public void CreateNewRecurrent()
        {
            var recurrentDetails = new Intent(this, typeof(RecurrentDetails));
            recurrentDetails.PutExtra("EventIndex", -1);
            // Request code 0 lets OnActivityResult scroll to the index returned in NewEventIndex.
            StartActivityForResult(recurrentDetails, 0);
        }
        

	    protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
	    {
		    base.OnActivityResult (requestCode, resultCode, data);
		    switch (requestCode)
            {
		        case 0:
                    if(resultCode == Result.Ok)
                    {
                        int newEventIndex = data.GetIntExtra("NewEventIndex", -1);
                        if(newEventIndex >= 0)
                            scrollToEventIndex(newEventIndex);

                        _eventListAdp.NotifyDataSetChanged();
                    }
                    break;
            }
	    }

		private void editRecurrent(int eventIndex)
		{
            CFRecurrent ev = CashFlowPlan.GetInstance().RecurrentEvents[eventIndex];
            m_selectedEvent = ev;

            Intent recurrentDetails;
            recurrentDetails = new Intent(this, typeof(RecurrentDetails));

            recurrentDetails.PutExtra("EventIndex", eventIndex);
            StartActivity(recurrentDetails);


		    // IndexOf gives the first position holding this object, and the scroll runs only when
		    // that differs from the tapped row.
		    int nextIndex = CashFlowPlan.GetInstance().RecurrentEvents.IndexOf(ev);
            if (nextIndex != eventIndex)
			    scrollToEventIndex(nextIndex);
		}

		private void deleteSelectedEventIfConfirmed()
		{
            // The builder is made once on first use and kept; each Show then opens a dialog from
            // it, and the dialog can be dismissed without choosing.
            if (confirmDeleteDlg == null) {
                confirmDeleteDlg = new AlertDialog.Builder(this);
			    confirmDeleteDlg.SetIcon(Android.Resource.Attribute.DialogIcon);
			    confirmDeleteDlg.SetTitle(FlowRes.Str(FlowResource.String.STR_Confirm));
			    confirmDeleteDlg.SetMessage(FlowRes.Str(FlowResource.String.STR_DeleteSelRecEventQn));
			    confirmDeleteDlg.SetPositiveButton("Yes", ConfirmDeleteClicked);
			    confirmDeleteDlg.SetNegativeButton("No", CancelClicked);
			    confirmDeleteDlg.SetCancelable(true);
            }
			confirmDeleteDlg.Show();
		}

        /// <summary>
        /// Created lazily by deleteSelectedEventIfConfirmed.
        /// </summary>
        private AlertDialog.Builder confirmDeleteDlg = null;
		private void ConfirmDeleteClicked(object sender, DialogClickEventArgs e)
		{
			if (m_selectedEvent != null) 
			{
				// Removes the recurrence stored when the context menu opened, then persists the
				// plan and redraws the list.
				CashFlowPlan.GetInstance().RemoveRecurrent(m_selectedEvent, true);

                MainActivity.SaveInstanceCache(this);
                _eventListAdp.NotifyDataSetChanged();
			}
		}
        
		private void CancelClicked(object sender, DialogClickEventArgs e)
		{
		}
    }
}
