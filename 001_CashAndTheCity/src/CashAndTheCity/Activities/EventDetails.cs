/*
 * Holds the shared income/expense form logic and the activity that edits or creates one dated
 * cash-flow event. EventBaseDetails ties the two direction radio buttons to a type spinner whose
 * adapter switches between the income and expense type lists. It moves direction, type, amount and
 * description between the widgets and a CFEventData. EventDetails adds the date and chooses
 * between editing an event, starting blank or copying another event. On Save it first fills a
 * shared scratch CFEvent to validate the input, and only then writes into the real event and adds
 * a new one to the main account.
 */
using System;
using Android.App;
using Android.OS;
using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using DateUtil = CashFlowPlanner.Utils.DateUtil;

namespace CashAndTheCity.Activities
{
	public abstract class EventBaseDetails : EditBaseActivity
	{
		protected Android.Widget.RadioButton	m_incomeButton;
		protected Android.Widget.RadioButton	m_expenseButton;
		protected Android.Widget.Spinner		m_eventTypeSpinner;
		protected Android.Widget.EditText		m_amountTextEdit;
		protected Android.Widget.EditText		m_descrTextEdit;

		/// <summary>
		/// Both adapters are built once in initBaseDetails and reused, so a change of direction
		/// only switches which list the spinner shows.
		/// </summary>
		private Android.Widget.ArrayAdapter	m_incomeTypesAdapter;
		private Android.Widget.ArrayAdapter	m_expenseTypesAdapter;

		protected void initBaseDetails()
		{
			// EditBaseActivity's setup runs first, then this form's widgets are looked up, so the
			// layout must already be set.
			base.initBaseDetails();
			
			m_incomeButton				= FindViewById< Android.Widget.RadioButton >( Resource.Id.income );
			m_expenseButton				= FindViewById< Android.Widget.RadioButton >( Resource.Id.expense );
			m_eventTypeSpinner			= FindViewById< Android.Widget.Spinner >( Resource.Id.eventTypeSpinner );
			m_amountTextEdit			= FindViewById< Android.Widget.EditText >( Resource.Id.amountEdit );
			m_descrTextEdit				= FindViewById< Android.Widget.EditText >( Resource.Id.descrEdit );
			
			// Spinner positions index straight into these TypeList lists, which eventToScreen and
			// screenToEvent both rely on.
			m_incomeTypesAdapter= new Android.Widget.ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem,
				CashFlowPlan.GetInstance().TypeList.IncomeEventTypes);
			m_expenseTypesAdapter= new Android.Widget.ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem,
				CashFlowPlan.GetInstance().TypeList.ExpenseEventTypes);
			m_incomeTypesAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			m_expenseTypesAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

