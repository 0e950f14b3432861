/*
 * Edits the plan's statistics settings for the main account. The date-range rules live in
 * StatsFilterUILogic: OnCreate wires its picker and check-box wrappers to getters and setters over
 * this screen's fields and widgets. Data2UI moves settings onto the screen and UI2Data moves them
 * back, while the event-kind boxes and the event-types chooser are copied here directly. Save
 * writes into the shared Settings object and then calls savePlanInstanceAndReturn.
 */
namespace CashAndTheCity.Activities
{
  using System;
  using Android.App;
  using Android.Widget;
  using Android.OS;
  using Android.Runtime;
  using CashFlowPlanner.UILogic;
  using CashFlowPlanner.Utils.UIWrappers;
  using CashFlowPlanner.Model;
  using CashAndTheCity.Helpers;
  
  [Activity(Label = "Statistics Settings")]			
  public class StatsFilterDetails : EditBaseActivity
  {
    /// <summary>
    /// Both Account and Settings pass straight through to uiLogic, so assigning them hands the
    /// logic the data it loads and saves.
    /// </summary>
    public CFAccount Account
    {
      get { return uiLogic.Account; }
      set { uiLogic.Account = value; }
    }

    public CFStatsSettings Settings
    {
      get { return uiLogic.Settings; }
      set { uiLogic.Settings = value; }
    }

    protected Button m_fromDateButton;
    protected Button m_toDateButton;
    protected CheckBox m_from01JanCheckBox;
    protected CheckBox m_to31DecCheckBox;
    protected CheckBox m_fromTodayCheckBox;
    protected CheckBox m_toTodayCheckBox;
    
    protected CheckBox m_incomesCheckBox;
    protected CheckBox m_expensesCheckBox;
    protected Button m_selIncomesButton;
    protected Button m_selExpensesButton;
    
    protected CheckBox m_adjustmentsCheckBox;

    private DateTime m_selectedFromDate;
    private DateTime m_selectedToDate;
    
    private EventTypesChooser m_EventTypesChooser;

    private StatsFilterUILogic uiLogic = new StatsFilterUILogic();

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      // Must be set before settingsToScreen, because Data2UI reads these values through uiLogic.
      Account = CashFlowPlan.GetInstance().MainAccount;    
      Settings = CashFlowPlan.GetInstance().StatsSettings;

      SetContentView(Resource.Layout.StatsFilterDetails);
      initBaseDetails();

      m_fromDateButton = FindViewById<Button>(Resource.Id.fromDateButton);
      m_toDateButton = FindViewById<Button>(Resource.Id.toDateButton);
      m_from01JanCheckBox = FindViewById<CheckBox>(Resource.Id.fromJanCheckBox);
      m_to31DecCheckBox = FindViewById<CheckBox>(Resource.Id.toDecCheckBox);
      m_fromTodayCheckBox = FindViewById<CheckBox>(Resource.Id.fromTodayCheckBox);
      m_toTodayCheckBox = FindViewById<CheckBox>(Resource.Id.toTodayCheckBox);
      
      m_incomesCheckBox = FindViewById<CheckBox>(Resource.Id.showIncomesCheckBox);
      m_expensesCheckBox = FindViewById<CheckBox>(Resource.Id.showExpensesCheckBox);
      m_selIncomesButton = FindViewById<Button>(Resource.Id.incomesTypeButton);
      m_selExpensesButton = FindViewById<Button>(Resource.Id.expensesTypeButton);
      
      m_adjustmentsCheckBox = FindViewById<CheckBox>(Resource.Id.adjustmentsCheckBox);

      // uiLogic reads through GetValue and writes through SetValue. The date setters also relabel
      // their button, so a date set by the logic shows at once.
      uiLogic.StatFromDTPicker.GetValue += () => m_selectedFromDate;
      uiLogic.StatFromDTPicker.SetValue += (v) => { m_selectedFromDate = v; m_fromDateButton.Text = m_selectedFromDate.ToString("D"); };
      uiLogic.StatToDTPicker.GetValue += () => m_selectedToDate;
      uiLogic.StatToDTPicker.SetValue += (v) => { m_selectedToDate = v; m_toDateButton.Text = m_selectedToDate.ToString("D"); };

      uiLogic.Jan1stCBox.GetValue += () => m_from01JanCheckBox.Checked;
      uiLogic.Jan1stCBox.SetValue += (v) => m_from01JanCheckBox.Checked = v;
      uiLogic.Dec31stCBox.GetValue += () => m_to31DecCheckBox.Checked;
      uiLogic.Dec31stCBox.SetValue += (v) => m_to31DecCheckBox.Checked = v;
      uiLogic.FromTodayCBox.GetValue += () => m_fromTodayCheckBox.Checked;
      uiLogic.FromTodayCBox.SetValue += (v) => m_fromTodayCheckBox.Checked = v;
      uiLogic.ToTodayCBox.GetValue += () => m_toTodayCheckBox.Checked;
      uiLogic.ToTodayCBox.SetValue += (v) => m_toTodayCheckBox.Checked = v;
      // This screen has no past-only or future-only widgets, so these getters report false and the
      // setters drop the value.
      uiLogic.OnlyPastCBox.GetValue += () => false; 
      uiLogic.OnlyPastCBox.SetValue += (v) => { };
      uiLogic.OnlyFutureCBox.GetValue += () => false; 
      uiLogic.OnlyFutureCBox.SetValue += (v) => { };

