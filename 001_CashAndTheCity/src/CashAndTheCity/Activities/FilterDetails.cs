/*
 * Edits one account's event filter on an Android screen. OnCreate takes the account from the
 * "AccountIndex" intent extra, binds the widgets, copies the account's filter into them with
 * filterToScreen, and then attaches the handlers. The date buttons open date-picker dialogs, and
 * their callbacks keep the picked dates in two fields. screenToFilter reads the widgets back:
 * WasAnythingChanged writes into a spare filter and compares it with the account's filter, while
 * Save writes into the account's filter itself and then calls savePlanInstanceAndReturn. An
 * EmptyDate in the filter marks an open end, and the "oldest" and "farthest" check boxes show it.
 */
namespace CashAndTheCity.Activities
{
  using System;
  using System.Collections.Generic;
  using Android.App;
  using Android.Content;
  using Android.Database;
  using Android.OS;
  using Android.Runtime;
  using Android.Views;
  using Android.Widget;
  using CashFlowPlanner.UILogic;
  using CashFlowPlanner.Utils;
  using DateUtil = CashFlowPlanner.Utils.DateUtil;
  using CashFlowPlanner.Utils.UIWrappers;
  using CashFlowPlanner.Model;
  using CashAndTheCity.Helpers;


  [Activity(Label = "FilterDetails")]			
  public class FilterDetails : EditBaseActivity
  {
    /// <summary>
    /// The account whose Filter is edited, looked up in the plan's account list only when the
    /// intent carries an index of 0 or more.
    /// </summary>
    protected CFAccount m_Account;

    protected CheckBox m_useTheFilter;
    protected EditText m_searchTextEdit;
    protected CheckBox m_oldestCheckBox;
    protected CheckBox m_farthestCheckBox;
    protected Button m_fromDateButton;
    protected Button m_toDateButton;
    
    protected CheckBox m_incomesCheckBox;
    protected CheckBox m_expensesCheckBox;
    protected Button m_selIncomesButton;
    protected Button m_selExpensesButton;
    
    protected CheckBox m_adjustmentsCheckBox;
    protected EditText m_minAmountTextEdit;

    /// <summary>
    /// These dates are shown on the buttons and passed to the picker dialogs. They hold a value
    /// even while the matching open-end box is checked, and screenToFilter uses them only when that
    /// box is clear.
    /// </summary>
    private DateTime m_selectedFromDate;
    private DateTime m_selectedToDate;

    private EventTypesChooser m_EventTypesChooser;

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      // Gives -1 when the extra is absent, which skips the lookup.
      var index = this.Intent.GetIntExtra("AccountIndex", -1);
      if (index >= 0) m_Account = CashFlowPlan.GetInstance().Accounts[index];

      SetContentView(Resource.Layout.FilterDetails);
      initBaseDetails();

      m_useTheFilter = FindViewById<CheckBox>(Resource.Id.useTheFilterCheckBox);
      // Every control added here is enabled or disabled together by the use-the-filter box. That
      // box stays out of the list so it can always turn the filter back on.
      m_disableableControls.Add(m_searchTextEdit = FindViewById<EditText>(Resource.Id.searchTextEdit));
      m_disableableControls.Add(m_oldestCheckBox = FindViewById<CheckBox>(Resource.Id.takeOldestCheckBox));
      m_disableableControls.Add(m_farthestCheckBox = FindViewById<CheckBox>(Resource.Id.takeFarthestCheckBox));
      m_disableableControls.Add(m_fromDateButton = FindViewById<Button>(Resource.Id.fromDateButton));
      m_disableableControls.Add(m_toDateButton = FindViewById<Button>(Resource.Id.toDateButton));
      m_disableableControls.Add(m_incomesCheckBox = FindViewById<CheckBox>(Resource.Id.showIncomesCheckBox));
      m_disableableControls.Add(m_expensesCheckBox = FindViewById<CheckBox>(Resource.Id.showExpensesCheckBox));
      m_disableableControls.Add(m_selIncomesButton = FindViewById<Button>(Resource.Id.incomesTypeButton));
      m_disableableControls.Add(m_selExpensesButton = FindViewById<Button>(Resource.Id.expensesTypeButton));
      m_disableableControls.Add(m_adjustmentsCheckBox = FindViewById<CheckBox>(Resource.Id.adjustmentsCheckBox));
      m_disableableControls.Add(m_minAmountTextEdit = FindViewById<EditText>(Resource.Id.minAmountTextEdit));

      // The chooser is created before filterToScreen because filterToScreen calls InitFrom on it.
      m_EventTypesChooser = new EventTypesChooser(m_Account.Filter, this);

      // Runs before any CheckedChange handler is attached, so loading the values fires none of
      // them.
      filterToScreen(m_Account.Filter);

      m_useTheFilter.CheckedChange += delegate
      {
        onUseTheFilterChange();
      };

      m_oldestCheckBox.CheckedChange += delegate
      {
        updateDateButtonsEnablements();
      };

      m_farthestCheckBox.CheckedChange += delegate
      {
        updateDateButtonsEnablements();
      };
 
      m_fromDateButton.Click += delegate
      {
        // Ids 0 and 1 must match the cases in OnCreateDialog.
        ShowDialog(0);
      };

      m_toDateButton.Click += delegate
      {
        ShowDialog(1);
      };

      m_selIncomesButton.Click += delegate(object sender, EventArgs e)
      {
        m_EventTypesChooser.ChooseIncomes();
      };

