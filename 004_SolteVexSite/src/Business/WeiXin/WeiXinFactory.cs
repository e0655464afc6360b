/*
 * Synchronises site navigation into the WeChat public-platform custom menu, and wraps the
 * gateway's Utility material calls (upload, download, delete, update) with logging and boolean
 * results. CreateWXMenu reads the navigates and categories flagged for WeChat data, builds a
 * two-level MenuView tree, then creates the platform menu, or deletes it when no item qualifies.
 * SetCacheAccessToken decrypts the stored AppId and AppSecret and passes them to
 * Utility.InitializeAccessToken. The two image-text upload methods turn a WXMaterial and its
 * children into MassImageTextMessage entries, upload them, and write the returned identifier back
 * to every material. Most methods report failure as false plus an erMsg parameter, logging a
 * warning when the gateway refuses and an error on an exception.
 */
namespace SolteVex.Site.Business.WeiXin
{
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Shove.Gateways.Weixin.Gongzhong;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;

/// <summary>
/// WX工厂类
/// </summary>
public class WeiXinFactory
{
    #region - 构造 -

    /// <summary>
    /// 构造方法
    /// </summary>
    protected WeiXinFactory()
    {
    }

    /// <summary>
    /// 构造数据实例
    /// </summary>
    /// <returns>数据实例</returns>
    public static WeiXinFactory Create()
    {
        // Instances come only from here because the constructor is protected; the object holds no
        // state, so each call is independent.
        return new WeiXinFactory();
    }

    #endregion
    #region 微信菜单方法

    /// <summary>
    /// 创建微信公共平台菜单
    /// </summary>
    public bool CreateWXMenu(out string erMsg)
    {
        erMsg = string.Empty;
        int navigateCount = 0;
        int typeCount = 0;
        int subCount = 0;
        string name = string.Empty;
        // Collects the top-level menu items; it is only sent to the platform after every navigate
        // has been examined.
        List<MenuView> menus = new List<MenuView>();

        RuntimeLog.Write.Info("同步微信菜单, begin ...");

        //同步栏目模块下的栏目
        List<SolteVex.Site.Business.Navigate.Public.Navigate> navigates =
            NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, string.Empty, "[Order]", 0, 0);
        // With no WeChat navigates at all, the method returns before touching the platform, so an
        // existing remote menu stays as it is, and erMsg stays empty.
        if (navigates.Count == 0)
        {
            RuntimeLog.Write.Warning("同步微信菜单失败,原因:栏目数量为零");
            return false;
        }

        foreach (SolteVex.Site.Business.Navigate.Public.Navigate pt in navigates)
        {
            // Hidden navigates are skipped before the counter below, so they do not use one of the
            // three top-level slots.
            if (!pt.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsShow")) continue;
            // The post-increment test lets the first three shown navigates through and skips the
            // rest, but still counts them. For example, with five shown navigates the counter ends
            // at 5 while at most three are processed. A shown navigate with an empty name still
            // uses a slot.
            if (navigateCount++ >= 3) continue;//目前公众平台接口只允许最多3个一级菜单
            name = pt.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
            if (string.IsNullOrEmpty(name))
            {
                RuntimeLog.Write.Warning("同步微信菜单提示,栏目 " + pt.ID + " 名称为空");
                continue;
            }

            //获取栏目下的子类
            MenuView navigateMenu = new MenuView();
            navigateMenu.Name = name;
            List<IDataType> pts;
            // Both supported module types load their categories the same way, filtered by this
            // navigate's ID and sorted by [Order].
            if (pt.DataTypeId == (long) SitePublicEnum.SiteModuleType.产品展示)
            {
                pts = pt.TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "NavigateId =" + pt.ID, "[Order]", 0, 0);
            }
            else if (pt.DataTypeId == (long) SitePublicEnum.SiteModuleType.新闻列表)
            {
                pts = pt.TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "NavigateId =" + pt.ID, "[Order]", 0, 0);
            }
            else
            {
                // Any of the first three shown navigates with another module type aborts the whole
                // sync before any platform call. Navigates past the third never reach this check.
                erMsg = "不支持的栏目类型！目前只支持产品和新闻类型";
                RuntimeLog.Write.Warning("同步微信菜单失败,原因:不支持的栏目类型！目前只支持产品和新闻类型");
                return false;
            }

            // A trailing slash is removed first, so a relative link "/a/b/" under a domain "D/"
            // becomes "D/a/b". Absolute http or https links are kept as they are.
            string link = pt.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "LinkUrl").TrimEnd('/');
            bool isInvokeLink = pt.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsInvokeLink");

