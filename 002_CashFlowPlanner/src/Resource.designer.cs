#pragma warning disable 1591

namespace CashFlowPlanner {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
	    static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f02001e
			public static int STR_AboutTitle = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public static int STR_AboutVersion = 2130837535;
			
			// aapt resource value: 0x7f020036
			public static int STR_AboutVersionFreeware = 2130837558;
			
			// aapt resource value: 0x7f020045
			public static int STR_AddEventTypeTitle = 2130837573;
			
			// aapt resource value: 0x7f020000
			public static int STR_AddNewEventTitle = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int STR_AddNewRecEventTitle = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int STR_AdjustBalanceTitle = 2130837506;
			
			// aapt resource value: 0x7f020020
			public static int STR_AdjustingBalanceDescr = 2130837536;
			
			// aapt resource value: 0x7f020035
			public static int STR_Adjustment = 2130837557;
			
			// aapt resource value: 0x7f020021
			public static int STR_AppLongName = 2130837537;
			
			// aapt resource value: 0x7f020050
			public static int STR_AppProLongName = 2130837584;
			
			// aapt resource value: 0x7f020048
			public static int STR_Balance = 2130837576;
			
			// aapt resource value: 0x7f02004d
			public static int STR_CantExportToCSV = 2130837581;
			
			// aapt resource value: 0x7f020003
			public static int STR_CantExportToExcel = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int STR_CantImportFromExcel = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int STR_CantOpenFileMsg = 2130837509;
			
			// aapt resource value: 0x7f020057
			public static int STR_ChangesWillBeLost = 2130837591;
			
			// aapt resource value: 0x7f020046
			public static int STR_Confirm = 2130837574;
			
			// aapt resource value: 0x7f020033
			public static int STR_Date = 2130837555;
			
			// aapt resource value: 0x7f020030
			public static int STR_DefaultExpenseTypes = 2130837552;
			
			// aapt resource value: 0x7f020031
			public static int STR_DefaultIncomeTypes = 2130837553;
			
			// aapt resource value: 0x7f020014
			public static int STR_DefaultMainAccountName = 2130837524;
			
			// aapt resource value: 0x7f020006
			public static int STR_DeleteSelEventQn = 2130837510;
			
			// aapt resource value: 0x7f020007
			public static int STR_DeleteSelRecEventQn = 2130837511;
			
			// aapt resource value: 0x7f020008
			public static int STR_DeleteSelTransTypeQn = 2130837512;
			
			// aapt resource value: 0x7f020009
			public static int STR_EditAdjustBalanceTitle = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public static int STR_EditEventTitle = 2130837514;
			
			// aapt resource value: 0x7f020047
			public static int STR_EditEventTypeTitle = 2130837575;
			
			// aapt resource value: 0x7f02000b
			public static int STR_EditRecEventTitle = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public static int STR_Error = 2130837516;
			
			// aapt resource value: 0x7f020040
			public static int STR_ErrorAdjustingBalanceTitle = 2130837568;
			
			// aapt resource value: 0x7f02004c
			public static int STR_ErrorCannotDeleteEventType = 2130837580;
			
			// aapt resource value: 0x7f020015
			public static int STR_ErrorCannotLock = 2130837525;
			
			// aapt resource value: 0x7f020016
			public static int STR_ErrorConfirmingPassword = 2130837526;
			
			// aapt resource value: 0x7f020017
			public static int STR_ErrorDateIsTooFar = 2130837527;
			
			// aapt resource value: 0x7f02000d
			public static int STR_ErrorEditingEvent = 2130837517;
			
			// aapt resource value: 0x7f020018
			public static int STR_ErrorEmptyPassword = 2130837528;
			
			// aapt resource value: 0x7f020032
			public static int STR_ErrorEventTypeExists = 2130837554;
			
			// aapt resource value: 0x7f020022
			public static int STR_ErrorNoAmount = 2130837538;
			
			// aapt resource value: 0x7f020041
			public static int STR_ErrorNoBalance = 2130837569;
			
			// aapt resource value: 0x7f020023
			public static int STR_ErrorNoEventType = 2130837539;
			
			// aapt resource value: 0x7f02002f
			public static int STR_ErrorPeriodNotSpecified = 2130837551;
			
			// aapt resource value: 0x7f020024
			public static int STR_ErrorTooOldDate = 2130837540;
			
			// aapt resource value: 0x7f020019
			public static int STR_ErrorUntilEarlierFirst = 2130837529;
			
			// aapt resource value: 0x7f020025
			public static int STR_Expense = 2130837541;
			
