/*
 * Carries the token's store id, user type and user id with one product id for product analytics;
 * the response sets isWriteToCache to false.
 */
using UnityEngine;

namespace com.sytelor
{
	public class AnalysisProductRequestModel : RequestModel
	{
		public string store_id;
		public string user_type;
		public string user_id;
		public string product_id;

		public AnalysisProductRequestModel(TokenResponseModel token, string productID) : base()
		{
			store_id = token.store_id;
			user_type = token.user_type;
			user_id = token.user_id;
			product_id = productID;
		}
	}

	public class AnalysisProductResponseModel : ResponseModel
	{
		public AnalysisProductResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
