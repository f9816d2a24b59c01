using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The 2D share view of the paved room.
/// </summary>
public class ShareTests
{
    /// <summary>
    /// Opens the living room, paves two of its areas with the first product in the first pattern and
    /// captures the room into the share view.
    /// </summary>
    static void ShareThePavedRoom(TestApp app)
    {
        app.Login();
        app.Click("HomeView/_interaction");
        app.Click("SceneView/_roomList/Item0");
        app.Click("InteractionView/ProductPanel/_productList/Item0");
        app.Click("InteractionView/PavePanel/_open");
        app.Click("InteractionView/PavePanel/_grid/_pavingPrefab(Clone)");
        foreach (string area in new[] { "DM_1", "QM_1" })
        {
            // The two areas tapped here are the two rows the share view is expected to list.
            ShowroomScene.Tap(GameObject.Find(area));
            app.Frames();
        }
        app.Click("InteractionView/_share");
        app.Click("InteractionView/_fullShot/_share2D");
    }

    [Fact]
    public void ShareViewListsThePavedAreasAndSharesTheCapture()
    {
        using (TestApp app = new TestApp())
        {
            Application.platform = RuntimePlatform.Android;
            ShareThePavedRoom(app);
            Assert.True(app.IsShown("ShareView"));
            Transform rows = app.Find("ShareView/_parent").transform;
            Assert.Equal(2, rows.childCount);
            Assert.Equal("Whole tile", app.Text("ShareView/_parent/_materialInfo(Clone)/_passPaveAndProduct/_pave/_name"));
            Assert.Equal(1060, app.Get<UISprite>("ShareView/_SchemeFg").height);

            app.Click("ShareView/_Share");
            Assert.True(app.IsShown("ShareView/_ShareWay"));
            // While the share-way panel is open, the Share button's collider is off, and it comes
            // back once the share to the album finishes, as checked further down.
            Assert.False(app.Get<BoxCollider>("ShareView/_Share").enabled);
            // A white background makes the corner pixel's blue channel near 1, which the 0.98
            // check below relies on to tell that the capture shows the camera's render.
            Camera.main.backgroundColor = Color.white;
            app.Click("ShareView/_ShareToAlbum");
            Texture2D capture = new Texture2D(2, 2);
            // Assert.Single also requires the album directory to hold exactly one jpg after this
            // share.
            capture.LoadImage(File.ReadAllBytes(Assert.Single(Directory.GetFiles(ShareManager.AlbumDirectory, "*.jpg"))));
            Assert.Equal(new[] { 1728, 486 }, new[] { capture.width, capture.height });
            Assert.True(capture.GetPixel(0, 0).b > 0.98f, "the capture is not of the screen");
            Assert.True(app.IsShown("ShareView/_TopGroup"));
            Assert.True(app.Get<BoxCollider>("ShareView/_Share").enabled);

            app.Click("ShareView/_ShareToWeChat");
            app.Click("ShareView/_ShareToQQ");
            Assert.Equal(2, ShareSDKStandIn.Shared.Count);
            Assert.StartsWith("WeChatFriend|" + Application.persistentDataPath, ShareSDKStandIn.Shared[0]);
            Assert.True(File.Exists(ShareSDKStandIn.Shared[1].Split('|')[1]));
            // A big image with the details runs down to _Bottom at twice the size.
            app.Click("ShareView/_IsBigImage");
            app.Click("ShareView/_IsDetailedInfo");
            app.Click("ShareView/_ShareToQQ");
            capture.LoadImage(File.ReadAllBytes(ShareSDKStandIn.Shared[2].Split('|')[1]));
            // Against the first capture, the width is 3456 = 2 × 1728 while the height is 1944 = 4
            // × 486, so the height grows beyond the doubling.
            Assert.Equal(new[] { 3456, 1944 }, new[] { capture.width, capture.height });

            app.Click("ShareView/_Back");
            // _Back closes the share view and returns to the interaction view it was opened from.
            Assert.True(app.IsShown("InteractionView") && !app.IsShown("ShareView"));
        }
    }
}
