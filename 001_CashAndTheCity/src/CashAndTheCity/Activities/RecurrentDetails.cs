/*
 * Screen for creating or editing one recurring cash event. It covers the first and until dates,
 * the period, the days within the period, the projected occurrence count, and whether changes also
 * apply to past occurrences. Every edit copies the screen into the static scratch event
 * m_EventChecker. Its projection and CheckCorrectness drive the details text and keep the
 * occurrence count and the until date in step, while m_Event is written only by Save. m_isShowing
 * is raised whenever the code itself fills controls, so the change handlers this triggers return
 * early instead of feeding back. Save adds or updates the event in the CashFlowPlan singleton,
 * then the base class stores the plan and returns.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Text;
using Android.Graphics;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using DateUtil = CashFlowPlanner.Utils.DateUtil;
using CashAndTheCity.Helpers;

namespace CashAndTheCity.Activities
{
	[Activity (Label = "Recurrent Event Details")]			
	public class RecurrentDetails : EventBaseDetails
	{
		/// <summary>
		/// Null for a new event until Save creates it. Otherwise it is the plan's event at the
		/// EventIndex extra, edited in place on save.
		/// </summary>
		private CFRecurrent m_Event;
		
		protected Button m_firstDateButton;
		protected Button m_untilDateButton;
		protected EditText m_occurTextEdit;
		protected Spinner m_periodSpinner;
		protected EditText m_numbersTextEdit;
		protected RadioButton m_onlyFutureButton;
		protected RadioButton m_pastFutureButton;
		protected TextView m_DetailsView;
		
		private DateTime m_selectedFirstDate;
		private DateTime m_selectedUntilDate;
		private ArrayAdapter m_periodsAdapter;
		/// <summary>
		/// Raised while code sets control values. Change handlers and updateDetails return at once
		/// while it is true.
		/// </summary>
		private bool m_isShowing = false;

		/// <summary>
		/// Built on first use and reused. Each showPeriodDaysDialog call resets its title and
		/// items.
		/// </summary>
		protected AlertDialog.Builder m_periodDaysDialog;
		
		// EventChecker is global variable needed for updating details
		private static CFRecurrent m_EventChecker = new CFRecurrent();

		protected static string[] weekDaysList;
		protected static string[] monthDaysList;
		/// <summary>
		/// Ticks for the day dialog. For month periods index i means day i+1; for week periods the
		/// index is DateUtil.DayOfWeek2Int of the weekday. Being static, the ticks are shared by
		/// every instance of this screen.
		/// </summary>
		protected static bool[] m_selectedDays = new bool[31];

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// -1 when the extra is absent, meaning a new event.
			m_EventIndex = Intent.GetIntExtra ("EventIndex", -1);
			if (m_EventIndex >= 0)
				m_Event = CashFlowPlan.GetInstance().RecurrentEvents[m_EventIndex];
			else
				m_Event = null;

			m_bNewEvent = (m_Event == null);
			
			// Create your application here
			SetContentView (Resource.Layout.RecurrentDetails);
			
			initBaseDetails();
			
			m_firstDateButton = FindViewById<Button>(Resource.Id.firstDateButton);
			m_untilDateButton = FindViewById<Button>(Resource.Id.untilDateButton);
			m_periodSpinner = FindViewById<Spinner>(Resource.Id.PeriodSpinner);
			m_occurTextEdit = FindViewById<EditText>(Resource.Id.occurEditText);
			
			m_numbersTextEdit = FindViewById<EditText>(Resource.Id.numbersEditText);

			m_onlyFutureButton = FindViewById<RadioButton> (Resource.Id.onlyFutureButton);
			m_pastFutureButton = FindViewById<RadioButton> (Resource.Id.pastFutureButton);	
			m_DetailsView = FindViewById<TextView> (Resource.Id.RecDetailsView);

			
			// The spinner position is cast straight to CFPeriod and back, so PeriodUtil.AllValues
			// must list periods in enum order.
			m_periodsAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, PeriodUtil.AllValues); 
			m_periodsAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			m_periodSpinner.Adapter = m_periodsAdapter;

			m_firstDateButton.Click += delegate {
				ShowDialog (0);
			};

			m_untilDateButton.Click += delegate {
				// The occurrence count may have moved the date since the picker was made.
				RemoveDialog (1);
				ShowDialog (1);
			};

			m_periodSpinner.ItemSelected += delegate(object sender, AdapterView.ItemSelectedEventArgs e) {periodSpinner_DataChanged(); };
			m_onlyFutureButton.Click += delegate(object sender, EventArgs e) {scopeOnlyFutureChanged(true); };
			m_pastFutureButton.Click += delegate(object sender, EventArgs e) {scopeOnlyFutureChanged(false); };			
			
			m_numbersTextEdit.Click += delegate {showPeriodDaysDialog();};
			m_occurTextEdit.TextChanged += delegate(object sender, TextChangedEventArgs e) {occurUpDown_onChange(); };
			m_amountTextEdit.TextChanged += delegate(object sender, TextChangedEventArgs e) {someControl_DataChanged (); };

			// Filling the controls fires TextChanged and ItemSelected, and the flag keeps those
			// from recomputing until every control is set. The finally clears it even if filling
			// throws.
			m_isShowing = true;
			try {
				eventToScreen();
			} finally {
				m_isShowing = false;
			}

			updateDetails ();
		}

		private void eventToPeriodDays (CFRecurrent fromEvent)
		{
			// clear all days...
			for (int i = 0; i < 31; i++)
				m_selectedDays [i] = false;
			if (fromEvent != null)
			{
				// Month numbers are 1-based days, so Numbers {1, 15} tick indices 0 and 14.
				m_numbersTextEdit.Text = fromEvent.PeriodDaysStr;
				if (PeriodUtil.IsMonthPeriod (fromEvent.Period)) 
				{
					foreach(int i in fromEvent.Numbers) 
						m_selectedDays [i-1] = true;
				}
				else if (PeriodUtil.IsWeekPeriod (fromEvent.Period))
				{
					// Week numbers are DayOfWeek values, mapped into the dialog's ordering.
					foreach(int i in fromEvent.Numbers) 
						m_selectedDays [DateUtil.DayOfWeek2Int((DayOfWeek) i)] = true;
				}
			}
		}

		private void eventToScreen()
		{
			eventToScreen(m_Event);
			
			if (m_bNewEvent) {
				Title = Res.Str (CashFlowPlanner.Resource.String.STR_AddNewRecEventTitle);
				m_selectedFirstDate = DateUtil.Today;
				m_selectedUntilDate = DateUtil.Today;
				m_periodSpinner.SetSelection(0);
				m_occurTextEdit.Text = "1";	// init safe first value
				m_saveButton.Text = "Create";
			} else {
				Title = Res.Str (CashFlowPlanner.Resource.String.STR_EditRecEventTitle);
				m_selectedFirstDate = m_Event.FirstDate;
				m_selectedUntilDate = m_Event.UntilDate;
				m_periodSpinner.SetSelection((int) m_Event.Period);
				m_occurTextEdit.Text = m_Event.ProjectedOccurrence.ToString();
				m_saveButton.Text = "Update";
			}

			m_firstDateButton.Text = m_selectedFirstDate.ToString("D");
			m_untilDateButton.Text = m_selectedUntilDate.ToString("D");

			eventToPeriodDays(m_Event);
		}

		// shows month days or week days according to the periodSpinner; returns null for other periods
		protected Dialog showPeriodDaysDialog()
		{ 
			CFPeriod period = selectedPeriod();

			// For other periods, for example when the numbers box is tapped with Once selected,
			// nothing is shown and null is returned.
			if (!PeriodUtil.IsMonthPeriod (period) && !PeriodUtil.IsWeekPeriod(period)) {
				return null;
			} else {
				if (m_periodDaysDialog == null) {

					m_periodDaysDialog = new AlertDialog.Builder (this);
					// A null listener still gives the dialog its OK button. The real handler is
					// attached after Show, once GetButton can return the button, and it must call
					// Dismiss itself.
					m_periodDaysDialog.SetPositiveButton("OK", (System.EventHandler<DialogClickEventArgs>) null);
					m_periodDaysDialog.SetCancelable(true);
				}

				string[] list;
				if (PeriodUtil.IsMonthPeriod (period)) {
					m_periodDaysDialog.SetTitle("Month Days");
					if (monthDaysList == null) {
						monthDaysList = new string[31];
						for (int i = 0; i < 31; i++)
							monthDaysList[i] = (i+1).ToString();
					}
					list = monthDaysList;
				} else {
					m_periodDaysDialog.SetTitle("Week Days");
					if (weekDaysList == null) {
						weekDaysList = new string[7];
						for (int i = 0; i < 7; i++) 
						{
							// Names are placed by DayOfWeek2Int, so list index i matches
							// m_selectedDays[i].
							weekDaysList[DateUtil.DayOfWeek2Int((DayOfWeek) i)] = DateUtil.AbbreviatedDayName(i);
						}
					}
					list = weekDaysList;
				}

				EventHandler<DialogMultiChoiceClickEventArgs> dayCheckedHandler = delegate(Object sender, DialogMultiChoiceClickEventArgs args) {
					// Writes straight into the shared array, and ticks made before backing out
					// stay there too. The event is updated only when OK runs handlePeriodDaysSet.
					m_selectedDays[args.Which] = args.IsChecked;					
				};
				// The dialog reads its initial ticks from m_selectedDays. For the seven-item week
				// list, only the first seven entries matter.
				m_periodDaysDialog.SetMultiChoiceItems(list, m_selectedDays, dayCheckedHandler);

				AlertDialog theDialog = m_periodDaysDialog.Create();
				theDialog.Show();
				Button okBtn = theDialog.GetButton((int) DialogButtonType.Positive);
				okBtn.Click += delegate(object sender, EventArgs args) {					
					handlePeriodDaysSet();
					theDialog.Dismiss();
				};
				return theDialog;
			}
		}
		
		protected void someControl_DataChanged()
		{
			updateDetails ();
		}
		
		protected override void directionChanged(CFDirection dir)
		{
			base.directionChanged(dir);
			updateDetails ();
		}
		
		
		protected void handlePeriodDaysSet()
		{
			// updateDetails copies the ticks into m_EventChecker, and the checker's PeriodDaysStr
			// then fills the box.
			updateDetails ();
			
			m_numbersTextEdit.Text = m_EventChecker.PeriodDaysStr;
		}	      
		
		protected void periodDaysToEvent(CFRecurrent o_event)
		{
			CFPeriod period = o_event.Period;
			
			// Numbers are rebuilt from scratch. Periods other than month and week end up with
			// none.
			o_event.ClearNumbers();
			if (PeriodUtil.IsMonthPeriod (period)) {
				for (int i = 0; i < 31; i++)
					if (m_selectedDays[i])
				o_event.AddNumber(i+1);
			} else if (PeriodUtil.IsWeekPeriod(period)) {
				// Int2DayOfWeek reverses the ordering used for display, so the stored numbers are
				// DayOfWeek values again.
				for (int i = 0; i < 7; i++)
					if (m_selectedDays[i])
				o_event.AddNumber((int)DateUtil.Int2DayOfWeek(i));						
			}	
		}
		
		protected void periodSpinner_DataChanged()
		{
			// Ignores the selection made by eventToScreen's SetSelection.
			if (m_isShowing)
				return;
			// Days are left out of the copy because m_selectedDays still holds ticks in the
			// previous period's meaning. The array and the text box are then reloaded from the
			// checker's numbers.
			updateDetails(false);

			m_isShowing = true;
			try 
			{
				eventToPeriodDays(m_EventChecker);
			} 
			finally 
			{
				m_isShowing = false;
			}
		}
		
		protected void occurUpDown_onChange()
		{
			if (m_isShowing)
				return;

			// An emptied box is ignored until a number is typed.
			if (m_occurTextEdit.Text == "")
				return;

			screenToEvent(m_EventChecker);
			// After the count is set, the checker's UntilDate is read back. Only when its date
			// differs does the until button change and updateDetails run.
			m_EventChecker.ProjectedOccurrence = Convert.ToInt32(m_occurTextEdit.Text);

			if (m_selectedUntilDate != m_EventChecker.UntilDate.Date) {
				m_selectedUntilDate = m_EventChecker.UntilDate.Date;
				m_untilDateButton.Text = m_selectedUntilDate.ToString("D");

				updateDetails ();
			}
		}
		/// <summary>
		/// With includingDaysForm false, m_selectedDays is not copied into the checker.
		/// </summary>
		private void updateDetails (bool includingDaysForm = true)
		{
			if (m_isShowing)
				return;
			
			m_DetailsView.Text = "";
			screenToEvent (m_EventChecker, includingDaysForm);
			
			int inputOccurrences = 0;
			// An empty box counts as 0, so it is overwritten whenever the projection differs. For
			// example, typed "3" with a projection of 5 turns the box into "5".
			if (m_occurTextEdit.Text != "")
				inputOccurrences = Convert.ToInt32 (m_occurTextEdit.Text);
			int calcOccurrences = m_EventChecker.ProjectedOccurrence;
			if (inputOccurrences != calcOccurrences) {
				// Raised so the TextChanged from this write does not re-enter
				// occurUpDown_onChange.
				m_isShowing = true;
				try {
					m_occurTextEdit.Text = calcOccurrences.ToString ();
				} finally {
					m_isShowing = false;
				}
			}
			
			String warns = "";
			// warns collects the messages shown in red when the check fails.
			if (m_EventChecker.CheckCorrectness (ref warns)) {
				m_DetailsView.SetTextColor (Color.LightGray);
				updateCorrectDetails ();
			} else {
				m_DetailsView.SetTextColor (Color.Red);
				m_DetailsView.Text = warns;
			}
		}
		
		private void updateCorrectDetails ()
		{
			// Appended to the text cleared at the start of updateDetails. m_Event is null for a
			// new event.
			m_DetailsView.Text += CFRecurrentBase.GetCorrectDetails (m_Event, m_EventChecker, m_onlyFutureButton.Checked, false);
		}

		[Obsolete]
		protected override Dialog OnCreateDialog(int id)
		{
			Dialog dialog = null;
			// Ids 0 and 1 are the first and until date pickers, and other ids return null.
			// ShowDialog caches the dialog per id, which is why the until button removes it first.
			switch (id) {
			case 0:
				// DatePickerDialog months are 0-based, hence Month-1.
				dialog = new DatePickerDialog(this, HandleFirstDateSet, m_selectedFirstDate.Year, m_selectedFirstDate.Month-1, m_selectedFirstDate.Day);
				break;
			case 1:
				dialog = new DatePickerDialog(this, HandleUntilDateSet, m_selectedUntilDate.Year, m_selectedUntilDate.Month-1, m_selectedUntilDate.Day);
				break;
			}

			return dialog;
		}

		protected void HandleFirstDateSet(object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
		{
			// .Date drops any time part, matching the UntilDate.Date comparison in
			// occurUpDown_onChange.
			m_selectedFirstDate = e.Date.Date;
			m_firstDateButton.Text = m_selectedFirstDate.ToString ("D");

			updateDetails();
		}

		protected void HandleUntilDateSet(object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
		{
			m_selectedUntilDate = e.Date.Date;
			m_untilDateButton.Text = m_selectedUntilDate.ToString ("D");

			updateDetails();
		}		

		protected void scopeOnlyFutureChanged(bool onlyFuture)
		{
			// Both buttons are set explicitly, so exactly one ends up checked.
			if (onlyFuture) {
				m_onlyFutureButton.Checked = true; 
				m_pastFutureButton.Checked = false;
			} else {				
				m_pastFutureButton.Checked = true; 
				m_onlyFutureButton.Checked = false;				
			}	
			
			updateDetails();
		}
		
		protected CFPeriod selectedPeriod()
		{
			// Position -1, meaning nothing is selected, falls back to Once.
			if (m_periodSpinner.SelectedItemPosition >= 0)
				return (CFPeriod) m_periodSpinner.SelectedItemPosition;
			else
			return CFPeriod.Once;
		}		
		
		protected void screenToEvent(CFRecurrent o_event, bool includingDaysForm = true)
		{
			// The base copies the fields shared with other event kinds before the recurrence
			// fields are set.
			base.screenToEvent(o_event);
			
			o_event.FirstDate = m_selectedFirstDate;
			o_event.UntilDate = m_selectedUntilDate;
			o_event.Period = selectedPeriod ();
			
			if (includingDaysForm)
				periodDaysToEvent (o_event);
		}
		
		protected override bool WasAnythingChanged()
		{
			// A new event reports no changes.
			if (m_Event == null)
				return false;
			
			screenToEvent(m_EventChecker);
			
			// Compares through the scratch copy, so m_Event stays untouched.
			return (!m_EventChecker.EqualTo (m_Event));
		}
		

		protected override void Save()
		{
			// A scratch copy is validated first, so an invalid screen leaves m_Event unchanged.
			screenToEvent(m_EventChecker);
			
			String warns = "";
			if (m_EventChecker.CheckCorrectness (ref warns)) 
			{
				if (m_Event == null) {
					m_Event = new CFRecurrent ();
				}
				 
				// Copies the screen a second time, now into the real event.
				screenToEvent(m_Event);				
				
				if (m_bNewEvent) 
				{
					m_Event.Account = CashFlowPlan.GetInstance().MainAccount;
					CashFlowPlan.GetInstance().AddRecurrent (m_Event, m_onlyFutureButton.Checked, true);

					Intent data = new Intent();
					// The index in RecurrentEvents after adding lets the caller find the new
					// event.
					data.PutExtra("NewEventIndex", CashFlowPlan.GetInstance().RecurrentEvents.IndexOf(m_Event));					
          			SetResult(Result.Ok, data);
				} 
				else 
				{
					CashFlowPlan.GetInstance().UpdateRecurrent (m_Event, m_onlyFutureButton.Checked);
				}
				
				savePlanInstanceAndReturn();
			} 
			else
			{
				// Shows the warnings and keeps the screen open.
				msgBox.ShowInfo(this, Res.Str (CashFlowPlanner.Resource.String.STR_ErrorEditingEvent), warns);
			}
		}
		
		
	}
}
