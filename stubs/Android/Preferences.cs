// Stand-in of the Android API for running the app on this machine: shared preferences kept in a
// file, and the preference screen read from the app's Resources/xml. Only the members the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		private static SharedPreferences s_default;

		public static ISharedPreferences GetDefaultSharedPreferences(Context context)
		{
			// The context is ignored and the file is named after Device.Package, where Android
			// takes the package name from the context; after the first call the same object is
			// returned.
			return s_default ?? (s_default = new SharedPreferences(Path.Combine(Device.Root, "Android", "data", Device.Package,
				"shared_prefs", Device.Package + "_preferences.xml")));
		}
	}

	/// <summary>
	/// Kept in the file in Android's own format (&lt;map&gt; of &lt;string&gt; and &lt;boolean&gt;);
	/// a commit writes the file and tells the listeners of each key whose value changed.
	/// </summary>
	internal class SharedPreferences : ISharedPreferences
	{
		private readonly string m_file;
		internal readonly Dictionary<string, object> m_map = new Dictionary<string, object>();
		private readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> m_listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

		internal SharedPreferences(string i_file)
		{
			m_file = i_file;
			if (!File.Exists(m_file))
				return;
			foreach (XElement e in XDocument.Load(m_file).Root.Elements())
				m_map[(string)e.Attribute("name")] = e.Name == "boolean" ? (object)((string)e.Attribute("value") == "true") : e.Value;
		}

		public string GetString(string key, string defValue)
		{
			object v;
			return m_map.TryGetValue(key, out v) ? (string)v : defValue;
		}

		public bool GetBoolean(string key, bool defValue)
		{
			object v;
			return m_map.TryGetValue(key, out v) ? (bool)v : defValue;
		}

		public ISharedPreferencesEditor Edit()
		{
			return new Editor(this);
		}

		public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
		{
			if (!m_listeners.Contains(listener))
				m_listeners.Add(listener);
		}

		public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
		{
			m_listeners.Remove(listener);
		}

		internal void Commit(Dictionary<string, object> i_changes)
		{
			List<string> changed = new List<string>();
			foreach (KeyValuePair<string, object> p in i_changes)
			{
				object old;
				if (m_map.TryGetValue(p.Key, out old) && old.Equals(p.Value))
					continue;
				m_map[p.Key] = p.Value;
				changed.Add(p.Key);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(m_file));
			new XDocument(new XElement("map", m_map.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value is bool
				? new XElement("boolean", new XAttribute("name", p.Key), new XAttribute("value", (bool)p.Value ? "true" : "false"))
				: new XElement("string", new XAttribute("name", p.Key), p.Value)))).Save(m_file);
			foreach (string key in changed)
				foreach (ISharedPreferencesOnSharedPreferenceChangeListener l in m_listeners.ToArray())
					l.OnSharedPreferenceChanged(this, key);
		}

		internal void Put(string i_key, object i_value)
		{
			Commit(new Dictionary<string, object> { { i_key, i_value } });
		}
	}

	internal class Editor : ISharedPreferencesEditor
	{
		private readonly SharedPreferences m_prefs;
		private readonly Dictionary<string, object> m_changes = new Dictionary<string, object>();

		internal Editor(SharedPreferences i_prefs)
		{
			m_prefs = i_prefs;
		}

		public ISharedPreferencesEditor PutString(string key, string value)
		{
			m_changes[key] = value;
			return this;
		}

		public bool Commit()
		{
			// True comes back from every commit that does not throw, so a failed write shows up as
			// an exception from the save, where Android's commit returns false.
			m_prefs.Commit(m_changes);
			return true;
		}
	}

	public class Preference : Java.Lang.Object
	{
		internal string m_key;
		internal string m_title;
		internal bool m_enabled = true;

		internal Preference()
		{
		}

		public bool Enabled
		{
			set { m_enabled = value; }
		}

		public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

		internal static SharedPreferences Prefs
		{
			get { return (SharedPreferences)PreferenceManager.GetDefaultSharedPreferences(null); }
		}

		/// <summary>Takes the stored value, or stores the XML's default when there is none.</summary>
		internal virtual void Init(string i_default)
		{
		}

		/// <summary>The user's tap (a check box toggles) or edit; false when the value does not fit.</summary>
		internal virtual bool UserSet(string i_value)
		{
			if (PreferenceClick != null)
				PreferenceClick(this, new PreferenceClickEventArgs());
			return true;
		}

		internal virtual string Value { get { return null; } }

		internal virtual Preference Find(string i_key)
		{
			return m_key == i_key ? this : null;
		}

		public class PreferenceClickEventArgs : EventArgs
		{
			internal PreferenceClickEventArgs()
			{
			}
		}
	}

	public class PreferenceGroup : Preference
	{
		internal readonly List<Preference> m_children = new List<Preference>();

		internal PreferenceGroup()
		{
		}

		/// <summary>Only a direct child is removed.</summary>
		public bool RemovePreference(Preference preference)
		{
			return m_children.Remove(preference);
		}

		internal override Preference Find(string i_key)
		{
			return m_children.Select(c => c.Find(i_key)).FirstOrDefault(p => p != null) ?? base.Find(i_key);
		}
	}

	public class PreferenceScreen : PreferenceGroup
	{
		internal PreferenceScreen()
		{
		}
	}

	internal class PreferenceCategory : PreferenceGroup
	{
	}

	public class CheckBoxPreference : Preference
	{
		private bool m_checked;

		internal CheckBoxPreference()
		{
		}

		public bool Checked
		{
			get { return m_checked; }
			set
			{
				m_checked = value;
				Prefs.Put(m_key, value);
			}
		}

		internal override void Init(string i_default)
		{
			if (Prefs.m_map.ContainsKey(m_key))
				m_checked = Prefs.GetBoolean(m_key, false);
			else if (i_default != null)
				Checked = i_default == "true";
		}

		internal override bool UserSet(string i_value)
		{
			if (i_value != null && i_value != "true" && i_value != "false")
				return false;
			bool value = i_value == null ? !m_checked : i_value == "true";
			if (value != m_checked)
				Checked = value;
			return true;
		}

		internal override string Value { get { return m_checked ? "true" : "false"; } }
	}

	public class EditTextPreference : Preference
	{
		private string m_text;

		internal EditTextPreference()
		{
		}

		public string Text
		{
			get { return m_text; }
			set
			{
				m_text = value;
				Prefs.Put(m_key, value);
			}
		}

		internal override void Init(string i_default)
		{
			if (Prefs.m_map.ContainsKey(m_key))
				m_text = Prefs.GetString(m_key, null);
			else if (i_default != null)
				Text = i_default;
		}

		internal override bool UserSet(string i_value)
		{
			Text = i_value ?? "";
			return true;
		}

		internal override string Value { get { return m_text; } }
	}

	/// <summary>The value is one of the entry values; the user may name it by its entry too.</summary>
	public class ListPreference : Preference
	{
		private string m_value;
		internal string[] m_entries = new string[0];
		internal string[] m_values = new string[0];

		internal ListPreference()
		{
		}

		internal override void Init(string i_default)
		{
			if (Prefs.m_map.ContainsKey(m_key))
				m_value = Prefs.GetString(m_key, null);
			else if (i_default != null)
				Prefs.Put(m_key, m_value = i_default);
		}

		internal override bool UserSet(string i_value)
		{
			int index = Array.IndexOf(m_values, i_value ?? "");
			if (index < 0)
				index = Array.IndexOf(m_entries, i_value ?? "");
			if (index < 0)
				return false;
			Prefs.Put(m_key, m_value = m_values[index]);
			return true;
		}

		internal override string Value { get { return m_value; } }
	}

	/// <summary>Shows the preferences of Resources/xml files; each keeps its value in the default shared preferences.</summary>
	public class PreferenceActivity : Activity
	{
		internal PreferenceScreen m_screen;

		public void AddPreferencesFromResource(int preferencesResId)
		{
			// Each call replaces the screen built before, unlike Android, which adds the file's
			// preferences to the current screen.
			m_screen = (PreferenceScreen)build(Device.Xml("Xml", preferencesResId));
		}

		public Preference FindPreference(string key)
		{
			return m_screen == null ? null : m_screen.Find(key);
		}

		private static Preference build(XElement e)
		{
			Preference p;
			switch (e.Name.LocalName)
			{
				case "PreferenceScreen": p = new PreferenceScreen(); break;
				case "PreferenceCategory": p = new PreferenceCategory(); break;
				case "CheckBoxPreference": p = new CheckBoxPreference(); break;
				case "EditTextPreference": p = new EditTextPreference(); break;
				case "ListPreference": p = new ListPreference(); break;
				default: p = new Preference(); break;
			}
			p.m_key = Device.Attr(e, "key");
			p.m_title = Device.Attr(e, "title");
			ListPreference list = p as ListPreference;
			if (list != null)
			{
				list.m_entries = array(Device.Attr(e, "entries"));
				list.m_values = array(Device.Attr(e, "entryValues"));
			}
			if (p.m_key != null)
				p.Init(Device.Attr(e, "defaultValue"));
			PreferenceGroup g = p as PreferenceGroup;
			if (g != null)
				foreach (XElement c in e.Elements())
					g.m_children.Add(build(c));
			return p;
		}

		private static string[] array(string i_ref)
		{
			string[] a;
			return i_ref != null && Device.Arrays.TryGetValue(Device.RefName(i_ref), out a) ? a : new string[0];
		}
	}
}
