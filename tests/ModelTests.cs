/*
 * Exercises ModelInfo's requests against the server without going through views, and checks the
 * rules its answers follow. Calls maps each operation name to a request whose answer Of reduces to
 * one string. Once runs such a request, pumps frames and asserts that exactly one callback
 * arrived. The remaining tests cover three rules: when a kept answer is reused instead of
 * refetched, how failures report, and when an account counts as trial.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The request and response models through ModelInfo, and the rules of ModelInfo's answers.
/// </summary>
public class ModelTests
{
    /// <summary>
    /// Reduces a callback's pair to one string: on success, the chosen field through
    /// Convert.ToString; otherwise "failed: " plus errmsg. A failed request thus shows its message
    /// in the mismatch instead of reaching into an answer that has no data.
    /// </summary>
    static string Of<T>(KeyValuePair<bool, T> kv, Func<T, object> what) where T : ResponseModel
    {
        return kv.Key ? Convert.ToString(what(kv.Value)) : "failed: " + kv.Value.errmsg;
    }

    /// <summary>
    /// Most entries pass true, the flag that KeptAnswerHoldsUntilAFreshRequestOrSync shows makes a
    /// call go to the server instead of a kept answer. panorama_delete and add_xguest read the list
    /// again after their change, so the expected value reflects the server's state afterwards. For
    /// example, deleting panorama 2 leaves a count of 1.
    /// </summary>
    static readonly Dictionary<string, Action<Action<string>>> Calls = new Dictionary<string, Action<Action<string>>>
    {
        ["official_info"] = done => ModelInfo.GetOfficialInfo(kv => done(Of(kv, v => v.contact)), true),
        ["official_resource_dir"] = done => ModelInfo.GetOfficialResourceDir(kv => done(Of(kv, v => new Uri(v.room_asset).AbsolutePath)), true),
        ["company_info"] = done => ModelInfo.GetCompanyInfo(kv => done(Of(kv, v => v.address)), true),
        ["store_info"] = done => ModelInfo.GetStoreInfo(kv => done(Of(kv, v => v.address)), true),
        ["company_panorama"] = done => ModelInfo.GetCompanyPanorama(kv => done(Of(kv, v => v.list.Count)), true),
        ["company_resource"] = done => ModelInfo.GetCompanyResource(kv => done(Of(kv, v => v.list.Count)), true),
        ["company_resource_category"] = done => ModelInfo.GetCompanyResourceCategory(kv => done(Of(kv, v => v.list[0].subcategories[0].name)), true),
        ["goods_class"] = done => ModelInfo.GetGoodsClass(kv => done(Of(kv, v => v.list[0].stc_children[0].stc_children.Count)), true),
        ["goods_common"] = done => ModelInfo.GetGoodsCommon(kv => done(Of(kv, v => v.list.Count)), true),
        ["goods_favorite"] = done => ModelInfo.GetGoodsFavorite(kv => done(Of(kv, v => string.Join(",", v.list))), true),
        ["paving_type"] = done => ModelInfo.GetPavingType(kv => done(Of(kv, v => v.list.Count)), true),
        ["seam"] = done => ModelInfo.GetSeam(kv => done(Of(kv, v => v.list[2].color)), true),
        ["house_type"] = done => ModelInfo.GetHouseType(kv => done(Of(kv, v => v.list.Count)), true),
        ["style_type"] = done => ModelInfo.GetStyleType(kv => done(Of(kv, v => v.list[1].name)), true),
        ["room_type"] = done => ModelInfo.GetRoomType(kv => done(Of(kv, v => v.list.Count)), true),
        ["house_scene"] = done => ModelInfo.GetHouseScene(kv => done(Of(kv, v => v.list[0].list[0].name)), true),
        ["room_scene"] = done => ModelInfo.GetRoomScene(kv => done(Of(kv, v => v.list[0].room_list.Count)), true),
        ["soft_outfit"] = done => ModelInfo.GetSoftOutfit(kv => done(Of(kv, v => v.list.Count)), true),
        ["hotspot"] = done => ModelInfo.GetHotspot(kv => done(Of(kv, v => v.list[0].list.Count)), true),
        ["panorama"] = done => ModelInfo.GetPanorama(kv => done(Of(kv, v => v.list[1].product_ids[0])), true),
        ["panorama_title"] = done => ModelInfo.GetPanoramaTitle("1", kv => done(Of(kv, v => v.title))),
        ["panorama_delete"] = done => ModelInfo.OnPanoramaDeleted("2", kv => ModelInfo.GetPanorama(list => done(Of(list, v => v.list.Count)))),
        ["xguest"] = done => ModelInfo.GetGuest(kv => done(Of(kv, v => v.list[1].guest_name)), true),
        ["add_xguest"] = done => ModelInfo.OnAddGuest("Wang Wu", "13900000009", true, kv => ModelInfo.GetGuest(list =>
            done(Of(list, v => v.list[2].guest_name + "|" + v.list[2].guest_mobile + "|" + v.list[2].IsMale())))),
        ["analysis_login"] = done => ModelInfo.OnAnalysisLogin(kv => done(Of(kv, v => v.errmsg))),
    };

    static void LogIn(TestApp app)
    {
        // Logs in as demo without a callback, then runs frames so the token is in place before any
        // request is made.
        ModelManager.OnLogin("demo", "123456", false, null);
        app.Frames();
    }

    /// <summary>
    /// Runs the call, asserts that it reported exactly once and gives what it reported.
    /// </summary>
    static T Once<T>(TestApp app, Action<Action<T>> call)
    {
        // Collecting every answer, instead of keeping the last one, lets Assert.Single fail when a
        // callback fires twice or never.
        List<T> answers = new List<T>();
        call(answers.Add);
        // Answers can arrive during frames, so the frames run before the answers are counted.
        app.Frames();
        return Assert.Single(answers);
    }

    [Theory]
    [InlineData("official_info", "13800000000")]
    [InlineData("official_resource_dir", "/files/")]
    [InlineData("company_info", "1 Ceramic Road, Foshan")]
    [InlineData("store_info", "8 Tile Street, Foshan")]
    [InlineData("company_panorama", "2")]
    [InlineData("company_resource", "4")]
    [InlineData("company_resource_category", "Honours")]
    [InlineData("goods_class", "2")]
    [InlineData("goods_common", "5")]
    [InlineData("goods_favorite", "2")]
    [InlineData("paving_type", "3")]
    [InlineData("seam", "#000000")]
    [InlineData("house_type", "3")]
    [InlineData("style_type", "Nordic")]
    [InlineData("room_type", "3")]
    [InlineData("house_scene", "Garden apartment")]
    [InlineData("room_scene", "2")]
    [InlineData("soft_outfit", "2")]
    [InlineData("hotspot", "2")]
    [InlineData("panorama", "2")]
    [InlineData("panorama_title", "Living room 2")]
    [InlineData("panorama_delete", "1")]
    [InlineData("xguest", "Han Meimei")]
    [InlineData("add_xguest", "Wang Wu|13900000009|True")]
    [InlineData("analysis_login", "ok")]
    public void EachOperationPostsItsRequestAndReadsTheAnswer(string operation, string expected)
    {
        using (TestApp app = new TestApp(false))
        {
            LogIn(app);
            // Once requires the case's call to answer exactly once, and the reduced string must
            // match, so a failed request would read as "failed: " plus its message.
            Assert.Equal(expected, Once<string>(app, Calls[operation]));
        }
    }

    /// <summary>
    /// Adds a guest through the server's HTTP API with a token of its own, so the server changes
    /// while the app's kept guest list does not.
    /// </summary>
    static void AddGuestFromAnotherDevice(TestApp app)
    {
        using (HttpClient http = new HttpClient())
        {
            Func<string, string, LitJson.JsonData> post = (path, json) => LitJson.JsonMapper.ToObject(http.PostAsync(app.Server.BaseUrl + path,
                new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);
            string token = (string)post("/token", "{\"account\":\"demo\",\"password\":\"" + CryptographyUtility.EncryptMD5("123456") + "\"}")["data"]["access_token"];
            // An errcode of 0 confirms that the server accepted the guest.
            Assert.Equal(0, (int)post("/add_xguest", "{\"access_token\":\"" + token + "\",\"guest_name\":\"Zhao\",\"guest_mobile\":\"1\"}")["errcode"]);
        }
    }

    [Fact]
    public void KeptAnswerHoldsUntilAFreshRequestOrSync()
    {
        using (TestApp app = new TestApp(false))
        {
            LogIn(app);
            // guests reads the guest count; passing true sends the request to the server.
            Func<bool, int> guests = fresh => Once<int>(app, done => ModelInfo.GetGuest(kv => done(kv.Value.list.Count), fresh));
            Assert.Equal(2, guests(false));
            AddGuestFromAnotherDevice(app);
            // The non-fresh read still returns the kept 2, although the server now holds 3.
            Assert.Equal(2, guests(false));
            // A fresh read fetches 3 and keeps that answer.
            Assert.Equal(3, guests(true));
            AddGuestFromAnotherDevice(app);
            // The second outside add goes unseen as well: 3 is kept while the server holds 4.
            Assert.Equal(3, guests(false));
            // OnSync refreshes the kept answers, so the next non-fresh read sees 4.
            ModelManager.OnSync(null);
            app.Frames();
            Assert.Equal(4, guests(false));
        }
    }

    [Fact]
    public void FailedRequestsReportOnceWithTheirMessageAndKeptAnswersServeOffline()
    {
        using (TestApp app = new TestApp(false))
        {
            // Before any login, the request reports failure once with the message checked below.
            var noLogin = Once<KeyValuePair<bool, CompanyInfoResponseModel>>(app, done => ModelInfo.GetCompanyInfo(done, true));
            Assert.Equal((false, "请先登录！"), (noLogin.Key, noLogin.Value.errmsg));
            // A wrong password reports failure through OnLogin's callback, carrying the server's
            // message.
            var wrong = Once<KeyValuePair<bool, TokenResponseModel>>(app, done => ModelManager.OnLogin("demo", "654321", false, done));
            Assert.Equal((false, "wrong account or password"), (wrong.Key, wrong.Value.errmsg));

            LogIn(app);
            Assert.True(Once<KeyValuePair<bool, StoreInfoResponseModel>>(app, done => ModelInfo.GetStoreInfo(done, true)).Key);
            Assert.True(Once<KeyValuePair<bool, OfficialInfoResponseModel>>(app, done => ModelInfo.GetOfficialInfo(done, true)).Key);
            // With the server stopped, a fresh request fails and still carries a non-empty
            // message.
            app.Server.Stop();
            var stopped = Once<KeyValuePair<bool, StoreInfoResponseModel>>(app, done => ModelInfo.GetStoreInfo(done, true));
            Assert.False(stopped.Key);
            Assert.False(string.IsNullOrEmpty(stopped.Value.errmsg));

            // A non-fresh call answers from the address kept by the earlier successful request,
            // even with the server stopped.
            var kept = Once<KeyValuePair<bool, StoreInfoResponseModel>>(app, done => ModelInfo.GetStoreInfo(done, false));
            Assert.Equal((true, "8 Tile Street, Foshan"), (kept.Key, kept.Value.address));

            // Both paths are saved before Host.Reset and set back after it, so the reset app reads
            // the same folders. The official info kept there then answers from disk while the
            // server is still stopped.
            string data = Application.persistentDataPath, settings = Application.streamingAssetsPath;
            Host.Reset();
            Application.persistentDataPath = data;
            Application.streamingAssetsPath = settings;
            var onDisk = Once<KeyValuePair<bool, OfficialInfoResponseModel>>(app, done => ModelInfo.GetOfficialInfo(done, false));
            Assert.Equal((true, "13800000000"), (onDisk.Key, onDisk.Value.contact));
        }
    }

    [Fact]
    public void AccountsStayTrialUntilTheServerMakesThemOfficial()
    {
        using (TestApp app = new TestApp(false))
        {
            // isTrial fetches the current token and asks it whether the account is a tryout
            // account.
            Func<bool> isTrial = () => Once<KeyValuePair<bool, TokenResponseModel>>(app, ModelInfo.GetToken).Value.IsTryoutAccount();
            LogIn(app);
            Assert.True(isTrial());
            // A sync followed by a fresh login leaves the account trial.
            ModelManager.OnSync(null);
            app.Frames();
            LogIn(app);
            Assert.True(isTrial());
            // MakeOfficial changes the server, but the token from the earlier login still reports
            // trial until the next login.
            Assert.True(app.Server.MakeOfficial("demo"));
            Assert.True(isTrial());
            LogIn(app);
            Assert.False(isTrial());
        }
    }
}
