using System.Globalization;
using System.Threading;

namespace Mars.Common.Tools
{
	public static class Languages
	{
		// Taken on the first call, which the start makes on the UI thread.
		static readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

		public static void AdjustCurrentThreadCulture()
		{
			Thread.CurrentThread.CurrentUICulture = uiCulture;
		}
	}
}
