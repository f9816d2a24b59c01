/*
 * Tests the More view: the account name, sync filling the cache directory, About and logout. It
 * also checks the Windows-only full-screen switch and the tile calculator. OpenMore logs in and
 * opens More. OpenCalculator then fills the calculator's inputs, partly through its keypad, before
 * each calculator check.
 */
using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;

public class MoreTests
{
    static void OpenMore(TestApp app)
    {
        app.Login();
        app.Click("HomeView/_more");
    }

    /// <summary>
    /// A list counts as cached when the cache directory holds any file whose name is the list name
    /// followed by a hyphen.
    /// </summary>
    static bool HasCached(string list)
    {
        return Directory.GetFiles(AppConfig.CacheDirectory, list + "-*").Length > 0;
    }

    [Fact]
    public void MoreShowsTheAccountSyncsOpensAboutAndLogsOut()
    {
        using (TestApp app = new TestApp())
        {
            OpenMore(app);
            Assert.Equal("demo", app.Text("MoreView/_account"));
            // goods_common is not cached before the sync, so the later check shows that the sync
            // wrote it.
            Assert.False(HasCached("goods_common"));
            app.Click("MoreView/_Sync");
            app.Wait(2f);
            Assert.True(HasCached("goods_common") && HasCached("company_info") && HasCached("room_scene"));
            // Once the sync ends, the sync icon's z rotation is back at 0.
            Assert.Equal(0f, app.Find("MoreView/_syncIcon").transform.eulerAngles.z);

            app.Click("MoreView/_About");
            Assert.True(app.IsShown("AboutView"));
            Assert.False(app.IsShown("MoreView"));

            app.Click("AboutView/_Back");
            Assert.True(app.IsShown("MoreView"));
            Assert.Null(ShowroomScene.Find("AboutView"));
            // Quitting asks for confirmation; after that, the login view shows and both home and
            // More are removed.
            app.Click("MoreView/_Quit");
            app.Click("Confirm/_confirm");
            Assert.True(app.IsShown("LoginView"));
            Assert.Null(ShowroomScene.Find("HomeView"));
            Assert.Null(ShowroomScene.Find("MoreView"));
            bool loggedIn = true;
            // loggedIn starts true and no frames run before the check, so it passes only if
            // GetToken answers at once with Key false.
            ModelInfo.GetToken(kv => loggedIn = kv.Key);
            Assert.False(loggedIn);
        }
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer, true)]
    [InlineData(RuntimePlatform.LinuxPlayer, false)]
    public void FullScreenSwitchIsOfferedOnlyOnWindows(RuntimePlatform platform, bool offered)
    {
        using (TestApp app = new TestApp())
        {
            Application.platform = platform;
            // Windowed mode is set first, so the click's effect can be seen; it is set back
            // afterwards so the value does not carry into later tests.
            Screen.fullScreen = false;
            OpenMore(app);
            Assert.Equal(offered, app.IsShown("MoreView/FullScreenGroup/_FullScreen"));
            if (offered)
            {
                app.Click("MoreView/FullScreenGroup/_FullScreen");
                Assert.True(Screen.fullScreen);
                Screen.fullScreen = false;
            }
        }
    }

    /// <summary>
    /// Enters a 5 by 4 room, 600 by 600 tiles, the given loss rate and a price of 100. The tile
    /// width is written again last, so the totals are worked out with the case's width.
    /// </summary>
    static void OpenCalculator(TestApp app, string tileWidth, string rate)
    {
        OpenMore(app);
        app.Click("MoreView/_calculator");
        // The keypad types into the tapped input; Next moves to the following one.
        app.Click("CalculatorView/_houseLength");
        app.Click("CalculatorView/Keyboard/5");
        app.Click("CalculatorView/Keyboard/Next");
        app.Click("CalculatorView/Keyboard/4");
        app.Type("CalculatorView/_tileLength", "600");
        app.Type("CalculatorView/_tileWidth", "600");
        app.Type("CalculatorView/_attritionRate", rate);
        app.Type("CalculatorView/_productPrice", "100");
        app.Type("CalculatorView/_tileWidth", tileWidth);
    }

    [Fact]
    public void CalculatorWorksOutTilesAndCostFromTheSixInputs()
    {
        using (TestApp app = new TestApp())
        {
            OpenCalculator(app, "600", "5");
            Assert.False(app.IsShown("MoreView"));
            // 84 is 80 tiles plus the 5% loss, and 84 × 100 gives 8400.0.
            Assert.Equal("84", app.Text("CalculatorView/_totalTile"));
            Assert.Equal("8400.0", app.Text("CalculatorView/_totalPrice"));

            // Enter moves on to the next input, as the keypad's Next does.
            app.Click("CalculatorView/_houseLength");
            // Holds Return down for one frame, then releases it.
            Host.SetKey(KeyCode.Return, true);
            app.Frames();
            Host.SetKey(KeyCode.Return, false);
            Assert.Same(app.Get<UIInput>("CalculatorView/_houseWidth"), app.Get<CalculatorViewModel>("CalculatorView").CurrentInput);
            // The keypad adds a second decimal point to no value.
            app.Click("CalculatorView/Keyboard/.");
            app.Click("CalculatorView/Keyboard/.");
            Assert.Equal("4.", app.Get<UIInput>("CalculatorView/_houseWidth").value);

            // Back returns to More and removes the calculator from the scene.
            app.Click("CalculatorView/_back");
            Assert.True(app.IsShown("MoreView"));
            Assert.Null(ShowroomScene.Find("CalculatorView"));
        }
    }

    /// <summary>
    /// A rate of 80 is clamped to 50, giving 80 × 1.5 = 120 tiles and 12000.0. A rate that is not a
    /// number, x5 or 5.5.5, stays in the input but counts as no loss, giving 80 tiles. A zero tile
    /// width empties the tile total and shows a cost of 0.0.
    /// </summary>
    [Theory]
    [InlineData("600", "80", "50", "120", "12000.0")]
    [InlineData("600", "x5", "x5", "80", "8000.0")]
    [InlineData("600", "5.5.5", "5.5.5", "80", "8000.0")]
    [InlineData("0", "5", "5", "", "0.0")]
    public void CalculatorClampsTheRateAndClearsTheTotalsOnAZeroTileSide(string tileWidth, string rate, string shownRate, string tiles, string cost)
    {
        using (TestApp app = new TestApp())
        {
            OpenCalculator(app, tileWidth, rate);
            Assert.Equal(shownRate, app.Get<UIInput>("CalculatorView/_attritionRate").value);
            Assert.Equal(tiles, app.Text("CalculatorView/_totalTile"));
            Assert.Equal(cost, app.Text("CalculatorView/_totalPrice"));
        }
    }
}