			// Created after Settings is assigned, because it takes Settings.Filter.
			m_EventTypesChooser = new EventTypesChooser( Settings.Filter, this);

      // Runs before the CheckedChange handlers are attached, so loading values does not trigger
      // the uiLogic change handlers.
      settingsToScreen();

      m_fromDateButton.Click += delegate
			{
				// RemoveDialog discards the managed dialog, so OnCreateDialog builds a new one
				// with the current date, which uiLogic may have changed since the last opening.
				RemoveDialog(0);
				ShowDialog(0);
			};

      m_toDateButton.Click += delegate
			{
				RemoveDialog(1);
				ShowDialog(1);
			};

      m_from01JanCheckBox.CheckedChange += delegate(object sender, CompoundButton.CheckedChangeEventArgs e)
			{
				// Each box change goes to uiLogic, which may then set dates or other boxes through
				// the wired setters.
				uiLogic.Jan1stCBox_CheckedChanged();
			};

      m_to31DecCheckBox.CheckedChange += delegate(object sender, CompoundButton.CheckedChangeEventArgs e)
			{
        uiLogic.Dec31stCBox_CheckedChanged();
			};

      m_fromTodayCheckBox.CheckedChange += delegate(object sender, CompoundButton.CheckedChangeEventArgs e)
			{
				uiLogic.FromTodayCBox_CheckedChanged();
			};

      m_toTodayCheckBox.CheckedChange += delegate(object sender, CompoundButton.CheckedChangeEventArgs e)
			{
				uiLogic.ToTodayCBox_CheckedChanged();
			};

      m_selIncomesButton.Click += delegate(object sender, EventArgs e)
      {
        m_EventTypesChooser.ChooseIncomes();
      };

      m_selExpensesButton.Click += delegate(object sender, EventArgs e)
      {
        m_EventTypesChooser.ChooseExpenses();
      };
    }

    [Obsolete]
    protected override Dialog OnCreateDialog(int id)
    {
      Dialog dialog = null;
      switch (id)
      {
        case 0:
          // The month is zero-based here too: December is passed as 11.
          dialog = new DatePickerDialog(this, handleFromDateSet,
              m_selectedFromDate.Year, m_selectedFromDate.Month - 1, m_selectedFromDate.Day
          );
          break;
        case 1:
          dialog = new DatePickerDialog(this, handleToDateSet,
              m_selectedToDate.Year, m_selectedToDate.Month - 1, m_selectedToDate.Day
          );
          break;
      }
      return dialog;
    }
    
    protected void handleFromDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
    {
      // Stores the picked date without its time part through the wrapper, then lets uiLogic react
      // to the change.
      uiLogic.StatFromDTPicker.Value = e.Date.Date;
			uiLogic.StatFromDate_ValueChanged();
    }

    protected void handleToDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
    {
      uiLogic.StatToDTPicker.Value = e.Date.Date;
			uiLogic.StatToDate_ValueChanged();
    }

    private void settingsToScreen()
    {
      uiLogic.Data2UI();
			// After loading, both ValueChanged handlers run, so uiLogic applies the same updates
			// it makes after a picked date.
			uiLogic.StatFromDate_ValueChanged();
			uiLogic.StatToDate_ValueChanged();

      m_adjustmentsCheckBox.Checked = Settings.Filter.IncludeAdjusters;
      m_incomesCheckBox.Checked = Settings.Filter.IncludeIncomes;
      m_expensesCheckBox.Checked = Settings.Filter.IncludeExpenses;

      m_EventTypesChooser.InitFrom(Settings.Filter);
    }

    private void screenToSettings()
    {
      // The date-range values go back through uiLogic first; the filter's event kinds and types
      // are written directly after it.
      uiLogic.UI2Data();

      Settings.Filter.IncludeAdjusters = m_adjustmentsCheckBox.Checked;
      Settings.Filter.IncludeIncomes = m_incomesCheckBox.Checked;
      Settings.Filter.IncludeExpenses = m_expensesCheckBox.Checked;

      m_EventTypesChooser.UpdateFilterEventTypes(Settings.Filter);
    }

    protected override bool WasAnythingChanged()
    {
      return false;
    }

    protected override void Save()
    {
      // Writes into the plan's shared Settings object in place, then saves the plan and returns.
      screenToSettings();
      savePlanInstanceAndReturn();
    }
  }
}
