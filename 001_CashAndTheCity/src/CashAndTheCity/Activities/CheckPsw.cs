/*
 * Asks for the plan password and reports Result.Ok only when CashFlowPlan's stored password
 * accepts the typed text. A wrong or empty entry shows a message and leaves the screen open for
 * another try.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using CashFlowPlanner.Model;
using CashAndTheCity;
using CashAndTheCity.Helpers;

namespace CashAndTheCity.Activities
{
	[Activity (Label = "Cash And The City: Checking Password")]			
	public class CheckPsw : Activity
	{
		protected EditText m_passwordTextEdit;
		protected Button m_okButton;
		private MessageBox msgBox = new MessageBox();	//helper		
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			// Create your application here
			SetContentView (Resource.Layout.CheckPsw);
			
			m_passwordTextEdit = FindViewById<EditText>(Resource.Id.passwordEditText);
			m_okButton = FindViewById<Button> (Resource.Id.CheckPswOKButton);

			m_okButton.Click += delegate {
				CheckPassword ();
			};
		}
		
		protected void CheckPassword()
		{
			String inputPsw = m_passwordTextEdit.Text;
			
			// Empty input is refused without calling Check.
			if (inputPsw == "" || !CashFlowPlan.GetInstance().Password.Check(inputPsw))
			{
				msgBox.ShowInfo(this, Title, "Wrong password. Please re-type it.");				
				// Finish is not called, so the user can retype. If they leave with Back, Canceled
				// is the result delivered.
				SetResult(Result.Canceled);				
			}
			else
			{
				SetResult(Result.Ok);
				Finish ();
			}
		}

	}
}
