/*
 * Tests the panorama screens of an official account. The full-shot list is checked for its counts,
 * search, space filter, download, delete and open. Further tests cover a list cell reused for
 * another panorama, and an opened panorama's menu, materials, QR code, shares and VR. The last
 * test covers the house hotspot map reached from the interaction scene. OpenPanoramaList makes
 * demo official, logs in and opens the list, and Tap taps a menu entry by its child index.
 */
using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The panorama list, an opened panorama, the scene hotspot view.
/// </summary>
public class PanoramaTests
{
    const string List = "FullShotListView/_fullShotList/";

    static void OpenPanoramaList(TestApp app)
    {
        // Home shows the full-shot entry to an official account only, so the account is made
        // official before login.
        app.Server.MakeOfficial("demo");
        app.Login();
        app.Wait(1.5f);
        app.Click("HomeView/_fullShot");
    }

    static void Tap(TestApp app, string parent, int child)
    {
        // Taps the child at the given index under the parent, then runs frames so the tap's effect
        // applies.
        ShowroomScene.Tap(app.Find(parent).transform.GetChild(child).gameObject);
        app.Frames();
    }

    [Fact]
    public void PanoramaListCountsSearchesFiltersDownloadsDeletesAndOpens()
    {
        using (TestApp app = new TestApp())
        {
            OpenPanoramaList(app);
            // The two counters start at 3 and 2; the delete below takes the second one to 1.
            Assert.Equal("3", app.Text("FullShotListView/_allSpace"));
            Assert.Equal("2", app.Text("FullShotListView/_allFullShot"));

            // Search ignores case: BED finds Bedroom 1 alone, and clearing the text shows both
            // panoramas again.
            app.Type("FullShotListView/_search/_input", "BED");
            Assert.Equal("Bedroom 1", app.Text(List + "Item0/_name"));
            Assert.False(app.IsShown(List + "Item1"));
            app.Type("FullShotListView/_search/_input", "");
            Assert.True(app.IsShown(List + "Item1"));

            app.Click("FullShotListView/_openMenu");
            Assert.Equal(3, app.Find("FullShotListView/_menu/_styleParent").transform.childCount);
            // The first space entry filters the list down to Living room 1.
            Tap(app, "FullShotListView/_menu/_spaceParent", 0);
            Assert.Equal("Living room 1", app.Text(List + "Item0/_name"));
            Assert.False(app.IsShown(List + "Item1"));

            // Downloading clears the cell's not-downloaded mark and writes the sky faces into
            // PanoramaImageDirectory.
            app.Click(List + "Item0/_downloadBtn");
            Assert.False(app.IsShown(List + "Item0/_noDownload"));
            Assert.True(File.Exists(AppConfig.PanoramaImageDirectory + "sky_front.png"));

            // _delete turns on delete mode, in which a cell's own delete button removes that
            // panorama and lowers the count from 2 to 1.
            app.Click("FullShotListView/_delete");
            app.Click(List + "Item0/_delete");
            Assert.Equal("1", app.Text("FullShotListView/_allFullShot"));
            Assert.False(app.IsShown(List + "Item0"));

            // Adding a space asks for confirmation, then opens a tel: link to 13800000000.
            app.Click("FullShotListView/_addSpace");
            app.Click("Confirm/_confirm");
            Assert.Contains("tel:13800000000", Application.OpenedURLs);

            // The second space entry filters the list to Bedroom 1.
            Tap(app, "FullShotListView/_menu/_spaceParent", 1);
            // Delete mode is still on: the first tap only leaves it.
            app.Click(List + "Item0");
            Assert.False(app.IsShown("FullShotView"));
            app.Click(List + "Item0");
            Assert.True(app.IsShown("FullShotView"));
            // Opening a panorama fades the list panel to alpha 0 and sets
            // Manager._currentPanorama.
            Assert.Equal(0f, app.Get<UIPanel>("FullShotListView").alpha);
            Assert.Equal("Bedroom 1", Manager._currentPanorama.name);
        }
    }

    [Fact]
    public void ACellRefilledWithAnotherPanoramaShowsItsOwnDownloadAndBorderAndATapOpensTheTappedOne()
    {
        using (TestApp app = new TestApp())
        {
            OpenPanoramaList(app);
            app.Click(List + "Item0/_downloadBtn");
            // Both panoramas share their faces: with one gone, neither is downloaded.
            File.Delete(AppConfig.PanoramaImageDirectory + "sky_front.png");
            app.Type("FullShotListView/_search/_input", "BED");
            // The cell refilled by the search shows its new panorama's not-downloaded state and
            // download button.
            Assert.True(app.IsShown(List + "Item0/_noDownload") && app.IsShown(List + "Item0/_downloadBtn"));

            app.Click(List + "Item0");
            app.Click("FullShotView/_back");
            // The cell of the opened panorama gets a border; when the same cell is refilled with
            // Living room 1, the border is gone.
            Assert.True(app.IsShown(List + "Item0/_border"));
            app.Type("FullShotListView/_search/_input", "LIV");
            Assert.Equal("Living room 1", app.Text(List + "Item0/_name"));
            Assert.False(app.IsShown(List + "Item0/_border"));

            // A tap while a search is on its way opens the tapped panorama, whatever the cell shows next.
            File.Delete(AppConfig.PanoramaImageDirectory + "sky_front.png");
            // The value is set with no frames run before the tap, so the cell still holds Living
            // room 1 when it is tapped.
            app.Get<UIInput>("FullShotListView/_search/_input").value = "BED";
            ShowroomScene.Tap(app.Find(List + "Item0"));
            app.Frames();
            Assert.Equal("Living room 1", Manager._currentPanorama.name);
        }
    }

