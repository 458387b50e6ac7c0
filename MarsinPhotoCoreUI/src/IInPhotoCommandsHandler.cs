/*
 * Extends ICameraCommandsHandler with one added parameterless command, ToggleCameraSettings.
 */
using Mars.Mobile.UI.Core;

namespace Mars.inPhoto.Core.UI
{
    public interface IInPhotoCommandsHandler : ICameraCommandsHandler
    {
        void ToggleCameraSettings();
    }
}
