/*
 * Lists the plan's event types for one direction and lets the user add or rename them. The
 * direction comes from the "Direction" intent extra, "Income" or "Expense". Tapping a row or the
 * add button leads to EditEventType, whose dialog OK handler either creates a type and adds it to
 * the plan's shared type list or renames the existing one. It then saves the instance cache and
 * refreshes the adapter, which is rebuilt from that list on each resume.
 */
namespace CashAndTheCity.Activities
{
  using System;
  using Android.App;
  using Android.Widget;
  using Android.OS;
  using Android.Content;
  using CashFlowPlanner.Utils.UIWrappers;
  using CashAndTheCity.Adapters;
  using CashFlowPlanner.Model;

  [Activity(Label = "PrefsEventTypes")]			
	public class PrefsEventTypes : Activity
	{
    protected CFEventTypeList _eventTypeList;
    protected EventTypeListAdapter _adapter;
    protected ListView _eventTypesListView;
    protected Button _addButton;
    /// <summary>
    /// Keeps its default value when the extra matches neither string.
    /// </summary>
    protected CFDirection _dir;
	
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.PreferencesEventTypesView);
      _addButton            = FindViewById<Button>(Resource.Id.prefsETValuesActAddButton);
      _addButton.Click     += OnAddNewClick;
      _eventTypesListView   = FindViewById<ListView>(Resource.Id.prefsEventTypesActListView);
      _eventTypesListView.ItemClick += OnListItemClick;

      string directionStr = this.Intent.GetStringExtra("Direction");
      if (directionStr == "Income") _dir  = CFDirection.Income;
      if (directionStr == "Expense")_dir  = CFDirection.Expense;

      _eventTypeList = CashFlowPlanner.Model.CashFlowPlan.GetInstance().TypeList;
		}
		
    protected override void OnSaveInstanceState(Bundle outState)
    {
      base.OnSaveInstanceState (outState);
    }

    protected override void OnResume()
    {
      base.OnResume();
      // The adapter is rebuilt on every resume so the list follows the plan's types when the screen
      // returns.
      _adapter  = new EventTypeListAdapter(this, _eventTypeList.EventTypes(_dir));
      _eventTypesListView.Adapter = _adapter;
    }
    
    protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
      // The adapter can return null for a position, and a tap on such a row does nothing.
      CFEventType eventType = _adapter[e.Position];
      if (eventType == null) return;
      EditEventType(eventType);
    }
    
		protected void OnAddNewClick(object sender, EventArgs e)
		{ 
      EditEventType(null);
    }
    
		/// <summary>
		/// The builder is created once and reused; its title and view are replaced on each call.
		/// </summary>
		protected AlertDialog.Builder m_editEventTypeDialog;
		public void EditEventType(CFEventType typeToEdit)
		{
			if (m_editEventTypeDialog == null)
			{
				m_editEventTypeDialog	= new AlertDialog.Builder(this); 

				m_editEventTypeDialog.SetPositiveButton
				("OK", (EventHandler<DialogClickEventArgs>) null);
				m_editEventTypeDialog.SetCancelable(true);
				m_editEventTypeDialog.SetMessage("Event type name:");
			}

			// A new EditText is made on each call because the previous one still belongs to the
			// earlier dialog.
			var eventTypeNameEdit	= new EditText(this); 
			m_editEventTypeDialog.SetView(eventTypeNameEdit);

      string debitCreditStr = "";
      if (_dir == CFDirection.Income) debitCreditStr = "income";
      if (_dir == CFDirection.Expense) debitCreditStr = "expense";
			if (typeToEdit == null)
			{
				m_editEventTypeDialog.SetTitle("Create new " + debitCreditStr + " event type"); 
				eventTypeNameEdit.Text				= "";
			}
			else
			{
				m_editEventTypeDialog.SetTitle("Edit " + debitCreditStr + " event type"); 
				eventTypeNameEdit.Text				= typeToEdit.Name;
			}

			var theDialog = m_editEventTypeDialog.Create();
			theDialog.Show();
			// GetButton returns the button only once the dialog has been shown.
			var okPositiveBtn = theDialog.GetButton((int)DialogButtonType.Positive);
			okPositiveBtn.Click += delegate
			{
				if (typeToEdit == null)
				{
					typeToEdit						= new CFEventType();
					typeToEdit.Name				= eventTypeNameEdit.Text;
					_eventTypeList.AddEventType(_dir, typeToEdit);
				}
				else
					typeToEdit.Name				= eventTypeNameEdit.Text;

        // The plan is cached before the adapter is refreshed, so the list redraws from the saved
        // state.
        MainActivity.SaveInstanceCache(this);
      _adapter.NotifyDataSetChanged();
				theDialog.Dismiss();
			};
		}
  }
}
