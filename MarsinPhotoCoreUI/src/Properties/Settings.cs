/*
 * Core library settings, reached through one shared Default instance. CameraSettingsVisible and
 * CaptureFolder are user-scoped and written when Program.Stop calls Save.
 */
using System.Configuration;

namespace Mars.inPhoto.Core.Properties
{
	public sealed class Settings : ApplicationSettingsBase
	{
		static readonly Settings defaultInstance = new Settings();

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool CameraSettingsVisible
		{
			get { return (bool)this["CameraSettingsVisible"]; }
			set { this["CameraSettingsVisible"] = value; }
		}

		/// <summary>
		/// Empty means the presenter saves to My Pictures.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string CaptureFolder
		{
			get { return (string)this["CaptureFolder"]; }
			set { this["CaptureFolder"] = value; }
		}

		// Not saved: Mono would save it empty.
		[ApplicationScopedSetting, DefaultSettingValue("http://127.0.0.1:8765/")]
		public string ReportUrl
		{
			get { return (string)this["ReportUrl"]; }
			set { this["ReportUrl"] = value; }
		}
	}
}
