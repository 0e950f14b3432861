/*
 * Loads a cash-flow plan at start-up, shows it in four tab activities, and handles the file menu,
 * saving and exit. OnCreate calls openDefaultPlan, which takes a path from the saved state, the
 * launching intent, the LastOpenedFile preference, or a new file name. When a plan was just loaded
 * and has a password, the CheckPsw activity must return Ok before showThePlan builds the tabs. The
 * loaded plan sits in the shared CashFlowPlan instance, which every handler reads and which
 * outlives this activity, so opening another plan replaces that instance and restarts
 * MainActivity. Saving writes the plan and records its path, while SaveInstanceCache writes either
 * the plan or a cache copy that the read helpers load back.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Preferences;

using System.IO;

using CashFlowPlanner.Model;
using CashFlowPlanner.Utils;
using CashAndTheCity.Helpers;


namespace CashAndTheCity.Activities
{
    /// <summary>
    /// These filters let the activity open .cyridor files from file, http and https links. Such a link
    /// arrives as Intent.Data and takes priority over the last opened file.
    /// </summary>
    [Activity(Icon = "@drawable/CYRIDOR", Label = "Cash And The City beta (A2.3)", MainLauncher = true)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "http",
        DataHost = "*",
        DataPathPattern = ".*\\.cyridor")]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionEdit },
        Categories = new[] { Intent.CategoryDefault },
        DataScheme = "file",
        DataMimeType = "application/octet-stream",
        DataPathPattern = ".*\\.cyridor",
        Icon = "@drawable/CYRIDOR_file",
        Label = "Cash And The City beta (A2.3)",
        Priority = 10)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataMimeType = "message/rfc822",
        DataScheme = "http")]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataMimeType = "multipart/related",
        DataScheme = "http")]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "https",
        DataHost = "*",
        DataPathPattern = ".*\\.cyridor")]
    public class MainActivity : TabActivity
    {
        #region ---- members ----
        // Buttons bound in OnCreate; each click handler switches to the right tab and forwards the
        // action to that tab's activity.
        protected Button m_AddEventButton;
        protected Button m_AddRecurrentButton;
        protected Button m_AdjustBalanceButton;
        protected Button m_MenuButton;

        // Shows the main account's current balance; updateCurBalance rewrites and recolours it on
        // every balance change.
        protected TextView m_curBalView;

        // Built on the first rename and reused after that; a new EditText is put into it on each
        // call.
        protected AlertDialog.Builder m_renameDialog;

        // Last menu passed to OnCreateOptionsMenu or OnPrepareOptionsMenu; while it is null,
        // updateMainMenu does nothing.
        private IMenu m_mainMenu = null;

        // Set only by showThePlan; while false, the button and menu handlers return early, and
        // OnDestroy skips removing handlers that were never attached.
        protected bool m_APlanShown = false;

        // Filled by getCYRIDORDataDir on its first call; an empty string means not yet computed.
        private string m_cyridorDataDir = "";

        #endregion

        #region ---- Activity callbacks overrieds ----
        protected override void OnCreate(Bundle bundle)
        {
            // Reset first so that a start waiting on the password screen counts as no plan shown
            // until CheckPsw returns Ok.
            m_APlanShown = false;
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CashPlanner);

            // Initialize the singelton
            CYRIDORApplicationAndroid.InitInstance(this);

            // bind view elements
            m_AddEventButton = FindViewById<Button>(Resource.Id.addEventButton);
            m_AddRecurrentButton = FindViewById<Button>(Resource.Id.addRecurrentButton);
            m_AdjustBalanceButton = FindViewById<Button>(Resource.Id.adjustBalanceButton);
            m_curBalView = FindViewById<TextView>(Resource.Id.txt_curBal);

            // assign handlers
            m_AddEventButton.Click += (sender, e) => AddEventButton_Click();
            m_AddRecurrentButton.Click += (sender, e) => AddRecurrentButton_Click();
            m_AdjustBalanceButton.Click += (sender, e) => AdjustBalanceButton_Click();

            // open the default plan
            if (openDefaultPlan(bundle) && !CashFlowPlan.GetInstance().Password.IsEmpty())
            {
                // True from openDefaultPlan means the plan was loaded by this start or by the
                // activity that restarted this one; a plan with a password waits here, and request
                // code 2 in OnActivityResult shows it.
                checkPassword();
            }
            else
            {
                // A plan that was already shown before, or one without a password, is displayed at
                // once.
                showThePlan();
            }

        }

        protected override void OnDestroy()
        {
            // The plan outlives this activity: the handlers bound to it go with the activity.
            if (m_APlanShown)
            {
                // Removed only when showThePlan ran, matching the subscriptions made in
                // bindThePlanToTheActivity.
                CashFlowPlan.GetInstance().MainAccount.OnCurBalanceChange -= updateCurBalance;
                CashFlowPlan.GetInstance().OnPlanNameChange -= updatePlanName;
            }
            base.OnDestroy();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Only the path is kept; openDefaultPlan reads it back under the same key when the
            // activity is recreated.
            outState.PutString("FilePath", CashFlowPlan.GetInstance().FileName);
            base.OnSaveInstanceState(outState);
        }

        // Chooses and loads the plan for this start and returns whether it counts as newly opened,
        // which means its password is asked. The order is: a path from saved state, then a plan
        // already loaded when no link was given, then the intent's data path, then the
        // LastOpenedFile preference, then a new file.
        private bool openDefaultPlan(Bundle bundle)
        {
            if (bundle != null)
            {
                string restoredFilePath = bundle.GetString("FilePath");
                if (restoredFilePath != null)
                {
                    // The same file as the shared plan means the activity was recreated with the
                    // plan still loaded, so no password is asked again.
                    if (CashFlowPlan.IsAnyInstance() && (restoredFilePath == CashFlowPlan.GetInstance().FileName))
                        return false;   // already openned
                    
                    // Another file, opened here, is a newly opened plan: its password is asked.
                    if (openCATCfile(restoredFilePath, false) != null)
                        return true;
                }
            }
            // With a plan already loaded and no link to open, nothing is read; only the justopened
            // extra, set by startNewPlanActivity, marks that plan as new.
            if (CashFlowPlan.IsAnyInstance() && (this.Intent.Data == null))
            {
                if (this.Intent.GetBooleanExtra("justopened", false))
                {
                    // Cleared on this activity's intent, so a later pass through here with the
                    // same intent reports the plan as already shown.
                    Intent.PutExtra("justopened", false);
                    return true;
                }
                else
                    return false;
            }
            else
            {
                string defCyridorFilePath = "";
                if (this.Intent.Data != null)
                {
                    // Only the path part of the Uri is used, so the scheme and host are dropped
                    // and the path is then checked as a local file by openCATCfile.
                    defCyridorFilePath = this.Intent.Data.Path;
                    
                }
                else
                {   // try to open Db from Preferences
                    ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
                    string lastOpenedFile = prefs.GetString("LastOpenedFile", "");
                    if (lastOpenedFile != "")
                    {
                        defCyridorFilePath = lastOpenedFile;
                    }
                }
                if (defCyridorFilePath == "")
                {
                    // No link and no remembered file: start with a cached or empty new plan.
                    openNewFile();
                }
                else
                {
                    // A path that cannot be read falls back to a new plan; openCATCfile has
                    // already shown a toast with the reason.
                    if (openCATCfile(defCyridorFilePath, false) == null)
                        openNewFile();
                }


                // Every loading branch, including the fallback to a new file, reports a newly
                // opened plan.
                return true;
            }
        }

        // Takes the first free NewFinancePlan name in the data folder and reuses a cache copy
        // saved for that exact path; otherwise it makes an empty plan with that FileName. This
        // method itself writes no file.
        private CashFlowPlan openNewFile()
        {
            string newFilePath = getNewFileNextName();
            // Seek the cached copy
            CashFlowPlan aPlan = readCachedFile(newFilePath);
            if (aPlan == null)
            {
                aPlan = CashFlowPlan.CreateNewInstance();
                aPlan.FileName = newFilePath;
                Toast.MakeText(this, "New CYRIDOR file created: " + aPlan.FileName, ToastLength.Long).Show();
            }
            else
            {
                // The cached plan becomes the shared instance, and the menu is refreshed for its
                // Modified flag.
                CashFlowPlan.SetTheInstance(aPlan);
                updateMainMenu();
                Toast.MakeText(this, "Cached CYRIDOR file opened: " + aPlan.FileName, ToastLength.Long).Show();
            }
            return aPlan;
        }

        // Must run once per activity: createTabs adds four more tabs and bindThePlanToTheActivity
        // adds more handlers each time they are called.
        private void showThePlan()
        {
            // Initialize the main screen with the model data
            createTabs();
            // bind the singleton's main account Current Balance variable to the text label
            bindThePlanToTheActivity();

            m_APlanShown = true;
        }

        private bool isAnyPlanShown()
        {
            return m_APlanShown;
        }

        protected void AddEventButton_Click()
        {
            if (!isAnyPlanShown()) return;

            // Selecting the tab first makes LocalActivityManager.CurrentActivity the events tab,
            // so the cast matches; index 0 is the first tab added in createTabs.
            TabHost.CurrentTab = 0;
            TabEvents tv = (TabEvents)LocalActivityManager.CurrentActivity;
            tv.CreateNewEvent(-1);
        }

        protected void AddRecurrentButton_Click()
        {
            if (!isAnyPlanShown()) return;

            // Index 1 is the recurrent tab, the second one added in createTabs.
            TabHost.CurrentTab = 1;
            TabRecurrent tv = (TabRecurrent)LocalActivityManager.CurrentActivity;
            tv.CreateNewRecurrent();
        }

        protected void AdjustBalanceButton_Click()
        {
            if (!isAnyPlanShown()) return;

            // Balance adjustment is done from the events tab, so the same switch to index 0 is
            // needed before the cast.
            TabHost.CurrentTab = 0;
            TabEvents tv = (TabEvents)LocalActivityManager.CurrentActivity;
            tv.CreateBalanceAdjuster();

        }

        protected void Menu_Click()
        {
            OpenOptionsMenu();
        }


        private void bindThePlanToTheActivity()
        {
            CashFlowPlan plan = CashFlowPlan.GetInstance();

            // The value is shown once now, and the subscription then redraws it on each later
            // change of the main account's balance.
            updateCurBalance();
            plan.MainAccount.OnCurBalanceChange += updateCurBalance;

            plan.OnPlanNameChange += updatePlanName;
            updatePlanName(plan.Name);
        }

        private void updateCurBalance()
        {
            double curBalance = CashFlowPlan.GetInstance().MainAccount.CurrentBalanceDouble;
            this.m_curBalView.Text = DecimalHelper.Number2DisplayString(curBalance);
            // Zero counts as not positive: a balance of 0 shows red with white text, while 0.01
            // shows lime with black text.
            if (curBalance <= 0)
            {
                m_curBalView.SetBackgroundColor(Android.Graphics.Color.Red);
                m_curBalView.SetTextColor(Android.Graphics.Color.White);
            }
            else
            {
                m_curBalView.SetBackgroundColor(Android.Graphics.Color.Lime);
                m_curBalView.SetTextColor(Android.Graphics.Color.Black);
            }
        }

        private string m_AppName = "Cash And The City beta";
        private void updatePlanName(string i_planName)
        {
            // A plan named Budget gives the title "Cash And The City beta - Budget".
            Title = m_AppName + " - " + i_planName;
        }

        // Adds four tabs in fixed order: events (0), recurrent (1), stats (2) and prefs (3). The
        // click handlers, onTabChanged and updateMainMenu all depend on these indices.
        private void createTabs()
        {
            Intent tabIntent;
            int accountIndex;
            TabHost.TabSpec spec;

            // Create tabs for the TabHost
            tabIntent = new Intent(this, typeof(TabEvents));
            // Only the events tab is told which account to list, by the main account's position in
            // the plan's account list.
            accountIndex = CashFlowPlan.GetInstance().Accounts.IndexOf(CashFlowPlan.GetInstance().MainAccount);
            tabIntent.PutExtra("AccountIndex", accountIndex);
            tabIntent.AddFlags(ActivityFlags.NewTask);
            spec = TabHost.NewTabSpec("events");
            spec.SetIndicator(Resources.GetString(Resource.String.TabEventsTitle),
                              Resources.GetDrawable(Resource.Drawable.ic_tab_events));
            spec.SetContent(tabIntent);
            TabHost.AddTab(spec);

            tabIntent = new Intent(this, typeof(TabRecurrent));
            tabIntent.AddFlags(ActivityFlags.NewTask);
            spec = TabHost.NewTabSpec("recurrent");
            spec.SetIndicator(Resources.GetString(Resource.String.TabRecurrentTitle),
                              Resources.GetDrawable(Resource.Drawable.ic_tab_recurrent));
            spec.SetContent(tabIntent);
            TabHost.AddTab(spec);

            tabIntent = new Intent(this, typeof(TabStats));
            tabIntent.AddFlags(ActivityFlags.NewTask);
            spec = TabHost.NewTabSpec("stats");
            spec.SetIndicator(Resources.GetString(Resource.String.TabStatsTitle),
                              Resources.GetDrawable(Resource.Drawable.ic_tab_stats));
            spec.SetContent(tabIntent);
            TabHost.AddTab(spec);

            tabIntent = new Intent(this, typeof(TabPrefs));
            tabIntent.AddFlags(ActivityFlags.NewTask);
            spec = TabHost.NewTabSpec("prefs");
            spec.SetIndicator(Resources.GetString(Resource.String.TabPrefsTitle),
                              Resources.GetDrawable(Resource.Drawable.ic_tab_prefs));
            spec.SetContent(tabIntent);
            TabHost.AddTab(spec);

            TabHost.CurrentTab = 0;

            updateTabsColors();
            // The handler is attached after tab 0 is selected, so the initial selection does not
            // run onTabChanged.
            TabHost.TabChanged += (object sender, TabHost.TabChangeEventArgs e) => onTabChanged();
        }

        void onTabChanged()
        {
            updateTabsColors();
            updateMainMenu();
            // Stats are recalculated each time their tab is shown, so they reflect edits made in
            // the other tabs.
            if (TabHost.CurrentTab == 2)
            {
                TabStats tv = (TabStats)LocalActivityManager.CurrentActivity;
                tv.Recalc();
            }
            else if ( TabHost.CurrentTab == 3 )
            {
                TabPrefs tv = (TabPrefs)LocalActivityManager.CurrentActivity;
                // Removing before adding keeps a single subscription however often the prefs tab
                // is revisited; a change of decimal places then redraws the balance.
                tv.OnDecimalPlacesChange -= updateCurBalance;
                tv.OnDecimalPlacesChange += updateCurBalance;
            }
        }

        void updateTabsColors()
        {
        }

        #endregion

        #region overriden file operation functions
        // Both menu callbacks store the menu, so updateMainMenu can also adjust it later from tab
        // changes and file operations.
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            MenuInflater.Inflate(Resource.Menu.MainMenu, menu);
            m_mainMenu = menu;
            updateMainMenu();
            return true;
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            m_mainMenu = menu;
            updateMainMenu();
            return true;
        }


        void updateMainMenu()
        {
            // files
            if (m_mainMenu != null)
            {
                // Event actions show only on the events tab and stats buttons only on the stats
                // tab; file actions are enabled only while the plan has unsaved changes; help
                // items stay hidden.
                m_mainMenu.SetGroupVisible(Resource.Id.events_menu, TabHost.CurrentTab == 0);
                m_mainMenu.SetGroupVisible(Resource.Id.statsbtns, TabHost.CurrentTab == 2);
                m_mainMenu.SetGroupEnabled(Resource.Id.files_menu, CashFlowPlan.GetInstance().Modified);
                m_mainMenu.SetGroupVisible(Resource.Id.help_menu, false);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Handled items return true; any other id returns false to the platform.
            switch (item.ItemId)
            {
                // files
                case Resource.Id.open_file:
                    openClicked();
                    return true;
                case Resource.Id.new_file:
                    newClicked();
                    return true;
                case Resource.Id.save_file:
                    saveClicked();
                    return true;
                case Resource.Id.save_as_file:
                    saveAsClicked();
                    return true;
                case Resource.Id.rename_file:
                    renameClicked();
                    return true;

                // filters
                case Resource.Id.filter_events:
                    filterClicked();
                    return true;
                case Resource.Id.stat_settings:
                    statSettingsClicked();
                    return true;

                // help
                case Resource.Id.about:
                    aboutClicked();
                    return true;

                default:
                    return false;
            }
        }

        private void openClicked()
        {
            // BrowseFiles starts in open mode at the current file, and its result comes back as
            // request code 0 in OnActivityResult.
            Intent myIntent = new Intent(this, typeof(BrowseFiles));
            myIntent.PutExtra("Mode", "open");
            myIntent.PutExtra("FilePath", CashFlowPlan.GetInstance().FileName);
            myIntent.PutExtra("ext", "cyridor");
            StartActivityForResult(myIntent, 0);
        }

        // Returns the CashAndTheCity folder four levels above the app's external files directory,
        // creating it when missing. For example, /storage/x/Android/data/pkg/files climbs to
        // /storage/x, giving /storage/x/CashAndTheCity.
        private string getCYRIDORDataDir()
        {
            if (m_cyridorDataDir == "")
            {
                m_cyridorDataDir =  this.GetExternalFilesDir(null).ParentFile.ParentFile.ParentFile.ParentFile.Path + "/CashAndTheCity";
            }

            if (File.Exists(m_cyridorDataDir))
                return m_cyridorDataDir;

            DirectoryInfo dirInfo = new DirectoryInfo(m_cyridorDataDir);
            if (dirInfo.Exists)
            {
                return m_cyridorDataDir;
            }
            else
            {   // try to create the folder
                try
                {
                    dirInfo.Create();
                    Toast.MakeText(this, "Folder '" + m_cyridorDataDir + "' created.", ToastLength.Long).Show();
                }
                catch (Exception ex)
                {
                    // On failure only a toast is shown and the path is still returned, so later
                    // reads and writes there report their own errors.
                    Toast.MakeText(this, "Error creating folder '" + m_cyridorDataDir + "':\n" + ex.Message, ToastLength.Long).Show();
                }
                return m_cyridorDataDir;
            }
        }

        // Tries NewFinancePlan, then NewFinancePlan2, NewFinancePlan3 and so on until no file
        // exists. Because i starts at 1 and is incremented before use, no name ever carries the
        // number 1.
        private string getNewFileNextName()
        {
            string fileName = "NewFinancePlan";
            string filePath = getCYRIDORDataDir() + Path.DirectorySeparatorChar + fileName + SaverReader.AppDocExtension;
            int i = 1;
            while (File.Exists(filePath))
            {
                ++i;
                filePath = getCYRIDORDataDir() + Path.DirectorySeparatorChar + fileName + i + SaverReader.AppDocExtension;
            }
            return filePath;
        }
        
        private void newClicked()
        {
            // The new plan replaces the current one by restarting the activity rather than
            // rebuilding the tabs in place.
            CashFlowPlan newPlan = openNewFile();
            startNewPlanActivity(newPlan);
        }

        private void startNewPlanActivity(CashFlowPlan newPlan)
        {
            // Restarting the whole program
            this.Finish();
            // Assign the new plan instance to the Shared Instance
            // The variable must be assigned right before creating the new activity
            // because OnCreate() of the new activity calls CashFlowPlan.GetInstance().
            CashFlowPlan.SetTheInstance(newPlan);
            // Set the preferences to load the new plan
            updateAppSettings();
            // justopened makes openDefaultPlan in the new activity return true, so a plan with a
            // password asks for it.
            Intent i = new Intent(this, typeof(MainActivity));
            i.PutExtra("justopened", true);
            this.StartActivity(i);
        }

        private void saveClicked()
        {
            if (!isAnyPlanShown()) return;
            // Returns without saving while no plan is shown, for example while the password screen
            // is still pending.
            saveCATCfile();
        }

        private void saveAsClicked()
        {
            if (!isAnyPlanShown()) return;
            // BrowseFiles starts in save mode, and the chosen path comes back as request code 1.
            Intent myIntent = new Intent(this, typeof(BrowseFiles));
            myIntent.PutExtra("Mode", "save");
            myIntent.PutExtra("FilePath", CashFlowPlan.GetInstance().FileName);
            myIntent.PutExtra("ext", "cyridor");
            StartActivityForResult(myIntent, 1);
        }

        private void renameClicked()
        {
            if (!isAnyPlanShown()) return;
            if (m_renameDialog == null)
            {
                m_renameDialog = new AlertDialog.Builder(this);

                m_renameDialog.SetPositiveButton("OK", null as System.EventHandler<DialogClickEventArgs>);
                m_renameDialog.SetCancelable(true);
                m_renameDialog.SetTitle("Rename file");
                m_renameDialog.SetMessage("New file name:");
            }

            // A new EditText is made on each call, set into the shared builder and filled with the
            // plan name without its extension.
            EditText fileNameEdit = new EditText(this);
            fileNameEdit.Text = CashFlowPlan.GetInstance().NameNoExt;
            m_renameDialog.SetView(fileNameEdit);

            AlertDialog theDialog = m_renameDialog.Create();
            theDialog.Show();

            // The OK button's Click is hooked after Show because the dialog's buttons exist only
            // then; the handler given to the builder is null.
            Button okBtn = theDialog.GetButton((int)DialogButtonType.Positive);
            okBtn.Click += (sender, args) =>
                {
                    // The plan is renamed first, then its new path is stored as LastOpenedFile
                    // before the dialog closes.
                    CashFlowPlan.GetInstance().Rename(fileNameEdit.Text);
                    updateAppSettings();
                    theDialog.Dismiss();
                };
        }


        private void filterClicked()
        {
            if (!isAnyPlanShown()) return;
            // Filtering belongs to the events tab, so it is selected before the cast.
            TabHost.CurrentTab = 0;
            TabEvents tv = (TabEvents)LocalActivityManager.CurrentActivity;
            tv.ShowFilter();
        }

        private void statSettingsClicked()
        {
            if (!isAnyPlanShown()) return;
            // Index 2 is the stats tab; selecting it runs onTabChanged, which recalculates before
            // the settings open.
            TabHost.CurrentTab = 2;
            TabStats tv = (TabStats)LocalActivityManager.CurrentActivity;
            tv.ShowSettings();
        }

        private void checkPassword()
        {
            // The result comes back as request code 2; only Ok shows the plan, and any other
            // result leaves the screen without tabs.
            Intent myIntent = new Intent(this, typeof(CheckPsw));
            StartActivityForResult(myIntent, 2);
        }

        // Result of the Open Activity
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Request codes: 0 is open from BrowseFiles, 1 is save-as from BrowseFiles, 2 is the
            // password check.
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case 0:
                    if (resultCode == Result.Ok)
                    {
                        // Passing true restarts the activity with the chosen plan.
                        openCATCfile(data.GetStringExtra("FilePath"), true);
                    }
                    break;
                case 1:
                    if (resultCode == Result.Ok)
                    {
                        // FileName is changed before saving so the plan is written to the chosen
                        // path, and updateAppSettings then remembers that path; a failed save
                        // keeps the old one.
                        string oldFileName = CashFlowPlan.GetInstance().FileName;
                        CashFlowPlan.GetInstance().FileName = data.GetStringExtra("FilePath");
                        if (saveCATCfile())
                            Toast.MakeText(this, "Saved as '" + CashFlowPlan.GetInstance().FileName + "'", ToastLength.Long).Show();
                        else
                            CashFlowPlan.GetInstance().FileName = oldFileName;
                    }
                    break;
                case 2:
                    if (resultCode == Result.Ok)
                    {
                        showThePlan();
                    }
                    break;
            }
        }

        // Returns either the original file or its cached version if exists and there have no modifications to the original file
        private CashFlowPlan readOriginalOrCachedFile(string origFilePath)
        {
            // The cache path uses only the file name, so /sdcard/CashAndTheCity/Home.cyridor maps
            // to cache.Home.cyridor in the app's external files directory.
            string cacheFilePath = getCacheFilePath(this, origFilePath);
            if (File.Exists(cacheFilePath))
            {
                CashFlowPlan planFromCache = SaverReader.ReadCopy(cacheFilePath);
                // Two plans with the same file name in different folders share one cache file;
                // OriginalFileName tells them apart.
                if (planFromCache.OriginalFileName == origFilePath)
                {
                    DateTime origTime = File.GetLastWriteTime(origFilePath);
                    DateTime cacheTime = File.GetLastWriteTime(cacheFilePath);
                    // The cache is used only when written strictly later than the original: an
                    // original at 10:00 and a cache at 10:05 gives the cache, while equal times
                    // give the original.
                    if (cacheTime > origTime)
                        return planFromCache;
                }
            }

            return SaverReader.Read(origFilePath);
        }

        // Returns the cached version if exists
        private CashFlowPlan readCachedFile(string origFilePath)
        {
            string cacheFilePath = getCacheFilePath(this, origFilePath);
            if (File.Exists(cacheFilePath))
            {
                CashFlowPlan planFromCache = SaverReader.ReadCopy(cacheFilePath);
                // Unlike readOriginalOrCachedFile, there is no time check, because this serves
                // new-file names whose original need not exist.
                if (planFromCache.OriginalFileName == origFilePath)
                {
                    return planFromCache;
                }
            }
            return null;
        }
        
        // Loads a plan from an existing path, preferring a newer cache copy. With startNewActivity
        // it restarts the activity with the plan; otherwise the plan just becomes the shared
        // instance. Returns null when the file is missing or cannot be read, and shows a toast in
        // both cases.
        private CashFlowPlan openCATCfile(string filePath, bool startNewActivity)
        {
            CashFlowPlan newPlan = null;
            if (File.Exists(filePath))
            {
                try
                {
                    newPlan = readOriginalOrCachedFile(filePath);
                    if (startNewActivity)
                        startNewPlanActivity(newPlan);
                    else
                    {
                        CashFlowPlan.SetTheInstance(newPlan);
                        Toast.MakeText(this, "Existing CYRIDOR file opened: " + CashFlowPlan.GetInstance().FileName, ToastLength.Long).Show();
                    }
                }
                catch (Exception ex)
                {
                    Toast.MakeText(this, "Error while opening file '" + filePath + "':\n" + ex.Message, ToastLength.Long).Show();
                }
            }
            else
                Toast.MakeText(this, "File '" + filePath + "' does not exist.", ToastLength.Long).Show();

            // Runs on every path, including failures, so the file actions match the current plan's
            // Modified flag.
            updateMainMenu();
            return newPlan;
        }
            
        // Saves the working copy of the plan; false when saving failed
        private static bool savePlanInstance(Context context)
        {
            // autoBackup is true when the preference was never set.
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            // Get the backup preferences
            bool isAutoBackup = prefs.GetBoolean("autoBackup", true);
            // Save the original file
            try
            {
                CashFlowPlan.GetInstance().Save(isAutoBackup);
            }
            catch (Exception ex)
            {
                Toast.MakeText(context, "Error while saving file '" + CashFlowPlan.GetInstance().FileName + "':\n" + ex.Message, ToastLength.Long).Show();
                // The error is shown here, so callers only need the false result.
                return false;
            }
            return true;
        }
        
        // Returns the autocache file path for the supplied original file path
        private static string getCacheFilePath(Context context, string origFilePath)
        {
            // Get just the file name without the path
            string fileName = Path.GetFileName(origFilePath);
            // Construct and return the path of the cache file
            return context.GetExternalFilesDir(null).AbsolutePath + "/cache." + fileName;
        }

        // Saves the cached version of the working copy of the plan
        public static void SaveInstanceCache(Context context)
        {
            // Get the "Save Changes Automatically" preference
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            // autoSave is false when never set, so by default the cache branch runs.
            bool isAutoSave = prefs.GetBoolean("autoSave", false);
            // Decide whether to copy or save the original file
            if (isAutoSave)
            {
                // With autoSave on, the plan itself is saved and no cache copy is written;
                // savePlanInstance shows any error.
                savePlanInstance(context);
            }
            else
            {
                // Save the cache file
                string cacheFilePath = getCacheFilePath(context, CashFlowPlan.GetInstance().FileName);
                try
                {
                    CashFlowPlan.GetInstance().SaveCopy(cacheFilePath);
                }
                catch (Exception ex)
                {
                    // A failed cache write is shown but not reported to the caller.
                    Toast.MakeText(context, "Error while saving temp file '" + cacheFilePath + "':\n" + ex.Message, ToastLength.Long).Show();
                }

            }
        }

        // Saves the original file with or without backup
        // Updates the preferences
        // Updates the menu
        // Returns false, and changes nothing, when saving failed
        private bool saveCATCfile()
        {
            // On failure neither LastOpenedFile nor the menu changes.
            if (!savePlanInstance(this))
                return false;
            updateAppSettings();
            updateMainMenu();
            return true;
        }

        private void updateAppSettings()
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);

            ISharedPreferencesEditor editor = prefs.Edit();
            // Commit writes synchronously, so the path is stored before a following Finish or
            // restart reads it.
            editor.PutString("LastOpenedFile", CashFlowPlan.GetInstance().FileName);
            editor.Commit();
        }

        AlertDialog.Builder aboutDlgBuilder = null;
        private void aboutClicked()
        {
            // The builder is made once per activity and reused; it keeps this activity as its
            // Context.
            if (aboutDlgBuilder == null)
            {
                aboutDlgBuilder = new AlertDialog.Builder(this);
                aboutDlgBuilder.SetIcon(Resource.Drawable.cyridor64);
                aboutDlgBuilder.SetTitle("About");
                aboutDlgBuilder.SetMessage("Cash And The City for Android,\n Copyright 2015, Example Mobile Studio");

                aboutDlgBuilder.SetPositiveButton("OK", null as IDialogInterfaceOnClickListener);
                aboutDlgBuilder.SetCancelable(true);
            }

            aboutDlgBuilder.Show();
        }

        #endregion

        #region events handling
        public override void OnBackPressed()
        {
            // With unsaved changes, Back first asks for confirmation: Yes saves and then closes,
            // No closes without saving.
            if (CashFlowPlan.GetInstance().Modified)
            {
                msgBox.ShowConfirmation(this, "Confirm", "Save changes before exit?", onBackYes, onBackNo);
            }
            else
                base.OnBackPressed();
        }

        void onBackYes(object sender, DialogClickEventArgs e)
        {
            // The save runs before Finish so the file and the last-opened preference are written
            // while the activity is still alive; a failed save keeps the app open.
            if (saveCATCfile())
                this.Finish();   // close the app
        }
        void onBackNo(object sender, DialogClickEventArgs e)
        {
            this.Finish();   // close the app
        }
        // Shared dialog helper, used by OnBackPressed for the save-before-exit question.
        protected MessageBox msgBox = new MessageBox();

        #endregion
        
    }
}
