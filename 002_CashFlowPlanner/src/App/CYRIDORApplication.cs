/*
 * Keeps one application-wide instance, reached through TheInstance, with its settings, and turns
 * the settings' language code into the current thread's formatting and UI cultures.
 */
using System.Threading;
using System.Globalization;

namespace CashFlowPlanner.App
{
	public interface ICATCSettings
	{
		string Language {get;}
		string LastOpenedFile {get;}
		bool AutoBackups {get;}

		bool ShowDecimals {get;}
		int DecimalPlaces {get;}
	}

	public abstract class CYRIDORApplication
	{
		/// <summary>
		/// Stays null until a subclass assigns it; DecimalHelper reads settings through it, so it
		/// must be set first.
		/// </summary>
		protected static CYRIDORApplication _theInstance = null;
		public static CYRIDORApplication TheInstance {get {return _theInstance;}}

		protected ICATCSettings m_settings;
		public ICATCSettings Settings {get {return m_settings;}}

		/// <summary>
		/// Only the calling thread changes; any code other than RU, ES, EN or EL leaves both
		/// cultures as they were.
		/// </summary>
		public void SetCulture ()
		{
			string lang = Settings.Language;

			if (lang == "RU") 
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo ("ru-RU");
				Thread.CurrentThread.CurrentUICulture = new CultureInfo ("ru");
			} 
			else if (lang == "ES") 
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo ("es-ES");
				Thread.CurrentThread.CurrentUICulture = new CultureInfo ("es");
			} 
			else if (lang == "EN") 
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			}
			else if (lang == "EL") 
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo ("el-GR");
				Thread.CurrentThread.CurrentUICulture = new CultureInfo ("el");
			}
		}
	}
}