			m_incomeButton.Click += (object sender, EventArgs e) => directionChanged( CFDirection.Income );
			m_expenseButton.Click += (object sender, EventArgs e) => directionChanged( CFDirection.Expense );
		}

		protected void eventToScreen( CFEventData eventForInit )
		{
			if( eventForInit == null )
			{
				m_amountTextEdit.Text= "";
				m_descrTextEdit.Text= "";
				// With Unknown neither button is changed, so the spinner keeps whatever adapter the
				// current buttons select.
				directionChanged( CFDirection.Unknown );
			}
			else
			{
				m_amountTextEdit.Text= eventForInit.AmountEditString;
				m_descrTextEdit.Text= eventForInit.Description;
				// directionChanged must run before SetSelection, because it installs the adapter
				// that the IndexOf position refers to. IndexOf gives -1 when the type is not in
				// the list.
				directionChanged( eventForInit.Direction );
				if( m_incomeButton.Checked )
					m_eventTypeSpinner.SetSelection( CashFlowPlan.GetInstance().TypeList.IncomeEventTypes.IndexOf( eventForInit.EventType ) );
				else if( m_expenseButton.Checked )
					m_eventTypeSpinner.SetSelection( CashFlowPlan.GetInstance().TypeList.ExpenseEventTypes.IndexOf( eventForInit.EventType ) );
			}
		}
		
		protected virtual void directionChanged( CFDirection dir )
		{
			// Unknown leaves both buttons as they are; only the spinner is refreshed.
			if( dir == CFDirection.Income )
			{
				m_incomeButton.Checked= true;
				m_expenseButton.Checked= false;
			}
			else if( dir == CFDirection.Expense )
			{
				m_expenseButton.Checked= true;
				m_incomeButton.Checked= false;
			}
			updateEventTypeSpinner();
		}
		
		protected void updateEventTypeSpinner()
		{
			// If neither button is checked, the spinner gets a null adapter and shows no types.
			Android.Widget.ArrayAdapter	adapter= null;
			if( m_incomeButton.Checked )
				adapter= m_incomeTypesAdapter;
			else if( m_expenseButton.Checked )
				adapter= m_expenseTypesAdapter;
			
			m_eventTypeSpinner.Adapter= adapter;
		}

		protected void screenToEvent( CFEventData o_event )
		{
			if( m_incomeButton.Checked )
			{
				o_event.Direction= CFDirection.Income;
				// SelectedItemPosition is -1 when nothing is selected, and in that case the
				// event's previous EventType is kept.
				if( m_eventTypeSpinner.SelectedItemPosition >= 0)
					o_event.EventType= CashFlowPlan.GetInstance().TypeList.IncomeEventTypes[m_eventTypeSpinner.SelectedItemPosition];
			}
			else if( m_expenseButton.Checked )
			{
				o_event.Direction= CFDirection.Expense;
				if( m_eventTypeSpinner.SelectedItemPosition >= 0)
					o_event.EventType= CashFlowPlan.GetInstance().TypeList.ExpenseEventTypes[m_eventTypeSpinner.SelectedItemPosition];
			}
			else
			{
				// With no direction chosen, the type is cleared as well.
				o_event.Direction= CFDirection.Unknown;
				o_event.EventType= null;
			}
			
			o_event.AmountEditString= m_amountTextEdit.Text;
			o_event.Description= m_descrTextEdit.Text;
		}
	}	
	
	[Activity( Label="Event Details" )]
	public class EventDetails : EventBaseDetails
	{
		private CFEvent m_Event;
		/// <summary>
		/// Source for prefilling a new event when the caller passes EventToCopyIndex; it is not
		/// used when an existing event is edited.
		/// </summary>
		private CFEvent m_EventToCopy;
		private int m_EventToCopyIndex;

		protected Android.Widget.Button	m_dateButton;
		
		private System.DateTime	m_selectedDate;
		
		/// <summary>
		/// A static scratch event shared by every EventDetails instance. WasAnythingChanged and
		/// Save overwrite it from the screen before each use, so comparing and validating never
		/// touch m_Event.
		/// </summary>
		static private CFEvent	m_EventChecker= new CFEvent();

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			
			m_EventIndex = Intent.GetIntExtra( "EventIndex", -1 );
			if( m_EventIndex >= 0 )
				m_Event = CashFlowPlan.GetInstance().MainAccount.FilteredEvents[ m_EventIndex ];
			else
				m_Event= null;
			m_bNewEvent = (m_Event == null);

			m_EventToCopyIndex = Intent.GetIntExtra( "EventToCopyIndex", -1 );
			if( m_EventToCopyIndex >= 0 )
				m_EventToCopy = CashFlowPlan.GetInstance().MainAccount.FilteredEvents[ m_EventToCopyIndex ];
			else
				m_EventToCopy= null;

			SetContentView (Resource.Layout.EventDetails);
			
			// The wiring and eventToScreen come after initBaseDetails, so all form widgets have
			// been looked up before they are used.
			m_dateButton = FindViewById< Android.Widget.Button >( Resource.Id.dateBtn );
			
			initBaseDetails();
			
			m_dateButton.Click += ( sender, eventArgs ) => ShowDialog( 0 );

			eventToScreen();
		}
		
		private void eventToScreen()
		{
			// A new event is prefilled from m_EventToCopy, which is null for a blank form; an edit
			// shows m_Event itself.
			CFEvent ev= (m_bNewEvent ? m_EventToCopy : m_Event);
			if( m_bNewEvent)
			{
				Title= Res.Str (CashFlowPlanner.Resource.String.STR_AddNewEventTitle);
				m_saveButton.Text= "Create";
			}
			else
			{
				Title= Res.Str( CashFlowPlanner.Resource.String.STR_EditEventTitle );
				m_saveButton.Text= "Update";
			}
			eventToScreen( ev );

			// A blank form starts at today's date.
			if( ev == null )
			{
				m_selectedDate = DateUtil.Today;
			}
			else
			{
				m_selectedDate = ev.Date;
			}
			m_dateButton.Text = m_selectedDate.ToString("D");
		}
		
		[Obsolete]
		protected override Dialog OnCreateDialog (int id)
		{
			// The picker takes zero-based months, so December (12) is passed as 11.
			return new DatePickerDialog (this, HandleDateSet,
			                             m_selectedDate.Year, 
			                             m_selectedDate.Month -1, 
			                             m_selectedDate.Day);
		}
		
		protected void HandleDateSet (object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
		{
			m_selectedDate = e.Date.Date;
			m_dateButton.Text = m_selectedDate.ToString("D");
		}

		protected void screenToEvent( CFEvent o_event )
		{
			// The date is set here because EventBaseDetails has no date field; the remaining
			// values come from the base form.
			o_event.Date = m_selectedDate;
			base.screenToEvent( o_event );
		}
		
		protected override bool WasAnythingChanged ()
		{
			if( m_Event == null)
				return false;

			// The form is copied into the scratch event and compared with the stored one through
			// EqualTo. A new event always reports no change.
			screenToEvent( m_EventChecker);
			return !(m_EventChecker.EqualTo( m_Event ));
		}

		protected override void Save ()
		{
			screenToEvent( m_EventChecker);

			string ErrorStr= "";
			// Validation runs on the scratch copy, so rejected input leaves m_Event and the
			// account untouched and only the error text is shown.
			if( m_EventChecker.CheckCorrectness( ref ErrorStr) )
			{
				if( m_Event == null )
				{
					m_Event= new CFEvent();
				}
				
				// The real event is filled only after the check passes, and a new CFEvent is
				// created only at this point.
				screenToEvent( m_Event );
				
				if( m_bNewEvent)
				{
					// EventDetails can be launched only from MainAccount's EventList,
					// not from anywhere else, so this will do.
					CashFlowPlan.GetInstance().MainAccount.AddEvent( m_Event, false );
					
					Android.Content.Intent data= new Android.Content.Intent();
					// The index is read after AddEvent, once the event is in the account's list.
					data.PutExtra( "NewEventIndex", m_Event.FilteredIndex);
					
					SetResult( Result.Ok, data );
				}
				
				savePlanInstanceAndReturn();
			}
			else
			{
				msgBox.ShowInfo(this, Res.Str (CashFlowPlanner.Resource.String.STR_ErrorEditingEvent),
				                ErrorStr);				
			}
		}
	}
}
