/*
 * Checks the home view after login. One test clicks each of the six entries in turn and requires
 * the matching view to show while home hides. The other test requires the full-shot and my-client
 * entries to show for an official account only, while the other four entries show either way.
 */
using Xunit;

public class HomeTests
{
    [Fact]
    public void EachOfTheSixEntriesOpensItsView()
    {
        using (TestApp app = new TestApp())
        {
            Assert.True(app.Server.MakeOfficial("demo"));
            app.Login();
            app.Wait(1.5f);
            // Each entry name is paired with the ViewName its click must show, and the pairs are
            // checked in order.
            foreach (var (entry, view) in new[] { ("_intoCompanyContent", ViewName.ChildMenuView), ("_productCenter", ViewName.ProductContainerView),
                ("_interaction", ViewName.SceneView), ("_fullShot", ViewName.FullShotListView), ("_myClient", ViewName.CustomerView), ("_more", ViewName.MoreView) })
            {
                app.Click("HomeView/" + entry);
                Assert.True(app.IsShown(view.ToString()), entry);
                Assert.False(app.IsShown("HomeView"), entry);
                // Hides the opened view, shows home directly and waits, so the next entry is
                // clicked from a settled home view.
                ViewManager.HideView(view);
                ViewManager.ShowView(ViewName.HomeView);
                app.Wait(1.5f);
            }
            // Clicking More once more confirms that home still responds after the repeated hides
            // and shows.
            app.Click("HomeView/_more");
            Assert.True(app.IsShown("MoreView"), "the last entry again");
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OnlyAnOfficialAccountSeesFullShotAndMyClient(bool official)
    {
        using (TestApp app = new TestApp())
        {
            if (official)
            {
                Assert.True(app.Server.MakeOfficial("demo"));
            }
            app.Login();
            app.Click("HomeView/_more");
            app.Click("MoreView/_Back");
            app.Wait(0.5f);
            Assert.True(app.IsShown("HomeView/_intoCompanyContent") && app.IsShown("HomeView/_productCenter")
                && app.IsShown("HomeView/_interaction") && app.IsShown("HomeView/_more"));
            // In the false case both entries must be hidden, and in the true case both must be
            // shown.
            Assert.Equal(official, app.IsShown("HomeView/_fullShot"));
            Assert.Equal(official, app.IsShown("HomeView/_myClient"));
        }
    }
}
