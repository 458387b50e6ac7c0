/*
 * Keeps the last list of cameras read from the camera and signals CameraReady after each Read; Get
 * returns the stored list, which stays empty until Read runs.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;

namespace Mars.inPhoto.Core
{
	public class CameraInfo
	{
		public string ID { get; set; }
	}

	public class CameraList
	{
		readonly ICamera camera;
		readonly Subject<Unit> cameraReady = new Subject<Unit>();
		List<CameraInfo> cameras = new List<CameraInfo>();

		public CameraList(ICamera camera)
		{
			this.camera = camera;
		}

		public IObservable<Unit> CameraReady
		{
			get { return cameraReady; }
		}

		public List<CameraInfo> Get()
		{
			return cameras;
		}

		public void Read()
		{
			cameras = camera.List();
			cameraReady.OnNext(Unit.Default);
		}
	}
}
