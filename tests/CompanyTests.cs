/*
 * Drives the company section end to end through TestApp: it logs in, opens the company content
 * from the home view, switches tabs in the child menu and compares labels, texture sizes and
 * opened URLs with what the test server sends. Some tests shrink a list to one recycled item
 * object and scroll it, so they can check that a refilled Item0 shows, and acts on, the row it now
 * displays. Others stop the server after login to check the empty-list toasts.
 */
using System.Reflection;
using com.sytelor;
using UnityEngine;
using Xunit;

public class CompanyTests
{
    /// <summary>
    /// Logs in and opens the company section, which shows CompanyProfileView first; a non-null tab
    /// then clicks that ChildMenuView button, such as "_Video".
    /// </summary>
    static void OpenCompany(TestApp app, string tab = null)
    {
        app.Login();
        app.Click("HomeView/_intoCompanyContent");
        if (tab != null)
        {
            app.Click("ChildMenuView/" + tab);
        }
    }

    /// <summary>
    /// An item counts as marked only when its _border sprite has exactly Manager.SelectColor; any
    /// other colour reads as unmarked.
    /// </summary>
    static bool IsMarked(TestApp app, string item)
    {
        return app.Get<UISprite>(item + "/_border").color == (Color)Manager.SelectColor;
    }

