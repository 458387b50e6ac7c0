/*
 * User settings for the camera GUI, reached through one shared Default: a CameraControlsLocation
 * point (default 340, 20) and the NextCameraAuto flag; Program.Stop saves them.
 */
using System.Configuration;
using System.Drawing;

namespace Mars.inPhoto.Ps.Gui.Properties
{
	sealed class Settings : ApplicationSettingsBase
	{
		static readonly Settings defaultInstance = new Settings();

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting, DefaultSettingValue("340, 20")]
		public Point CameraControlsLocation
		{
			get { return (Point)this["CameraControlsLocation"]; }
			set { this["CameraControlsLocation"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool NextCameraAuto
		{
			get { return (bool)this["NextCameraAuto"]; }
			set { this["NextCameraAuto"] = value; }
		}
	}
}
