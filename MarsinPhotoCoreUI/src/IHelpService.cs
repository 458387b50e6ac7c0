/*
 * Error-report service contract, plus ErrorReport, which holds fixed report text and returns it
 * from GetTextReport.
 */
namespace Mars.inPhoto.Core.Services
{
	public interface IHelpService
	{
		ErrorReport CreateErrorReport();
		void SendErrorReport();
	}

	public class ErrorReport
	{
		readonly string text;

		public ErrorReport(string text)
		{
			this.text = text;
		}

		public string GetTextReport()
		{
			return text;
		}
	}
}
