using System.Collections.Generic;

namespace com.sytelor
{
	/// <summary>
	/// One paving area's scheme, saved in the room's json: its pattern (GapModel), the channel
	/// products, tile offset and rotation, gap width and colour ("#RRGGBB" like a seam's), and
	/// whether it is shown.
	/// </summary>
	public class RoomSceneSchemeModel
	{
		public string AreaName;
		public PavingTypeItemModel GapModel;
		public List<GoodsCommonItemModel> ProductList;
		public bool IsShow;
		public double OffsetX;
		public double OffsetY;
		public double Rotation;
		public double GapWidth;
		public string GapColor;
	}
}
