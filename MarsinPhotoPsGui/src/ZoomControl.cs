/*
 * Track bar bound to the connected camera's zoom. On each ID change it takes its range and current
 * value from the camera, and moving it writes Zoom back to the camera.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.inPhoto.Core;

namespace Mars.inPhoto.Ps.Gui
{
	class ZoomControl : TrackBar
	{
		public ZoomControl(ApplicationController applicationController, IScheduler uiScheduler)
		{
			// The presenter enables it only while a camera is connected.
			Enabled = false;
			applicationController.CameraPropertyChanged
				.Where(name => name == nameof(ICamera.ID))
				.ObserveOn(uiScheduler)
				.Subscribe(_ =>
				{
					var camera = applicationController.Camera;
					if (camera == null)
						return;
					// Maximum is set before Value, because TrackBar rejects a Value above the
					// current Maximum.
					Maximum = camera.MaxZoom;
					Value = camera.Zoom;
				});
			ValueChanged += (s, e) => applicationController.Camera.Zoom = Value;
		}
	}
}
