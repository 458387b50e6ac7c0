using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Mars.inPhoto.Core
{
	/// <summary>
	/// PropertyChanged names ID on each connect; ID is null while disconnected.
	/// </summary>
	public interface ICamera : INotifyPropertyChanged
	{
		string ID { get; }
		int BatteryLevel { get; }
		int Zoom { get; set; }
		int MaxZoom { get; }
		object Settings { get; }
		List<CameraInfo> List();
		void Connect(CameraInfo info);
		void Disconnect();
		void UpdateAeAf();
		Image Capture();
	}
}
