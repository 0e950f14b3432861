/*
 * Keeps one shared application object tied to the current Android activity, with its settings read
 * from the default shared preferences for that activity. InitInstance builds the object on the
 * first call; the constructor registers it as the shared instance and creates the settings. Later
 * calls only swap in the new activity, which also repoints the settings' context. Culture is set
 * after either path. The settings read string and boolean preferences, and DecimalPlaces may write
 * a default value back.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;

using CashFlowPlanner.App;
using CashFlowPlanner.Model;

namespace CashAndTheCity
{
    public class CYRIDORApplicationAndroid : CYRIDORApplication
    {
        protected Activity m_MainActivity;

        public static void InitInstance(Activity mainActivity)
        {
            if (CYRIDORApplication._theInstance == null)
            {
                // The constructor stores itself into _theInstance, so the new object does not need
                // to be assigned here.
                new CYRIDORApplicationAndroid(mainActivity);
            }
            else
            {
                (CYRIDORApplication._theInstance as CYRIDORApplicationAndroid).MainActivity = mainActivity;
            }
            // This runs on both paths, so the culture is applied after every call.
            CYRIDORApplication._theInstance.SetCulture();
        }
        public  CYRIDORApplicationAndroid(Activity mainActivity)
            :base()
        { 
            m_MainActivity = mainActivity;
            CYRIDORApplication._theInstance = this;
            m_settings = new CYRIDORSettingsAndroid(m_MainActivity);
        }

        public Activity MainActivity { 
            get { return m_MainActivity; } 
            // The setter keeps the preferences object that the constructor opened and only
            // replaces the stored context.
            set { m_MainActivity = value; 
                (m_settings as CYRIDORSettingsAndroid).Context = m_MainActivity;
            }
        }

    }
    public class CYRIDORSettingsAndroid : ICATCSettings
    {
        protected Context m_context;

        protected ISharedPreferences m_userPreferences;

        public CYRIDORSettingsAndroid(Context context)
        {
            m_context = context;
            // The preferences are fetched once from the first context, so later changes to Context
            // do not reload them.
            m_userPreferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(m_context);
        }
        public Context Context { get { return m_context; } set { m_context = value; } }

        public string Language
        {
            // A missing key gives an empty string, and the value is upper-cased, so "en" becomes
            // "EN".
            get { return m_userPreferences.GetString("language", "").ToUpper();
            }
        }
        public string LastOpenedFile { get { return m_userPreferences.GetString("LastOpenedFile", ""); } }
        public bool AutoBackups
        {
            get { 
                return m_userPreferences.GetBoolean("autoBackup", true);
            }
        }
        public bool ShowDecimals { 
            get { 
                // Decimals are shown when the flag is set or when decimalPlaces parses above zero.
                // For example, with useDecimals false and decimalPlaces "3", the result is true. A
                // non-numeric string makes Convert.ToInt32 throw FormatException.
                return m_userPreferences.GetBoolean("useDecimals", false)
                 || (Convert.ToInt32(m_userPreferences.GetString("decimalPlaces", "0")) > 0);
            }
        }
        public int DecimalPlaces
        { 
            get {
                // If decimals are switched on by the flag while decimalPlaces is "0" or missing,
                // this writes "2" first. Commit then saves it synchronously.
                if(ShowDecimals && m_userPreferences.GetString("decimalPlaces", "0") == "0")
                {
                    var ed = m_userPreferences.Edit();
                    ed.PutString("decimalPlaces", "2");
                    ed.Commit();
                }
                // This re-reads the value after any write, so useDecimals true with no
                // decimalPlaces returns 2.
                return Convert.ToInt32(m_userPreferences.GetString("decimalPlaces", "0"));
            }
        }

    }
 }
