using UnityEngine;
using com.sytelor;

/// <summary>
/// A paving pattern shown with its thumbnail and name.
/// </summary>
public class Pave : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;

    /// <summary>
    /// A null pattern (a single product laid without one) hides the pattern.
    /// </summary>
    public void SetPaveInfo1(PavingTypeItemModel model)
    {
        gameObject.SetActive(model != null);
        if (model == null)
        {
            return;
        }

        _name.text = model.name;
        _image.mainTexture = Manager.DefaultImage;
        model.GetThumbnail(tex =>
        {
            if (tex != null)
            {
                _image.mainTexture = tex;
            }
        });
    }
}
