/*
 * Base for edit screens: each subclass reports whether its fields changed and how to save them,
 * the OK button calls Save, and Back asks before leaving when there are changes. initBaseDetails
 * has to run after a layout containing okDetailButton is set, or the lookup finds no button.
 * savePlanInstanceAndReturn writes the plan cache first and only then closes the screen.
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
using CashAndTheCity.Adapters;
using CashAndTheCity.Helpers;

namespace CashAndTheCity.Activities
{
    public abstract class EditBaseActivity : Activity
    {
		protected MessageBox msgBox = new MessageBox ();

		protected int m_EventIndex;
		protected bool m_bNewEvent;

		protected Button m_saveButton;

        protected abstract bool WasAnythingChanged();
        protected abstract void Save();

        protected void initBaseDetails()
        {
            m_saveButton = FindViewById<Button>(Resource.Id.okDetailButton);
            m_saveButton.Click += delegate {
                Save();
			};
        }

        protected void savePlanInstanceAndReturn()
        {
            MainActivity.SaveInstanceCache(this);
            Finish();
        }

        public override void OnBackPressed()
        {
            if(WasAnythingChanged())
            {
			    // Yes hands over to the subclass's Save, which decides how the screen closes; No
			    // finishes without saving, so the edits are lost.
			    msgBox.ShowConfirmation(this, "Confirm", "Save changes?", onBackYes, onBackNo);
            }
            else
                base.OnBackPressed();
        }

		private void onBackYes(object sender, DialogClickEventArgs e)
		{
		    Save();
		}

		private void onBackNo(object sender, DialogClickEventArgs e)
		{
            Finish();
		}
	}
}
