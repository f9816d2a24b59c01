/*
 * Models one house scene entry and drives its local assets. It builds a display label and
 * thumbnails from shared lookup data, checks on disk for the versioned hotspot-map bundle, and
 * reads the state of the house scene's rooms, found through ModelInfo.GetRoomScene by matching
 * house_scene_id to id. Download first starts the hotspot-map download, then downloads missing or
 * outdated rooms and folds their callbacks into _downloadProgress. Most queries answer through a
 * callback, and those that return early on a null callback run no lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
	public class HouseSceneItemModel : ItemModel
	{
		#region fields

		public string id;
		public string name;
		public string small_image_name;
		public string large_image_name;
		public string asset_name;
		public string style_type_id;
		public string house_type_id;
		public string real_estate_id;
		public string square;
		public string version;
		public string update_time;

		/// <summary>
		/// Written by Download: 1 on any early finish, otherwise the completed share or the
		/// averaged room progress; read through GetDownloadProgress.
		/// </summary>
		private float _downloadProgress;
		/// <summary>
		/// Set when Download starts and cleared when it finishes, when a room reports failure, or
		/// when progress reaches the 0.99 threshold.
		/// </summary>
		private bool _isDownloading;

		#endregion

		#region public methods

		public float GetDownloadProgress()
		{
			return this._downloadProgress;
		}

		public bool IsDownloading()
		{
			return this._isDownloading;
		}

		public int GetRecentOpenTimestamp()
		{
			SceneModel model = ClientInfo.FindScene(SceneType.HouseScene, this.id);
			// An empty or "0" ID means no saved scene record, so 0 is returned in place of a
			// timestamp.
			return !string.IsNullOrEmpty(model.ID) && model.ID != "0" ? model.RecentOpenTimestamp : 0;
		}

		public string GetName()
		{
			return this.name;
		}

		/// <summary>
		/// Fetches house types, then style types, and matches both by this item's ids. Square "90"
		/// gives "90m² - {style} - {house}" when both are found, and just "90m²" when either is
		/// missing. If either fetch fails the callback gets null.
		/// </summary>
		public void GetDisplayName(Action<string> callback)
		{
			if (callback == null) return;
			ModelInfo.GetHouseType(kvp =>
			{
				if (!kvp.Key)
				{
					callback(null);
					return;
				}
				ModelInfo.GetStyleType(kvp2 =>
				{
					if (!kvp2.Key)
					{
						callback(null);
						return;
					}
					HouseTypeItemModel houseTypeModel = kvp.Value.list.Find(item =>
					{
						return item.id == this.house_type_id;
					});
					StyleTypeItemModel styleTypeModel = kvp2.Value.list.Find(item =>
					{
						return item.id == this.style_type_id;
					});
					if (styleTypeModel != null && houseTypeModel != null)
					{
						callback(string.Format("{0}m² - {1} - {2}", this.square, styleTypeModel.name, houseTypeModel.name));
					}
					else
					{
						callback(string.Format("{0}m²", this.square));
					}
				}, false);
			}, false);
		}

		public string GetUpdateTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(this.update_time);
		}

		/// <summary>
		/// Returns the cached texture keyed by name when there is one. Otherwise it loads the small
		/// image, caches the processed texture, and hands back the entry read back from the cache.
		/// </summary>
		public void GetThumbnail(Action<Texture2D> callback)
		{
			Texture2D tex2D = Singleton<CacheManager>.Instance.HouseSceneThumbnailList.Find(kvp => { return kvp.Key == this.name; }).Value;
			if (tex2D != null)
			{
				if (callback != null)
				{
					callback(tex2D);
				}
			}
			else
			{
				ModelInfo.GetOfficialResourceDir(kvp =>
				{
					if (!kvp.Key)
					{
						if (callback != null)
						{
							callback(null);
						}
					}
					else
					{
						string assetURL = Path.Combine(kvp.Value.house_small_image, this.small_image_name);
						// Path.Combine joins with a backslash on Windows, and this path is a URL,
						// so separators are forced to forward slashes.
						assetURL = assetURL.Replace("\\", "/");
						AssetUtility.LoadImageImmediate(AppConfig.HouseTypeSmallImageDirectory, assetURL, image =>
						{
							Singleton<CacheManager>.Instance.AddHouseSceneThumbnailToCache(this.name, TextureUtility.Setting(image, false, TextureWrapMode.Clamp));
							if (callback != null)
							{
								callback(Singleton<CacheManager>.Instance.HouseSceneThumbnailList.Find(kvpItem => { return kvpItem.Key == this.name; }).Value);
							}
						}, this.version);
					}
				}, false);
			}
		}

		/// <summary>
		/// Loads the large image on every call, with no caching; the callback gets null when the
		/// resource directory can't be fetched.
		/// </summary>
		public void GetLargeImage(Action<Texture2D> callback)
		{
			ModelInfo.GetOfficialResourceDir(kvp =>
			{
				if (!kvp.Key)
				{
					if (callback != null)
					{
						callback(null);
					}
				}
				else
				{
					string assetURL = Path.Combine(kvp.Value.house_large_image, this.large_image_name);
					assetURL = assetURL.Replace("\\", "/");
					AssetUtility.LoadImage(AppConfig.HouseTypeLargeImageDirectory, assetURL, tex2D =>
					{
						if (callback != null)
						{
							callback(TextureUtility.Setting(tex2D, false, TextureWrapMode.Clamp));
						}
					}, this.version, false);
				}
			}, false);
		}

		/// <summary>
		/// True only when the hotspot map is on disk and every room listed for this house scene
		/// reports IsDownloaded. A house with an empty room list counts as downloaded, since 0 of 0
		/// match.
		/// </summary>
		public void IsDownloaded(Action<bool> callback)
		{
			if (callback == null) return;
			if (this.IsDownloadedHotspotMap())
			{
				ModelInfo.GetRoomScene(kvp =>
				{
					if (!kvp.Key)
					{
						callback(false);
						return;
					}
					if (kvp.Value.list != null)
					{
						RoomSceneDictItemModel dict = kvp.Value.list.Find(item => { return item.house_scene_id == this.id; });
						if (dict != null && dict.room_list != null)
						{
							List<RoomSceneItemModel> list = dict.room_list.FindAll(item => { return item.IsDownloaded(); });
							callback(list.Count == dict.room_list.Count);
						}
						else
						{
							callback(false);
						}
					}
					else
					{
						callback(false);
					}
				}, false);
			}
			else
			{
				callback(false);
			}
		}

		/// <summary>
		/// Probes from the current version down to 0. With asset_name "Foo.bundle" and version "2"
		/// it checks foo_v2.bundle, then foo_v1.bundle, then foo_v0.bundle. Every "." in the name
		/// gets the suffix, and a version that is not an integer makes int.Parse throw.
		/// </summary>
		public bool IsDownloadedHotspotMap()
		{
			string assetBundleName = this.asset_name.ToLower();
			for (int i = int.Parse(this.version); i >= 0; i--)
			{
				string assetBundlePath = AppConfig.HouseTypeAssetDirectory + assetBundleName.Replace(".", string.Format("_v{0}.", i));
				if (File.Exists(assetBundlePath))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An update exists when some version of the bundle is on disk but the file for the current
		/// version is not, e.g. foo_v1 present while version is 2.
		/// </summary>
		public bool HasUpdateHotspotMap()
		{
			if (!this.IsDownloadedHotspotMap())
			{
				return false;
			}
			string assetBundleName = this.asset_name.ToLower();
			string assetBundlePath = AppConfig.HouseTypeAssetDirectory + assetBundleName.Replace(".", string.Format("_v{0}.", this.version));
			return File.Exists(assetBundlePath) == false;
		}

		/// <summary>
		/// Sums use_num over this house scene's rooms. A failed lookup or a missing list gives 0,
		/// and a non-numeric use_num makes Int32.Parse throw.
		/// </summary>
		public void UsageCount(Action<int> callback)
		{
			if (callback == null) return;
			ModelInfo.GetRoomScene(kvp =>
			{
				if (!kvp.Key)
				{
					callback(0);
					return;
				}
				if (kvp.Value.list != null)
				{
					RoomSceneDictItemModel dict = kvp.Value.list.Find(item => { return item.house_scene_id == this.id; });
					int count = 0;
					if (dict != null && dict.room_list != null)
					{
						dict.room_list.ForEach(item => { count += Int32.Parse(item.use_num); });
						callback(count);
					}
					else
					{
						callback(0);
					}
				}
				else
				{
					callback(0);
				}
			}, false);
		}

		/// <summary>
		/// Answers true at once if the hotspot map is outdated. Otherwise only a fully downloaded
		/// house is checked further, and it needs at least one room whose HasUpdate is true.
		/// </summary>
		public void HasUpdate(Action<bool> callback)
		{
			if (callback == null) return;
			if (this.HasUpdateHotspotMap())
			{
				callback(true);
			}
			else
			{
				this.IsDownloaded(isDownloaded =>
				{
					if (isDownloaded)
					{
						ModelInfo.GetRoomScene(kvp =>
						{
							if (!kvp.Key)
							{
								callback(false);
								return;
							}
							if (kvp.Value.list != null)
							{
								RoomSceneDictItemModel dict = kvp.Value.list.Find(item => { return item.house_scene_id == this.id; });
								if (dict != null && dict.room_list != null)
								{
									RoomSceneItemModel updatableRoom = dict.room_list.Find(item => item.HasUpdate());
									callback(updatableRoom != null);
								}
								else
								{
									callback(false);
								}
							}
							else
							{
								callback(false);
							}
						}, false);
					}
					else
					{
						callback(false);
					}
				});
			}
		}

		/// <summary>
		/// Starts the hotspot-map download, with no progress reported, when the map is missing or
		/// outdated. If everything is already downloaded, rooms with updates are fetched; otherwise
		/// rooms not yet downloaded are fetched.
		/// </summary>
		public void Download(Action<float> onProgress)
		{
			this._isDownloading = true;
			if (!this.IsDownloadedHotspotMap() || this.HasUpdateHotspotMap())
			{
				this._DownloadHotspotMap(null);
			}
			ModelInfo.GetRoomScene(kvp =>
			{
				if (!kvp.Key)
				{
					this._downloadProgress = 1;
					this._isDownloading = false;
					if (onProgress != null)
					{
						onProgress(1);
					}
				}
				else
				{
					if (kvp.Value.list != null)
					{
						RoomSceneDictItemModel dict = kvp.Value.list.Find(item => { return item.house_scene_id == this.id; });
						if (dict != null && dict.room_list != null)
						{
							this.IsDownloaded(isDownloaded =>
							{
								if (isDownloaded)
								{
									this.HasUpdate(isNeedUpdate =>
									{
										if (isNeedUpdate)
										{
											List<RoomSceneItemModel> list = dict.room_list.FindAll(f => f.HasUpdate());
											// HasUpdate can be true only because of the hotspot
											// map, which leaves no room to fetch; that case ends
											// here at full progress.
											if (0 == list.Count)
											{
												this._downloadProgress = 1;
												this._isDownloading = false;
												if (onProgress != null)
												{
													onProgress(1);
												}
												return;
											}
											// Only completion callbacks (value >= 1) are counted.
											// With 4 rooms, progress steps through 0.25, 0.5, 0.75
											// and 1, and progress within a room is never reported.
											float downloaded = 0;
											int count = list.Count;
											foreach (var item in list)
											{
												item.Download(value =>
												{
													// 房间下载失败，户型下载随之结束
													if (value <= 0)
													{
														this._isDownloading = false;
														if (onProgress != null)
														{
															onProgress(value);
														}
														return;
													}
													if (value >= 1f)
													{
														downloaded += value;
														this._downloadProgress = downloaded / count;
														if (onProgress != null)
														{
															onProgress(this._downloadProgress);
														}
														if (this._downloadProgress > 0.99f)
														{
															this._isDownloading = false;
														}
													}
												});
											}
										}
										else
										{
											this._downloadProgress = 1;
											this._isDownloading = false;
											if (onProgress != null)
											{
												onProgress(1);
											}
										}
									});
								}
								else
								{
									List<RoomSceneItemModel> list = dict.room_list.FindAll(item => { return !item.IsDownloaded(); });
									if (0 == list.Count)
									{
										this._downloadProgress = 1;
										this._isDownloading = false;
										if (onProgress != null)
										{
											onProgress(1);
										}
										return;
									}
									int count = list.Count;
									// Keeps the latest value per room, so repeated callbacks from
									// one room overwrite its entry instead of adding to it.
									Dictionary<RoomSceneItemModel, float> dic = new Dictionary<RoomSceneItemModel, float>();
									int callbackCount = 0;
									foreach (var item in list)
									{
										item.Download(value =>
										{
											// 房间下载失败，户型下载随之结束
											if (value <= 0)
											{
												this._isDownloading = false;
												if (onProgress != null)
												{
													onProgress(value);
												}
												return;
											}
											if (!dic.ContainsKey(item))
											{
												dic.Add(item, value);
											}
											dic[item] = value;
											callbackCount++;
											// Recomputes once every count callbacks, and reports
											// only once the average reaches 0.99.
											if (callbackCount >= count)
											{
												callbackCount = 0;
												float total = 0;
												foreach (var kvpItem in dic)
												{
													total += kvpItem.Value;
												}
												// Divides by count even for rooms that have not
												// reported yet. For example, 2 rooms at 0.5 and 1.0
												// give 0.75, which is not reported; both at 1.0 give
												// 1.0, which ends the download.
												this._downloadProgress = total / count;
												if (this._downloadProgress >= 0.99f)
												{
													this._isDownloading = false;
													if (onProgress != null)
													{
														onProgress(this._downloadProgress);
													}
												}
											}
										});
									}
								}
							});
						}
						else
						{
							this._downloadProgress = 1;
							this._isDownloading = false;
							if (onProgress != null)
							{
								onProgress(1);
							}
						}
					}
					else
					{
						this._downloadProgress = 1;
						this._isDownloading = false;
						if (onProgress != null)
						{
							onProgress(1);
						}
					}
				}
			}, false);
		}

		/// <summary>
		/// With no room scene open this does nothing and onEnded is never called.
		/// </summary>
		public void CloseRoomScene(Action onEnded)
		{
			if (AppConfig.CurrentRoomSceneInstance != null)
			{
				AppConfig.CurrentRoomSceneInstance.Close(onEnded);
			}
		}

		/// <summary>
		/// Stores the room with the matching code in AppConfig.CurrentRoomSceneInstance before
		/// opening it; PanoramaAddRequestModel reads its ids from there.
		/// </summary>
		public void OpenRoomScene(string roomSceneCode, Action<GameObject> callback = null)
		{
			ModelInfo.GetRoomScene(kvp =>
			{
				if (!kvp.Key)
				{
					if (callback != null)
					{
						callback(null);
					}
				}
				else
				{
					RoomSceneDictItemModel dict = kvp.Value.list.Find(item => { return item.house_scene_id == this.id; });
					AppConfig.CurrentRoomSceneInstance = dict.room_list.Find(item => { return item.code == roomSceneCode; });
					AppConfig.CurrentRoomSceneInstance.Open(callback);
				}
			}, false);
		}

		/// <summary>
		/// Instantiates the versioned bundle under parent and resets its local position, rotation
		/// and scale, so it sits at the parent's origin at unit scale. The callback gets null if
		/// the directory or the bundle fails.
		/// </summary>
		public void OpenHotspotMap(Transform parent, Action<GameObject> callback = null)
		{
			ModelInfo.GetOfficialResourceDir(kvp => {
				if (!kvp.Key)
				{
					if (callback != null)
					{
						callback(null);
					}
				}
				else
				{
					AssetUtility.LoadAssetBundleImmediate(AppConfig.HouseTypeAssetDirectory, kvp.Value.house_asset, this.asset_name, this.version, obj => {
						if (obj == null)
						{
							if (callback != null)
							{
								callback(null);
							}
						}
						else
						{
							GameObject inst_hotspot_map = UnityEngine.Object.Instantiate(obj) as GameObject;
							Transform t = inst_hotspot_map.transform;
							t.SetParent(parent);
							t.localPosition = Vector3.zero;
							t.localRotation = Quaternion.identity;
							t.localScale = Vector3.one;
							if (callback != null)
							{
								callback(inst_hotspot_map);
							}
						}
					});
				}
			}, false);
		}

		#endregion

		#region private methods

		/// <summary>
		/// Reports 0 when the resource directory can't be fetched; otherwise progress goes straight
		/// to AssetUtility.DownloadAssetBundle. Download passes null here, so it never sees the
		/// result.
		/// </summary>
		private void _DownloadHotspotMap(Action<float> onProgress)
		{
			ModelInfo.GetOfficialResourceDir(kvp => {
				if (!kvp.Key)
				{
					if (onProgress != null)
					{
						onProgress(0);
					}
				}
				else
				{
					AssetUtility.DownloadAssetBundle(AppConfig.HouseTypeAssetDirectory, kvp.Value.house_asset, this.asset_name, this.version, onProgress, false);
				}
			}, false);
		}

		#endregion
	}
}
