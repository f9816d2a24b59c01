using System.Collections.Generic;
using Vectorform.Hysight;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The chosen pattern and channel products (set by the paving panels) and the area being
	/// worked on: a tapped area is paved with them; the gap panel adjusts the last tapped area.
	/// </summary>
	public class PavingManager : Singleton<PavingManager>
	{
		public static PavingTypeItemModel PavingTypeItem;
		public static GoodsCommonItemModel ProductItem_Main;
		public static GoodsCommonItemModel ProductItem_Red;
		public static GoodsCommonItemModel ProductItem_Green;
		public static GoodsCommonItemModel ProductItem_Blue;

		private PavingAreaScheme _currentArea;
		private PavingAreaScheme.State _adjustBefore;

		/// <summary>
		/// Paves the area with the pattern's channels (one product without a pattern, three for a
		/// waistline pair); a channel with no product of its own takes the main one.
		/// </summary>
		public void Pave(PavingAreaScheme area)
		{
			if (null == area || null == ProductItem_Main)
			{
				return;
			}
			_currentArea = area;
			int count = null == PavingTypeItem ? 1 : Mathf.Clamp(int.Parse(PavingTypeItem.display_channel_number), 1, 4);
			// A waistline pair (use codes 9/10, 11/12) always fills three channels, as PavePassPanel shows them.
			string use = ProductItem_Main.goods_common_use.Combine();
			if (null != PavingTypeItem && ("9" == use || "11" == use))
			{
				count = 3;
			}
			var channels = new[] {ProductItem_Main, ProductItem_Red, ProductItem_Green, ProductItem_Blue};
			var products = new List<GoodsCommonItemModel>();
			for (int i = 0; i < count; ++i)
			{
				products.Add(channels[i] ?? ProductItem_Main);
			}
			var before = area.Capture();
			area.Pave(PavingTypeItem, products, () => area.Record(before));
		}

		/// <summary>
		/// Forgets the chosen pattern, products and area, so a room that opens starts with nothing chosen.
		/// </summary>
		public void Clear()
		{
			PavingTypeItem = null;
			ProductItem_Main = null;
			ProductItem_Red = null;
			ProductItem_Green = null;
			ProductItem_Blue = null;
			_currentArea = null;
		}

		/// <summary>
		/// Starts a gap adjustment on the last tapped area and gives its material (null when no
		/// area was tapped yet).
		/// </summary>
		public Material BeginAdjust()
		{
			if (null == _currentArea)
			{
				return null;
			}
			_adjustBefore = _currentArea.Capture();
			return _currentArea.Material;
		}

		/// <summary>
		/// Ends the gap adjustment, recording it as one undo step.
		/// </summary>
		public void OnAdjustEnded()
		{
			if (null != _currentArea && null != _adjustBefore)
			{
				_currentArea.Record(_adjustBefore);
			}
			_adjustBefore = null;
		}
	}
}
