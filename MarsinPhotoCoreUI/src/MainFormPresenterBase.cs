/*
 * Base presenter that wires the main form to the application controller. It builds the Camera
 * menu, connects the first listed camera once the form is shown, and enables camera items only
 * while a camera is connected and no capture runs. Camera property changes are moved onto the UI
 * scheduler before they touch controls. Every capture command goes through one path: set the
 * capturing flag, wait the timer delay off the UI thread, capture, then hand a successful image to
 * its target on the UI thread. Subclasses add to the form and react to show and connection events.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Core.UI
{
	public abstract class MainFormPresenterBase : IInPhotoCommandsHandler
	{
		protected MenuItemAdapter menuCamera;
		MenuItemAdapter miUpdateAeAf;
		MenuItemAdapter miCaptureToTwain;
		MenuItemAdapter miCaptureToFile;
		MenuItemAdapter miCaptureToClipboard;
		IMainForm mainForm;
		/// <summary>
		/// True from the start of a capture until its result is handled on the UI thread; while it
		/// is set, further captures are refused.
		/// </summary>
		bool capturing;
		/// <summary>
		/// Last value reported by CameraSettingsUI.FormVisible; ToggleCameraSettings uses it to
		/// choose between Show and Close.
		/// </summary>
		bool cameraSettingsVisible;

		/// <summary>
		/// These are filled by property injection and must all be set before Initialize runs.
		/// </summary>
		public ApplicationController ApplicationController { get; set; }
		public IScheduler UIScheduler { get; set; }
		public TimerService TimerService { get; set; }
		public IMessagingService MessagingService { get; set; }
		public ICameraSettingsUI CameraSettingsUI { get; set; }

		protected bool IsMainFormVisible
		{
			get { return mainForm.Visible && mainForm.WindowState != FormWindowState.Minimized; }
		}

		protected bool IsCameraConnected
		{
			get { return ApplicationController.Camera != null; }
		}

		bool AllowCameraOperations
		{
			get { return IsCameraConnected && !capturing; }
		}

		public void Initialize(IMainForm form)
		{
			mainForm = form;
			menuCamera = new MenuItemAdapter("Camera");
			CreateMainMenuItems();
			form.MainMenuStrip.Items.Add(menuCamera.GetToolStripItem());
			CustomizeUI(form);

			form.Shown += (s, e) =>
			{
				Shown();
				// Read fires CameraReady, whose handler below connects the first camera; with no
				// cameras nothing connects and the camera items stay disabled.
				ApplicationController.CameraList.Read();
			};
			// Passes false while the main window is minimized and true otherwise.
			form.Resize += (s, e) => CameraSettingsUI.SetVisible(form.WindowState != FormWindowState.Minimized);
			// Saves the visibility to user settings as well as the local field.
			CameraSettingsUI.FormVisible.Subscribe(visible => Settings.Default.CameraSettingsVisible = cameraSettingsVisible = visible);

			// CameraReady replays nothing, so this subscription must exist before the Shown
			// handler calls Read.
			ApplicationController.CameraList.CameraReady.Subscribe(_ =>
			{
				var cameras = ApplicationController.CameraList.Get();
				if (cameras.Count > 0)
					ApplicationController.ConnectCamera(cameras[0]);
			});
			// Battery changes can be raised on the capture's worker thread, so names are moved to
			// the UI scheduler before any control changes.
			ApplicationController.CameraPropertyChanged
				.ObserveOn(UIScheduler)
				.Subscribe(name =>
				{
					// An ID change is the connection signal; every change, battery included,
					// refreshes the menu state.
					if (name == nameof(ICamera.ID))
						CameraConnected(IsCameraConnected);
					UpdateInterface();
				});

			// Sets the initial state, with the camera items disabled until a camera connects.
			UpdateInterface();
		}

		protected virtual void CreateMainMenuItems()
		{
			// Only items whose enabled state changes are kept in fields; Camera settings stays
			// enabled.
			menuCamera.Items.Add(miUpdateAeAf = new MenuItemAdapter("Update AE/AF", null, (s, e) => UpdateAeAf()) { ShortcutKeys = Keys.F2 });
			menuCamera.Items.Add(new MenuItemAdapter("Camera settings", null, (s, e) => ToggleCameraSettings()) { ShortcutKeys = Keys.F3 });
			menuCamera.Items.Add(miCaptureToTwain = new MenuItemAdapter("Capture to TWAIN", null, (s, e) => CaptureToTwain()) { ShortcutKeys = Keys.F4 });
			menuCamera.Items.Add(miCaptureToFile = new MenuItemAdapter("Capture to file", null, (s, e) => CaptureToFile()) { ShortcutKeys = Keys.F5 });
			menuCamera.Items.Add(miCaptureToClipboard = new MenuItemAdapter("Capture to clipboard", null, (s, e) => CaptureToClipboard()) { ShortcutKeys = Keys.F6 });
		}

		protected abstract void CustomizeUI(IMainForm mainForm);

		protected abstract void Shown();

		protected virtual void CameraConnected(bool connected)
		{
			if (connected)
				mainForm.Status.Text = ApplicationController.CurrentCameraID;
		}

		protected abstract void UpdateInterfaceInternal(bool enable, bool allowCameraOperations);

		void UpdateInterface()
		{
			var allow = AllowCameraOperations;
			miUpdateAeAf.Enabled = miCaptureToFile.Enabled = miCaptureToClipboard.Enabled = allow;
			// TWAIN needs a /twain file. Example: connected and idle with no file enables AE/AF,
			// file and clipboard, but leaves TWAIN disabled.
			miCaptureToTwain.Enabled = allow && !AppInfo.IsCapture;
			CameraSettingsUI.SetLocked(capturing);
			UpdateInterfaceInternal(!capturing, allow);
		}

		public void ToggleCameraSettings()
		{
			if (cameraSettingsVisible)
				CameraSettingsUI.Close();
			else
				CameraSettingsUI.Show();
		}

		public void UpdateAeAf()
		{
			if (AllowCameraOperations)
				ApplicationController.Camera.UpdateAeAf();
		}

		public void CaptureToTwain()
		{
			// Does nothing unless started with /twain; the image is written to that path as BMP,
			// and closing the main form ends Application.Run.
			if (!AppInfo.IsCapture)
				Capture(image =>
				{
					image.Save(AppInfo.TwainFile, ImageFormat.Bmp);
					mainForm.Close();
				});
		}

		public void CaptureToFile()
		{
			Capture(image =>
			{
				var folder = Settings.Default.CaptureFolder;
				// An empty setting falls back to My Pictures; CreateDirectory also succeeds when
				// the folder already exists.
				if (folder == "")
					folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				Directory.CreateDirectory(folder);
				// Named by local time down to milliseconds: a capture at 14:05:09.123 ends in
				// "14-05-09-123.jpg".
				image.Save(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-fff") + ".jpg"), ImageFormat.Jpeg);
			});
		}

		public void CaptureToClipboard()
		{
			// Clipboard.SetImage needs an STA thread, and runs here on the UI thread through
			// ObserveOn.
			Capture(Clipboard.SetImage);
		}

		protected void DisconnectThenExecute(Action action)
		{
			// With PsCamera, Disconnect only clears the ID, so IsCameraConnected is already false
			// when action runs.
			if (IsCameraConnected)
				ApplicationController.Camera.Disconnect();
			action();
		}

		// Off the UI thread, since the camera's error handling may wait for the user.
		void Capture(Action<Image> use)
		{
			// The guard also refuses a second capture while one is pending.
			if (!AllowCameraOperations)
				return;
			// The flag is set and the UI refreshed before the delay, so the menu and settings
			// window are locked at once.
			capturing = true;
			UpdateInterface();
			// Observable.Timer uses the default scheduler, so the wait and the capture run off the
			// UI thread; an enabled timer of 3 seconds waits 3 s, and a disabled one waits 0.
			Observable.Timer(TimeSpan.FromSeconds(TimerService.Enabled ? TimerService.Seconds : 0))
				.Select(_ => ApplicationController.Capture())
				.ObserveOn(UIScheduler)
				.Subscribe(image =>
				{
					// A null image skips the target but still clears the flag, so the items enable
					// again if the camera is still connected.
					if (image.IsSuccessful())
						use(image);
					capturing = false;
					UpdateInterface();
				});
		}
	}
}
