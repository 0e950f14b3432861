// Stand-in of the Android API for running the app on this machine: widgets, adapters, tabs and
// toasts. Only the members the app calls.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		internal string m_text = "";
		internal Color? m_textColor;
		internal TypefaceStyle m_style;

		internal TextView(Context i_context)
			: base(i_context)
		{
		}

		/// <summary>Every set tells TextChanged, as Android does.</summary>
		public string Text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? "";
				if (TextChanged != null)
					TextChanged(this, new TextChangedEventArgs());
			}
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;

		/// <summary>
		/// The buffer type is ignored in this stub; Android uses it to choose the kind of text
		/// buffer.
		/// </summary>
		public void SetText(string text, BufferType type)
		{
			Text = text;
		}

		public void SetTextColor(Color color)
		{
			m_textColor = color;
		}

		/// <summary>
		/// Always gives Typeface.Default in this stub, whatever SetTypeface was given; Android
		/// returns the typeface last set.
		/// </summary>
		public Typeface Typeface { get { return Typeface.Default; } }

		/// <summary>
		/// Only the style is kept and tf is dropped in this stub, while Android applies the given
		/// typeface in that style.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style)
		{
			m_style = style;
		}

		public enum BufferType
		{
			Normal
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context)
			: base(context)
		{
		}
	}

	public class Button : TextView
	{
		internal Button(Context i_context)
			: base(i_context)
		{
		}
	}

	public abstract class CompoundButton : Button
	{
		internal bool m_checked;

		internal CompoundButton(Context i_context)
			: base(i_context)
		{
		}

		public bool Checked
		{
			get { return m_checked; }
			set
			{
				if (m_checked == value)
					return;
				m_checked = value;
				if (CheckedChange != null)
					CheckedChange(this, new CheckedChangeEventArgs());
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		/// <summary>A tap toggles first, then clicks.</summary>
		internal override bool PerformClick()
		{
			if (!m_enabled)
				return false;
			toggle();
			return base.PerformClick();
		}

		internal virtual void toggle()
		{
			Checked = !Checked;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			internal CheckedChangeEventArgs()
			{
			}
		}
	}

	public class CheckBox : CompoundButton
	{
		internal CheckBox(Context i_context)
			: base(i_context)
		{
		}
	}

	/// <summary>A tap only checks it.</summary>
	public class RadioButton : CompoundButton
	{
		internal RadioButton(Context i_context)
			: base(i_context)
		{
		}

		internal override void toggle()
		{
			Checked = true;
		}
	}

	public class ImageView : View
	{
		internal string m_image;

		internal ImageView(Context i_context)
			: base(i_context)
		{
		}

		public void SetImageResource(int resId)
		{
			m_image = Device.ResName("Drawable", resId);
		}
	}

	public interface IListAdapter
	{
	}

	public interface ISpinnerAdapter
	{
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		/// <summary>Lists read their adapter again at every layout, so nothing is left to do here.</summary>
		public void NotifyDataSetChanged()
		{
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}

	/// <summary>Shows each item's ToString() in a text view; keeps its own copy of the items.</summary>
	public class ArrayAdapter : BaseAdapter
	{
		private readonly Context m_context;
		private readonly List<object> m_items = new List<object>();

		/// <summary>
		/// textViewResourceId is ignored in this stub, so each row is a bare TextView, whereas
		/// Android inflates rows from that layout.
		/// </summary>
		public ArrayAdapter(Context context, int textViewResourceId, IList objects)
		{
			m_context = context;
			foreach (object o in objects)
				m_items.Add(o);
		}

		/// <summary>
		/// Does nothing in this stub, so drop-down rows look like the rest; Android inflates them
		/// from this layout.
		/// </summary>
		public void SetDropDownViewResource(int resource)
		{
		}

		public override int Count { get { return m_items.Count; } }

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			TextView v = convertView as TextView ?? new TextView(m_context);
			v.Text = m_items[position].ToString();
			return v;
		}
	}

	public abstract class AdapterView : ViewGroup
	{
		internal BaseAdapter m_adapter;

		internal AdapterView(Context i_context)
			: base(i_context)
		{
		}

		public class ItemClickEventArgs : EventArgs
		{
			internal ItemClickEventArgs(int i_position)
			{
				Position = i_position;
			}

			public int Position { get; private set; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			internal ItemSelectedEventArgs()
			{
			}
		}

		public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
		{
			internal AdapterContextMenuInfo(int i_position)
			{
				Position = i_position;
			}

			public int Position { get; private set; }
		}
	}

	/// <summary>
	/// Shows Device.Rows rows from FirstVisiblePosition; rows are made by the adapter at layout and
	/// their views reused. Before the first layout after an adapter is set no row shows.
	/// </summary>
	public class ListView : AdapterView
	{
		internal int m_first;
		internal int m_pending = -1;
		internal List<View> m_rows = new List<View>();
		private bool m_laidOut;

		internal ListView(Context i_context)
			: base(i_context)
		{
		}

		public IListAdapter Adapter
		{
			get { return m_adapter; }
			set
			{
				m_adapter = (BaseAdapter)value;
				m_first = 0;
				m_pending = -1;
				m_laidOut = false;
			}
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public void SetSelection(int position)
		{
			m_pending = position;
		}

		public int FirstVisiblePosition { get { return m_first; } }
		public int LastVisiblePosition { get { return m_first + (m_laidOut ? m_rows.Count : 0) - 1; } }

		internal override void Layout()
		{
			int count = m_adapter == null ? 0 : m_adapter.Count;
			if (m_pending >= 0)
				m_first = m_pending;
			m_pending = -1;
			m_first = Math.Max(0, Math.Min(m_first, count - Device.Rows));
			List<View> rows = new List<View>();
			for (int i = m_first; i < Math.Min(count, m_first + Device.Rows); i++)
				rows.Add(m_adapter.GetView(i, rows.Count < m_rows.Count ? m_rows[rows.Count] : null, this));
			m_rows = rows;
			m_laidOut = true;
		}

		internal void PerformItemClick(int i_position)
		{
			if (ItemClick != null)
				ItemClick(this, new ItemClickEventArgs(i_position));
		}
	}

	/// <summary>Tells ItemSelected at layout when the selection differs from the one last told.</summary>
	public class Spinner : AdapterView
	{
		internal int m_selected = -1;
		private int m_told = -1;

		internal Spinner(Context i_context)
			: base(i_context)
		{
		}

		public ISpinnerAdapter Adapter
		{
			get { return m_adapter; }
			set
			{
				m_adapter = (BaseAdapter)value;
				m_selected = m_adapter != null && m_adapter.Count > 0 ? 0 : -1;
				m_told = -1;
			}
		}

		public void SetSelection(int position)
		{
			if (m_adapter != null && position >= -1 && position < m_adapter.Count)
				m_selected = position;
		}

		public int SelectedItemPosition { get { return m_selected; } }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		internal override void Layout()
		{
			if (m_selected == m_told)
				return;
			m_told = m_selected;
			if (m_selected >= 0 && ItemSelected != null)
				ItemSelected(this, new ItemSelectedEventArgs());
		}
	}

	/// <summary>Each tab runs its intent's activity through the TabActivity's LocalActivityManager.</summary>
	public class TabHost : ViewGroup
	{
		internal LocalActivityManager m_manager;
		internal readonly List<TabSpec> m_tabs = new List<TabSpec>();
		private int m_current = -1;

		internal TabHost(Context i_context)
			: base(i_context)
		{
		}

		public TabSpec NewTabSpec(string tag)
		{
			return new TabSpec(tag);
		}

		/// <summary>The first tab added becomes the current one.</summary>
		public void AddTab(TabSpec tabSpec)
		{
			m_tabs.Add(tabSpec);
			if (m_current == -1)
				CurrentTab = 0;
		}

		public int CurrentTab
		{
			get { return m_current; }
			set
			{
				if (value < 0 || value >= m_tabs.Count || value == m_current)
					return;
				m_current = value;
				m_manager.StartActivity(m_tabs[value].m_tag, m_tabs[value].m_intent);
				if (TabChanged != null)
					TabChanged(this, new TabChangeEventArgs());
			}
		}

		public event EventHandler<TabChangeEventArgs> TabChanged;

		public class TabSpec : Java.Lang.Object
		{
			internal readonly string m_tag;
			internal string m_label;
			internal Intent m_intent;

			internal TabSpec(string i_tag)
			{
				m_tag = i_tag;
			}

			/// <summary>
			/// The icon is ignored in this stub; Android shows it on the tab.
			/// </summary>
			public TabSpec SetIndicator(string label, Android.Graphics.Drawables.Drawable icon)
			{
				m_label = label;
				return this;
			}

			public TabSpec SetContent(Intent intent)
			{
				m_intent = intent;
				return this;
			}
		}

		public class TabChangeEventArgs : EventArgs
		{
			internal TabChangeEventArgs()
			{
			}
		}
	}

	public enum ToastLength
	{
		Long
	}

	public class Toast : Java.Lang.Object
	{
		private string m_text;

		/// <summary>
		/// The duration is ignored in this stub, and Show only records the text in Device.Toasts
		/// for the host to print, where Android puts it on screen for that time.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast { m_text = text };
		}

		public void Show()
		{
			Device.Toasts.Add(m_text);
		}
	}
}
