// Stand-in of the Android API for running the app on this machine: activities and their
// lifecycle, tab activities, dialogs. Only the members the app calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
		}

		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPathPattern { get; set; }
		public string DataMimeType { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public int Priority { get; set; }
	}

	public enum Result
	{
		Canceled,
		Ok
	}

	public class Application : Context
	{
		public static Context Context { get { return Device.AppContext; } }
	}

	public class Activity : Context
	{
		internal Intent m_intent;
		internal Activity m_caller;
		internal Activity m_parent;
		internal int m_requestCode;
		internal Result m_resultCode = Result.Canceled;
		internal Intent m_resultData;
		internal bool m_finishing;
		internal bool m_destroyed;
		internal bool m_resumed;
		internal readonly ViewGroup m_decor;
		internal Menu m_optionsMenu;
		private string m_title;
		private readonly Dictionary<int, Dialog> m_dialogs = new Dictionary<int, Dialog>();

		public Activity()
		{
			m_decor = new ViewGroup(this);
		}

		public Intent Intent { get { return m_intent; } }

		/// <summary>Starts as the Label of the class's [Activity] attribute.</summary>
		public string Title
		{
			get
			{
				if (m_title == null)
				{
					ActivityAttribute a = (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
					m_title = a != null && a.Label != null ? a.Label : GetType().Name;
				}
				return m_title;
			}
			set { m_title = value; }
		}

		public MenuInflater MenuInflater { get { return new MenuInflater(); } }
		public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnDestroy() { }
		/// <summary>Saves the views that have an id: edit box texts, checks and spinner selections.</summary>
		protected virtual void OnSaveInstanceState(Bundle outState)
		{
			Dictionary<int, object> views = new Dictionary<int, object>();
			m_decor.Find(v =>
			{
				// Only these three kinds of view are saved here; on Android every view with an id
				// saves its own state, such as scroll position or focus.
				if (v.m_id > 0 && (v is EditText || v is CompoundButton || v is Spinner))
					views[v.m_id] = v is EditText ? ((EditText)v).Text : v is Spinner ? ((Spinner)v).SelectedItemPosition : (object)((CompoundButton)v).Checked;
				return false;
			});
			outState.m_map["android:views"] = views;
		}
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
		public virtual bool OnPrepareOptionsMenu(IMenu menu) { return true; }
		public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
		public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected(IMenuItem item) { return false; }

		public virtual void OnBackPressed()
		{
			Finish();
		}

		[Obsolete]
		protected virtual Dialog OnCreateDialog(int id)
		{
			return null;
		}

		internal void DoCreate(Bundle i_state) { OnCreate(i_state); }
		/// <summary>Gives the views back their saved state, which tells their listeners as on Android.</summary>
		internal void DoRestore(Bundle i_state)
		{
			object views;
			if (i_state == null || !i_state.m_map.TryGetValue("android:views", out views))
				return;
			m_decor.Find(v =>
			{
				object o;
				if (v.m_id > 0 && ((Dictionary<int, object>)views).TryGetValue(v.m_id, out o))
				{
					if (v is EditText)
						((EditText)v).Text = (string)o;
					else if (v is Spinner)
						((Spinner)v).SetSelection((int)o);
					else
						((CompoundButton)v).Checked = (bool)o;
				}
				return false;
			});
		}

		internal void DoResult(int i_request, Result i_result, Intent i_data) { OnActivityResult(i_request, i_result, i_data); }

		internal void DoResume()
		{
			if (m_resumed)
				return;
			m_resumed = true;
			OnResume();
		}

		internal void DoPause()
		{
			if (!m_resumed)
				return;
			m_resumed = false;
			OnPause();
		}

		internal void DoDestroy()
		{
			m_destroyed = true;
			OnDestroy();
		}

		internal Bundle DoSave()
		{
			Bundle b = new Bundle();
			OnSaveInstanceState(b);
			return b;
		}

		public void SetContentView(int layoutResID)
		{
			m_decor.m_children.Clear();
			m_decor.Add(Device.Inflate(this, layoutResID));
		}

		public void AddContentView(View view, ViewGroup.LayoutParams @params)
		{
			m_decor.Add(view);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return m_decor.FindViewById<T>(id);
		}

		public void StartActivity(Intent intent)
		{
			Device.Launch(intent, null, -1);
		}

		public void StartActivityForResult(Intent intent, int requestCode)
		{
			Device.Launch(intent, this, requestCode);
		}

		public void SetResult(Result resultCode)
		{
			SetResult(resultCode, null);
		}

		public void SetResult(Result resultCode, Intent data)
		{
			m_resultCode = resultCode;
			m_resultData = data;
		}

		/// <summary>Finishing a tab's activity finishes the tab activity around it.</summary>
		public void Finish()
		{
			if (m_parent != null)
				m_parent.Finish();
			else
				Device.Finish(this);
		}

		/// <summary>The dialog of an id is created once by OnCreateDialog and shown again later.</summary>
		public void ShowDialog(int id)
		{
			Dialog d;
			if (!m_dialogs.TryGetValue(id, out d))
			{
#pragma warning disable 612
				d = OnCreateDialog(id);
#pragma warning restore 612
				if (d == null)
					return;
				m_dialogs[id] = d;
			}
			d.Show();
		}

		/// <summary>A dialog made by OnCreateDialog is made again at the next ShowDialog.</summary>
		public void RemoveDialog(int id)
		{
			m_dialogs.Remove(id);
		}

		public void RegisterForContextMenu(View view)
		{
			view.m_contextMenu = true;
		}

		/// <summary>The menu is created on first opening, then prepared on every opening.</summary>
		public void OpenOptionsMenu()
		{
			if (m_optionsMenu == null)
			{
				Menu m = new Menu();
				if (!OnCreateOptionsMenu(m))
					return;
				m_optionsMenu = m;
			}
			if (!OnPrepareOptionsMenu(m_optionsMenu))
				return;
			Device.OpenMenu = m_optionsMenu;
			Device.MenuOwner = this;
		}
	}

	/// <summary>Its layout must hold a TabHost; each tab's activity runs inside it.</summary>
	public class TabActivity : Activity
	{
		private LocalActivityManager m_manager;
		private TabHost m_tabHost;

		public LocalActivityManager LocalActivityManager
		{
			get { return m_manager ?? (m_manager = new LocalActivityManager(this)); }
		}

		public TabHost TabHost
		{
			get
			{
				if (m_tabHost == null)
				{
					m_tabHost = (TabHost)m_decor.Find(v => v is TabHost);
					if (m_tabHost == null)
						throw new InvalidOperationException("the content has no TabHost");
					m_tabHost.m_manager = LocalActivityManager;
				}
				return m_tabHost;
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			LocalActivityManager.m_states = savedInstanceState != null ? savedInstanceState.GetBundle("android:states") : null;
		}

		protected override void OnResume()
		{
			base.OnResume();
			LocalActivityManager.m_resumed = true;
			if (LocalActivityManager.CurrentActivity != null)
				LocalActivityManager.CurrentActivity.DoResume();
		}

		protected override void OnPause()
		{
			base.OnPause();
			LocalActivityManager.m_resumed = false;
			if (LocalActivityManager.CurrentActivity != null)
				LocalActivityManager.CurrentActivity.DoPause();
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			Bundle states = new Bundle();
			foreach (KeyValuePair<string, Activity> p in LocalActivityManager.m_activities)
				states.PutBundle(p.Key, p.Value.DoSave());
			outState.PutBundle("android:states", states);
		}
	}

	/// <summary>Runs the tab activities of a TabActivity; only the current one is resumed.</summary>
	public class LocalActivityManager : Java.Lang.Object
	{
		private readonly Activity m_parent;
		internal readonly Dictionary<string, Activity> m_activities = new Dictionary<string, Activity>();
		internal Bundle m_states;
		internal bool m_resumed;

		internal LocalActivityManager(Activity i_parent)
		{
			m_parent = i_parent;
		}

		public Activity CurrentActivity { get; private set; }

		internal void StartActivity(string i_id, Intent i_intent)
		{
			Activity a;
			if (CurrentActivity != null)
				CurrentActivity.DoPause();
			if (!m_activities.TryGetValue(i_id, out a))
			{
				a = (Activity)Activator.CreateInstance(i_intent.m_class);
				a.m_intent = i_intent;
				a.m_parent = m_parent;
				m_activities[i_id] = a;
				CurrentActivity = a;
				Bundle state = m_states != null ? m_states.GetBundle(i_id) : null;
				a.DoCreate(state);
				a.DoRestore(state);
			}
			CurrentActivity = a;
			if (m_resumed)
				a.DoResume();
		}
	}

	public class Dialog : Java.Lang.Object
	{
		internal readonly Context m_context;

		internal Dialog(Context i_context)
		{
			m_context = i_context;
		}

		/// <summary>A dialog of an activity that is gone can't be shown, as on Android.</summary>
		public void Show()
		{
			Activity a = m_context as Activity;
			// Android throws WindowManager.BadTokenException in this case, not
			// InvalidOperationException.
			if (a != null && (a.m_parent ?? a).m_destroyed)
				throw new InvalidOperationException("the dialog's activity is gone");
			Device.Dialogs.Remove(this);
			Device.Dialogs.Add(this);
		}

		public void Dismiss()
		{
			Device.Dialogs.Remove(this);
		}
	}

	public class AlertDialog : Dialog
	{
		internal string m_title;
		internal string m_message;
		internal View m_view;
		internal string[] m_items;
		internal bool[] m_checkedItems;
		internal EventHandler<DialogMultiChoiceClickEventArgs> m_multiChoice;
		/// <summary>Positive, negative.</summary>
		internal readonly Button[] m_buttons = new Button[2];

		internal AlertDialog(Context i_context)
			: base(i_context)
		{
		}

		/// <summary>Without a Click of its own, a button calls the dialog's handler and dismisses it.</summary>
		internal void SetButton(int i_index, string i_text, Action i_action)
		{
			Button b = new Button(m_context);
			b.m_text = i_text;
			b.m_defaultClick = () =>
			{
				if (i_action != null)
					i_action();
				Dismiss();
			};
			m_buttons[i_index] = b;
		}

		public Button GetButton(int whichButton)
		{
			return Device.Dialogs.Contains(this) ? m_buttons[whichButton] : null;
		}

		/// <summary>Ticks or unticks an item as the list does, writing the given array too.</summary>
		internal void ClickItem(int i_index)
		{
			m_checkedItems[i_index] = !m_checkedItems[i_index];
			if (m_multiChoice != null)
				m_multiChoice(this, new DialogMultiChoiceClickEventArgs(i_index, m_checkedItems[i_index]));
		}

		public class Builder : Java.Lang.Object
		{
			private readonly Context m_context;
			private string m_title;
			private string m_message;
			private View m_view;
			private string[] m_items;
			private bool[] m_checkedItems;
			private EventHandler<DialogMultiChoiceClickEventArgs> m_multiChoice;
			private readonly string[] m_buttonTexts = new string[2];
			private readonly EventHandler<DialogClickEventArgs>[] m_handlers = new EventHandler<DialogClickEventArgs>[2];

			public Builder(Context context)
			{
				m_context = context;
			}

			public Builder SetTitle(string title) { m_title = title; return this; }
			public Builder SetMessage(string message) { m_message = message; return this; }
			/// <summary>
			/// The icon id is ignored here, while Android shows that icon in the dialog's title.
			/// </summary>
			public Builder SetIcon(int iconId) { return this; }
			/// <summary>
			/// The flag is ignored here, while on Android false stops the back key from cancelling
			/// the dialog.
			/// </summary>
			public Builder SetCancelable(bool cancelable) { return this; }
			public Builder SetView(View view) { m_view = view; return this; }

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return button(0, text, handler); }
			/// <summary>
			/// The listener is dropped here, so the button only dismisses the dialog; on Android
			/// its OnClick would be called first.
			/// </summary>
			public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) { return button(0, text, null); }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return button(1, text, handler); }

			private Builder button(int i_index, string i_text, EventHandler<DialogClickEventArgs> i_handler)
			{
				m_buttonTexts[i_index] = i_text;
				m_handlers[i_index] = i_handler;
				return this;
			}

			public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
			{
				m_items = items;
				m_checkedItems = checkedItems;
				m_multiChoice = handler;
				return this;
			}

			public AlertDialog Create()
			{
				AlertDialog d = new AlertDialog(m_context);
				d.m_title = m_title;
				d.m_message = m_message;
				d.m_view = m_view;
				d.m_items = m_items;
				d.m_checkedItems = m_checkedItems;
				d.m_multiChoice = m_multiChoice;
				for (int i = 0; i < 2; i++)
				{
					EventHandler<DialogClickEventArgs> h = m_handlers[i];
					if (m_buttonTexts[i] != null)
						d.SetButton(i, m_buttonTexts[i], h == null ? (Action)null : () => h(d, new DialogClickEventArgs()));
				}
				return d;
			}

			public AlertDialog Show()
			{
				AlertDialog d = Create();
				d.Show();
				return d;
			}
		}
	}

	public class DatePickerDialog : AlertDialog
	{
		internal DateTime m_date;

		/// <summary>monthOfYear counts from 0.</summary>
		public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
			: base(context)
		{
			m_date = new DateTime(year, monthOfYear + 1, dayOfMonth);
			SetButton(0, "Set", () =>
			{
				if (callBack != null)
					callBack(this, new DateSetEventArgs(m_date));
			});
			SetButton(1, "Cancel", null);
		}

		public class DateSetEventArgs : EventArgs
		{
			internal DateSetEventArgs(DateTime i_date)
			{
				Date = i_date;
			}

			public DateTime Date { get; private set; }
		}
	}
}
