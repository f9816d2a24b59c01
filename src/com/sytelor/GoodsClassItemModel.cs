using System.Collections.Generic;

namespace com.sytelor
{
	/// <summary>
	/// A product category; stc_children holds the next level.
	/// </summary>
	public class GoodsClassItemModel : ItemModel
	{
		public string stc_id;
		public string stc_parent_id;
		public string stc_name;
		public List<GoodsClassItemModel> stc_children;
	}
}
