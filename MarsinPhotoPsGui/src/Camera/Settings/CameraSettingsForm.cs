/*
 * Settings window that shows the current camera's Settings object in a property grid. SetLocked
 * disables the grid during captures, and each command key is passed to CmdKey subscribers before
 * normal handling, so menu shortcuts can also act while this window has focus.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.inPhoto.Core;

namespace Mars.inPhoto.Ps.Camera.Settings
{
	public interface ICameraSettingsForm
	{
		event KeyEventHandler CmdKey;
		Point Location { get; set; }
		bool Visible { get; set; }
		void Show();
		void Close();
		void SetCamera(ICamera camera);
		void SetLocked(bool locked);
	}

	class CameraSettingsForm : Form, ICameraSettingsForm
	{
		readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };

		public CameraSettingsForm()
		{
			Text = "Camera settings";
			// Manual placement lets a Location set before showing take effect.
			StartPosition = FormStartPosition.Manual;
			Controls.Add(propertyGrid);
		}

		public event KeyEventHandler CmdKey;

		public void SetCamera(ICamera camera)
		{
			propertyGrid.SelectedObject = camera == null ? null : camera.Settings;
		}

		public void SetLocked(bool locked)
		{
			propertyGrid.Enabled = !locked;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			var e = new KeyEventArgs(keyData);
			CmdKey?.Invoke(this, e);
			// A subscriber that sets Handled consumes the key; otherwise the form handles it as
			// usual.
			return e.Handled || base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
