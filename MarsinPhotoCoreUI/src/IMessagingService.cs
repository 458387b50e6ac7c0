namespace Mars.inPhoto.Core.Services
{
	public interface IMessagingService
	{
		/// <summary>
		/// True when the user picks Retry.
		/// </summary>
		bool ErrorDialog(string text);

		void Error(string text);

		/// <summary>
		/// False when cancelled.
		/// </summary>
		bool NumberInputDialog(string title, string prompt, int min, int max, ref int value);
	}
}
