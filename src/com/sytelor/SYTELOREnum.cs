using System;

namespace com.sytelor
{
    // 热点类型
    public enum HotspotType
    {
        // 导航点
        Navigation,
        // 家具平铺
        Furniture
    }

    // 图片类型
    public enum PanoramaImageType
    {
        // 小图
        Thumbnail,
        // 全景前
        Front,
        // 全景后
        Back,
        // 全景左
        Left,
        // 全景右
        Right,
        // 全景上
        Up,
        // 全景下
        Down
    }

    // 语言类型
    public enum LanguageType
    {
        /// <summary>
        /// Names double as language codes, so renaming them changes the codes the app uses.
        /// </summary>
        zh,
        en,
        es
    }
    
    // 分享内容类型
    public enum ShareContentType
    {
        LocalImage,
        UrlImage,
        Url
    }

    // 分享平台类型
    public enum SharePlatformType
    {
        // 更多（官网）
        OfficialWebsite,
        // QQ好友
        QQFriend,
        // 微信好友
        WechatFriend,
        // 微信朋友圈
        WechatMoment,
        // 手机相册
        LocalAlbum
    }

    // 场景类型
    public enum SceneType
    {
        // 户型
        RoomScene,
        // 楼盘
        HouseScene
    }

    // 场景搜索类型
    public enum SceneSearchType
    {
        // 场景名称
        SceneName,
        // 户型编号
        ProductNumber
    }

    // 排序类型
    public enum SortType
    {
        // 无
        None,
        // 最近
        Recent,
        // 最新
        Newest,
        // 最热
        Popularity,
        // 面积
        Area
    }

    // 结构类型
    public enum StructureType
    {
        /// <summary>
        /// Tree keeps items nested; Flat lists them at one level.
        /// </summary>
        Tree, Flat
    }

    // 平铺类别
    public enum QDCategoryType
    {
        // 单张
        Single,
        // 双张
        Double,
        // 多张
        Multi,
        // 拼花
        PH
    }

    // 开关类型
    public enum SwitchType
    {
        // 关
        Off,
        // 开
        On
    }

    // 铺贴区域类型
    public enum PavingAreaType
    {
        // 大厅厅
        DPH,
        // 大餐厅
        DBDX,
        // 起居室
        QYX,
        // 起居室上
        QYXTop,
        // 起居室下
        QYXBottom,
        // 起居室花瓶
        QHP,
        // 背景墙区域
        QBJQ,
        // 鞋柜
        QLMZ,
        // 地毯
        TPH,
        // 垃圾桶
        LDD
    }
    
    // 标题类型
    public enum TitleType
    {
        // 文本
        Text,
        // 图片
        Image,
        // 图片+文本
        ImageText
    }

    // 对话框类型
    public enum PopupsType
    {
        // 提示
        Toast,
        // 提示，没有图片
        ToastWithoutImage,
        // 警告
        Alert,
        // 警告，没有标题
        AlertWithoutTitle,
        // 确定
        Confirm,
        // 确定，没有标题
        ConfirmWithoutTitle,
        // 进度条
        ProgressBar,
        // 进度条，没有文本信息
        ProgressBarWithoutText,
        // 加载状态
        Loading
    }

    // 环视视频缓存类型
    public enum CacheType
    {
        // 所有
        All,
        // 已缓存
        Cached,
        // 未缓存
        NotCached
    }

    /// <summary>
    /// Integer values come from declaration order, so keep JPG first and PNG second.
    /// </summary>
    public enum ImageFormatType
    {
        JPG, PNG
    }
}
