/*
 * Builds the login analytics payload from the token's user and store fields, a device label and
 * the operating system string; the matching response sets isWriteToCache to false.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
	public class AnalysisLoginRequestModel : RequestModel
	{
		public string user_type;
		public string user_name;
		public string user_id;
		public string store_id;
		public string device_model;
		public string device_system;

		public AnalysisLoginRequestModel(TokenResponseModel token) : base()
		{
			user_type = token.user_type;
			user_name = token.user_name;
			user_id = token.user_id;
			store_id = token.store_id;
			device_model = _GetDeviceModel();
			device_system = SystemInfo.operatingSystem;
		}

		/// <summary>
		/// Chooses the label by platform. iPhone gives "Unknown". Android maps the upper-cased
		/// model name to a brand label. Any other platform gives the operating system family name.
		/// </summary>
		string _GetDeviceModel()
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return "Unknown";
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				string deviceModel = SystemInfo.deviceModel.ToUpper();
				// The substring checks run in this order and the first match wins, so a model
				// containing both "MI" and "HTC" gets the first label. With no match, the fixed
				// fallback label is returned.
				if(deviceModel.Contains("MI"))
				{
					return "小米";
				}
				else if(deviceModel.Contains("MEIZU"))
				{
					return "魅族";
				}
				else if(deviceModel.Contains("HUAWEI"))
				{
					return "华为";
				}
				else if(deviceModel.Contains("OPPO"))
				{
					return "OPPO";
				}
				else if(deviceModel.Contains("VIVO"))
				{
					return "VIVO";
				}
				if(deviceModel.Contains("HTC"))
				{
					return "HTC";
				}
				else if(deviceModel.Contains("SAMSUNG"))
				{
					return "三星";
				}
				return "其他";
			}
			return SystemInfo.operatingSystemFamily.ToString();
		}
	}

	public class AnalysisLoginResponseModel : ResponseModel
	{
		public AnalysisLoginResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
