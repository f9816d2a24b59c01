/*
 * Checks static helpers on their own: texture copying and power-of-two tests, moving steps between
 * undo and redo stacks, and switching cameras into split-screen VR. It also covers running shell
 * processes, opening the on-screen keyboard, and mapping platform and language to short codes.
 * Each test builds its own TestApp and sets the platform, language or cameras it needs inside it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;

/// <summary>
/// The utilities.
/// </summary>
public class UtilityTests
{
    [Fact]
    public void UtilitiesCopyTexturesStepUndoSwitchVRAndRunProcesses()
    {
        using (TestApp app = new TestApp(false))
        {
            Texture2D original = new Texture2D(4, 2);
            original.SetPixel(3, 1, new Color32(10, 20, 30, 40));
            Texture2D copy = TextureUtility.Setting(original, true, TextureWrapMode.Repeat);
            Assert.Equal((4, 2, TextureWrapMode.Repeat, FilterMode.Trilinear), (copy.width, copy.height, copy.wrapMode, copy.filterMode));
            Assert.Equal((Color)new Color32(10, 20, 30, 40), copy.GetPixel(3, 1));
            // Setting returns a new texture, and one frame later the original compares equal to
            // null, which Unity does for destroyed objects.
            app.Frames(1);
            Assert.True(original == null);
            // 0 counts as a power of two here, while 12 does not.
            Assert.Equal(new[] { true, true, false }, new[] { TextureUtility.IsPowerOf2(8), TextureUtility.IsPowerOf2(0), TextureUtility.IsPowerOf2(12) });

            Stack<string> undo = new Stack<string>(new[] { "pave", "move" }), redo = new Stack<string>();
            List<string> undone = new List<string>();
            // Trace: undo starts with move on top, and the first call pops move into redo and
            // reports it. The second call moves it back without reporting. The third finds redo
            // empty and does nothing, so undone is [move] and undo enumerates top first as move,
            // pave.
            UndoUtility.StepExcute(undo, redo, undone.Add);
            UndoUtility.StepExcute(redo, undo, s => { });
            UndoUtility.StepExcute(redo, undo, undone.Add);
            Assert.Equal(new[] { "move" }, undone);
            Assert.Equal(new[] { "move", "pave" }, undo);

            Camera eye = new GameObject("Main Camera", typeof(Camera), typeof(StereoCamera)).GetComponent<Camera>();
            Camera off = new GameObject("Off", typeof(Camera), typeof(StereoCamera)).GetComponent<Camera>();
            off.gameObject.SetActive(false);
            // Only the active camera is split: its rect becomes the left half and a Right Eye
            // child is shown, while the inactive one keeps the full rect.
            VRUtility.Enable(true, true);
            Assert.Equal((new Rect(0, 0, 0.5f, 1), new Rect(0, 0, 1, 1)), (eye.rect, off.rect));
            Assert.True(eye.transform.Find("Right Eye").gameObject.activeSelf);
            // Enable(false) restores the full viewport and hides Right Eye rather than removing
            // it, since Find still returns it afterwards.
            VRUtility.Enable(false);
            Assert.Equal(new Rect(0, 0, 1, 1), eye.rect);
            Assert.False(eye.transform.Find("Right Eye").gameObject.activeSelf);

            string written = Path.Combine(Application.persistentDataPath, "ran.txt");
            // The file is read right after this call, so RunProcessCommand must return only once
            // the shell has written ran.txt.
            WindowsUtility.RunProcessCommand("sh", "-c \"echo ran > '" + written + "'\"");
            Assert.Equal("ran", File.ReadAllText(written).Trim());
            // RunCommand goes through powershell, so where that cannot be started it throws a
            // Win32Exception whose message names it.
            Assert.Contains("powershell", Assert.Throws<Win32Exception>(() => WindowsUtility.RunCommand("exit")).Message);
            WindowsUtility.OpenOSK();
            Assert.Equal("file:///" + Application.streamingAssetsPath.TrimStart('/') + "/osk.exe", Assert.Single(Application.OpenedURLs));
        }
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsEditor, "pc", "windows", "Chinese", "zh")]
    [InlineData(RuntimePlatform.OSXPlayer, "mac", "macOS", "Spanish", "es")]
    [InlineData(RuntimePlatform.Android, "aphone", "android", "English", "en")]
    [InlineData(RuntimePlatform.IPhonePlayer, "UnKnown", "ios", "French", "en")]
    [InlineData(RuntimePlatform.LinuxPlayer, "Unknown", "Unknown", "Chinese", "zh")]
    public void PlatformAndLanguageMapToTheCodesTheServerGets(RuntimePlatform platform, string device, string system, string language, string abbr)
    {
        using (TestApp app = new TestApp(false))
        {
            Application.platform = platform;
            Lean.LeanLocalization.CurrentLanguage = language;
            // The device codes differ in case, with iPhone giving UnKnown and Linux giving
            // Unknown. French has no abbreviation of its own and falls back to en.
            Assert.Equal((device, system), (SystemInfoUtility.DeviceType, SystemInfoUtility.SystemType));
            Assert.Equal(abbr, LanguageManager.Instance.CurrentLanguageAbbr);
        }
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseTraditional, "Chinese")]
    [InlineData(SystemLanguage.Spanish, "Spanish")]
    [InlineData(SystemLanguage.German, "English")]
    public void SystemLanguagesFoldIntoTheAppsThree(SystemLanguage language, string expected)
    {
        using (TestApp app = new TestApp(false))
        {
            Application.systemLanguage = language;
            // Traditional Chinese folds into Chinese, and a language outside the three, German
            // here, becomes English.
            Assert.Equal(expected, LanguageManager.Instance.SystemLanguage);
        }
    }
}
