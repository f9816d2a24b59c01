namespace com.sytelor
{
	/// <summary>
	/// When a room or house scene was last opened; an empty ID means never.
	/// </summary>
	public class SceneModel
	{
		public SceneType Type;
		public string ID;
		public int RecentOpenTimestamp;

		public SceneModel()
		{
			ID = string.Empty;
		}

		public SceneModel(SceneType type, string id, int timestamp)
		{
			Type = type;
			ID = id;
			RecentOpenTimestamp = timestamp;
		}
	}
}
