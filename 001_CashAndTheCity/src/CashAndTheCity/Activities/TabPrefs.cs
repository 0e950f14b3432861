/*
 * Builds the settings screen from the XML resource and keeps the file-lock checkbox and password
 * field in step with the plan's password. The stored LastOpenedFile entry is taken off the screen.
 * While the screen is resumed it listens to shared-preference changes: the checkbox enables or
 * clears the password field, a password edit is written into the plan and the cache saved, and a
 * decimal-places change raises OnDecimalPlacesChange. The listener is registered in OnResume and
 * removed in OnPause, so changes are handled only while the screen is in front.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;

namespace CashAndTheCity.Activities
{
    [Activity(Label = "TabPrefs")]
    public class TabPrefs : PreferenceActivity, ISharedPreferencesOnSharedPreferenceChangeListener
    {
		private CheckBoxPreference  m_lockFileCheckBox;
        private EditTextPreference m_pswEditText;

        private ListPreference m_decimalPlacesList;

        public delegate void ChangePrefHandler();
        public event ChangePrefHandler OnDecimalPlacesChange;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            AddPreferencesFromResource(Resource.Xml.preferences);

            PreferenceScreen preferenceScreen = (PreferenceScreen)FindPreference("first_preferencescreen");

            EditTextPreference lastFileName = (EditTextPreference)FindPreference("LastOpenedFile");
            // Only the screen entry is removed; the value stays in shared preferences.
            preferenceScreen.RemovePreference(lastFileName);


            m_decimalPlacesList = (ListPreference)FindPreference("decimalPlaces");            
            initPrefsFromPlan();


			PreferenceScreen incomeTypesPref = (PreferenceScreen)FindPreference("income_types");
            incomeTypesPref.PreferenceClick += (sender, e) => {
                startEventTypesActivity("Income");
			};
			PreferenceScreen expenseTypesPref = (PreferenceScreen)FindPreference("expense_types");
            expenseTypesPref.PreferenceClick += (sender, e) => {
                startEventTypesActivity("Expense");
			};
        }

        private void startEventTypesActivity(string direction)
        {
            var eventTypesActivity = new Intent(this, typeof(PrefsEventTypes));
            eventTypesActivity.PutExtra("Direction", direction);
            StartActivity(eventTypesActivity);
        }

        private void initPrefsFromPlan()
        {
            CashFlowPlan plan = CashFlowPlan.GetInstance();
            
            m_lockFileCheckBox = (CheckBoxPreference)FindPreference("lockFile");
            // The box starts checked exactly when the plan has a non-empty password, and the
            // password field is editable only then.
            m_lockFileCheckBox.Checked = !plan.Password.IsEmpty();

            m_pswEditText = (EditTextPreference)FindPreference("lockFilePassword");
            m_pswEditText.Enabled = m_lockFileCheckBox.Checked;
        }

        protected override void OnResume()
        {
            base.OnResume();
            PreferenceManager.GetDefaultSharedPreferences(this).RegisterOnSharedPreferenceChangeListener(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            PreferenceManager.GetDefaultSharedPreferences(this).UnregisterOnSharedPreferenceChangeListener(this);
        }

        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            Preference pref = FindPreference(key);
            CashFlowPlan plan = CashFlowPlan.GetInstance();

            if (pref == m_lockFileCheckBox)
            {
                if (m_lockFileCheckBox.Checked)
                {
                    m_pswEditText.Enabled = m_lockFileCheckBox.Checked;
                }
                else
                {
	                // Assigning Text stores the empty value in shared preferences, which calls
	                // this listener again for the password key, so the plan's password is cleared
	                // and the cache saved through that branch.
	                m_pswEditText.Text = "";
	                m_pswEditText.Enabled = m_lockFileCheckBox.Checked;
                }
            }
            else if (pref == m_pswEditText)
            {
	            plan.Password.Set(m_pswEditText.Text);
	            // Saving an empty password unchecks the lock box and disables the field, so the
	            // screen again matches a plan without a password.
	            if (plan.Password.IsEmpty())
	            {
	                m_lockFileCheckBox.Checked = !plan.Password.IsEmpty();
	                m_pswEditText.Enabled = m_lockFileCheckBox.Checked;
	            }
                MainActivity.SaveInstanceCache(this);
            }
            else if (pref == m_decimalPlacesList)
            {
                // The event may have no subscribers, hence the null check before raising it.
                if(OnDecimalPlacesChange != null)
                    OnDecimalPlacesChange();
            }
        }
    }
}
