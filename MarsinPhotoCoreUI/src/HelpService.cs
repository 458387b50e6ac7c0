/*
 * Builds a plain-text error report listing the program, version, OS, runtime, local time and
 * current camera ID, and posts it to the report URL in the core settings.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.Services
{
	public class HelpService : IHelpService, IService
	{
		readonly ApplicationController applicationController;

		public HelpService(ApplicationController applicationController)
		{
			this.applicationController = applicationController;
		}

		public ErrorReport CreateErrorReport()
		{
			// Time uses the sortable "u" pattern; Camera is blank when no camera is connected,
			// because a null argument formats as empty.
			return new ErrorReport(string.Format(
				"Program: {0}\r\nVersion: {1}\r\nOS: {2}\r\nRuntime: {3}\r\nTime: {4:u}\r\nCamera: {5}",
				Application.ProductName, Application.ProductVersion, Environment.OSVersion,
				Environment.Version, DateTime.Now, applicationController.CurrentCameraID));
		}

		public void SendErrorReport()
		{
			// UploadString sends a POST; a network error is thrown out of this method.
			using (var client = new WebClient())
				client.UploadString(Settings.Default.ReportUrl, CreateErrorReport().GetTextReport());
		}
	}
}