    /// <summary>
    /// Gives the list of the view one item object, so a scroll by a line refills Item0 with the next row.
    /// </summary>
    static void OneItem(string view, string list)
    {
        // This changes the view prefab loaded from Resources, not a copy in the scene, so it must
        // run before the view is opened for the one-item limit to apply.
        WrapContent wrap = ((GameObject)Resources.Load("Views/" + view)).transform.Find(list).GetComponent<WrapContent>();
        typeof(WrapContent).GetField("_maxItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrap, 1);
    }

    /// <summary>
    /// Scrolls the list to the line; the frame after it refills the items.
    /// </summary>
    static void Scroll(TestApp app, string list, int line)
    {
        app.Get<UIScrollView>(list + "/_scrollView").panel.clipOffset = new Vector2(0, -200 * line);
        app.Frames(1);
    }

    [Fact]
    public void ChildMenuSwitchesViewsAndBackReturnsHome()
    {
        using (TestApp app = new TestApp())
        {
            OpenCompany(app);
            Assert.True(app.IsShown("CompanyProfileView"));
            app.Click("ChildMenuView/_Certificate");
            Assert.True(app.IsShown("CertificateView"));
            Assert.False(app.IsShown("CompanyProfileView"));
            app.Click("ChildMenuView/_Video");
            Assert.True(app.IsShown("VideoView"));
            Assert.False(app.IsShown("CertificateView"));

            // Back returns home after a transition, so 0.6 s is waited before checking that every
            // company view has been destroyed, not just hidden.
            app.Click("ChildMenuView/_Back");
            app.Wait(0.6f);
            Assert.True(app.IsShown("HomeView"));
            Assert.False(app.IsShown("Loading"));
            foreach (string view in new[] { "ChildMenuView", "CompanyProfileView", "CertificateView", "VideoView" })
            {
                Assert.Null(ShowroomScene.Find(view));
            }
        }
    }

    [Fact]
    public void CompanyProfileShowsTheServersIntroAndPicture()
    {
        using (TestApp app = new TestApp())
        {
            OpenCompany(app);
            Assert.Equal("A tile maker with showrooms in twelve cities.", app.Text("CompanyProfileView/_ProfileContent"));
            // The served picture is 4 x 4; the default image is 2 x 2.
            Assert.Equal(4, app.Get<UITexture>("CompanyProfileView/_CompanyPicture").mainTexture.width);
        }
    }

    [Theory]
    [InlineData("_Certificate", "CertificateView/_cateList", "Quality award", "Green product")]
    [InlineData("_ProjectCases", "ProjectCasesView/_projectCasesList", "City hotel lobby", "Riverside villa")]
    [InlineData("_Qualifications", "QualificationsView/_panoramicList", "ISO 9001", "Export licence")]
    public void ResourcePictureZoomsIntoTheBigListAndBackMarksTheShownItem(string tab, string list, string first, string second)
    {
        using (TestApp app = new TestApp())
        {
            OpenCompany(app, tab);
            Assert.Equal(first, app.Text(list + "/Item0/_name"));
            Assert.Equal(second, app.Text(list + "/Item1/_name"));

            // Tapping the second item opens the big image view on that item, and _previous steps
            // it back to the first.
            app.Click(list + "/Item1");
            app.Wait(1.5f);
            Assert.True(app.IsShown("BigImageView"));
            Assert.Equal(second, app.Text("BigImageView/_name"));
            app.Click("BigImageView/_previous");
            Assert.Equal(first, app.Text("BigImageView/_name"));

            // Closing the big image marks the item last shown in it, Item0, rather than Item1, the
            // one tapped to open it.
            app.Click("BigImageView/_back");
            app.Wait(1.5f);
            Assert.False(app.IsShown("BigImageView"));
            Assert.False(app.IsShown("PictureZoomView"));
            Assert.True(IsMarked(app, list + "/Item0"));
            Assert.False(IsMarked(app, list + "/Item1"));
        }
    }

    [Theory]
    [InlineData("CertificateView", "_Certificate", "_cateList", "Quality award")]
    [InlineData("ProjectCasesView", "_ProjectCases", "_projectCasesList", "City hotel lobby")]
    [InlineData("QualificationsView", "_Qualifications", "_panoramicList", "ISO 9001")]
    [InlineData("VideoView", "_Video", "_videoList", "Brand film")]
    public void ALateThumbnailLeavesTheRecycledItemOnTheRowItShowsNow(string view, string tab, string list, string first)
    {
        using (TestApp app = new TestApp())
        {
            // With one item object, showing row 1 and then row 0 leaves Item0 displaying row 0
            // while row 1's thumbnail is still on its way.
            OneItem(view, list);
            OpenCompany(app, tab);
            list = view + "/" + list;
            // The list shows the second row, then the first again before the second's thumbnail has downloaded.
            app.Get<WrapContent>(list).BackToList(1, null);
            app.Get<WrapContent>(list).BackToList(0, null);
            // After the frames have let the late download arrive, Item0 must still carry the first
            // row's name.
            app.Frames();
            Assert.Equal(first, app.Text(list + "/Item0/_name"));
        }
    }

    [Theory]
    [InlineData("_Certificate", "CertificateView/_cateList", "荣誉证书没有数据！")]
    [InlineData("_ProjectCases", "ProjectCasesView/_projectCasesList", "工程案例没有数据！")]
    [InlineData("_Video", "VideoView/_videoList", "视频资源没有数据！")]
    [InlineData("_Dealers", "DealerView/_dealerList", "经销商没有数据！")]
    public void ResourceListWithoutDataShowsTheToast(string tab, string list, string toast)
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            // Stopping the server after login leaves the tab's list without data, which the view
            // reports with a toast instead of items.
            app.Server.Stop();
            app.Click("HomeView/_intoCompanyContent");
            app.Click("ChildMenuView/" + tab);
            Assert.True(app.IsShown("Toast"));
            Assert.Equal(toast, app.Text("Toast/_text"));
            Assert.Null(ShowroomScene.Find(list + "/Item0"));
            // The toast closes itself within 2 seconds.
            app.Wait(2f);
            Assert.False(app.IsShown("Toast"));
        }
    }

    [Fact]
    public void DealersListTheAgenciesByAreaAndATapZoomsInTheirPictureAndTheNextZoomsBack()
    {
        using (TestApp app = new TestApp())
        {
            OpenCompany(app, "_Dealers");
            const string item = "DealerView/_dealerList/Item";
            Assert.Equal("Guangdong Guangzhou east", app.Text(item + "1/_area") + " " + app.Text(item + "1/_name"));
            Assert.Equal("Jiangsu Nanjing centre 13800000013 5 Bell Street, Nanjing", app.Text(item + "2/_area") + " " + app.Text(item + "2/_name")
                + " " + app.Text(item + "2/_mobile") + " " + app.Text(item + "2/_address"));
            // Thumbnails are 4 x 4, the agencies' pictures 8 x 8.
            Assert.Equal(4, app.Get<UITexture>(item + "2/_image").mainTexture.width);

            // Tapping the item opens PictureZoomView with the agency's larger picture, and tapping
            // the zoom view itself closes it after its animation.
            app.Click(item + "2");
            app.Wait(1f);
            Assert.True(app.IsShown("PictureZoomView"));
            Assert.Equal(8, app.Get<UITexture>("PictureZoomView/_image").mainTexture.width);
            app.Click("PictureZoomView");
            app.Wait(1f);
            Assert.False(app.IsShown("PictureZoomView"));
        }
    }

    [Fact]
    public void TappingAVideoOpensItsUrl()
    {
        using (TestApp app = new TestApp())
        {
            OpenCompany(app, "_Video");
            Assert.Equal("Brand film", app.Text("VideoView/_videoList/Item0/_name"));
            Assert.Equal("Laying guide", app.Text("VideoView/_videoList/Item1/_name"));
            app.Click("VideoView/_videoList/Item1");
            // The list must hold exactly this one URL, so the tap opens nothing besides the tapped
            // video.
            Assert.Equal(new[] { "https://example.com/video/laying.mp4" }, Application.OpenedURLs);
        }
    }

    [Fact]
    public void TappingAVideoItemRefilledByAScrollOpensTheVideoItShows()
    {
        using (TestApp app = new TestApp())
        {
            OneItem("VideoView", "_videoList");
            OpenCompany(app, "_Video");
            // After a one-line scroll with a single item object, Item0 shows row 1, "Laying
            // guide", so its tap must open that row's URL and not the first video's.
            Scroll(app, "VideoView/_videoList", 1);
            app.Click("VideoView/_videoList/Item0");
            Assert.Equal(new[] { "https://example.com/video/laying.mp4" }, Application.OpenedURLs);
        }
    }

    [Fact]
    public void TappingTheSelectedPanoramaItemRefilledByAScrollOpensThePanoramaItShows()
    {
        using (TestApp app = new TestApp())
        {
            OneItem("PanoramicListView", "_panoramicList");
            app.Login();
            app.Click("HomeView/_panoramic");
            // The first tap opens the hall; after the scroll the same selected Item0 shows the
            // factory, and tapping it again must open the factory.
            app.Click("PanoramicListView/_panoramicList/Item0");
            Scroll(app, "PanoramicListView/_panoramicList", 1);
            app.Click("PanoramicListView/_panoramicList/Item0");
            Assert.Equal(new[] { "https://example.com/panorama/hall", "https://example.com/panorama/factory" }, Application.OpenedURLs);
        }
    }

    [Fact]
    public void ContactUsShowsTheStoreAndTappingThePhoneCallsIt()
    {
        using (TestApp app = new TestApp())
        {
            OpenCompany(app, "_Contact");
            Assert.Equal("地址： 8 Tile Street, Foshan", app.Text("ContactUsView/_Address"));
            Assert.Equal("电话： 13800000001", app.Text("ContactUsView/_phone"));
            Assert.Equal("Follow us", app.Text("ContactUsView/_QrCodeName"));
            Assert.Equal(4, app.Get<UITexture>("ContactUsView/_Logo").mainTexture.width);
            Assert.Equal(4, app.Get<UITexture>("ContactUsView/_QrCode").mainTexture.width);

            // Tapping the phone label opens a tel: URL with the number and also shows the number
            // in an Alert.
            app.Click("ContactUsView/_phone");
            Assert.Equal(new[] { "tel:13800000001" }, Application.OpenedURLs);
            Assert.True(app.IsShown("Alert"));
            Assert.Equal("13800000001", app.Text("Alert/_text"));
        }
    }

    [Fact]
    public void TappingACompanyPanoramaOpensItsUrlAndBackReturnsHome()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_panoramic");
            // Opening the panorama list hides HomeView; _Back brings it back after a 0.6 s wait
            // and destroys the list view.
            Assert.False(app.IsShown("HomeView"));
            Assert.Equal("Showroom hall", app.Text("PanoramicListView/_panoramicList/Item0/_panoramicName"));
            Assert.Equal("Factory", app.Text("PanoramicListView/_panoramicList/Item1/_panoramicName"));
            app.Click("PanoramicListView/_panoramicList/Item1");
            Assert.Equal(new[] { "https://example.com/panorama/factory" }, Application.OpenedURLs);

            app.Click("PanoramicListView/_Back");
            app.Wait(0.6f);
            Assert.True(app.IsShown("HomeView"));
            Assert.Null(ShowroomScene.Find("PanoramicListView"));
        }
    }
}
