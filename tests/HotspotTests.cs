/*
 * Tests the room's hotspot markers through the interaction view's hotspot panel. Markers are
 * placed on screen from their world points, and a tap either shows the furniture's name or opens
 * the linked room. In edit mode a hotspot can be added, moved and deleted. Changes are verified
 * through ServerHotspots, which logs in with its own HttpClient and reads the hotspot list
 * straight from the server. The app's kept answers therefore play no part in those checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using LitJson;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The room's hotspots: markers over their points, what a tap on them opens, and editing them.
/// </summary>
public class HotspotTests
{
    /// <summary>
    /// Prefix of the hotspot panel; marker names such as Hotspot1 and controls such as _edit are
    /// appended to it.
    /// </summary>
    const string Panel = "InteractionView/HotspotPanel/";

    /// <summary>
    /// The living room's hotspots as the server has them, asked past the app and the answers it keeps.
    /// </summary>
    static List<HotspotItemModel> ServerHotspots(TestApp app)
    {
        using (HttpClient http = new HttpClient())
        {
            // Posts a JSON body to the given server path and returns the response's data member;
            // the blocking Result calls keep the helper synchronous.
            Func<string, string, JsonData> post = (path, json) => JsonMapper.ToObject(http.PostAsync(app.Server.BaseUrl + path,
                new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result)["data"];
            // The password is sent as its MD5 from CryptographyUtility, and the token is read from
            // data.access_token.
            string token = (string)post("/token", "{\"account\":\"demo\",\"password\":\"" + CryptographyUtility.EncryptMD5("123456") + "\"}")["access_token"];
            // The first entry of the answer holds the list, which is written back to JSON and
            // mapped onto HotspotItemModel.
            return JsonMapper.ToObject<List<HotspotItemModel>>(post("/hotspot", "{\"access_token\":\"" + token + "\"}")[0]["list"].ToJson());
        }
    }

    [Fact]
    public void MarkersFollowTheCameraAndATapNamesTheFurnitureOrOpensTheLinkedRoom()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            Assert.Equal("To the bedroom", app.Text(Panel + "Hotspot1/_name"));
            // The add-navigation button stays hidden until edit mode is turned on.
            Assert.False(app.IsShown(Panel + "_addNavigation"));
            // Looking along +z, the sofa (2, -1, 8) is ahead, right and below; the door (8, 0, 2) is out of view.
            Assert.False(app.IsShown(Panel + "Hotspot1"));
            Vector3 sofa = app.Find(Panel + "Hotspot2").transform.localPosition;
            Assert.True(sofa.x > 0 && sofa.y < 0);
            app.Click(Panel + "Hotspot2");
            Assert.Equal("Sofa", app.Text("Toast/_text"));

            // Turning the camera 90 degrees about y makes it look along +x. The door at (8, 0, 2)
            // is then ahead, left of centre and level, so its marker has x below 0 and y near 0.
            // The sofa is now out of view.
            Camera.main.transform.Rotate(0, 90, 0);
            // One frame lets the markers follow the new rotation.
            app.Frames(1);
            Assert.False(app.IsShown(Panel + "Hotspot2"));
            Vector3 door = app.Find(Panel + "Hotspot1").transform.localPosition;
            Assert.True(door.x < 0 && Mathf.Abs(door.y) < 0.001f);

            // Tapping the navigation marker loads Bedroom in the same InteractionView instance.
            // SceneView stays hidden, and the old room's markers are removed.
            app.Click(Panel + "Hotspot1");
            app.Wait(1);
            Assert.Equal("Bedroom", AppConfig.CurrentRoomSceneInstance.name);
            Assert.Same(app.Get<InteractionViewModel>("InteractionView"), InteractionViewModel._Instance);
            Assert.False(app.IsShown("SceneView"));
            Assert.Null(ShowroomScene.Find(Panel + "Hotspot1"));
        }
    }

    [Fact]
    public void EditingAddsLinksMovesAndDeletesAHotspotOnTheServer()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            // Saved on a device whose numbers take a decimal comma, read back on one whose take a point.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // Swaps the invariant culture's separators: a comma marks decimals and a point marks
            // groups.
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            app.Click(Panel + "_edit");
            // The hotspot is added with the pointer at the screen centre, and the height it is
            // saved with is "0".
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            app.Click(Panel + "_addNavigation");
            // The target list offers only Bedroom; no second item exists.
            Assert.Equal("Bedroom", app.Text(Panel + "_targetList/Item0"));
            Assert.Null(ShowroomScene.Find(Panel + "_targetList/Item1"));
            app.Click(Panel + "_targetList/Item0");
            Assert.False(app.IsShown(Panel + "_targetList"));
            // The new hotspot gets id 1000 and is saved as type 0, linked to room scene 2.
            Assert.Equal("Bedroom", app.Text(Panel + "Hotspot1000/_name"));
            HotspotItemModel saved = ServerHotspots(app).Find(h => h.id == "1000");
            Assert.Equal(new[] { "0", "Bedroom", "2", "0" }, new[] { saved.type, saved.name, saved.hotspot_room_scene_id, saved.world_position_y });

            GameObject marker = app.Find(Panel + "Hotspot1000");
            // The pointer is set to the top edge before the drag; afterwards both the saved
            // world_position_y and the marker's local y are above zero.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height, 0);
            RoomTests.Drag(app, marker, new Vector2(Screen.width / 4f, Screen.height / 2f));
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.True(float.Parse(ServerHotspots(app).Find(h => h.id == "1000").world_position_y) > 0);
            Vector3 moved = marker.transform.localPosition;
            Assert.True(moved.y > 0);
            // A tap at this point leaves the living room loaded instead of opening Bedroom.
            app.Click(Panel + "Hotspot1000");
            Assert.Equal("Living room", AppConfig.CurrentRoomSceneInstance.name);

            // The room opened again shows the hotspot where it was left.
            app.Click("InteractionView/_back");
            // Reopening the room from the list rebuilds the markers, and the moved one returns at
            // exactly its moved local position.
            app.Click("SceneView/_roomList/Item0");
            Assert.Equal(moved, app.Find(Panel + "Hotspot1000").transform.localPosition);
            // After the reload the delete button is hidden until edit mode is turned on again.
            Assert.False(app.IsShown(Panel + "Hotspot1000/_delete"));
            app.Click(Panel + "_edit");
            app.Click(Panel + "Hotspot1000/_delete");
            Assert.Null(ShowroomScene.Find(Panel + "Hotspot1000"));
            // Only the two hotspots the server started with remain, in their original order.
            Assert.Equal(new[] { "1", "2" }, ServerHotspots(app).ConvertAll(h => h.id));
            CultureInfo.CurrentCulture = culture;
        }
    }
}
