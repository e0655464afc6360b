/*
 * Provides a page control that enforces access rules while the page loads and, on download pages,
 * streams a file that belongs to a database record. OnLoad calls CheckPower. CheckPower picks a
 * branch from PowerControlLevel: the row branch checks the record named by the request parameter
 * CParas.Id, the page branch asks the user's group for a rule on the current page, and the
 * unrestricted branch goes straight to the download. Both download overloads return early unless
 * PageType is 文件下载. The request ID, the DF table settings and the Fd field settings are shared by
 * all these paths. The control draws only a small design-time label, so visitors see nothing of
 * it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Web.UI.WebControls.Attribute.PageRule;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Public;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Its toolbox markup places the control on a page. The control does its work in OnLoad rather
    /// than in the rendered HTML.
    /// </summary>
    [ToolboxData("<{0}:CyteNex_PagePower runat=server></{0}:CyteNex_PagePower>")]
    public class CyteNex_PagePower : WebControl
    {
        //设置访问页面权限开启属性
        private bool _OpenPagePower = true;

        #region Override Property
        /// <summary>
        /// 背景颜色
        /// </summary>
        [Browsable(false)]
        public override Color BackColor
        {
            // Each of these style and behaviour overrides only forwards to WebControl.
            // Browsable(false) hides it from the designer property grid, leaving only the access
            // settings visible there.
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        /// <summary>
        /// 边框颜色
        /// </summary>
        [Browsable(false)]
        public override Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }
        /// <summary>
        /// 边框样式
        /// </summary>
        [Browsable(false)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }
        /// <summary>
        /// 边框宽度
        /// </summary>
        [Browsable(false)]
        public override Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }
        /// <summary>
        /// 编程ID
        /// </summary>
        [Browsable(false)]
        public override string ClientID
        {
            get
            {
                return base.ClientID;
            }
        }
        /// <summary>
        /// Forwards to the base context. The code below uses HttpContext.Current directly instead.
        /// </summary>
        [Browsable(false)]
        protected override System.Web.HttpContext Context
        {
            get
            {
                return base.Context;
            }
        }
        /// <summary>
        /// 高度
        /// </summary>
        [Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        /// <summary>
        /// CSS类
        /// </summary>
        [Browsable(false)]
        public override string CssClass
        {
            get
            {
                return base.CssClass;
            }
            set
            {
                base.CssClass = value;
            }
        }
        /// <summary>
        /// 生效
        /// </summary>
        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        [Browsable(false)]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        [Browsable(false)]
        public override short TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }
        [Browsable(false)]
        public override bool EnableViewState
        {
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }
        [Browsable(false)]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = value;
            }
        }
        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        /// <summary>
        /// 显示提示
        /// </summary>
        [Browsable(false)]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }
        /// <summary>
        /// SkinID
        /// </summary>
        [Browsable(false)]
        public override string SkinID
        {
            get
            {
                return base.SkinID;
            }
            set
            {
                base.SkinID = value;
            }
        }
        /// <summary>
        /// 热键
        /// </summary>
        [Browsable(false)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        [Browsable(false)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion

        /// <summary>
        /// 开启页面权限
        /// </summary>
        [NotifyParentProperty(true), DisplayName("开启页面权限"), Category("常规设置"), Description("设置是否开启页页限")]
        public bool OpenPagePower
        {
            // When false, neither the row check nor the page check runs. With level 无限制 the
            // download is still attempted, because that branch does not test this flag.
            get { return _OpenPagePower; }
            set { _OpenPagePower = value; }
        }

        [DisplayName("ID"), Category("常规设置"), NotifyParentProperty(true), Description("设置控件ID")]
        public override string ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        /// <summary>
        /// 页面权限控制级别重定向URL路径
        /// </summary>
        [Category("常规设置"), NotifyParentProperty(true), DisplayName("错误提示页面"), Description("设置当无权限时转到设置的错误提示页面")]
        public string RedriectUrl
        {
            get { return _RedriectUrl; }
            set { _RedriectUrl = value; }
        }
        /// <summary>
        /// Every access failure and missing-record case redirects to this page through
        /// RedriectToError.
        /// </summary>
        private string _RedriectUrl = "Error.aspx";
        /// <summary>
        /// 用户登陆页面URL路径
        /// </summary>
        [DisplayName("登陆页面"), NotifyParentProperty(true), Category("常规设置"), Description("设置登陆页面")]
        public string LoginPage
        {
            get { return _LoginPage; }
            set { _LoginPage = value; }
        }
        /// <summary>
        /// Users are sent to this page when a check fails and IsNotLoginGoto is 登陆页面.
        /// </summary>
        private string _LoginPage = "Login.aspx";
        /// <summary>
        /// 会员无访问权时转到的页面
        /// </summary>
        [DisplayName("未登陆转跳页面"), NotifyParentProperty(true), Description("设置会员未登陆时转跳到页面"), Category("常规设置")]
        public SolteVex.Web.UI.WebControls.Attribute.PageRule.JumpPage IsNotLoginGoto
        {
            get { return _IsNotLoginGoto; }
            set { _IsNotLoginGoto = value; }
        }
        /// <summary>
        /// By default, a failed row check redirects to RedriectUrl rather than the login page.
        /// </summary>
        private SolteVex.Web.UI.WebControls.Attribute.PageRule.JumpPage _IsNotLoginGoto = JumpPage.错误页面;
        /// <summary>
        /// 设置页面访问控制级别
        /// </summary>
        [Description("设置页面权限控制级别,行权限必须设置 行权限选项"), Category("常规设置"), NotifyParentProperty(true), DisplayName("页面权限控制级别")]
        public PowerLevel PowerControlLevel
        {
            get { return _PowerControlLevel; }
            set { _PowerControlLevel = value; }
        }
        private PowerLevel _PowerControlLevel;

        /// <summary>
        /// 自定义传入参数名称
        /// </summary>
        [Browsable(true), Category("接收参数"), DisplayName("自定义接收参数名"), Description("设置自定义接收参数名称"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
        public SolteVex.Web.UI.WebControls.Attribute.PageRule.CustomParas CParas
        {
            get
            {
                // This object is created with the control and cannot be replaced. CParas.Id is the
                // name of the query-string parameter that carries the record ID.
                return _CParas;
            }
        }
        private SolteVex.Web.UI.WebControls.Attribute.PageRule.CustomParas _CParas = new SolteVex.Web.UI.WebControls.Attribute.PageRule.CustomParas();

        /// <summary>
        /// 附助字段
        /// </summary>
        [DisplayName("行权限附助字段"), NotifyParentProperty(true), Category("行权限选项"), Description("设置行权限判断条件附助字段,如果为是否字段判断会员是否登陆,如果为关联字段则判断当前会员是否有权限")]
        public string ConditionField
        {
            get { return _ConditionField; }
            set { _ConditionField = value; }
        }
        /// <summary>
        /// ConditionField names a column of the checked record. Its Field.EditType decides how the
        /// row check reads it.
        /// </summary>
        private string _ConditionField = string.Empty;

        /// <summary>
        /// 设置页面数据来源
        /// </summary>
        [DisplayName("页面类型"), NotifyParentProperty(true), Category("页面选项"), Description("设置控制页面类型")]
        public SolteVex.Web.UI.WebControls.Attribute.PageRule.pageType PageType
        {
            get { return _PageType; }
            set { _PageType = value; }
        }
        private SolteVex.Web.UI.WebControls.Attribute.PageRule.pageType _PageType;

        /// <summary>
        /// 数据来源
        /// </summary>
        [Category("页面选项"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), DisplayName("数据来源"), Description("设置数据筛选来源")]
        public SolteVex.Web.UI.WebControls.Attribute.PageRule.DataFrom DF
        {
            // DF supplies NavigateId and TableType, which together select the table that the
            // record ID refers to.
            get { return _DF; }
        }
        private SolteVex.Web.UI.WebControls.Attribute.PageRule.DataFrom _DF = new SolteVex.Web.UI.WebControls.Attribute.PageRule.DataFrom();

        /// <summary>
        /// 文件下载选项
        /// </summary>
        [Category("页面选项"), Description("设置文件下载选项"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), DisplayName("文件下载选项"), NotifyParentProperty(true)]
        public SolteVex.Web.UI.WebControls.Attribute.PageRule.FileDown Fd
        {
            // Fd supplies the download settings: the counter column, the column holding the file
            // name, and the folder that name is resolved against.
            get { return _Fd; }
        }
        private SolteVex.Web.UI.WebControls.Attribute.PageRule.FileDown _Fd = new SolteVex.Web.UI.WebControls.Attribute.PageRule.FileDown();

        
        /// <summary>
        /// View state is turned off because every check runs from the current request, so nothing
        /// needs to be kept across post backs.
        /// </summary>
        public CyteNex_PagePower()
        {
            //不保存ViewState
            this.EnableViewState = false;
        }

        private void CheckPower()
        {
            #region 检查访问页面权限

            #region 行级权限
            // The row branch decides access from the values of one specific record.
            if (OpenPagePower && this.PowerControlLevel == PowerLevel.行权限)
            {
                if (HttpContext.Current.Request[this.CParas.Id] == null && this.DF.TableType != SolteVex.Web.UI.WebControls.Enums.TableType.栏目数据)
                {
                    // Without an ID parameter there is no record to check, so the page is shown
                    // and no download starts. The exception is 栏目数据, whose record is the
                    // navigation item itself.
                    return;
                }
                //获取当前传入的数据ID
                long currentRowId = _Convert.StrToLong(HttpContext.Current.Request[this.CParas.Id], -1);
                //当前数据Id为默认-1的情况，如果发现以下错误是由于传入参数ID在没有时不为-1导致的
                if (HttpContext.Current.Request[this.CParas.Id] != null && currentRowId <= 0)
                {
                    //参数无效
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    // An ID that is present but not positive is refused. For example, "abc"
                    // converts to -1, and so does "-5".
                    return;
                }
                //检测当前传入的栏目ID是否有效
                int types = -1;
                // Access starts out denied. Each EditType branch below sets it explicitly.
                bool havethisPower = false;
                //栏目ID

                SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(_Convert.StrToLong(this.DF.NavigateId, -1));

                #region 判断当前栏目是什么类型的，内容类型栏目还是产品等等 必须为相应类型才能转换下去
                // The navigation item named by DF.NavigateId is cast to DataNavigate. Its content
                // or type table is used only when that table name is set.
                if (this.DF.TableType == SolteVex.Web.UI.WebControls.Enums.TableType.内容数据 && !string.IsNullOrEmpty(((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).ContentTable))
                {
                    //获取栏目表的ID
                    types = ((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).ContentTableId;

                }
                else if (this.DF.TableType == SolteVex.Web.UI.WebControls.Enums.TableType.类别数据 && !string.IsNullOrEmpty(((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).TypeTable))
                {
                    //获取栏目表的ID
                    types = ((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).TypeTableId;
                }
                //当导航类型是栏目类型的时候和其他两种相比因为的是栏目所以有所不同
                else if (this.DF.TableType == SolteVex.Web.UI.WebControls.Enums.TableType.栏目数据 && !string.IsNullOrEmpty(((SolteVex.Site.Service.Base.Service)navigate).GetPropertyToString("Name")))
                {
                    //获取栏目表的ID
                    currentRowId = _Convert.StrToLong(this.DF.NavigateId, -1);
                    // For navigation data, the row ID becomes the navigation ID itself, and the
                    // fixed table number 8 is used.
                    types = 8;
                }

                // A types value below 1 means none of the three table cases matched.
                if (types < 1)
                {
                    //未知栏目类型
                    RedriectToError("未知的栏目数据");
                    return;
                }
                #endregion

                // The record is loaded generically from the chosen table, together with the
                // definition of ConditionField in that same table.
                SolteVex.Site.Business.Navigate.Base.IService recordRow = DataFactory.CreateByTable(types).CreateGeneral(currentRowId);
                SolteVex.Site.Business.Navigate.Field.Field filed = SolteVex.Site.Business.Navigate.Field.Field.Create(types, this.ConditionField);
                // An ID below 1 means the record could not be loaded.
                if (recordRow.ID < 1)
                {
                    //当值不存在的时候
                    RedriectToError("未知数据,可能不存在或已删除");
                    return;
                }
                // A field ID below 1 means ConditionField does not exist in the chosen table.
                if (filed.ID < 1)
                {
                    //字段未找到
                    RedriectToError("未知的字段类型");
                    return;
                }
                //判断字段是是否字段还是关联会员,还是关联会员组
                if (filed.EditType == "是否字段")
                {
                    //是否字段
                    if (recordRow.GetPropertyToBool(this.ConditionField))
                    {
                        //默认为Guset会员
                        User user = User.Current();
                        // When the record's flag is set, any logged-in user may view it and guests
                        // may not. When the flag is clear, anyone may view it.
                        if (user.IsLogin)
                        {
                            havethisPower = true;
                        }
                        else
                        {
                            havethisPower = false;
                        }
                    }
                    else
                    {
                        //不判断
                        havethisPower = true;
                    }
                }
                else if (filed.EditType == "关联会员")
                {
                    //关联会员
                    if (string.IsNullOrEmpty(recordRow.GetPropertyToString(this.ConditionField)))
                    {
                        //如果没有选择关联会员，则表示任何会员都可以
                        havethisPower = true;
                    }
                    else
                    {
                       //默认为Guset会员
                        User user = User.Current();
                        if (!user.IsLogin)
                        {
                            havethisPower = false;
                        }
                        else if (("," + recordRow.GetPropertyToString(this.ConditionField).Trim() + ",").Contains("," + user.ID.ToString() + ","))
                        {
                            // Wrapping both values in commas makes the match exact. For a field
                            // "3,15,27" the text becomes ",3,15,27,", so user 15 matches ",15,"
                            // while user 1 does not match ",1,".
                            havethisPower = true;
                        }
                        else
                        {
                            havethisPower = false;
                        }
                    }
                }
                else if (filed.EditType == "关联会员组")
                {
                    //关联会员组
                    if (string.IsNullOrEmpty(recordRow.GetPropertyToString(this.ConditionField)))
                    {
                        //如果没有选择关联会员，则表示任何会员都可以
                        havethisPower = true;
                    }
                    else
                    {
                       //默认为Guset会员
                        User user = User.Current();
                        if (!user.IsLogin)
                        {
                            havethisPower = false;
                        }
                        else
                        {
                            UserGroup item = user.UserGroup;
                            // The group check uses the same comma-wrapped matching, against the Id
                            // of the user's group.
                            if ((","+recordRow.GetPropertyToString(this.ConditionField)+",").Contains(","+item.GetPropertyToString("Id")+","))
                            {
                                havethisPower = true;
                            }
                            else
                            {
                                havethisPower = false;
                            }
                        }
                    }
                }
                else
                {
                    //未知字段
                    havethisPower = false;
                }

                //如果没有访问的权利则转到定义的登陆与页面
                if (!havethisPower)
                {
                    //判断是否显示出错页面
                    if (IsNotLoginGoto == JumpPage.错误页面)
                    {
                        // With 错误页面 set, a denied user is redirected to RedriectUrl.
                        RedriectToError("对不起,您没有访问权");
                        return;
                    }
                    if (IsNotLoginGoto == JumpPage.登陆页面)
                    {
                        // With 登陆页面 set, a denied user is sent to LoginPage instead.
                        HttpContext.Current.Response.Redirect(this.LoginPage);
                        return;
                    }
                }
                //行级权限如果有当前数据足够之后才会有下载权限
                GoDownLoadFile(types, recordRow);

                // The row branch ends here, so the page-level branches below are never reached for
                // this level.
                return;
            }
            #endregion

            #region R角色级权限
            // The page branch needs a logged-in user whose group has a rule for the current page.
            if (OpenPagePower && (this.PowerControlLevel == PowerLevel.页面权限))
            {
                User user = User.Current();
                string userGroupNotUsedInfo = "未登陆";
                // Because of short-circuit evaluation, a guest never reaches HasCurrentPageRule
                // and user.UserGroup is not read.
                if (!user.IsLogin || !user.UserGroup.HasCurrentPageRule(out userGroupNotUsedInfo))
                {
                    //未登陆
                    if (IsNotLoginGoto == JumpPage.登陆页面)
                    {
                        HttpContext.Current.Response.Redirect(this.LoginPage);
                    }
                    else
                    {
                        // A user who is logged in but not allowed is redirected to RedriectUrl
                        // unless IsNotLoginGoto asks for the login page.
                        HttpContext.Current.Response.Redirect(this.RedriectUrl);
                    }

                    return;
                }
            }
            #endregion

            #region 无限制的权限
            //无限制的权限表示为能直接进入页面
            else if (PowerControlLevel == PowerLevel.无限制)
            {
                //无限制的可以开始下载文件
                GoDownLoadFile();
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// 判断当前是不是要转入文件下载的代码
        /// </summary>
        private void GoDownLoadFile()
        {
            //只有文件下载类型的页面可用
            if (this.PageType != SolteVex.Web.UI.WebControls.Attribute.PageRule.pageType.文件下载)
            {
                return;
            }
            //编号
            long id = _Convert.StrToLong(HttpContext.Current.Request[this.CParas.Id], -1);

            // A missing or non-numeric ID converts to -1 and leads to the error page.
            if (id == -1)
            {
                RedriectToError("URL参数错误");
                return;
            }
            //加载业务逻辑工厂对象
            SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(_Convert.StrToLong(this.DF.NavigateId, -1));

            long recordConetentTable = -1;
            SolteVex.Site.Business.Navigate.Base.IService downRow = null;

            #region 判断当前栏目是什么类型的，内容类型栏目还是产品等等 必须为相应类型才能转换下去
            if (this.DF.TableType == SolteVex.Web.UI.WebControls.Enums.TableType.内容数据 && !string.IsNullOrEmpty(((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).ContentTable))
            {
                //获取栏目表的ID
                recordConetentTable = ((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).ContentTableId;
                // The record is loaded through the navigation item, using the content-table or
                // type-table lookup that matches DF.TableType.
                downRow = navigate.CreateContent(id);
            }
            else if (this.DF.TableType == SolteVex.Web.UI.WebControls.Enums.TableType.类别数据 && !string.IsNullOrEmpty(((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).TypeTable))
            {
                //获取栏目表的ID
                recordConetentTable = ((SolteVex.Site.Business.Navigate.Base.DataNavigate)navigate).TypeTableId;
                downRow = navigate.CreateType(id);
            }
            // downRow stays null when neither table case matched, for example with 栏目数据, so that
            // case ends on the error page.
            if (downRow == null || downRow.ID < 1)
            {
                //当值不存在的时候
                RedriectToError("未知数据,可能不存在或已删除");
                return;
            }
            #endregion
            // Hands the table ID and the loaded row to the shared download routine.
            GoDownLoadFile(recordConetentTable, downRow);
        }

        /// <summary>
        /// Streams the file named in fileRow's FileInField column from the Fd.FilePath folder, and
        /// optionally adds one to a download counter first. Both callers reach it only after the
        /// record has been loaded.
        /// </summary>
        private void GoDownLoadFile(long table, SolteVex.Site.Business.Navigate.Base.IService fileRow)
        {
            //只有文件下载类型的页面可用
            if (this.PageType != SolteVex.Web.UI.WebControls.Attribute.PageRule.pageType.文件下载)
            {
                return;
            }
            //访问加强功能只有在URL中带有ID参数的才适用
            if (HttpContext.Current.Request[this.CParas.Id] == null)
            {
                // A download needs the ID parameter in the URL, even when the row was found
                // another way.
                return;
            }
            //访问加强功能只有栏目数据库才不适用
            if (table < 1)
            {
                // A table number below 1 means there is no data table to read the file name or the
                // counter from.
                return;
            }
            //判断是否要计数
            //需要判断表参数是否有效
            if (this.Fd.OpenFileCompute)
            {
                //编号
                long id = _Convert.StrToLong(HttpContext.Current.Request[this.CParas.Id], -1);
                // The record is loaded again from the table by the request ID, and the counter is
                // updated on that copy.
                SolteVex.Site.Business.Navigate.Base.IService rs = DataFactory.CreateByTable(table).CreateGeneral(id);
                string msg = "";
                if (rs.ID < 1)
                {
                    return;
                }
                // The counter is read, incremented and saved, so a value of 41 becomes 42. This
                // happens before the field and file checks below.
                int dc = rs.GetPropertyToInteger(this.Fd.DownCountField) + 1;
                rs.SetProperty(this.Fd.DownCountField, dc);
                rs.Update(out msg);
            }

            if (string.IsNullOrEmpty(this.Fd.FileInField))
            {
                // When a download setting is missing, a visible message is written into the page
                // instead of a file.
                HttpContext.Current.Response.Write("<p style='color:red;font-weight:600;font-size:18px'>下载选项的 数据库存放字段 属性不能为空</p>");
                return;
            }
            if (string.IsNullOrEmpty(this.Fd.FilePath))
            {
                HttpContext.Current.Response.Write("<p style='color:red;font-weight:600;font-size:18px'>下载选项的 文件存放路径 属性不能为空</p>");
                return;
            }
            //文件的路径
            string fileDownLoadPath = HttpContext.Current.Server.MapPath(this.Fd.FilePath.Replace("/", "\\").TrimEnd(new char[] { '\\' }) + "\\" + fileRow.GetPropertyToString(this.Fd.FileInField));
            //文件
            FileInfo fi = new FileInfo(fileDownLoadPath);
            //验证文件是否存在，如果不存在，则由于没什么出错，没有文件
            if (!fi.Exists)
            {
                // A missing file ends the method quietly, and the page then renders as normal.
                return;
            }
            //开始下载
            HttpContext.Current.Response.Clear();
            // Output and headers already buffered for the page are cleared, so the response
            // carries only the file.
            HttpContext.Current.Response.ClearHeaders();
            // Turning off buffering sends the file to the client as it is written, rather than
            // holding all of it in memory first.
            HttpContext.Current.Response.Buffer = false;
            HttpContext.Current.Response.ContentType = "application/octet-stream";
            // The file name is URL-encoded so that non-ASCII names fit into the header.
            HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(fi.Name));
            HttpContext.Current.Response.AppendHeader("Content-Length", fi.Length.ToString());
            HttpContext.Current.Response.WriteFile(fi.FullName);
            HttpContext.Current.Response.Flush();
            try
            {
                // Ending the response stops the rest of the page from being appended to the file.
                // An exception raised while ending it is caught here.
                HttpContext.Current.Response.End();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 跳转到错误提示页面
        /// </summary>
        /// <param name="erMsg"></param>
        private void RedriectToError(string erMsg)
        {
            // The error text is not passed on; every failure lands on the same RedriectUrl page.
            HttpContext.Current.Response.Redirect(this.RedriectUrl);
        }

        /// <summary>
        /// The check runs in the control's load phase, so redirects and downloads happen before the
        /// page renders.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            //验证访问
            CheckPower();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The label is written only when PublicFunction.DataPath is non-empty. Otherwise the
            // control writes no markup at all, because base.Render is never called.
            if (!string.IsNullOrEmpty(PublicFunction.DataPath))
            {
                writer.Write("<span><img src=\"eims3_edit.gif\" />页面访问权限</span>");
            }
        }

        public override void Dispose()
        {
            // The DF and Fd references are cleared before the base control is disposed.
            _DF = null;
            _Fd = null;
            base.Dispose();
        }

    }
}
