/*
 * Exercises the button and toggle components by tapping copies of Host placeholders and checking
 * their icons, label colours, tween positions and the select and reset actions they fire. Private
 * settings are written by reflection before frames are advanced through TestApp, so each component
 * sees them when its frame-driven code runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The buttons and toggles and their selection rules.
/// </summary>
public class ButtonTests
{
    /// <summary>
    /// Instantiates a placeholder object built for the component type and returns that component
    /// from the copy, so every call gives a separate, independent button.
    /// </summary>
    static T Make<T>() where T : Component
    {
        return UnityEngine.Object.Instantiate(Host.MakePlaceholder(typeof(T))).GetComponent<T>();
    }

    /// <summary>
    /// Writes a private instance field by name; a misspelt name makes GetField return null and the
    /// call throw NullReferenceException, so flag names in InlineData must match the fields
    /// exactly.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    [Fact]
    public void ButtonsShowTheSelectionAndTogglesSlideInTurn()
    {
        using (TestApp app = new TestApp(false))
        {
            MyButton_OnOffIcon home = Make<MyButton_OnOffIcon>(), more = Make<MyButton_OnOffIcon>();
            Color32 grey = new Color32(128, 128, 128, 255);
            // Only the second button gets a custom default colour, so its later reset to grey can
            // be told apart from the white the first one returns to.
            Set(more, "_defaultColor", grey);
            ShowroomScene.Tap(home.gameObject);
            Assert.True(home.transform.Find("_btnSelectIco").gameObject.activeSelf);
            Assert.Equal((Color)Manager.SelectColor, home.transform.Find("_btnName").GetComponent<UILabel>().color);
            ShowroomScene.Tap(more.gameObject);
            Assert.False(home.transform.Find("_btnSelectIco").gameObject.activeSelf);
            Assert.Equal(Color.white, home.transform.Find("_btnName").GetComponent<UILabel>().color);
            Assert.Same(more, MyButton_OnOffIcon.LastButton);
            // Another button going away keeps the selection; the next tap resets it in its own colour.
            UnityEngine.Object.Destroy(Make<MyButton_OnOffIcon>().gameObject);
            // A frame passes so the destruction takes effect before the next tap.
            app.Frames(1);
            ShowroomScene.Tap(home.gameObject);
            Assert.False(more.transform.Find("_btnSelectIco").gameObject.activeSelf);
            Assert.Equal((Color)grey, more.transform.Find("_btnName").GetComponent<UILabel>().color);

            // Both toggles slide between x -100 and x 100, and x 0 is the centre the left one
            // reaches on its first play.
            SwitchTween[] tweens = new SwitchTween[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject prefab = Host.MakePlaceholder(typeof(SwitchTween));
                SwitchTween s = prefab.GetComponent<SwitchTween>();
                Set(s, "_Tween", prefab.AddComponent<TweenPosition>());
                Set(s, "_Startpos", new Vector3(-100, 0, 0));
                Set(s, "_EndPos", new Vector3(100, 0, 0));
                // The right tween starts hidden, so it has not woken when it is first played.
                prefab.SetActive(i == 0);
                tweens[i] = UnityEngine.Object.Instantiate(prefab).GetComponent<SwitchTween>();
            }
            SwitchTween left = tweens[0], right = tweens[1];
            app.Frames(1);
            left.PlayTween();
            // 1.1 seconds is waited after each play, long enough for the tween to reach the
            // position asserted next.
            app.Wait(1.1f);
            Assert.Equal(Vector3.zero, left.transform.localPosition);
            // Playing the right toggle moves the left one out of view: the left ends inactive and
            // marked Right while the right becomes Center.
            right.PlayTween();
            app.Wait(1.1f);
            Assert.False(left.gameObject.activeSelf);
            Assert.Equal(TweenPosEnum.Right, left.TweenEnum);
            Assert.Equal(TweenPosEnum.Center, right.TweenEnum);
            // A second play of the right toggle sends it back to its start x of -100 but leaves it
            // active.
            right.PlayTween();
            app.Wait(1.1f);
            Assert.Equal(new Vector3(-100, 0, 0), right.transform.localPosition);
            Assert.True(right.gameObject.activeSelf);

            // InfoSet stores the texture and size, Open applies them to _image and shows _panel at
            // alpha 1, and Close brings the alpha back to 0.
            DragProductPanel drag = Make<DragProductPanel>();
            Texture2D tile = new Texture2D(4, 4);
            drag.InfoSet(tile, 120, 80);
            drag.Open();
            UITexture image = drag.transform.Find("_image").GetComponent<UITexture>();
            Assert.Equal((tile, 120, 80), (image.mainTexture, image.width, image.height));
            Assert.Equal(1f, drag.transform.Find("_panel").GetComponent<UIPanel>().alpha);
            drag.Close();
            Assert.Equal(0f, drag.transform.Find("_panel").GetComponent<UIPanel>().alpha);
        }
    }

    /// <summary>
    /// Taps A, B, B on two buttons of one kind with the given flags set, logging each select (+) and
    /// reset (-) action.
    /// </summary>
    [Theory]
    [InlineData(typeof(CustomButton), "", "A+ A- B+")]
    [InlineData(typeof(CustomButton), "_continueSelf", "A+ A- B+ B-")]
    [InlineData(typeof(CustomButton), "_isPress", "A+ B+ B+")]
    [InlineData(typeof(CustomButton), "_isPress _isSelectVsRestPress", "A+ B+ B-")]
    [InlineData(typeof(MyButton), "", "A+ A- B+ B-")]
    [InlineData(typeof(MyButton), "_allowSelf", "A+ A- B+ B+")]
    [InlineData(typeof(MyButtonPlus), "", "A+ A- B+ B- B+")]
    [InlineData(typeof(MyButton_OnOffIcon), "", "A+ A- B+")]
    [InlineData(typeof(MyButton_OnOffIcon), "_allowClickAgain", "A+ A- B+ B- B+")]
    public void TapsMoveTheSelectionByEachKindsRule(Type kind, string flags, string expected)
    {
        using (TestApp app = new TestApp(false))
        {
            List<string> log = new List<string>();
            Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
            foreach (string name in new[] { "A", "B" })
            {
                GameObject go = UnityEngine.Object.Instantiate(Host.MakePlaceholder(kind));
                Component button = go.GetComponent(kind);
                // Each space-separated name is a private bool field set to true;
                // RemoveEmptyEntries makes an empty flags string set nothing.
                foreach (string flag in flags.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    Set(button, flag, true);
                }
                // MyButtonPlus also needs its four colour arrays, each set here to one default
                // Color32, before it can run.
                if (button is MyButtonPlus)
                {
                    foreach (string colors in new[] { "_spriteDefaultColor", "_spriteSelectColor", "_textDefaultColor", "_textSelectColor" })
                    {
                        Set(button, colors, new Color32[1]);
                    }
                }
                // Each action logs the button's name with + for select or - for reset, so "A+ A-
                // B+" reads as A selected, A reset, then B selected.
                kind.GetProperty("_SelectAction").SetValue(button, (Action)(() => log.Add(name + "+")));
                kind.GetProperty("_RestAction").SetValue(button, (Action)(() => log.Add(name + "-")));
                buttons[name] = go;
            }
            // A frame runs first so the buttons' frame-driven start-up has happened before any
            // tap.
            app.Frames(1);
            // The repeated tap on B tests what each kind does when its selected button is tapped
            // again: plain MyButton resets it (B-), while with _allowSelf it selects it again
            // (B+).
            foreach (string name in new[] { "A", "B", "B" })
            {
                ShowroomScene.Tap(buttons[name]);
            }
            Assert.Equal(expected, string.Join(" ", log));
        }
    }
}
