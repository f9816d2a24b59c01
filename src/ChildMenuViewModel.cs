/*
 * Drives the company submenu: seven tab buttons switch the visible child view and a back button
 * returns to the home view. OnSelect shows the chosen view, plays its entry tween and records it
 * in ViewManager.CurrentChildView. OnBack deletes every child view except the current one and
 * frees unused assets. Half a second later it shows home and deletes the menu and the current
 * child view.
 */
using UnityEngine;
using com.sytelor;
public class ChildMenuViewModel : MonoBehaviour
{

    [SerializeField]
    GameObject _Back;

    [SerializeField]
    SwitchBgVsTextColorBtn _Company;
    [SerializeField]
    SwitchBgVsTextColorBtn _Certificate;
    [SerializeField]
    SwitchBgVsTextColorBtn _ProjectCases;
    [SerializeField]
    SwitchBgVsTextColorBtn _Qualifications;
    [SerializeField]
    SwitchBgVsTextColorBtn _Dealers;
    [SerializeField]
    SwitchBgVsTextColorBtn _Video;
    [SerializeField]
    SwitchBgVsTextColorBtn _Contact;

    // 最后一次点击对于的视图;
    // 用于过滤点击同一个按钮;
    ViewName _lastView;

    #region 监听函数
    void Start()
    {
        AddClickEven();//添加点击事件;

        // The company tab starts selected, so _lastView and CurrentChildView are set to match it,
        // and a click on that tab is then ignored.
        _Company.Select();
        _lastView = ViewName.CompanyProfileView;

        ViewManager.CurrentChildView = ViewName.CompanyProfileView;
    }



    void AddClickEven()
    {
        UIEventListener.Get(_Back).onClick += OnBack;

        _Company._clickEvent += OnCampany;
        _Certificate._clickEvent += OnCertificate;
        _ProjectCases._clickEvent += OnProjectCases;
        _Qualifications._clickEvent += OnQualifications;
        _Dealers._clickEvent += OnDealers;
        _Video._clickEvent += OnVideo;
        _Contact._clickEvent += OnContact;
    }

    #endregion



    #region 点击事件处理;


    void OnBack(GameObject g)
    {
        PopupsManager.ShowLoading();

        // The current child view is skipped in each of these checks, so it stays on screen until
        // _InvokeBack deletes it.
        if (ViewManager.CurrentChildView != ViewName.CertificateView)
        {
            ViewManager.DeleView(ViewName.CertificateView);
        }

        if (ViewManager.CurrentChildView != ViewName.CompanyProfileView)
        {
            ViewManager.DeleView(ViewName.CompanyProfileView);
        }

        if (ViewManager.CurrentChildView != ViewName.ProjectCasesView)
        {
            ViewManager.DeleView(ViewName.ProjectCasesView);
        }

        if (ViewManager.CurrentChildView != ViewName.QualificationsView)
        {
            ViewManager.DeleView(ViewName.QualificationsView);
        }

        if (ViewManager.CurrentChildView != ViewName.DealerView)
        {
            ViewManager.DeleView(ViewName.DealerView);
        }

        if (ViewManager.CurrentChildView != ViewName.VideoView)
        {
            ViewManager.DeleView(ViewName.VideoView);
        }

        if (ViewManager.CurrentChildView != ViewName.ContactUsView)
        {
            ViewManager.DeleView(ViewName.ContactUsView);
        }

        // Run after the deletions so the assets of the removed views can be freed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // _InvokeBack runs half a second later and closes the loading popup opened at the top of
        // OnBack.
        Invoke("_InvokeBack", 0.5f);
    }

    void _InvokeBack()
    {
        PopupsManager.Close();
        ViewManager.ShowView(ViewName.HomeView);
        ViewManager.DeleView(ViewName.ChildMenuView);
        // CurrentChildView still holds the last tab chosen in OnSelect when it is read here, after
        // the menu is deleted.
        ViewManager.DeleView(ViewManager.CurrentChildView);
    }

    void OnCampany()
    {
        OnSelect(ViewName.CompanyProfileView);
    }

    void OnCertificate()
    {
        OnSelect(ViewName.CertificateView);
    }

    void OnProjectCases()
    {
        OnSelect(ViewName.ProjectCasesView);
    }

    void OnQualifications()
    {
        OnSelect(ViewName.QualificationsView);
    }

    void OnDealers()
    {
        OnSelect(ViewName.DealerView);
    }

    void OnVideo()
    {
        OnSelect(ViewName.VideoView);
    }

    void OnContact()
    {
        OnSelect(ViewName.ContactUsView);
    }

    void OnSelect(ViewName view = ViewName.None)
    {
        if (view == ViewName.None) return;

        // 点击了同一个按钮,返回;
        if (_lastView == view) return;
        _lastView = view;

        // ShowView returns the view's transform. A null result ends the switch before the tween
        // plays and before CurrentChildView changes.
        Transform viewTransform = ViewManager.ShowView(view);
        if (viewTransform == null) return;

        viewTransform.GetComponent<Control_ChildView>().PlayTween();
        ViewManager.CurrentChildView = view;

    }
    #endregion
}
