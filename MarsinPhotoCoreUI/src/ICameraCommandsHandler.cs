/*
 * Commands that a camera UI can invoke: UpdateAeAf and captures to TWAIN, file and clipboard.
 */
namespace Mars.Mobile.UI.Core
{
	public interface ICameraCommandsHandler
	{
		void UpdateAeAf();
		void CaptureToTwain();
		void CaptureToFile();
		void CaptureToClipboard();
	}
}
