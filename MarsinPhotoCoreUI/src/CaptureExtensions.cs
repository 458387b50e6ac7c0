/*
 * A null image counts as a failed capture.
 */
using System.Drawing;

namespace Mars.inPhoto.Core.Processing
{
	public static class CaptureExtensions
	{
		public static bool IsSuccessful(this Image result)
		{
			return result != null;
		}
	}
}
