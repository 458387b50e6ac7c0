/*
 * Adds capture-only parts to the main window. These are a docked zoom control, commands to move to
 * the previous or next camera with an optional auto-advance after successful captures, and a timer
 * submenu that drives the timer service. Camera switching wraps around the camera list and
 * disconnects before connecting the new camera. The battery updater starts when the form is shown,
 * and its label is cleared while no camera is connected.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Ps.Gui.Properties;

namespace Mars.inPhoto.Ps.Gui
{
	/// <summary>
	/// MainForm PlugIn-specific presenting logic.
	/// </summary>
	internal class MainFormPresenter : MainFormPresenterBase
	{
		/// <summary>
		/// Timer menu tags: 0 turns the timer off and -1 asks the user for a value; any other tag
		/// is the number of seconds.
		/// </summary>
		const int TimerOff = 0;
		const int TimerCustom = -1;

		ZoomControl zoomControl;
		MenuItemAdapter miPrevCamera;
		MenuItemAdapter miNextCamera;
		MenuItemAdapter miNextCameraAuto;
		MenuItemAdapter miTimer;

		public Func<ZoomControl> ZoomControlFactory { get; set; }

        public BatteryLevelInfoUpdater BatteryLevelInfoUpdater { get; set; }

		protected override void CustomizeUI(IMainForm mainForm)
		{
			zoomControl = ZoomControlFactory();
			zoomControl.Dock = DockStyle.Bottom;
			mainForm.MainPanel.Controls.Add(zoomControl);
		}

		protected override void CreateMainMenuItems()
		{
			base.CreateMainMenuItems();

			AddCameraSwitchCommands();
			AddTimerCommands();
		}

		protected override void Shown()
		{
		    BatteryLevelInfoUpdater.Initialize();
		}

		protected override void CameraConnected(bool connected)
		{
			base.CameraConnected(connected);

			// The settings panel opens on connect only when the saved CameraSettingsVisible flag
			// is set and the main form is visible.
			if (connected
				&& Core.Properties.Settings.Default.CameraSettingsVisible
				&& IsMainFormVisible)
			{
				CameraSettingsUI.Show();
			}
		}

		protected override void UpdateInterfaceInternal(bool enable, bool allowCameraOperations)
		{
		    if (IsCameraConnected)
			    zoomControl.Enabled = allowCameraOperations;
            else
                BatteryLevelInfoUpdater.SetText(string.Empty);
		}

		void AddCameraSwitchCommands()
		{
			if (!AppInfo.IsCapture)
				return;

			menuCamera.Items.Add(
				miPrevCamera = new MenuItemAdapter(Resources.PreviousCamera, null,
					(s, e) => PrevCamera())
								{ShortcutKeys = Keys.Control | Keys.PageUp});
			menuCamera.Items.Add(
				miNextCamera = new MenuItemAdapter(Resources.NextCamera, null,
					(s, e) => NextCamera())
								{ShortcutKeys = Keys.Control | Keys.PageDown});
			menuCamera.Items.Add(
				miNextCameraAuto = new MenuItemAdapter(Resources.NextCameraAuto, null, (s, e) => ToggleNextCameraAuto()));

			// Called now and again on each CameraReady, so the switch commands are enabled only
			// while more than one camera is listed.
			UpdateSwitchControls();

            ApplicationController.CameraList.CameraReady
                .ObserveOn(UIScheduler)
                .Subscribe(_ => UpdateSwitchControls());

            // After each successful capture, this moves to the next camera while the auto item is
            // checked.
            ApplicationController.CaptureCompleted
                .Where(_ => miNextCameraAuto.Checked)
                .Where(result => result.IsSuccessful())
                .Subscribe(_ => NextCamera());

			miNextCameraAuto.Checked = Settings.Default.NextCameraAuto;
		}

		void ToggleNextCameraAuto()
		{
			miNextCameraAuto.Checked = !miNextCameraAuto.Checked;
			Settings.Default.NextCameraAuto = miNextCameraAuto.Checked;
		}

		void UpdateSwitchControls()
		{
		    var available = ApplicationController.CameraList.Get().Count > 1;
			miPrevCamera.Enabled = miNextCamera.Enabled = miNextCameraAuto.Enabled = available;
		}

		void PrevCamera()
		{
			SwitchCamera(-1);
		}

		void NextCamera()
		{
			SwitchCamera(1);
		}

		void SwitchCamera(int step)
		{
			var availableCameras = ApplicationController.CameraList.Get();

			var currentCamera = availableCameras.FirstOrDefault(ci => ci.ID == ApplicationController.CurrentCameraID);

			var currentIndex = availableCameras.IndexOf(currentCamera);
			// Adding Count before the modulo keeps the index non-negative. With 3 cameras,
			// stepping -1 from index 0 gives (0-1+3)%3 = 2, and +1 from index 2 gives 0. If the
			// current camera is not in the list, IndexOf gives -1, so "next" picks index 1 and
			// "previous" picks index 1.
			var newIndex = (currentIndex + step + availableCameras.Count)%availableCameras.Count;
			var newCamera = availableCameras[newIndex];

			DisconnectThenExecute(() => ApplicationController.ConnectCamera(newCamera));
		}

		void AddTimerCommands()
		{
			if (!AppInfo.IsCapture)
				return;

			var miTimerNone = new MenuItemAdapter("Off", null, OnTimerChanged) {Tag = TimerOff, Checked = true};
			var miTimer2 = new MenuItemAdapter("2 sec", null, OnTimerChanged) {Tag = 2};
			var miTimer3 = new MenuItemAdapter("3 sec", null, OnTimerChanged) {Tag = 3};
			var miTimer5 = new MenuItemAdapter("5 sec", null, OnTimerChanged) {Tag = 5};
			var miTimer10 = new MenuItemAdapter("10 sec", null, OnTimerChanged) {Tag = 10};
			var miTimerCustom = new MenuItemAdapter("Custom...", null, OnTimerChanged) {Tag = TimerCustom};

			menuCamera.Items.Add(new MenuItemSeparator());

			miTimer = new MenuItemAdapter("Timer")
					  {
						  Items =
							{
							  miTimerNone, miTimer2, miTimer3,
							  miTimer5, miTimer10, miTimerCustom
							}
					  };

			menuCamera.Items.Add(miTimer);
		}

		void OnTimerChanged(object sender, EventArgs e)
		{
			var selectedItem = miTimer.Items.Find(ar => ar.GetToolStripItem() == sender);
			var seconds = (int) selectedItem.Tag;

			// Clicking the preset that is already checked does nothing. Custom always reopens the
			// input so its value can be changed.
			if (selectedItem.Checked && seconds != TimerCustom)
				return;

			if (seconds == TimerCustom)
			{
			    // The input starts from the current seconds, raised to at least 1. If the user
			    // cancels, the checked item and the timer stay unchanged.
			    seconds = Math.Max(1, TimerService.Seconds);

				if (!MessagingService.NumberInputDialog("Timer", "Enter timer seconds:", 1, 999, ref seconds))
					return;
			}

			miTimer.Items.ForEach(i => i.Checked = false);
			selectedItem.Checked = true;

			TimerService.Seconds = seconds;
			// Off stores 0 seconds and disables the timer; any other choice enables it.
			TimerService.Enabled = seconds != TimerOff;
		}
	}
}
