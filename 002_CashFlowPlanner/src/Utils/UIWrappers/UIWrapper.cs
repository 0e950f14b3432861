/*
 * Lets UI logic read and write control values through getter and setter events that the view
 * subscribes to, so logic classes need no control types.
 */
namespace CashFlowPlanner.Utils.UIWrappers
{
	public class ValueWrapper <T>
	{
		public delegate T ValueGetter ();
        public delegate void ValueSetter (T val);

		public event ValueGetter GetValue;
		public event ValueSetter SetValue;

		/// <summary>
		/// Both events must have a handler; invoking an unsubscribed event throws
		/// NullReferenceException.
		/// </summary>
		protected T callGetValue () 
		{
			return GetValue();
		}
		protected void callSetValue (T val) 
		{
			SetValue(val);
		}
	}

	public class CheckBoxWrapper : ValueWrapper<bool>
	{
		public bool Checked
		{
			get {return callGetValue();}
			set {callSetValue(value);}
		}
	}

	public class TextBoxWrapper : ValueWrapper<string>
	{
		public string Text
		{
			get {return callGetValue();}
			set {callSetValue(value);}
		}
	}

	public class DateBoxWrapper : ValueWrapper<System.DateTime>
	{
		public System.DateTime Value
		{
			get {return callGetValue();}
			set {callSetValue(value);}
		}
	}
}
