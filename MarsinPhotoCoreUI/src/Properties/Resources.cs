/*
 * Reads strings from resources named after this class, in the current UI culture.
 */
using System.Resources;

namespace Mars.inPhoto.Core.Properties
{
	public static class Resources
	{
		static readonly ResourceManager resourceManager = new ResourceManager(typeof(Resources));

		public static string Status_NoCamera
		{
			get { return resourceManager.GetString("Status_NoCamera"); }
		}
	}
}
