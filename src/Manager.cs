using UnityEngine;
using Lean;
using com.sytelor;

/// <summary>
/// The app's first script, on an object of the first scene beside the UI root: it hands the UI root to
/// ViewManager and opens the login view. Also holds the shared colours, texts, default image and the opened
/// panorama.
/// </summary>
public class Manager : MonoBehaviour
{
    public static readonly Color32 SelectColor = new Color32(255, 140, 0, 255);
    public static readonly Color32 BlueText = new Color32(0, 160, 233, 255);
    public static readonly Color32 YellowText = new Color32(230, 180, 80, 255);
    public static readonly Color32 Color51 = new Color32(51, 51, 51, 255);
    public static readonly Color32 Color102 = new Color32(102, 102, 102, 255);
    public static readonly Color32 Color178 = new Color32(178, 178, 178, 255);
    public static readonly Color32 Color201 = new Color32(201, 201, 201, 255);
    public static readonly Color32 ZG_015847 = new Color32(0x01, 0x58, 0x47, 255);
    public static readonly Color32 ZG_41BEA0 = new Color32(0x41, 0xBE, 0xA0, 255);

    /// <summary>
    /// The panorama now open in the full shot view.
    /// </summary>
    public static PanoramaItemModel _currentPanorama;

    private static Texture2D _defaultImage;

    /// <summary>
    /// Shown while a picture loads or when it is missing: a blank texture.
    /// </summary>
    public static Texture2D DefaultImage
    {
        get
        {
            if (_defaultImage == null)
            {
                _defaultImage = new Texture2D(2, 2);
            }
            return _defaultImage;
        }
    }

    /// <summary>
    /// The text for LeanLocalization's current language; English for any language but Chinese and Spanish.
    /// </summary>
    public static string GetCurrentText(string chinese, string english, string spanish)
    {
        switch (LeanLocalization.CurrentLanguage)
        {
            case "Chinese":
                return chinese;
            case "Spanish":
                return spanish;
            default:
                return english;
        }
    }

    void Start()
    {
        UIRoot root = FindObjectOfType<UIRoot>();
        ViewManager.UIRoot = root != null ? root.transform : transform;
        ViewManager.ShowView(ViewName.LoginView, Vector3.zero);
    }
}
