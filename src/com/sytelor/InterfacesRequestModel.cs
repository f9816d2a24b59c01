/*
 * Sends is_need_vip as the string "1" or "0", taken from a bool.
 */
namespace com.sytelor
{
	public class InterfacesRequestModel : RequestModel
	{
		public string is_need_vip;

		public InterfacesRequestModel(bool isNeedVIP)
		{
			this.is_need_vip = isNeedVIP ? "1" : "0";
		}
	}
}
