/*
 * The main window surface the presenter needs: its events, panel, menu strip, window state and the
 * inherited info bar labels.
 */
using System;
using System.Windows.Forms;
using Mars.inPhoto.Core.UI.InfoBar;

namespace Mars.inPhoto.Core.UI
{
	public interface IMainForm : IInfoBarControls
	{
		event EventHandler Shown;
		event EventHandler Resize;
		Panel MainPanel { get; }
		MenuStrip MainMenuStrip { get; }
		bool Visible { get; }
		FormWindowState WindowState { get; }
		void Close();
	}
}
