/*
 * Drives the running app through TestApp by clicking or tapping UI paths, then reads back the rows
 * shown by the room's product list, the category panel and the product center. Products and Rows
 * collect the labels of list children whose names start with "Item", in sibling order, so each
 * assertion compares the order seen on screen. Categories reads series names straight from the
 * ProductCategory components. Most tests first open room 0 through RoomTests.OpenRoom. Each test
 * builds its own TestApp and disposes it at the end of its using block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The room view's product catalogue and the product center.
/// </summary>
public class ProductTests
{
    /// <summary>
    /// Default list path for Products; the product center tests pass their own list path instead.
    /// </summary>
    const string List = "InteractionView/ProductPanel/_productList";

    /// <summary>
    /// The names the product list shows, in order.
    /// </summary>
    internal static List<string> Products(TestApp app, string list = List)
    {
        // Each product row's text comes from its child label named "_name".
        return Rows<Product>(app, list, "_name");
    }

    /// <summary>
    /// Keeps only objects named "Item…", which skips any other children under the list. It orders
    /// them by sibling index, so the result follows the layout and not the component search order.
    /// A row without the label child, or without a UILabel on it, throws here.
    /// </summary>
    static List<string> Rows<T>(TestApp app, string list, string label) where T : Component
    {
        return app.Find(list).GetComponentsInChildren<T>().Where(p => p.name.StartsWith("Item"))
            .OrderBy(p => p.transform.GetSiblingIndex()).Select(p => p.transform.Find(label).GetComponent<UILabel>().text).ToList();
    }

    const string Series = "InteractionView/ProductSeriesPanel/_seriesParent";

    /// <summary>
    /// Returns an empty array when the panel holds no categories, which the test for a failed first
    /// open relies on.
    /// </summary>
    static string[] Categories(TestApp app)
    {
        return app.Find(Series).GetComponentsInChildren<ProductCategory>().Select(c => c._productSeries.stc_name).ToArray();
    }

    static void TapCategory(TestApp app, string name)
    {
        // First throws when no shown category has that name, so a test fails at the tap if the
        // expected level is not on screen.
        RoomTests.Tap(app, app.Find(Series).GetComponentsInChildren<ProductCategory>().First(c => c._productSeries.stc_name == name).gameObject);
    }

    [Fact]
    public void CatalogueGoesThroughThreeCategoryLevelsToFavouritesAndBackToTheSeries()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            // Room 0 opens listing all three products before any category is chosen.
            Assert.Equal(new[] { "Carrara white", "Grey stone", "Oak plank" }, Products(app));

            app.Click("InteractionView/ProductPanel/_mOpenSeries");
            Assert.Equal(new[] { "Floor tiles", "Wall tiles" }, Categories(app));
            TapCategory(app, "Wall tiles");
            // Tapping a category replaces the level with its children: Wall tiles, then Ceramic,
            // then Glazed make the three levels.
            Assert.Equal(new[] { "Ceramic" }, Categories(app));
            TapCategory(app, "Ceramic");
            Assert.Equal(new[] { "Glazed" }, Categories(app));
            // At the third level the list holds only that branch's products.
            Assert.Equal(new[] { "Gold waistline", "Gold waistline edge" }, Products(app));
            // The _first breadcrumb returns to the top level, so the Floor tiles branch can be
            // entered without closing the panel.
            app.Click("InteractionView/CurrentProductCategory/_first");
            TapCategory(app, "Floor tiles");
            TapCategory(app, "Marble look");
            Assert.Equal(new[] { "Polished", "Matt" }, Categories(app));
            // The _second breadcrumb goes back one level and lists Marble look and its sibling,
            // not the children of Marble look.
            app.Click("InteractionView/CurrentProductCategory/_second");
            Assert.Equal(new[] { "Marble look", "Wood look" }, Categories(app));
            TapCategory(app, "Wood look");
            Assert.Equal(new[] { "Oak plank" }, Products(app));
            // The open-series button shows the name of the category last chosen.
            Assert.Equal("Wood look", app.Text("InteractionView/ProductPanel/_mOpenSeries/_name"));
            app.Click("InteractionView/ProductSeriesPanel/_seriesBg/_mClose");

            app.Click("InteractionView/ProductPanel/_favorite");
            // Favourites lists only Grey stone.
            Assert.Equal(new[] { "Grey stone" }, Products(app));
            app.Click("InteractionView/ProductPanel/_backSeries");
            // Back from favourites restores the last chosen category (Oak plank only), not the
            // full list the room opened with.
            Assert.Equal(new[] { "Oak plank" }, Products(app));
            Assert.True(app.IsShown("InteractionView/ProductPanel/_mOpenSeries"));
        }
    }

    [Fact]
    public void SeriesAreAskedForAgainWhenTheFirstOpenGotNone()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            // Removing the cached class files means the categories can come only from the server.
            foreach (string file in Directory.GetFiles(com.sytelor.AppConfig.CacheDirectory, "goods_class-*"))
            {
                File.Delete(file);
            }
            // Host.Reset and ShowroomScene.Build start the scene afresh, and Frames lets it settle
            // before the second login.
            Host.Reset();
            ShowroomScene.Build();
            app.Frames();
            app.Login();
            // The room opens from its downloaded files while the server is away.
            app.Server.Stop();
            app.Click("HomeView/_interaction");
            app.Click("SceneView/_roomList/Item0");
            app.Click("InteractionView/ProductPanel/_mOpenSeries");
            // With the server stopped, the first open of the panel gets no categories.
            Assert.Empty(Categories(app));
            app.Click("InteractionView/ProductSeriesPanel/_seriesBg/_mClose");

            // Restarts on the same port, read from BaseUrl, so the address the app already holds
            // reaches the server again, serving the test data folder.
            app.Server.Start(new System.Uri(app.Server.BaseUrl).Port, Path.Combine(System.AppContext.BaseDirectory, "data"));
            app.Click("InteractionView/ProductPanel/_mOpenSeries");
            // The second open asks again and now lists both top-level categories.
            Assert.Equal(new[] { "Floor tiles", "Wall tiles" }, Categories(app));
        }
    }

    [Fact]
    public void ProductCenterListsTheClassesTheChosenOnesChildrenAndProductsAndBackReturnsHome()
    {
        using (TestApp app = new TestApp())
        {
            app.Login();
            app.Click("HomeView/_productCenter");
            const string view = "ProductContainerView/";
            // On opening, the center lists the classes, the children of the first class and all
            // three products.
            Assert.Equal(new[] { "Floor tiles", "Wall tiles" }, Rows<ProductSeries>(app, view + "_seriesList", "_Name"));
            Assert.Equal(new[] { "Marble look", "Wood look" }, Rows<ProductSeries>(app, view + "_childSeriesList", "_Name"));
            Assert.Equal(new[] { "Carrara white", "Grey stone", "Oak plank" }, Products(app, view + "_productList"));

            app.Click(view + "_childSeriesList/Item0");
            // Tapping a child narrows the products to that child and colours its label with
            // SelectColor.
            Assert.Equal(new[] { "Carrara white", "Grey stone" }, Products(app, view + "_productList"));
            Assert.Equal((Color)Manager.SelectColor, app.Get<UILabel>(view + "_childSeriesList/Item0/_Name").color);
            app.Click(view + "_seriesList/Item1");
            // Choosing another class replaces the children, and the new first child is not
            // highlighted.
            Assert.Equal(new[] { "Ceramic" }, Rows<ProductSeries>(app, view + "_childSeriesList", "_Name"));
            Assert.NotEqual((Color)Manager.SelectColor, app.Get<UILabel>(view + "_childSeriesList/Item0/_Name").color);
            Assert.Equal(new[] { "Gold waistline", "Gold waistline edge" }, Products(app, view + "_productList"));
            // The chosen class's _select sprite takes ZG_41BEA0, while the other class's takes
            // ZG_015847.
            Assert.Equal((Color)Manager.ZG_41BEA0, app.Get<UISprite>(view + "_seriesList/Item1/_select").color);
            Assert.Equal((Color)Manager.ZG_015847, app.Get<UISprite>(view + "_seriesList/Item0/_select").color);

            app.Click(view + "_Back");
            Assert.True(app.IsShown("HomeView"));
            // Back destroys the container view rather than only hiding it.
            Assert.Null(ShowroomScene.Find("ProductContainerView"));
        }
    }

    [Fact]
    public void SearchFindsProductsOfEveryCategoryByNameOrCode()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            app.Click("InteractionView/ProductPanel/_search");
            app.Type("InteractionView/SearchPanel/_searchInput", "w-40");
            // "w-40" is not in either name, yet both gold products match, while "GREY" finds Grey
            // stone despite its case. Both hits come from a category other than the one shown on
            // opening.
            Assert.Equal(new[] { "Gold waistline", "Gold waistline edge" }, Products(app));
            app.Type("InteractionView/SearchPanel/_searchInput", "GREY");
            Assert.Equal(new[] { "Grey stone" }, Products(app));
        }
    }

    [Fact]
    public void BackFromFavouritesShowsTheFirstCategoryWhenNoneWasChosen()
    {
        using (TestApp app = new TestApp())
        {
            RoomTests.OpenRoom(app, 0);
            app.Click("InteractionView/ProductPanel/_favorite");
            Assert.Equal(new[] { "Grey stone" }, Products(app));
            app.Click("InteractionView/ProductPanel/_backSeries");
            // With no category ever chosen, back shows the same three products the room opened
            // with.
            Assert.Equal(new[] { "Carrara white", "Grey stone", "Oak plank" }, Products(app));
        }
    }
}
