/*
 * Handles incoming WeChat official-account callbacks. Page_Load decrypts a stored key and passes
 * GetData to UserMessage.Handle as the delegate that receives a parsed request and its message
 * type. GetData checks its arguments and logs, then rethrows, any failure from _GetData, which
 * switches on the type. For text, image, voice, video and link messages, it saves the incoming
 * message against the fan's WXUsers row when option 11163 equals 1, downloading media first. Text
 * may also get an auto-reply. Events update a location, record a subscribe or unsubscribe, return
 * a welcome text, or hand a menu click to ClickEvent, which builds replies from the newest content
 * rows of a category.
 */
using DataHelper;

using Shove;
using Shove.Gateways.Weixin.Gongzhong;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Log;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Service;

public partial class Admin_WeiXin_WeiXinCallback : System.Web.UI.Page
{
    #region Fields

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    #endregion Fields 

    #region Methods

        // Protected Methods (1) 


        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            String ErrorDescription = string.Empty;
            // The key is kept encrypted in option 11106 and decrypted with the site public key
            // before use. A false result from Handle is only logged, so the page itself raises
            // nothing to the caller.
            String EncodingAESKey = Shove._Security.Encrypt.DecryptSES(Option.GetString(11106), SitePublicFunction.PublicKey, "utf-8");
            if (!Shove.Gateways.Weixin.Gongzhong.UserMessage.Handle(EncodingAESKey, GetData, ref ErrorDescription))
            {
                RuntimeLog.Write.Error("微信回调失败！原因：" + ErrorDescription);
            }
        }

        /// <summary>
        /// Callback for UserMessage.Handle; its signature must stay compatible with that delegate.
        /// A null request or an empty type throws at once, before any database work is done.
        /// </summary>
        public List<Shove.Gateways.Weixin.Gongzhong.Message> GetData(Shove.Gateways.Weixin.Gongzhong.Message requestMessage, String MsgType, ref String errorDescription)
        {
            RuntimeLog.Write.Debug("微信回调进入 GetData 方法, 消息类型:'" + MsgType + "'");

            if (requestMessage == null)
            {
                RuntimeLog.Write.Error("微信回调产生异常,原因：requestMessage参数为null");
                throw new Exception("requestMessage参数为null");
            }
            
            if (string.IsNullOrEmpty(MsgType))
            {
                RuntimeLog.Write.Error("微信回调产生异常,原因：MsgType参数为空");
                throw new Exception("MsgType参数为空");
            }
            // Any exception from _GetData is logged with its full text and rethrown with a bare
            // throw, which keeps the original stack trace for Handle.
            try
            {
                return _GetData(requestMessage, MsgType, ref errorDescription);
            }
            catch (Exception ex) 
            {
                RuntimeLog.Write.Error("微信回调产生异常,原因：" + ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// Returns the reply list for the cases that build one (a text auto-reply, the subscribe
        /// welcome, a menu click) and null for everything else. Every other case breaks out of the
        /// switch to the final return null, including after a logged failure.
        /// </summary>
        private List<Shove.Gateways.Weixin.Gongzhong.Message> _GetData(Shove.Gateways.Weixin.Gongzhong.Message requestMessage, String MsgType, ref String errorDescription)
        {
            String errorInfo = String.Empty;
            List<Shove.Gateways.Weixin.Gongzhong.Message> responseMessage = new List<Shove.Gateways.Weixin.Gongzhong.Message>(); ;
            String OpenId = string.Empty;
            String conentText = string.Empty;
            String xsltContent = string.Empty;
            String resoureUrlOrPath = string.Empty;
            String MediaId = string.Empty;
            String DeveloperId = string.Empty;
            String ThumbMediaId = string.Empty;
            String PicUrl = string.Empty;
            String url = string.Empty;
            // Read once per callback. Only the value 1 enables saving messages and updating fan
            // data in the cases below; any other value skips that work.
            int isAutoSaveMsg = Option.GetInt(11163);
            String msgType = MsgType;
            WXUsers wxUser;
            List<WXMessage> wxsList;
            WXMessage wxMessage;
            switch (msgType)
            {
                case "text":        //文本

                    // The as-cast trusts that the type string matches the runtime class of the
                    // request; a different class would give null here.
                    var textMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestTextMessage;

                    conentText = textMessage.Content;
                    OpenId = textMessage.OpenID;
                    DeveloperId = textMessage.MsgType;

                    if (isAutoSaveMsg == 1)                                          //粉丝对话日志开启
                    {
                        wxUser = WXUsers.Create(OpenId);

                        // An OpenID with no saved fan gives ID below 1. Breaking here also skips
                        // the auto-reply further down, so such a text gets a null result. The same
                        // happens when saving fails.
                        if (wxUser.ID < 1)
                        {
                            RuntimeLog.Write.Info("微信回调,消息:text,记录消息日志失败,原因：未找到OpenID:" + OpenId);
                            break;
                        }

                        wxsList = new List<WXMessage>();
                        wxMessage = WXMessage.Create();
                        wxMessage.TextContent = conentText;
                        wxMessage.MsgType = SitePublicEnum.WXMessageType.Text;
                        // MsgDirection 1 is set on every incoming message saved by this method.
                        wxMessage.MsgDirection = 1;
                        wxsList.Add(wxMessage);

                        if (!(WXMessageCollection.GetSaveMessage(wxUser, wxsList, out errorInfo)))
                        {
                            RuntimeLog.Write.Error("微信回调,,消息:text,记录消息日志失败,原因：" + errorInfo);
                            break;
                        }
                    }

                    // The auto-reply runs whether or not the message was saved, as long as no
                    // break happened above. A null list falls through to the final return null.
                    var texList = WXMessageCollection.AutoReplyMsg(conentText, OpenId, out errorInfo);
                    if ( texList != null) return texList;
                    break;


                case "image":      //图片

                    var imageMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestImageMessage;

                    OpenId = imageMessage.OpenID;
                    MediaId = imageMessage.MediaId;
                    DeveloperId = imageMessage.MsgType;

                    // With saving off, an image is neither downloaded nor recorded.
                    if (isAutoSaveMsg != 1)    //粉丝对话日志开启
                        break;
                    wxUser = WXUsers.Create(OpenId);
                    if (wxUser.ID < 1) break;
                    resoureUrlOrPath = "/Private/WeiXin/Image/";
                    // The media is fetched into the site folder named by resoureUrlOrPath. The
                    // stored FileName assumes it lands there as MediaId plus .jpg.
                    if (!WeiXinFactory.Create().GetDownloadFile(MediaId, resoureUrlOrPath))
                    {
                        RuntimeLog.Write.Error("微信回调,消息:image,下载图片失败,原因：" + errorInfo);
                        break;
                    }
                    wxsList = new List<WXMessage>();
                    wxMessage = WXMessage.Create();
                    wxMessage.WXIdentify = MediaId;
                    wxMessage.MsgType = SitePublicEnum.WXMessageType.Image;
                    wxMessage.FileName = "/Private/WeiXin/Image/" + MediaId + ".jpg";
                    wxMessage.MsgDirection = 1;
                    wxsList.Add(wxMessage);
                    // On a successful save the break skips the error log below it, so the log line
                    // runs only when saving fails.
                    if ((WXMessageCollection.GetSaveMessage(wxUser, wxsList, out errorInfo))) break;
                    RuntimeLog.Write.Error("微信回调,消息:image,记录消息日志失败,原因：" + errorInfo);

                    break;



                case "voice":        //音频

                    var voiceMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestVoiceMessage;
                    String voiceFormat = voiceMessage.Recognition;

                    OpenId = voiceMessage.OpenID;
                    DeveloperId = voiceMessage.MsgType;
                    MediaId = voiceMessage.MediaId;

                    if (isAutoSaveMsg != 1)    //粉丝对话日志开启
                        break;
                    // Unlike the image case, the fan's ID is not checked here before the download
                    // and save.
                    wxUser = WXUsers.Create(OpenId);
                    resoureUrlOrPath = "/Private/WeiXin/Voice/";
                    if (!WeiXinFactory.Create().GetDownloadFile(MediaId, resoureUrlOrPath))
                    {
                        RuntimeLog.Write.Error("微信回调,消息:voice.下载文件失败,原因：" + errorInfo);
                        break;
                    }
                    // The download folder is turned into a physical path so the file size can be
                    // read. This assumes the file was saved as MediaId plus .amr under the site
                    // base directory.
                    resoureUrlOrPath = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Voice/" + MediaId + ".amr";
                    var file = new System.IO.FileInfo(resoureUrlOrPath);

                    wxsList = new List<WXMessage>();
                    wxMessage = WXMessage.Create();
                    wxMessage.WXIdentify = MediaId;
                    wxMessage.MsgType = SitePublicEnum.WXMessageType.Voice;
                    wxMessage.MsgDirection = 1;
                    wxMessage.FileName = "/Private/WeiXin/Voice/" + MediaId + ".amr";
                    // Integer division by 1024 truncates. For example, a 5,000-byte file gives 4,
                    // stored as "4K", and a 900-byte file gives "0K".
                    wxMessage.FileSize = ((int)file.Length / 1024) + "K";
                    // The Recognition text from the request is saved as the message text next to
                    // the voice file.
                    wxMessage.TextContent = voiceMessage.Recognition;

                    wxsList.Add(wxMessage);
                    if ((WXMessageCollection.GetSaveMessage(wxUser, wxsList, out errorInfo))) break;
                    RuntimeLog.Write.Error("微信回调,消息:voice,记录消息日志失败,原因：" + errorInfo);

                    break;

                case "video":      //视频

                    var videoMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestVideoMessage;

                    MediaId = videoMessage.MediaId;
                    ThumbMediaId = videoMessage.ThumbMediaId;
                    OpenId = videoMessage.OpenID;
                    DeveloperId = videoMessage.MsgType;

                    if (isAutoSaveMsg != 1)    //粉丝对话日志开启
                        break;
                    wxUser = WXUsers.Create(OpenId);
                    resoureUrlOrPath = "/Private/WeiXin/Video/";
                    var weixinFactory = WeiXinFactory.Create();
                    // The video and then its thumbnail are downloaded. If either fails, nothing is
                    // saved.
                    if (!weixinFactory.GetDownloadFile(MediaId, resoureUrlOrPath))
                    {
                        RuntimeLog.Write.Error("微信回调,消息:video.下载文件失败,原因：" + errorInfo);
                        break;
                    }
                    if (!weixinFactory.GetDownloadFile(ThumbMediaId, "/Private/WeiXin/Thumb/"))
                    {
                        RuntimeLog.Write.Error("微信回调,消息:video.下载缩略图失败,原因：" + errorInfo);
                        break;
                    }
                    // The size is read from the .mp4 file on disk, using the same truncating KB
                    // rounding as the voice case.
                    resoureUrlOrPath = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Video/" + MediaId + ".mp4";
                    var fileVid = new System.IO.FileInfo(resoureUrlOrPath);

                    wxsList = new List<WXMessage>();
                    wxMessage = WXMessage.Create();
                    wxMessage.WXIdentify = MediaId;
                    wxMessage.MsgType = SitePublicEnum.WXMessageType.Video;
                    wxMessage.MsgDirection = 1;
                    wxMessage.ThumbnailUrl = "/Private/WeiXin/Thumb/" + ThumbMediaId + ".jpg";
                    wxMessage.FileName = "/Private/WeiXin/Video/" + MediaId + ".mp4";
                    wxMessage.FileSize = ((int)fileVid.Length / 1024) + "K";

                    wxsList.Add(wxMessage);

                    if ((WXMessageCollection.GetSaveMessage(wxUser, wxsList, out errorInfo))) break;
                    RuntimeLog.Write.Error("微信回调,消息:video,记录消息日志失败,原因：" + errorInfo);

                    break;
                case "event":          //事件

                    Shove.Gateways.Weixin.Gongzhong.RepuestGeographicalPositionmMessage gpMessage = null;
                    Shove.Gateways.Weixin.Gongzhong.RequestEventMessage eventMessage = null;

                    // Location-report events arrive with the event type and are recognised by
                    // their class. With saving on, their Location text is written to the fan
                    // through AddOrUpdateByOpenID.
                    if (requestMessage is Shove.Gateways.Weixin.Gongzhong.RepuestGeographicalPositionmMessage)
                    {
                        gpMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RepuestGeographicalPositionmMessage;
                        if (gpMessage == null)
                        {
                            RuntimeLog.Write.Error("微信回调,消息:event,requestMessage为NULL");
                        }

                        conentText = gpMessage.Location;
                        OpenId = gpMessage.OpenID;
                        if (isAutoSaveMsg != 1)
                            break;
                        if (!WXUsersCollection.Create().AddOrUpdateByOpenID(OpenId, conentText, out errorInfo))
                        {
                            RuntimeLog.Write.Error("微信回调,消息:event,添加或更新微信会员信息失败,原因：" + errorInfo);
                        }
                        break;
                    }
                    // A send-finish notice is accepted and ignored.
                    if (requestMessage is Shove.Gateways.Weixin.Gongzhong.RequestSendFinishMessage)
                        break;
                    eventMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestEventMessage;
                    if (eventMessage == null)
                    {
                        RuntimeLog.Write.Error("微信回调,消息:event,requestMessage为NULL");
                        break;
                    }
                    // Only subscribe is matched case-insensitively. Unsubscribe is compared
                    // exactly, and any other event string goes to ClickEvent as a menu click.
                    if (eventMessage.Event.Equals("subscribe", StringComparison.OrdinalIgnoreCase))       //关注
                    {
                        DeveloperId = eventMessage.DeveloperId;
                        OpenId = eventMessage.OpenID;
                        String ticket = eventMessage.Ticket;

                        var replyContent = Option.GetString(11104);
                        // The fan is added or updated before the welcome is sent. If that fails,
                        // no welcome is returned.
                        if (!(WXUsersCollection.Create().AddOrUpdateByOpenID(OpenId, String.Empty, out errorInfo)))
                        {
                            RuntimeLog.Write.Error("微信回调,消息:event --> 关注,添加或更新微信会员信息失败,原因：" + errorInfo);
                            break;
                        }
                        // With saving on, a non-empty ticket from the subscribe event is converted
                        // to a long, falling back to -1 when it is not numeric. It is then
                        // recorded through Subscribe. A failure there also suppresses the welcome.
                        if (Option.GetInt(11163) == 1)
                        {
                            wxUser = WXUsers.Create(OpenId);
                            if (wxUser == null || wxUser.ID < 1)
                            {
                                RuntimeLog.Write.Error(String.Format("微信回调,消息:event --> 关注,UserOpendId({0})获取新增的微信会员失败", OpenId));
                                break;
                            }
                            if (!string.IsNullOrEmpty(ticket))
                                if (!wxUser.Subscribe(Shove._Convert.StrToLong(ticket, -1), out errorInfo))
                                {
                                    RuntimeLog.Write.Error(String.Format("微信回调,消息:event --> 关注,UserOpendId({0}),二维码ticket：{1}添加二维码关注日志失败，原因:{2}", OpenId, ticket, errorInfo));
                                    break;
                                }
                        }
                        // The welcome text from option 11104 may hold HTML line breaks, so each
                        // "<br />" becomes a newline before it is sent as plain text.
                        replyContent = replyContent.Replace(@"<br />", "\n");
                        responseMessage.Add(new TextMessage(replyContent));
                        return responseMessage;
                    }
                    else if (eventMessage.Event.Equals("unsubscribe"))      //取消关注
                    {
                        OpenId = eventMessage.OpenID;
                        wxUser = WXUsers.Create(OpenId);
                        // The fan must already exist; the unsubscribe is only written to it when
                        // saving is on. No reply is built in either case.
                        if (wxUser == null || wxUser.ID < 1)
                        {
                            RuntimeLog.Write.Error(String.Format("微信回调,消息:event --> 关注,UserOpendId({0})获取取消的微信会员失败", OpenId));
                            break;
                        }
                        if (isAutoSaveMsg == 1)
                        {
                            if (!(wxUser.CancelSubscribe(out errorInfo)))
                            {
                                RuntimeLog.Write.Error(String.Format("微信回调,消息:event --> 取消关注,UserOpendId({0})取消关注更新失败！,原因：{1}", OpenId, errorInfo));
                                break;
                            }
                        }
                    }
                    else
                        return ClickEvent(eventMessage);                    //点击菜单

                    // Unsubscribe and the other non-menu event paths end here with a null result.
                    break;
                // With saving on, the Label of the reported position overwrites the fan's
                // LastLocation. This case builds no reply.
                case "location":      //地理位置
                    var locationMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestLocationMessage;

                    OpenId = locationMessage.OpenID;
                    conentText = locationMessage.Label;

                    if (isAutoSaveMsg == 1)
                    {
                        wxUser = WXUsers.Create(OpenId);
                        wxUser.LastLocation = conentText;
                        if (!(wxUser.Update(out errorInfo)))
                        {
                            RuntimeLog.Write.Error("微信回调,消息:location,更新粉丝地理位置失败,原因：" + errorInfo);
                        }
                    }
                    break;
                case "link":       //链接消息

                    var linkMessage = requestMessage as Shove.Gateways.Weixin.Gongzhong.RequestLinkMessage;
                    DeveloperId = linkMessage.DeveloperId;
                    DeveloperId = linkMessage.MsgType;
                    OpenId = linkMessage.OpenID;
                    var title = linkMessage.Title;
                    var msgId = linkMessage.MsgId;
                    url = linkMessage.Url;
                    Uri linkUri;
                    // A link is stored as an anchor only when the URL is absolute http or https.
                    // For example, a javascript: or relative URL keeps just the encoded title.
                    // Both the URL and the title are HTML-encoded first.
                    if (Uri.TryCreate(url, UriKind.Absolute, out linkUri)
                        && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                    {
                        conentText = "<a href='" + HttpUtility.HtmlEncode(url) + "' >" + HttpUtility.HtmlEncode(title) + "</a>";
                    }
                    else
                    {
                        conentText = HttpUtility.HtmlEncode(title);
                    }

                    if (isAutoSaveMsg == 1)
                    {
                        wxUser = WXUsers.Create(OpenId);

                        wxsList = new List<WXMessage>();
                        wxMessage = WXMessage.Create();
                        wxMessage.TextContent = conentText;
                        wxMessage.MsgType = SitePublicEnum.WXMessageType.Text;
                        wxMessage.MsgDirection = 1;
                        // The raw, unencoded title is kept separately in Title, while TextContent
                        // holds the encoded HTML.
                        wxMessage.Title = title;
                        wxsList.Add(wxMessage);
                        if (!(WXMessageCollection.GetSaveMessage(wxUser, wxsList, out errorInfo)))
                            RuntimeLog.Write.Error("微信回调,消息:video,记录消息日志失败,原因：" + errorInfo);
                    }
                    break;

            }


            return null;

        }

        /// <summary>
        /// Turns a menu click into reply messages. The click's EventKey, shaped "menuId.type",
        /// selects a content table and a category. An unusable key, an unsupported type, no rows or
        /// a missing single image all give an empty list, not null.
        /// </summary>
        private List<Shove.Gateways.Weixin.Gongzhong.Message> ClickEvent(RequestEventMessage eventMessage)
        {

            List<Shove.Gateways.Weixin.Gongzhong.Message> responseMessage = new List<Shove.Gateways.Weixin.Gongzhong.Message>();

            if (eventMessage == null)
            {
                RuntimeLog.Write.Error("微信回调,消息:event --> 点击菜单,参数eventMessage为NULL");
                return responseMessage;
            }
            string key = eventMessage.EventKey;
            RuntimeLog.Write.Info("微信回调,消息:event --> 点击菜单 key:" + key);
            // A key without a dot, such as "12", gives one part and is rejected. Extra parts after
            // the second are ignored.
            string[] arry = key.Split('.');
            if (arry == null || arry.Length < 2)
            {
                RuntimeLog.Write.Error("微信回调,消息:event --> 点击菜单,参数不合法");
                return responseMessage;
            }
            string menuId = arry[0];
            int type = Shove._Convert.StrToInt(arry[1], 0);
            // For key "12.2", menuId is "12", type is 2 and strWhere is "TypeId =12 and IsShow". A
            // non-numeric menu id becomes -1 in the filter.
            string strWhere = "TypeId =" + Shove._Convert.StrToLong(menuId, -1) + " and IsShow";
            long tableID = -1;
            string titleField = string.Empty;
            int navigateType = 1;
            bool isFirst = true;
            string columnField = "Content";
            string urlOrPath = string.Empty;
            int fileCount = 0;
            string imgField = string.Empty;
            // Type 1 reads table 17 with Name, Introduce and SmallImageUrl. Type 2 reads table 10
            // with Title, the default Content field and ImageUrl. navigateType later picks the
            // image folder for news items.
            if (type == 1)
            {
                tableID = 17;
                titleField = "Name";
                navigateType = 1;
                columnField = "Introduce";
                imgField = "SmallImageUrl";
            }
            else if (type == 2)
            {
                tableID = 10;
                titleField = "Title";
                navigateType = 2;
                imgField = "ImageUrl";
            }
            else
            {
                RuntimeLog.Write.Error("微信回调,消息:event --> 点击菜单,不支持的栏目类型'" + type + "'");
                return responseMessage;
            }

            // Rows are read as mobile data for the category and sorted newest first by DateTime.
            List<IDataContent> iDatas = DataCollectionFactory.CreateByTable(tableID).CreateContentCollection().ChildrensByObject(SitePublicEnum.DeviceDataType.手机数据, strWhere, "[DateTime] desc", 0, 10);

            if (iDatas == null || iDatas.Count == 0)
            {
                RuntimeLog.Write.Error("微信回调,消息:event --> 点击菜单,类别ID " + menuId + " 无可显示的内容");
                return responseMessage;
            }

            IDataContent iData = iDatas[0];
            // The ContentType of the newest row alone decides how the reply is built, even when
            // later rows differ.
            int dataType = iData.GetPropertyToInteger(SitePublicEnum.DeviceDataType.手机数据, "ContentType");
            switch (dataType)
            {
                case 1:     //文本

                    // The text reply takes the text column chosen by type (Introduce or Content),
                    // with HTML line breaks turned into newlines.
                    string title = iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, columnField).Replace(@"<br />", "\n");

                    responseMessage.Add(new TextMessage(title));
                    break;
                case 2:     //图片
                    urlOrPath = "/Private/WeiXin/Image/" + iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, imgField);
                    // A missing image file returns a fresh empty list and skips the summary log at
                    // the end.
                    if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + urlOrPath))
                    {
                        RuntimeLog.Write.Warning("微信回调,消息:event --> 点击菜单,行ID:" + iData.ID + ",图片不存在:" + urlOrPath);
                        return new List<Shove.Gateways.Weixin.Gongzhong.Message>();
                    }
                    // The image must exist on disk under the site base directory, but the reply
                    // carries its public URL, formed from the site domain plus the same relative
                    // path.
                    urlOrPath = SitePublicFunction.GetDomain() + urlOrPath;
                    responseMessage.Add(new ImageTextMessage("1", iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, titleField),
                        iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, titleField), urlOrPath, String.Empty));
                    break;
                case 3:     //音频
                    // Voice and video replies send the row's Identify value as the media
                    // reference; no local file is checked.
                    responseMessage.Add(new VoiceMessage(iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, "Identify")));

                    break;
                case 4:     //视频
                    responseMessage.Add(new VideoMessage(iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, "Identify"), iData.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, titleField), string.Empty));
                    break;
                case 5:     //图文

                    if (iDatas.Count == 0)
                    {
                        return responseMessage;
                    }
                    foreach (IDataContent item in iDatas)
                    {
                        // The first item shown uses BigImageUrl and the folder for that field;
                        // later items use the smaller image field.
                        if (isFirst)
                        {
                            isFirst = false;
                            urlOrPath = "/" + NavigateType.Create(navigateType).FileSaveFloter(SitePublicEnum.Model.None, "BigImageUrl", "图片").Replace("\\", "/") + "/" + item.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, "BigImageUrl");
                        }
                        else
                        {
                            urlOrPath = "/" + NavigateType.Create(navigateType).FileSaveFloter(SitePublicEnum.Model.None, imgField, "图片").Replace("\\", "/") + "/" + item.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, imgField);
                        }
                        if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + urlOrPath))
                        {
                            // A row whose image is missing is skipped and counted in fileCount. If
                            // nothing has been added yet, isFirst is set again so the next row
                            // takes the big-image role. For example, when row A lacks its big
                            // image, row B is shown first with BigImageUrl.
                            if (responseMessage.Count == 0)
                            {
                                isFirst = true;
                            }
                            fileCount++;
                            RuntimeLog.Write.Warning("微信回调,消息:event --> 点击菜单,行ID:" + item.ID + ",图片不存在:" + AppDomain.CurrentDomain.BaseDirectory + urlOrPath);
                            continue;
                        }

                        // The count passed to each item is the number of rows read, not the number
                        // actually added after skipped rows.
                        int size = iDatas.Count;
                        // Each item links to WeiXinImageTextDetail.aspx with the content type as
                        // nType and the row ID, under the site domain.
                        ImageTextMessage message = new ImageTextMessage(size.ToString(), item.GetPropertyToString(SitePublicEnum.DeviceDataType.手机数据, titleField),
                            "", SitePublicFunction.GetDomain() + urlOrPath, SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=" + type + "&Id=" + item.ID);
                        responseMessage.Add(message);
                    }
                    break;

                default:
                    RuntimeLog.Write.Warning("微信回调,消息:event --> 点击菜单,无效的微信数据类型");

                    break;
            }
            // The log records how many messages were built and how many rows were dropped for
            // missing images.
            RuntimeLog.Write.Info("微信回调,消息:event --> 点击菜单,返回结果数据个数:" + responseMessage.Count + ",已过滤不合法的行数:" + fileCount);
            return responseMessage;
        }

    #endregion Methods 
}
