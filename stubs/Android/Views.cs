// Stand-in of the Android API for running the app on this machine: views, inflaters and menus
// built from the app's layout and menu XML. Only the members the app calls.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		internal readonly Context m_context;
		internal int m_id = -1;
		internal string m_idName;
		internal bool m_enabled = true;
		internal bool m_contextMenu;
		internal Color? m_background;
		internal Action m_defaultClick;

		public View(Context context)
		{
			m_context = context;
		}

		public event EventHandler Click;

		public bool Enabled
		{
			set { m_enabled = value; }
		}

		public Java.Lang.Object Tag { get; set; }

		public T FindViewById<T>(int id) where T : View
		{
			return (T)Find(v => v.m_id == id);
		}

		internal virtual View Find(Predicate<View> i_match)
		{
			return i_match(this) ? this : null;
		}

		public void SetBackgroundColor(Color color)
		{
			m_background = color;
		}

		/// <summary>No cache colour is set, so it is transparent.</summary>
		public Color DrawingCacheBackgroundColor { get { return new Color(); } }

		/// <summary>Views are read again every time the screen is printed, so there is nothing to redraw.</summary>
		public void Invalidate()
		{
		}

		/// <summary>
		/// Does nothing here; Android recomputes the view's drawable state.
		/// </summary>
		public void RefreshDrawableState()
		{
		}

		/// <summary>A tap: a Click of the app's own, else the view's default action.</summary>
		internal virtual bool PerformClick()
		{
			if (!m_enabled)
				return false;
			if (Click != null)
				Click(this, EventArgs.Empty);
			else if (m_defaultClick != null)
				m_defaultClick();
			return true;
		}

		internal virtual void Layout()
		{
		}
	}

	public class ViewGroup : View
	{
		internal readonly List<View> m_children = new List<View>();

		internal ViewGroup(Context i_context)
			: base(i_context)
		{
		}

		internal void Add(View v)
		{
			m_children.Add(v);
		}

		internal override View Find(Predicate<View> i_match)
		{
			if (i_match(this))
				return this;
			foreach (View c in m_children)
			{
				View found = c.Find(i_match);
				if (found != null)
					return found;
			}
			return null;
		}

		internal override void Layout()
		{
			foreach (View c in m_children.ToArray())
				c.Layout();
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1;

			public LayoutParams(int width, int height)
			{
			}
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		private readonly Context m_context;

		internal LayoutInflater(Context i_context)
		{
			m_context = i_context;
		}

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			// root and attachToRoot are ignored: the new view is returned on its own and never
			// added to root, whereas Android adds it to root and returns root when attachToRoot is
			// true.
			return Device.Inflate(m_context, resource);
		}
	}

	public interface IMenu
	{
		void SetGroupVisible(int group, bool visible);
		void SetGroupEnabled(int group, bool enabled);
	}

	public interface IContextMenu : IMenu
	{
	}

	public interface IContextMenuContextMenuInfo
	{
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		IContextMenuContextMenuInfo MenuInfo { get; }
	}

	internal class MenuItem : IMenuItem
	{
		internal int m_id;
		internal string m_idName;
		internal int m_group;
		internal string m_title;
		internal bool m_visible = true;
		internal bool m_enabled = true;
		internal IContextMenuContextMenuInfo m_info;

		public int ItemId { get { return m_id; } }
		public IContextMenuContextMenuInfo MenuInfo { get { return m_info; } }
	}

	internal class Menu : IContextMenu
	{
		internal readonly List<MenuItem> m_items = new List<MenuItem>();

		public void SetGroupVisible(int group, bool visible)
		{
			foreach (MenuItem i in m_items)
				if (i.m_group == group)
					i.m_visible = visible;
		}

		public void SetGroupEnabled(int group, bool enabled)
		{
			foreach (MenuItem i in m_items)
				if (i.m_group == group)
					i.m_enabled = enabled;
		}
	}

	public class MenuInflater : Java.Lang.Object
	{
		internal MenuInflater()
		{
		}

		/// <summary>Adds the items of Resources/menu/&lt;name&gt;; a group's id passes to its items.</summary>
		public void Inflate(int menuRes, IMenu menu)
		{
			add((Menu)menu, Device.Xml("Menu", menuRes), null);
		}

		private static void add(Menu i_menu, XElement i_parent, XElement i_group)
		{
			foreach (XElement e in i_parent.Elements())
			{
				if (e.Name.LocalName == "group")
				{
					add(i_menu, e, e);
					continue;
				}
				MenuItem item = new MenuItem();
				item.m_idName = Device.RefName(Device.Attr(e, "id"));
				item.m_id = item.m_idName == null ? 0 : Device.ResId("Id", item.m_idName);
				item.m_title = Device.Attr(e, "title");
				if (i_group != null)
					item.m_group = Device.ResId("Id", Device.RefName(Device.Attr(i_group, "id")) ?? "");
				i_menu.m_items.Add(item);
			}
		}
	}
}
