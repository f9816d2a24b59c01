// The host's command line: builds the first scene, sets the device a start argument names, runs frames and takes the
// user's commands from stdin.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program
{
    const int FramesAfterCommand = 15;

    static void Main(string[] args)
    {
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        if (args.Length > 0) SetDevice(args[0]);
        ShowroomScene.Build();
        ShowroomScene.RunFrames(FramesAfterCommand);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            string command = words[0];
            string path = words.Length > 1 ? words[1] : "";
            GameObject target = path.Length > 0 ? ShowroomScene.Find(path) : null;
            if (command == "quit") return;
            if (command == "show") Show();
            else if (command == "wait" && float.TryParse(path, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                ShowroomScene.RunFrames((int)Math.Ceiling(seconds / ShowroomScene.FrameTime - 0.001f));
            else if ((command == "click" || command == "type" || command == "drag" || command == "slide") && target == null)
                Console.WriteLine("No object at " + path);
            else if (command == "click") ShowroomScene.Tap(target);
            else if (command == "type" && target.GetComponent<UIInput>() != null)
                target.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
            else if (command == "type") Console.WriteLine(path + " is no input");
            else if (command == "drag" && words.Length > 2 && words[2].Split(' ') is string[] d && d.Length == 2
                && float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                && float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                ShowroomScene.Drag(target, new Vector2(dx, dy));
            else if (command == "slide" && target.GetComponent<UISlider>() != null && words.Length > 2
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                target.GetComponent<UISlider>().value = value;
            else Console.WriteLine("Commands: show | click PATH | type PATH TEXT | drag PATH DX DY | slide PATH VALUE | wait SECONDS | quit");
            ShowroomScene.RunFrames(FramesAfterCommand);
        }
    }

    /// <summary>
    /// What Unity's player would report on that device: "android" (a phone with a gyroscope) or "windows".
    /// </summary>
    static void SetDevice(string device)
    {
        if (device == "android")
        {
            Application.platform = RuntimePlatform.Android;
            Application.isMobilePlatform = true;
            SystemInfo.supportsGyroscope = true;
            SystemInfo.deviceModel = "HUAWEI ELE-AL00";
        }
        else if (device == "windows") Application.platform = RuntimePlatform.WindowsPlayer;
        else Console.WriteLine("Devices: android | windows");
    }

    /// <summary>
    /// Each active view or popup under the UI root, then its buttons, inputs and labels with their paths.
    /// </summary>
    static void Show()
    {
        foreach (Transform view in ShowroomScene.UIRoot)
        {
            if (!view.gameObject.activeSelf || view.GetComponent<Camera>() != null) continue;
            UIPanel panel = view.GetComponent<UIPanel>();
            Console.WriteLine(view.name + (panel != null && panel.alpha == 0f ? " (hidden by alpha)" : ""));
            Walk(view, view.name);
        }
    }

    static void Walk(Transform parent, string path)
    {
        foreach (Transform t in parent)
        {
            if (!t.gameObject.activeSelf) continue;
            string p = path + "/" + t.name;
            UIInput input = t.GetComponent<UIInput>();
            UILabel label = t.GetComponent<UILabel>();
            if (IsButton(t.gameObject)) Console.WriteLine("  button " + p);
            if (input != null) Console.WriteLine("  input  " + p + " = \"" + input.value + "\"");
            else if (label != null) Console.WriteLine("  label  " + p + " = \"" + label.text.Replace("\n", "\\n") + "\"");
            if (input == null) Walk(t, p);
        }
    }

    /// <summary>
    /// Something answers a tap: a listener, or a script with OnClick or OnPress.
    /// </summary>
    static bool IsButton(GameObject go)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == "OnClick" || m.Name == "OnPress") return true;
        return false;
    }
}
