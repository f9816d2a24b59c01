using System;
using System.Collections.Generic;
using UnityEngine;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// The app's uses of the server's data: login and logout, sync, and the lists the screens show,
	/// built from ModelInfo's answers. Lists come back null when the data could not be had.
	/// </summary>
	public sealed class ModelManager
	{
		#region account

		/// <summary>
		/// On success the account (and the password, when asked) is kept in LoginInfo and the
		/// login is reported to the server's statistics.
		/// </summary>
		public static void OnLogin(string account, string password, bool isKeepPassword, Action<KeyValuePair<bool, TokenResponseModel>> callback)
		{
			ModelInfo.GetToken(account, password, kvp =>
			{
				if (kvp.Key)
				{
					LoginInfo.Write(account, password, isKeepPassword, kvp.Value.panorama_count);
					ModelInfo.OnAnalysisLogin(null);
				}
				if (null != callback)
				{
					callback(kvp);
				}
			});
		}

		/// <summary>
		/// Ends the login: the token is dropped, every view is closed and LoginView shows again;
		/// isClearLoginInfo also forgets the kept account and password.
		/// </summary>
		public static void OnLogout(bool isClearLoginInfo)
		{
			ModelInfo.ClearToken();
			if (isClearLoginInfo)
			{
				LoginInfo.Clear();
			}
			foreach (ViewName name in Enum.GetValues(typeof(ViewName)))
			{
				if (ViewName.None != name && ViewName.LoginView != name)
				{
					ViewManager.DeleView(name);
				}
			}
			ViewManager.ShowView(ViewName.LoginView, Vector3.zero);
		}

		/// <summary>
		/// Drops every kept answer and thumbnail, then asks the server again for the data the app
		/// keeps; onEnded runs once all have answered.
		/// </summary>
		public static void OnSync(Action onEnded)
		{
			ModelInfo.ClearCache();
			Singleton<CacheManager>.Instance.Clear();
			List<Action<Action>> requests = new List<Action<Action>>
			{
				done => ModelInfo.GetOfficialResourceDir(kvp => done(), true),
				done => ModelInfo.GetCompanyInfo(kvp => done(), true),
				done => ModelInfo.GetCompanyResourceCategory(kvp => done(), true),
				done => ModelInfo.GetCompanyResource(kvp => done(), true),
				done => ModelInfo.GetCompanyPanorama(kvp => done(), true),
				done => ModelInfo.GetStoreInfo(kvp => done(), true),
				done => ModelInfo.GetGoodsClass(kvp => done(), true),
				done => ModelInfo.GetGoodsCommon(kvp => done(), true),
				done => ModelInfo.GetPavingType(kvp => done(), true),
				done => ModelInfo.GetSeam(kvp => done(), true),
				done => ModelInfo.GetHouseType(kvp => done(), true),
				done => ModelInfo.GetStyleType(kvp => done(), true),
				done => ModelInfo.GetRoomType(kvp => done(), true),
				done => ModelInfo.GetHouseScene(kvp => done(), true),
				done => ModelInfo.GetRoomScene(kvp => done(), true),
				done => ModelInfo.GetSoftOutfit(kvp => done(), true),
				done => ModelInfo.GetHotspot(kvp => done(), true)
			};
			int left = requests.Count;
			foreach (Action<Action> request in requests)
			{
				request(() =>
				{
					if (0 == --left && null != onEnded)
					{
						onEnded();
					}
				});
			}
		}

		#endregion

		#region scenes

		public static void GetAllHouseScenes(Action<List<HouseSceneItemModel>> callback)
		{
			ModelInfo.GetHouseScene(kvp =>
			{
				callback(kvp.Key && null != kvp.Value.list ? _Flatten(kvp.Value.list, item => item.list) : null);
			}, false);
		}

		public static void GetAllRoomScenes(Action<List<RoomSceneItemModel>> callback)
		{
			ModelInfo.GetRoomScene(kvp =>
			{
				callback(kvp.Key && null != kvp.Value.list ? _Flatten(kvp.Value.list, item => item.room_list) : null);
			}, false);
		}

		public static void GetAllSoftOutfits(Action<List<SoftOutfitItemModel>> callback)
		{
			ModelInfo.GetSoftOutfit(kvp =>
			{
				callback(kvp.Key ? kvp.Value.list : null);
			}, false);
		}

		/// <summary>
		/// The room's hotspots; an empty list when it has none.
		/// </summary>
		public static void GetHotspotsFromRoomScene(RoomSceneItemModel model, Action<List<HotspotItemModel>> callback)
		{
			ModelInfo.GetHotspot(kvp =>
			{
				if (!kvp.Key || null == kvp.Value.list)
				{
					callback(null);
					return;
				}
				HotspotDictItemModel dict = kvp.Value.list.Find(item => item.room_scene_id == model.id);
				callback(null != dict && null != dict.list ? dict.list : new List<HotspotItemModel>());
			}, false);
		}

		#endregion

		#region products

		/// <summary>
		/// The products of the category and of every category under it.
		/// </summary>
		public static void GetCategoryProducts(GoodsClassItemModel category, Action<List<GoodsCommonItemModel>> callback)
		{
			List<string> ids = new List<string>();
			_CollectClassIds(category, ids);
			_FindProducts(item => ids.Contains(item.stc_id), callback);
		}

		public static void GetFavoriteProducts(Action<List<GoodsCommonItemModel>> callback)
		{
			ModelInfo.GetGoodsFavorite(kvp =>
			{
				if (!kvp.Key || null == kvp.Value.list)
				{
					callback(null);
					return;
				}
				_FindProducts(item => kvp.Value.list.Contains(item.goods_common_id), callback);
			}, true);
		}

		/// <summary>
		/// Products whose name or code holds the text, in any case; empty text finds all.
		/// </summary>
		public static void GetSearchInAllProducts(string text, Action<List<GoodsCommonItemModel>> callback)
		{
			string key = (text ?? string.Empty).Trim().ToLower();
			_FindProducts(item => _Contains(item.goods_common_name, key) || _Contains(item.goods_common_code, key), callback);
		}

		#endregion

		#region company

		/// <summary>
		/// The resources filed under the category or any category beneath it.
		/// </summary>
		public static void GetCompanyResourceData(CompanyResourceCategoryItemModel category, Action<List<CompanyResourceItemModel>> callback)
		{
			ModelInfo.GetCompanyResource(kvp =>
			{
				if (!kvp.Key || null == kvp.Value.list)
				{
					callback(null);
					return;
				}
				List<string> ids = new List<string>();
				_CollectResourceCategoryIds(category, ids);
				List<CompanyResourceItemModel> list = new List<CompanyResourceItemModel>();
				foreach (CompanyResourceDictItemModel dict in kvp.Value.list)
				{
					if (ids.Contains(dict.category_id) && null != dict.resource_list)
					{
						list.AddRange(dict.resource_list);
					}
				}
				callback(list);
			}, false);
		}

		#endregion

		#region panoramas

		/// <summary>
		/// The user's panoramas, fresh from the server, of the room type and style ("0" or empty
		/// for any) whose names hold the search text.
		/// </summary>
		public static void GetPanoramas(Action<List<PanoramaItemModel>> callback, string roomTypeId, string styleTypeId, string searchText)
		{
			ModelInfo.GetPanorama(kvp =>
			{
				if (!kvp.Key || null == kvp.Value.list)
				{
					callback(null);
					return;
				}
				string key = (searchText ?? string.Empty).Trim().ToLower();
				callback(kvp.Value.list.FindAll(item =>
					_IsAny(roomTypeId, item.room_type_id) && _IsAny(styleTypeId, item.style_type_id) && _Contains(item.name, key)));
			}, true);
		}

		/// <summary>
		/// The server's next default name for a panorama of the open room; empty when it cannot
		/// be had.
		/// </summary>
		public static void GetDefaultPanoramaTitle(Action<string> callback)
		{
			RoomSceneItemModel room = AppConfig.CurrentRoomSceneInstance;
			ModelInfo.GetPanoramaTitle(null != room ? room.id : string.Empty, kvp =>
			{
				callback(kvp.Key ? kvp.Value.title : string.Empty);
			});
		}

		/// <summary>
		/// True while the account has a free panorama slot (panorama_count slots in all).
		/// </summary>
		public static void IsAllowCreatePanorama(Action<bool> callback)
		{
			ModelInfo.GetToken(kvp =>
			{
				int slots;
				if (!kvp.Key || !int.TryParse(kvp.Value.panorama_count, out slots))
				{
					callback(false);
					return;
				}
				GetPanoramas(list =>
				{
					callback(null != list && list.Count < slots);
				}, "0", "0", string.Empty);
			});
		}

		/// <summary>
		/// Captures the open room from the main camera as six cube faces and a thumbnail and saves
		/// them as the panorama "name" with the shown areas' products and seams: onPreview gets the
		/// thumbnail, onProgress goes to 1, onEnded gets the saved panorama or null.
		/// </summary>
		public static void OnGeneratePanorama(string name, Action<Texture2D> onPreview, Action<float> onProgress, Action<PanoramaItemModel> onEnded)
		{
			Camera camera = Camera.main;
			Texture2D thumbnail = ScreenshotUtility.CaptureCamera(camera, 512, 256);
			onPreview(thumbnail);
			Quaternion rotation = camera.transform.rotation;
			float fieldOfView = camera.fieldOfView;
			camera.fieldOfView = 90;
			// front, back, left, right, up, down
			Vector3[] angles = { Vector3.zero, new Vector3(0, 180, 0), new Vector3(0, -90, 0), new Vector3(0, 90, 0), new Vector3(-90, 0, 0), new Vector3(90, 0, 0) };
			string[] faces = new string[angles.Length];
			for (int i = 0; i < angles.Length; i++)
			{
				camera.transform.rotation = Quaternion.Euler(angles[i]);
				faces[i] = Convert.ToBase64String(ScreenshotUtility.CaptureCamera(camera, 1024, 1024).EncodeToJPG());
				onProgress((i + 1) / (angles.Length + 2f));
			}
			camera.transform.rotation = rotation;
			camera.fieldOfView = fieldOfView;
			List<string> productIds = new List<string>();
			List<string> gapColors = new List<string>();
			foreach (RoomSceneSchemeModel scheme in RoomSceneInfo.Read().List)
			{
				if (!scheme.IsShow || null == scheme.ProductList || scheme.ProductList.Count < 1)
				{
					continue;
				}
				gapColors.Add(scheme.GapColor.ToUpper());
				scheme.ProductList.ForEach(item => { if (!productIds.Contains(item.goods_common_id)) productIds.Add(item.goods_common_id); });
			}
			ModelInfo.GetSeam(seamKvp =>
			{
				List<string> seamIds = new List<string>();
				if (seamKvp.Key && null != seamKvp.Value.list)
				{
					seamKvp.Value.list.ForEach(item => { if (null != item.color && gapColors.Contains(item.color.ToUpper())) seamIds.Add(item.id); });
				}
				ModelInfo.GetToken(tokenKvp =>
				{
					if (!tokenKvp.Key)
					{
						onProgress(1);
						onEnded(null);
						return;
					}
					PanoramaAddRequestModel request = new PanoramaAddRequestModel(tokenKvp.Value, productIds.ToArray(), seamIds.ToArray(), name,
						Convert.ToBase64String(thumbnail.EncodeToJPG()), faces[0], faces[1], faces[2], faces[3], faces[4], faces[5]);
					ModelInfo.OnPanoramaAdd(request, kvp =>
					{
						onProgress(1);
						onEnded(kvp.Key ? kvp.Value.item : null);
					});
				});
			}, false);
		}

		#endregion

		#region private methods

		private static void _FindProducts(Predicate<GoodsCommonItemModel> match, Action<List<GoodsCommonItemModel>> callback)
		{
			ModelInfo.GetGoodsCommon(kvp =>
			{
				callback(kvp.Key && null != kvp.Value.list ? kvp.Value.list.FindAll(match) : null);
			}, false);
		}

		private static void _CollectClassIds(GoodsClassItemModel category, List<string> ids)
		{
			ids.Add(category.stc_id);
			if (null != category.stc_children)
			{
				category.stc_children.ForEach(child => _CollectClassIds(child, ids));
			}
		}

		private static void _CollectResourceCategoryIds(CompanyResourceCategoryItemModel category, List<string> ids)
		{
			ids.Add(category.id);
			if (null != category.subcategories)
			{
				category.subcategories.ForEach(child => _CollectResourceCategoryIds(child, ids));
			}
		}

		private static List<TItem> _Flatten<TDict, TItem>(List<TDict> dicts, Func<TDict, List<TItem>> getList)
		{
			List<TItem> list = new List<TItem>();
			foreach (TDict dict in dicts)
			{
				if (null != getList(dict))
				{
					list.AddRange(getList(dict));
				}
			}
			return list;
		}

		private static bool _Contains(string text, string lowerKey)
		{
			return string.IsNullOrEmpty(lowerKey) || (null != text && text.ToLower().Contains(lowerKey));
		}

		private static bool _IsAny(string filterId, string id)
		{
			return string.IsNullOrEmpty(filterId) || "0" == filterId || filterId == id;
		}

		#endregion
	}
}
