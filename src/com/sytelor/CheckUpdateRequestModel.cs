/*
 * Asks whether an update exists by sending the fixed app identifier, Application.version and the
 * system type. The response carries status, URL, description and a force flag, and sets
 * isWriteToCache to false.
 */
using UnityEngine;

namespace com.sytelor
{
	public class CheckUpdateRequestModel : RequestModel
	{
		public string app_identifier;
		public string app_version;
		public string system_type;

		public CheckUpdateRequestModel() : base()
		{
			system_type = SystemInfoUtility.SystemType;
			app_identifier = "CiZhuanPeiSeBao";
			app_version = Application.version;
		}
	}

	public class CheckUpdateResponseModel : ResponseModel
	{
		public int status;
		public string url;
		public string desc;
		public bool force_update;

		public CheckUpdateResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
