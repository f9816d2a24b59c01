// Stand-in for Unity's enumerations used by the app (keys, platforms, languages, texture/camera settings).
namespace UnityEngine
{
    /// <summary>
    /// Holds only a few of Unity's key codes, with Unity's values.
    /// </summary>
    public enum KeyCode { Tab = 9, Return = 13, KeypadEnter = 271 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, German = 15, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Bilinear = 1, Trilinear }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }
    public enum FogMode { ExponentialSquared = 3 }
}
