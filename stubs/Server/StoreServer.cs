// Stands in for the app's server: serves the operations the showroom client calls, on 127.0.0.1, from a copy
// of data/store.json kept in memory (adds and deletes change the copy) and the files in data/files/.
// Every answer is {"errcode", "errmsg", "data"}; accounts are trial accounts unless MakeOfficial is called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using QRCoder;

namespace Server
{
    /// <summary>
    /// Requests arrive through an HttpListener loop that hands each to _Serve on its own task; a
    /// GET under files/ is answered from the in-memory uploads first, then the files folder. Any
    /// other path is read as a JSON object and passed, under one lock, to _Handle, which looks the
    /// path up in Ops, takes the token from the X-Access-Token header or else access_token, checks
    /// required fields and the caller's store_id and user_id, then dispatches on the operation's
    /// kind. _Out copies the result, turning stored "files/" names into URLs under BaseUrl.
    /// </summary>
    public class StoreServer
    {
        /// <summary>What an operation does: its kind, the collection it works on, the request's key field and the
        /// item's id field (add/delete), required fields, and for lists the field items are grouped by and the
        /// name of each group's list.</summary>
        sealed class Op
        {
            public string Kind, Coll, Key, Id, By, Into;
            public string[] Need = new string[0];
        }

        sealed class Fail : Exception
        {
            public readonly int Code;
            public Fail(int code, string message) : base(message) { Code = code; }
        }

        sealed class Session
        {
            public JsonObject Account, Store;
        }

        static Op O(string kind, string coll, string key = null, string id = null, string need = null, string by = null, string into = null)
        {
            return new Op { Kind = kind, Coll = coll, Key = key, Id = id ?? key, By = by, Into = into, Need = need == null ? new string[0] : need.Split(',') };
        }

        static readonly Dictionary<string, Op> Ops = new Dictionary<string, Op>
        {
            ["token"] = O("token", null, need: "account,password"),
            ["analysis_login"] = O("record", "records"),
            ["analysis_scene"] = O("record", "records", need: "room_scene_id"),
            ["company_agency"] = O("list", "company_agency", by: "area", into: "area_list"),
            ["company_info"] = O("one", "company_info"),
            ["company_panorama"] = O("list", "company_panorama"),
            ["company_resource"] = O("list", "company_resource", by: "category_id", into: "resource_list"),
            ["company_resource_category"] = O("list", "company_resource_category"),
            ["store_info"] = O("one", "store_info"),
            ["official_info"] = O("one", "official_info"),
            ["official_resource_dir"] = O("one", "official_resource_dir"),
            ["goods_class"] = O("list", "goods_class"),
            ["goods_common"] = O("list", "goods_common"),
            ["goods_favorite"] = O("list", "goods_favorite"),
            ["add_goods_favorite"] = O("favorite", "goods_favorite", need: "goods_common_id"),
            ["del_goods_favorite"] = O("favorite", "goods_favorite", need: "goods_common_id"),
            ["paving_type"] = O("list", "paving_type"),
            ["seam"] = O("list", "seam"),
            ["house_type"] = O("list", "house_type"),
            ["style_type"] = O("list", "style_type"),
            ["room_type"] = O("list", "room_type"),
            ["house_scene"] = O("list", "house_scene", by: "real_estate_id", into: "list"),
            ["room_scene"] = O("list", "room_scene", by: "house_scene_id", into: "room_list"),
            ["soft_outfit"] = O("list", "soft_outfit"),
            ["hotspot"] = O("list", "hotspot", by: "room_scene_id", into: "list"),
            ["hotspot_add"] = O("add", "hotspot", "id", need: "type,room_scene_id,world_position_x,world_position_y,world_position_z"),
            ["hotspot_delete"] = O("delete", "hotspot", "id", need: "id"),
            ["panorama"] = O("list", "panorama"),
            ["panorama_add"] = O("add", "panorama", "id", need: "name,thumbnail,front,back,left,right,up,down"),
            ["panorama_delete"] = O("delete", "panorama", "panorama_id", "id", "panorama_id"),
            ["panorama_title"] = O("title", "panorama"),
            ["xguest"] = O("list", "xguest"),
            ["add_xguest"] = O("add", "xguest", "guest_id", need: "guest_name,guest_mobile"),
            ["delete_guest"] = O("delete", "xguest", "guest_id", need: "guest_id"),
        };

        static readonly string[] Faces = { "thumbnail", "front", "back", "left", "right", "up", "down" };