            //如果栏目自设定了连接，则使用栏目的连接，否则遍历属下的产品类别进行设置
            if (!string.IsNullOrEmpty(link) && isInvokeLink)
            {
                // When a navigate has its own link and IsInvokeLink is set, it becomes a single
                // "view" item with no submenu, and its categories are ignored.
                navigateMenu.Key = link.StartsWith("http://") || link.StartsWith("https://")
                                       ? link
                                       : SitePublicValue.SiteInfo.Domain.TrimEnd('/') + "/" + link.TrimStart('/');
                navigateMenu.Type = "view";
                menus.Add(navigateMenu);
                continue;
            }

            // Otherwise the navigate is only a container. It is added only if at least one
            // category produces a submenu item.
            navigateMenu.Type = "click";
            if (pts.Count == 0)
            {
                RuntimeLog.Write.Warning("同步微信菜单提示,栏目ID " + pt.ID + " 无微信类别数据");
                continue;
            }
            // Reset for each navigate, because the five-item submenu limit applies per parent,
            // while typeCount keeps a running total across all navigates.
            subCount = 0;
            foreach (IDataType subpt in pts)
            {
                if (!subpt.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsShow")) continue;
                // As with the top level, hidden categories do not count. The first five shown
                // categories are considered and any later ones are skipped.
                if (subCount++ >= 5) continue;//目前公众平台接口的子菜单最大为5个
                name = subpt.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                if (string.IsNullOrEmpty(name))
                {
                    RuntimeLog.Write.Warning("同步微信菜单提示, " + pt.ID + "." + subpt.ID + " 类别名称为空");
                    continue;
                }
                // Counted before the link check below, so a category whose external link is empty
                // is still included in the logged total.
                typeCount++;
                MenuView typeMenu = new MenuView();
                if (subpt.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsEnbaledUrl"))
                {
                    //启用了外置链接
                    link = subpt.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "LinkUrl").TrimEnd('/');
                    if (string.IsNullOrEmpty(link))
                    {
                        RuntimeLog.Write.Warning("同步微信菜单提示, " + pt.ID + "." + subpt.ID + " 类别的链接为空");
                        continue;
                    }

                    // Same link rule as for navigates: relative paths are joined to the site
                    // domain with exactly one slash between them.
                    typeMenu.Key = link.StartsWith("http://") || link.StartsWith("https://")
                                       ? link
                                       : SitePublicValue.SiteInfo.Domain.TrimEnd('/') + "/" + link.TrimStart('/');
                    typeMenu.Name = name;
                    typeMenu.Type = "view";
                }
                else
                {
                    // Click items carry the category ID and the parent's module type joined by a
                    // dot. For example, category 12 under module type 3 gives the key "12.3".
                    typeMenu.Key = subpt.ID + "." + pt.DataTypeId;
                    typeMenu.Name = name;
                    typeMenu.Type = "click";
                }
                navigateMenu.SubMenus.Add(typeMenu);
            }
            if (navigateMenu.SubMenus.Count > 0)
            {
                menus.Add(navigateMenu);
            }
            else
            {
                RuntimeLog.Write.Warning("同步微信菜单提示,栏目ID " + pt.ID + " 的类别没有可显示的或类别的名称为空");
            }
        }

        try
        {
            //如果不存在任何菜单，则删除创建的菜单
            if (menus.Count == 0)
            {
                // An empty tree means nothing is displayable, so the platform menu is removed
                // rather than left showing outdated items.
                if (!MenuManager.Delete(ref erMsg))
                {
                    RuntimeLog.Write.Warning("同步微信菜单失败,失败在接口调用 'MenuManager.Delete',原因:" + erMsg);
                    return false;
                }
            }
            else
            {
                // The whole tree is sent in one call, so the platform menu is replaced only when
                // the gateway accepts all of it.
                if (!MenuManager.Create(menus, ref erMsg))
                {
                    RuntimeLog.Write.Warning("同步微信菜单失败,失败在接口调用 'MenuManager.Create',原因:" + erMsg);
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            RuntimeLog.Write.Error("同步微信菜单失败", ex);
            return false;
        }
        // navigateCount here includes shown navigates beyond the third, and typeCount includes
        // every named category that got past the limits.
        RuntimeLog.Write.Info("同步微信菜单, end ..., 菜单项总数:" + menus.Count + ",(栏目数量为" + navigateCount + "个,类别个数为" + typeCount + ")");
        return true;
    }

    /// <summary>
    /// 设置工具缓存令牌
    /// </summary>
    public void SetCacheAccessToken()
    {
        // The AppId is stored encrypted in the system options. A missing value ends the method
        // silently, with no log entry.
        string appId = SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.SystemConfig.微信公众号AppId);
        if (string.IsNullOrEmpty(appId)) return;

        try
        {
            // If decryption throws, the method returns without initialising the token, and the
            // exception is swallowed.
            appId = Shove._Security.Encrypt.DecryptSES(appId, SitePublicFunction.PublicKey, "utf-8");
        }
        catch { return; }

        string appSecret = SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.SystemConfig.微信公众号AppSecret);
        if (string.IsNullOrEmpty(appSecret))
        {
            return;
        }

