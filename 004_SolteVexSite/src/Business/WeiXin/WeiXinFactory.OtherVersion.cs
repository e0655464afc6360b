/*
 * Builds the WeChat official-account menu from the site's navigation data and wraps the Gongzhong
 * gateway calls for access-token setup, media upload and download, and image-text material upload.
 * CreateWXMenu reads the WeChat-channel navigation entries and their type children, turns them
 * into MenuView buttons with Menu sub-items, and then either deletes the remote menu or creates it
 * from that list. UploaMassImageTextMessage uploads a material with its children and then writes
 * the returned identifier back to each item inside a DBFactory scope. Failures are logged through
 * RuntimeLog and reported by returning false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove.Gateways.Weixin.Gongzhong;
using Gongzhong = Shove.Gateways.Weixin.Gongzhong;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Shove;

namespace SolteVex.Site.Business.WeiXin
{
    public class WeiXinFactory
    {
        #region 构造创建
        /// <summary>
        /// Protected, so outside code gets instances through Create; no instance state is kept.
        /// </summary>
        protected WeiXinFactory() { }

        public static WeiXinFactory Create()
        {
            return new WeiXinFactory();
        }
        #endregion

        /// <summary>
        /// 生成微信菜单
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool CreateWXMenu(out string erMsg)
        {
            erMsg = string.Empty;
            RuntimeLog.Write.Info("同步微信菜单, begin ...");
            // Entries come back sorted by [Order], so the first three shown entries become the
            // top-level buttons.
            var navs = Navigate.Public.NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, string.Empty, "[Order]", 0, 0);
            if (navs.Count == 0)
            {
                RuntimeLog.Write.Warning("同步微信菜单失败,原因:栏目数量为零");
                return false;
            }
            int navCount = 0;
            int typeCount = 0;
            int typeTotal = 0;
            var menus = new List<Gongzhong.MenuView>();
            foreach (Navigate.Public.Navigate nav in navs)
            {
                if (!nav.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsShow"))
                {
                    continue;
                } 
                // navCount counts every shown entry, including ones skipped later for an empty
                // name. So only the first three shown entries can become buttons: if the second
                // shown entry has no name, only two buttons are built. The final log reports the
                // full shown count, not the number built.
                if (++navCount > 3)
                {
                    continue;
                }
                string name = nav.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                if (string.IsNullOrEmpty(name))
                {
                    RuntimeLog.Write.Warning("同步微信菜单提示,栏目 " + nav.ID + " 名称为空");
                    continue;
                }
                var menuView = new Gongzhong.MenuView();
                menuView.Name = name;

                List<Navigate.Base.IDataType> types;
                // Only data types 1 and 2 are accepted. One entry of any other type among the
                // first three shown aborts the whole sync before any remote call.
                if (nav.DataTypeId == 1 || nav.DataTypeId == 2)
                {
                    types = nav.TypeCollection.ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "NavigateId =" + nav.ID, "[Order]", 0, 0);
                }
                else
                {
                    erMsg = "不支持的栏目类型！目前只支持产品和新闻类型";
                    RuntimeLog.Write.Warning("同步微信菜单失败,原因:" + erMsg);
                    return false;
                }

                // Trailing slashes are trimmed first, so a link such as "/news/" becomes "/news".
                string linkUrl = nav.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "LinkUrl").TrimEnd('/');
                bool isEnbaledUrl = nav.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsInvokeLink");
                if (!string.IsNullOrEmpty(linkUrl) && isEnbaledUrl)
                {
                    menuView.Key = (linkUrl.StartsWith("http://") || linkUrl.StartsWith("https://")) ? linkUrl : SitePublicValue.SiteInfo.Domain.TrimEnd('/') + "/" + linkUrl.TrimStart('/');
                    menuView.Type = "view";
                    menus.Add(menuView);
                    // A linked entry becomes a single view button with no sub-menus, and its types
                    // are ignored.
                    continue;
                }
                menuView.Type = "click";

                // Without types a click button has nothing to open, so the entry is dropped.
                if (types.Count == 0)
                {
                    RuntimeLog.Write.Warning("同步微信菜单提示,栏目ID " + nav.ID + " 无微信类别数据");
                    continue;
                }
                // typeCount is reset for each entry, so each button takes at most five shown
                // types. Like navCount, it also counts shown types that are later dropped.
                typeCount = 0;
                foreach (Navigate.Base.IDataType type in types)
                {
                    if (!type.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsShow"))
                    {
                        continue;
                    }
                    if (++typeCount > 5)
                    {
                        continue;
                    }
                    name = type.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                    if (string.IsNullOrEmpty(name))
                    {
                        RuntimeLog.Write.Warning("同步微信菜单提示, " + nav.ID + "." + type.ID + " 类别名称为空");
                        continue;
                    }
                    // typeTotal sums the named types across all entries for the final log. It
                    // includes a view type that is dropped below for an empty link.
                    typeTotal++;
                    var menu = new Gongzhong.Menu();
                    if (type.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsEnbaledUrl"))
                    {
                        linkUrl = type.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "LinkUrl").TrimEnd('/');
                        if (string.IsNullOrEmpty(linkUrl))
                        {
                            RuntimeLog.Write.Warning("同步微信菜单提示, " + nav.ID + "." + type.ID + " 类别的链接为空");
                            continue;
                        }
                        // Same domain joining as for the entry link above.
                        menu.Key = (linkUrl.StartsWith("http://") || linkUrl.StartsWith("https://")) ? linkUrl : SitePublicValue.SiteInfo.Domain.TrimEnd('/') + "/" + linkUrl.TrimStart('/');
                        menu.Name = name;
                        menu.Type = "view";
                    }
                    else
                    {
                        // The click key joins the type ID and the entry's data type with a dot, so
                        // type 42 under a type-2 entry gives "42.2".
                        menu.Key = type.ID + "." + nav.DataTypeId;
                        menu.Name = name;
                        menu.Type = "click";
                    }
                    menuView.SubMenus.Add(menu);
                }
                // An entry whose types were all skipped produces no button.
                if (menuView.SubMenus.Count > 0)
                {
                    menus.Add(menuView);
                }
                else
                {
                    RuntimeLog.Write.Warning("同步微信菜单提示,栏目ID " + nav.ID + " 的类别没有可显示的或类别的名称为空");
                }
            }
            try
            {
                // When no button is left, the remote menu is deleted instead of being sent as an
                // empty list.
                if (menus.Count == 0)
                {
                    if (!Gongzhong.MenuManager.Delete(ref erMsg))
                    {
                        RuntimeLog.Write.Warning("同步微信菜单失败,失败在接口调用 'MenuManager.Delete',原因:" + erMsg);
                        return false;
                    }
                }
                else
                {
                    if (!Gongzhong.MenuManager.Create(menus, ref erMsg))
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
            RuntimeLog.Write.Info("同步微信菜单, end ..., 菜单项总数:" + menus.Count + ",(栏目数量为" + navCount + "个,类别个数为" + typeTotal + ")");
            return true;
        }

        /// <summary>
        /// Reads two stored option values, decrypts each with the site public key as UTF-8 text,
        /// and passes them as appId and secret to InitializeAccessToken.
        /// </summary>
        public void SetCacheAccessToken()
        {
            string appId = Shove._Security.Encrypt.DecryptSES(SolteVex.Site.Service.Option.GetString(11107), SitePublicFunction.PublicKey, "utf-8");
            string secret = Shove._Security.Encrypt.DecryptSES(SolteVex.Site.Service.Option.GetString(11108), SitePublicFunction.PublicKey, "utf-8");
            Gongzhong.Utility.InitializeAccessToken(appId, secret);
        }

        /// <summary>
        /// 上传媒体文件
        /// </summary>
        /// <param name="filePath">网站绝对路径</param>
        /// <param name="type"></param>
        /// <param name="mediaId"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool GetUploadFile(string filePath, SitePublicEnum.WXMessageType type, out string mediaId, out string erMsg)
        {
            erMsg = string.Empty;
            mediaId = string.Empty;

            // Any message type other than the four mapped here leaves uploadType empty, and it is
            // passed on as is.
            string uploadType = string.Empty;
            if (type == SitePublicEnum.WXMessageType.视频)
            {
                uploadType = "video";
            }
            else if (type == SitePublicEnum.WXMessageType.语音)
            {
                uploadType = "voice";
            }
            else if (type == SitePublicEnum.WXMessageType.图片)
            {
                uploadType = "image";
            }
            else if (type == SitePublicEnum.WXMessageType.缩略图)
            {
                uploadType = "thumb";
            }
            string body = string.Empty;
            try
            {
                // On success, mediaId is filled through ref with the gateway's media identifier.
                if (!Gongzhong.Utility.UploadFile(filePath, uploadType, ref mediaId, ref body, ref erMsg))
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
        /// 上传图文素材
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool UploaMassImageTextMessage(long messageId, out string erMsg)
        {
            erMsg = string.Empty;
            // The root material goes first, followed by its children, and all of them are sent
            // together as one multi-article message.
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
                // Each article's cover is referenced by the ThumbnailIdentify of its WXThumbnail
                // record.
                WXThumbnail wxThumbnail = WXThumbnail.Create(item.ThumbnailId);
                massImageTextMessage = new MassImageTextMessage(wxThumbnail.ThumbnailIdentify, string.Empty, item.Title, item.DetailUrl, item.Description, string.Empty);
                messages.Add(massImageTextMessage);
            }
            string wxIdentify = string.Empty;
            try
            {
                // wxIdentify receives the single identifier the gateway returns for the whole
                // upload.
                if (!Gongzhong.Utility.UploaMassImageTextMessage(messages, ref wxIdentify, ref erMsg))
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
            // Database writes start only after the remote upload has succeeded. Every item, the
            // root included, gets the same wxIdentify. The first failed Update stops the loop and
            // closes the factory with true, while completing all updates closes it with false.
            DBFactory dbFactory = DBFactory.Create(true);
            try
            {
                foreach (var item in childrens)
                {
                    item.WXIdentify = wxIdentify;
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
            dbFactory.CloseFactory(false);
            return true;
        }

        public bool GetDownloadFile(string mediaId, string filePath)
        {
            string erMsg = string.Empty;
            try
            {
                // filePath is passed by ref to the gateway, but it is a value parameter here, so
                // any change never reaches the caller. Errors are only logged, because the method
                // has no message output.
                if (!Gongzhong.Utility.DownloadFile(mediaId, ref filePath, ref erMsg))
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
    }
}