      m_selExpensesButton.Click += delegate(object sender, EventArgs e)
      {
        m_EventTypesChooser.ChooseExpenses();
      };

      // Called once by hand because the CheckedChange handler was not attached yet when
      // filterToScreen set the box. Without this call, the enablement would not follow the loaded
      // IsOn value.
      onUseTheFilterChange();
    }

    /// <summary>
    /// The field initializer runs before OnCreate, so the list exists when OnCreate fills it.
    /// </summary>
    protected List<View> m_disableableControls = new List<View>();

    /// <summary>
    /// Enabling every listed control would also enable a date button whose open-end box is checked.
    /// updateDateButtonsEnablements runs afterwards to turn such a button back off.
    /// </summary>
    protected void onUseTheFilterChange()
    {
      foreach (View ctrl in m_disableableControls)
        ctrl.Enabled = m_useTheFilter.Checked;

      updateDateButtonsEnablements();
    }

    /// <summary>
    /// Acts only while the filter is on; when it is off, onUseTheFilterChange has already disabled
    /// both buttons. For example, with the filter on, oldest checked and farthest clear, the from
    /// button is disabled and the to button is enabled.
    /// </summary>
    private void updateDateButtonsEnablements()
    {
      if (m_useTheFilter.Checked)
      {
        m_fromDateButton.Enabled = !m_oldestCheckBox.Checked;
        m_toDateButton.Enabled = !m_farthestCheckBox.Checked;      
      }
    }

    [Obsolete]
    protected override Dialog OnCreateDialog(int id)
    {
      // DatePickerDialog takes a zero-based month, hence Month - 1: 15 March is passed as month 2.
      // An unknown id returns null.
      Dialog dialog = null;
      switch(id) {
				case 0:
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
      // .Date drops the time of day, so the stored date carries no time part. "D" is the current
      // culture's long date pattern.
      m_selectedFromDate = e.Date.Date;
      m_fromDateButton.Text = m_selectedFromDate.ToString("D");
    }

    protected void handleToDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
    {
      m_selectedToDate = e.Date.Date;
      m_toDateButton.Text = m_selectedToDate.ToString("D");
    }

    private void filterToScreen(CFEventFilter filter)
    {
      m_useTheFilter.Checked = filter.IsOn;
      m_searchTextEdit.Text = filter.SearchText;

      // An EmptyDate bound is shown as a checked open-end box.
      m_oldestCheckBox.Checked = (filter.From == DateUtil.EmptyDate);
      m_farthestCheckBox.Checked = (filter.To == DateUtil.EmptyDate);
      updateDateButtonsEnablements();

      // For an open end, the button shows the account's earliest event date, so the picker has a
      // sensible start if the box is later cleared.
      if (filter.From == DateUtil.EmptyDate)
        m_selectedFromDate = m_Account.EarliestEvent.Date;
      else
        m_selectedFromDate = filter.From;

      if (filter.To == DateUtil.EmptyDate)
        m_selectedToDate = m_Account.LatestEvent.Date;
      else
        m_selectedToDate = filter.To;

      m_fromDateButton.Text = m_selectedFromDate.ToString("D");
      m_toDateButton.Text = m_selectedToDate.ToString("D");

      m_adjustmentsCheckBox.Checked = filter.IncludeAdjusters;
      m_incomesCheckBox.Checked = filter.IncludeIncomes;
      m_expensesCheckBox.Checked = filter.IncludeExpenses;

      m_EventTypesChooser.InitFrom(filter);

      // Shows 0 when the filter has no minimum, which screenToFilter also produces from an empty
      // field.
      m_minAmountTextEdit.Text = filter.MinAmount.ToString();
    }

    private void screenToFilter(CFEventFilter filter)
    {
      filter.IsOn = m_useTheFilter.Checked;
      filter.SearchText = m_searchTextEdit.Text;

      // A checked box stores EmptyDate whatever date the button shows.
      if(m_oldestCheckBox.Checked)
        filter.From = DateUtil.EmptyDate;
      else
        filter.From = m_selectedFromDate;

      if(m_farthestCheckBox.Checked)
        filter.To = DateUtil.EmptyDate;
      else
        filter.To = m_selectedToDate;

      filter.IncludeAdjusters = m_adjustmentsCheckBox.Checked;
      filter.IncludeIncomes = m_incomesCheckBox.Checked;
      filter.IncludeExpenses = m_expensesCheckBox.Checked;

      m_EventTypesChooser.UpdateFilterEventTypes(filter);

      // An empty field means no minimum; text that is no Int32, as a number past it, is the largest.
      int minAmount;
      // For example, "250" gives 250 and "-5" gives -5, stored as is.
      if (m_minAmountTextEdit.Text == "")
        filter.MinAmount = 0;
      else
        filter.MinAmount = int.TryParse(m_minAmountTextEdit.Text, out minAmount) ? minAmount : int.MaxValue;
    }

    /// <summary>
    /// A scratch filter reused by each WasAnythingChanged call, so the account's filter stays
    /// untouched until Save. screenToFilter rewrites the fields it sets on every call.
    /// </summary>
    private CFEventFilter m_filterChecker = new CFEventFilter();

    protected override bool WasAnythingChanged()
    {
      screenToFilter(m_filterChecker);
      // Returns true when the screen's values differ from the account's current filter.
      return !m_filterChecker.EqualTo( m_Account.Filter );
    }

    protected override void Save()
    {
      // Writes into the account's filter object in place, before the plan is saved.
      screenToFilter( m_Account.Filter );
      savePlanInstanceAndReturn();
    }
  }
}
