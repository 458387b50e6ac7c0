/*
 * Gives services the two info bar labels, for status text and battery level.
 */
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI.InfoBar
{
	public interface IInfoBarControls
	{
		ToolStripStatusLabel Status { get; }
		ToolStripStatusLabel BatteryLevelStatus { get; }
	}
}
