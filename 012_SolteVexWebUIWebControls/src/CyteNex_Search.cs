/*
 * A composite search box made of a keyword text box, up to five category drop-downs and an image
 * button that starts the search in client script. Children are built in the constructor, and
 * BindData runs on every load. BindData parses DataSource, resets each list to a single "-1"
 * placeholder and fills only the first level, either from chosen navigate IDs or from the top rows
 * of the parsed table. Render then writes the enabled parts into a table, one row or one column. A
 * level gets an onchange call to SolteVex_Search only when the next level is also shown. The
 * button passes the page, text box and control IDs to SolteVex_Transf.
 */
namespace SolteVex.Web.UI.WebControls
{
    #region 引用命名空间

    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI.Design;

    #endregion

    /// <summary>
    /// CyteNex_Search 控件。
    /// </summary>
    [
        DefaultProperty("DataSource"),
        ToolboxData("<{0}:CyteNex_Search runat=server></{0}:CyteNex_Search>")
    ]

	
    public class CyteNex_Search : CompositeControl
    {
        #region 控件
        /// <summary>
        /// Its ID "tbSearch" is set in InitControl, and its ClientID is used by the search button
        /// call and by the Enter-key script written at the end of Render.
        /// </summary>
        TextBox tb = new TextBox();//关键字输入框
        DropDownList OneLevel = new DropDownList();//一级类别
        DropDownList TwoLevel = new DropDownList();//二级类别
        DropDownList ThreeLevel = new DropDownList();//三级类别
        DropDownList FourLevel = new DropDownList();//四级类别
        DropDownList FiveLevel = new DropDownList();//五级类别
        HiddenField hf = new HiddenField();//用于存放栏目返回的值

        #endregion

        #region 变量

        /// <summary>
        /// Starts as "T_ProductTypes" but is overwritten in BindData by the parsed table name, even
        /// when that name is empty. It is then embedded in every onchange call to SolteVex_Search.
        /// </summary>
        private string tbName = "T_ProductTypes";

        #endregion

        #region 属性定义

        /// <summary>
        /// 获取或设置数据源绑定条件
        /// </summary>
        [Editor(typeof(DataBindEditor), typeof(UITypeEditor)),
            Browsable(true),
            Category("自定义属性"),
            DefaultValue(""),
            Description("设置数据源绑定条件"),
            DisplayName("数据源")]
        public virtual string DataSource
        {
            get{return this._DataSource;}
            set{this._DataSource = value;}
        }
        /// <summary>
        /// Edited at design time through DataBindEditor; BindData hands it to
        /// PublicFunction.GetSqlCondition, which splits it into condition, table and field parts.
        /// </summary>
        private string _DataSource = string.Empty;

        /// <summary>
        /// 关键字文本框CSS样式名
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            Description("设置输入关键字文本框css样式名"),
            DisplayName("文本框css样式名")
        ]
        public virtual string TbKeyClass
        {
            // Has no backing field of its own: the class name is stored on the text box, like the
            // five level css properties below.
            get { return tb.CssClass; }
            set { tb.CssClass = value; }
        }
        


