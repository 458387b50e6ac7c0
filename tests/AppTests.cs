/*
 * xUnit tests that run the whole program through Program's own Register, Start and Stop. The
 * CameraSdk Device reads its camera count from PS_CAMERAS and a one-time capture error from
 * PS_FAIL. Each test puts the test class itself in place of the messaging service, shows the main
 * form, and pumps Windows messages until the UI reaches the expected state. Dispose returns the
 * static state and both settings to their defaults, and parallel runs are turned off because tests
 * share that state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using CameraSdk;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Ps.Camera;
using Mars.inPhoto.Ps.Camera.Settings;
using Mars.inPhoto.Ps.Gui;
using Xunit;
using static Mars.inPhoto.Ps.Gui.Properties.Resources;
using CoreSettings = Mars.inPhoto.Core.Properties.Settings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mars.inPhoto.Tests
{
	// Starts the program as Program does, and answers its dialogs.
	public class AppTests : IMessagingService, IDisposable
	{
		/// <summary>
		/// Text of every error dialog, in the order shown.
		/// </summary>
		readonly List<string> shown = new List<string>();
		/// <summary>
		/// Answer that ErrorDialog gives; true acts as choosing Retry.
		/// </summary>
		bool retry;
		/// <summary>
		/// Value the input dialog returns; null acts as Cancel and keeps the caller's value.
		/// </summary>
		int? number;
		IContainer container;
		IMainForm form;
		ApplicationController controller;

		public bool ErrorDialog(string text)
		{
			Error(text);
			return retry;
		}

		public void Error(string text)
		{
			shown.Add(text);
		}

		public bool NumberInputDialog(string title, string prompt, int min, int max, ref int value)
		{
			value = number ?? value;
			return number != null;
		}

		/// <summary>
		/// Registered after Program.Register, this instance replaces MessagingService, since
		/// Autofac uses the last registration. Start returns once Capture to file is enabled, which
		/// means the first camera has connected.
		/// </summary>
		void Start(int cameras = 1)
		{
			Environment.SetEnvironmentVariable("PS_CAMERAS", cameras.ToString());
			var builder = Program.Register();
			builder.RegisterInstance(this).As<IMessagingService>();
			container = builder.Build();
			Program.Start(container).Show();
			form = container.Resolve<IMainForm>();
			controller = container.Resolve<ApplicationController>();
			Wait(() => Item("Capture to file").Enabled);
		}

		/// <summary>
		/// Clearing TwainFile and resetting the settings lets the next test start in capture mode
		/// with default settings.
		/// </summary>
		public void Dispose()
		{
			Program.Stop();
			AppInfo.TwainFile = null;
			CoreSettings.Default.Reset();
			Ps.Gui.Properties.Settings.Default.Reset();
		}

		/// <summary>
		/// Pumps messages every 10 ms for up to 1000 tries, about 10 seconds, then asserts;
		/// DoEvents lets work scheduled on the UI thread and WinForms timers run.
		/// </summary>
		static void Wait(Func<bool> condition)
		{
			for (var i = 0; i < 1000 && !condition(); i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Assert.True(condition());
		}

		/// <summary>
		/// The Camera menu is the first item on the strip; Item also searches one level of
		/// submenus, so timer entries such as "3 sec" are found.
		/// </summary>
		IEnumerable<ToolStripItem> Menu
		{
			get { return ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>(); }
		}

		ToolStripMenuItem Item(string text)
		{
			var items = Menu.OfType<ToolStripMenuItem>().ToList();
			return items.Concat(items.SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>())).Single(i => i.Text == text);
		}

		/// <summary>
		/// PS_FAIL makes this capture fail with the named error, and null lets it succeed; the
		/// method then waits until the command is enabled again or the camera has disconnected.
		/// </summary>
		void Capture(string error = null, string command = "Capture to clipboard")
		{
			Wait(() => Item(command).Enabled);
			Environment.SetEnvironmentVariable("PS_FAIL", error);
			Item(command).PerformClick();
			Wait(() => Item(command).Enabled || controller.Camera == null);
		}

		/// <summary>
		/// PsCamera exposes its Device as Settings, so tests read the device's counters through it.
		/// </summary>
		Device Device
		{
			get { return (Device)controller.Camera.Settings; }
		}

		ZoomControl Zoom
		{
			get { return form.MainPanel.Controls.OfType<ZoomControl>().Single(); }
		}

		static void Click(Form owner, string button)
		{
			((Button)owner.Controls[button]).PerformClick();
		}

		[Fact]
		public void StartShowsMenuZoomAndInfoBarWithFirstCamera()
		{
			Start(2);
			Assert.Equal("Camera 1", form.Status.Text);
			// Each item shows its text and shortcut; the blank entry is the separator, which has
			// no ShortcutKeys.
			Assert.Equal(
				"Update AE/AF F2;Camera settings F3;Capture to TWAIN F4;Capture to file F5;Capture to clipboard F6;Previous camera Prior, Control;Next camera Next, Control;Next camera auto None; ;Timer None",
				string.Join(";", Menu.Select(i => i.Text + " " + (i as ToolStripMenuItem)?.ShortcutKeys)));
			Assert.Equal(DockStyle.Bottom, Zoom.Dock);
		}

		[Fact]
		public void BatteryLevelFollowsCamera()
		{
			Start();
			// The battery label reads "B: " plus the level, and each capture lowers the level by
			// one.
			Wait(() => form.BatteryLevelStatus.Text == "B: 100");
			Capture();
			Wait(() => form.BatteryLevelStatus.Text == "B: 99");
		}

		[Fact]
		public void ZoomSetsCameraZoomAndIsDisabledWhileCapturing()
		{
			Start();
			// Setting Value raises ValueChanged, which writes through to the device at once.
			Zoom.Value = 4;
			Assert.Equal(4, Device.Zoom);
			Item("Capture to file").PerformClick();
			// Zoom is disabled before the click returns, because Capture refreshes the UI before
			// the delay starts.
			Assert.False(Zoom.Enabled);
			Wait(() => Zoom.Enabled);
		}

		[Fact]
		public void CaptureCommands()
		{
			Start();
			// With no /twain file and a single camera, TWAIN capture and camera switching stay
			// disabled.
			Assert.False(Item("Capture to TWAIN").Enabled || Item("Next camera").Enabled);
			// A new temp folder, so exactly one file is expected after the capture.
			CoreSettings.Default.CaptureFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Capture(null, "Capture to file");
			var file = Directory.GetFiles(CoreSettings.Default.CaptureFolder).Single();
			// ParseExact throws, failing the test, if the name does not match the timestamp
			// pattern.
			DateTime.ParseExact(Path.GetFileNameWithoutExtension(file), "yyyy-MM-dd HH-mm-ss-fff", null);
			Assert.Equal(ImageFormat.Jpeg, Image.FromFile(file).RawFormat);
			Clipboard.Clear();
			Capture();
			Assert.True(Clipboard.ContainsImage());
			Item("Update AE/AF").PerformClick();
			Assert.Equal(1, Device.AeAfUpdates);
		}

		[Fact]
		public void TimerMenuSetsDelayBeforeCapture()
		{
			Start();
			var timer = container.Resolve<TimerService>();
			// With number null the Custom dialog counts as cancelled, so the 3-second choice stays
			// set and checked.
			Item("3 sec").PerformClick();
			Item("Custom...").PerformClick();
			Assert.True(timer.Enabled && timer.Seconds == 3 && Item("3 sec").Checked);
			Item("Off").PerformClick();
			Assert.False(timer.Enabled || timer.Seconds != 0);
			number = 1;
			Item("Custom...").PerformClick();
			Assert.True(timer.Enabled && timer.Seconds == 1 && Item("Custom...").Checked);
			// A 1-second timer must delay the capture by at least that long.
			var start = DateTime.Now;
			Capture();
			Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(1));
		}

		[Fact]
		public void SwitchingWrapsAndAutoNextFollowsSuccessfulCaptures()
		{
			Start(3);
			// With three cameras, Previous from camera 1 wraps to camera 3, and Next from camera 3
			// wraps back to camera 1.
			Item("Previous camera").PerformClick();
			Assert.Equal("Camera 3", controller.CurrentCameraID);
			Item("Next camera").PerformClick();
			Assert.Equal("Camera 1", controller.CurrentCameraID);
			Item("Next camera auto").PerformClick();
			// With auto next on, a successful capture moves to camera 2, while a failed one
			// disconnects instead.
			Capture();
			Assert.Equal("Camera 2", controller.CurrentCameraID);
			Capture("Unknown");
			Assert.Null(controller.CurrentCameraID);
			// Stop saves the settings, so after a restart auto next is still checked.
			Program.Stop();
			Start(3);
			Assert.True(Item("Next camera auto").Checked);
		}

		[Fact]
		public void TwainCaptureWritesFileAndCloses()
		{
			AppInfo.TwainFile = Path.GetTempFileName();
			Start(2);
			// In TWAIN mode the timer and camera-switching menus are not created.
			Assert.DoesNotContain(Menu, i => i.Text == "Timer" || i.Text == "Next camera");
			// The capture writes a BMP to the temp file and then disposes the main form.
			Item("Capture to TWAIN").PerformClick();
			Wait(() => ((Form)form).IsDisposed);
			Assert.Equal(ImageFormat.Bmp, Image.FromFile(AppInfo.TwainFile).RawFormat);
		}

		[Fact]
		public void SettingsPanel()
		{
			Start(2);
			Item("Camera settings").PerformClick();
			var panel = Application.OpenForms.OfType<CameraSettingsForm>().Single();
			var grid = panel.Controls.OfType<PropertyGrid>().Single();
			// Switching cameras rebinds the grid to the new camera's device.
			Item("Next camera").PerformClick();
			Wait(() => grid.SelectedObject == Device);

			// F6 pressed on the panel (0x100: WM_KEYDOWN) captures, and the panel is locked meanwhile.
			var key = Message.Create(panel.Handle, 0x100, (IntPtr)Keys.F6, IntPtr.Zero);
			panel.PreProcessMessage(ref key);
			Assert.False(grid.Enabled);
			// The grid unlocks when the capture ends, and battery 99 shows the capture used the
			// newly connected device.
			Wait(() => grid.Enabled && Device.BatteryLevel == 99);

			// Closed by the user: stays closed, and its place is kept.
			panel.Location = new Point(123, 45);
			// Closing records visible as false, and reopening brings the panel back at the
			// location it was moved to.
			Item("Camera settings").PerformClick();
			Assert.False(CoreSettings.Default.CameraSettingsVisible);
			Item("Camera settings").PerformClick();
			Assert.Equal(new Point(123, 45), Application.OpenForms.OfType<CameraSettingsForm>().Single().Location);

			// Closed by the program: opens again at the next start.
			Program.Stop();
			Start();
			Wait(() => Application.OpenForms.OfType<CameraSettingsForm>().Any());
		}

		[Fact]
		public void CameraErrorsReconnectOrDisconnect()
		{
			Start();
			Capture("NoFreeDiskSpace");
			// NoFreeDiskSpace disconnects: the status shows the handler's message, the camera is
			// gone, and the battery label is empty.
			Wait(() => form.Status.Text == Status_NoFreeDiskSpace);
			Assert.False(controller.Camera != null || Item("Update AE/AF").Enabled);
			Assert.Equal("", form.BatteryLevelStatus.Text);

			// Reconnected by hand, then IncorrectMode with retry on; the dialog texts must appear
			// in this order.
			controller.ConnectCamera(controller.CameraList.Get()[0]);
			retry = true;
			Capture("IncorrectMode");
			Assert.Equal(new[] { NoFreeDiskSpace, Camera_IncorrectCameraModeExt }, shown);

			FatalErrorDialog dialog = null;
			// A WinForms timer clicks Reconnect on any FatalErrorDialog that appears while the
			// capture waits on it; afterwards camera 1 is connected again and the dialog is
			// disposed.
			var timer = new Timer { Interval = 50, Enabled = true };
			timer.Tick += (s, e) => Application.OpenForms.OfType<FatalErrorDialog>().ToList().ForEach(d => Click(dialog = d, "btnReconnect"));
			Capture("FatalError");
			timer.Dispose();
			Assert.Equal("Camera 1", controller.CurrentCameraID);
			Assert.True(dialog.IsDisposed);
		}

		[Fact]
		public void ErrorHandlerBranches()
		{
			// The handler is built directly, with this test as its messaging service and null for
			// the other two arguments.
			var handler = new CameraErrorHandler(this, null, null);
			retry = true;
			// NoFreeDiskSpace with Retry asks for a reconnect and gives the disk-space status;
			// OldPSModule and BatteryLevelIsLow ask for none and give the no-camera status.
			handler.HandleError(CameraError.NoFreeDiskSpace, null);
			Assert.True(handler.NeedsReconnect && handler.Message == Status_NoFreeDiskSpace);
			handler.HandleError(CameraError.OldPSModule, null);
			handler.HandleError(CameraError.BatteryLevelIsLow, null);
			Assert.False(handler.NeedsReconnect || handler.Message != Core.Properties.Resources.Status_NoCamera);

			// Without manual exposure, or with a /twain file set, IncorrectMode shows the plain
			// text both times, unlike the Ext text seen in the earlier test.
			handler.HandleError(CameraError.IncorrectMode, () => false);
			AppInfo.TwainFile = "host.bmp";
			handler.HandleError(CameraError.IncorrectMode, null);
			Assert.Equal(new[] { NoFreeDiskSpace, Camera_ErrorOldPSModule, Camera_ErrorLowBatteryLevel, Camera_IncorrectCameraMode, Camera_IncorrectCameraMode }, shown);
		}

		[Fact]
		public void FatalErrorDialogDetailsAndReport()
		{
			Start();
			var dialog = container.Resolve<FatalErrorDialog>();
			dialog.Show();
			var height = dialog.Height;
			// Details grows the dialog to 450 pixels and shows the report text; a second click
			// restores the height.
			Click(dialog, "btnDetails");
			Assert.Equal(450, dialog.Height);
			Assert.Contains("Camera: Camera 1", dialog.Controls["txtDetails"].Text);
			Click(dialog, "btnDetails");
			Assert.Equal(height, dialog.Height);

			// Setting the URL in memory is enough because HelpService reads it at send time; a
			// random port gives this listener its own address, and the task serves one request and
			// returns its body.
			CoreSettings.Default.ReportUrl = "http://127.0.0.1:" + new Random().Next(20000, 60000) + "/";
			using (var listener = new HttpListener())
			{
				listener.Prefixes.Add(CoreSettings.Default.ReportUrl);
				listener.Start();
				var report = Task.Run(() =>
				{
					var context = listener.GetContext();
					var text = new StreamReader(context.Request.InputStream).ReadToEnd();
					context.Response.Close();
					return text;
				});
				// Result blocks until the POST arrives; the dialog is disposed once it has sent
				// the report.
				Click(dialog, "btnSendReport");
				Assert.Contains("Camera: Camera 1", report.Result);
				Assert.True(dialog.IsDisposed);
			}
		}
	}
}
