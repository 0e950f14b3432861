// Stand-in of the Android API for running the app on this machine: contexts, intents, bundles,
// resources, shared preferences, files, colours. Only the members the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Android.App;

[assembly: InternalsVisibleTo("AndroidHost")]

namespace Java.Lang
{
	public class Object
	{
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		private string m_path;

		internal File(string i_path)
		{
			m_path = i_path;
		}

		public string Path { get { return m_path; } }
		public string AbsolutePath { get { return System.IO.Path.GetFullPath(m_path); } }

		public File ParentFile
		{
			get
			{
				string parent = System.IO.Path.GetDirectoryName(m_path);
				return string.IsNullOrEmpty(parent) ? null : new File(parent);
			}
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		private System.Uri m_uri;

		internal Uri(string i_uri)
		{
			m_uri = new System.Uri(i_uri);
		}

		public string Path { get { return System.Uri.UnescapeDataString(m_uri.AbsolutePath); } }
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> m_map = new Dictionary<string, object>();

		public void PutString(string key, string value) { m_map[key] = value; }
		public void PutInt(string key, int value) { m_map[key] = value; }
		internal void PutBundle(string key, Bundle value) { m_map[key] = value; }

		public string GetString(string key)
		{
			object v;
			return m_map.TryGetValue(key, out v) ? v as string : null;
		}

		public int GetInt(string key, int defaultValue)
		{
			object v;
			return m_map.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		internal Bundle GetBundle(string key)
		{
			object v;
			return m_map.TryGetValue(key, out v) ? v as Bundle : null;
		}
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		private static bool s_done;

		/// <summary>
		/// Calls the app's static Resource.UpdateIdValues() once, which copies the app's ids into the
		/// linked library's Resource fields.
		/// </summary>
		public static void UpdateIdValues()
		{
			if (s_done || Device.RClass == null)
				return;
			s_done = true;
			Device.RClass.GetMethod("UpdateIdValues").Invoke(null, null);
		}
	}
}

namespace Android
{
	public class Resource
	{
		public class Layout
		{
			public const int SimpleSpinnerItem = 1;
			public const int SimpleSpinnerDropDownItem = 2;
		}

		public class Attribute
		{
			public const int DialogIcon = 16843252;
		}
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		internal readonly string m_name;

		internal Color(string i_name)
		{
			m_name = i_name;
		}

		public static Color Red { get { return new Color("Red"); } }
		public static Color White { get { return new Color("White"); } }
		public static Color Lime { get { return new Color("Lime"); } }
		public static Color Black { get { return new Color("Black"); } }
		public static Color Green { get { return new Color("Green"); } }
		public static Color Yellow { get { return new Color("Yellow"); } }
		public static Color Chocolate { get { return new Color("Chocolate"); } }
		public static Color Gray { get { return new Color("Gray"); } }
		public static Color DarkGreen { get { return new Color("DarkGreen"); } }
		public static Color LightGray { get { return new Color("LightGray"); } }

		public override string ToString()
		{
			return m_name ?? "Transparent";
		}
	}

	public class Typeface : Java.Lang.Object
	{
		internal static readonly Typeface Default = new Typeface();
	}

	public enum TypefaceStyle
	{
		Normal,
		Bold
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
	}
}

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
	}
}

// Namespaces the app imports without using anything from them; each must hold a type to exist.
namespace Android.Content.PM
{
	public static class PackageManager
	{
	}
}

namespace Android.Database
{
	public static class DatabaseUtils
	{
	}
}

namespace Android.Locations
{
	public static class LocationManager
	{
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		/// <summary>
		/// An id that names no string throws InvalidOperationException here, where Android throws
		/// Resources.NotFoundException.
		/// </summary>
		public string GetString(int id)
		{
			string name = Device.ResName("String", id), text;
			if (name == null || !Device.Strings.TryGetValue(name, out text))
				throw new InvalidOperationException("no string resource with id " + id);
			return text;
		}

		/// <summary>
		/// Any id that names a drawable gives a new empty Drawable with no image loaded, unlike
		/// Android, which loads the resource; an unknown id throws InvalidOperationException rather
		/// than Resources.NotFoundException.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			if (Device.ResName("Drawable", id) == null)
				throw new InvalidOperationException("no drawable resource with id " + id);
			return new Android.Graphics.Drawables.Drawable();
		}
	}
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public Android.Content.Res.Resources Resources { get { return Device.Res; } }

		/// <summary>
		/// The app's folder on the stand-in external storage (see Device.Root), created if missing.
		/// </summary>
		public Java.IO.File GetExternalFilesDir(string type)
		{
			// The type argument is ignored, so every call gives the same files folder; Android
			// gives a subfolder named by type when type is not null.
			string dir = Path.Combine(Device.Root, "Android", "data", Device.Package, "files");
			Directory.CreateDirectory(dir);
			return new Java.IO.File(dir);
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 1
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionEdit = "android.intent.action.EDIT";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

		internal Type m_class;
		private readonly Dictionary<string, object> m_extras = new Dictionary<string, object>();

		public Intent()
		{
		}

		public Intent(Context packageContext, Type type)
		{
			m_class = type;
		}

		public Android.Net.Uri Data { get; internal set; }

		public Intent PutExtra(string name, string value) { return put(name, value); }
		public Intent PutExtra(string name, int value) { return put(name, value); }
		public Intent PutExtra(string name, bool value) { return put(name, value); }
		public Intent PutExtra(string name, double value) { return put(name, value); }

		private Intent put(string name, object value)
		{
			m_extras[name] = value;
			return this;
		}

		public string GetStringExtra(string name)
		{
			object v;
			return m_extras.TryGetValue(name, out v) ? v as string : null;
		}

		public int GetIntExtra(string name, int defaultValue) { return get(name, defaultValue); }
		public bool GetBooleanExtra(string name, bool defaultValue) { return get(name, defaultValue); }
		public double GetDoubleExtra(string name, double defaultValue) { return get(name, defaultValue); }

		private T get<T>(string name, T defaultValue)
		{
			object v;
			return m_extras.TryGetValue(name, out v) && v is T ? (T)v : defaultValue;
		}

		/// <summary>
		/// The flags are dropped and the intent is returned unchanged; Android adds them to the
		/// intent's flags.
		/// </summary>
		public Intent AddFlags(ActivityFlags flags)
		{
			return this;
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
		void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
		void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
	}

	public interface ISharedPreferencesOnSharedPreferenceChangeListener
	{
		void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
	}

	/// <summary>Only null is ever passed, so the listener has no members here.</summary>
	public interface IDialogInterfaceOnClickListener
	{
	}

	public enum DialogButtonType
	{
		Positive
	}

	public class DialogClickEventArgs : EventArgs
	{
		internal DialogClickEventArgs()
		{
		}
	}

	public class DialogMultiChoiceClickEventArgs : EventArgs
	{
		internal DialogMultiChoiceClickEventArgs(int which, bool isChecked)
		{
			Which = which;
			IsChecked = isChecked;
		}

		public int Which { get; private set; }
		public bool IsChecked { get; private set; }
	}
}
