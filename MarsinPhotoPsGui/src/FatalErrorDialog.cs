/*
 * Dialog for a fatal camera error. Reconnect closes it with DialogResult.Retry, which
 * CameraErrorHandler reads as a reconnect request. Send Report and Close close it without that
 * result.
 */
using System.Windows.Forms;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Ps.Gui
{
	public partial class FatalErrorDialog : Form
	{
		readonly IHelpService helpService;
	    readonly int initialHeight;

		const int ExtendedHeight = 450;

		public FatalErrorDialog()
		{
			InitializeComponent();
		}

		public FatalErrorDialog(IHelpService helpService)
			: this()
		{
			this.helpService = helpService;
		    initialHeight = Height;
		}

		void BtnSendReportClick(object sender, System.EventArgs e)
		{
			helpService.SendErrorReport();
			Close();
		}

		void BtnReconnectClick(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Retry;
			Close();
		}

		void BtnCloseClick(object sender, System.EventArgs e)
		{
			Close();
		}

		void BtnDetailsClick(object sender, System.EventArgs e)
		{
			if (txtDetails.Text == "")
			{
				txtDetails.Text = helpService.CreateErrorReport().GetTextReport();
			}

			// Switches between the expanded height and the designed height: with a designed height
			// of 300, clicks alternate between 450 and 300.
			Height = Height < ExtendedHeight ? ExtendedHeight : initialHeight;
		}
	}
}
