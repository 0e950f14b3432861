using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace CashAndTheCity.Helpers
{
	/// <summary>
	/// Keeps one info builder and one confirmation builder per instance, so repeated calls reuse
	/// the same builder and only replace its texts and handlers.
	/// </summary>
	public class MessageBox
	{
		private AlertDialog.Builder m_infoMsgBox;
		private AlertDialog.Builder m_confirmDlg;
		/// <summary>
		/// Creates the message box with common parameters.
		/// </summary>
		/// <returns>
		/// The message box.
		/// </returns>
		/// <param name='context'>
		/// Context.
		/// </param>
		private AlertDialog.Builder createMsgBox( Context context )
		{
			AlertDialog.Builder box = new AlertDialog.Builder( context );
			box.SetIcon( Android.Resource.Attribute.DialogIcon );
			box.SetCancelable( true );
			return box;
		}
		/// <summary>
		/// Shows the info.
		/// </summary>
		/// <param name='context'>
		/// Context.
		/// </param>
		/// <param name='title'>
		/// Dialog title.
		/// </param>
		/// <param name='message'>
		/// Dialog message.
		/// </param>
		public void ShowInfo( Context context, string title, string message )
		{
			// The builder is bound to the context of the first call; later calls with another
			// context still build dialogs from that first context.
			if( m_infoMsgBox == null)
			{
				m_infoMsgBox = createMsgBox( context );
				// A null listener lets the OK button just dismiss the dialog.
				m_infoMsgBox.SetPositiveButton( "OK", (IDialogInterfaceOnClickListener)null );
			}
			m_infoMsgBox.SetTitle( title );
			m_infoMsgBox.SetMessage( message );
			m_infoMsgBox.Show();
		}

		/// <summary>
		/// Shows the confirmation dialog.
		/// </summary>
		/// <param name='context'>
		/// Calling activity
		/// </param>
		/// <param name='title'>
		/// Message title.
		/// </param>
		/// <param name='message'>
		/// Message.
		/// </param>
		/// <param name='positiveHandler'>
		/// Positive handler.
		/// </param>
		/// <param name='negativeHandler'>
		/// Negative handler.
		/// </param>
		public void ShowConfirmation( Context context, string title, string message, 
				EventHandler<DialogClickEventArgs> positiveHandler,
				EventHandler<DialogClickEventArgs> negativeHandler = null)
		{
			if( m_confirmDlg == null)
			{
				m_confirmDlg = createMsgBox( context );
			}
			m_confirmDlg.SetTitle( title );
			m_confirmDlg.SetMessage( message );
			// Buttons are set again on every call so each confirmation uses its own handlers; a
			// null negative handler makes No only dismiss.
			m_confirmDlg.SetPositiveButton( "Yes", positiveHandler );
			m_confirmDlg.SetNegativeButton( "No", negativeHandler );
			m_confirmDlg.Show();
		}
	}
}
