// The host's command line: builds the first scene, runs frames and takes the user's commands from stdin.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program
{
    const int FramesAfterCommand = 15;

    static void Main()
    {
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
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
            else if ((command == "click" || command == "type") && target == null)
                Console.WriteLine("No object at " + path);
            else if (command == "click") ShowroomScene.Tap(target);
            else if (command == "type" && target.GetComponent<UIInput>() != null)
                target.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
            else if (command == "type") Console.WriteLine(path + " is no input");
            else Console.WriteLine("Commands: show | click PATH | type PATH TEXT | wait SECONDS | quit");
            ShowroomScene.RunFrames(FramesAfterCommand);
        }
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
