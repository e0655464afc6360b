/*
 * Serves as the base page class that adds SEO head tags, startup scripts and optional gzip output
 * caching to ASP.NET Web Forms pages. OnLoad reads site and cache settings to decide which QR-code
 * overlays, hidden links and statistics scripts to register. Render then either writes the page
 * normally or captures the HTML, gzips it and stores it in the page cache. View state is neither
 * loaded nor saved, so a postback that still carries a non-empty __VIEWSTATE field is sent to the
 * site error handler in OnLoad.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SolteVex.Ajax
{
    /// <summary>
    /// 页面基类
    /// </summary>
    public class SolteVexBasePage : System.Web.UI.Page
    {
        #region SEO属性设置
        /// <summary>
        /// One SolteVexSEO instance is created lazily and shared by all three SEO properties, so
        /// whichever property is read first builds it for the whole request.
        /// </summary>
        private SolteVexSEO _SEO;
        /// <summary>
        /// SEO标题
        /// </summary>
        public string SEOTitle
        {
            // Returns the raw title text with no tag around it, unlike the keywords and
            // description properties.
            get
            {
                if (_SEO == null)
                {
                    _SEO = new SolteVexSEO();
                }
                return _SEO.SEOTitle;
            }
        }

        /// <summary>
        /// SEO关键词
        /// </summary>
        public string SEOKeyWords
        {
            get
            {
                if (_SEO == null)
                {
                    _SEO = new SolteVexSEO();
                }
                // Wraps the keyword text in a complete meta element, inserting the stored value
                // as-is between the quotes, so markup can output the property directly.
                return "<meta name=\"keywords\" content=\"" + _SEO.SEOKeyWords + "\"/>";
            }
        }

        /// <summary>
        /// SEO描述
        /// </summary>
        public string SEODescription
        {
            get
            {
                if (_SEO == null)
                {
                    _SEO = new SolteVexSEO();
                }
                return "<meta name=\"description\" content=\"" + _SEO.SEODescription + "\"/>";
            }
        }
        #endregion

        //事件处理
        #region 重载Page事件处理
        /// <summary>
        /// 页面加载
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            //检查Form中是否包含序列化内容
            if (this.IsPostBack)
            {
                // The override below always returns null, so no posted view state is ever used;
                // any non-empty __VIEWSTATE value on a postback counts as invalid input here.
                string viewStateMac = Request.Form["__VIEWSTATE"];
                if (!string.IsNullOrEmpty(viewStateMac))
                {
                    //返回无效页面处理
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的参数"));
                    // Returning here skips every script registration and base.OnLoad, so the
                    // page's own Load handlers never run for this request.
                    return;
                }
            }

            //前端页面回发需要
            Page.Form.Attributes.Add("Page", Page.Request.Url.ToString());

            //请求地址
            System.Web.HttpContext.Current.Request.Url.AbsolutePath.ToLower();

            StringBuilder script = null;
            // Read once and reused by the mobile-link block and the visit-statistics block below.
            bool isIndex = SolteVex.Site.Cache.CachePage.CurrentIsIndexPage;
            //手机端
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1)
            {
                //显示电脑和手机加密链接
                if (SolteVex.Site.Business.SitePublicValue.SiteConfig.IsShowQRCodeMobile
                    && SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile == 1)
                {
                    EplusQrCodeHelper qrHelper = new EplusQrCodeHelper();
                    // The generated QR script targets the configured mobile domain; it is
                    // registered only when the visit device is 1, the config flag is on and
                    // IsOpenMobile equals 1.
                    string qrCodeScript = qrHelper.CreaterQrCodeImage(SolteVex.Site.Business.SitePublicValue.SiteInfo.MobileDomain);
                    ClientScript.RegisterStartupScript(this.GetType(), "qrcodeimage", qrCodeScript, false);
                }

                //显示微信二维码
                if (SolteVex.Site.Business.SitePublicValue.SiteConfig.IsShowQRCodeWeiXin)
                {
                    // Each overlay gets a fresh builder. The inline script moves the fixed div
                    // into the parent document's body when the page runs inside an iframe, then
                    // clears the original element.
                    script = new StringBuilder();
                    //为兼容IE6IE7在IE开发者工具中调试不了
                    //所以把QRWeixin追加到parent文档末尾
                    script.Append(@"
                            <div style='position:fixed;z-index:60000;")
                        .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.QRCodeStyleWeixin)
                        .Append(@";width:100px; height:100px;' id='qrWeixin'>
                                <img src='")
                        .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.DefaultQRCodeWeixin)
                        .Append(@"' width='100' height='100' />
                                <div style=' font-family:微软雅黑; font-size:12px; line-height:16px; padding:0 8px; background-color:#fff; text-align:center;'>")
                        .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.QRCodeWeixinTip)
                        .Append(@"</div>
                            </div>
                            <script type='text/javascript'>
                                if (self.frameElement && self.frameElement.tagName == 'IFRAME') {
                                    $(window.parent.document).find('body').append(document.getElementById('qrWeixin').outerHTML);
                                    document.getElementById('qrWeixin').outerHTML = '';
                                }
                            </script>");
                    // addScriptTags is false, so the HTML and script tags in the string are
                    // emitted exactly as built; each overlay uses its own key so the registrations
                    // do not replace one another.
                    ClientScript.RegisterStartupScript(this.GetType(), "qrWeixin", script.ToString(), false);
                }

                //显示APP二维码
                if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenApp == 1
                    && SolteVex.Site.Business.SitePublicValue.Service.AppOpenExpireTime > DateTime.Now)
                {
                    //为兼容IE6IE7在ID开发者工具中调试不了
                    //所以把QRAPP追加到parent文档末尾
                    if (SolteVex.Site.Business.SitePublicValue.SiteConfig.IsShowQRCodeAPPAndroid)
                    {
                        // The Android and iOS overlays are checked independently inside the outer
                        // test, which needs IsOpenApp equal to 1 and an AppOpenExpireTime later
                        // than the current time.
                        script = new StringBuilder();
                        script.Append(@"
                            <div style='position:fixed;z-index:60000;")
                            .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.QRCodeStyleAPPAndroid)
                            .Append(@";width:100px; height:100px;' id='qrAPPAndroid'>
                                <img src='/Images/qrCode_Android.jpg' width='100' height='100' />
                                <div style=' font-family:微软雅黑; font-size:12px; line-height:16px; padding:0 8px; background-color:#fff; text-align:center;'>")
                            .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.QRCodeAPPAndroidTip)
                            .Append(@"</div>
                            </div>
                            <script type='text/javascript'>
                                if (self.frameElement && self.frameElement.tagName == 'IFRAME') {
                                    $(window.parent.document).find('body').append(document.getElementById('qrAPPAndroid').outerHTML);
                                    document.getElementById('qrAPPAndroid').outerHTML = '';
                                }
                            </script>");
                        ClientScript.RegisterStartupScript(this.GetType(), "qrAPPAndroid", script.ToString(), false);
                    }

                    // The same structure as the Android block, with a fixed iOS image path and its
                    // own style, tip text and element id.
                    if (SolteVex.Site.Business.SitePublicValue.SiteConfig.IsShowQRCodeAPPIOS)
                    {
                        script = new StringBuilder();
                        script.Append(@"
                            <div style='position:fixed;z-index:60000;")
                            .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.QRCodeStyleAPPIOS)
                            .Append(@";width:100px; height:100px;' id='qrAPPIOS'>
                                <img src='/Images/qrCode_IOS.jpg' width='100' height='100' />
                                <div style=' font-family:微软雅黑; font-size:12px; line-height:16px; padding:0 8px; background-color:#fff; text-align:center;'>")
                            .Append(SolteVex.Site.Business.SitePublicValue.SiteConfig.QRCodeAPPIOSTip)
                            .Append(@"</div>
                            </div>
                            <script type='text/javascript'>
                                if (self.frameElement && self.frameElement.tagName == 'IFRAME') {
                                    $(window.parent.document).find('body').append(document.getElementById('qrAPPIOS').outerHTML);
                                    document.getElementById('qrAPPIOS').outerHTML = '';
                                }
                            </script>");
                        ClientScript.RegisterStartupScript(this.GetType(), "qrAPPIOS", script.ToString(), false);
                    }
                }

                //是否显示进入手机网站
                if (isIndex
                    && SolteVex.Site.Business.SitePublicValue.Service.IsOpenMobile > 0)
                {
                    // Unlike the QR condition, any IsOpenMobile value above 0 is enough here; the
                    // hidden anchor points to the mobile domain followed by "/m".
                    ClientScript.RegisterStartupScript(this.GetType(), "mobileLink", "<a style='display:none' href='" + SolteVex.Site.Business.SitePublicValue.SiteInfo.MobileDomain + "/m'>进入手机网站</a>", false);
                }
            }

            //访问统计
            if (isIndex)
            {
                script = new StringBuilder();
                // Builds a delayed script that requests the statistics endpoint one second (1000
                // ms) after load, swallowing any error. Only the event name and event info are
                // URL-encoded as UTF-8; sid and pwd are appended unchanged.
                script.Append(@"<script type=""text/javascript"">setTimeout(function(){try{$.getScript('http://")
                    .Append(SolteVex.Site.Business.SitePublicValue.RunEnvironmentUrlPrefix)
                    .Append(@"c.stats.example/c.do")
                    .Append(@"?sid=")
                    .Append(SolteVex.Site.Business.SitePublicValue.SiteId)
                    .Append(@"&pwd=")
                    .Append(SolteVex.Site.Business.SitePublicValue.VisitStatisticsPws)
                    .Append(@"&event=").Append(HttpUtility.UrlEncode("首页", Encoding.UTF8))
                    .Append(@"&event_info=").Append(HttpUtility.UrlEncode("首页统计", Encoding.UTF8))
                    .Append(@"&speed=0');}catch(err){}")
                    .Append(@"},1000)</script>");

                // This three-argument overload does not add script tags, which is why the string
                // carries its own script element.
                this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "visited", script.ToString());
            }

            //百度统计追加
            if (SolteVex.Site.Cache.CachePage.FromDevice==1
                && SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1
                && !string.IsNullOrEmpty(SolteVex.Site.Business.SitePublicValue.SiteConfig.BaiduVisitStatisticCode))
            {
                // Both FromDevice and CurrentVisitDevice must be 1 and a statistics code must be
                // configured; the code is placed inside a hidden span.
                ClientScript.RegisterStartupScript(this.GetType(), "baiduContainer", "<span id='baiduContainer' style='display:none'>&nbsp;&nbsp;" + SolteVex.Site.Business.SitePublicValue.SiteConfig.BaiduVisitStatisticCode + "</span>", false);
            }

            script = null;

            // Called last, so the page's own Load handlers run after every startup script above
            // has been registered.
            base.OnLoad(e);
        }

        /// <summary>
        /// 重写模版呈现
        /// 在分布式开发中如果需要自定义模版呈现的话，可以
        /// 重写此方法即可
        /// 该方法在Load之后执行
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // When IsOpenAspxToHtml is on, or for any POST request, the page renders straight to
            // the response with no capture, compression or caching.
            if (SolteVex.Site.Business.SitePublicValue.Service.IsOpenAspxToHtml || Page.Request.RequestType == "POST")
            {
                base.Render(writer);
                return;
            }

            // The whole page is first rendered into an in-memory StringBuilder, so the complete
            // HTML is available before anything reaches the response.
            StringBuilder htmlBuilder = new StringBuilder();
            System.IO.TextWriter tw = new System.IO.StringWriter(htmlBuilder);
            HtmlTextWriter hw = new HtmlTextWriter(tw);
            base.Render(hw);
            string reqestUrl = SolteVex.Site.Cache.CachePage.RequestUrlKey;

            // For any compress type other than gzip the captured HTML is written uncompressed and
            // nothing is added to the page cache.
            if (SolteVex.Site.Cache.CachePage.GetCompressType() != SolteVex.Site.Cache.CachePage.CompressTypeEnum.gzip)
            {
                writer.Write(htmlBuilder.ToString());
            }
            else
            {
                // The trailing characters become part of the compressed bytes, which are both sent
                // and cached.
                htmlBuilder.Append("\n\r");
                byte[] bContent = SolteVex.Site.Cache.CachePage.CompressData(Encoding.UTF8.GetBytes(htmlBuilder.ToString()), SolteVex.Site.Cache.CachePage.CompressTypeEnum.gzip);
                //加入缓存
                if (SolteVex.Site.Cache.CachePage.CurrentPageSetting.CacheTime > 0)
                {
                    // Only pages whose CacheTime is above 0 are cached: the gzip bytes under the
                    // request key and the current time under the same key plus "_SaveTime".
                    SolteVex.Site.Cache.CachePage.Set(reqestUrl, bContent);
                    SolteVex.Site.Cache.CachePage.Set(reqestUrl + "_SaveTime", System.DateTime.Now);
                }
                // The headers declare UTF-8 HTML, gzip encoding and a length equal to the
                // compressed byte count, matching the bytes written by BinaryWrite.
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Type", "text/html;charset=utf-8");
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Encoding", SolteVex.Site.Cache.CachePage.CompressTypeEnum.gzip.ToString());
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Length", bContent.Length.ToString());
                System.Web.HttpContext.Current.Response.BinaryWrite(bContent);
            }

            // Runs on both branches after rendering, storing false under the request key in the
            // ASP.NET runtime cache.
            System.Web.HttpRuntime.Cache.Insert(reqestUrl, false);

            htmlBuilder = null;
        }
        #endregion

        #region 重写Viewstate的存取
        /// <summary>
        /// 重写ViewState
        /// 在ASP.NET Page中，有一个ViewState的概念，用于将生成Page时生成的控件数据
        /// 从Server端发送到Client，其发送的数据在页面中以隐藏域的形式呈现，数据被序列化后
        /// 发送到Client端，在用户提交Page时，再以同样的方式返回Server端
        /// 为避免用户篡改数据，在发送Client的过程中，对这部分数据进行了编码(Server端可以对该数据解码)
        /// 这样，用户一方面无法手动对该编码理解进行解析，另一方面为避免编码重放，可以在发送之前对
        /// ViewState中的内容进行签署
        /// ASP.NET缺省的ViewState是有这种签署过程的，如果不想使用该过程，可以重写，使其为空即可.
        /// 
        /// 见开源.Net中的.Web.UI.Page.SavePageStateToPersistenceMedium(Object state)
        /// </summary>
        /// <returns></returns>
        protected override object LoadPageStateFromPersistenceMedium()
        {
            // Returning null means controls get no restored view state on postback, so they keep
            // the values set during initialization and load.
            return null;
        }

        /// <summary>
        /// 重写ViewState 取得保存状态取得保存状态
        /// </summary>
        /// <param name="state"></param>
        protected override void SavePageStateToPersistenceMedium(object state)
        {

        }
        #endregion
    }
}
