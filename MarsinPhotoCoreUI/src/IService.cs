/*
 * Program.Register registers every IService class automatically; ServiceMetaAttribute adds
 * registration under the class's own type.
 */
using System;

namespace Mars.inPhoto.Core
{
	public interface IService
	{
	}

	public class ServiceMetaAttribute : Attribute
	{
		public bool RegisterSelf { get; set; }
	}
}
