/*
 * Turns a camera error code into user feedback and records the outcome in two properties that the
 * caller reads afterwards: Message holds the status text and NeedsReconnect holds the user's
 * choice to reconnect. Each call resets both properties first, then picks a dialog or a message
 * for the error. A fatal error runs a form dialog on the UI scheduler and waits for it to finish.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Mars.Common;
using Mars.Common.Tools;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Ps.Camera;
using Mars.inPhoto.Ps.Gui.Properties;

namespace Mars.inPhoto.Ps.Gui
{
	public class CameraErrorHandler : ICameraErrorHandler, IService
	{
		readonly IMessagingService messaging;
		readonly IScheduler uiScheduler;
		readonly Func<FatalErrorDialog> createFatalErrorDialog;

		public bool NeedsReconnect { get; private set; }
		public string Message { get; private set; }

		public CameraErrorHandler(IMessagingService messaging, IScheduler uiScheduler, Func<FatalErrorDialog> createFatalErrorDialog)
		{
			this.messaging = messaging;
			this.uiScheduler = uiScheduler;
			this.createFatalErrorDialog = createFatalErrorDialog;
		}

		public void HandleError(CameraError error, Func<bool> isManualExpositionSupported)
		{
			// The culture is set before any resource string is read, so the messages use the
			// selected language.
			Languages.AdjustCurrentThreadCulture();

			Message = Core.Properties.Resources.Status_NoCamera;
			NeedsReconnect = false;

			switch (error)
			{
				default:
					return;

				case CameraError.FatalError:
					// Observable.Start queues the dialog on the UI scheduler and First blocks
					// until it has run. So NeedsReconnect is already set when HandleError returns.
					Observable.Start(ShowFatalErrorDialog, uiScheduler).First();
					break;

				case CameraError.IncorrectMode:
					// isManualExpositionSupported is only called when AppInfo.IsCapture is true.
					NeedsReconnect = messaging.ErrorDialog(AppInfo.IsCapture && isManualExpositionSupported() ? 
                        Resources.Camera_IncorrectCameraModeExt : 
                        Resources.Camera_IncorrectCameraMode);
                    break;

				case CameraError.NoFreeDiskSpace:
					Message = Resources.Status_NoFreeDiskSpace;
					NeedsReconnect = messaging.ErrorDialog(Resources.NoFreeDiskSpace);
					break;

				case CameraError.OldPSModule:
					messaging.Error(Resources.Camera_ErrorOldPSModule);
					break;

                case CameraError.BatteryLevelIsLow:
                    messaging.Error(Resources.Camera_ErrorLowBatteryLevel);
                    break;
			}
		}

		public void ShowFatalErrorDialog()
		{
			using (var dlg = createFatalErrorDialog())
			{
				var dialogResult = dlg.ShowDialog();

				NeedsReconnect = dialogResult == System.Windows.Forms.DialogResult.Retry;
			}
		}
	}
}