        /// <summary>
        /// 一级类别开关
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(false),
            Description("设置一级类别显示"),
            DisplayName("一级类别显示")
        ]
        public virtual bool L1Display
        {
            // Each LnDisplay switch decides two things in Render: whether level n is written, and
            // whether level n-1 gets its onchange handler. The switches are checked independently,
            // so for example level 3 can be shown while level 2 is hidden.
            get { return _L1Display; }
            set { _L1Display = value; }
        }
        private bool _L1Display;

        /// <summary>
        /// 二级类别开关
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(false),
            Description("设置二级类别显示"),
            DisplayName("二级类别显示")
        ]
        public virtual bool L2Display
        {
            get { return _L2Display; }
            set { _L2Display = value; }
        }
        private bool _L2Display;

        /// <summary>
        /// 三级类别开关
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(false),
            Description("设置三级类别显示"),
            DisplayName("三级类别显示")
        ]
        public virtual bool L3Display
        {
            get { return _L3Display; }
            set { _L3Display = value; }
        }
        private bool _L3Display;

        /// <summary>
        /// 四级类别开关
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(false),
            Description("设置四级类别显示"),
            DisplayName("四级类别显示")
        ]
        public bool L4Display
        {
            get { return _L4Display; }
            set { _L4Display = value; }
        }
        private bool _L4Display;

        /// <summary>
        /// 五级类别开关
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(false),
            Description("设置五级类别显示"),
            DisplayName("五级类别显示")
        ]
        public bool L5Display
        {
            get { return _L5Display; }
            set { _L5Display = value; }
        }
        private bool _L5Display;


        /// <summary>
        /// 关键字文本框开关
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(true),
            Description("设置关键字文本框显示"),
            DisplayName("关键字文本框显示")
        ]
        public virtual bool IsShowTb
        {
            // When false, the text box is neither written nor given its client handlers, though
            // its Text and DefaultText are still set.
            get { return _IsShowTb; }
            set { _IsShowTb = value; }
        }
        private bool _IsShowTb = true;



        /// <summary>
        /// 一级类别CSS样式名
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            Description("设置一级类别下拉框css样式名"),
            DisplayName("一级类别css样式名")
        ]
        public virtual string OneLevelcss
        {
            // Forwards straight to the level-one drop-down, so changes apply to the child control
            // immediately.
            get { return OneLevel.CssClass; }
            set { OneLevel.CssClass = value; }
        }

        /// <summary>
        /// 二级类别CSS样式名
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            Description("设置二级类别下拉框css样式名"),
            DisplayName("二级类别css样式名")
        ]
        public virtual string TwoLevelcss
        {
            get { return TwoLevel.CssClass; }
            set { TwoLevel.CssClass = value; }
        }

        /// <summary>
        /// 三级类别CSS样式名
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            Description("设置三级类别下拉框css样式名"),
            DisplayName("三级类别css样式名")
        ]
        public virtual string ThreeLevelcss
        {
            get { return ThreeLevel.CssClass; }
            set { ThreeLevel.CssClass = value; }
        }

        /// <summary>
        /// 四级类别CSS样式名
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            Description("设置四级类别下拉框css样式名"),
            DisplayName("四级类别css样式名")
        ]
        public virtual string FourLevelcss
        {
            get { return FourLevel.CssClass; }
            set { FourLevel.CssClass = value; }
        }

        /// <summary>
        /// 五级类别CSS样式名
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            Description("设置五级类别下拉框css样式名"),
            DisplayName("五级类别css样式名")
        ]
        public virtual string FiveLevelcss
        {
            get { return FiveLevel.CssClass; }
            set { FiveLevel.CssClass = value; }
        }



        /// <summary>
        /// 控件显示类型
        /// </summary>
        public enum ShowType
        {
            /// <summary>
            /// Render treats 横向显示 as one table row with a cell per element; any other value, here
            /// 纵向显示, gets a row per element.
            /// </summary>
            纵向显示,
            横向显示
        }

        /// <summary>
        /// 控件显示方向
        /// </summary>
        [
            Bindable(true),
            Category("自定义属性"),
            DefaultValue(ShowType.横向显示),
            Description("设置控件显示方向"),
            DisplayName("控件显示方向")
        ]
        public ShowType _ShowType
        {
            // Defaults to 横向显示 through its backing field, matching the DefaultValue attribute.
            get { return __ShowType; }
            set { __ShowType = value; }
        }
        private ShowType __ShowType = ShowType.横向显示;



        /// <summary>
        /// 核心页面地址
        /// </summary>
        [
            Category("自定义属性"),
            Description("搜索后跳转页"),
            DisplayName("搜索结果页面")
        ]
        public virtual string TransPage
        {
            get { return _TransPage; }
            set { _TransPage = value; }
        }
        /// <summary>
        /// Passed as the second argument to SolteVex_Transf from the search image's onclick.
        /// </summary>
        private string _TransPage = "index.aspx";

        /// <summary>
        /// 一级类别首项文本
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置一级类别首项文本"),
            DisplayName("一级类别首项文本")
        ]
        public virtual string OneLevelFirstText
        {
            get { return _OneLevelFirstText; }
            set { _OneLevelFirstText = value; }
        }
        /// <summary>
        /// Used as the text of the level's "-1" placeholder item in BindData and as its DefaultText
        /// attribute in Render; the other four levels follow the same pattern.
        /// </summary>
        private string _OneLevelFirstText = "请选择";

        /// <summary>
        /// 二级类别首项文本
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置二级类别首项文本"),
            DisplayName("二级类别首项文本")
        ]
        public virtual string TwoLevelFirstText
        {
            get { return _TwoLevelFirstText; }
            set { _TwoLevelFirstText = value; }
        }
        private string _TwoLevelFirstText = "请选择";

        /// <summary>
        /// 三级类别首项文本
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置三级类别首项文本"),
            DisplayName("三级类别首项文本")
        ]
        public virtual string ThreeLevelFirstText
        {
            get { return _ThreeLevelFirstText; }
            set { _ThreeLevelFirstText = value; }
        }
        private string _ThreeLevelFirstText = "请选择";

        /// <summary>
        /// 四级类别首项文本
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置四级类别首项文本"),
            DisplayName("四级类别首项文本")
        ]
        public virtual string FourLevelFirstText
        {
            get { return _FourLevelFirstText; }
            set { _FourLevelFirstText = value; }
        }
        private string _FourLevelFirstText = "请选择";

        /// <summary>
        /// 五级类别首项文本
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置五级类别首项文本"),
            DisplayName("五级类别首项文本")
        ]
        public virtual string FiveLevelFirstText
        {
            get { return _FiveLevelFirstText; }
            set { _FiveLevelFirstText = value; }
        }
        private string _FiveLevelFirstText = "请选择";



        /// <summary>
        /// 搜索关键字
        /// </summary>
        [
            Category("自定义属性"),
            Description("搜索关键字"),
            DisplayName("关键字")
        ]
        public virtual string SearchKeyText
        {
            get { return _SearchKeyText; }
            set { _SearchKeyText = value; }
        }
        /// <summary>
        /// Becomes the text box's initial Text and DefaultText on each render. It is also quoted
        /// inside the mouse-down and blur handlers, which clear it on focus and restore it when the
        /// box is left empty or unchanged.
        /// </summary>
        private string _SearchKeyText = "关键字";


        /// <summary>
        /// 搜索按钮图片
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置搜索按钮图片"),
            DisplayName("搜索按钮图片"),
            Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string Src
        {
            get { return _Src; }
            set { _Src = value; }
        }
        /// <summary>
        /// Written as-is into the src attribute of the search image.
        /// </summary>
        private string _Src = string.Empty;


        /// <summary>
        /// 是 means a keyword is required; Render turns it into the last argument of SolteVex_Transf
        /// as "true" or "false".
        /// </summary>
        public enum NeedKeyWord : int
        {
            是, 否
        }

        /// <summary>
        /// 是否需要输入关键字总开关
        /// </summary>
        [
            Category("自定义属性"),
            Description("设置是否需要输入关键字"),
            DisplayName("是否需要输入关键字")
        ]
        public virtual NeedKeyWord IsInputKey
        {
            get { return _IsInputKey; }
            set { _IsInputKey = value; }
        }
        /// <summary>
        /// With the default 是, the last SolteVex_Transf argument is "true"; 否 gives "false".
        /// </summary>
        private NeedKeyWord  _IsInputKey = NeedKeyWord.是;


        /// <summary>
        /// 需要栏目ID
        /// </summary>
        [
            Category("自定义属性-栏目选择"),
            Description("设置一级下拉框可选择的栏目"),
            DisplayName("栏目ID")
        ]
        public virtual string NavigateId
        {
            get { return _NavigateId; }
            set { _NavigateId = value; }
        }
        /// <summary>
        /// Comma-separated list of IDs; only its numeric parts, kept by GetSafeIdList, reach the
        /// query.
        /// </summary>
        private string _NavigateId = string.Empty;

        /// <summary>
        /// 一级下拉框可选择栏目是否开启
        /// </summary>
        [
            Category("自定义属性-栏目选择"),
            Description("设置是否开启一级下拉框为栏目选择"),
            DisplayName("开启栏目选择")
        ]
        public virtual bool IsOpenSelectNavigate
        {
            get { return _IsOpenSelectNavigate; }
            set { _IsOpenSelectNavigate = value; }
        }
        /// <summary>
        /// Also chooses levelOneType in Render: "1" when on, "2" when off.
        /// </summary>
        private bool _IsOpenSelectNavigate = false;

        #endregion

        #region init

        /// <summary>
        /// 控件初始化
        /// </summary>
        private void InitControl()
        {
            // Clearing first keeps the child list at exactly these six controls if this runs
            // again. The IDs "1" to "5" only need to be unique inside this control, since a
            // CompositeControl is a naming container.
            this.Controls.Clear();
            tb.ID = "tbSearch";
            this.Controls.Add(tb);//增加关键字输入框
            OneLevel.ID = "1";
            TwoLevel.ID = "2";
            ThreeLevel.ID = "3";
            FourLevel.ID = "4";
            FiveLevel.ID = "5";
            this.Controls.Add(OneLevel);//增加一级类别
            this.Controls.Add(TwoLevel);//增加二级类别
            this.Controls.Add(ThreeLevel);//增加三级类别
            this.Controls.Add(FourLevel);//增加四级类别
            this.Controls.Add(FiveLevel);//增加五级类别
            // hf is given a value here but is not added to Controls.
            hf.Value = "0";//设置栏目为0

        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CyteNex_Search()
		{
            // Children exist from construction, so the css properties that forward to them work
            // even before any lifecycle event.
            InitControl();//初始化控件
		}
        #endregion

        #region OnLoad

        /// <summary>
        /// OnLoad方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Runs on every load, postbacks included, so the lists are rebuilt from data each
            // time.
            BindData();
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void BindData()
        {
            // Filled through ref by GetSqlCondition; only Condition and TableName are used below.
            string Condition = "";
            string TableName = "";
            string TypeField ="";
            string FieldName ="";
            string CaseSensitive ="";
            string SubTableType ="";
            PublicFunction.GetSqlCondition(DataSource, ref Condition, ref TableName, ref TypeField, ref FieldName, ref CaseSensitive, ref SubTableType);

            // Assigned before the empty-table return, so an empty name still reaches the onchange
            // scripts as ''.
            tbName = TableName;

            #region 一级类别绑定

            // Every list is cleared before its placeholder is added on each load.
            OneLevel.Items.Clear();
            TwoLevel.Items.Clear();
            ThreeLevel.Items.Clear();
            FourLevel.Items.Clear();
            FiveLevel.Items.Clear();
            System.Collections.Generic.List<SolteVex.Site.Business.Navigate.Base.IService> ListOneLevel = null;
            // Placeholders carry value "-1". Levels 2 to 5 get no other items from the server, so
            // anything more in them comes from client script.
            OneLevel.Items.Add(new ListItem(this.OneLevelFirstText, "-1"));
            TwoLevel.Items.Add(new ListItem(this.TwoLevelFirstText, "-1"));
            ThreeLevel.Items.Add(new ListItem(this.ThreeLevelFirstText, "-1"));
            FourLevel.Items.Add(new ListItem(this.FourLevelFirstText, "-1"));
            FiveLevel.Items.Add(new ListItem(this.FiveLevelFirstText, "-1"));


            #region IsOpenSelectNavigate

            // Navigate mode reads the first level from chosen IDs and ignores TableName and
            // Condition. If NavigateId is empty or holds no numeric part, ListOneLevel stays null
            // and level one keeps only its placeholder.
            if (this.IsOpenSelectNavigate)
            {
                if (!string.IsNullOrEmpty(this.NavigateId))
                {
                    string navigateIds = GetSafeIdList(this.NavigateId);
                    // Queries table 8 for shown rows whose Id is in the filtered list, ordered by
                    // [Order]. For example, NavigateId "3, 9" becomes "IsShow and Id in (3,9)".
                    if (navigateIds.Length > 0)
                        ListOneLevel = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(8).CreateGeneral().ChildrensByObject("IsShow and Id in (" + navigateIds + ")", "[Order]", 0, 0);
                }
            }
            else
            {
                // Table mode takes shown rows with [ParentID] = -1. A non-empty Condition is
                // appended as a NavigateId match, so Condition "5" gives "[IsShow] and [ParentID]
                // = -1 and [NavigateId] = 5". An empty table name returns with only the
                // placeholders bound.
                if (!string.IsNullOrEmpty(TableName))
                    //获取一级节点
                    ListOneLevel = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(TableName).CreateGeneral().ChildrensByObject("[IsShow] and [ParentID] = -1" + (Condition != "" ? " and [NavigateId] = " + Condition : ""), "", 0, 0);
                else
                    return;
            }

            #endregion

            // Each row's Name becomes the item text and its Id the item value, both read through
            // GetPropertyToString.
            if (!(ListOneLevel == null) && ListOneLevel.Count > 0)
            {
                foreach (SolteVex.Site.Business.Navigate.Base.IService o in ListOneLevel)
                {
                    //绑定到界面
                    OneLevel.Items.Add(new ListItem(o.GetPropertyToString("Name").ToString(), o.GetPropertyToString("Id").ToString()));
                }
            }

            #endregion
        }

        /// <summary>
        /// 只保留逗号分隔的数字栏目ID
        /// </summary>
        private static string GetSafeIdList(string idList)
        {
            // Each comma-separated part is trimmed and parsed as a long; parts that fail,
            // including blanks, text and values beyond long's range, are dropped. Survivors are
            // re-formatted, so " +007, x,12,12" becomes "7,12,12": the sign and zeros go and
            // duplicates stay. No valid parts yields "".
            System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
            foreach (string part in idList.Split(','))
            {
                long id;
                if (long.TryParse(part.Trim(), out id))
                    ids.Add(id.ToString());
            }
            return string.Join(",", ids.ToArray());
        }

        #endregion

        #region Render
        /// <summary>
        /// 输出页面方法
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // These DefaultText attributes repeat each level's placeholder text on the rendered
            // select element.
            OneLevel.Attributes.Add("DefaultText", OneLevelFirstText);
            TwoLevel.Attributes.Add("DefaultText", TwoLevelFirstText);
            ThreeLevel.Attributes.Add("DefaultText", ThreeLevelFirstText);
            FourLevel.Attributes.Add("DefaultText", FourLevelFirstText);
            FiveLevel.Attributes.Add("DefaultText", FiveLevelFirstText);

            // "1" marks the navigate-ID source and "2" the table source. It is passed to
            // SolteVex_Search and written as the LevelOneType attribute of the search image.
            string levelOneType=this.IsOpenSelectNavigate? "1":"2";

            // Text is reset to the prompt on every render, so the box never shows a posted keyword
            // back.
            tb.Text = this.SearchKeyText;
            tb.Attributes.Add("DefaultText", this.SearchKeyText);
            if (this.IsShowTb)
            {   
                tb.Attributes.Add("onmousedown", "if(this.value == '" + this.SearchKeyText + "'){this.value = '';}");
                // The "img_" + ClientID argument matches the id given to the search image below,
                // which is how the key handler finds the button.
                tb.Attributes.Add("onkeyup", "SolteVex_OnKeyPress(event, '" + "img_" + this.ClientID + "')");//按键弹起时触发（支持回车搜索）
                tb.Attributes.Add("onkeydown", "SolteVex_OnKeyDown(event)");//回车换行操作禁用
                tb.Attributes.Add("onblur", "if(this.value == '' || this.value == '" + this.SearchKeyText + "'){this.value = '" + this.SearchKeyText + "';}");
            }

            // Both branches emit the same elements in the same order and with the same handlers;
            // only the table row and cell wrapping differ.
            if (_ShowType == ShowType.横向显示)
            {
                #region 横向显示
                writer.WriteLine("<table cellspacing=\"0\" cellpadding=\"0\"  border=\"0\"><tr>");
                #region 增加关键字文本框
                if (this.IsShowTb)
                {
                    writer.WriteLine("<td>");
                    tb.RenderControl(writer);
                    writer.WriteLine("</td>");
                }
                #endregion

                #region 增加一级类别
                if (this.L1Display)
                {
                    writer.WriteLine("<td>");
                    if (this.L2Display)
                    {
                        // The handler is added only when level two is shown, because its job is to
                        // fill the next level. The last shown level gets none.
                        OneLevel.Attributes.Add("onchange", "SolteVex_Search(this,'"+levelOneType+"','" + tbName + "')");
                    }
                    OneLevel.RenderControl(writer);
                    writer.WriteLine("</td>");
                }
                #endregion

                #region 增加二级类别
                if (this.L2Display)
                {
                    writer.WriteLine("<td>");
                    if (this.L3Display)
                    {
                        TwoLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    TwoLevel.RenderControl(writer);
                    writer.WriteLine("</td>");
                }
                #endregion

                #region 增加三级类别
                if (this.L3Display)
                {
                    writer.WriteLine("<td>");
                    if (this.L4Display)
                    {
                        ThreeLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    ThreeLevel.RenderControl(writer);
                    writer.WriteLine("</td>");
                }
                #endregion

                #region 增加四级类别
                if (this.L4Display)
                {
                    writer.WriteLine("<td>");
                    if (this.L5Display)
                    {
                        FourLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    FourLevel.RenderControl(writer);
                    writer.WriteLine("</td>");
                }
                #endregion

                #region 增加五级类别
                if (this.L5Display)
                {
                    writer.WriteLine("<td>");
                    FiveLevel.RenderControl(writer);
                    writer.WriteLine("</td>");
                }
                #endregion

                #region 增加搜索按钮
                // The onclick passes the image itself, TransPage, the text box's client ID, this
                // control's ClientID and the keyword flag as a bare true or false literal.
                writer.WriteLine("<td><img id=\"" + "img_" + this.ClientID + "\" border=\"0\" src=\"" + this.Src + "\" LevelOneType=\""+levelOneType+"\" onclick=\"SolteVex_Transf(this,'" + this.TransPage + "','" + tb.ClientID + "','" + this.ClientID + "', " + (this.IsInputKey == NeedKeyWord.是 ? "true" : "false") + ")\" style=\"cursor:pointer;\" /></td>");
                #endregion
                writer.WriteLine("</tr></table>");
                #endregion
            }
            else
            {
                #region 纵向显示
                // Same layout rules as above, with each element wrapped in its own tr.
                writer.WriteLine("<table cellspacing=\"0\" cellpadding=\"0\"  border=\"0\">");
                #region 增加关键字文本框
                if (this.IsShowTb)
                {
                    writer.WriteLine("<tr><td>");
                    tb.RenderControl(writer);
                    writer.WriteLine("</td></tr>");
                }
                #endregion

                #region 增加一级类别
                if (this.L1Display)
                {
                    writer.WriteLine("<tr><td>");
                    if (this.L2Display)
                    {
                        OneLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    OneLevel.RenderControl(writer);
                    writer.WriteLine("</td></tr>");
                }
                #endregion

                #region 增加二级类别
                if (this.L2Display)
                {
                    writer.WriteLine("<tr><td>");
                    if (this.L3Display)
                    {
                        TwoLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    TwoLevel.RenderControl(writer);
                    writer.WriteLine("</td></tr>");
                }
                #endregion

                #region 增加三级类别
                if (this.L3Display)
                {
                    writer.WriteLine("<tr><td>");
                    if (this.L4Display)
                    {
                        ThreeLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    ThreeLevel.RenderControl(writer);
                    writer.WriteLine("</td></tr>");
                }
                #endregion

                #region 增加四级类别
                if (this.L4Display)
                {
                    writer.WriteLine("<tr><td>");
                    if (this.L5Display)
                    {
                        FourLevel.Attributes.Add("onchange", "SolteVex_Search(this,'" + levelOneType + "','" + tbName + "')");
                    }
                    FourLevel.RenderControl(writer);
                    writer.WriteLine("</td></tr>");
                }
                #endregion

                #region 增加五级类别
                if (this.L5Display)
                {
                    writer.WriteLine("<tr><td>");
                    FiveLevel.RenderControl(writer);
                    writer.WriteLine("</td></tr>");
                }
                #endregion

                #region 增加搜索按钮
                writer.WriteLine("<tr><td><img id=\"" + "img_" + this.ClientID + "\" border=\"0\" src=\"" + this.Src + "\" LevelOneType=\"" + levelOneType + "\" onclick=\"SolteVex_Transf(this,'" + this.TransPage + "','" + tb.ClientID + "','" + this.ClientID + "', " + (this.IsInputKey == NeedKeyWord.是 ? "true" : "false") + ")\" style=\"cursor:pointer;\" /></td></tr>");
                #endregion
                writer.WriteLine("</table>");
                #endregion
            }

            #region 增加回车换行禁用
            // Written after the table, so the text box already exists when the script runs.
            // Setting the onkeydown property takes the place of the inline onkeydown attribute
            // added above and cancels the default action of key code 13 (Enter).
            writer.WriteLine("<script type='text/javascript'>document.getElementById(\""+tb.ClientID+"\").onkeydown=function(event){ var e=event || window.Event; if(e.keyCode==13){ e.returnValue = false;if(e.preventDefault){ e.preventDefault(); }}}</script>");
            #endregion
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 对象释放
        /// </summary>
        public override void Dispose()
        {
            // Each child is disposed before the base Dispose.
            if (tb != null) tb.Dispose();
            if (OneLevel != null) OneLevel.Dispose();
            if (TwoLevel != null) TwoLevel.Dispose();
            if (ThreeLevel != null) ThreeLevel.Dispose();
            if (FourLevel != null) FourLevel.Dispose();
            if (FiveLevel != null) FiveLevel.Dispose();
            if (hf != null) hf.Dispose();
            base.Dispose();
        }
        #endregion
    }
}
