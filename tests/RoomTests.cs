/*
 * Opens a room, chooses products and patterns through the UI, taps mesh areas under
 * AppConfig.RoomSceneMeshRoot, and checks the result on the shared material of DM/DM_1, the
 * channel slots, the undo button and saved files. Tap and Drag wrap ShowroomScene calls with
 * app.Frames, so each interaction is handled before the next assertion. OpenRoom and Tap are also
 * used by ProductTests. Floor reads sharedMaterial on every access, so it reflects whatever
 * material the area holds at that moment. Several tests leave the room and reopen it to check
 * which state survives and which is reset.
 */
using System.IO;
using System.Linq;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The interactive room and the rules of its channels, undo and saved schemes.
/// </summary>
public class RoomTests
{
    /// <summary>
    /// Path prefix for all InteractionView children.
    /// </summary>
    const string View = "InteractionView/";

    /// <summary>
    /// Logs in and opens the room scene at the index of SceneView's room list (0 living room, 1 bedroom).
    /// </summary>
    internal static void OpenRoom(TestApp app, int index)
    {
        app.Login();
        app.Click("HomeView/_interaction");
        app.Click("SceneView/_roomList/Item" + index);
        // The message names the failure when login or the room list does not reach the room view.
        Assert.True(app.IsShown("InteractionView"), "the room did not open");
    }

    internal static void Tap(TestApp app, GameObject go)
    {
        ShowroomScene.Tap(go);
        // Running frames after the tap lets the app react before the caller asserts.
        app.Frames();
    }

    /// <summary>
    /// Taps the product the list shows with the name.
    /// </summary>
    internal static void TapProduct(TestApp app, string name)
    {
        // Matches on ProductModel.goods_common_name rather than label text. First throws unless
        // the product is in the list currently shown, so the product must be in the current
        // category or search result.
        Tap(app, app.Find(View + "ProductPanel/_productList").GetComponentsInChildren<Product>()
            .First(p => p.name.StartsWith("Item") && p.ProductModel.goods_common_name == name).gameObject);
    }

    internal static void ChoosePattern(TestApp app, string name)
    {
        // The pattern grid is filled by opening the pave panel, so this click comes before the
        // search for the Paving.
        app.Click(View + "PavePanel/_open");
        Tap(app, app.Find(View + "PavePanel/_grid").GetComponentsInChildren<Paving>().First(p => p._model.name == name).gameObject);
    }

    /// <summary>
    /// The products of the channel slots shown, in slot order ("" for an empty slot).
    /// </summary>
    static string[] Slots(TestApp app)
    {
        // Returns an empty array when no PassProduct exists, as with the Whole tile pattern.
        return app.Find(View + "PavePassPanel").GetComponentsInChildren<PassProduct>()
            .Select(p => p.transform.Find("_name").GetComponent<UILabel>().text).ToArray();
    }

    internal static GameObject Area(string path)
    {
        // Find returns null for an unknown path, so a wrong path fails here with a
        // NullReferenceException.
        return AppConfig.RoomSceneMeshRoot.Find(path).gameObject;
    }

    internal static Material Floor
    {
        get { return Area("DM/DM_1").GetComponent<Renderer>().sharedMaterial; }
    }

    static bool CanUndo(TestApp app)
    {
        // Undo availability is read from whether the undo button's collider is enabled.
        return app.Get<BoxCollider>(View + "_undoBtn").enabled;
    }

    internal static void Drag(TestApp app, GameObject go, Vector2 delta)
    {
        ShowroomScene.Drag(go, delta);
        app.Frames();
    }

    [Fact]
    public void PatternLaysTheChosenProductsOfItsChannelsOnTheTappedArea()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            ChoosePattern(app, "Two-tone");
            // Choosing Two-tone fills both slots with the product already chosen.
            Assert.Equal(new[] { "Carrara white", "Carrara white" }, Slots(app));
            TapProduct(app, "Grey stone");
            // The next product replaces the first slot only.
            Assert.Equal(new[] { "Grey stone", "Carrara white" }, Slots(app));

            Tap(app, Area("DM/DM_1"));
            // After the tap, the test expects the _RedTex texture to be set and _HideGreenTex to
            // be 1.
            Assert.NotNull(Floor.GetTexture("_RedTex"));
            Assert.Equal(1f, Floor.GetFloat("_HideGreenTex"));

