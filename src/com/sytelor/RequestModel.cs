namespace com.sytelor
{
	/// <summary>
	/// Base of every request; its public fields are posted as a JSON object.
	/// </summary>
	public class RequestModel
	{
	}
}
