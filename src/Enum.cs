// 视图名字
public enum ViewName
{
    // 无
    None,
    // 首页
    HomeView,
    // 公司简介
    CompanyProfileView,
    // 菜单视图
    ChildMenuView,
    // 荣誉证书
    CertificateView,
    // 项目案例
    ProjectCasesView,
    // 代理商
    DealerView,
    // 企业资质 - 工厂
    QualificationsView,
    // 视频
    VideoView,
    // 联系我们
    ContactUsView,
    // 更多
    MoreView,
    // 关于
    AboutView,
    // 客戶管理 - 游客
    GuestView,
    // 全景
    PanoramicListView,
    // 户型视图
    SceneView,
    // 铺贴
    PaveView,
    // 登录
    LoginView,
    // 家装产品父容器
    ProductContainerView,
    // 配饰与布局视图
    BigImageView,
    // 智能家居
    SmartHomeView,
    // 分享
    ShareView,
    // 设置
    SettingView,
    // 图片放大
    PictureZoomView,
    // 单个VR
    Loading,
    // 产品详情
    ProductDetails,
    // 全屏 -  大图
    FullScreenBigImageView,
    // 公司大图查看
    BigCompanyPictureList,
    // 全景热点详情预览
    SceneHotSpotView,
    // VR视图
    VRView,
    // 计算器
    CalculatorView,
    // 家装互动
    InteractionView,
    // 客户管理
    CustomerView,
    // 添加游客
    AddGuestView,
    // 全屏看图
    FullShotListView,
    /// <summary>
    /// Values follow declaration order starting at 0, so adding or reordering entries shifts every
    /// later number.
    /// </summary>
    FullShotView
}

public enum PopupsIcon
{
    // 纯白色
    PureWhite,
    // 成功
    Icon_SyncSucceed
}

// 标识左右点击手势
public enum Point
{
    /// <summary>
    /// None marks that no left or right gesture has been seen.
    /// </summary>
    None,
    Left,
    Right
}

// 全屏看图点位类型
public enum FullShotBtnType
{
    // 户型视图
    Space,
    // 风格视图
    Style
}

// 户型详情坐标
public enum TweenPosEnum
{
    Left,
    Center,
    Right
}
