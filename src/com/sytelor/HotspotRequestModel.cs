/*
 * Models room-scene hotspots. The list request sends only the app identifier, and the reply groups
 * hotspots per room scene. Each HotspotItemModel stores its type and coordinates as strings and
 * links by id to either another room scene or a soft outfit. The getters resolve those ids by
 * fetching the full lists from ModelManager. Save and Remove go through ModelInfo and report only
 * success or failure to the caller.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class HotspotDictItemModel : ItemModel
	{
		public string room_scene_id;
		public List<HotspotItemModel> list;
	}
	
	public class HotspotItemModel : ItemModel
	{
		public string id;
		public string type;
		public string name;
		public string world_position_x;
		public string world_position_y;
		public string world_position_z;
		public string room_scene_id;
		public string hotspot_room_scene_id;
		public string hotspot_soft_outfit_id;
		
		public HotspotItemModel() : base()
		{
		}
		
		/// <summary>
		/// Builds an unsaved hotspot: id stays empty until the server assigns one, and the
		/// coordinates are turned into strings with a decimal point whatever the culture.
		/// </summary>
		public HotspotItemModel(HotspotType hotspotType, UnityEngine.Vector3 worldPos) : base()
		{
			id = string.Empty;
			type = ((int)hotspotType).ToString();
			name = "Chinese" == Lean.LeanLocalization.CurrentLanguage ? "未命名" : "Untitled";
			world_position_x = worldPos.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
			world_position_y = worldPos.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
			world_position_z = worldPos.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
			room_scene_id = AppConfig.CurrentRoomSceneInstance.id;
			hotspot_room_scene_id = string.Empty;
			hotspot_soft_outfit_id = string.Empty;
		}

		public HotspotType GetHotspotType()
		{
			// Any type other than "0", including null or an unknown number, is treated as
			// Furniture.
			if("0" == type)
			{
				return HotspotType.Navigation;
			}
			else
			{
				return HotspotType.Furniture;
			}
		}

		public void SetNavigationData(RoomSceneItemModel model)
		{
			hotspot_room_scene_id = model.id;
		}

		public void GetNavigationData(System.Action<RoomSceneItemModel> callback)
		{
			if(null == callback)
			{
				// With a null callback, ModelManager is never asked for the scene list.
				return;
			}
			ModelManager.GetAllRoomScenes(
				delegate(List<RoomSceneItemModel> list)
				{
					if(null != list)
					{
						// This is a linear search by id. When no scene matches, Find returns null
						// and the callback gets null, the same as when the list itself is null.
						RoomSceneItemModel roomScene = list.Find(delegate(RoomSceneItemModel item)
						{
							return item.id == hotspot_room_scene_id;
						});
						callback(roomScene);
					}
					else
					{
						callback(null);
					}
				});
		}
		
		public void SetFurnitureData(SoftOutfitItemModel model)
		{
			hotspot_soft_outfit_id = model.id;
		}

		public void GetFurnitureData(System.Action<SoftOutfitItemModel> callback)
		{
			if(null == callback)
			{
				return;
			}
			ModelManager.GetAllSoftOutfits(
				delegate(List<SoftOutfitItemModel> list)
				{
					if(null != list)
					{
						// This matches on hotspot_soft_outfit_id the same way. An unset empty id
						// finds only an outfit whose id is also empty.
						SoftOutfitItemModel softOutfit = list.Find(delegate(SoftOutfitItemModel item)
						{
							return item.id == hotspot_soft_outfit_id;
						});
						callback(softOutfit);
					}
					else
					{
						callback(null);
					}
				});
		}

		public void Remove(UnityEngine.Transform uiObj, System.Action<bool> callback)
		{
			if(null == callback)
			{
				// With a null callback, the delete is never requested.
				return;
			}
			ModelInfo.OnHotspotDeleted(this,
				delegate(KeyValuePair<bool, HotspotDeleteResponseModel> kvp)
				{
					// The request result and the server's status must both be true before the UI
					// object is removed from HotspotManager. On failure, the hotspot stays
					// registered.
					if(kvp.Key && kvp.Value.status)
					{
						HotspotManager.Instance.RemoveFromDict(uiObj);
						callback(true);
					}
					else
					{
						callback(false);
					}
				});
		}

		public void Save(System.Action<bool> callback)
		{
			if(null == callback)
			{
				return;
			}
			ModelInfo.OnHotspotAdd(this,
				delegate(KeyValuePair<bool, HotspotAddResponseModel> kvp)
				{
					// Only the pair's first value is passed on. The returned item, with any
					// server-assigned id, is not copied into this object here.
					callback(kvp.Key);
				});
		}
	}

	public class HotspotRequestModel : RequestModel
	{
		public string app_identifier;
		
		public HotspotRequestModel() : base()
		{
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
	
	public class HotspotResponseModel : ResponseModel
	{
		public List<HotspotDictItemModel> list;
		
		public HotspotResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<HotspotDictItemModel>>(jsonText);
		}
	}
}
