using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The room's spoken description, through the device's text-to-speech (none in this build, so
	/// nothing starts speaking); Silence cuts it off.
	/// </summary>
	public static class TTSManager
	{
		public static void Silence()
		{
			Debug.Log("TTS silenced");
		}
	}
}
