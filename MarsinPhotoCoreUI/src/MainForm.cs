/*
 * Builds the main window in code: a filling panel, a menu strip, and a status strip with a status
 * label that starts with the no-camera text, followed by the battery label. The presenter fills
 * the menu and the panel.
 */
using System.Windows.Forms;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.UI
{
	public class MainForm : Form, IMainForm, IService
	{
		readonly Panel mainPanel = new Panel { Dock = DockStyle.Fill };
		readonly ToolStripStatusLabel status = new ToolStripStatusLabel(Resources.Status_NoCamera) { Spring = true };
		readonly ToolStripStatusLabel batteryLevelStatus = new ToolStripStatusLabel();

		public MainForm()
		{
			Text = Application.ProductName;
			MainMenuStrip = new MenuStrip();
			var infoBar = new StatusStrip();
			infoBar.Items.AddRange(new ToolStripItem[] { status, batteryLevelStatus });
			// The Fill panel goes first in Controls, so it is docked last and takes only the space
			// left by the two strips.
			Controls.AddRange(new Control[] { mainPanel, MainMenuStrip, infoBar });
		}

		public Panel MainPanel
		{
			get { return mainPanel; }
		}

		public ToolStripStatusLabel Status
		{
			get { return status; }
		}

		public ToolStripStatusLabel BatteryLevelStatus
		{
			get { return batteryLevelStatus; }
		}
	}
}