        readonly object _gate = new object();
        readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        readonly HashSet<string> _official = new HashSet<string>();
        readonly Dictionary<string, byte[]> _uploads = new Dictionary<string, byte[]>();
        HttpListener _listener;
        JsonObject _store;
        string _files;
        int _nextId = 1000;

        /// <summary>http://127.0.0.1:port, the start of every file URL in the answers.</summary>
        public string BaseUrl { get; private set; }

        public void Start(int port, string dataFolder)
        {
            _store = JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "store.json"))).AsObject();
            _files = Path.Combine(dataFolder, "files");
            BaseUrl = "http://127.0.0.1:" + port;
            foreach (JsonNode account in _store["stores"].AsArray().SelectMany(store => store["accounts"].AsArray()))
            {
                foreach (JsonNode panorama in account["panorama"].AsArray())
                {
                    _QRCode(panorama);
                }
            }
            HttpListener listener = _listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    _ = Task.Run(() => _Serve(context));
                }
            });
        }

        public void Stop()
        {
            if (null != _listener)
            {
                _listener.Close();
                _listener = null;
            }
        }

        /// <summary>The only way to make an account official: its later logins answer user_type "official".
        /// False for an unknown account.</summary>
        public bool MakeOfficial(string account)
        {
            lock (_gate)
            {
                if (null == _FindAccount(account).Account)
                {
                    return false;
                }
                _official.Add(account);
                return true;
            }
        }

        #region HTTP

        void _Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath.Trim('/');
                byte[] body;
                if ("GET" == context.Request.HttpMethod && path.StartsWith("files/"))
                {
                    body = _GetFile(Path.GetFileName(path));
                    response.ContentType = path.EndsWith(".html") ? "text/html; charset=utf-8" : path.EndsWith(".png") ? "image/png" : "application/octet-stream";
                    if (null == body)
                    {
                        response.StatusCode = 404;
                        body = Encoding.UTF8.GetBytes("not found");
                    }
                }
                else
                {
                    JsonObject answer;
                    try
                    {
                        string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        JsonObject request = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject;
                        if (null == request)
                        {
                            throw new Fail(1000, "the request must be a JSON object");
                        }
                        JsonNode data;
                        lock (_gate)
                        {
                            data = _Out(_Handle(path, request, context.Request.Headers["X-Access-Token"]));
                        }
                        answer = new JsonObject { ["errcode"] = 0, ["errmsg"] = "ok", ["data"] = data };
                    }
                    catch (Fail f)
                    {
                        answer = new JsonObject { ["errcode"] = f.Code, ["errmsg"] = f.Message, ["data"] = null };
                    }
                    catch (JsonException)
                    {
                        answer = new JsonObject { ["errcode"] = 1000, ["errmsg"] = "the request is not JSON", ["data"] = null };
                    }
                    body = Encoding.UTF8.GetBytes(answer.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
                    response.ContentType = "application/json; charset=utf-8";
                }
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Server: " + e.Message);
            }
            finally
            {
                response.Close();
            }
        }

        byte[] _GetFile(string name)
        {
            lock (_gate)
            {
                if (_uploads.TryGetValue(name, out byte[] data))
                {
                    return data;
                }
            }
            string path = Path.Combine(_files, name);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>A copy of the data for the answer, stored file names ("files/x.png") made absolute URLs.</summary>
        JsonNode _Out(JsonNode node)
        {
            switch (node)
            {
                case JsonObject o:
                    JsonObject copy = new JsonObject();
                    foreach (KeyValuePair<string, JsonNode> kvp in o)
                    {
                        copy[kvp.Key] = _Out(kvp.Value);
                    }
                    return copy;
                case JsonArray a:
                    return new JsonArray(a.Select(_Out).ToArray());
                case JsonValue v when v.TryGetValue(out string s) && s.StartsWith("files/"):
                    return JsonValue.Create(BaseUrl + "/" + s);
                default:
                    return node?.DeepClone();
            }
        }

        #endregion

        #region operations

        JsonNode _Handle(string path, JsonObject request, string headerToken)
        {
            if ("interfaces" == path)
            {
                JsonObject endpoints = new JsonObject();
                foreach (string name in Ops.Keys)
                {
                    endpoints[name] = "/" + name;
                }
                return endpoints;
            }
            if (!Ops.TryGetValue(path, out Op op))
            {
                throw new Fail(404, "unknown operation: " + path);
            }
            string token = string.IsNullOrEmpty(headerToken) ? _Text(request, "access_token") : headerToken;
            Session session = null;
            if ("token" != op.Kind && (null == token || !_sessions.TryGetValue(token, out session)))
            {
                throw new Fail(401, "please log in first");
            }
            foreach (string field in op.Need)
            {
                if (string.IsNullOrEmpty(_Text(request, field)))
                {
                    throw new Fail(1002, "missing field: " + field);
                }
            }
            if ("token" == op.Kind)
            {
                return _Login(request);
            }
            foreach (string field in new[] { "store_id", "user_id" })
            {
                string value = _Text(request, field);
                if (!string.IsNullOrEmpty(value) && value != _Text(field == "store_id" ? session.Store : session.Account, field))
                {
                    throw new Fail(1003, "unknown " + field + ": " + value);
                }
            }
            JsonNode found = session.Account[op.Coll] ?? session.Store[op.Coll] ?? _store[op.Coll];
            if ("one" == op.Kind)
            {
                return found ?? throw new Fail(1003, "no " + op.Coll + " for store " + _Text(session.Store, "store_id"));
            }
            if (null == found)
            {
                found = new JsonArray();
                ("record" == op.Kind ? _store : session.Account)[op.Coll] = found;
            }
            switch (op.Kind)
            {
                case "list":
                    return _List(found.AsArray(), op, request);
                case "add":
                    return _Add(found.AsArray(), op, request, session);
                case "delete":
                    JsonNode item = _Find(found.AsArray(), op.Id, _Text(request, op.Key), op.Key);
                    found.AsArray().Remove(item);
                    return new JsonObject { ["status"] = true };
                case "favorite":
                    string goodsId = _Text(request, "goods_common_id");
                    _Find(_Collection(session, "goods_common"), "goods_common_id", goodsId, null);
                    JsonNode kept = found.AsArray().FirstOrDefault(n => n.GetValue<string>() == goodsId);
                    if (path.StartsWith("add") && null == kept)
                    {
                        found.AsArray().Add(goodsId);
                    }
                    else if (path.StartsWith("del"))
                    {
                        found.AsArray().Remove(kept ?? throw new Fail(1003, "not a favourite: " + goodsId));
                    }
                    return new JsonObject { ["status"] = true };
                case "title":
                    string roomId = _Text(request, "room_scene_id");
                    string room = string.IsNullOrEmpty(roomId) ? "Panorama" : _Text(_Find(_Collection(session, "room_scene"), "id", roomId, "room_scene_id"), "name");
                    return new JsonObject { ["title"] = room + " " + (found.AsArray().Count(n => _Text(n, "room_scene_id") == roomId) + 1) };
                default:
                    request.Remove("access_token");
                    found.AsArray().Add(request.DeepClone());
                    return new JsonObject();
            }
        }

        JsonNode _Login(JsonObject request)
        {
            Session session = _FindAccount(_Text(request, "account"));
            if (null == session.Account || !string.Equals(_Text(session.Account, "password"), _Text(request, "password"), StringComparison.OrdinalIgnoreCase))
            {
                throw new Fail(1001, "wrong account or password");
            }
            string token = Guid.NewGuid().ToString("N");
            _sessions[token] = session;
            JsonObject a = session.Account;
            return new JsonObject
            {
                ["access_token"] = token,
                ["user_type"] = _official.Contains(_Text(a, "account")) ? "official" : "tryout",
                ["user_name"] = _Text(a, "user_name"),
                ["user_id"] = _Text(a, "user_id"),
                ["store_id"] = _Text(session.Store, "store_id"),
                ["panorama_count"] = _Text(a, "panorama_count"),
                ["enable_hotspot_editor"] = a["enable_hotspot_editor"]?.GetValue<bool>() ?? false,
            };
        }

        /// <summary>The items matching every request field that they carry too ("" and "0" match all),
        /// grouped when the operation says so.</summary>
        JsonNode _List(JsonArray all, Op op, JsonObject request)
        {
            List<JsonNode> items = all.Where(item => !(item is JsonObject o) || request.All(kvp =>
            {
                string value = _Text(request, kvp.Key);
                return string.IsNullOrEmpty(value) || "0" == value || "store_id" == kvp.Key || "user_id" == kvp.Key
                    || !o.ContainsKey(kvp.Key) || _Text(o, kvp.Key) == value;
            })).ToList();
            if (null == op.By)
            {
                return new JsonArray(items.Select(n => n.DeepClone()).ToArray());
            }
            JsonArray groups = new JsonArray();
            foreach (IGrouping<string, JsonNode> group in items.GroupBy(n => _Text(n, op.By)))
            {
                groups.Add(new JsonObject { [op.By] = group.Key, [op.Into] = new JsonArray(group.Select(n => n.DeepClone()).ToArray()) });
            }
            return groups;
        }

        /// <summary>Adds the request as a new item with a new id, or, when the request names an existing
        /// item, changes that item.</summary>
        JsonNode _Add(JsonArray all, Op op, JsonObject request, Session session)
        {
            request.Remove("access_token");
            string id = _Text(request, op.Key);
            JsonObject item = string.IsNullOrEmpty(id) ? null : _Find(all, op.Id, id, op.Key).AsObject();
            string roomId = _Text(request, "room_scene_id");
            if (!string.IsNullOrEmpty(roomId))
            {
                _Find(_Collection(session, "room_scene"), "id", roomId, "room_scene_id");
            }
            Dictionary<string, byte[]> faces = new Dictionary<string, byte[]>();
            JsonNode overwritten = null;
            if ("panorama" == op.Coll)
            {
                int slots;
                int.TryParse(_Text(session.Account, "panorama_count"), out slots);
                if (null == item && all.Count >= slots)
                {
                    // A trial account's new panorama takes the place of its oldest, as the client tells the user.
                    if (0 == all.Count || _official.Contains(_Text(session.Account, "account")))
                    {
                        throw new Fail(1004, "no free panorama slot (" + slots + " in all)");
                    }
                    overwritten = all[0];
                }
                foreach (string face in Faces)
                {
                    try
                    {
                        faces[face] = Convert.FromBase64String(_Text(request, face));
                    }
                    catch (FormatException)
                    {
                        throw new Fail(1002, "not an image in base64: " + face);
                    }
                }
            }
            if (null == item)
            {
                all.Remove(overwritten);
                id = (_nextId++).ToString();
                item = new JsonObject();
                all.Add(item);
            }
            foreach (KeyValuePair<string, JsonNode> kvp in request)
            {
                item[kvp.Key] = kvp.Value?.DeepClone();
            }
            item[op.Id] = id;
            string now = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            if ("xguest" == op.Coll)
            {
                item["guest_addtime"] = now;
            }
            if ("panorama" == op.Coll)
            {
                item["create_time"] = now;
                item["panorama_url"] = "files/pano" + id + ".html";
                _QRCode(item);
                StringBuilder page = new StringBuilder("<html><body><h1>" + WebUtility.HtmlEncode(_Text(item, "name")) + "</h1>");
                foreach (KeyValuePair<string, byte[]> face in faces)
                {
                    string name = "pano" + id + "_" + face.Key + (face.Value.Length > 0 && 0x89 == face.Value[0] ? ".png" : ".jpg");
                    _uploads[name] = face.Value;
                    item[face.Key] = "files/" + name;
                    page.Append("<img src=\"" + name + "\">");
                }
                _uploads["pano" + id + ".html"] = Encoding.UTF8.GetBytes(page.Append("</body></html>").ToString());
            }
            return item.DeepClone();
        }

        /// <summary>The panorama's QR code, made from its page's URL and served from files/.</summary>
        void _QRCode(JsonNode item)
        {
            string name = "pano" + _Text(item, "id") + "_qrcode.png";
            using (QRCodeData code = QRCodeGenerator.GenerateQrCode(BaseUrl + "/" + _Text(item, "panorama_url"), QRCodeGenerator.ECCLevel.M))
            {
                _uploads[name] = new PngByteQRCode(code).GetGraphic(10);
            }
            item["qrcode_url"] = "files/" + name;
        }

        #endregion

        #region data

        Session _FindAccount(string account)
        {
            foreach (JsonNode store in _store["stores"].AsArray())
            {
                foreach (JsonNode a in store["accounts"].AsArray())
                {
                    if (null != account && _Text(a, "account") == account)
                    {
                        return new Session { Account = a.AsObject(), Store = store.AsObject() };
                    }
                }
            }
            return new Session();
        }

        JsonArray _Collection(Session session, string name)
        {
            return (session.Store[name] ?? _store[name]).AsArray();
        }

        static JsonNode _Find(JsonArray all, string field, string id, string requestField)
        {
            return all.FirstOrDefault(n => _Text(n, field) == id) ?? throw new Fail(1003, "unknown " + (requestField ?? field) + ": " + id);
        }

        /// <summary>A field as text (numbers and booleans too); null when missing or not a plain value.</summary>
        static string _Text(JsonNode node, string field)
        {
            return node is JsonObject o && o[field] is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : null;
        }

        #endregion
    }
}
