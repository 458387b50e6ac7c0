namespace Mars.inPhoto.Core
{
	public static class AppInfo
	{
		/// <summary>
		/// Set by "/twain FILE".
		/// </summary>
		public static string TwainFile { get; set; }

		public static bool IsCapture
		{
			get { return TwainFile == null; }
		}
	}
}
