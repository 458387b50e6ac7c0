/*
 * After HandleError, NeedsReconnect tells PsCamera whether to reconnect, and Message gives the
 * status text it shows otherwise.
 */
using System;

namespace Mars.inPhoto.Ps.Camera
{
	public interface ICameraErrorHandler
	{
		bool NeedsReconnect { get; }
		string Message { get; }
		void HandleError(CameraError error, Func<bool> isManualExpositionSupported);
	}

	public enum CameraError
	{
		FatalError,
		IncorrectMode,
		NoFreeDiskSpace,
		OldPSModule,
		BatteryLevelIsLow,
		Unknown
	}
}