			// aapt resource value: 0x7f02001b
			public static int STR_ExpenseStatistics = 2130837531;
			
			// aapt resource value: 0x7f02001a
			public static int STR_Expenses = 2130837530;
			
			// aapt resource value: 0x7f02000e
			public static int STR_FileChangedSaveIt = 2130837518;
			
			// aapt resource value: 0x7f020058
			public static int STR_FileWasChanged = 2130837592;
			
			// aapt resource value: 0x7f020055
			public static int STR_FilterCountLabel = 2130837589;
			
			// aapt resource value: 0x7f020034
			public static int STR_ID = 2130837556;
			
			// aapt resource value: 0x7f020026
			public static int STR_Income = 2130837542;
			
			// aapt resource value: 0x7f02001d
			public static int STR_IncomeStatistics = 2130837533;
			
			// aapt resource value: 0x7f02001c
			public static int STR_Incomes = 2130837532;
			
			// aapt resource value: 0x7f020043
			public static int STR_LabelEachDay = 2130837571;
			
			// aapt resource value: 0x7f020044
			public static int STR_LabelSelectPeriod = 2130837572;
			
			// aapt resource value: 0x7f020049
			public static int STR_MovingBalance = 2130837577;
			
			// aapt resource value: 0x7f020042
			public static int STR_MsgRestartProgram = 2130837570;
			
			// aapt resource value: 0x7f02004b
			public static int STR_NewEventTypeItem = 2130837579;
			
			// aapt resource value: 0x7f020051
			public static int STR_NewVersionAvailable = 2130837585;
			
			// aapt resource value: 0x7f020052
			public static int STR_NoNewVersion = 2130837586;
			
			// aapt resource value: 0x7f020029
			public static int STR_PeriodDay = 2130837545;
			
			// aapt resource value: 0x7f02004e
			public static int STR_PeriodFourWeeks = 2130837582;
			
			// aapt resource value: 0x7f020053
			public static int STR_PeriodHalfYear = 2130837587;
			
			// aapt resource value: 0x7f02002a
			public static int STR_PeriodMonth = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public static int STR_PeriodQuarter = 2130837547;
			
			// aapt resource value: 0x7f02004f
			public static int STR_PeriodThreeWeeks = 2130837583;
			
			// aapt resource value: 0x7f02002c
			public static int STR_PeriodTwoMonths = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public static int STR_PeriodTwoWeeks = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public static int STR_PeriodWeek = 2130837550;
			
			// aapt resource value: 0x7f020054
			public static int STR_PeriodYear = 2130837588;
			
			// aapt resource value: 0x7f02003c
			public static int STR_Rec_CreatedEvents = 2130837564;
			
			// aapt resource value: 0x7f020037
			public static int STR_Rec_DailyEvent = 2130837559;
			
			// aapt resource value: 0x7f020038
			public static int STR_Rec_DetailsFormat = 2130837560;
			
			// aapt resource value: 0x7f020039
			public static int STR_Rec_EventsToCreate = 2130837561;
			
			// aapt resource value: 0x7f02003d
			public static int STR_Rec_EventsToDelete = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public static int STR_Rec_EventsToDiscard = 2130837566;
			
			// aapt resource value: 0x7f02003a
			public static int STR_Rec_EventsToReCreate = 2130837562;
			
			// aapt resource value: 0x7f02003f
			public static int STR_Rec_PassedEvents = 2130837567;
			
			// aapt resource value: 0x7f02003b
			public static int STR_Rec_PeriodNotSpecified = 2130837563;
			
			// aapt resource value: 0x7f02000f
			public static int STR_RecurrentLinkToolTip = 2130837519;
			
			// aapt resource value: 0x7f02004a
			public static int STR_StatsByMonth = 2130837578;
			
			// aapt resource value: 0x7f020027
			public static int STR_UnknownExpense = 2130837543;
			
			// aapt resource value: 0x7f020028
			public static int STR_UnknownIncome = 2130837544;
			
			// aapt resource value: 0x7f020011
			public static int STR_UnlockTheFileQn = 2130837521;
			
			// aapt resource value: 0x7f020010
			public static int STR_UnlockingTheFileTitle = 2130837520;
			
			// aapt resource value: 0x7f020056
			public static int STR_Warning = 2130837590;
			
			// aapt resource value: 0x7f020012
			public static int STR_WorksheetEvents = 2130837522;
			
			// aapt resource value: 0x7f020013
			public static int STR_WorksheetRecurrent = 2130837523;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}

		    public String( int x ) {
		    }
		}
	}
}
#pragma warning restore 1591
