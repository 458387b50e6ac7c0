/*
 * Owns at most one camera settings form at a time. Show creates the form only when none exists,
 * and the field is cleared when that form is disposed. Creating the form wires its close, dispose
 * and command-key events, restores its saved location, binds it to the current camera and
 * publishes true through FormVisible. Later Show calls only rebind the camera. When the user
 * closes the form, false is published. Disposal saves the form's location, so the next Show builds
 * a fresh form. Function keys pressed on the form are routed to the commands handler.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Ps.Camera.Settings;
using Mars.inPhoto.Ps.Gui.Properties;

namespace Mars.inPhoto.Ps.Gui
{
	class CameraSettingsUI : ICameraSettingsUI, IService
	{
		readonly ISubject<bool> formVisible = new Subject<bool>();
        ICameraSettingsForm form;

        readonly ApplicationController applicationController;
        readonly Func<ICameraSettingsForm> createForm;
	    /// <summary>
	    /// Lazy defers resolving the commands handler until a function key is first handled.
	    /// </summary>
	    readonly Lazy<IInPhotoCommandsHandler> commandsHandler;

        public CameraSettingsUI(ApplicationController applicationController, 
            Func<ICameraSettingsForm> createForm, Lazy<IInPhotoCommandsHandler> commandsHandler)
        {
            this.applicationController = applicationController;
            this.createForm = createForm;
	        this.commandsHandler = commandsHandler;
        }

		public IObservable<bool> FormVisible
		{
			get { return formVisible; }
		}

		public void Show()
		{
            // An existing form is not shown again here; its camera is refreshed and SetVisible
            // decides whether it appears.
            if (form == null)
			    CreateForm();
		    else
		        form.SetCamera(applicationController.Camera);
		}

		public void Close()
		{
			if (form != null)
				form.Close();
		}

        public void SetLocked(bool locked)
        {
            if (form != null)
                form.SetLocked(locked);
        }

        public void SetVisible(bool visible)
        {
            if (form != null)
                form.Visible = visible;
        }

        void CreateForm()
        {
            form = createForm();

            Observable
                .FromEventPattern<FormClosedEventArgs>(form, "FormClosed")
                .Subscribe(e => FormClosed(e.EventArgs));

            Observable
                .FromEventPattern(form, "Disposed")
                .Subscribe(e => FormDisposed());

            Observable
                .FromEventPattern<KeyEventHandler, KeyEventArgs>(h => form.CmdKey += h, h => form.CmdKey -= h)
                .Subscribe(e => CmdKeyPressed(e.EventArgs));

            form.Location = Settings.Default.CameraControlsLocation;

            form.SetCamera(applicationController.Camera);

            form.Show();

            // True is published only after the form is on screen.
            formVisible.OnNext(true);
        }

        void CmdKeyPressed(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.F2:
                    commandsHandler.Value.UpdateAeAf();
                    e.Handled = true;
                    break;

                case Keys.F3:
                    commandsHandler.Value.ToggleCameraSettings();
                    e.Handled = true;
                    break;

                case Keys.F4:
                    commandsHandler.Value.CaptureToTwain();
                    e.Handled = true;
                    break;

				case Keys.F5:
					commandsHandler.Value.CaptureToFile();
					e.Handled = true;
					break;

				case Keys.F6:
					commandsHandler.Value.CaptureToClipboard();
					e.Handled = true;
					break;
            }
        }

        void FormDisposed()
        {
            // The location is read before the field is cleared, and the next CreateForm restores
            // it.
            Settings.Default.CameraControlsLocation = form.Location;
            Settings.Default.Save();
            form = null;
        }

        void FormClosed(FormClosedEventArgs e)
        {
            // Other close reasons, such as a Windows or application shutdown, leave the published
            // visibility as it was.
            if (e.CloseReason == CloseReason.UserClosing)
                formVisible.OnNext(false);
        }
	}
}