            app.Click(View + "_share");
            app.Click(View + "_fullShot/_share2D");
            Transform row = app.Find("ShareView/_parent").transform.GetChild(0);
            // The share view's first row repeats the pattern name and its products in slot order.
            Assert.Equal("Two-tone", row.GetComponentInChildren<Pave>().transform.Find("_name").GetComponent<UILabel>().text);
            Assert.Equal(new[] { "Grey stone", "Carrara white" },
                row.GetComponentsInChildren<Product>().Select(p => p.ProductModel.goods_common_name));
        }
    }

    [Fact]
    public void ToolsMoveOrRotateTilesUndoAndFullScreenHidesTheRightGroup()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            // Waiting one second lets the right group's tween finish, so a tweenFactor of 1 means
            // it fully moved after the product tap.
            app.Wait(1);
            Assert.Equal(1f, app.Get<TweenPosition>(View + "RightGroup/_intoScreenInClickProct").tweenFactor);

            app.Click(View + "_function");
            app.Click(View + "_move");
            Assert.True(AppConfig.IsEnableTileOffset);
            Drag(app, Area("DM/DM_1"), new Vector2(0, -Screen.height / 2f));
            // Dragging by minus half the screen height yields an offset of (0, 0.5).
            Assert.Equal(new Vector2(0, 0.5f), ShaderUtility.GetOffset(Floor));
            app.Click(View + "_rotate");
            // Choosing rotate turns tile offset off, so the two drag modes exclude each other.
            Assert.False(AppConfig.IsEnableTileOffset);
            Assert.True(AppConfig.IsEnableTileRotation);
            Drag(app, Area("DM/DM_1"), new Vector2(Screen.width, 0));
            // A drag one full screen width to the right turns the tiles by 180 degrees.
            Assert.Equal(180f, ShaderUtility.GetRotation(Floor));

            // One undo reverts only the rotation, leaving the earlier offset in place.
            app.Click(View + "_undoBtn");
            Assert.Equal(0f, ShaderUtility.GetRotation(Floor));
            Assert.Equal(new Vector2(0, 0.5f), ShaderUtility.GetOffset(Floor));
            app.Click(View + "_esc");
            // After _esc the same drag no longer rotates.
            Drag(app, Area("DM/DM_1"), new Vector2(Screen.width, 0));
            Assert.Equal(0f, ShaderUtility.GetRotation(Floor));

            TweenPosition rightGroup = app.Get<TweenPosition>(View + "RightGroup/_tweenPos");
            // Setting from to a known point lets the test check the hidden position.
            rightGroup.from = new Vector3(500, 0, 0);
            app.Click(View + "_fullScreenBtn");
            // The first click is asserted with no wait, so the group jumps to from at once.
            Assert.Equal(new Vector3(500, 0, 0), rightGroup.transform.localPosition);
            app.Click(View + "_fullScreenBtn");
            app.Wait(1.2f);
            // The second click tweens the group back to zero within 1.2 seconds.
            Assert.Equal(Vector3.zero, rightGroup.transform.localPosition);
        }
    }

    [Fact]
    public void ToolsAreOffWhenTheRoomOpensAgain()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            app.Click(View + "_function");
            app.Click(View + "_rotate");
            app.Click(View + "_back");
            app.Click("SceneView/_roomList/Item0");
            // A drag after reopening changes neither rotation nor offset, so the rotate mode
            // chosen before leaving is gone.
            Drag(app, Area("DM/DM_1"), new Vector2(Screen.width, Screen.height));
            Assert.Equal(0f, ShaderUtility.GetRotation(Floor));
            Assert.Equal(Vector2.zero, ShaderUtility.GetOffset(Floor));
        }
    }

    [Fact]
    public void TapPavesNothingWhenTheRoomOpensAgainWithNothingChosen()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            Tap(app, Area("DM/DM_1"));
            app.Click(View + "_back");
            app.Click("SceneView/_roomList/Item0");
            Tap(app, Area("QM/QM_1"));
            // The product chosen before leaving is not kept, so tapping QM_1 after reopening makes
            // no undo step.
            Assert.False(CanUndo(app));
        }
    }

    [Fact]
    public void GapPanelSetsTheTappedAreasGapWidthAndColourAndTheSliderSetsReflection()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            Tap(app, Area("DM/DM_1"));

            app.Click(View + "_tileGap");
            // The gap panel opens showing 0 for the area just paved.
            Assert.Equal("0", app.Text(View + "_tileGapPanel/_sliderValue"));
            app.Get<UISlider>(View + "_tileGapPanel/_slider").value = 0.35f;
            app.Frames();
            // The label and the material get different forms of the slider value: 0.35 shows as
            // "3", while the gap width is set to 0.35 itself.
            Assert.Equal("3", app.Text(View + "_tileGapPanel/_sliderValue"));
            Assert.Equal(0.35f, ShaderUtility.GetGapWidth(Floor));

            app.Click(View + "_tileGapPanel/_brickColorGroup/Grey");
            // The Grey swatch sets the gap colour to 128, 128, 128 with full alpha.
            Assert.Equal(new Color32(128, 128, 128, 255), ColorExpand.ToColor32(ShaderUtility.GetGapColor(Floor)));
            app.Click(View + "_tileGapPanel/_close");
            // One undo after closing the panel takes the gap width back to 0.
            app.Click(View + "_undoBtn");
            Assert.Equal(0f, ShaderUtility.GetGapWidth(Floor));

            app.Get<UISlider>(View + "ReflexPanel/_slider").value = 0.3f;
            app.Frames();
            // Reflection is set as the global shader float, not as a property of one material.
            Assert.Equal(0.3f, Shader.GetGlobalFloat("_GlobalReflection"));
        }
    }

    [Fact]
    public void AreaTogglesHideAreasAndResetBringsTheRoomBackAsOpened()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            Tap(app, Area("DM/DM_1"));

            app.Click(View + "_setting");
            SwitchArea[] toggles = app.Find(View + "_settingPanel/_areaSwitchParent").GetComponentsInChildren<SwitchArea>();
            // The four toggles are expected in this order; the fourth is the one for QLMZ.
            Assert.Equal(new[] { "地砖拼合", "上腰线", "下腰线", "墙立面" }, toggles.Select(t => t.transform.Find("_name").GetComponent<UILabel>().text));
            Tap(app, toggles[3].gameObject);
            Assert.False(Area("QLMZ").activeSelf);
            // Turning a toggle off deactivates its area and sets its _select sprite's alpha to 0.
            Assert.Equal(0f, toggles[3].transform.Find("_select").GetComponent<UISprite>().alpha);

            app.Click(View + "_settingPanel/_restScene");
            app.Click("Confirm/_confirm");
            Assert.True(Area("QLMZ").activeSelf);
            Assert.Null(Floor.GetTexture("_MainTex"));
            // After the confirmed reset, QLMZ is active again, the floor has no _MainTex, and the
            // undo history is empty.
            Assert.False(CanUndo(app));
        }
    }

    [Fact]
    public void PatternShowsOneSlotPerChannelAndEachTappedProductMovesTheSelectionOn()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            app.Click(View + "PavePanel/_open");
            Assert.Equal("请先选择产品", app.Text("Toast/_text"));
            // Opening patterns with no product chosen shows the toast and leaves the grid empty.
            Assert.Empty(app.Find(View + "PavePanel/_grid").GetComponentsInChildren<Paving>());
            TapProduct(app, "Carrara white");
            ChoosePattern(app, "Three-tone");
            Assert.Equal(new[] { "Carrara white", "Carrara white", "Carrara white" }, Slots(app));
            // The panel background is 126 per slot plus 34, so three channels give 126 × 3 + 34 =
            // 412.
            Assert.Equal(126 * 3 + 34, app.Get<UISprite>(View + "PavePassPanel/_bgSp").height);
            TapProduct(app, "Oak plank");
            TapProduct(app, "Grey stone");
            TapProduct(app, "Oak plank");
            // Each tapped product fills the selected slot and moves the selection on: Oak, Grey
            // and Oak fill slots 1 to 3.
            Assert.Equal(new[] { "Oak plank", "Grey stone", "Oak plank" }, Slots(app));
            TapProduct(app, "Grey stone");
            // After the last slot the selection wraps, so Grey stone lands in slot 1 again.
            Assert.Equal(new[] { "Grey stone", "Grey stone", "Oak plank" }, Slots(app));

            ChoosePattern(app, "Whole tile");
            // Whole tile has no channel slots.
            Assert.Empty(Slots(app));
            TapProduct(app, "Oak plank");
            Tap(app, Area("DM/DM_1"));
            // With Whole tile, the first channel shows and the other three are hidden.
            Assert.Equal(new[] { 0f, 1f, 1f, 1f }, ShaderUtility.ChannelHides.Select(h => Floor.GetFloat(h)));
            // Single throws unless the area's scheme holds exactly one product.
            Assert.Equal("Oak plank", Area("DM/DM_1").GetComponent<PavingAreaScheme>().Model.ProductList.Single().goods_common_name);
        }
    }

    [Fact]
    public void APatternRefilledBeforeItsThumbnailArrivesKeepsTheNewPatternsThumbnail()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            app.Click(View + "PavePanel/_open");
            // Opening the panel twice in a row fills the grid before the thumbnail is removed.
            app.Click(View + "PavePanel/_open");
            // The first pattern's thumbnail downloads again when the patterns open next.
            File.Delete(AppConfig.PavingThumbnailDirectory + "paving1_v1.png");
            // ShowroomScene.Tap is called directly, without frames, so the new thumbnail download
            // is still pending when the first Paving is refilled.
            ShowroomScene.Tap(app.Find(View + "PavePanel/_open"));
            Paving[] pavings = app.Find(View + "PavePanel/_grid").GetComponentsInChildren<Paving>();
            // Refills the first Paving with the second pattern's model while its own download is
            // in flight.
            pavings[0].InfoSet(pavings[1]._model);
            UITexture image = pavings[0].transform.Find("_image").GetComponent<UITexture>();
            Texture shown = image.mainTexture;
            Assert.NotSame(Manager.DefaultImage, shown);
            app.Frames();
            // After frames run, the late download for the first pattern must not replace the
            // second pattern's image.
            Assert.Same(shown, image.mainTexture);
        }
    }

    [Fact]
    public void PairedUseCodesTakeTheirFixedSlots()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            ChoosePattern(app, "Two-tone");
            app.Click(View + "ProductPanel/_search");
            // Searching "gold" lists both gold products in the panel, since TapProduct needs them
            // shown.
            app.Type(View + "SearchPanel/_searchInput", "gold");

            TapProduct(app, "Gold waistline edge");
            ChoosePattern(app, "Two-tone");
            // With Gold waistline edge chosen, Two-tone shows three slots, and the edge sits in
            // the third, leaving the first two empty.
            Assert.Equal(new[] { "", "", "Gold waistline edge" }, Slots(app));
            TapProduct(app, "Gold waistline");
            // Gold waistline then fills the first empty slot.
            Assert.Equal(new[] { "Gold waistline", "", "Gold waistline edge" }, Slots(app));
            TapProduct(app, "Gold waistline");
            // A second tap fills the next empty slot; the edge's fixed slot is left alone.
            Assert.Equal(new[] { "Gold waistline", "Gold waistline", "Gold waistline edge" }, Slots(app));

            Material waistline = Area("QYXBottom/QYXBottom_1").GetComponent<Renderer>().sharedMaterial;
            Tap(app, Area("QYXBottom/QYXBottom_1"));
            Assert.NotNull(waistline.GetTexture("_GreenTex"));
            // On QYXBottom_1 the _GreenTex texture is set and _HideGreenTex is 0.
            Assert.Equal(0f, waistline.GetFloat("_HideGreenTex"));
        }
    }

    [Fact]
    public void UndoStepsBackThroughTheChangesAndRedoReplaysThemUntilANewChange()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            Assert.False(CanUndo(app));
            TapProduct(app, "Carrara white");
            Tap(app, Area("DM/DM_1"));
            Texture carrara = Floor.GetTexture("_MainTex");
            TapProduct(app, "Grey stone");
            Tap(app, Area("DM/DM_1"));
            Texture grey = Floor.GetTexture("_MainTex");
            // Each paving is its own undo step with its own texture.
            Assert.NotSame(carrara, grey);
            Assert.True(CanUndo(app));

            app.Click(View + "_undoBtn");
            Assert.Same(carrara, Floor.GetTexture("_MainTex"));
            app.Click(View + "_undoBtn");
            Assert.Null(Floor.GetTexture("_MainTex"));
            // Two undos go back to the bare floor, and the button is disabled again.
            Assert.False(CanUndo(app));

            IUndoCommandManager undo = Vectorform.Hysight.Singleton<UndoCommandManager>.Instance;
            bool canRedo = true;
            // canRedo starts true and is only changed by this listener, so a false value proves
            // the event fired.
            undo.onRedoStateChanged += value => canRedo = value;
            undo.Redo();
            undo.Redo();
            // Two redos replay both steps, and the last one reports that nothing is left to redo.
            Assert.False(canRedo);
            Assert.Same(grey, Floor.GetTexture("_MainTex"));
            undo.Undo();
            // One undo makes a redo available again.
            Assert.True(canRedo);
            TapProduct(app, "Oak plank");
            Tap(app, Area("DM/DM_1"));
            Texture oak = Floor.GetTexture("_MainTex");
            // A new paving after an undo discards the redo history.
            Assert.False(canRedo);
            undo.Redo();
            // Redo with nothing to redo leaves the oak floor in place.
            Assert.Same(oak, Floor.GetTexture("_MainTex"));
        }
    }

    [Fact]
    public void RoomKeepsItsSchemeWhenReopenedUntilItIsReset()
    {
        using (TestApp app = new TestApp())
        {
            OpenRoom(app, 0);
            TapProduct(app, "Carrara white");
            ChoosePattern(app, "Two-tone");
            TapProduct(app, "Grey stone");
            Tap(app, Area("DM/DM_1"));
            app.Click(View + "_tileGap");
            app.Get<UISlider>(View + "_tileGapPanel/_slider").value = 0.4f;
            app.Click(View + "_tileGapPanel/_close");
            app.Click(View + "_setting");
            Tap(app, app.Find(View + "_settingPanel/_areaSwitchParent").GetComponentsInChildren<SwitchArea>()[3].gameObject);

            app.Click(View + "_back");
            Assert.True(app.IsShown("SceneView"));
            // Leaving the room writes 1.jpg into the client room data directory.
            Assert.True(File.Exists(AppConfig.ClientRoomSceneDataDirectory + "1.jpg"));
            app.Click("SceneView/_roomList/Item0");

            // On reopening, the two-tone texture, the 0.4 gap, the hidden QLMZ area and the
            // product order are all restored.
            Assert.NotNull(Floor.GetTexture("_RedTex"));
            Assert.Equal(0.4f, ShaderUtility.GetGapWidth(Floor));
            Assert.False(Area("QLMZ").activeSelf);
            Assert.Equal(new[] { "Grey stone", "Carrara white" },
                Area("DM/DM_1").GetComponent<PavingAreaScheme>().Model.ProductList.Select(p => p.goods_common_name));

            app.Click(View + "_setting");
            app.Click(View + "_settingPanel/_restScene");
            app.Click("Confirm/_confirm");
            // The confirmed reset deletes 1.json and clears the paving.
            Assert.False(File.Exists(AppConfig.ClientRoomSceneDataDirectory + "1.json"));
            Assert.Null(Floor.GetTexture("_RedTex"));
        }
    }

    [Fact]
    public void OnlyTheLastChosenPaveTypeIsHighlighted()
    {
        using (new TestApp(false))
        {
            // Two copies of a placeholder QDPaveType prefab stand alone, without a room.
            GameObject prefab = Host.MakePlaceholder(typeof(QDPaveType));
            QDPaveType[] types = { Object.Instantiate(prefab).GetComponent<QDPaveType>(), Object.Instantiate(prefab).GetComponent<QDPaveType>() };
            types[0].SetSelect();
            types[1].SetSelect();
            // Selecting the second type twice does not turn it off.
            types[1].SetSelect();
            Color32[] colours = types.Select(t => ColorExpand.ToColor32(t.GetComponentInChildren<UILabel>().color)).ToArray();
            // Colours are compared as Color32, and only the last selected type keeps SelectColor.
            Assert.Equal(new[] { Manager.Color51, Manager.SelectColor }, colours);
        }
    }
}
