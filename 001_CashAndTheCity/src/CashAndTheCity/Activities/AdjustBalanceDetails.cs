/*
 * Edits one balance-adjusting event of the main account, or creates one when no valid index is
 * passed. OnCreate resolves the event and eventToScreen fills the date button and balance field.
 * The date button opens a date picker whose HandleDateSet updates m_selectedDate. Save validates
 * the form, copies the screen back with screenToEvent, adds a new event to the main account and
 * hands its filtered index back as the activity result.
 */
using System;
using Android.App;
using Android.OS;
using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using DateUtil = CashFlowPlanner.Utils.DateUtil;

namespace CashAndTheCity.Activities
{
	[Activity( Label="Adjust Balance" )]
	public class AdjustBalanceDetails : EditBaseActivity
	{
		private CFBalanceAdjuster m_Event;
		
		protected Android.Widget.Button	m_dateButton;
		protected Android.Widget.EditText m_balanceTextEdit;
		
		private double m_CurrentBalance= 0;
		
		private System.DateTime	m_selectedDate;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// A missing extra gives -1, and any negative index means a new adjuster. A
			// non-negative index must point at a CFBalanceAdjuster in FilteredEvents, or the cast
			// throws InvalidCastException.
			m_EventIndex = Intent.GetIntExtra( "EventIndex", -1 );
			if( m_EventIndex >= 0 )
				m_Event = (CFBalanceAdjuster)CashFlowPlan.GetInstance().MainAccount.FilteredEvents[ m_EventIndex ];
			else
				m_Event= null;
			m_bNewEvent = (m_Event == null);

			// Used only to prefill the balance field of a new adjuster; it is 0.0 when the caller
			// sends nothing.
			m_CurrentBalance= Intent.GetDoubleExtra( "CurrentBalance", 0.0 );
			
			// The layout must be set before initBaseDetails and the FindViewById calls below,
			// because they look up views in it.
			SetContentView (Resource.Layout.AdjustBalanceDetails);
			
			initBaseDetails();
			
			m_dateButton = FindViewById< Android.Widget.Button >( Resource.Id.dateBtn );
			m_balanceTextEdit = FindViewById<Android.Widget.EditText>( Resource.Id.balanceEdit );
			
			eventToScreen();
			
			m_dateButton.Click += ( sender, eventArgs ) => ShowDialog( 0 );
		}
		
		private void eventToScreen()
		{
			if (m_Event == null)
			{
				// new event
				m_selectedDate = DateUtil.Today;
				m_dateButton.Text = m_selectedDate.ToString("D");
				m_balanceTextEdit.Text = m_CurrentBalance.ToString();
			}
			else
			{
				// existing event = editing
				m_selectedDate = m_Event.Date;
				m_dateButton.Text = m_selectedDate.ToString("D");
				m_balanceTextEdit.Text = m_Event.BalanceEditString;
			}
		}
		
		[Obsolete]
		protected override Dialog OnCreateDialog (int id)
		{
			// DatePickerDialog counts months from zero, so March (Month 3) is passed as 2.
			return new DatePickerDialog (this, HandleDateSet,
			                             m_selectedDate.Year, 
			                             m_selectedDate.Month -1, 
			                             m_selectedDate.Day);
		}
		
		protected void HandleDateSet (object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
		{
			// Taking Date drops the time of day, so WasAnythingChanged compares whole days against
			// the event date.
			m_selectedDate = e.Date.Date;
			Android.Widget.Button dateButton = FindViewById<Android.Widget.Button>( Resource.Id.dateBtn );
			dateButton.Text = m_selectedDate.ToString("D");
		}

		protected void screenToEvent()
		{
			if (m_Event == null)
			{
				m_Event= new CFBalanceAdjuster();
			}
			m_Event.Date= m_selectedDate;
			m_Event.BalanceEditString= m_balanceTextEdit.Text;
		}
		
		/// <summary>
		/// Only an empty balance text is rejected; any other string is passed to BalanceEditString
		/// unchanged.
		/// </summary>
		private bool formDataIsOk( ref string o_ErrorText )
		{
			if( m_balanceTextEdit.Text == "")
			{
				o_ErrorText = Res.Str (CashFlowPlanner.Resource.String.STR_ErrorNoBalance);
				return false;
			}
			
			return true;
		}
		
		protected override bool WasAnythingChanged ()
		{
			// A new adjuster has no stored values to compare against, so it is reported as
			// unchanged.
			if( m_Event == null)
				return false;

			return ((m_Event.Date != m_selectedDate) || (m_Event.BalanceEditString != m_balanceTextEdit.Text));
		}
		
		protected override void Save()
		{
			string msg = "";
			if( !formDataIsOk( ref msg ) )
			{
				msgBox.ShowInfo(this, Res.Str (CashFlowPlanner.Resource.String.STR_ErrorAdjustingBalanceTitle), msg);
			}
			else 
			{
				screenToEvent();
				// FilteredIndex is read only after AddEvent has put the event into the account. An
				// existing event is edited in place and sets no result here.
				if( m_bNewEvent)
				{
					// EventDetails can be launched only from MainAccount's EventList,
					// not from anywhere else, so this will do.
					CashFlowPlan.GetInstance().MainAccount.AddEvent( m_Event, false );
					
					Android.Content.Intent data= new Android.Content.Intent();
					data.PutExtra( "NewEventIndex", m_Event.FilteredIndex );
					
					SetResult( Result.Ok, data );
				}
				
				savePlanInstanceAndReturn();
			}
		}
	}
}
