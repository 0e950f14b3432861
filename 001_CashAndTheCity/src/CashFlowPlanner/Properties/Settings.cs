/*
 * Declares the program's user-scoped settings on ApplicationSettingsBase, shared through one
 * synchronized instance.
 */
using System.Configuration;

namespace CashFlowPlanner.Properties
{
	/// <summary>
	/// The program's user settings.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance for use from several threads, and Default always returns
		/// this same object.
		/// </summary>
		private static Settings m_Default = (Settings)Synchronized(new Settings());

		public static Settings Default { get { return m_Default; } }

		/// <summary>
		/// The indexer key must match the property's name, because ApplicationSettingsBase looks
		/// settings up by that name.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string LastOpenedFile { get { return (string)this["LastOpenedFile"]; } set { this["LastOpenedFile"] = value; } }

		/// <summary>
		/// When nothing is stored, the text "False" is converted to the bool default.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool ShowDecimals { get { return (bool)this["ShowDecimals"]; } set { this["ShowDecimals"] = value; } }

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool AutoOpenLast { get { return (bool)this["AutoOpenLast"]; } set { this["AutoOpenLast"] = value; } }

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool EnableImportFromExcel { get { return (bool)this["EnableImportFromExcel"]; } set { this["EnableImportFromExcel"] = value; } }
	}
}
