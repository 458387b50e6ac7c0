/*
 * Implements ICamera over an SDK Device. Connect opens a new Device for the given ID, forwards its
 * battery events as PropertyChanged and then raises an ID change. Capture returns the device's
 * image, or on a DeviceException passes the error to the error handler, then reconnects or
 * disconnects and returns null. The status text goes through the UI scheduler because Capture runs
 * off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using CameraSdk;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.UI.InfoBar;

namespace Mars.inPhoto.Ps.Camera
{
	class PsCamera : ICamera, IService
	{
		readonly ICameraErrorHandler errorHandler;
		readonly IInfoBarControls infoBar;
		readonly IScheduler uiScheduler;
		Device device;

		public PsCamera(ICameraErrorHandler errorHandler, IInfoBarControls infoBar, IScheduler uiScheduler)
		{
			this.errorHandler = errorHandler;
			this.infoBar = infoBar;
			this.uiScheduler = uiScheduler;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string ID { get; private set; }

		public int BatteryLevel
		{
			get { return device.BatteryLevel; }
		}

		public int Zoom
		{
			get { return device.Zoom; }
			set { device.Zoom = value; }
		}

		public int MaxZoom
		{
			get { return device.MaxZoom; }
		}

		public object Settings
		{
			get { return device; }
		}

		public List<CameraInfo> List()
		{
			return Device.List().Select(name => new CameraInfo { ID = name }).ToList();
		}

		public void Connect(CameraInfo info)
		{
			device = new Device(info.ID);
			device.BatteryLevelChanged += (s, e) => OnPropertyChanged(nameof(BatteryLevel));
			// ID is set before the event, so handlers that read Camera already see a connected
			// camera.
			ID = info.ID;
			OnPropertyChanged(nameof(ID));
		}

		// Keeps the device, whose last reported changes may still be read.
		public void Disconnect()
		{
			// Raises no event; the presenter picks up the change when the capture completes and it
			// refreshes.
			ID = null;
		}

		public void UpdateAeAf()
		{
			device.UpdateAeAf();
		}

		public Image Capture()
		{
			try
			{
				return device.Capture();
			}
			catch (DeviceException e)
			{
				// The exception message must be a CameraError name such as "NoFreeDiskSpace";
				// manual-exposure support is passed as a check the handler runs only if it needs
				// it.
				errorHandler.HandleError((CameraError)Enum.Parse(typeof(CameraError), e.Message), () => device.ManualExposureSupported);
				// Reconnecting with the same ID raises an ID change, which puts the camera ID back
				// into the status text.
				if (errorHandler.NeedsReconnect)
					Connect(new CameraInfo { ID = ID });
				else
				{
					Disconnect();
					// The text is read before scheduling, so the status shows this error's
					// message.
					var message = errorHandler.Message;
					uiScheduler.Schedule(() => infoBar.Status.Text = message);
				}
				return null;
			}
		}

		void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
