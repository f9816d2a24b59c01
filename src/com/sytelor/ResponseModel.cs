namespace com.sytelor
{
	/// <summary>
	/// Base of every response: the answer's error code and message, and whether it is kept on disk.
	/// </summary>
	public class ResponseModel
	{
		public int errcode;
		public string errmsg;
		public bool isWriteToCache;

		public ResponseModel()
		{
			isWriteToCache = true;
		}
	}
}
