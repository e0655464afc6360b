/*
 * An ASP.NET image button that, on a postback click, runs one server action chosen by Cse: saving
 * an advisory, placing an order from the cached cart, saving a news or product comment, or
 * redirecting with a value from a hidden field. Inner markup items in FormActionItemList link the
 * button to form controls by ID. On the first request, OnLoad turns the text-box checks of those
 * items into an encoded string for a client onclick check. On postback, the click handler reads
 * the same controls' values. Each action ends by showing an alert or redirecting to SuccessPage,
 * and NeedLogin can send a user with no cookie ID to LoginPage before any action runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// ParseChildren(true, "FormActionItemList") makes the page parser read the control's inner
    /// tags as items of FormActionItemList rather than as child controls, and
    /// PersistChildren(false) keeps the designer writing them that way.
    /// </summary>
    [PersistChildren(false), ParseChildren(true, "FormActionItemList"), DefaultProperty("Cse"), ToolboxData("<{0}:CyteNex_ImageButton runat=server></{0}:CyteNex_ImageButton>")]
    public class CyteNex_ImageButton : ImageButton
    {
        /// <summary>
        /// Backing list for FormActionItemList, created lazily by the getter; each entry is cast to
        /// FormActionItem when read.
        /// </summary>
        private ArrayList _FormActionItemList;

        /// <summary>
        /// Redirect target after a successful save or jump, also passed to Alert together with
        /// SuccessTip; an empty value is passed through as is.
        /// </summary>
        private string _SuccessPage = String.Empty;

        /// <summary>
        /// When this is empty, Advisory, Order and ProductComment redirect straight to SuccessPage
        /// instead of showing an alert.
        /// </summary>
        private string _SuccessTip = String.Empty;

        /// <summary>
        /// True by default, so the client check script is built unless the page turns it off.
        /// </summary>
        private bool _ClientCheck = true;

        /// <summary>
        /// Passed as the Show argument of the advisory and comment saves; true by default.
        /// </summary>
        private bool _DefaultShow = true;

        /// <summary>
        /// Defaults to the enum's first member, 登陆, so a button with no Cse set dispatches to
        /// Login.
        /// </summary>
        private ClickServerEvent _Cse;

        /// <summary>
        /// When true, a user whose cookie ID is below 1 is sent to LoginPage before any action
        /// runs.
        /// </summary>
        private bool _NeedLogin;

        private string _LoginPage = string.Empty;

        /// <summary>
        /// ID of an HtmlInputHidden in the form whose Value RedirectUrl appends to the query
        /// string.
        /// </summary>
        private string _HideId = string.Empty;

        /// <summary>
        /// Turns on query-string building in RedirectUrl; when false, RedirectUrl redirects to
        /// SuccessPage with no query.
        /// </summary>
        private bool _SeedParams;

        private string _ParameterName = string.Empty;

        /// <summary>
        /// Lets RedirectUrl choose between passing the hidden value alone and wrapping it with
        /// ColumnsName in an in (...) list.
        /// </summary>
        private ParameterTypes _ParameterType;

        private string _ColumnsName = string.Empty;

        /// <summary>
        /// Shape of the query value built by RedirectUrl: 参数 sends the hidden value alone, and 参数集合
        /// prefixes it with ColumnsName and wraps it in an in (...) list.
        /// </summary>
        public enum ParameterTypes
        {
            参数,
            参数集合
        }

        /// <summary>
        /// Each member is matched by one case of the switch in CyteNex_ImageButton_Click, which
        /// calls the corresponding private method.
        /// </summary>
        public enum ClickServerEvent
        {
            登陆,
            注册,
            修改密码,
            修改用户资料,
            咨询,
            提交订单,
            新闻评论,
            产品评论,
            页面跳转
        }

        public CyteNex_ImageButton()
        {
            // Subscribing in the constructor attaches the handler before any postback event can be
            // raised, so a Click raised through OnLoad's registration reaches it.
            this.Click += new ImageClickEventHandler(CyteNex_ImageButton_Click);
        }

        /// <summary>
        /// Does two separate jobs depending on the request type: on postback it arranges for Click
        /// to fire, and on the first request it builds the client check script.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // 前台页面不保存视图状态(SolteVexBasePage)，回发的点击坐标由此引发按钮的点击事件
            if (this.Page.IsPostBack && this.Page.Request.Form[this.UniqueID + ".x"] != null)
            {
                // An image button posts its name with .x and .y coordinates, so finding UniqueID.x
                // means this button was clicked. Registering the button makes the page call its
                // postback handler later in the cycle, which raises Click.
                this.Page.RegisterRequiresRaiseEvent(this);
            }
            // The onclick script is only built on the first request; postbacks skip this branch.
            if (!this.Page.IsPostBack && this.ClientCheck)
            {
                // Collects one entry per linked text box; AppendLine adds Environment.NewLine
                // after each piece.
                StringBuilder sb = new StringBuilder();
                TextBox tb = null;
                if (this.FormActionItemList != null && this.FormActionItemList.Count > 0)
                {
                    for (int i = 0; i < FormActionItemList.Count; i++)
                    {
                        FormActionItem fi = (FormActionItem)FormActionItemList[i];
                        // Only text-box items take part; drop-down and check-code items are
                        // skipped here.
                        if (fi.CType == Enums.ControlType.文本框)
                        {
                            // FindControl searches the form's naming container. A missing ID
                            // returns null and the item is skipped, and the direct cast throws
                            // InvalidCastException if the control found is not a TextBox.
                            tb = (TextBox)this.Page.Form.FindControl(fi.CtrlId);
                            if (tb != null)
                            {
                                // Maps each check kind to a numeric prefix for the client
                                // function. A ClientEvent outside these cases adds no prefix, but
                                // the ID line below is still written.
                                switch (fi.ClientEvent)
                                {
                                    case Enums.ClientCheck.不能为空:

                                        sb.AppendLine("1|");
                                        break;
                                    case Enums.ClientCheck.邮箱验证:

                                        sb.AppendLine("2|");
                                        break;
                                    case Enums.ClientCheck.用户名验证:

                                        sb.AppendLine("3|");
                                        break;
                                    case Enums.ClientCheck.密码验证:

                                        sb.AppendLine("4|");
                                        break;
                                    case Enums.ClientCheck.手机验证:

                                        sb.AppendLine("5|");
                                        break;
                                    case Enums.ClientCheck.电话号码验证:

                                        sb.AppendLine("6|");
                                        break;

                                    case Enums.ClientCheck.邮政编码验证:
                                        sb.AppendLine("7|");
                                        break;
                                    case Enums.ClientCheck.身份证号验证:
                                        sb.AppendLine("8|");
                                        break;
                                    case Enums.ClientCheck.是否全部为数字:
                                        sb.AppendLine("9|");
                                        break;
                                }
                                // Example: a 不能为空 item on a box with ClientID c1 and ErrorMsg m
                                // adds "1|" and a newline, then "c1" in double quotes followed by
                                // "|m&" and a newline. Items are appended in list order.
                                sb.AppendLine("\"" + tb.ClientID + "\"|" + fi.ErrorMsg + "&");
                            }

                        }
                    }
                }

                // An empty builder means no linked text box was found, and then no onclick
                // attribute is added.
                if (sb.ToString() != "")
                {
                    // The collected text is URL-encoded so that its quotes and newlines can sit
                    // inside the single-quoted script argument. Returning the function's result
                    // from onclick lets a false result cancel the submit.
                    this.Attributes.Add("onclick", "return SolteVex_Check('" + HttpUtility.UrlEncode(sb.ToString()) + "');");
                }
            }
        }


        /// <summary>
        /// Handles every Click of this button, which runs on postback after OnLoad has registered
        /// the raise-event.
        /// </summary>
        protected void CyteNex_ImageButton_Click(object sender, ImageClickEventArgs e)
        {

            if (this.NeedLogin)
            {
                if (PublicFunction.GetSiteUserIDFromCookie() < 1)
                {
                    // Calling Redirect with endResponse set to true ends the request with a
                    // ThreadAbortException, so the dispatch below does not run for a user with no
                    // cookie ID.
                    this.Page.Response.Redirect(this.LoginPage, true);
                }
            }

            // Exactly one branch runs per click, chosen by the current Cse value.
            switch (this.Cse)
            {
                case ClickServerEvent.登陆:

                    this.Login();
                    break;
                case ClickServerEvent.修改密码:
                    this.EditPass();
                    break;
                case ClickServerEvent.修改用户资料:
                    this.EditUserInfo();
                    break;
                case ClickServerEvent.提交订单:
                    this.Order();
                    break;
                case ClickServerEvent.注册:

                    this.Register();
                    break;
                case ClickServerEvent.咨询:

                    this.Advisory();
                    break;
                case ClickServerEvent.新闻评论:

                    this.NewsComment();
                    break;
                case ClickServerEvent.产品评论:

                    this.ProductComment();
                    break;
                case ClickServerEvent.页面跳转:
                    this.RedirectUrl();
                    break;

            }
        }

        /// <summary>
        /// Handles 页面跳转 by redirecting to SuccessPage, optionally with a single query parameter
        /// taken from the hidden field named by HideId.
        /// </summary>
        private void RedirectUrl()
        {
            if (this.NeedLogin)
            {
                if (PublicFunction.GetSiteUserIDFromCookie() < 1)
                {
                    this.Page.Response.Redirect(this.LoginPage, true);
                }
            }

            // Without SeedParams, the hidden field is never looked up and the target is
            // SuccessPage alone.
            if (this.SeedParams)
            {
                string par = "";
                // The hidden field is looked up before the ParameterName test, but its Value is
                // only read when a parameter is added.
                HtmlInputHidden hdid = (HtmlInputHidden)this.Page.Form.FindControl(this.HideId);
                // An empty parameter name redirects with no query string, and this redirect ends
                // the request before par is used.
                if (string.IsNullOrEmpty(this.ParameterName))
                {
                    this.Page.Response.Redirect(this.SuccessPage, true);
                }
                else
                {
                    switch (this.ParameterType)
                    {
                        case ParameterTypes.参数:

                            // HtmlEncode turns characters such as & and < into entities. Example:
                            // ParameterName id and hidden value 7 give ?id=7.
                            par = "?" + this.ParameterName + "=" + System.Web.HttpContext.Current.Server.HtmlEncode(hdid.Value);
                            break;
                        case ParameterTypes.参数集合:

                            // Example: ParameterName q, ColumnsName Id and hidden value 3,5 give
                            // ?q=Id in (3,5); the encoding leaves these characters unchanged.
                            par = "?" + this.ParameterName + "=" + System.Web.HttpContext.Current.Server.HtmlEncode(this.ColumnsName + " in (" + hdid.Value + ")");
                            break;

                    }
                }

                // par stays empty only if ParameterType matched neither case, and then this is the
                // bare SuccessPage.
                this.Page.Response.Redirect(this.SuccessPage + par, true);
            }
            else
            {
                this.Page.Response.Redirect(this.SuccessPage, true);
            }
        }

        private void Login()
        {

        }

        private void Register()
        {
        }

        private void EditPass()
        {
        }

        private void EditUserInfo()
        {
        }

        /// <summary>
        /// Saves an advisory built from the linked form controls after a check-code test, then
        /// shows an alert or redirects.
        /// </summary>
        private void Advisory()
        {
            bool ret = false;//保存是否成功
            string msg = "";//保存的信息

            // With no linked items, the method returns without saving or replying.
            if (this.FormActionItemList != null && this.FormActionItemList.Count > 0)
            {
                //保值的变量
                int UserID = PublicFunction.GetSiteUserIDFromCookie();
                int PitchONTypeId = -1;
                // The id query value becomes the article ID; ParseToInt is given -1 as its
                // fallback, and -1 is also used when id is absent.
                int ArticleId = this.Page.Request["id"] != null ? PublicFunction.ParseToInt(this.Page.Request["id"].ToString(), -1) : -1;
                string AuthorName = "";
                string Title = "";
                string Sex = "";
                string Company = "";
                string CompanyUrl = "";
                string Telephone = "";
                string Fax = "";
                string Mobile = "";
                string Address = "";
                string PostCode = "";
                string Email = "";
                string MSN = "";
                string QQ = "";
                string Content = "";
                // Show starts from DefaultShow, and no form control changes it.
                bool Show = this.DefaultShow;
                string CheckCode = "";

                CyteNex_CheckCode CheckCodeOR = null;//此处定义页面上的验证码控件，输入的验证码由它校验


                //实例化变量
                TextBox tb = null;
                DropDownList ddl = null;


                //根据控件初始化的变量
                for (int i = 0; i < FormActionItemList.Count; i++)
                {
                    // Items are read in list order, so if two items name the same control ID, the
                    // later value wins. Control IDs not listed in the switch are ignored.
                    FormActionItem fi = (FormActionItem)FormActionItemList[i];

                    if (fi.CType == Enums.ControlType.文本框)
                    {
                        tb = (TextBox)this.Page.Form.FindControl(fi.CtrlId);
                        if (tb != null)
                        {
                            switch (fi.CtrlId)
                            {
                                case "EIMS_AuthorName":
                                    AuthorName = tb.Text.Trim();
                                    break;
                                case "EIMS_Company":
                                    Company = tb.Text.Trim();
                                    break;
                                case "EIMS_CompanyUrl":
                                    CompanyUrl = tb.Text.Trim();
                                    break;
                                case "EIMS_Telephone":
                                    Telephone = tb.Text.Trim();
                                    break;
                                case "EIMS_Fax":
                                    Fax = tb.Text.Trim();
                                    break;
                                case "EIMS_Mobile":
                                    Mobile = tb.Text.Trim();
                                    break;
                                case "EIMS_Address":
                                    Address = tb.Text.Trim();
                                    break;
                                case "EIMS_PostCode":
                                    PostCode = tb.Text.Trim();
                                    break;
                                case "EIMS_Email":
                                    Email = tb.Text.Trim();
                                    break;
                                case "EIMS_MSN":
                                    MSN = tb.Text.Trim();
                                    break;
                                case "EIMS_QQ":
                                    QQ = tb.Text.Trim();
                                    break;
                                case "EIMS_Title":
                                    Title = tb.Text.Trim();
                                    break;
                                case "EIMS_Content":
                                    Content = tb.Text.Trim();
                                    break;
                                case "EIMS_CheckCode":
                                    CheckCode = tb.Text.Trim();
                                    break;
                            }
                        }
                    }
                    else if (fi.CType == Enums.ControlType.下拉框)
                    {
                        // Drop-down items only feed EIMS_Sex and EIMS_TypeId; any other drop-down
                        // ID is found but its value is not used.
                        ddl = (DropDownList)this.Page.Form.FindControl(fi.CtrlId);
                        if (ddl != null)
                        {
                            if (fi.CtrlId == "EIMS_Sex")
                            {
                                Sex = ddl.SelectedValue;
                            }
                            else if (fi.CtrlId == "EIMS_TypeId")
                            {
                                // A non-numeric selected value is given -1 as the fallback, the
                                // same value PitchONTypeId has when there is no type list.
                                PitchONTypeId = PublicFunction.ParseToInt(ddl.SelectedValue, -1);
                            }
                        }
                    }
                    else if (fi.CType == Enums.ControlType.验证码)
                    {
                        // If several check-code items exist, the last one found is used for the
                        // test below.
                        CyteNex_CheckCode code = (CyteNex_CheckCode)this.Page.Form.FindControl(fi.CtrlId);
                        if (code != null)
                        {
                            CheckCodeOR = code;
                        }
                    }
                }


                // With a check-code control, Valid must return 1 or more. Without one, the test
                // passes only when no code was typed. Example: with no control, an empty
                // EIMS_CheckCode box passes, while a typed abcd fails with the alert.
                if (CheckCodeOR != null ? CheckCodeOR.Valid(CheckCode) < 1 : CheckCode != "")
                {
                    PublicFunction.Alert(this.Page, "验证码错误!");
                    return;
                }
                // The first argument is the current local time in the sortable yyyy-MM-ddTHH:mm:ss
                // form. msg is passed by ref and is what the failure alert below shows.
                ret = PublicFunction.Advisory(DateTime.Now.ToString("s"), UserID, PitchONTypeId, ArticleId, AuthorName, Sex, Company, CompanyUrl,
                    Telephone, Fax, Mobile, Address, PostCode, Email, MSN, QQ, Title, Content,
                    Show, 1, ref msg);

                // On success, a non-empty SuccessTip is shown through Alert together with
                // SuccessPage; otherwise the user is redirected directly.
                if (ret)
                {
                    if (!string.IsNullOrEmpty(this.SuccessTip))
                    {
                        PublicFunction.Alert(this.Page, this.SuccessTip, this.SuccessPage);
                    }
                    else
                    {
                        System.Web.HttpContext.Current.Response.Redirect(this.SuccessPage, true);
                    }
                }
                else
                {
                    // On failure, the text returned through msg is shown and no redirect happens.
                    PublicFunction.Alert(this.Page, msg);
                }
            }
        }

        /// <summary>
        /// Places an order for the cart list stored under SolteVex_Online_Cart, using buyer fields
        /// from the linked text boxes, and clears that key on success.
        /// </summary>
        private void Order()
        {
            //从缓存中取出订单信息
            List<IService> list = CacheData.Get<List<IService>>("SolteVex_Online_Cart");
            // A null or empty cart skips all form reading and shows the alert below instead.
            if (list != null && list.Count > 0)
            {
                bool ret = false;//保存是否成功
                string msg = "";//保存的信息

                if (this.FormActionItemList != null && this.FormActionItemList.Count > 0)
                {
                    // The cookie user ID is passed through ParseToInt with -1 as the fallback.
                    int UserId = PublicFunction.ParseToInt(PublicFunction.GetSiteUserIDFromCookie(), -1);
                    // This format gives 14 digits: year, month, day, hour, minute and second of
                    // the local time.
                    string OrderCode = DateTime.Now.ToString("yyyyMMddHHmmss");
                    string BuyerName = "";
                    string BuyerCompany = "";
                    string BuyerAddress = "";
                    string BuyerTelephone = "";
                    string BuyerMobile = "";
                    string BuyerFax = "";
                    string BuyerPostCode = "";
                    string BuyerEmail = "";
                    string BuyerQQ = "";
                    string BuyerMSN = "";


                    TextBox tb = null;

                    // Only text-box items are read; other control types in the list are ignored,
                    // and orders have no check-code test.
                    for (int i = 0; i < FormActionItemList.Count; i++)
                    {
                        FormActionItem fi = (FormActionItem)FormActionItemList[i];

                        if (fi.CType == Enums.ControlType.文本框)
                        {
                            tb = (TextBox)this.Page.Form.FindControl(fi.CtrlId);
                            if (tb != null)
                            {
                                switch (fi.CtrlId)
                                {
                                    case "EIMS_Name":
                                        BuyerName = tb.Text.Trim();
                                        break;
                                    case "EIMS_Company":
                                        BuyerCompany = tb.Text.Trim();
                                        break;
                                    case "EIMS_Address":
                                        BuyerAddress = tb.Text.Trim();
                                        break;
                                    case "EIMS_Telephone":
                                        BuyerTelephone = tb.Text.Trim();
                                        break;
                                    case "EIMS_Mobile":
                                        BuyerMobile = tb.Text.Trim();
                                        break;
                                    case "EIMS_Fax":
                                        BuyerFax = tb.Text.Trim();
                                        break;
                                    case "EIMS_PostCode":
                                        BuyerPostCode = tb.Text.Trim();
                                        break;
                                    case "EIMS_Email":
                                        BuyerEmail = tb.Text.Trim();
                                        break;
                                    case "EIMS_QQ":
                                        BuyerQQ = tb.Text.Trim();
                                        break;
                                    case "EIMS_MSN":
                                        BuyerMSN = tb.Text.Trim();
                                        break;


                                }
                            }
                        }
                    }

                    // The cart list is passed as read from the cache, and failure text comes back
                    // through msg.
                    ret = PublicFunction.Order(DateTime.Now.ToString("s"), UserId, OrderCode, BuyerName, BuyerCompany, BuyerAddress, BuyerTelephone,
                        BuyerMobile, BuyerFax, BuyerPostCode, BuyerEmail, BuyerQQ, BuyerMSN, list, ref msg);

                    // The cart key is cleared only after a successful save, so a failed order
                    // leaves the cart in place for another attempt.
                    if (ret)
                    {
                        //清除Session
                        PublicFunction.ClearSession("SolteVex_Online_Cart");

                        if (!string.IsNullOrEmpty(this.SuccessTip))
                        {
                            PublicFunction.Alert(this.Page, this.SuccessTip, this.SuccessPage);
                        }
                        else
                        {
                            System.Web.HttpContext.Current.Response.Redirect(this.SuccessPage, true);
                        }
                    }
                    else
                    {
                        PublicFunction.Alert(this.Page, msg);
                    }


                }
            }
            else
            {
                // Reached when the cache holds no cart or an empty one.
                PublicFunction.Alert(this.Page, "请选择商品!");
            }
        }

        /// <summary>
        /// Saves a product comment made of the nickname, the content and the id query value as the
        /// article ID, after the same check-code test as Advisory.
        /// </summary>
        private void ProductComment()
        {
            bool ret = false;//保存是否成功
            string msg = "";//保存的信息

            // With no linked items, nothing is saved and no reply is made.
            if (this.FormActionItemList != null && this.FormActionItemList.Count > 0)
            {
                //保值的变量
                string NickName = "";
                int UserID = PublicFunction.GetSiteUserIDFromCookie();
                int ArticleId = this.Page.Request["id"] != null ? PublicFunction.ParseToInt(this.Page.Request["id"].ToString(), -1) : -1;
                string Content = "";
                bool Show = this.DefaultShow;
                string CheckCode = "";

                CyteNex_CheckCode CheckCodeOR = null;//此处定义页面上的验证码控件，输入的验证码由它校验


                //实例化变量
                TextBox tb = null;


                //根据控件初始化的变量
                for (int i = 0; i < FormActionItemList.Count; i++)
                {
                    FormActionItem fi = (FormActionItem)FormActionItemList[i];

                    if (fi.CType == Enums.ControlType.文本框)
                    {
                        tb = (TextBox)this.Page.Form.FindControl(fi.CtrlId);
                        if (tb != null)
                        {
                            switch (fi.CtrlId)
                            {
                                case "EIMS_NickName":
                                    NickName = tb.Text.Trim();
                                    break;
                                case "EIMS_Content":
                                    Content = tb.Text.Trim();
                                    break;
                                case "EIMS_CheckCode":
                                    CheckCode = tb.Text.Trim();
                                    break;
                            }
                        }
                    }
                    else if (fi.CType == Enums.ControlType.验证码)
                    {
                        CyteNex_CheckCode code = (CyteNex_CheckCode)this.Page.Form.FindControl(fi.CtrlId);
                        if (code != null)
                        {
                            CheckCodeOR = code;
                        }
                    }
                }


                // Same rule as in Advisory: a check-code control that was found must accept the
                // typed code, and without such a control any typed code fails.
                if (CheckCodeOR != null ? CheckCodeOR.Valid(CheckCode) < 1 : CheckCode != "")
                {
                    PublicFunction.Alert(this.Page, "验证码错误!");
                    return;
                }

                // Only the nickname, user ID, article ID, content and Show are saved; other linked
                // controls have no effect.
                ret = PublicFunction.ProductComment(DateTime.Now.ToString("s"), NickName, UserID, ArticleId, Content, Show, ref msg);

                if (ret)
                {
                    if (!string.IsNullOrEmpty(this.SuccessTip))
                    {
                        PublicFunction.Alert(this.Page, this.SuccessTip, this.SuccessPage);
                    }
                    else
                    {
                        System.Web.HttpContext.Current.Response.Redirect(this.SuccessPage, true);
                    }
                }
                else
                {
                    PublicFunction.Alert(this.Page, msg);
                }
            }
        }

        /// <summary>
        /// Uses the same control reading and check-code test as ProductComment, and saves through
        /// PublicFunction.NewsComment.
        /// </summary>
        private void NewsComment()
        {
            bool ret = false;//保存是否成功
            string msg = "";//保存的信息

            if (this.FormActionItemList != null && this.FormActionItemList.Count > 0)
            {
                //保值的变量
                string NickName = "";
                int UserID = PublicFunction.GetSiteUserIDFromCookie();
                int ArticleId = this.Page.Request["id"] != null ? PublicFunction.ParseToInt(this.Page.Request["id"].ToString(), -1) : -1;
                string Content = "";
                bool Show = this.DefaultShow;
                string CheckCode = "";
                CyteNex_CheckCode CheckCodeOR = null;//此处定义页面上的验证码控件，输入的验证码由它校验


                //实例化变量
                TextBox tb = null;


                //根据控件初始化的变量
                for (int i = 0; i < FormActionItemList.Count; i++)
                {
                    FormActionItem fi = (FormActionItem)FormActionItemList[i];

                    if (fi.CType == Enums.ControlType.文本框)
                    {
                        tb = (TextBox)this.Page.Form.FindControl(fi.CtrlId);
                        if (tb != null)
                        {
                            switch (fi.CtrlId)
                            {
                                case "EIMS_NickName":
                                    NickName = tb.Text.Trim();
                                    break;
                                case "EIMS_Content":
                                    Content = tb.Text.Trim();
                                    break;
                                case "EIMS_CheckCode":
                                    CheckCode = tb.Text.Trim();
                                    break;
                            }
                        }
                    }
                    else if (fi.CType == Enums.ControlType.验证码)
                    {
                        CyteNex_CheckCode code = (CyteNex_CheckCode)this.Page.Form.FindControl(fi.CtrlId);
                        if (code != null)
                        {
                            CheckCodeOR = code;
                        }
                    }
                }


                if (CheckCodeOR != null ? CheckCodeOR.Valid(CheckCode) < 1 : CheckCode != "")
                {
                    PublicFunction.Alert(this.Page, "验证码错误!");
                    return;
                }

                ret = PublicFunction.NewsComment(DateTime.Now.ToString("s"), NickName, UserID, ArticleId, Content, Show, ref msg);

                if (ret)
                {
                    // Success here always redirects to SuccessPage; SuccessTip is not used for
                    // news comments.
                    System.Web.HttpContext.Current.Response.Redirect(this.SuccessPage, true);
                }
                else
                {
                    PublicFunction.Alert(this.Page, msg);
                }
            }
        }

        #region 属性

        /// <summary>
        /// Read by the click handler to choose the action.
        /// </summary>
        [Category("自定义属性"), Description("设置按钮点击要执行的事件"), DisplayName("按钮执行事件")]
        public ClickServerEvent Cse
        {
            set { _Cse = value; }
            get { return _Cse; }
        }

        [Category("自定义属性"),
        DefaultValue(""),
        Description("提交表单控件设置"), DisplayName("绑定控件集合"), Editor(typeof(FormActionItemEditor), typeof(UITypeEditor)),

        MergableProperty(false),
        PersistenceMode(PersistenceMode.InnerDefaultProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual ArrayList FormActionItemList
        {
            // The property has only a getter and creates the list lazily, so the page parser and
            // the designer editor add items to the list it returns.
            get
            {
                if (this._FormActionItemList == null)
                {
                    this._FormActionItemList = new ArrayList();
                }
                return _FormActionItemList;
            }
        }

        /// <summary>
        /// Used by every action as the redirect target, and by Alert together with SuccessTip.
        /// </summary>
        [DefaultValue(""),
        Category("自定义属性"),
        Description("提交成功跳转页面"),
        DisplayName("提交成功页面")]
        public virtual string SuccessPage
        {
            get { return _SuccessPage; }
            set { _SuccessPage = value; }
        }

        /// <summary>
        /// The backing field starts empty, so unless this is set, Advisory, Order and
        /// ProductComment redirect without showing a tip.
        /// </summary>
        [Category("自定义属性"),
        DefaultValue("成功!"),
        Description("提交成功提示文本"),
        DisplayName("提交成功提示文本")]
        public virtual string SuccessTip
        {
            get { return _SuccessTip; }
            set { _SuccessTip = value; }
        }

        /// <summary>
        /// Read only in OnLoad, on the first request.
        /// </summary>
        [Category("自定义属性"), DisplayName("是否需要客户端校验"), Description("是否需要客户端校验关联控件值"), DefaultValue(true)]
        public virtual bool ClientCheck
        {
            set { _ClientCheck = value; }
            get { return _ClientCheck; }
        }

        /// <summary>
        /// Passed unchanged as Show to the advisory and comment saves.
        /// </summary>
        [Category("自定义属性"), Description("咨询,注册,评论提交是否默认成功"), DisplayName("提交是否默认成功"), DefaultValue(true)]
        public virtual bool DefaultShow
        {
            set { _DefaultShow = value; }
            get { return _DefaultShow; }
        }

        /// <summary>
        /// Checked in the click handler before dispatch, and again inside RedirectUrl.
        /// </summary>
        [Category("自定义属性"), DisplayName("是否需要登录"), DefaultValue(false), Description("提交是否需要登录")]
        public virtual bool NeedLogin
        {
            set { _NeedLogin = value; }
            get { return _NeedLogin; }
        }

        /// <summary>
        /// Redirect target for users with no cookie ID when NeedLogin is set.
        /// </summary>
        [Category("自定义属性"),
         DefaultValue(""),
         DisplayName("登录页面"),
         Description("登录页面")]
        public virtual string LoginPage
        {
            set { _LoginPage = value; }
            get { return _LoginPage; }
        }



        /// <summary>
        /// Looked up in Page.Form by RedirectUrl and cast to HtmlInputHidden.
        /// </summary>
        [Category("自定义属性-多选页面跳转"),
         DisplayName("自定义隐藏域ID"),
         Description("保存参数的自定义隐藏域ID，根据自定义隐藏域ID自动生成隐藏域")]
        public virtual string HideId
        {
            set { _HideId = value; }
            get { return _HideId; }
        }

        /// <summary>
        /// Read only by RedirectUrl.
        /// </summary>
        [Category("自定义属性-多选页面跳转"), Description("开启参数传递"), DisplayName("开启参数传递"), DefaultValue(false)]
        public virtual bool SeedParams
        {
            set { _SeedParams = value; }
            get { return _SeedParams; }
        }

        /// <summary>
        /// When empty, RedirectUrl sends no query string even with SeedParams on.
        /// </summary>
        [Category("自定义属性-多选页面跳转"), Description("跳转链接附带的参数名"), DisplayName("参数名")]
        public virtual string ParameterName
        {
            set { _ParameterName = value; }
            get { return _ParameterName; }
        }

        /// <summary>
        /// Defaults to 参数, the enum's first member.
        /// </summary>
        [Category("自定义属性-多选页面跳转"), Description("跳转链接附带的参数类型"), DisplayName("参数类型")]
        public ParameterTypes ParameterType
        {
            set { _ParameterType = value; }
            get { return _ParameterType; }
        }

        /// <summary>
        /// Used only with 参数集合, as the text placed before the in (...) list.
        /// </summary>
        [Category("自定义属性-多选页面跳转"),
        DisplayName("参数集合指定的列名"),
        Description("参数集合指定的列名")]
        public virtual string ColumnsName
        {
            set { _ColumnsName = value; }
            get { return _ColumnsName; }
        }

        #endregion
    }
}
