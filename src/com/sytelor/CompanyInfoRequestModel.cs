/*
 * Requests the company profile of the token's store. It offers three loaders, for the main image,
 * the logo and the QR code. All of them read from the company image directory and pass each
 * texture through TextureUtility.Setting with Clamp wrap.
 */
namespace com.sytelor
{
	public class CompanyInfoRequestModel : RequestModel
	{
		public string store_id;

		public CompanyInfoRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
	
	public class CompanyInfoResponseModel : ResponseModel
	{
		public string intro;
		public string image_url;
		public string logo;
		public string mobile;
		public string address;
		public string qrcode_title;
		public string qrcode_image_url;

		public CompanyInfoResponseModel() : base()
		{

		}

		/// <summary>
		/// The load starts even when callback is null. The null check runs only when the texture
		/// arrives, and then the result is dropped.
		/// </summary>
		public void GetImage(System.Action<UnityEngine.Texture2D> callback)
		{
			AssetUtility.LoadImageImmediate(
				AppConfig.CompanyImageDirectory,
				image_url,
				delegate(UnityEngine.Texture2D tex2D)
				{
					if(null != callback)
					{
						callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
					}
				});
		}
		
		/// <summary>
		/// Same pattern as GetImage, using the logo field as the source.
		/// </summary>
		public void GetLogo(System.Action<UnityEngine.Texture2D> callback)
		{
			AssetUtility.LoadImageImmediate(
				AppConfig.CompanyImageDirectory,
				logo,
				delegate(UnityEngine.Texture2D tex2D)
				{
					if(null != callback)
					{
						callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
					}
				});
		}
		
		public void GetQRCode(System.Action<UnityEngine.Texture2D> callback)
		{
			AssetUtility.LoadImageImmediate(
				AppConfig.CompanyImageDirectory,
				qrcode_image_url,
				delegate(UnityEngine.Texture2D tex2D)
				{
					if(null != callback)
					{
						callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
					}
				});
		}
	}
}
