/*
 * Holds one room scene's server data and runs its life in the app. It checks which features the
 * scene supports, resolves names through ModelInfo and ModelManager lookups, fetches the
 * thumbnail, downloads the versioned asset bundle, and opens, sets up, resets and closes the 3D
 * scene. Most queries are asynchronous and answer through a callback, and most return at once when
 * that callback is null. Open sets AppConfig.CurrentRoomSceneInstance, loads the bundle and passes
 * the instance to InitScene. InitScene parents it under AppConfig.RoomRoot, normalises cameras and
 * render settings, and assigns shaders and paving components per mesh group; Close saves through
 * RoomSceneInfo, destroys the first child of RoomRoot and clears the shared managers. Besides the
 * public data fields, the only state kept between calls is the download flag, the progress and the
 * main camera pose captured by InitScene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lean;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace com.sytelor
{
    /// <summary>
    /// Public fields are filled from server data and stay strings even where numeric: version and
    /// use_num go through int.Parse in IsDownloaded and Open, so a non-numeric value throws there.
    /// </summary>
    public class RoomSceneItemModel: ItemModel
    {
        #region 成员变量

        /// <summary>
        /// Key of this scene. It is used for the recent-open record in ClientInfo and for the saved
        /// jpg and json names under ClientRoomSceneDataDirectory, and it is excluded from this
        /// scene's own related-scene list.
        /// </summary>
        public string id;
        /// <summary>
        /// Links the room to its house scene; the value "0" makes GetRelativeScenes return an empty
        /// list without searching.
        /// </summary>
        public string house_scene_id;
        public string room_type_id;
        public string style_type_id;
        public string name;
        public string code;
        /// <summary>
        /// Inserted as given before "m²" in GetDisplayName, so "25" yields "25m² - ...".
        /// </summary>
        public string square;//房间面积
        /// <summary>
        /// Joined to the server's room_small_image directory to form the thumbnail download path.
        /// </summary>
        public string small_image_name;
        /// <summary>
        /// On disk the lower-cased name has every '.' replaced by "_v{version}.", so "Room.bundle"
        /// at version 3 is stored as "room_v3.bundle".
        /// </summary>
        public string asset_name;
        /// <summary>
        /// Open count as text; Open adds one to it locally after InitScene succeeds.
        /// </summary>
        public string use_num;
        /// <summary>
        /// Integer in text form that picks the on-disk bundle file name; it is also passed to the
        /// image and bundle loaders.
        /// </summary>
        public string version;
        public string update_time;
        public string product_number;
        /// <summary>
        /// Needed for VR and pano sharing. In InitScene a false value turns on the 4:3 pillarboxing
        /// of the main camera.
        /// </summary>
        public bool is_pano;
        public string describe;//场景描述
        /// <summary>
        /// Compared against one fixed literal in IsSupportHotspotEdit; any other value disables
        /// hotspot editing.
        /// </summary>
        public string app_identifier;//应用标识
        /// <summary>
        /// Last value reported by the download. It is set to 0 when the resource directory lookup
        /// fails and otherwise keeps the final reported value after the download ends.
        /// </summary>
        private float _downloadProgress;
        /// <summary>
        /// True from the start of Download until the resource lookup fails, or until progress goes
        /// above 0.99 or falls to 0 or below.
        /// </summary>
        private bool _isDownloading;
        /// <summary>
        /// These three are captured by InitScene from the main camera's local transform and field
        /// of view, so callers can return to the starting view; they are zero until a scene has
        /// been set up.
        /// </summary>
        private Vector3 _mainCameraOrignalPosition;
        private Vector3 _mainCameraOrignalRotation;
        private float _mainCameraOrignalFOV;

        #endregion

        #region 语音播报相关

        /// <summary>
        /// 语音播报
        /// </summary>
        public void Speak()
        {
        }

        /// <summary>
        /// 播放音乐
        /// </summary>
        /// <param name="callback"></param>
        public void PlayMusic(Action callback = null)
        {
        }

        #endregion

        #region 业务接口

        /// <summary>
        /// Reads the value the Download progress callback stores; it is not reset when a new
        /// download starts, only when a report arrives.
        /// </summary>
        public float GetDownloadProgress()
        {
            return _downloadProgress;
        }

        public bool IsDownloading()
        {
            return _isDownloading;
        }

        /// <summary>
        /// The three getters return values captured after InitScene has corrected the main camera's
        /// culling mask, clear flags and depth.
        /// </summary>
        public Vector3 GetMainCameraOrignalPosition()
        {
            return _mainCameraOrignalPosition;
        }

        public Vector3 GetMainCameraOrignalRotation()
        {
            return _mainCameraOrignalRotation;
        }

        public float GetMainCameraOrignalFOV()
        {
            return _mainCameraOrignalFOV;
        }

        /// <summary>
        /// Reads this room's recent-open record from ClientInfo. An empty or "0" ID on the returned
        /// model counts as never opened and yields 0; otherwise the stored timestamp is returned.
        /// </summary>
        public int GetRecentOpenTimestamp()
        {
            var sceneModel = ClientInfo.FindScene(SceneType.RoomScene, id);
            return string.IsNullOrEmpty(sceneModel.ID) || "0" == sceneModel.ID
                ? 0
                : sceneModel.RecentOpenTimestamp;
        }

        /// <summary>
        /// Writes the room's record right away. Once the house scene list arrives, it also stamps
        /// the house scene with the same time, so both show as recently opened. The house entry is
        /// written only when the list is non-null and contains house_scene_id.
        /// </summary>
        public void SetRecentOpenTimestamp(int timestamp)
        {
            ClientInfo.AddScene(new SceneModel(SceneType.RoomScene, id, timestamp));
            //添加至风格
            ModelManager.GetAllHouseScenes(list =>
            {
                if (null == list)
                {
                    return;
                }
                var houseSceneModel = list.Find(item => item.id == house_scene_id);
                if (null != houseSceneModel)
                {
                    ClientInfo.AddScene(new SceneModel(SceneType.HouseScene, houseSceneModel.id, timestamp));
                }
            });
        }

        /// <summary>
        /// VR needs all four conditions: a panoramic scene, a gyroscope, a wide screen, and a code
        /// that does not contain "wailimian" in any letter case.
        /// </summary>
        public bool IsSupportVR()
        {
            //APP1.4.6上线仅开放精品空间的VR模式
            if (is_pano && SystemInfo.supportsGyroscope && ResolutionUtility.IsWideScreen &&
                !code.ToLower().Contains("wailimian"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as the VR check without the device conditions, so a panoramic scene whose code
        /// contains "wailimian" cannot be shared.
        /// </summary>
        public bool IsSupportPanoShare()
        {
            return is_pano && !code.ToLower().Contains("wailimian");
        }

        /// <summary>
        /// Answers true when ModelManager returns at least one soft outfit; the call passes nothing
        /// about this room, and a null or empty list answers false.
        /// </summary>
        public void IsSupportFurnitureHotspot(Action<bool> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelManager.GetAllSoftOutfits(list => { callback(null != list && list.Count > 0); });
        }

        /// <summary>
        /// True when GetRelativeScenes finds at least one other room in the same house scene.
        /// </summary>
        public void IsSupportNavigationHotspot(Action<bool> callback)
        {
            if (null == callback)
            {
                return;
            }
            GetRelativeScenes(list => { callback(null != list && list.Count > 0); });
        }

        /// <summary>
        /// True when ModelManager finds any hotspot for this room; a null list counts as none.
        /// </summary>
        public void IsSupportHotspotShow(Action<bool> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelManager.GetHotspotsFromRoomScene(this, list => { callback(null != list && list.Count > 0); });
        }

        /// <summary>
        /// All three must hold: a successful token lookup, hotspot editing enabled on that token,
        /// and app_identifier equal to the literal compared below.
        /// </summary>
        public void IsSupportHotspotEdit(Action<bool> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetToken(kvp =>
            {
                var isShoeBox = "CiZhuanPeiSeBao" == app_identifier || false;
                callback(kvp.Key && kvp.Value.enable_hotspot_editor && isShoeBox);
            });
        }

        //获取当前场景的相关场景（一般当前场景归属于某个室内场景下）
        public void GetRelativeScenes(Action<List<RoomSceneItemModel>> callback)
        {
            // Finds the entry for house_scene_id in the room-scene list and returns its rooms
            // minus this one, matched by id. Any miss answers with a new empty list and never
            // null, so callers can test Count directly: no list, house id "0", no entry, or no
            // room_list.
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetRoomScene(kvp =>
            {
                if (null != kvp.Value.list && "0" != house_scene_id)
                {
                    var roomSceneDictItemModel = kvp.Value.list.Find(item => item.house_scene_id == house_scene_id);
                    if (null != roomSceneDictItemModel && null != roomSceneDictItemModel.room_list)
                    {
                        var list = roomSceneDictItemModel.room_list.FindAll(item => item.id != id);
                        callback(list);
                        return;
                    }
                }
                callback(new List<RoomSceneItemModel>());
            }, false);
        }

        /// <summary>
        /// Passes the raw update_time text to DateTimeUtility and returns its text result
        /// unchanged.
        /// </summary>
        public string GetUpdateTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(update_time);
        }

        /// <summary>
        /// Resolves room_type_id to a name; a failed lookup and an unknown id both answer null, so
        /// callers cannot tell them apart.
        /// </summary>
        public void GetRoomType(Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetRoomType(kvp =>
            {
                if (!kvp.Key)
                {
                    callback(null);
                    return;
                }
                var roomTypeItemModel = kvp.Value.list.Find(item => item.id == room_type_id);
                callback(null != roomTypeItemModel ? roomTypeItemModel.name : null);
            }, false);
        }

        /// <summary>
        /// Same pattern as GetRoomType, for style_type_id against the style type list.
        /// </summary>
        public void GetStyleType(Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetStyleType(kvp =>
            {
                if (!kvp.Key)
                {
                    callback(null);
                    return;
                }
                var styleTypeItemModel = kvp.Value.list.Find(item => item.id == style_type_id);
                callback(null != styleTypeItemModel ? styleTypeItemModel.name : null);
            }, false);
        }

        /// <summary>
        /// Builds "&lt;square&gt;m² - &lt;style&gt; - &lt;name&gt;". When style_type_id has no
        /// match the style part is dropped, so square "30" and name "Loft" give "30m² - Loft". A
        /// failed style lookup answers null, not a partial name.
        /// </summary>
        public void GetDisplayName(Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelInfo.GetStyleType(kvpStyle =>
            {
                if (!kvpStyle.Key)
                {
                    callback(null);
                    return;
                }

                var styleTypeItemModel = kvpStyle.Value.list.Find(item => item.id == style_type_id);
                if (null != styleTypeItemModel)
                {
                    callback(string.Format("{0}m² - {1} - {2}", square, styleTypeItemModel.name, name));
                }
                else
                {
                    callback(string.Format("{0}m² - {1}", square, name));
                }

            }, false);
        }

        /// <summary>
        /// If the house name equals the localized single-room label, the title is the display name.
        /// Otherwise it is "&lt;house&gt;-&lt;name without digits&gt;", so house "Villa" and name
        /// "Kitchen_02" give "Villa-Kitchen". The callback must be non-null here because it is
        /// invoked without a check.
        /// </summary>
        public void GetTitleName(Action<string> callback)
        {
            GetHouseName(houseNmae =>
            {
                // Matching the label is how a missing house is detected, since GetHouseName falls
                // back to that label instead of null; a house that really has that name takes the
                // same branch.
                if (_GetSingleRoomName() == houseNmae)
                {
                    GetDisplayName(callback);
                }
                else
                {
                    callback(string.Format("{0}-{1}", houseNmae, GetNameWithoutNumber()));
                }
            });
        }

        /// <summary>
        /// Splits on underscores and digits and keeps the text before the first one. "Bath2_A"
        /// gives "Bath", and a name that starts with a digit or underscore gives an empty string.
        /// </summary>
        public string GetNameWithoutNumber()
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            var arr = name.Split(new[] {'_', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'});
            return arr[0];
        }

        /// <summary>
        /// Answers the name of the house scene whose id equals house_scene_id, or the localized
        /// single-room label when the list is null or has no match.
        /// </summary>
        public void GetHouseName(Action<string> callback)
        {
            if (null == callback)
            {
                return;
            }
            ModelManager.GetAllHouseScenes(list =>
            {
                if (null != list)
                {
                    var house_item = list.Find(item => item.id == house_scene_id);
                    if (null != house_item)
                    {
                        callback(house_item.name);
                    }
                    else
                    {
                        //APP1.4.6尚未指定归属场景
                        callback(_GetSingleRoomName());
                    }
                }
                else
                {
                    //APP1.4.6尚未指定归属场景
                    callback(_GetSingleRoomName());
                }
            });
        }

        /// <summary>
        /// Picks the label from LeanLocalization's current language; any language other than
        /// "Chinese" gets the English label.
        /// </summary>
        private string _GetSingleRoomName()
        {
            return "Chinese" == LeanLocalization.CurrentLanguage
                ? "单间场景"
                : "Single Room";
        }

        /// <summary>
        /// Looks in three places in order: the in-memory thumbnail list keyed by name, a saved jpg
        /// named by id, then the server image. Both later paths store the texture in the cache with
        /// Clamp wrap and answer with the cached entry, so the next call stops at the first step.
        /// </summary>
        public void GetThumbnail(Action<Texture2D> callback)
        {
            // Find on a list of KeyValuePair returns the default pair on a miss, whose Value is
            // null, so a miss falls through to the file checks.
            var texture = Singleton<CacheManager>.Instance.RoomSceneThumbnailList.Find(kvp => kvp.Key == name).Value;
            if (null != texture)
            {
                if (null != callback)
                {
                    callback(texture);
                }
                return;
            }
            // Reset deletes this jpg and its json, so after a reset the thumbnail comes from the
            // server again.
            var cache_path = AppConfig.ClientRoomSceneDataDirectory + id + ".jpg";
            if (FileUtility.IsCached(cache_path))
            {
                var image = FileUtility.LoadImageFromCache(cache_path);
                Singleton<CacheManager>.Instance.AddRoomSceneThumbnailToCache(name,
                    TextureUtility.Setting(image, false, TextureWrapMode.Clamp));
                if (null != callback)
                {
                    callback(Singleton<CacheManager>.Instance.RoomSceneThumbnailList
                        .Find(kvpItem => kvpItem.Key == name).Value);
                }
                return;
            }
            //去服务器下载首页下方的图片
            ModelInfo.GetOfficialResourceDir(kvp =>
            {
                if (!kvp.Key)
                {
                    if (null != callback)
                    {
                        callback(null);
                    }
                    return;
                }
                // Path.Combine may insert a backslash, so backslashes are turned into forward
                // slashes before the loader gets the path, e.g. "rooms\a.jpg" becomes
                // "rooms/a.jpg".
                var relative_path = Path.Combine(kvp.Value.room_small_image, small_image_name);
                //修复路径
                relative_path = relative_path.Replace("\\", "/");
                // The callback is answered only from inside the loader's completion, with the
                // entry just added to the cache.
                AssetUtility.LoadImageImmediate(AppConfig.RoomSmallImageDirectory, relative_path, tex2D =>
                {
                    Singleton<CacheManager>.Instance.AddRoomSceneThumbnailToCache(name,
                        TextureUtility.Setting(tex2D, false, TextureWrapMode.Clamp));
                    if (null != callback)
                    {
                        callback(Singleton<CacheManager>.Instance.RoomSceneThumbnailList
                            .Find(kvpItem => kvpItem.Key == name).Value);
                    }
                }, version);
            }, false);
        }

        /// <summary>
        /// Scans down from the current version to 0, so an older copy still counts as downloaded;
        /// HasUpdate then tells whether it is the current one. Zero-length files are deleted along
        /// the way, so an empty file never counts. Asset "Room.ab" at version 2 checks room_v2.ab,
        /// room_v1.ab and room_v0.ab.
        /// </summary>
        public bool IsDownloaded()
        {
            var asset = asset_name.ToLower();
            // A negative version skips the loop and returns false.
            var currentVersion = int.Parse(version);
            for (var i = currentVersion; i >= 0; --i)
            {
                var path = AppConfig.RoomAssetDirectory + asset.Replace(".", string.Format("_v{0}.", i));
                var fileInfo = new FileInfo(path);
                if (fileInfo.Exists && fileInfo.Length < 1)
                {
                    fileInfo.Delete();
                }
                if (File.Exists(path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when some version is on disk but the file for the current version is not, e.g.
        /// room_v1 present while version is 2.
        /// </summary>
        public bool HasUpdate()
        {
            if (!IsDownloaded())
            {
                return false;
            }
            var asset = asset_name.ToLower();
            var path = AppConfig.RoomAssetDirectory + asset.Replace(".", string.Format("_v{0}.", version));
            return !File.Exists(path);
        }

        /// <summary>
        /// The busy flag is set before the async lookup, so IsDownloading is true at once. A failed
        /// resource lookup resets progress to 0, reports 0 once and clears the flag. Otherwise each
        /// progress report from DownloadDataAsync is stored before it is passed on.
        /// </summary>
        public void Download(Action<float> onProgress)
        {
            _isDownloading = true;
            ModelInfo.GetOfficialResourceDir(kvp =>
            {
                if (!kvp.Key)
                {
                    _downloadProgress = 0;
                    if (null != onProgress)
                    {
                        onProgress(0);
                    }
                    _isDownloading = false;
                    return;
                }
                // Fetches from the server's room_asset directory into RoomAssetDirectory, using
                // the same asset_name and version naming that IsDownloaded checks.
                AssetUtility.DownloadDataAsync(AppConfig.RoomAssetDirectory, kvp.Value.room_asset, asset_name, version,
                    (progress) =>
                    {
                        _downloadProgress = progress;
                        // Progress is treated as finished above 0.99, since it may never report
                        // exactly 1; a failure ends it at 0. Either clears the flag before the
                        // report, so callers can tell a failure.
                        if (_downloadProgress > 0.99f || _downloadProgress <= 0)
                        {
                            _isDownloading = false;
                        }
                        if (null != onProgress)
                        {
                            onProgress(progress);
                        }
                    }, true);
            }, false);
        }

        /// <summary>
        /// Deletes only the file for the current version; older copies stay in place, and
        /// IsDownloaded still finds them.
        /// </summary>
        public void DeleteAssetFromCache()
        {
            var asset = asset_name.ToLower();
            var path = AppConfig.RoomAssetDirectory + asset.Replace(".", string.Format("_v{0}.", version));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Nothing happens until the user confirms the popup. Then the saved jpg and json are
        /// deleted and paving, undo history and the current room scene info are cleared. Global
        /// light intensity and reflection return to 0.5 and 1, the same values InitScene sets.
        /// </summary>
        public void Reset()
        {
            PopupsManager.ShowConfirm("不忘初心，该场景即将还原到最初的样子！", "确认重置", "我再想想", () =>
            {
                var cacheDir = AppConfig.ClientRoomSceneDataDirectory + id;
                var cacheJpgPath = cacheDir + ".jpg";
                var cacheJsonPath = cacheDir + ".json";
                // The cached thumbnail is removed only when a saved jpg exists; otherwise the
                // cached server thumbnail stays.
                if (FileUtility.IsCached(cacheJpgPath) && null != Singleton<CacheManager>.Instance &&
                    null != Singleton<CacheManager>.Instance.RoomSceneThumbnailList)
                {
                    var index =
                        Singleton<CacheManager>.Instance.RoomSceneThumbnailList.FindIndex(
                            kvpItem => kvpItem.Key == name);
                    if (index >= 0)
                    {
                        Singleton<CacheManager>.Instance.RoomSceneThumbnailList.RemoveAt(index);
                    }
                }
                FileUtility.Delete(cacheJpgPath);
                FileUtility.Delete(cacheJsonPath);
                PavingAreaUtility.Reset();
                //清除历史操作记录
                Singleton<UndoCommandManager>.Instance.Clear();
                //清理当前操作的场景
                RoomSceneInfo.Clean();
                //初始化全局参数
                ShaderUtility.GlobalLightIntensity = 0.5f;
                ShaderUtility.GlobalReflection = 1f;
            });
        }

        //关闭场景
        public void Close(Action onEnded)
        {
            // Saving runs first, and the scene is torn down only inside the save callback. A
            // non-null texture replaces the cached thumbnail at the same index, which keeps list
            // order; if there is no entry for name, nothing is added.
            RoomSceneInfo.Save(tex2D =>
            {
                if (null != Singleton<CacheManager>.Instance && null != Singleton<CacheManager>.Instance.RoomSceneThumbnailList && null != tex2D)
                {
                    var index =
                        Singleton<CacheManager>.Instance.RoomSceneThumbnailList.FindIndex(
                            kvpItem => kvpItem.Key == name);
                    if (index >= 0)
                    {
                        Singleton<CacheManager>.Instance.RoomSceneThumbnailList.RemoveAt(index);
                        Singleton<CacheManager>.Instance.RoomSceneThumbnailList.Insert(index,
                            new KeyValuePair<string, Texture2D>(name, tex2D));
                    }
                }
                //销毁3D场景
                if (AppConfig.RoomRoot.childCount > 0)
                {
                    // Only the first child of RoomRoot is destroyed; InitScene parents each opened
                    // scene there.
                    Object.Destroy(AppConfig.RoomRoot.GetChild(0).gameObject);
                }
                //内存清理
                Resources.UnloadUnusedAssets();
                // Cleared before onEnded runs, so the callback sees no current room. Hotspot,
                // paving, audio and speech cleanup happens after onEnded returns.
                AppConfig.CurrentRoomSceneInstance = null;
                //清除历史操作记录
                Singleton<UndoCommandManager>.Instance.Clear();
                if (null != onEnded)
                {
                    onEnded();
                }
                //热点管理器清理
                Singleton<HotspotManager>.Instance.Clear();
                //铺贴选择清理
                Singleton<PavingManager>.Instance.Clear();
                //音频管理器
                Singleton<AudioManager>.Instance.Stop();
                //语音播报
                TTSManager.Silence();
            });
        }

        /// <summary>
        /// Marks this instance as current and stamps the open time before any loading, so both
        /// happen even if the lookup or bundle load fails. The callback gets the new scene only
        /// when InitScene succeeds and null in every other case. On success the local use count
        /// rises by one, an analysis call is sent for id, and PlayMusic runs with Speak as its
        /// callback.
        /// </summary>
        public void Open(Action<GameObject> callback = null)
        {
            AppConfig.CurrentRoomSceneInstance = this;
            //设置最近打开时间戳
            SetRecentOpenTimestamp(DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow));
            ModelInfo.GetOfficialResourceDir(kvp =>
            {
                if (!kvp.Key)
                {
                    if (null != callback)
                        callback(null);
                    return;
                }

                AssetUtility.LoadAssetBundleImmediate(AppConfig.RoomAssetDirectory, kvp.Value.room_asset, asset_name,
                    version, (obj) =>
                    {
                        if (obj == null)
                        {
                            if (null != callback)
                                callback(null);
                            return;
                        }

                        // InitScene changes the instantiated copy, not the bundle asset. The "as
                        // GameObject" cast yields null for any other asset type, and InitScene
                        // rejects null.
                        var go = Object.Instantiate(obj) as GameObject;
                        if (InitScene(go))
                        {
                            if (null != callback)
                                callback(go);
                            // The callback runs before the counter and analysis updates, so code
                            // inside it still sees the old use_num.
                            use_num = (int.Parse(use_num) + 1).ToString();
                            ModelInfo.OnAnalysisScene(id, null);
                            PlayMusic(Speak);
                        }
                        else
                        {
                            if (null != callback)
                                callback(null);
                        }
                    });
            }, false);
        }

        //初始化设置
        public bool InitScene(GameObject go)
        {
            // Returns false on a missing prefab or missing mesh root; a scene without its mesh
            // root is destroyed, so it leaves nothing under RoomRoot.
            if (null == go)
            {
                Debug.LogError(code + "(Scene) is not found！");
                return false;
            }
            //去掉子对象上的AudioListener组件
            var audioListeners = go.GetComponentsInChildren<AudioListener>();
            // Every AudioListener inside the prefab is destroyed, so the scene adds none of its
            // own; Unity expects a single active listener.
            if (null != audioListeners)
            {
                for (var i = 0; i < audioListeners.Length; ++i)
                {
                    Object.Destroy(audioListeners[i]);
                }
            }
            //添加到3D场景中
            go.transform.SetParent(AppConfig.RoomRoot);
            // The mesh root is the direct child named exactly like code, since Transform.Find with
            // a plain name searches only direct children. On a miss the instance is destroyed
            // after it has already been parented under RoomRoot.
            var trans = go.transform.Find(code);
            if (null == trans)
            {
                Debug.LogError(code + "(Mesh) is not found！！");
                Object.Destroy(go);
                return false;
            }

            // Stored globally before any further setup, so other classes can reach the open
            // scene's meshes.
            AppConfig.RoomSceneMeshRoot = trans;

            //复制RenderSetting
            _InitRenderSetting(go);

            //修复去掉阴影的贴图的Shader
            var texture_images = go.transform.GetComponentsInChildren<UITexture>();
            // Every UITexture in the scene gets the project's unlit colored transparent shader,
            // whatever shader it had before.
            if (null != texture_images)
            {
                foreach (var image in texture_images)
                {
                    image.shader = Shader.Find("SYTELOR/Transparent/Unlit Colored");
                }
            }

            //Main Camera初始化
            var mainTrans = go.transform.Find("Main Camera");
            // Prefers a child named "Main Camera" and falls back to Camera.main when there is
            // none.
            var mainCamera = null == mainTrans ? Camera.main : mainTrans.GetComponent<Camera>();
            // The tag is fixed first, so Camera.main, which the stereo setup below uses, can find
            // this camera.
            if (null != mainTrans && !mainTrans.CompareTag("MainCamera"))
            {
                mainTrans.tag = "MainCamera";
                Debug.LogWarning(name + " 场景中Main Camera对象的Tag设置不正确，应为MainCamera！");
            }
            // Each mismatch is corrected and logged as a warning instead of failing, so a badly
            // authored scene still opens. The targets are culling of the Default layer only, a
            // solid-color clear and depth -1.
            if (mainCamera.cullingMask != (1 << LayerMask.NameToLayer("Default")))
            {
                mainCamera.cullingMask = (1 << LayerMask.NameToLayer("Default"));
                Debug.LogWarning(name + " 场景中Main Camera对象的相机渲染层设置不正确，应为Default！");
            }
            if (mainCamera.clearFlags != CameraClearFlags.SolidColor)
            {
                mainCamera.clearFlags = CameraClearFlags.SolidColor;
                Debug.LogWarning(name + " 场景中Main Camera对象的Clear Flags设置不正确，应为SolidColor！");
            }
            if (mainCamera.depth != -1)
            {
                mainCamera.depth = -1;
                Debug.LogWarning(name + " 场景中Main Camera对象的相机深度depth设置不正确，应为-1！");
            }
            // Captured after the corrections above, in local space relative to the camera's
            // parent.
            _mainCameraOrignalPosition = mainCamera.transform.localPosition;
            _mainCameraOrignalRotation = mainCamera.transform.localEulerAngles;
            _mainCameraOrignalFOV = mainCamera.fieldOfView;

            #region 列表屏幕

            // Non-panoramic scenes are pillarboxed to 4:3. The viewport width is 4/3 of the screen
            // height as a fraction of the screen width, centred. A 1920x1080 screen gives width
            // 1440, ratio 0.75 and a 0.125 margin on each side.
            if (!is_pano)
            {
                var screenHeight = ResolutionUtility.ScreenHeight;
                var width = 4 * screenHeight / 3f;
                var cameraRatio = width / ResolutionUtility.ScreenWidth;
                var remainRatio = (1 - cameraRatio) * 0.5f;
                mainCamera.rect = new Rect(remainRatio, 0, cameraRatio, 1f);

                // A child camera at depth -10 with an empty culling mask draws only black, filling
                // the bars outside the 4:3 viewport before the main camera renders.
                var cameraGo = new GameObject("Camera");
                var camera = cameraGo.AddComponent<Camera>();
                cameraGo.transform.SetParent(mainCamera.transform);
                camera.depth = -10;
                camera.clearFlags = CameraClearFlags.SolidColor;
                camera.cullingMask = 0;
                camera.backgroundColor = Color.black;
            }

            #endregion

            //360 Camera初始化
            var trans360 = go.transform.Find("360 Camera");
            // The 360 camera is forced to be untagged, at depth 0 and rendering only the "360
            // Background" layer, so it draws after the main camera at depth -1.
            if (null != trans360)
            {
                var camera360 = trans360.GetComponent<Camera>();
                if (!trans360.CompareTag("Untagged"))
                {
                    trans360.tag = "Untagged";
                    Debug.LogWarning(name + " 场景中360 Camera对象的Tag设置不正确，应为Untagged！");
                }
                if (camera360.depth != 0)
                {
                    camera360.depth = 0;
                    Debug.LogWarning(name + " 场景中360 Camera对象的相机深度depth设置不正确，应为0！");
                }
                if (camera360.cullingMask != (1 << LayerMask.NameToLayer("360 Background")))
                {
                    camera360.cullingMask = (1 << LayerMask.NameToLayer("360 Background"));
                    Debug.LogWarning(name + " 场景中360 Camera对象的相机渲染层设置不正确，应为360 Background！");
                }

                // Looked up only when a 360 camera exists. It must be untagged, render the "Light"
                // layer, clear depth only and draw at depth 1, on top of the 360 view.
                var trans360L = go.transform.Find("Light Camera");
                //Light Camera初始化
                if (null != trans360L)
                {
                    var camera360L = trans360L.GetComponent<Camera>();
                    if (!trans360L.CompareTag("Untagged"))
                    {
                        trans360L.tag = "Untagged";
                        Debug.LogWarning(name + " 场景中Light Camera对象的Tag设置不正确，应为Untagged！");
                    }
                    if (camera360L.cullingMask != (1 << LayerMask.NameToLayer("Light")))
                    {
                        camera360L.cullingMask = (1 << LayerMask.NameToLayer("Light"));
                        Debug.LogWarning(name + " 场景中Light Camera对象的相机渲染层设置不正确，应为Light！");
                    }
                    if (camera360L.clearFlags != CameraClearFlags.Depth)
                    {
                        camera360L.clearFlags = CameraClearFlags.Depth;
                        Debug.LogWarning(name + " 场景中Light Camera对象的Clear Flags设置不正确，应为Depth Only！");
                    }
                    if (camera360L.depth != 1)
                    {
                        camera360L.depth = 1;
                        Debug.LogWarning(name + " 场景中Light Camera对象的相机深度depth设置不正确，应为1！");
                    }
                }

                #region 开启双眼视觉

                // Stereo components go on the main, 360 and light cameras only on wide screens on
                // mobile or in the editor, and never for codes containing "wailimian".
                if (!code.ToLower().Contains("wailimian"))
                {
                    if (ResolutionUtility.IsWideScreen && (Application.isMobilePlatform || Application.isEditor))
                    {
                        Camera.main.gameObject.AddComponent<StereoCamera>();
                        camera360.gameObject.AddComponent<StereoCamera>();
                        if (null != trans360L)
                        {
                            trans360L.gameObject.AddComponent<StereoCamera>();
                        }
                    }
                }
                #endregion

            }

            // Set on every successful setup, panoramic or not.
            AppConfig.IsAutoRotateCamera = true;

            //初始化MeshRenderer组件
            foreach (Transform child in trans)
            {
                // Each direct child of the mesh root is a group whose name decides how its
                // children are treated; groups with no children are skipped.
                if (child.childCount <= 0)
                {
                    continue;
                }
                //若父物体的名称包含ignore，则直接修复shader
                if (child.name.ToLower() == "ignore")
                {
                    // A group named "ignore" in any letter case gets no paving components.
                    // GetComponentsInChildren reaches renderers at any depth. The three legacy
                    // shaders map to project equivalents, and any other shader is reassigned from
                    // Shader.Find with its own name.
                    var renderers = child.GetComponentsInChildren<Renderer>();
                    if (renderers != null)
                    {
                        foreach (var render in renderers)
                        {
                            if (null == render.sharedMaterial)
                            {
                                continue;
                            }
                            var shader = render.sharedMaterial.shader.name;
                            switch (shader)
                            {
                                case "Legacy Shaders/Lightmapped/Diffuse":
                                    render.sharedMaterial.shader = Shader.Find("SYTELOR/Opaque/M");
                                    break;
                                case "Legacy Shaders/Self-Illumin/Diffuse":
                                    render.sharedMaterial.shader = Shader.Find("SYTELOR/Self-Illumin/Diffuse");
                                    break;
                                case "Legacy Shaders/Transparent/Diffuse":
                                    render.sharedMaterial.shader = Shader.Find("SYTELOR/Transparent/M");
                                    break;
                                default:
                                    render.sharedMaterial.shader = Shader.Find(shader);
                                    break;
                            }
                        }
                    }
                    continue;
                }
                // Other groups handle only their direct children and only those with a Renderer.
                // Whatever branch runs, each such item also gets a PavingAreaScheme.
                foreach (Transform item in child)
                {
                    //呈现元素（模型、文字、精灵图等）
                    if (null == item.GetComponent<Renderer>())
                    {
                        continue;
                    }
                    var mat = item.GetComponent<Renderer>().sharedMaterial;
                    //材质已丢失提示
                    if (null == mat)
                    {
                        // A missing material is logged and replaced with a new legacy diffuse
                        // material, so the shader changes below have a material to act on.
                        Debug.LogError(string.Format("{0}场景的{1}材质已丢失！", name, item.name));
                        //重新添加材质
                        mat = new Material(Shader.Find("Legacy Shaders/Diffuse"));
                        item.GetComponent<Renderer>().sharedMaterial = mat;
                    }
                    //如果包含MeshFilter且没有MeshCollider，则自动添加MeshCollider
                    if (null != item.GetComponent<MeshFilter>() &&
                        null == item.GetComponent<MeshCollider>())
                    {
                        // Every item with a MeshFilter ends up with a MeshCollider; an existing
                        // one is kept.
                        item.gameObject.AddComponent<MeshCollider>();
                    }
                    // DPH, QBJQ and TPH items are enabled and given full paving support, but their
                    // whole group is then deactivated, so they stay hidden until the group is
                    // turned back on.
                    if (child.name == "DPH" || child.name == "QBJQ" ||
                        child.name == "TPH")
                    {
                        #region 地砖、墙拼合、天地拼合

                        mat.shader = Shader.Find("SYTELOR/Transparent/Image With Mask");
                        item.GetComponent<Renderer>().enabled = true;
                        item.gameObject.AddComponent<PavingAreaController>()
                            .SupportRST();
                        child.gameObject.SetActive(false);

                        #endregion
                    }
                    else if (child.name == "QHP")
                    {
                        #region 墙护栏铺装支持缝隙贴图替换

                        // The mask offset moves by 0.5 on V, the main and red channels are shown,
                        // and green and blue are hidden. The gap texture is scaled and offset to
                        // match the wall tiling, and the controller allows offset and rotation
                        // only.
                        mat.shader = Shader.Find("SYTELOR/HP");
                        var mask0Offset = ShaderUtility.GetMaskOffset(mat);
                        ShaderUtility.SetMaskOffset(mat,new Vector2(mask0Offset.x,mask0Offset.y+0.5f));
                        //显示r通道
                        mat.SetFloat("_HideMainTex", 0);
                        mat.SetFloat("_HideRedTex", 0);
                        //去掉g通道
                        mat.SetFloat("_HideGreenTex", 1);
                        mat.SetFloat("_HideBlueTex", 1);
                        ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
                        //根据墙体的拼贴比例来截取缝隙贴图
                        ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                        ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);
                        item.gameObject.AddComponent<PavingAreaController>()
                            .SupportOffsetAndRotation();

                        #endregion
                    }
                    else if (child.name == "QLMZ")
                    {
                        #region 墙立面

                        // Same masked shader as the DPH group, but the group stays visible; offset
                        // and scale are supported.
                        mat.shader = Shader.Find("SYTELOR/Transparent/Image With Mask");
                        item.GetComponent<Renderer>().enabled = true;
                        item.gameObject.AddComponent<PavingAreaController>()
                            .SupportOffsetAndScale();

                        #endregion
                    }
                    else if (child.name == "DBDJ" || child.name == "DBDX")
                    {
                        #region 地面叠加、地面镶嵌

                        // DBDJ turns off repetition along U (flag 1) and DBDX keeps it (0). DBDX
                        // uses the waistline gap texture and DBDJ the default one. Neither gets a
                        // paving controller.
                        mat.shader = Shader.Find("SYTELOR/YX");
                        ShaderUtility.SetFloat(mat, "_UDirectionDisableRepeat",
                            "DBDJ" == child.name ? 1 : 0);
                        if ("DBDX" == child.name)
                        {
                            ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
                        }
                        else
                        {
                            //替换缝隙贴图
                            ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
                        }
                        ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                        ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

                        #endregion
                    }
                    else if (child.name == "QYX")
                    {
                        #region 腰线

                        // Same shader and gap setup as QYXTop and QYXBottom, with offset-only
                        // paving support.
                        mat.shader = Shader.Find("SYTELOR/YX");

                        ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
                        //根据墙体的拼贴比例来截取缝隙贴图
                        ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                        ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);
                        item.gameObject.AddComponent<PavingAreaController>()
                            .OnlySupportOffset();

                        #endregion

                        // An item whose name contains "down" gets the reversed material settings
                        // and is copied into a QYXTop group next to QYX; any other item is copied
                        // into QYXBottom. Both groups are created on first use, and the QYX group
                        // itself is destroyed after the loop.
                        bool upDirection = item.name.ToLower().Contains("down");
                        if (upDirection && mat.HasProperty("_Reverse"))
                        {
                            //反转一些属性（偏移，贴图等）
                            mat.SetFloat("_Reverse", upDirection ? 1 : 0);
                            // _Reverse 1 with a V offset of 0.5 is the top-edge setting; QYXBottom
                            // uses 0 with no offset.
                            mat.SetVector("_GlobalOffset", new Vector2(0, 0.5f));
                        }
                        if (upDirection)
                        {
                            //腰线的上边线需要复制一份
                            Transform groupYXT = child.parent.Find("QYXTop");
                            if (null == groupYXT)
                            {
                                groupYXT = new GameObject("QYXTop").transform;
                                groupYXT.SetParent(child.parent);
                            }
                            var itemYXT = Object.Instantiate(item);
                            itemYXT.SetParent(groupYXT);
                            // The copy keeps the third '_'-separated part of the item name, so
                            // "QYX_down_3" becomes "QYXTop_3"; a name with fewer than two
                            // underscores throws here.
                            itemYXT.name = string.Format("QYXTop_{0}",item.name.Split(new[] {'_'})[2]);
                            groupYXT.position = child.position;
                            groupYXT.rotation = child.rotation;
                        }
                        else
                        {
                            //腰线的下边线需要复制一份
                            Transform groupYXB = child.parent.Find("QYXBottom");
                            if (null == groupYXB)
                            {
                                groupYXB = new GameObject("QYXBottom").transform;
                                groupYXB.SetParent(child.parent);
                            }
                            var itemYXB = Object.Instantiate(item);
                            itemYXB.SetParent(groupYXB);
                            itemYXB.name = string.Format("QYXBottom_{0}",item.name.Split(new[] {'_'})[2]);
                            groupYXB.position = child.position;
                            groupYXB.rotation = child.rotation;
                        }
                    }
                    else if (child.name == "QYXTop")
                    {
                        // QYXTop repeats the QYX setup with _Reverse fixed at 1 and a 0.5 V offset
                        // whenever the shader has _Reverse.
                        mat.shader = Shader.Find("SYTELOR/YX");

                        ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
                        //根据墙体的拼贴比例来截取缝隙贴图
                        ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                        ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);
                        item.gameObject.AddComponent<PavingAreaController>()
                            .OnlySupportOffset();
                        if (mat.HasProperty("_Reverse"))
                        {
                            //反转一些属性（偏移，贴图等）
                            mat.SetFloat("_Reverse", 1);
                            mat.SetVector("_GlobalOffset", new Vector2(0, 0.5f));
                        }
                    }
                    else if (child.name == "QYXBottom")
                    {
                        // QYXBottom repeats the QYX setup with _Reverse 0 and a zero offset
                        // whenever the shader has _Reverse.
                        mat.shader = Shader.Find("SYTELOR/YX");

                        ShaderUtility.SetGapTexture(mat, AppConfig.GapYX);
                        //根据墙体的拼贴比例来截取缝隙贴图
                        ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                        ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);
                        item.gameObject.AddComponent<PavingAreaController>()
                            .OnlySupportOffset();
                        if (mat.HasProperty("_Reverse"))
                        {
                            //反转一些属性（偏移，贴图等）
                            mat.SetFloat("_Reverse", 0);
                            mat.SetVector("_GlobalOffset", new Vector2(0, 0));
                        }
                    }
                    else if (child.name == "LDD")
                    {
                        #region 灵动点不接受光照

                        // LDD items get the masked transparent shader and no paving controller.
                        mat.shader = Shader.Find("SYTELOR/Transparent/Image With Mask");

                        #endregion
                    }
                    else if (child.name == "MTLM" || child.name == "MFM")
                    {
                        #region 每天来慢

                        // MTLM and MFM items get the plain transparent image shader and no paving
                        // controller.
                        mat.shader = Shader.Find("SYTELOR/Transparent/Image");

                        #endregion
                    }
                    else
                    {
                        // Any other group name gets the opaque shader, the default gap texture
                        // matched to the tiling, and full paving support.
                        mat.shader = Shader.Find("SYTELOR/Opaque/M");

                        //替换缝隙贴图
                        ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
                        //根据墙体的拼贴比例来截取缝隙贴图
                        ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                        ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);

                        item.gameObject.AddComponent<PavingAreaController>()
                            .SupportRST();
                    }
                    //为3d场景中的每一个铺装物体添加方案组件
                    item.gameObject.AddComponent<PavingAreaScheme>();
                }
            }

            //移除腰线父对象及其子对象
            var group_yx = trans.Find("QYX");
            // Removing QYX leaves only its QYXTop and QYXBottom copies in the scene.
            if (null != group_yx)
            {
                Object.Destroy(group_yx.gameObject);
            }

            //初始化全局参数
            ShaderUtility.GlobalLightIntensity = 0.5f;
            // Same values as Reset, so each opened scene starts from the same global lighting
            // before RestoreAreaScheme reapplies saved changes.
            ShaderUtility.GlobalReflection = 1f;

            //场景打开后，根据最近修改的内容进行还原
            RoomSceneInfo.RestoreAreaScheme();
            return true;
        }

        /// <summary>
        /// Copies the scene's RenderSetting component into Unity's global RenderSettings, field by
        /// field. A scene without the component keeps whatever the previous scene set. Ambient mode
        /// is forced to Flat whatever the component holds, so the flat ambient colour is what
        /// applies.
        /// </summary>
        private void _InitRenderSetting(GameObject go)
        {
            RenderSetting rs = go.GetComponent<RenderSetting>();
            if (null == rs)
            {
                return;
            }
            RenderSettings.ambientEquatorColor = rs.AmbientEquatorColor;
            RenderSettings.ambientGroundColor = rs.AmbientGroundColor;
            RenderSettings.ambientIntensity = rs.AmbientIntensity;
            RenderSettings.ambientLight = rs.AmbientLight;
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientProbe = rs.AmbientProbe;
            RenderSettings.ambientSkyColor = rs.AmbientSkyColor;
            RenderSettings.customReflection = rs.CustomReflection;
            RenderSettings.defaultReflectionMode = rs.DefaultReflectionMode;
            RenderSettings.defaultReflectionResolution = rs.DefaultReflectionResolution;
            RenderSettings.flareFadeSpeed = rs.FlareFadeSpeed;
            RenderSettings.flareStrength = rs.FlareStrength;
            RenderSettings.fog = rs.Fog;
            RenderSettings.fogColor = rs.FogColor;
            RenderSettings.fogDensity = rs.FogDensity;
            RenderSettings.fogEndDistance = rs.FogEndDistance;
            RenderSettings.fogMode = rs.FogMode;
            RenderSettings.fogStartDistance = rs.FogStartDistance;
            RenderSettings.haloStrength = rs.HaloStrength;
            RenderSettings.reflectionBounces = rs.ReflectionBounces;
            RenderSettings.reflectionIntensity = rs.ReflectionIntensity;
        }

        #endregion
    }
}
