// Stand-in of the Android API for running the app on this machine: the device's own part, which
// the app never calls directly (activity stack, message queue, open dialogs and menus, toasts, the
// app's resources read from its embedded Resources/ files). The host program drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	internal static class Device
	{
		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		internal static Assembly AppAssembly;
		internal static Type RClass;
		internal static string Root;
		internal static string Package;
		internal static int Rows = 10;
		internal static readonly Context AppContext = new Application();
		internal static readonly Android.Content.Res.Resources Res = new Android.Content.Res.Resources();

		internal static readonly List<Activity> Stack = new List<Activity>();
		internal static readonly Queue<Action> Queue = new Queue<Action>();
		internal static readonly List<Dialog> Dialogs = new List<Dialog>();
		internal static readonly List<string> Toasts = new List<string>();
		internal static Menu OpenMenu;
		internal static Activity MenuOwner;

		internal static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
		internal static readonly Dictionary<string, string[]> Arrays = new Dictionary<string, string[]>();
		private static readonly Dictionary<string, Dictionary<int, string>> s_names = new Dictionary<string, Dictionary<int, string>>();

		/// <summary>
		/// The app is the assembly of the launcher activity; its R class is the type "Resource" that
		/// has UpdateIdValues. The external storage root is the folder CATC_DATA_DIR, else ./catc-data.
		/// </summary>
		internal static void Init(Type i_launcher)
		{
			AppAssembly = i_launcher.Assembly;
			RClass = AppAssembly.GetTypes().First(t => t.Name == "Resource" && t.GetMethod("UpdateIdValues") != null);
			Package = AppAssembly.GetName().Name.ToLowerInvariant();
			Root = Path.GetFullPath(Environment.GetEnvironmentVariable("CATC_DATA_DIR") ?? "catc-data");
			Directory.CreateDirectory(Root);
			Android.Runtime.ResourceIdManager.UpdateIdValues();
			XElement strings = Xml("values", "strings");
			foreach (XElement e in strings.Elements("string"))
				Strings[(string)e.Attribute("name")] = e.Value;
			foreach (XElement e in strings.Elements("string-array"))
				Arrays[(string)e.Attribute("name")] = e.Elements("item").Select(i => i.Value).ToArray();
		}

		/// <summary>The name of the field of the app's Resource.i_kind whose value is i_id, or null.</summary>
		internal static string ResName(string i_kind, int i_id)
		{
			Dictionary<int, string> names;
			if (!s_names.TryGetValue(i_kind, out names))
			{
				names = new Dictionary<int, string>();
				Type t = RClass.GetNestedType(i_kind);
				if (t != null)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
						if (f.FieldType == typeof(int))
							names[(int)f.GetValue(null)] = f.Name;
				s_names[i_kind] = names;
			}
			string name;
			return names.TryGetValue(i_id, out name) ? name : null;
		}

		internal static int ResId(string i_kind, string i_name)
		{
			ResName(i_kind, 0);
			foreach (KeyValuePair<int, string> p in s_names[i_kind])
				if (p.Value == i_name)
					return p.Key;
			return 0;
		}

		/// <summary>Resources/i_dir/i_name.* embedded in the app (names compared without case).</summary>
		internal static XElement Xml(string i_dir, string i_name)
		{
			foreach (string res in AppAssembly.GetManifestResourceNames())
			{
				string name = res.Replace('\\', '/');
				if (name.StartsWith("Resources/" + i_dir + "/", StringComparison.OrdinalIgnoreCase)
					&& string.Equals(Path.GetFileNameWithoutExtension(name), i_name, StringComparison.OrdinalIgnoreCase))
					using (Stream s = AppAssembly.GetManifestResourceStream(res))
						return XDocument.Load(s).Root;
			}
			throw new InvalidOperationException("no resource file Resources/" + i_dir + "/" + i_name);
		}

		internal static XElement Xml(string i_kind, int i_id)
		{
			string name = ResName(i_kind, i_id);
			if (name == null)
				throw new InvalidOperationException("no " + i_kind + " resource with id " + i_id);
			return Xml(i_kind.ToLowerInvariant(), name);
		}

		internal static string Attr(XElement e, string i_name)
		{
			return (string)e.Attribute(AndroidNs + i_name);
		}

		/// <summary>The part after '/' of "@+id/x", "@id/x", "@android:id/x", "@drawable/x".</summary>
		internal static string RefName(string s)
		{
			return s == null ? null : s.Substring(s.IndexOf('/') + 1);
		}

		internal static View Inflate(Context i_context, int i_layoutId)
		{
			return build(i_context, Xml("Layout", i_layoutId));
		}

		private static View build(Context i_context, XElement e)
		{
			Type type = typeof(View).Assembly.GetType("Android.Widget." + e.Name.LocalName);
			if (type == null || !typeof(View).IsAssignableFrom(type))
				type = typeof(ViewGroup);
			View v = (View)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { i_context }, null);
			v.m_idName = RefName(Attr(e, "id"));
			if (v.m_idName != null && !Attr(e, "id").StartsWith("@android:"))
				v.m_id = ResId("Id", v.m_idName);
			TextView tv = v as TextView;
			if (tv != null)
			{
				tv.m_text = Attr(e, "text") ?? "";
				if ((Attr(e, "textStyle") ?? "").Contains("bold"))
					tv.m_style = Android.Graphics.TypefaceStyle.Bold;
			}
			if (v is CompoundButton)
				((CompoundButton)v).m_checked = Attr(e, "checked") == "true";
			ViewGroup g = v as ViewGroup;
			if (g != null)
				foreach (XElement c in e.Elements())
					g.Add(build(i_context, c));
			return v;
		}

		internal static Activity Top { get { return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; } }

		/// <summary>The activities whose windows show now: the top one and, in a tab activity, its current tab.</summary>
		internal static List<Activity> Visible()
		{
			List<Activity> list = new List<Activity>();
			if (Top != null)
			{
				list.Add(Top);
				TabActivity tabs = Top as TabActivity;
				if (tabs != null && tabs.LocalActivityManager.CurrentActivity != null)
					list.Add(tabs.LocalActivityManager.CurrentActivity);
			}
			return list;
		}

		internal static void Post(Action i_action)
		{
			Queue.Enqueue(i_action);
		}

		/// <summary>
		/// Runs the queued messages, then lays out what shows (list rows, spinner selections), until
		/// nothing is left to do.
		/// </summary>
		internal static void Settle()
		{
			for (int i = 0; i < 100; i++)
			{
				while (Queue.Count > 0)
					Queue.Dequeue()();
				foreach (Activity a in Visible())
					a.m_decor.Layout();
				if (Queue.Count == 0)
					return;
			}
		}

		internal static void Launch(Intent i_intent, Activity i_caller, int i_requestCode)
		{
			Post(() =>
			{
				Activity prev = Top;
				Activity a = (Activity)Activator.CreateInstance(i_intent.m_class);
				a.m_intent = i_intent;
				a.m_caller = i_caller;
				a.m_requestCode = i_requestCode;
				if (prev != null)
					prev.DoPause();
				Stack.Add(a);
				a.DoCreate(null);
				a.DoResume();
				if (prev != null)
					prev.DoSave();
			});
		}

		internal static void Finish(Activity a)
		{
			if (a.m_finishing)
				return;
			a.m_finishing = true;
			Post(() =>
			{
				int index = Stack.IndexOf(a);
				if (index < 0)
					return;
				a.DoPause();
				a.DoDestroy();
				Stack.RemoveAt(index);
				Dialogs.RemoveAll(d => d.m_context == a);
				if (MenuOwner == a)
					OpenMenu = null;
				if (a.m_caller != null && !a.m_caller.m_finishing)
					a.m_caller.DoResult(a.m_requestCode, a.m_resultCode, a.m_resultData);
				if (Top != null)
					Top.DoResume();
			});
		}

		/// <summary>Destroys the top activity and creates it again with its saved state, as on a rotation.</summary>
		internal static void Recreate()
		{
			Activity old = Top;
			old.DoPause();
			Bundle state = old.DoSave();
			old.DoDestroy();
			Dialogs.RemoveAll(d => d.m_context == old);
			OpenMenu = null;
			Activity a = (Activity)Activator.CreateInstance(old.GetType());
			a.m_intent = old.m_intent;
			a.m_caller = old.m_caller;
			a.m_requestCode = old.m_requestCode;
			Stack[Stack.Count - 1] = a;
			a.DoCreate(state);
			a.DoRestore(state);
			a.DoResume();
		}
	}
}
