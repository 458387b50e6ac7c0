/*
 * Wraps the single injected camera for the rest of the program. It exposes the camera list, turns
 * the camera's PropertyChanged events into a stream of property names, and publishes each capture
 * result to subscribers before returning it. Camera and CurrentCameraID both follow the camera's
 * ID, which is null while no camera is connected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Mars.inPhoto.Core
{
	/// <summary>
	/// With RegisterSelf, Program.Register also registers this class under its own type, so
	/// ApplicationController itself can be injected.
	/// </summary>
	[ServiceMeta(RegisterSelf = true)]
	public class ApplicationController : IService
	{
		readonly ICamera camera;
		readonly Subject<Image> captureCompleted = new Subject<Image>();

		public ApplicationController(ICamera camera)
		{
			this.camera = camera;
			CameraList = new CameraList(camera);
			// Each subscriber gets its own handler on the camera's event and is called on whatever
			// thread raises it.
			CameraPropertyChanged = Observable
				.FromEventPattern<PropertyChangedEventArgs>(camera, "PropertyChanged")
				.Select(e => e.EventArgs.PropertyName);
		}

		public CameraList CameraList { get; private set; }

		public IObservable<string> CameraPropertyChanged { get; private set; }

		/// <summary>
		/// Emits on the capture's thread; null when the capture failed.
		/// </summary>
		public IObservable<Image> CaptureCompleted
		{
			get { return captureCompleted; }
		}

		public ICamera Camera
		{
			// Callers use a null result as "no camera connected".
			get { return camera.ID == null ? null : camera; }
		}

		public string CurrentCameraID
		{
			get { return camera.ID; }
		}

		public int BatteryLevel
		{
			get { return camera.BatteryLevel; }
		}

		public void ConnectCamera(CameraInfo info)
		{
			camera.Connect(info);
		}

		public Image Capture()
		{
			var image = camera.Capture();
			// Published even when the image is null, so subscribers also see failed captures.
			captureCompleted.OnNext(image);
			return image;
		}
	}
}
