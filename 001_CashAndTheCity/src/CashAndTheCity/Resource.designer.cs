#pragma warning disable 1591

namespace CashAndTheCity {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::CashFlowPlanner.Resource.String.STR_AboutTitle = global::CashAndTheCity.Resource.String.STR_AboutTitle;
			global::CashFlowPlanner.Resource.String.STR_AboutVersion = global::CashAndTheCity.Resource.String.STR_AboutVersion;
			global::CashFlowPlanner.Resource.String.STR_AboutVersionFreeware = global::CashAndTheCity.Resource.String.STR_AboutVersionFreeware;
			global::CashFlowPlanner.Resource.String.STR_AddEventTypeTitle = global::CashAndTheCity.Resource.String.STR_AddEventTypeTitle;
			global::CashFlowPlanner.Resource.String.STR_AddNewEventTitle = global::CashAndTheCity.Resource.String.STR_AddNewEventTitle;
			global::CashFlowPlanner.Resource.String.STR_AddNewRecEventTitle = global::CashAndTheCity.Resource.String.STR_AddNewRecEventTitle;
			global::CashFlowPlanner.Resource.String.STR_AdjustBalanceTitle = global::CashAndTheCity.Resource.String.STR_AdjustBalanceTitle;
			global::CashFlowPlanner.Resource.String.STR_AdjustingBalanceDescr = global::CashAndTheCity.Resource.String.STR_AdjustingBalanceDescr;
			global::CashFlowPlanner.Resource.String.STR_Adjustment = global::CashAndTheCity.Resource.String.STR_Adjustment;
			global::CashFlowPlanner.Resource.String.STR_AppLongName = global::CashAndTheCity.Resource.String.STR_AppLongName;
			global::CashFlowPlanner.Resource.String.STR_AppProLongName = global::CashAndTheCity.Resource.String.STR_AppProLongName;
			global::CashFlowPlanner.Resource.String.STR_Balance = global::CashAndTheCity.Resource.String.STR_Balance;
			global::CashFlowPlanner.Resource.String.STR_CantExportToCSV = global::CashAndTheCity.Resource.String.STR_CantExportToCSV;
			global::CashFlowPlanner.Resource.String.STR_CantExportToExcel = global::CashAndTheCity.Resource.String.STR_CantExportToExcel;
			global::CashFlowPlanner.Resource.String.STR_CantImportFromExcel = global::CashAndTheCity.Resource.String.STR_CantImportFromExcel;
			global::CashFlowPlanner.Resource.String.STR_CantOpenFileMsg = global::CashAndTheCity.Resource.String.STR_CantOpenFileMsg;
			global::CashFlowPlanner.Resource.String.STR_ChangesWillBeLost = global::CashAndTheCity.Resource.String.STR_ChangesWillBeLost;
			global::CashFlowPlanner.Resource.String.STR_Confirm = global::CashAndTheCity.Resource.String.STR_Confirm;
			global::CashFlowPlanner.Resource.String.STR_Date = global::CashAndTheCity.Resource.String.STR_Date;
			global::CashFlowPlanner.Resource.String.STR_DefaultExpenseTypes = global::CashAndTheCity.Resource.String.STR_DefaultExpenseTypes;
			global::CashFlowPlanner.Resource.String.STR_DefaultIncomeTypes = global::CashAndTheCity.Resource.String.STR_DefaultIncomeTypes;
			global::CashFlowPlanner.Resource.String.STR_DefaultMainAccountName = global::CashAndTheCity.Resource.String.STR_DefaultMainAccountName;
			global::CashFlowPlanner.Resource.String.STR_DeleteSelEventQn = global::CashAndTheCity.Resource.String.STR_DeleteSelEventQn;
			global::CashFlowPlanner.Resource.String.STR_DeleteSelRecEventQn = global::CashAndTheCity.Resource.String.STR_DeleteSelRecEventQn;
			global::CashFlowPlanner.Resource.String.STR_DeleteSelTransTypeQn = global::CashAndTheCity.Resource.String.STR_DeleteSelTransTypeQn;
			global::CashFlowPlanner.Resource.String.STR_EditAdjustBalanceTitle = global::CashAndTheCity.Resource.String.STR_EditAdjustBalanceTitle;
			global::CashFlowPlanner.Resource.String.STR_EditEventTitle = global::CashAndTheCity.Resource.String.STR_EditEventTitle;
			global::CashFlowPlanner.Resource.String.STR_EditEventTypeTitle = global::CashAndTheCity.Resource.String.STR_EditEventTypeTitle;
			global::CashFlowPlanner.Resource.String.STR_EditRecEventTitle = global::CashAndTheCity.Resource.String.STR_EditRecEventTitle;
			global::CashFlowPlanner.Resource.String.STR_Error = global::CashAndTheCity.Resource.String.STR_Error;
			global::CashFlowPlanner.Resource.String.STR_ErrorAdjustingBalanceTitle = global::CashAndTheCity.Resource.String.STR_ErrorAdjustingBalanceTitle;
			global::CashFlowPlanner.Resource.String.STR_ErrorCannotDeleteEventType = global::CashAndTheCity.Resource.String.STR_ErrorCannotDeleteEventType;
			global::CashFlowPlanner.Resource.String.STR_ErrorCannotLock = global::CashAndTheCity.Resource.String.STR_ErrorCannotLock;
			global::CashFlowPlanner.Resource.String.STR_ErrorConfirmingPassword = global::CashAndTheCity.Resource.String.STR_ErrorConfirmingPassword;
			global::CashFlowPlanner.Resource.String.STR_ErrorDateIsTooFar = global::CashAndTheCity.Resource.String.STR_ErrorDateIsTooFar;
			global::CashFlowPlanner.Resource.String.STR_ErrorEditingEvent = global::CashAndTheCity.Resource.String.STR_ErrorEditingEvent;
			global::CashFlowPlanner.Resource.String.STR_ErrorEmptyPassword = global::CashAndTheCity.Resource.String.STR_ErrorEmptyPassword;
			global::CashFlowPlanner.Resource.String.STR_ErrorEventTypeExists = global::CashAndTheCity.Resource.String.STR_ErrorEventTypeExists;
			global::CashFlowPlanner.Resource.String.STR_ErrorNoAmount = global::CashAndTheCity.Resource.String.STR_ErrorNoAmount;
			global::CashFlowPlanner.Resource.String.STR_ErrorNoBalance = global::CashAndTheCity.Resource.String.STR_ErrorNoBalance;
			global::CashFlowPlanner.Resource.String.STR_ErrorNoEventType = global::CashAndTheCity.Resource.String.STR_ErrorNoEventType;
			global::CashFlowPlanner.Resource.String.STR_ErrorPeriodNotSpecified = global::CashAndTheCity.Resource.String.STR_ErrorPeriodNotSpecified;
			global::CashFlowPlanner.Resource.String.STR_ErrorTooOldDate = global::CashAndTheCity.Resource.String.STR_ErrorTooOldDate;
			global::CashFlowPlanner.Resource.String.STR_ErrorUntilEarlierFirst = global::CashAndTheCity.Resource.String.STR_ErrorUntilEarlierFirst;
			global::CashFlowPlanner.Resource.String.STR_Expense = global::CashAndTheCity.Resource.String.STR_Expense;
			global::CashFlowPlanner.Resource.String.STR_ExpenseStatistics = global::CashAndTheCity.Resource.String.STR_ExpenseStatistics;
			global::CashFlowPlanner.Resource.String.STR_Expenses = global::CashAndTheCity.Resource.String.STR_Expenses;
			global::CashFlowPlanner.Resource.String.STR_FileChangedSaveIt = global::CashAndTheCity.Resource.String.STR_FileChangedSaveIt;
			global::CashFlowPlanner.Resource.String.STR_FileWasChanged = global::CashAndTheCity.Resource.String.STR_FileWasChanged;
			global::CashFlowPlanner.Resource.String.STR_FilterCountLabel = global::CashAndTheCity.Resource.String.STR_FilterCountLabel;
			global::CashFlowPlanner.Resource.String.STR_ID = global::CashAndTheCity.Resource.String.STR_ID;
			global::CashFlowPlanner.Resource.String.STR_Income = global::CashAndTheCity.Resource.String.STR_Income;
			global::CashFlowPlanner.Resource.String.STR_IncomeStatistics = global::CashAndTheCity.Resource.String.STR_IncomeStatistics;
			global::CashFlowPlanner.Resource.String.STR_Incomes = global::CashAndTheCity.Resource.String.STR_Incomes;
			global::CashFlowPlanner.Resource.String.STR_LabelEachDay = global::CashAndTheCity.Resource.String.STR_LabelEachDay;
			global::CashFlowPlanner.Resource.String.STR_LabelSelectPeriod = global::CashAndTheCity.Resource.String.STR_LabelSelectPeriod;
			global::CashFlowPlanner.Resource.String.STR_MovingBalance = global::CashAndTheCity.Resource.String.STR_MovingBalance;
			global::CashFlowPlanner.Resource.String.STR_MsgRestartProgram = global::CashAndTheCity.Resource.String.STR_MsgRestartProgram;
			global::CashFlowPlanner.Resource.String.STR_NewEventTypeItem = global::CashAndTheCity.Resource.String.STR_NewEventTypeItem;
			global::CashFlowPlanner.Resource.String.STR_NewVersionAvailable = global::CashAndTheCity.Resource.String.STR_NewVersionAvailable;
			global::CashFlowPlanner.Resource.String.STR_NoNewVersion = global::CashAndTheCity.Resource.String.STR_NoNewVersion;
			global::CashFlowPlanner.Resource.String.STR_PeriodDay = global::CashAndTheCity.Resource.String.STR_PeriodDay;
			global::CashFlowPlanner.Resource.String.STR_PeriodFourWeeks = global::CashAndTheCity.Resource.String.STR_PeriodFourWeeks;
			global::CashFlowPlanner.Resource.String.STR_PeriodHalfYear = global::CashAndTheCity.Resource.String.STR_PeriodHalfYear;
			global::CashFlowPlanner.Resource.String.STR_PeriodMonth = global::CashAndTheCity.Resource.String.STR_PeriodMonth;
			global::CashFlowPlanner.Resource.String.STR_PeriodQuarter = global::CashAndTheCity.Resource.String.STR_PeriodQuarter;
			global::CashFlowPlanner.Resource.String.STR_PeriodThreeWeeks = global::CashAndTheCity.Resource.String.STR_PeriodThreeWeeks;
			global::CashFlowPlanner.Resource.String.STR_PeriodTwoMonths = global::CashAndTheCity.Resource.String.STR_PeriodTwoMonths;
			global::CashFlowPlanner.Resource.String.STR_PeriodTwoWeeks = global::CashAndTheCity.Resource.String.STR_PeriodTwoWeeks;
			global::CashFlowPlanner.Resource.String.STR_PeriodWeek = global::CashAndTheCity.Resource.String.STR_PeriodWeek;
			global::CashFlowPlanner.Resource.String.STR_PeriodYear = global::CashAndTheCity.Resource.String.STR_PeriodYear;
			global::CashFlowPlanner.Resource.String.STR_Rec_CreatedEvents = global::CashAndTheCity.Resource.String.STR_Rec_CreatedEvents;
			global::CashFlowPlanner.Resource.String.STR_Rec_DailyEvent = global::CashAndTheCity.Resource.String.STR_Rec_DailyEvent;
			global::CashFlowPlanner.Resource.String.STR_Rec_DetailsFormat = global::CashAndTheCity.Resource.String.STR_Rec_DetailsFormat;
			global::CashFlowPlanner.Resource.String.STR_Rec_EventsToCreate = global::CashAndTheCity.Resource.String.STR_Rec_EventsToCreate;
			global::CashFlowPlanner.Resource.String.STR_Rec_EventsToDelete = global::CashAndTheCity.Resource.String.STR_Rec_EventsToDelete;
			global::CashFlowPlanner.Resource.String.STR_Rec_EventsToDiscard = global::CashAndTheCity.Resource.String.STR_Rec_EventsToDiscard;
			global::CashFlowPlanner.Resource.String.STR_Rec_EventsToReCreate = global::CashAndTheCity.Resource.String.STR_Rec_EventsToReCreate;
			global::CashFlowPlanner.Resource.String.STR_Rec_PassedEvents = global::CashAndTheCity.Resource.String.STR_Rec_PassedEvents;
			global::CashFlowPlanner.Resource.String.STR_Rec_PeriodNotSpecified = global::CashAndTheCity.Resource.String.STR_Rec_PeriodNotSpecified;
			global::CashFlowPlanner.Resource.String.STR_RecurrentLinkToolTip = global::CashAndTheCity.Resource.String.STR_RecurrentLinkToolTip;
			global::CashFlowPlanner.Resource.String.STR_StatsByMonth = global::CashAndTheCity.Resource.String.STR_StatsByMonth;
			global::CashFlowPlanner.Resource.String.STR_UnknownExpense = global::CashAndTheCity.Resource.String.STR_UnknownExpense;
			global::CashFlowPlanner.Resource.String.STR_UnknownIncome = global::CashAndTheCity.Resource.String.STR_UnknownIncome;
			global::CashFlowPlanner.Resource.String.STR_UnlockTheFileQn = global::CashAndTheCity.Resource.String.STR_UnlockTheFileQn;
			global::CashFlowPlanner.Resource.String.STR_UnlockingTheFileTitle = global::CashAndTheCity.Resource.String.STR_UnlockingTheFileTitle;
			global::CashFlowPlanner.Resource.String.STR_Warning = global::CashAndTheCity.Resource.String.STR_Warning;
			global::CashFlowPlanner.Resource.String.STR_WorksheetEvents = global::CashAndTheCity.Resource.String.STR_WorksheetEvents;
			global::CashFlowPlanner.Resource.String.STR_WorksheetRecurrent = global::CashAndTheCity.Resource.String.STR_WorksheetRecurrent;
		}
		
		public class Array {
			
			// aapt resource value: 0x7f060002
			public const int decimalValues = 2131099650;
			
			// aapt resource value: 0x7f060000
			public const int languageTitles = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int languageValues = 2131099649;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int CYRIDOR = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int CYRIDOR_file = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int CYRIDOR_file_small = 2130837506;
			
			// aapt resource value: 0x7f02000c
			public const int appdoc = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int cyridor64 = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int docfile = 2130837518;
			
			// aapt resource value: 0x7f020003
			public const int file = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int folder = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int ic_tab_Events = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int ic_tab_Prefs = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int ic_tab_Recurrent = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int ic_tab_Stats = 2130837512;
			
			// aapt resource value: 0x7f02000f
			public const int ic_tab_events = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int ic_tab_prefs = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int ic_tab_recurrent = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int ic_tab_stats = 2130837522;
			
			// aapt resource value: 0x7f020009
			public const int tab_indicator_v4 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int tab_selected_v4 = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int tab_unselected_v4 = 2130837515;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f09000c
			public const int AmountLabel = 2131296268;
			
			// aapt resource value: 0x7f090002
			public const int BalanceLabel = 2131296258;
			
			// aapt resource value: 0x7f090067
			public const int CheckPswOKButton = 2131296359;
			
			// aapt resource value: 0x7f090000
			public const int DateLabel = 2131296256;
			
			// aapt resource value: 0x7f090013
			public const int DescrLabel = 2131296275;
			
			// aapt resource value: 0x7f09004b
			public const int FromDateLabel = 2131296331;
			
			// aapt resource value: 0x7f09002d
			public const int MinAmountLabel = 2131296301;
			
			// aapt resource value: 0x7f090068
			public const int PeriodSpinner = 2131296360;
			
			// aapt resource value: 0x7f09000a
			public const int PswLabel = 2131296266;
			
			// aapt resource value: 0x7f090069
			public const int RecDetailsView = 2131296361;
			
			// aapt resource value: 0x7f090022
			public const int SearchLabel = 2131296290;
			
			// aapt resource value: 0x7f09004e
			public const int ToDateLabel = 2131296334;
			
			// aapt resource value: 0x7f090011
			public const int TypeLabel = 2131296273;
			
			// aapt resource value: 0x7f090064
			public const int about = 2131296356;
			
			// aapt resource value: 0x7f09006a
			public const int addEventButton = 2131296362;
			
			// aapt resource value: 0x7f09006b
			public const int addRecurrentButton = 2131296363;
			
			// aapt resource value: 0x7f09006c
			public const int adjustBalanceButton = 2131296364;
			
			// aapt resource value: 0x7f09006d
			public const int adjustmentsCheckBox = 2131296365;
			
			// aapt resource value: 0x7f09006e
			public const int amountEdit = 2131296366;
			
			// aapt resource value: 0x7f09006f
			public const int amountView = 2131296367;
			
			// aapt resource value: 0x7f090070
			public const int balanceEdit = 2131296368;
			
			// aapt resource value: 0x7f090071
			public const int balanceView = 2131296369;
			
			// aapt resource value: 0x7f09001f
			public const int btnAdd = 2131296287;
			
			// aapt resource value: 0x7f09002f
			public const int btnAddEvent = 2131296303;
			
			// aapt resource value: 0x7f090030
			public const int btnAddRecurrent = 2131296304;
			
			// aapt resource value: 0x7f090031
			public const int btnAdjustBalance = 2131296305;
			
			// aapt resource value: 0x7f090001
			public const int btnDate = 2131296257;
			
			// aapt resource value: 0x7f090010
			public const int btnExpense = 2131296272;
			
			// aapt resource value: 0x7f090036
			public const int btnFirstDate = 2131296310;
			
			// aapt resource value: 0x7f090025
			public const int btnFromDate = 2131296293;
			
			// aapt resource value: 0x7f09003e
			public const int btnFutureOnly = 2131296318;
			
			// aapt resource value: 0x7f09000e
			public const int btnIncExp = 2131296270;
			
			// aapt resource value: 0x7f09000f
			public const int btnIncome = 2131296271;
			
			// aapt resource value: 0x7f090006
			public const int btnOK = 2131296262;
			
			// aapt resource value: 0x7f09003f
			public const int btnPastFuture = 2131296319;
			
			// aapt resource value: 0x7f090004
			public const int btnSave = 2131296260;
			
			// aapt resource value: 0x7f09002b
			public const int btnSelExpenses = 2131296299;
			
			// aapt resource value: 0x7f090029
			public const int btnSelIncomes = 2131296297;
			
			// aapt resource value: 0x7f090027
			public const int btnToDate = 2131296295;
			
			// aapt resource value: 0x7f090037
			public const int btnUntilDate = 2131296311;
			
			// aapt resource value: 0x7f09004d
			public const int chk1stJan = 2131296333;
			
			// aapt resource value: 0x7f090050
			public const int chk31stDec = 2131296336;
			
			// aapt resource value: 0x7f09002c
			public const int chkAdjustments = 2131296300;
			
			// aapt resource value: 0x7f09002a
			public const int chkExpenses = 2131296298;
			
			// aapt resource value: 0x7f090026
			public const int chkFarthest = 2131296294;
			
			// aapt resource value: 0x7f090021
			public const int chkFilterOn = 2131296289;
			
			// aapt resource value: 0x7f09004c
			public const int chkFromToday = 2131296332;
			
			// aapt resource value: 0x7f090028
			public const int chkIncomes = 2131296296;
			
			// aapt resource value: 0x7f090024
			public const int chkOldest = 2131296292;
			
			// aapt resource value: 0x7f09004f
			public const int chkToToday = 2131296335;
			
			// aapt resource value: 0x7f090057
			public const int createCopy = 2131296343;
			
			// aapt resource value: 0x7f090032
			public const int curBalLabel = 2131296306;
			
			// aapt resource value: 0x7f090033
			public const int curBalValue = 2131296307;
			
			// aapt resource value: 0x7f090072
			public const int dateBtn = 2131296370;
			
			// aapt resource value: 0x7f090073
			public const int dateView = 2131296371;
			
			// aapt resource value: 0x7f090074
			public const int dayOfWeekView = 2131296372;
			
			// aapt resource value: 0x7f090058
			public const int deleteEvent = 2131296344;
			
			// aapt resource value: 0x7f090066
			public const int deleteRecurrent = 2131296358;
			
			// aapt resource value: 0x7f090075
			public const int descrEdit = 2131296373;
			
			// aapt resource value: 0x7f090076
			public const int descrView = 2131296374;
			
			// aapt resource value: 0x7f09000d
			public const int editAmount = 2131296269;
			
			// aapt resource value: 0x7f090003
			public const int editBalance = 2131296259;
			
			// aapt resource value: 0x7f090014
			public const int editDescr = 2131296276;
			
			// aapt resource value: 0x7f090053
			public const int editEvent = 2131296339;
			
			// aapt resource value: 0x7f09002e
			public const int editMinAmount = 2131296302;
			
			// aapt resource value: 0x7f09003b
			public const int editOccur = 2131296315;
			
			// aapt resource value: 0x7f09000b
			public const int editPassword = 2131296267;
			
			// aapt resource value: 0x7f09003a
			public const int editPeriod = 2131296314;
			
			// aapt resource value: 0x7f090054
			public const int editRecurrent = 2131296340;
			
			// aapt resource value: 0x7f090065
			public const int editRecurrent2 = 2131296357;
			
			// aapt resource value: 0x7f090023
			public const int editSearch = 2131296291;
			
			// aapt resource value: 0x7f090012
			public const int editType = 2131296274;
			
			// aapt resource value: 0x7f09001d
			public const int eventAmount = 2131296285;
			
			// aapt resource value: 0x7f09001e
			public const int eventBalance = 2131296286;
			
			// aapt resource value: 0x7f090017
			public const int eventDate = 2131296279;
			
			// aapt resource value: 0x7f09001b
			public const int eventDescr = 2131296283;
			
			// aapt resource value: 0x7f090077
			public const int eventListView = 2131296375;
			
			// aapt resource value: 0x7f09001a
			public const int eventType = 2131296282;
			
			// aapt resource value: 0x7f090078
			public const int eventTypeNameTextView = 2131296376;
			
			// aapt resource value: 0x7f090079
			public const int eventTypeSpinner = 2131296377;
			
			// aapt resource value: 0x7f090018
			public const int eventWeekDay = 2131296280;
			
			// aapt resource value: 0x7f09007a
			public const int events_menu = 2131296378;
			
			// aapt resource value: 0x7f09007b
			public const int expense = 2131296379;
			
			// aapt resource value: 0x7f09007c
			public const int expensesTypeButton = 2131296380;
			
			// aapt resource value: 0x7f09007d
			public const int fileIcon = 2131296381;
			
			// aapt resource value: 0x7f09007e
			public const int fileListView = 2131296382;
			
			// aapt resource value: 0x7f09007f
			public const int fileName = 2131296383;
			
			// aapt resource value: 0x7f090080
			public const int fileNameSaveButton = 2131296384;
			
			// aapt resource value: 0x7f090081
			public const int fileNameText = 2131296385;
			
			// aapt resource value: 0x7f090008
			public const int file_picker_image = 2131296264;
			
			// aapt resource value: 0x7f090009
			public const int file_picker_text = 2131296265;
			
			// aapt resource value: 0x7f090082
			public const int files_menu = 2131296386;
			
			// aapt resource value: 0x7f090060
			public const int filterMenuItem = 2131296352;
			
			// aapt resource value: 0x7f090083
			public const int filter_events = 2131296387;
			
			// aapt resource value: 0x7f090084
			public const int firstDateButton = 2131296388;
			
			// aapt resource value: 0x7f090034
			public const int firstDateLabel = 2131296308;
			
			// aapt resource value: 0x7f090085
			public const int fromDateButton = 2131296389;
			
			// aapt resource value: 0x7f090086
			public const int fromJanCheckBox = 2131296390;
			
			// aapt resource value: 0x7f090087
			public const int fromTodayCheckBox = 2131296391;
			
			// aapt resource value: 0x7f090088
			public const int fromView = 2131296392;
			
			// aapt resource value: 0x7f090089
			public const int help_menu = 2131296393;
			
			// aapt resource value: 0x7f09008a
			public const int income = 2131296394;
			
			// aapt resource value: 0x7f09008b
			public const int incomesTypeButton = 2131296395;
			
			// aapt resource value: 0x7f090016
			public const int layEventDate = 2131296278;
			
			// aapt resource value: 0x7f090019
			public const int layEventTexts = 2131296281;
			
			// aapt resource value: 0x7f09001c
			public const int layEventValues = 2131296284;
			
			// aapt resource value: 0x7f090048
			public const int layRecDates = 2131296328;
			
			// aapt resource value: 0x7f090042
			public const int layRecTexts = 2131296322;
			
			// aapt resource value: 0x7f090045
			public const int layRecValues = 2131296325;
			
			// aapt resource value: 0x7f090020
			public const int lstEventTypes = 2131296288;
			
			// aapt resource value: 0x7f090051
			public const int lstEvents = 2131296337;
			
			// aapt resource value: 0x7f090007
			public const int lstFiles = 2131296263;
			
			// aapt resource value: 0x7f090015
			public const int lstItemEvent = 2131296277;
			
			// aapt resource value: 0x7f090041
			public const int lstItemRecurrent = 2131296321;
			
			// aapt resource value: 0x7f090052
			public const int lstRecurrents = 2131296338;
			
			// aapt resource value: 0x7f09008c
			public const int menu_copy = 2131296396;
			
			// aapt resource value: 0x7f09008d
			public const int menu_delete = 2131296397;
			
			// aapt resource value: 0x7f09008e
			public const int menu_edit_recurrent = 2131296398;
			
			// aapt resource value: 0x7f09008f
			public const int menu_edit_this = 2131296399;
			
			// aapt resource value: 0x7f090090
			public const int menu_editthis = 2131296400;
			
			// aapt resource value: 0x7f090063
			public const int menu_group_about = 2131296355;
			
			// aapt resource value: 0x7f09005f
			public const int menu_group_eventsTab = 2131296351;
			
			// aapt resource value: 0x7f090061
			public const int menu_group_statsTab = 2131296353;
			
			// aapt resource value: 0x7f09005a
			public const int menu_group_whenModified = 2131296346;
			
			// aapt resource value: 0x7f090091
			public const int menu_move_down = 2131296401;
			
			// aapt resource value: 0x7f090092
			public const int menu_move_up = 2131296402;
			
			// aapt resource value: 0x7f090093
			public const int minAmountTextEdit = 2131296403;
			
			// aapt resource value: 0x7f090056
			public const int moveDown = 2131296342;
			
			// aapt resource value: 0x7f090055
			public const int moveUp = 2131296341;
			
			// aapt resource value: 0x7f09005d
			public const int new2 = 2131296349;
			
			// aapt resource value: 0x7f090094
			public const int new_file = 2131296404;
			
			// aapt resource value: 0x7f090095
			public const int numbersEditText = 2131296405;
			
			// aapt resource value: 0x7f090096
			public const int occurEditText = 2131296406;
			
			// aapt resource value: 0x7f090039
			public const int occurLabel = 2131296313;
			
			// aapt resource value: 0x7f090097
			public const int okDetailButton = 2131296407;
			
			// aapt resource value: 0x7f090098
			public const int onlyFutureButton = 2131296408;
			
			// aapt resource value: 0x7f090059
			public const int open = 2131296345;
			
			// aapt resource value: 0x7f090099
			public const int open_file = 2131296409;
			
			// aapt resource value: 0x7f09009a
			public const int passwordEditText = 2131296410;
			
			// aapt resource value: 0x7f09009b
			public const int pastFutureButton = 2131296411;
			
			// aapt resource value: 0x7f09003c
			public const int periodDaysLabel = 2131296316;
			
			// aapt resource value: 0x7f090038
			public const int periodLabel = 2131296312;
			
			// aapt resource value: 0x7f09009c
			public const int periodView = 2131296412;
			
			// aapt resource value: 0x7f09009d
			public const int prefsETValuesActAddButton = 2131296413;
			
			// aapt resource value: 0x7f09009e
			public const int prefsEventTypesActListView = 2131296414;
			
			// aapt resource value: 0x7f090047
			public const int recAmount = 2131296327;
			
			// aapt resource value: 0x7f090044
			public const int recDescr = 2131296324;
			
			// aapt resource value: 0x7f090040
			public const int recDetails = 2131296320;
			
			// aapt resource value: 0x7f090049
			public const int recFirstDate = 2131296329;
			
			// aapt resource value: 0x7f090046
			public const int recPeriod = 2131296326;
			
			// aapt resource value: 0x7f090043
			public const int recType = 2131296323;
			
			// aapt resource value: 0x7f09004a
			public const int recUntilDate = 2131296330;
			
			// aapt resource value: 0x7f09009f
			public const int recurrentListView = 2131296415;
			
			// aapt resource value: 0x7f09005c
			public const int rename = 2131296348;
			
			// aapt resource value: 0x7f0900a0
			public const int rename_file = 2131296416;
			
			// aapt resource value: 0x7f09005b
			public const int save = 2131296347;
			
			// aapt resource value: 0x7f0900a1
			public const int save_as_file = 2131296417;
			
			// aapt resource value: 0x7f0900a2
			public const int save_file = 2131296418;
			
			// aapt resource value: 0x7f09005e
			public const int saveas = 2131296350;
			
			// aapt resource value: 0x7f0900a3
			public const int searchTextEdit = 2131296419;
			
			// aapt resource value: 0x7f0900a4
			public const int showExpensesCheckBox = 2131296420;
			
			// aapt resource value: 0x7f0900a5
			public const int showIncomesCheckBox = 2131296421;
			
			// aapt resource value: 0x7f090062
			public const int statSettingsMenuItem = 2131296354;
			
			// aapt resource value: 0x7f0900a6
			public const int stat_settings = 2131296422;
			
			// aapt resource value: 0x7f0900a7
			public const int statsbtns = 2131296423;
			
			// aapt resource value: 0x7f0900a8
			public const int takeFarthestCheckBox = 2131296424;
			
			// aapt resource value: 0x7f0900a9
			public const int takeOldestCheckBox = 2131296425;
			
			// aapt resource value: 0x7f0900aa
			public const int toDateButton = 2131296426;
			
			// aapt resource value: 0x7f0900ab
			public const int toDecCheckBox = 2131296427;
			
			// aapt resource value: 0x7f0900ac
			public const int toTodayCheckBox = 2131296428;
			
			// aapt resource value: 0x7f090005
			public const int txtFileName = 2131296261;
			
			// aapt resource value: 0x7f0900ad
			public const int txt_curBal = 2131296429;
			
			// aapt resource value: 0x7f0900ae
			public const int typeView = 2131296430;
			
			// aapt resource value: 0x7f0900af
			public const int untilDateButton = 2131296431;
			
			// aapt resource value: 0x7f090035
			public const int untilDateLabel = 2131296309;
			
			// aapt resource value: 0x7f0900b0
			public const int untilView = 2131296432;
			
			// aapt resource value: 0x7f0900b1
			public const int useTheFilterCheckBox = 2131296433;
			
			// aapt resource value: 0x7f09003d
			public const int viewNumbers = 2131296317;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int AdjustBalanceDetails = 2130903040;
			
			// aapt resource value: 0x7f030011
			public const int BrowseFiles = 2130903057;
			
			// aapt resource value: 0x7f030001
			public const int BrowseFolderContent = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int BrowseFolderItem = 2130903042;
			
			// aapt resource value: 0x7f030012
			public const int CashPlanner = 2130903058;
			
			// aapt resource value: 0x7f030003
			public const int CheckPsw = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int CommonDetails = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int EventDetails = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int EventListItem = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int EventTypeList = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int EventTypeListItem = 2130903048;
			
			// aapt resource value: 0x7f030013
			public const int EventTypeRow = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int FileListRow = 2130903060;
			
			// aapt resource value: 0x7f030009
			public const int FilterDetails = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int Main = 2130903050;
			
			// aapt resource value: 0x7f030015
			public const int PreferencesEventTypesView = 2130903061;
			
			// aapt resource value: 0x7f03000b
			public const int RecurrentDetails = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int RecurrentListItem = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int StatsFilterDetails = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int TabEvents = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int TabRecurrent = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int TabStats = 2130903056;
			
			// aapt resource value: 0x7f030016
			public const int tab_events = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int tab_recurrent = 2130903063;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 0x7f080000
			public const int EventContextMenu = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int MainMenu = 2131230721;
			
			// aapt resource value: 0x7f080002
			public const int RecurrentContextMenu = 2131230722;
			
			// aapt resource value: 0x7f080003
			public const int evetents_context_menu = 2131230723;
			
			// aapt resource value: 0x7f080004
			public const int recurrent_context_menu = 2131230724;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f05001e
			public const int STR_AboutTitle = 2131034142;
			
			// aapt resource value: 0x7f05001f
			public const int STR_AboutVersion = 2131034143;
			
			// aapt resource value: 0x7f050036
			public const int STR_AboutVersionFreeware = 2131034166;
			
			// aapt resource value: 0x7f050045
			public const int STR_AddEventTypeTitle = 2131034181;
			
			// aapt resource value: 0x7f050000
			public const int STR_AddNewEventTitle = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int STR_AddNewRecEventTitle = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int STR_AdjustBalanceTitle = 2131034114;
			
			// aapt resource value: 0x7f050020
			public const int STR_AdjustingBalanceDescr = 2131034144;
			
			// aapt resource value: 0x7f050035
			public const int STR_Adjustment = 2131034165;
			
			// aapt resource value: 0x7f050021
			public const int STR_AppLongName = 2131034145;
			
			// aapt resource value: 0x7f050050
			public const int STR_AppProLongName = 2131034192;
			
			// aapt resource value: 0x7f050048
			public const int STR_Balance = 2131034184;
			
			// aapt resource value: 0x7f05004d
			public const int STR_CantExportToCSV = 2131034189;
			
			// aapt resource value: 0x7f050003
			public const int STR_CantExportToExcel = 2131034115;
			
			// aapt resource value: 0x7f050004
			public const int STR_CantImportFromExcel = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int STR_CantOpenFileMsg = 2131034117;
			
			// aapt resource value: 0x7f050057
			public const int STR_ChangesWillBeLost = 2131034199;
			
			// aapt resource value: 0x7f050046
			public const int STR_Confirm = 2131034182;
			
			// aapt resource value: 0x7f050033
			public const int STR_Date = 2131034163;
			
			// aapt resource value: 0x7f050030
			public const int STR_DefaultExpenseTypes = 2131034160;
			
			// aapt resource value: 0x7f050031
			public const int STR_DefaultIncomeTypes = 2131034161;
			
			// aapt resource value: 0x7f050014
			public const int STR_DefaultMainAccountName = 2131034132;
			
			// aapt resource value: 0x7f050006
			public const int STR_DeleteSelEventQn = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int STR_DeleteSelRecEventQn = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int STR_DeleteSelTransTypeQn = 2131034120;
			
			// aapt resource value: 0x7f050009
			public const int STR_EditAdjustBalanceTitle = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int STR_EditEventTitle = 2131034122;
			
			// aapt resource value: 0x7f050047
			public const int STR_EditEventTypeTitle = 2131034183;
			
			// aapt resource value: 0x7f05000b
			public const int STR_EditRecEventTitle = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public const int STR_Error = 2131034124;
			
			// aapt resource value: 0x7f050040
			public const int STR_ErrorAdjustingBalanceTitle = 2131034176;
			
			// aapt resource value: 0x7f05004c
			public const int STR_ErrorCannotDeleteEventType = 2131034188;
			
			// aapt resource value: 0x7f050015
			public const int STR_ErrorCannotLock = 2131034133;
			
			// aapt resource value: 0x7f050016
			public const int STR_ErrorConfirmingPassword = 2131034134;
			
			// aapt resource value: 0x7f050017
			public const int STR_ErrorDateIsTooFar = 2131034135;
			
			// aapt resource value: 0x7f05000d
			public const int STR_ErrorEditingEvent = 2131034125;
			
			// aapt resource value: 0x7f050018
			public const int STR_ErrorEmptyPassword = 2131034136;
			
			// aapt resource value: 0x7f050032
			public const int STR_ErrorEventTypeExists = 2131034162;
			
			// aapt resource value: 0x7f050022
			public const int STR_ErrorNoAmount = 2131034146;
			
			// aapt resource value: 0x7f050041
			public const int STR_ErrorNoBalance = 2131034177;
			
			// aapt resource value: 0x7f050023
			public const int STR_ErrorNoEventType = 2131034147;
			
			// aapt resource value: 0x7f05002f
			public const int STR_ErrorPeriodNotSpecified = 2131034159;
			
			// aapt resource value: 0x7f050024
			public const int STR_ErrorTooOldDate = 2131034148;
			
			// aapt resource value: 0x7f050019
			public const int STR_ErrorUntilEarlierFirst = 2131034137;
			
			// aapt resource value: 0x7f050025
			public const int STR_Expense = 2131034149;
			
			// aapt resource value: 0x7f05001b
			public const int STR_ExpenseStatistics = 2131034139;
			
			// aapt resource value: 0x7f05001a
			public const int STR_Expenses = 2131034138;
			
			// aapt resource value: 0x7f05000e
			public const int STR_FileChangedSaveIt = 2131034126;
			
			// aapt resource value: 0x7f050058
			public const int STR_FileWasChanged = 2131034200;
			
			// aapt resource value: 0x7f050055
			public const int STR_FilterCountLabel = 2131034197;
			
			// aapt resource value: 0x7f050034
			public const int STR_ID = 2131034164;
			
			// aapt resource value: 0x7f050026
			public const int STR_Income = 2131034150;
			
			// aapt resource value: 0x7f05001d
			public const int STR_IncomeStatistics = 2131034141;
			
			// aapt resource value: 0x7f05001c
			public const int STR_Incomes = 2131034140;
			
			// aapt resource value: 0x7f050043
			public const int STR_LabelEachDay = 2131034179;
			
			// aapt resource value: 0x7f050044
			public const int STR_LabelSelectPeriod = 2131034180;
			
			// aapt resource value: 0x7f050049
			public const int STR_MovingBalance = 2131034185;
			
			// aapt resource value: 0x7f050042
			public const int STR_MsgRestartProgram = 2131034178;
			
			// aapt resource value: 0x7f05004b
			public const int STR_NewEventTypeItem = 2131034187;
			
			// aapt resource value: 0x7f050051
			public const int STR_NewVersionAvailable = 2131034193;
			
			// aapt resource value: 0x7f050052
			public const int STR_NoNewVersion = 2131034194;
			
			// aapt resource value: 0x7f050029
			public const int STR_PeriodDay = 2131034153;
			
			// aapt resource value: 0x7f05004e
			public const int STR_PeriodFourWeeks = 2131034190;
			
			// aapt resource value: 0x7f050053
			public const int STR_PeriodHalfYear = 2131034195;
			
			// aapt resource value: 0x7f05002a
			public const int STR_PeriodMonth = 2131034154;
			
			// aapt resource value: 0x7f05002b
			public const int STR_PeriodQuarter = 2131034155;
			
			// aapt resource value: 0x7f05004f
			public const int STR_PeriodThreeWeeks = 2131034191;
			
			// aapt resource value: 0x7f05002c
			public const int STR_PeriodTwoMonths = 2131034156;
			
			// aapt resource value: 0x7f05002d
			public const int STR_PeriodTwoWeeks = 2131034157;
			
			// aapt resource value: 0x7f05002e
			public const int STR_PeriodWeek = 2131034158;
			
			// aapt resource value: 0x7f050054
			public const int STR_PeriodYear = 2131034196;
			
			// aapt resource value: 0x7f05003c
			public const int STR_Rec_CreatedEvents = 2131034172;
			
			// aapt resource value: 0x7f050037
			public const int STR_Rec_DailyEvent = 2131034167;
			
			// aapt resource value: 0x7f050038
			public const int STR_Rec_DetailsFormat = 2131034168;
			
			// aapt resource value: 0x7f050039
			public const int STR_Rec_EventsToCreate = 2131034169;
			
			// aapt resource value: 0x7f05003d
			public const int STR_Rec_EventsToDelete = 2131034173;
			
			// aapt resource value: 0x7f05003e
			public const int STR_Rec_EventsToDiscard = 2131034174;
			
			// aapt resource value: 0x7f05003a
			public const int STR_Rec_EventsToReCreate = 2131034170;
			
			// aapt resource value: 0x7f05003f
			public const int STR_Rec_PassedEvents = 2131034175;
			
			// aapt resource value: 0x7f05003b
			public const int STR_Rec_PeriodNotSpecified = 2131034171;
			
			// aapt resource value: 0x7f05000f
			public const int STR_RecurrentLinkToolTip = 2131034127;
			
			// aapt resource value: 0x7f05004a
			public const int STR_StatsByMonth = 2131034186;
			
			// aapt resource value: 0x7f050027
			public const int STR_UnknownExpense = 2131034151;
			
			// aapt resource value: 0x7f050028
			public const int STR_UnknownIncome = 2131034152;
			
			// aapt resource value: 0x7f050011
			public const int STR_UnlockTheFileQn = 2131034129;
			
			// aapt resource value: 0x7f050010
			public const int STR_UnlockingTheFileTitle = 2131034128;
			
			// aapt resource value: 0x7f050056
			public const int STR_Warning = 2131034198;
			
			// aapt resource value: 0x7f050012
			public const int STR_WorksheetEvents = 2131034130;
			
			// aapt resource value: 0x7f050013
			public const int STR_WorksheetRecurrent = 2131034131;
			
			// aapt resource value: 0x7f050064
			public const int TabEventsTitle = 2131034212;
			
			// aapt resource value: 0x7f050065
			public const int TabPrefsTitle = 2131034213;
			
			// aapt resource value: 0x7f050066
			public const int TabRecurrentTitle = 2131034214;
			
			// aapt resource value: 0x7f050067
			public const int TabStatsTitle = 2131034215;
			
			// aapt resource value: 0x7f05005a
			public const int addEvent = 2131034202;
			
			// aapt resource value: 0x7f05005b
			public const int addRecurrent = 2131034203;
			
			// aapt resource value: 0x7f05005c
			public const int adjustBalance = 2131034204;
			
			// aapt resource value: 0x7f050059
			public const int app_name = 2131034201;
			
			// aapt resource value: 0x7f05005d
			public const int curBalance = 2131034205;
			
			// aapt resource value: 0x7f050062
			public const int event_type_prompt = 2131034210;
			
			// aapt resource value: 0x7f05005e
			public const int events = 2131034206;
			
			// aapt resource value: 0x7f050063
			public const int period_prompt = 2131034211;
			
			// aapt resource value: 0x7f050061
			public const int prefs = 2131034209;
			
			// aapt resource value: 0x7f05005f
			public const int recurrent = 2131034207;
			
			// aapt resource value: 0x7f050060
			public const int stats = 2131034208;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f070000
			public const int CyridorTheme = 2131165184;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f040001
			public const int preferences = 2130968577;
			
			// aapt resource value: 0x7f040000
			public const int settings = 2130968576;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
