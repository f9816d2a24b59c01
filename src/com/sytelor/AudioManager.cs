using UnityEngine;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// The app's sound: Stop silences every playing audio source (the room's music included).
	/// </summary>
	public class AudioManager : Singleton<AudioManager>
	{
		public void Stop()
		{
			foreach (var source in FindObjectsOfType<AudioSource>())
			{
				source.Stop();
			}
		}
	}
}