        try
        {
            appSecret = Shove._Security.Encrypt.DecryptSES(appSecret, SitePublicFunction.PublicKey, "utf-8");
        }
        catch { return; }

        // Runs only when both values exist and both decrypt without an exception.
        Utility.InitializeAccessToken(appId, appSecret);
    }
    #endregion
    #region 素材管理

    /// <summary>
    /// 上传媒体文件[图片（image）、语音（voice）、视频（video）和缩略图（thumb）]。
    /// </summary>
    public bool UploadPermanenceFileMaterial(string filePath, SitePublicEnum.WXMessageType type, out string mediaId, out string erMsg)
    {
        erMsg = string.Empty;
        mediaId = string.Empty;
        string mediaType = string.Empty;
        // Maps the message type to the gateway's media type string. Any other type leaves it
        // empty, and that empty string is passed on as is.
        if (type == SitePublicEnum.WXMessageType.视频)
        {
            mediaType = "video";
        }
        else if (type == SitePublicEnum.WXMessageType.语音)
        {
            mediaType = "voice";
        }
        else if (type == SitePublicEnum.WXMessageType.图片)
        {
            mediaType = "image";
        }
        else if (type == SitePublicEnum.WXMessageType.缩略图)
        {
            mediaType = "thumb";
        }
        string pictureUrl = string.Empty;
        try
        {
            // Title and description are passed empty for these media types. The returned
            // pictureUrl is collected but not given back to the caller; only mediaId is.
            if (!Utility.UploadPermanenceFileMaterial(filePath, mediaType, string.Empty, string.Empty, ref mediaId, ref pictureUrl, ref erMsg))
            {
                RuntimeLog.Write.Warning("上传媒体文件失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            erMsg = "上传媒体文件失败";
            RuntimeLog.Write.Error(erMsg, ex);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 上传视频文件（视频文件只能使用此方法上传）。
    /// </summary>
    public bool UploadPermanenceVideoMaterial(string filePath, SitePublicEnum.WXMessageType type, string vdTitle, string vdDesc, out string mediaId, out string erMsg)
    {
        erMsg = string.Empty;
        mediaId = string.Empty;
        string mediaType = string.Empty;
        // Only the video type is mapped here. Any other type sends an empty media type string
        // together with the title and description.
        if (type == SitePublicEnum.WXMessageType.视频)
        {
            mediaType = "video";
        }
        string pictureUrl = string.Empty;
        try
        {
            if (!Utility.UploadPermanenceFileMaterial(filePath, mediaType, vdTitle, vdDesc, ref mediaId, ref pictureUrl, ref erMsg))
            {
                RuntimeLog.Write.Warning("上传永久视频文件失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            erMsg = "上传视频文件失败";
            RuntimeLog.Write.Error(erMsg, ex);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 上传永久图文信息素材,（配置好图文信息素材后再进行此操作）。
    /// </summary>
    public bool UploadPermanenceImageTextMaterial(long messageId, out string erMsg)
    {
        erMsg = string.Empty;
        WXMaterial mainMessage = WXMaterial.Create(messageId);

        List<WXMaterial> messages = mainMessage.Childrens;
        // The main material is put first, so the uploaded article order is main item followed by
        // its children.
        messages.Insert(0, mainMessage);
        if (messages.Count == 0)
        {
            erMsg = "无效的图文素材Id";
            return false;
        }

        List<MassImageTextMessage> massMessages = new List<MassImageTextMessage>();
        MassImageTextMessage mes = null;

        foreach (WXMaterial message in messages)
        {
            WXThumbnail thThumbnail = WXThumbnail.Create(message.ThumbnailId);
            // Each article uses the platform identifier of its thumbnail record, not the local
            // thumbnail ID. The article fields left empty are passed as empty strings.
            mes = new MassImageTextMessage(thThumbnail.ThumbnailIdentify,
                string.Empty, message.Title, message.DetailUrl, message.Description, string.Empty);
            massMessages.Add(mes);
        }

        //上传图文素材
        string wxIdentify = string.Empty;
        try
        {
            if (!Utility.UploadPermanenceImageTextMaterial(massMessages, ref wxIdentify, ref erMsg))
            {
                RuntimeLog.Write.Warning("上传图文素材失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            RuntimeLog.Write.Error("上传图文素材失败", ex);
            return false;
        }

        // The returned identifier is written only after the upload succeeds. The factory is closed
        // with true as soon as one update fails, and with false after all succeed.
        DBFactory factory = DBFactory.Create(true);
        foreach (WXMaterial message in messages)
        {
            message.WXIdentify = wxIdentify;
            if (!message.Update(out erMsg))
            {
                factory.CloseFactory(true);
                return false;
            }
        }
        factory.CloseFactory(false);
        return true;
    }

    /// <summary>
    /// 下载媒体文件。
    /// </summary>
    public bool GetDownloadFile(string mediaId, string filePath)
    {
        string erMsg = string.Empty;
        try
        {
            // The caller learns only success or failure. Any error text goes to the log, and any
            // path value the gateway writes back through the ref parameter is not returned.
            if (!Utility.DownloadFile(mediaId, ref filePath, ref erMsg))
            {
                RuntimeLog.Write.Warning("下载媒体文件失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            RuntimeLog.Write.Error("下载媒体文件失败", ex);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 删除永久媒体素材。
    /// </summary>
    public bool DeletePermanenceMaterial(string mediaId, out string erMsg)
    {
        erMsg = string.Empty;
        try
        {
            // Gateway refusals keep the gateway's erMsg, while exceptions replace it with a fixed
            // message.
            if (!Utility.DeletePermanenceMaterial(mediaId, ref erMsg))
            {
                RuntimeLog.Write.Warning("删除永久媒体文件失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            erMsg = "删除永久媒体文件失败";
            RuntimeLog.Write.Error(erMsg, ex);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 修改永久图文素材(编辑永久图文素材，不能修改缩略图)。
    /// </summary>
    public bool UpdatePermanenceImageTextMaterial(List<MassImageTextMessage> massimagetextmessage, string media_id, ref string erMsg)
    {
        // erMsg is a ref parameter, but its incoming value is cleared first, so after a call it
        // only ever holds this call's error.
        erMsg = string.Empty;
        try
        {
            if (!Utility.UpdatePermanenceImageTextMaterial(massimagetextmessage, media_id, ref erMsg))
            {
                RuntimeLog.Write.Warning("更新永久图文信息失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            erMsg = "更新永久图文信息失败";
            RuntimeLog.Write.Error(erMsg, ex);
            return false;
        }
        return true;
    }
    /// <summary>
    /// 上传图文素材
    /// </summary>
    /// <param name="messageId"></param>
    /// <param name="erMsg"></param>
    /// <returns></returns>
    public bool UploaMassImageTextMessage(long messageId, out string erMsg)
    {
        erMsg = string.Empty;
        // Works like UploadPermanenceImageTextMaterial, but uploads through
        // UploaMassImageTextMessage and also catches exceptions during the identifier updates.
        WXMaterial wxMaterial = WXMaterial.Create(messageId);
        List<WXMaterial> childrens = wxMaterial.Childrens;
        childrens.Insert(0, wxMaterial);
        if (childrens.Count == 0)
        {
            erMsg = "无效的图文素材Id";
            return false;
        }
        List<MassImageTextMessage> messages = new List<MassImageTextMessage>();
        MassImageTextMessage massImageTextMessage = null;
        foreach (var item in childrens)
        {
            WXThumbnail wxThumbnail = WXThumbnail.Create(item.ThumbnailId);
            massImageTextMessage = new MassImageTextMessage(wxThumbnail.ThumbnailIdentify, string.Empty, item.Title, item.DetailUrl, item.Description, string.Empty);
            messages.Add(massImageTextMessage);
        }
        string wxIdentify = string.Empty;
        try
        {
            // wxIdentify receives the identifier the gateway returns for the whole group of
            // articles, and every material below is stamped with it.
            if (!Utility.UploaMassImageTextMessage(messages, ref wxIdentify, ref erMsg))
            {
                RuntimeLog.Write.Warning("上传图文素材失败，原因：" + erMsg);
                return false;
            }
        }
        catch (Exception ex)
        {
            RuntimeLog.Write.Error("上传图文素材失败", ex);
            return false;
        }
        DBFactory dbFactory = DBFactory.Create(true);
        try
        {
            foreach (var item in childrens)
            {
                item.WXIdentify = wxIdentify;
                // On the first failed update, erMsg holds that update's message, and the remaining
                // materials are not updated.
                if (!item.Update(out erMsg))
                {
                    dbFactory.CloseFactory(true);
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            dbFactory.CloseFactory(true);
            erMsg = "更新微信标识失败";
            RuntimeLog.Write.Error("上传图文素材失败," + erMsg, ex);
            return false;
        }
        // Reached only when every material took the identifier; closed with false, as on the
        // success paths elsewhere.
        dbFactory.CloseFactory(false);
        return true;
    }
    #endregion
}
}
