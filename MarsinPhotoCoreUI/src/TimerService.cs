/*
 * Capture delay, registered as a singleton; the presenter waits Seconds only while Enabled is
 * true.
 */
namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(RegisterSelf = true)]
	public class TimerService : IService
	{
		public int Seconds { get; set; }
		public bool Enabled { get; set; }
	}
}
