using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the views under the UI root. Each view is made once from the prefab at "Views/" + its name and kept
/// until DeleView.
/// </summary>
public static class ViewManager
{
    private static Dictionary<ViewName, Transform> _views = new Dictionary<ViewName, Transform>();

    public static Transform UIRoot { get; set; }

    /// <summary>
    /// The company child view now shown beside the child menu.
    /// </summary>
    public static ViewName CurrentChildView { get; set; }

    public static Transform ShowView(ViewName name)
    {
        return _Show(name, null);
    }

    public static Transform ShowView(ViewName name, Vector3 position)
    {
        return _Show(name, position);
    }

    /// <summary>
    /// Returns null when the view has no prefab.
    /// </summary>
    private static Transform _Show(ViewName name, Vector3? position)
    {
        Transform view = _Find(name);
        if (view == null)
        {
            GameObject prefab = Resources.Load("Views/" + name) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("没有视图预制体：Views/" + name);
                return null;
            }

            GameObject go = Object.Instantiate(prefab, UIRoot);
            go.name = name.ToString();
            view = go.transform;
            view.localPosition = Vector3.zero;
            view.localScale = Vector3.one;
            _views[name] = view;
        }

        if (position.HasValue)
        {
            view.localPosition = position.Value;
        }

        // A view hidden by HideViewAlpha becomes visible again.
        UIPanel panel = view.GetComponent<UIPanel>();
        if (panel != null && panel.alpha == 0f)
        {
            panel.alpha = 1f;
        }

        view.gameObject.SetActive(true);
        return view;
    }

    public static void HideView(ViewName name)
    {
        Transform view = _Find(name);
        if (view != null)
        {
            view.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the view by its panel's alpha, so it stays active and its scripts keep running.
    /// </summary>
    public static void HideViewAlpha(ViewName name)
    {
        Transform view = _Find(name);
        if (view == null)
        {
            return;
        }

        UIPanel panel = view.GetComponent<UIPanel>();
        if (panel == null)
        {
            panel = view.gameObject.AddComponent<UIPanel>();
        }
        panel.alpha = 0f;
    }

    public static void DeleView(ViewName name)
    {
        Transform view = _Find(name);
        if (view == null)
        {
            return;
        }

        _views.Remove(name);
        Object.Destroy(view.gameObject);
    }

    /// <summary>
    /// Forgets views destroyed from elsewhere (for example by a reset of the scene).
    /// </summary>
    private static Transform _Find(ViewName name)
    {
        Transform view;
        if (_views.TryGetValue(name, out view) && view == null)
        {
            _views.Remove(name);
        }
        return view;
    }
}
