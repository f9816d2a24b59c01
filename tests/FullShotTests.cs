/*
 * Drives the room's full-shot share through the app's UI. A 720 panorama is named, saved and
 * shared to WeChat, and a 2D capture opens the share view. A further test shows what happens when
 * every panorama slot is taken: a trial account overwrites an existing panorama, while an official
 * one is sent to the panorama list. Each test builds its own TestApp and opens the first room with
 * RoomTests helpers. Results are checked against the server's list, which Panoramas reads back
 * through ModelManager.
 */
using System.Collections.Generic;
using System.Linq;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The room's full-shot share and its trial-account branch.
/// </summary>
public class FullShotTests
{
    /// <summary>
    /// Path prefix of the full-shot panel under InteractionView; lookups append a child name such
    /// as _share720 or _input to it.
    /// </summary>
    const string Shot = "InteractionView/_fullShot/";

    /// <summary>
    /// Hands ModelManager.GetPanoramas a callback that stores the list, then runs frames so an
    /// answer can arrive; if the callback has not run by then, the result is still null.
    /// </summary>
    static List<PanoramaItemModel> Panoramas(TestApp app)
    {
        List<PanoramaItemModel> list = null;
        ModelManager.GetPanoramas(l => list = l, "0", "0", string.Empty);
        app.Frames();
        return list;
    }

    [Fact]
    public void PanoramaOfTheRoomIsSavedAndSharedAndA2DCaptureOpensTheShareView()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            RoomTests.TapProduct(app, "Oak plank");
            RoomTests.Tap(app, RoomTests.Area("DM/DM_1"));
            // Hides the result panel first, so the later IsShown check proves that _sureShare
            // showed it rather than some earlier state.
            app.Find(Shot + "_share").SetActive(false);

            app.Click("InteractionView/_share");
            app.Click(Shot + "_share720");
            // The name input comes prefilled with a default title, which the next step replaces.
            Assert.Equal("Living room 2", app.Get<UIInput>(Shot + "_input").value);
            app.Type(Shot + "_input", "Oak living room");
            app.Click(Shot + "_sureShare");
            Assert.True(app.IsShown(Shot + "_share"));
            Assert.Equal("全景已生成！", app.Text(Shot + "_shareTotitle"));
            PanoramaItemModel saved = Panoramas(app).Single(p => p.name == "Oak living room");
            // The saved panorama records only the one product id applied in the room above.
            Assert.Equal(new[] { "3" }, saved.product_ids);

            app.Click(Shot + "_wechat");
            // Exactly one share is recorded, and its text carries the URL of the panorama just
            // saved.
            Assert.Single(ShareSDKStandIn.Shared);
            Assert.Contains(saved.panorama_url, ShareSDKStandIn.Shared[0]);

            // A red background makes the capture checkable: GetPixel(0, Screen.height - 1) reads
            // the top-left pixel, because texture rows count up from the bottom.
            Camera.main.backgroundColor = new Color(1, 0, 0, 1);
            app.Click("InteractionView/_share");
            app.Click(Shot + "_share2D");
            Assert.True(app.IsShown("ShareView"));
            Texture2D capture = (Texture2D)app.Get<UITexture>("ShareView/_SceneImage").mainTexture;
            Assert.Equal(Screen.width, capture.width);
            Assert.Equal(new Color(1, 0, 0, 1), capture.GetPixel(0, Screen.height - 1));
            // Once the capture is taken, the camera no longer renders into a target texture, and
            // the room root is hidden behind the share view.
            Assert.Null(Camera.main.targetTexture);
            Assert.False(AppConfig.RoomRoot.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Opens the 720 share, saves a panorama under the given name and leaves the result panel open.
    /// </summary>
    static void Generate(TestApp app, string name)
    {
        app.Click("InteractionView/_share");
        app.Click(Shot + "_share720");
        // Confirms the prompt only when it is shown, so the same helper works whether or not the
        // slots are already full.
        if (app.IsShown("Confirm")) app.Click("Confirm/_confirm");
        app.Type(Shot + "_input", name);
        app.Click(Shot + "_sureShare");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FullPanoramaSlotsLetATrialOverwriteAndSendOthersToTheList(bool official)
    {
        using (TestApp app = new TestApp())
        {
            // Makes the demo account official before the room opens; without this call the account
            // stays trial.
            if (official) app.Server.MakeOfficial("demo");
            RoomTests.OpenRoom(app, 0);
            Generate(app, "Third");
            // After this generate the server list holds three panoramas, which fills every slot
            // for the next attempt.
            Assert.Equal(3, Panoramas(app).Count);
            app.Click(Shot + "_closeShareTo");

            app.Click("InteractionView/_share");
            app.Click(Shot + "_share720");
            // With the slots full, another 720 share asks for confirmation before going on.
            Assert.True(app.IsShown("Confirm"));
            app.Click("Confirm/_confirm");
            // An official account is taken to the panorama list with the room hidden, and going
            // back restores both the interaction view and the room.
            if (official)
            {
                Assert.True(app.IsShown("FullShotListView"));
                Assert.False(AppConfig.RoomRoot.gameObject.activeSelf);
                app.Click("FullShotListView/_back");
                Assert.True(app.IsShown("InteractionView") && AppConfig.RoomRoot.gameObject.activeSelf);
                return;
            }
            app.Type(Shot + "_input", "Fourth");
            app.Click(Shot + "_sureShare");
            List<PanoramaItemModel> list = Panoramas(app);
            // A trial account overwrites instead: the count stays at three, Fourth is present and
            // panorama 1 is gone.
            Assert.Equal(3, list.Count);
            Assert.Contains(list, p => p.name == "Fourth");
            Assert.DoesNotContain(list, p => p.id == "1");
        }
    }
}
