/*
 * Each public operation becomes a post through one of two entries. Methods whose request is built
 * from the login token go through _RequestWithToken, which fails at once without a login; the rest
 * call _Request directly. _Request looks for a kept answer under the operation key plus the
 * request JSON, then for a file in AppConfig.CacheDirectory. Only then does it load the endpoint
 * table through _GetInterfaces, post with _Post and read the reply with _Parse. Add and delete
 * calls wrap their callback with _Forgetting, so a success drops the kept lists they change.
 * Logging in through GetToken(account, password) has to come before any token-based call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// Every server operation, through one path: the interfaces (each operation's endpoint) are
	/// asked for first and kept; the request model is posted as JSON; the answer is
	/// {errcode, errmsg, data}. Each call reports once through its callback, Key false on failure
	/// with errmsg in Value. isRefresh false takes the answer kept from an earlier call (in memory,
	/// else on disk for responses with isWriteToCache), true asks the server again. Its state lives
	/// on the hidden runner object, so it goes with it.
	/// </summary>
	public class ModelInfo : Singleton<ModelInfo>
	{
		#region fields

		/// <summary>
		/// Keyed by the endpoint key followed by the request's JSON, e.g. "goods_class" + "{...}",
		/// so the same operation with other parameters keeps a separate answer; _Forgetting relies
		/// on this key shape.
		/// </summary>
		private readonly Dictionary<string, ResponseModel> _answers = new Dictionary<string, ResponseModel>();
		/// <summary>
		/// Null until the first successful /interfaces answer, and again after ClearCache; while it
		/// is null, every _Request first goes through _GetInterfaces.
		/// </summary>
		private InterfacesResponseModel _interfaces;
		/// <summary>
		/// Callbacks of _GetInterfaces calls waiting on the one /interfaces post in flight; the
		/// list is non-empty only while that post runs.
		/// </summary>
		private readonly List<Action<string>> _waiting = new List<Action<string>>();
		/// <summary>
		/// Set only by a successful login and cleared by ClearToken; while it is set, _Post adds
		/// its access_token as a header to every post, /interfaces included.
		/// </summary>
		private TokenResponseModel _token;

		#endregion

		#region account

		/// <summary>
		/// The token of this run's login, or a failure asking to log in.
		/// </summary>
		public static void GetToken(Action<KeyValuePair<bool, TokenResponseModel>> callback)
		{
			TokenResponseModel token = Instance._token;
			// Without a login, a new model carrying errcode 401 and the text from
			// Manager.GetCurrentText is reported as a failure, so callers can show errmsg as they
			// would for a server failure.
			if (null == token)
			{
				token = new TokenResponseModel();
				token.errcode = 401;
				token.errmsg = Manager.GetCurrentText("请先登录！", "Please log in first!", "¡Inicie sesión primero!");
			}
			// Success is judged by the field rather than the local, because the local is never
			// null here.
			_Report(callback, null != Instance._token, token);
		}

		/// <summary>
		/// Logs in; a success becomes the token of the run.
		/// </summary>
		public static void GetToken(string account, string password, Action<KeyValuePair<bool, TokenResponseModel>> callback)
		{
			// Passes isRefresh true, so a login is never answered from a kept answer; the
			// successful answer is still kept in _answers like any other.
			_Request<TokenResponseModel>("token", new TokenRequestModel(account, password), kvp =>
			{
				if (kvp.Key)
				{
					// Only a success replaces the token; a failed login leaves any earlier token
					// in place.
					Instance._token = kvp.Value;
				}
				_Report(callback, kvp.Key, kvp.Value);
			}, true);
		}

		public static void ClearToken()
		{
			Instance._token = null;
		}

		public static void OnAnalysisLogin(Action<KeyValuePair<bool, AnalysisLoginResponseModel>> callback)
		{
			_RequestWithToken(token => new AnalysisLoginRequestModel(token), "analysis_login", callback, true);
		}

		#endregion

		#region company and store

		/// <summary>
		/// The getters default isRefresh to false, so repeated calls with the same request JSON
		/// reuse the first answer until ClearCache or a change drops it; when a request model
		/// copies fields from the token, those fields become part of the key.
		/// </summary>
		public static void GetCompanyAgency(Action<KeyValuePair<bool, CompanyAgencyResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new CompanyAgencyRequestModel(token), "company_agency", callback, isRefresh);
		}

		public static void GetCompanyInfo(Action<KeyValuePair<bool, CompanyInfoResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new CompanyInfoRequestModel(token), "company_info", callback, isRefresh);
		}

		public static void GetCompanyPanorama(Action<KeyValuePair<bool, CompanyPanoramaResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new CompanyPanoramaRequestModel(token), "company_panorama", callback, isRefresh);
		}

		public static void GetCompanyResource(Action<KeyValuePair<bool, CompanyResourceResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new CompanyResourceRequestModel(token), "company_resource", callback, isRefresh);
		}

		public static void GetCompanyResourceCategory(Action<KeyValuePair<bool, CompanyResourceCategoryResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new CompanyResourceCategoryRequestModel(token), "company_resource_category", callback, isRefresh);
		}

		public static void GetStoreInfo(Action<KeyValuePair<bool, StoreInfoResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new StoreInfoRequestModel(token), "store_info", callback, isRefresh);
		}

		public static void GetOfficialInfo(Action<KeyValuePair<bool, OfficialInfoResponseModel>> callback, bool isRefresh = false)
		{
			// Goes straight to _Request with no token, so it also works before a login.
			_Request("official_info", new OfficialInfoRequestModel(), callback, isRefresh);
		}

		public static void GetOfficialResourceDir(Action<KeyValuePair<bool, OfficialResourceDirResponseModel>> callback, bool isRefresh = false)
		{
			_Request("official_resource_dir", new OfficialResourceDirRequestModel(), callback, isRefresh);
		}

		#endregion

		#region products

		public static void GetGoodsClass(Action<KeyValuePair<bool, GoodsClassResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new GoodsClassRequestModel(token), "goods_class", callback, isRefresh);
		}

		public static void GetGoodsCommon(Action<KeyValuePair<bool, GoodsCommonResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new GoodsCommonRequestModel(token), "goods_common", callback, isRefresh);
		}

		public static void GetGoodsFavorite(Action<KeyValuePair<bool, GoodsFavoriteResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new GoodsFavoriteRequestModel(token), "goods_favorite", callback, isRefresh);
		}

		public static void GetPavingType(Action<KeyValuePair<bool, PavingTypeResponseModel>> callback, bool isRefresh = false)
		{
			_Request("paving_type", new PavingTypeRequestModel(), callback, isRefresh);
		}

		public static void GetSeam(Action<KeyValuePair<bool, SeamResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new SeamRequestModel(token), "seam", callback, isRefresh);
		}

		#endregion

		#region scenes

		public static void GetHouseType(Action<KeyValuePair<bool, HouseTypeResponseModel>> callback, bool isRefresh = false)
		{
			// House, style and room types need no token; HouseTypeRequestModel carries only the
			// language, so switching language gives a new key and a new post.
			_Request("house_type", new HouseTypeRequestModel(), callback, isRefresh);
		}

		public static void GetStyleType(Action<KeyValuePair<bool, StyleTypeResponseModel>> callback, bool isRefresh = false)
		{
			_Request("style_type", new StyleTypeRequestModel(), callback, isRefresh);
		}

		public static void GetRoomType(Action<KeyValuePair<bool, RoomTypeResponseModel>> callback, bool isRefresh = false)
		{
			_Request("room_type", new RoomTypeRequestModel(), callback, isRefresh);
		}

		public static void GetHouseScene(Action<KeyValuePair<bool, HouseSceneResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new HouseSceneRequestModel(token), "house_scene", callback, isRefresh);
		}

		public static void GetRoomScene(Action<KeyValuePair<bool, RoomSceneResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new RoomSceneRequestModel(token), "room_scene", callback, isRefresh);
		}

		public static void GetSoftOutfit(Action<KeyValuePair<bool, SoftOutfitResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new SoftOutfitRequestModel(token), "soft_outfit", callback, isRefresh);
		}

		public static void GetHotspot(Action<KeyValuePair<bool, HotspotResponseModel>> callback, bool isRefresh = false)
		{
			_Request("hotspot", new HotspotRequestModel(), callback, isRefresh);
		}

		/// <summary>
		/// Saves a new hotspot, or an existing one (by id) at its new place.
		/// </summary>
		public static void OnHotspotAdd(HotspotItemModel model, Action<KeyValuePair<bool, HotspotAddResponseModel>> callback)
		{
			// _Change forces a fresh post and, on success, drops the kept "hotspot" answers in
			// memory and on disk, so the next GetHotspot asks the server again.
			_Change("hotspot", new HotspotAddRequestModel(model), "hotspot_add", callback);
		}

		public static void OnHotspotDeleted(HotspotItemModel model, Action<KeyValuePair<bool, HotspotDeleteResponseModel>> callback)
		{
			// Forgets the same way _Change does, but goes through the token path, so a missing
			// login fails before any post.
			_RequestWithToken(token => new HotspotDeleteRequestModel(token, model.id), "hotspot_delete", _Forgetting("hotspot", callback), true);
		}

		/// <summary>
		/// Counts an opening of the room scene; callback may be null.
		/// </summary>
		public static void OnAnalysisScene(string roomSceneId, Action<KeyValuePair<bool, AnalysisSceneResponseModel>> callback)
		{
			_RequestWithToken(token => new AnalysisSceneRequestModel(token, roomSceneId), "analysis_scene", callback, true);
		}

		#endregion

		#region panoramas and guests

		public static void GetPanorama(Action<KeyValuePair<bool, PanoramaResponseModel>> callback, bool isRefresh = false)
		{
			_RequestWithToken(token => new PanoramaRequestModel(token), "panorama", callback, isRefresh);
		}

		public static void GetPanoramaTitle(string roomSceneId, Action<KeyValuePair<bool, PanoramaTitleResponseModel>> callback)
		{
			// Always posted fresh; the scene id in the request JSON keeps its kept answer apart
			// from those of other scenes.
			_RequestWithToken(token => new PanoramaTitleRequestModel(token, roomSceneId), "panorama_title", callback, true);
		}

		public static void OnPanoramaAdd(PanoramaAddRequestModel request, Action<KeyValuePair<bool, PanoramaAddResponseModel>> callback)
		{
			_Change("panorama", request, "panorama_add", callback);
		}

		public static void OnPanoramaDeleted(string panoramaId, Action<KeyValuePair<bool, PanoramaDeleteResponseModel>> callback)
		{
			_RequestWithToken(token => new PanoramaDeleteRequestModel(token, panoramaId), "panorama_delete", _Forgetting("panorama", callback), true);
		}

		public static void GetGuest(Action<KeyValuePair<bool, GuestResponseModel>> callback, bool isRefresh = false)
		{
			// The key here has to match the list key that OnAddGuest forgets ("xguest"), or adding
			// a guest would leave the old list kept.
			_RequestWithToken(token => new GuestRequestModel(token), "xguest", callback, isRefresh);
		}

		public static void OnAddGuest(string name, string mobile, bool isMale, Action<KeyValuePair<bool, GuestAddResponseModel>> callback)
		{
			_RequestWithToken(token => new GuestAddRequestModel(token, name, mobile, isMale), "add_xguest", _Forgetting("xguest", callback), true);
		}

		#endregion

		#region kept answers

		/// <summary>
		/// Forgets every kept answer, in memory and on disk, and the interfaces; the token stays.
		/// </summary>
		public static void ClearCache()
		{
			Instance._answers.Clear();
			// Dropping the interfaces makes the next request ask /interfaces again before it
			// posts.
			Instance._interfaces = null;
			// Deletes every file in the cache directory, not only answer files; Directory.GetFiles
			// throws if the directory does not exist.
			foreach (string path in Directory.GetFiles(AppConfig.CacheDirectory))
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Example: key "goods_class" gives CacheDirectory + "goods_class-" + 32 hex digits +
		/// ".json"; the "key-" prefix is what _Forgetting's file pattern matches.
		/// </summary>
		private static string _CachePath(string key, string json)
		{
			// The server's address is part of the name, so another server's answers are never taken.
			return AppConfig.CacheDirectory + key + "-" + CryptographyUtility.EncryptMD5(AppConfig.ServerURL + json) + ".json";
		}

		/// <summary>
		/// After a change succeeds, the kept answers of the list it changed are dropped.
		/// </summary>
		private static Action<KeyValuePair<bool, TResponse>> _Forgetting<TResponse>(string listKey, Action<KeyValuePair<bool, TResponse>> callback)
		{
			return kvp =>
			{
				if (kvp.Key)
				{
					// The keys are copied first, because removing entries while enumerating the
					// dictionary's own key collection would throw.
					List<string> keys = new List<string>(Instance._answers.Keys);
					// Matching key + "{" rather than the key alone keeps "hotspot" from catching
					// "hotspot_add{...}" entries.
					keys.FindAll(k => k.StartsWith(listKey + "{")).ForEach(k => Instance._answers.Remove(k));
					// The "-" plays the same part on disk: "panorama-*" spares "panorama_title-"
					// files.
					foreach (string path in Directory.GetFiles(AppConfig.CacheDirectory, listKey + "-*"))
					{
						File.Delete(path);
					}
				}
				// A failure passes through unchanged and forgets nothing.
				_Report(callback, kvp.Key, kvp.Value);
			};
		}

		#endregion

		#region request path

		private static void _Change<TResponse>(string listKey, RequestModel request, string key, Action<KeyValuePair<bool, TResponse>> callback) where TResponse : ResponseModel, new()
		{
			// isRefresh true: a change is never answered from a kept answer.
			_Request(key, request, _Forgetting(listKey, callback), true);
		}

		/// <summary>
		/// For requests built from the token: without a login they fail with the token's message.
		/// </summary>
		private static void _RequestWithToken<TResponse>(Func<TokenResponseModel, RequestModel> makeRequest, string key, Action<KeyValuePair<bool, TResponse>> callback, bool isRefresh) where TResponse : ResponseModel, new()
		{
			// GetToken answers synchronously, so without a login the failure reaches callback
			// before this method returns.
			GetToken(kvp =>
			{
				if (!kvp.Key)
				{
					// A new response of the requested type carries the token's 401 code and
					// message, because callback expects TResponse, not a token model.
					_Report(callback, false, _Failure<TResponse>(kvp.Value.errcode, kvp.Value.errmsg));
					return;
				}
				// makeRequest runs only once a token exists, so request constructors may read
				// token fields.
				_Request(key, makeRequest(kvp.Value), callback, isRefresh);
			});
		}

		private static void _Request<TResponse>(string key, RequestModel request, Action<KeyValuePair<bool, TResponse>> callback, bool isRefresh) where TResponse : ResponseModel, new()
		{
			ModelInfo self = Instance;
			// The serialized request is part of the memory key and is also hashed into the disk
			// file name, so identical parameters find the same entry in both places.
			string json = JsonMapper.ToJson(request);
			string cachePath = _CachePath(key, json);
			if (!isRefresh)
			{
				ResponseModel kept;
				TResponse cached;
				// An entry of another response type under the same key is ignored and falls
				// through to the disk copy or the server.
				if (self._answers.TryGetValue(key + json, out kept) && kept is TResponse)
				{
					_Report(callback, true, (TResponse)kept);
					return;
				}
				// A throwaway instance tells whether this response type is kept on disk; a file
				// that fails _Parse is skipped and the server is asked.
				if (new TResponse().isWriteToCache && File.Exists(cachePath) && _Parse(File.ReadAllText(cachePath), out cached))
				{
					// The disk copy is promoted to memory, so later calls skip the file read.
					self._answers[key + json] = cached;
					_Report(callback, true, cached);
					return;
				}
			}
			self._GetInterfaces(error =>
			{
				// The endpoint is the public InterfacesResponseModel field named exactly like key,
				// e.g. field goods_class for key "goods_class"; a missing field or an empty or
				// non-string value fails with "No endpoint for " + key.
				FieldInfo field = typeof(InterfacesResponseModel).GetField(key);
				string endpoint = null == error && null != field ? field.GetValue(self._interfaces) as string : null;
				if (string.IsNullOrEmpty(endpoint))
				{
					_Report(callback, false, _Failure<TResponse>(-1, error ?? "No endpoint for " + key));
					return;
				}
				// The post runs on this runner's coroutines, so the callback below runs in a later
				// frame.
				self.StartCoroutine(self._Post(endpoint, json, (text, postError) =>
				{
					TResponse response;
					// Transport failures report errcode -1 and are never stored.
					if (null != postError)
					{
						_Report(callback, false, _Failure<TResponse>(-1, postError));
						return;
					}
					// A server errcode other than 0 also gives false here, with the server's code
					// and message in response; nothing is stored then.
					bool isSucceed = _Parse(text, out response);
					if (isSucceed)
					{
						self._answers[key + json] = response;
						if (response.isWriteToCache)
						{
							// The raw answer text, not the parsed object, is written, so a later
							// run reads it back through _Parse.
							FileUtility.Write(cachePath, Encoding.UTF8.GetBytes(text));
						}
					}
					_Report(callback, isSucceed, response);
				}));
			});
		}

		/// <summary>
		/// Calls made while the interfaces are on their way wait for the same answer.
		/// </summary>
		private void _GetInterfaces(Action<string> onEnded)
		{
			// Once loaded, the interfaces answer at once, synchronously.
			if (null != _interfaces)
			{
				onEnded(null);
				return;
			}
			// Only the first waiter starts the post and later callers just queue: three calls in
			// one frame give one /interfaces post and three callbacks with the same result.
			_waiting.Add(onEnded);
			if (_waiting.Count > 1)
			{
				return;
			}
			// Goes through _Post like any request, so an existing token is sent as a header here
			// too.
			StartCoroutine(_Post("/interfaces", JsonMapper.ToJson(new InterfacesRequestModel(false)), (text, error) =>
			{
				InterfacesResponseModel answer;
				if (null == error)
				{
					if (_Parse(text, out answer))
					{
						_interfaces = answer;
					}
					else
					{
						// On a server errcode or an unreadable answer, _Parse still returns a
						// response carrying errmsg, which becomes the error every waiter gets;
						// _interfaces stays null, so the next call tries again.
						error = answer.errmsg;
					}
				}
				// The list is copied and cleared before the callbacks run, so a callback that
				// calls _GetInterfaces again after a failure starts a new post instead of joining
				// this finished one.
				List<Action<string>> waiting = new List<Action<string>>(_waiting);
				_waiting.Clear();
				waiting.ForEach(action => action(error));
			}));
		}

		/// <summary>
		/// Posts the JSON to the server's endpoint; onEnded gets the answer's text, or the error.
		/// </summary>
		private IEnumerator _Post(string endpoint, string json, Action<string, string> onEnded)
		{
			// The endpoint is appended directly to ServerURL, so it carries its own leading "/",
			// as "/interfaces" does.
			using (UnityWebRequest request = new UnityWebRequest(AppConfig.ServerURL + endpoint, "POST"))
			{
				request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
				request.downloadHandler = new DownloadHandlerBuffer();
				request.SetRequestHeader("Content-Type", "application/json");
				if (null != _token)
				{
					request.SetRequestHeader("X-Access-Token", _token.access_token);
				}
				yield return request.SendWebRequest();
				// HTTP error statuses still hand over their body text, so a server's {errcode,
				// errmsg} reply reaches _Parse; only a network error or an empty body counts as a
				// post failure.
				string text = request.isNetworkError ? null : request.downloadHandler.text;
				if (string.IsNullOrEmpty(text))
				{
					// When the request has no error text of its own, the failure message is "No
					// answer".
					onEnded(null, request.error ?? "No answer");
				}
				else
				{
					onEnded(text, null);
				}
			}
		}

		/// <summary>
		/// Fills the response from an answer; on errcode != 0, or an answer it cannot read, the
		/// response carries the code and message and false is returned. data goes through the
		/// response's JsonToObject when it has one, else an object fills its fields.
		/// </summary>
		private static bool _Parse<TResponse>(string text, out TResponse response) where TResponse : ResponseModel, new()
		{
			try
			{
				JsonData root = JsonMapper.ToObject(text);
				// A missing or non-integer errcode throws and is caught below as an unreadable
				// answer.
				int errcode = (int)root["errcode"];
				// errmsg is optional; when it is absent or null it becomes an empty string.
				string errmsg = root.ContainsKey("errmsg") && null != root["errmsg"] ? root["errmsg"].ToString() : string.Empty;
				if (0 != errcode)
				{
					response = _Failure<TResponse>(errcode, errmsg);
					return false;
				}
				JsonData data = root.ContainsKey("data") ? root["data"] : null;
				// Response types with a public JsonToObject(string) get the data subtree as JSON
				// text, e.g. GoodsClassResponseModel receives the data array; this is how list
				// payloads, which cannot fill an object's fields, are read.
				MethodInfo jsonToObject = typeof(TResponse).GetMethod("JsonToObject", new[] { typeof(string) });
				if (null != data && null != jsonToObject)
				{
					response = new TResponse();
					// An exception thrown inside JsonToObject arrives wrapped by reflection; the
					// catch reports the inner exception's message.
					jsonToObject.Invoke(response, new object[] { data.ToJson() });
				}
				else
				{
					// Without JsonToObject, only object data fills fields; an array, a scalar or
					// absent data gives an empty response that still counts as success.
					response = null != data && data.IsObject ? JsonMapper.ToObject<TResponse>(data.ToJson()) : new TResponse();
				}
				// Success always ends with errcode 0 and the server's message, even if data
				// carried fields of those names.
				response.errcode = 0;
				response.errmsg = errmsg;
				return true;
			}
			catch (Exception e)
			{
				// E.g. text that is not JSON gives errcode -1 and "Unreadable answer: " followed
				// by the parser's message.
				response = _Failure<TResponse>(-1, "Unreadable answer: " + (e.InnerException ?? e).Message);
				return false;
			}
		}

		private static TResponse _Failure<TResponse>(int errcode, string errmsg) where TResponse : ResponseModel, new()
		{
			TResponse response = new TResponse();
			response.errcode = errcode;
			response.errmsg = errmsg;
			return response;
		}

		private static void _Report<TResponse>(Action<KeyValuePair<bool, TResponse>> callback, bool isSucceed, TResponse response)
		{
			// A null callback is allowed on every path; the report is then simply dropped.
			if (null != callback)
			{
				callback(new KeyValuePair<bool, TResponse>(isSucceed, response));
			}
		}

		#endregion
	}
}
