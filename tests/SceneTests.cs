/*
 * Logs in, opens SceneView, and follows room and house scenes through download, opening, closing
 * and failure, checking the AppConfig directories and which views are shown. Answer turns the
 * models' callback calls into return values by capturing the value and then running frames.
 * Stopping and restarting app.Server on the same port stands for the server going away and coming
 * back with changed data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// Room scenes, house scenes and hotspots.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// If the callback has not run by the end of app.Frames, the result stays default(T), such as
    /// null or false.
    /// </summary>
    static T Answer<T>(TestApp app, System.Action<System.Action<T>> call)
    {
        T result = default(T);
        call(value => result = value);
        app.Frames();
        return result;
    }

    [Fact]
    public void RoomSceneDownloadsOpensAndClosesKeepingItsThumbnailAndOpenTime()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_interaction");
            Assert.Equal("Living room", app.Text("SceneView/_roomList/Item0/_name"));
            Assert.Equal("Bedroom", app.Text("SceneView/_roomList/Item1/_name"));
            // Before any download, the list shows a thumbnail 4 pixels wide.
            Assert.Equal(4, app.Get<UITexture>("SceneView/_roomList/Item1/_image").mainTexture.width);
            string asset = AppConfig.RoomAssetDirectory + "bedroom_v1.json";
            Assert.False(File.Exists(asset));

            app.Click("SceneView/_roomList/Item1");
            // The first open downloads the versioned asset file.
            Assert.True(File.Exists(asset));
            Assert.True(app.IsShown("InteractionView"));
            Assert.False(app.IsShown("SceneView"));
            Assert.Equal("woshi01", AppConfig.RoomSceneMeshRoot.name);
            RoomSceneItemModel room = AppConfig.CurrentRoomSceneInstance;
            Assert.True(room.GetRecentOpenTimestamp() > 0);
            // Opening a room stamps its own open time and that of house scene "1".
            Assert.True(ClientInfo.FindScene(SceneType.HouseScene, "1").RecentOpenTimestamp > 0);

            app.Click("InteractionView/_back");
            Assert.True(app.IsShown("SceneView"));
            Assert.Null(ShowroomScene.Find("InteractionView"));
            // Back destroys InteractionView and empties RoomRoot.
            Assert.Equal(0, AppConfig.RoomRoot.childCount);
            Assert.True(File.Exists(AppConfig.ClientRoomSceneDataDirectory + "2.jpg"));
            Assert.Equal(Screen.width, Answer<Texture2D>(app, room.GetThumbnail).width);
            // Closing saves 2.jpg as a screen-wide thumbnail, which both the model and the list
            // now return.
            Assert.Equal(Screen.width, app.Get<UITexture>("SceneView/_roomList/Item1/_image").mainTexture.width);
        }
    }

    [Fact]
    public void RoomWhoseVersionTheServerRaisedDownloadsTheNewVersionBeforeItOpens()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_interaction");
            app.Click("SceneView/_roomList/Item0");
            app.Click("InteractionView/_back");
            app.Click("SceneView/_back");
            // Opening once leaves the version 1 file in the asset directory.
            Assert.True(File.Exists(AppConfig.RoomAssetDirectory + "living_v1.json"));

            // The server starts again with the living room's version raised to 2.
            string source = Path.Combine(System.AppContext.BaseDirectory, "data");
            // The changed server data sits next to persistentDataPath; files is linked rather than
            // copied, and only the living room's version in store.json goes from 1 to 2.
            string raised = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "server");
            Directory.CreateDirectory(raised);
            Directory.CreateSymbolicLink(Path.Combine(raised, "files"), Path.Combine(source, "files"));
            File.WriteAllText(Path.Combine(raised, "store.json"), File.ReadAllText(Path.Combine(source, "store.json"))
                .Replace("\"living.json\",\"use_num\":\"0\",\"version\":\"1\"", "\"living.json\",\"use_num\":\"0\",\"version\":\"2\""));
            app.Server.Stop();
            app.Server.Start(new System.Uri(app.Server.BaseUrl).Port, raised);
            // Quitting and logging in again, then ModelManager.OnSync with frames, lets the app
            // take in the raised version.
            app.Click("HomeView/_more");
            app.Click("MoreView/_Quit");
            app.Click("Confirm/_confirm");
            app.Login();
            ModelManager.OnSync(null);
            app.Frames();

            app.Click("HomeView/_interaction");
            app.Click("SceneView/_roomList/Item0");
            Assert.True(app.IsShown("InteractionView"));
            Assert.Equal("2", AppConfig.CurrentRoomSceneInstance.version);
            Assert.True(File.Exists(AppConfig.RoomAssetDirectory + "living_v2.json"));
            // The open fetches version 2 and removes the version 1 file.
            Assert.False(File.Exists(AppConfig.RoomAssetDirectory + "living_v1.json"));
        }
    }

    [Fact]
    public void RoomOrHouseWhoseDownloadFailsClosesLoadingAndShowsTheToast()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_interaction");
            app.Server.Stop();
            app.Click("SceneView/_roomList/Item1");
            Assert.False(app.IsShown("Loading"));
            Assert.Equal("场景加载失败！", app.Text("Toast/_text"));
            // A failed room download closes loading, shows the toast and stays on SceneView.
            Assert.False(app.IsShown("InteractionView"));

            app.Wait(2.5f);
            app.Click("SceneView/_houseList/Item0");
            Assert.False(app.IsShown("Loading"));
            // A failed house download also closes loading and shows a toast.
            Assert.True(app.IsShown("Toast"));
        }
    }

    [Fact]
    public void HouseSceneDownloadsItsRoomsAndGrowsIntoItsHotspotMapWhoseRoomsOpen()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_interaction");
            Assert.Equal("Garden apartment", app.Text("SceneView/_houseList/Item0/_name"));
            // Like rooms, houses show a 4-pixel thumbnail before download.
            Assert.Equal(4, app.Get<UITexture>("SceneView/_houseList/Item0/_image").mainTexture.width);
            // Single also checks that the test data holds exactly one house.
            HouseSceneItemModel house = Answer<List<HouseSceneItemModel>>(app, ModelManager.GetAllHouseScenes).Single();
            Assert.False(Answer<bool>(app, house.IsDownloaded));
            Assert.Equal("98m² - Modern - Two bedrooms", Answer<string>(app, house.GetDisplayName));

            app.Click("SceneView/_houseList/Item0");
            app.Wait(1.5f);
            // After the 1.5-second wait, the hotspot view shows the house prefab with its woshi01
            // room, and _mainTexture is hidden.
            Assert.True(app.IsShown("SceneHotSpotView"));
            Assert.Equal("Garden apartment", app.Text("SceneHotSpotView/_houseName"));
            Assert.True(app.IsShown("SceneHotSpotView/_hotSpotObjParent/house1(Clone)/woshi01"));
            Assert.False(app.IsShown("SceneHotSpotView/_mainTexture"));
            // Opening the house marks it as downloaded.
            Assert.True(Answer<bool>(app, house.IsDownloaded));

            app.Click("SceneHotSpotView/_hotSpotObjParent/house1(Clone)/keting01");
            Assert.True(app.IsShown("InteractionView"));
            Assert.False(app.IsShown("SceneHotSpotView") || app.IsShown("SceneView"));
            Assert.Equal("keting01", AppConfig.RoomSceneMeshRoot.name);
            // Clicking the keting01 hotspot opens that room as the Living room scene and hides
            // both list views.
            Assert.Equal("Living room", AppConfig.CurrentRoomSceneInstance.name);
        }
    }

    [Fact]
    public void HouseOpensWhenItsRoomsWereDownloadedBeforeAndGrowsAgainAfterAFailedMap()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_interaction");
            for (int i = 0; i < 2; i++)
            {
                app.Click("SceneView/_roomList/Item" + i);
                app.Click("InteractionView/_back");
            }
            app.Server.Stop();
            app.Click("SceneView/_houseList/Item0");
            // With the server away, the house still opens from the rooms downloaded earlier but
            // shows a toast, and its hotspot view is left with back.
            Assert.True(app.IsShown("Toast"));
            app.Wait(1.5f);
            app.Click("SceneHotSpotView/_back");
            app.Wait(1.5f);
            app.Server.Start(new System.Uri(app.Server.BaseUrl).Port, Path.Combine(System.AppContext.BaseDirectory, "data"));

            app.Click("SceneView/_houseList/Item0");
            // Once the server is back, the house prefab is not shown right away but appears after
            // 1.5 seconds.
            Assert.False(app.IsShown("SceneHotSpotView/_hotSpotObjParent/house1(Clone)"));
            app.Wait(1.5f);
            Assert.True(app.IsShown("SceneHotSpotView/_hotSpotObjParent/house1(Clone)"));
        }
    }
}