    [Fact]
    public void OpenedPanoramaShowsItsMenuMaterialsQRCodeVRAndShares()
    {
        const string view = "FullShotView/";
        using (TestApp app = new TestApp())
        {
            // Android and gyroscope support are set before the view opens, and the VR button is
            // then expected; the gyroscope flag is put back in the finally block.
            Application.platform = RuntimePlatform.Android;
            SystemInfo.supportsGyroscope = true;
            try
            {
                OpenPanoramaList(app);
                app.Click(List + "Item0");
                Assert.True(app.IsShown(view + "_wechat") && app.IsShown(view + "_VR") && app.IsShown(view + "_details"));

                // Each click switches the menu button's label between its two texts.
                app.Click(view + "_openMenu");
                Assert.Equal("隐藏", app.Text(view + "_openMenu/Label"));
                app.Click(view + "_openMenu");
                Assert.Equal("显示", app.Text(view + "_openMenu/Label"));

                app.Click(view + "_details");
                Assert.True(app.IsShown(view + "_materialListPanel/_panel"));
                Assert.Equal("Oak plank", app.Text(view + "_materialListPanel/_productList/Item1/_name"));
                Assert.Equal("White", app.Text(view + "_materialListPanel/_seams"));

                app.Click(view + "_QRCode");
                app.Click(view + "_shareQRCode/_sure");
                // Saving the QR code writes exactly one jpg into the album directory.
                Assert.Single(Directory.GetFiles(ShareManager.AlbumDirectory, "*.jpg"));

                app.Click(view + "_wechat");
                app.Click(view + "_qq");
                // Each share is recorded as platform, page URL and title joined by bars, in the
                // order of the clicks.
                string page = app.Server.BaseUrl + "/files/pano1.html|Living room 1";
                Assert.Equal(new[] { "WeChatFriend|" + page, "QQ|" + page }, ShareSDKStandIn.Shared);

                app.Click(view + "_VR");
                Assert.True(app.IsShown("VRView"));
                // VR hides the panorama view by setting its panel alpha to 0, and going back sets
                // it to 1 again.
                Assert.Equal(0f, app.Get<UIPanel>("FullShotView").alpha);
                app.Click("VRView/_back");
                Assert.False(app.IsShown("VRView"));
                Assert.Equal(1f, app.Get<UIPanel>("FullShotView").alpha);

                // Leaving the panorama replaces the skybox it had set.
                Material sky = RenderSettings.skybox;
                app.Click(view + "_back");
                Assert.True(app.IsShown("FullShotListView") && !app.IsShown("FullShotView"));
                Assert.NotSame(sky, RenderSettings.skybox);
            }
            finally
            {
                SystemInfo.supportsGyroscope = false;
            }
        }
    }

    [Fact]
    public void HouseThumbnailGrowsIntoItsHotspotMapAndBackClosesTheView()
    {
        const string view = "SceneHotSpotView/";
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_interaction");
            UITexture thumbnail = app.Get<UITexture>("SceneView/_houseList/Item0/_image");
            Assert.NotNull(thumbnail.mainTexture);
            app.Click("SceneView/_houseList/Item0");
            Assert.Equal("Garden apartment", app.Text(view + "_houseName"));
            Assert.Same(thumbnail.mainTexture, app.Get<UITexture>(view + "_mainTexture").mainTexture);
            // The tween's target x scale is 1600 divided by the thumbnail width, so the thumbnail
            // grows to 1600 units wide.
            Assert.Equal(1600f / thumbnail.width, app.Get<TweenScale>(view + "_mainTexTweenScale").to.x);
            Assert.True(app.IsShown(view + "Waiting"));

            app.Wait(1);
            // A second later, the grown texture and the waiting mark are gone and the house's
            // hotspot map is shown.
            Assert.False(app.IsShown(view + "_mainTexture") || app.IsShown(view + "Waiting"));
            Assert.True(app.IsShown(view + "_hotSpotObjParent/house1(Clone)"));

            app.Click(view + "_back");
            app.Wait(1);
            Assert.False(app.IsShown("SceneHotSpotView"));
            // Back hides the view after a second and leaves no UITexture under the hotspot parent.
            Assert.Null(app.Find(view + "_hotSpotObjParent").GetComponentInChildren<UITexture>());
        }
    }
}
