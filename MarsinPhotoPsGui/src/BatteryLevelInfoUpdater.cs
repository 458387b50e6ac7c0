/*
 * Keeps the info bar's battery label current. Once Initialize subscribes, each camera property
 * change is moved onto the given scheduler and rewrites the label.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.UI.InfoBar;

namespace Mars.inPhoto.Ps.Gui
{
	[ServiceMeta(RegisterSelf = true)]
	class BatteryLevelInfoUpdater : IService
	{
		readonly IInfoBarControls controls;
		readonly ApplicationController applicationController;
		readonly IScheduler scheduler;

		public BatteryLevelInfoUpdater(IInfoBarControls controls, ApplicationController applicationController, IScheduler scheduler)
		{
			this.controls = controls;
			this.applicationController = applicationController;
			this.scheduler = scheduler;
		}

		public void Initialize()
		{
            applicationController.CameraPropertyChanged
                .ObserveOn(scheduler)
                .Subscribe(_ => Update());
		}

		public void Update()
		{
			// With a battery level of 80 this writes "B: 80".
			SetText(string.Format("B: {0}", applicationController.BatteryLevel));
		}

		public void SetText(string text)
		{
			controls.BatteryLevelStatus.Text = text;
		}
	}
}
