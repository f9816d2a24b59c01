/*
 * Request that carries only the device type reported by SystemInfoUtility.
 */
namespace com.sytelor
{
	public class OfficialResourceDirRequestModel : RequestModel
	{
		public string device;

		public OfficialResourceDirRequestModel()
		{
			this.device = SystemInfoUtility.DeviceType;
		}
	}
}
