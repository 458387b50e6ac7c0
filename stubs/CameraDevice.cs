// Stand-in for the camera device and its SDK: simulated cameras, no hardware.
// PS_CAMERAS sets how many cameras are attached (1 when unset); PS_FAIL names a CameraError
// that the next capture fails with, once.
using System;
using System.Drawing;
using System.Linq;

namespace CameraSdk
{
	public class DeviceException : Exception
	{
		public DeviceException(string error)
			: base(error)
		{
		}
	}

	/// <summary>
	/// Its properties are the settings the user sees.
	/// </summary>
	public class Device
	{
		int shots;

		public Device(string name)
		{
			Name = name;
			BatteryLevel = 100;
			Iso = 100;
		}

		public static string[] List()
		{
			var count = int.Parse(Environment.GetEnvironmentVariable("PS_CAMERAS") ?? "1");
			return Enumerable.Range(1, count).Select(i => "Camera " + i).ToArray();
		}

		public event EventHandler BatteryLevelChanged;

		public string Name { get; private set; }
		public int BatteryLevel { get; private set; }
		public int Zoom { get; set; }
		public int Iso { get; set; }
		public int AeAfUpdates { get; private set; }

		public int MaxZoom
		{
			get { return 10; }
		}

		// Odd-numbered cameras have manual exposure.
		public bool ManualExposureSupported
		{
			get { return Name.Last() % 2 == 1; }
		}

		public void UpdateAeAf()
		{
			AeAfUpdates++;
		}

		public Bitmap Capture()
		{
			var error = Environment.GetEnvironmentVariable("PS_FAIL");
			if (!string.IsNullOrEmpty(error))
			{
				Environment.SetEnvironmentVariable("PS_FAIL", null);
				throw new DeviceException(error);
			}
			var image = new Bitmap(640, 480);
			using (var graphics = Graphics.FromImage(image))
			using (var font = new Font(FontFamily.GenericSansSerif, 32))
			{
				graphics.Clear(Color.SteelBlue);
				graphics.DrawString(string.Format("{0}\nZoom {1}\nShot {2}", Name, Zoom, ++shots), font, Brushes.White, 20, 20);
			}
			BatteryLevel = Math.Max(0, BatteryLevel - 1);
			BatteryLevelChanged?.Invoke(this, EventArgs.Empty);
			return image;
		}
	}
}
