/*
 * Renders a breadcrumb trail for the category named by the request's TypeId value. Render reads
 * that id, and GetData loads the category through a table-specific factory chosen from the
 * DataSource string. GetData then walks up the Parent chain and assembles one HTML fragment per
 * level into NavText, which Render writes out. CheckNormalClassName and CheckNaviLink pick each
 * level's CSS class and href/target from level-specific properties, falling back to the level-one
 * settings. NavText serves both as configured default text and as output, so Render suppresses the
 * untouched placeholder, and IsShowLink decides which crumbs become anchors and which stay plain
 * spans.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;

using Shove;

using SolteVex.Site.Business;

using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Web.UI.WebControls
{
    public class CyteNex_TypeNavigateH : CompositeControl
    {
        #region 变量定义

        /// <summary>
        /// Member names double as HTML target keywords: CheckNaviLink writes this.Target.ToString()
        /// into the target attribute, so renaming a member changes the markup. _self is value 0 and
        /// produces no attribute.
        /// </summary>
        public enum LinkType
        {
            _self = 0,
            _blank,
            _parent,
            _top
        }

        /// <summary>
        ///分类导航链接与本页之间的关系
        ///全部显示：也就是只有是父类别，都是超连接。
        ///都不显示：只显示文本
        ///只父类别显示：只有父类别以上显示为超连接，本级类别显示为文本
        ///只显示当前类别：只当前类显示为导航，其以上的父类别都显示为导航文本属，不是为超连接的文本。
        /// </summary>
        public enum ShowLink
        {
            全部显示,
            都不显示,
            只父类别显示,
            只显示当前类别
        }

        /// <summary>
        /// Left unassigned, so it starts at _self, the enum's zero value.
        /// </summary>
        private LinkType _Target;  //链接打开方式（四种都是HTML中已有的）
        private Enums.DataType _DataType = Enums.DataType.PC数据;    //数据类型设置（比如：新闻，公告..........）
        private string _DataSource = string.Empty;  //数据源设置（来自什么类型，比如 MSSql中就是来自什么表）
        /// <summary>
        /// With this '#' default and no per-item LinkUrl, a level-one crumb with id 15 gets
        /// href="#?TypeId=15".
        /// </summary>
        private string _LinkPage = "#";   //本控件的一级链接导航连接（如果：超级连接里没有设置，就用此处，否则自定义为准）
        private string _LinkClass = string.Empty;   //一级类别CSS样式名称（如果：类别里没有设置，就用此处，否则自定义为准）
        private string _LinkVisitedClass = string.Empty; //一级类别点击后的CSS样式名称（如果：类别里没有设置，就用此处，否则自定义为准）
        private ShowLink _IsShowLink = ShowLink.只父类别显示;  //是否显示超级链接
        /// <summary>
        /// This exact string is also the placeholder that Render compares against; changing one
        /// without the other lets the placeholder reach the page.
        /// </summary>
        private string _NavText = "一级类别 > 二级类别 > 三级类别";   //导航默认文本
        /// <summary>
        /// Written raw between crumbs, so the entities render as a non-breaking space, a '&gt;' and
        /// another non-breaking space.
        /// </summary>
        private string _Separators = "&nbsp;&gt;&nbsp;";  //类的按个符号（每个子类别之间的隔开符号）
        private string _SeparatorsClass = string.Empty;   //隔开符号CSS样式名称

        private string _TwoNavPage = string.Empty;  //二级类别导航链接（如果设置的空值，就以第一级的导航链接为准）
        private string _ThreeNavPage = string.Empty;  //三级类别导航链接（如果设置的空值，就以第一级的导航链接为准）
        private string _FourNavPage = string.Empty;   //四级类别导航链接（如果设置的空值，就以第一级的导航链接为准）

        private string _TwoNormalClass = string.Empty; //二级类别CSS样式名称
        private string _ThreeNormalClass = string.Empty; //三级类别CSS样式名称
        private string _FourNormalClass = string.Empty;  //四级类别CSS样式名称

        private string _TwoVisitedClass = string.Empty; //二级类别点击后的CSS样式名称
        private string _ThreeVisitedClass = string.Empty; //三级类别点击后的CSS样式名称
        private string _FourVisitedClass = string.Empty; //四级类别点击后的CSS样式名称
        #endregion

        /// <summary>
        /// View state is off, so property values changed at run time are not carried across
        /// postbacks; each request starts again from the markup values.
        /// </summary>
        public CyteNex_TypeNavigateH()
        {
            this.EnableViewState = false;
        }

        #region 属性定义

        [Description("设置获取的数据类型"),DisplayName("数据类型"),Category("常用选项")]
        public Enums.DataType DataType
        {
            get
            {
                return this._DataType;
            }
            set
            {
                this._DataType = value;
            }
        }

        /// <summary>
        /// GetData expects an '&amp;'-separated string with at least four parts, the fourth naming
        /// the bind field. The whole string is also handed to PublicFunction.GetSqlCondition, which
        /// fills in the table name used to load categories.
        /// </summary>
        [Description("设置数据源绑定条件"), Category("自定义属性"), DisplayName("数据源"),
            Editor(typeof(DataBindEditor), typeof(System.Drawing.Design.UITypeEditor)),
            DefaultValue(""), Browsable(true)]
        public virtual string DataSource
        {
            get
            {
                return this._DataSource;
            }
            set
            {
                this._DataSource = value;
            }
        }

        /// <summary>
        /// 获取或设置一级导航页面
        /// </summary>
        [Category("自定义属性"), DisplayName("一级类别导航页面"),
        Description("设置一级导航页面,此属性将影响所有级，比如：如果没设‘二级导航页面’属性，那么二级类别的导航链接默认为此"),NotifyParentProperty(true)]
        public virtual string LinkPage
        {
            // CheckNaviLink uses this as the level-one href base, and as the fallback for levels
            // two to four when their own page is empty.
            get
            {
                return this._LinkPage;
            }
            set
            {
                this._LinkPage = value;
            }
        }

        /// <summary>
        /// 获取或设置一级CSS样式
        /// </summary>
        [Category("自定义属性"), DisplayName("一级类别CSS样式名"),
        Description("设置一级CSS样式，此属性将影响所有级，比如：如果没设‘二级类别CSS样式名’属性，那么二级类别的CSS样式名默认为此")]
        public string LinkClass
        {
            // CheckNormalClassName falls back to this or to LinkVisitedClass whenever a level's
            // own class is empty, and also for any level outside 2 to 4.
            get
            {
                return this._LinkClass;
            }
            set
            {
                this._LinkClass = value;
            }
        }

        /// <summary>
        /// 获取或设置一级类别点击后CSS样式
        /// </summary>
        [Category("自定义属性"),DisplayName("一级类别点击后CSS样式名"),
        Description("设置一级类别点击后的CSS样式名，此属性将影响所有级，比如：如果没设‘二级类别点击后CSS样式名’属性，那么二级类别点击后的CSS样式名默认为此"), NotifyParentProperty(true)]
        public string LinkVisitedClass
        {
            get
            {
                return this._LinkVisitedClass;
            }
            set
            {
                _LinkVisitedClass = value;
            }
        }

        [Category("自定义属性"), DisplayName("文本Css样式名"), Description("设置文本Css样式名")]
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

        [Category("自定义属性"), DisplayName("链接打开方式"), Description("设置链接打开方式")]
        public virtual LinkType Target
        {
            get { return _Target; }
            set { _Target = value; }
        }

        /// <summary>
        /// GetData reads this at two points: ancestors become anchors under 全部显示 and 只父类别显示, and
        /// the current item becomes an anchor under 全部显示 and 只显示当前类别.
        /// </summary>
        [Category("自定义属性"), DisplayName("是否显示链接"), DefaultValue(ShowLink.只父类别显示), Description("设置是否显示链接方式")]
        public virtual ShowLink IsShowLink
        {
            get
            {
                return this._IsShowLink;
            }
            set
            {
                this._IsShowLink = value;
            }
        }

        [Category("自定义属性"), DisplayName("导航默认文本"), Description("设置导航默认文本")]
        public string NavText
        {
            // Holds the configured default text before GetData runs and the built trail after it;
            // Render writes whatever is left.
            get
            {
                return _NavText;
            }
            set
            {
                _NavText = value;
            }
        }

        /// <summary>
        /// 获取或设置类别之间的分隔符号
        /// </summary>
        [Category("自定义属性"),DisplayName("类别分隔符号"),
        Description("设置类别之间的分隔符号"),NotifyParentProperty(true)]
        public string Separators
        {
            get
            {
                return this._Separators;
            }
            set
            {
                this._Separators = value;
            }
        }

        /// <summary>
        /// 获取或设置类别分隔符号CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("类别分隔符号样式名"), Description("设置类别分隔符号样式名"), NotifyParentProperty(true)]
        public string SeparatorsClass
        {
            get
            {
                return this._SeparatorsClass;
            }
            set
            {
                this._SeparatorsClass = value;
            }
        }

        /// <summary>
        /// 设置或获取二级类别导航页面
        /// </summary>
        [Category("自定义属性"), DisplayName("二级类别导航页面"),
        Description("设置二级类别导航页面"),NotifyParentProperty(true)]
        public string TwoNavPage
        {
            get
            {
                return this._TwoNavPage;
            }
            set
            {
                this._TwoNavPage = value;
            }
        }

        /// <summary>
        /// 设置或获取三级类别导航页面
        /// </summary>
        [Category("自定义属性"), DisplayName("三级类别导航页面"),
        Description("设置三级类别导航页面"), NotifyParentProperty(true)]
        public string ThreeNavPage
        {
            get
            {
                return this._ThreeNavPage;
            }
            set
            {
                this._ThreeNavPage = value;
            }
        }

        /// <summary>
        /// 设置或获取四级类别导航页面
        /// </summary>
        [Category("自定义属性"), DisplayName("四级类别导航页面"),
        Description("设置四级类别导航页面"), NotifyParentProperty(true)]
        public string FourNavPage
        {
            get
            {
                return this._FourNavPage;
            }
            set
            {
                this._FourNavPage = value;
            }
        }

        /// <summary>
        /// 设置二级类别CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("二级类别CSS样式名"),
        Description("设置二级类别CSS样式名"), NotifyParentProperty(true)]
        public string TwoNormalClass
        {
            get
            {
                return _TwoNormalClass;
            }
            set
            {
                this._TwoNormalClass = value;
            }
        }

        /// <summary>
        /// 设置三级类别CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("三级类别CSS样式名"),
        Description("设置三级类别CSS样式名"), NotifyParentProperty(true)]
        public string ThreeNormalClass
        {
            get
            {
                return _ThreeNormalClass;
            }
            set
            {
                this._ThreeNormalClass = value;
            }
        }

        /// <summary>
        /// 设置四级类别CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("四级类别CSS样式名"),
        Description("设置四级类别CSS样式名"), NotifyParentProperty(true)]
        public string FourNormalClass
        {
            get
            {
                return _FourNormalClass;
            }
            set
            {
                this._FourNormalClass = value;
            }
        }

        /// <summary>
        /// 设置二级类别点击后CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("二级类别点击后CSS样式名"),
        Description("设置二级类别点击后CSS样式名"), NotifyParentProperty(true)]
        public string TwoVisitedClass
        {
            get
            {
                return this._TwoVisitedClass;
            }
            set
            {
                this._TwoVisitedClass = value;
            }
        }

        /// <summary>
        /// 设置三级类别点击后CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("三级类别点击后CSS样式名"),
        Description("设置三级类别点击后CSS样名"), NotifyParentProperty(true)]
        public string ThreeVisitedClass
        {
            get
            {
                return this._ThreeVisitedClass;
            }
            set
            {
                this._ThreeVisitedClass = value;
            }
        }

        /// <summary>
        /// 设置四级类别点击后CSS样式名
        /// </summary>
        [Category("自定义属性"), DisplayName("四级类别点击后CSS样式名"),
        Description("设置四级类别点击后CSS样式名"),NotifyParentProperty(true)]
        public string FourVisitedClass
        {
            get
            {
                return this._FourVisitedClass;
            }
            set
            {
                this._FourVisitedClass = value;
            }
        }
        #endregion

        #region 函数定义

        /// <summary>
        /// Fills NavText with the breadcrumb for TypeId. Exits taken before NavText is cleared
        /// (TypeId -1, an empty DataSource, or one containing '&amp;&amp;&amp;&amp;&amp;') leave
        /// the configured text in place. Exits after that point (category missing or ID below 1)
        /// leave it empty.
        /// </summary>
        private void GetData(int TypeId, Page page)
        {
            // -1 is the fallback Render supplies when TypeId cannot be read as an integer.
            if(TypeId== -1)
            {
                return ;
            }
            string keyWord = string.Empty;
            string tableName = string.Empty;
            string pcTableName=string.Empty;
            string pcHiddenField = string.Empty;
            string tableTwo = string.Empty;
            string coluName = string.Empty;

            string bindField = string.Empty;
            if (!string.IsNullOrEmpty(this.DataSource) && !this.DataSource.Contains("&&&&&"))
            {
                string strClass = this.DataSource;
                string[] DataSources = strClass.Split('&');
                // Index 3 is the fourth '&'-separated part, so fewer than four parts makes this
                // indexing throw. Example: 'a&b&c&Title,Id' gives a bindField of 'Title'.
                bindField = DataSources[3].ToString();
                if (bindField.Contains(","))
                {
                    bindField = bindField.Split(',')[0].ToString();
                }
                if (string.IsNullOrEmpty(bindField))
                {
                    // An empty fourth part falls back to the Name property.
                    bindField = "Name";
                }
            }
            else
            {
                return;
            }

            //分解数据，取出相应的值
            PublicFunction.GetSqlCondition(this.DataSource, ref keyWord, ref tableName, ref pcTableName, ref pcHiddenField, ref tableTwo, ref coluName);

            // Cleared here so that any later early return renders nothing instead of the default
            // text.
            this.NavText = string.Empty;
            
            //取出当前类别

            IDataType currentType = SolteVex.Site.Business. Navigate.Base.DataFactory.CreateByTable(tableName).CreateType(TypeId);
            // A missing category, or one whose ID is below 1, ends the method with NavText empty.
            if (currentType == null || currentType.ID < 1)
            {
                return;
            }

            System.Text.StringBuilder sbStr = new System.Text.StringBuilder();

            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            string current_Class = string.Empty;
            string current_Link = string.Empty;

            string strName = string.Empty;
            //当前等级
            int currentLevel = 1;
            //如果本身至少有一级类别，则进行转储存父类别及类别名称
            if (currentType.ParentId > 0)
            {
                // Hierarchy is treated as the current item's zero-based depth: it is the number of
                // ancestors to walk and the level given to the nearest parent, with the current
                // item one level below. A Hierarchy of 0 on an item that has a parent walks no
                // ancestors, so only the current item appears, at level 1.
                int level = currentType.GetPropertyToInteger("Hierarchy");
                currentLevel = level + 1;

                IDataType type=null;
                // level drops by one per step, so the nearest parent gets Hierarchy and the
                // topmost ancestor walked gets 1; the walk also stops early if Parent runs out.
                for (type = currentType.Parent; type != null && level > 0; type = type.Parent, level--)
                {
                    current_Link = type.GetPropertyToString("LinkUrl");
                    //取超链接样式
                    current_Class = this.CheckNormalClassName(TypeId, type.ID.ToString(), level);

                    // Each ancestor's own LinkUrl and Target override the level defaults;
                    // CheckNaviLink applies that rule.
                    current_Link = this.CheckNaviLink(TypeId, type.ID.ToString(), current_Link, type.GetPropertyToString("Target"), level);

                    //导航文字链接
                    temp = new System.Text.StringBuilder();
                    strName = type.GetPropertyToString(bindField);

                    // Ancestors stay plain text under 都不显示 and 只显示当前类别. Every ancestor, anchor or
                    // text, is followed by a separator span.
                    if (this.IsShowLink == ShowLink.都不显示 || this.IsShowLink == ShowLink.只显示当前类别)
                    {
                        temp.Append("<span").Append(current_Class).Append(">").Append(strName).Append("</span>")
                                    .Append("<span class=\"" + this.SeparatorsClass + "\"" + ">").Append(this.Separators).Append("</span>");
                    }
                    else
                    {
                        temp.Append("<a ").Append(current_Link).Append(current_Class).Append(">")
                            .Append(strName).Append("</a>")
                            .Append("<span class=\"" + this.SeparatorsClass + "\"" + ">").Append(this.Separators).Append("</span>");
                    }
                    // Inserting at position 0 reverses the upward walk into root-first order.
                    // Example: a Hierarchy of 2 walks the parent (level 2) and then the
                    // grandparent (level 1), giving 'grandparent > parent > ' before the current
                    // item is appended.
                    sbStr.Insert(0, temp.ToString());
                }
            }
            //加入最后一项，也就是本身
            current_Class = this.CheckNormalClassName(TypeId, currentType.ID.ToString(), currentLevel);

            // The current item is the only crumb whose id equals TypeId, so CheckNormalClassName
            // gives it the visited class and gives ancestors the normal ones.
            current_Link = this.CheckNaviLink(TypeId, currentType.ID.ToString(), currentType.GetPropertyToString("LinkUrl"), currentType.GetPropertyToString("target"), currentLevel);
            strName = currentType.GetPropertyToString(bindField);
            // No separator follows the current item, so the trail ends with it.
            if (this.IsShowLink == ShowLink.全部显示 || this.IsShowLink == ShowLink.只显示当前类别)
            {
                sbStr.Append("<a ").Append(current_Link).Append(current_Class).Append(">")
                    .Append(strName).Append("</a>");
            }
            else
            {
                sbStr.Append("<span").Append(current_Class).Append(">").Append(strName).Append("</span>");
            }
            this.NavText = sbStr.ToString();
            sbStr = null;
            temp = null;
        }

        //检查CSS样式名
        private string CheckNormalClassName(int TypeId, string CurrentType, int Level)
        {
            // Picks the visited class when CurrentType (an id as text) equals TypeId and the
            // normal class otherwise, from the pair for Level. Levels outside 2 to 4 use the
            // level-one pair, and an empty level-specific class also falls back to it. Example:
            // Level 3 with ThreeVisitedClass empty and LinkVisitedClass 'on' gives ' class="on"'.
            string current_Class = string.Empty;
            //第一级
            if (Level <= 1 || Level > 4)
            {
                current_Class = TypeId.ToString() == CurrentType ? this.LinkVisitedClass : this.LinkClass;
            }
            else if (Level == 2)
            {
                current_Class = TypeId.ToString()== CurrentType ? this.TwoVisitedClass : this.TwoNormalClass;
            }
            else if (Level == 3)
            {
                current_Class = TypeId.ToString() == CurrentType ? this.ThreeVisitedClass : this.ThreeNormalClass;
            }
            else if (Level == 4)
            {
                current_Class = TypeId.ToString() == CurrentType ? this.FourVisitedClass : this.FourNormalClass;
            }
            //以上没有，就取一级的样式名称
            if (string.IsNullOrEmpty(current_Class))
            {
                current_Class = TypeId.ToString() == CurrentType ? this.LinkVisitedClass : this.LinkClass;
            }
            //返回值
            if (!string.IsNullOrEmpty(current_Class))
            {
                // The leading space lets callers append the result directly after a tag name or an
                // href; an empty result adds nothing.
                return " class=\"" + current_Class + "\"";
            }
            return string.Empty;
        }

        //检查是否显示相应链接
        private string CheckNaviLink(int TypeId, string LineId, string BackLinkUrl, string Target, int Level)
        {
            // Returns href text plus an optional target attribute for an anchor. Target arrives as
            // the item's own Target property; when it is empty, the control's Target is used, and
            // _self writes no attribute.
            string current_Link=string.Empty;
            if (string.IsNullOrEmpty(Target))
            {
                Target = this.Target == LinkType._self ? string.Empty : " target=\"" + this.Target.ToString() + "\"";
            }
            else
            {
                Target = " target=\"" + Target + "\"";
            }
            // BackLinkUrl is the item's LinkUrl, and Trim requires it to be non-null. A non-blank
            // value is used verbatim, with no TypeId appended.
            if (string.IsNullOrEmpty(BackLinkUrl.Trim()))
            {
                string strDefaultLink = string.IsNullOrEmpty(this.LinkPage) ? string.Empty : this.LinkPage;
                //第一级，也即是最大父类别
                if (Level <= 1 || Level > 4)
                {
                    // Only level one can return an empty string, which happens when LinkPage is
                    // empty; the anchor then has no href.
                    if (!string.IsNullOrEmpty(strDefaultLink))
                    {
                        return "href=\"" + strDefaultLink + "?TypeId=" + LineId.ToString() + "\"" + Target;
                    }
                    return string.Empty;
                }
                else if (Level == 2)
                {
                    // The level-specific page wins and LinkPage is the fallback; if both are
                    // empty, the href is just '?TypeId=id', a query on the current page.
                    current_Link = string.IsNullOrEmpty(this.TwoNavPage) ? strDefaultLink : this.TwoNavPage;
                }
                else if (Level == 3)
                {
                    current_Link = string.IsNullOrEmpty(this.ThreeNavPage) ? strDefaultLink : this.ThreeNavPage;
                }
                else if (Level == 4)
                {
                    current_Link = string.IsNullOrEmpty(this.FourNavPage) ? strDefaultLink : this.FourNavPage ;
                }
                // Example: Level 2, a TwoNavPage of 'list.aspx', a LineId of '15' and a control
                // Target of _blank give 'href="list.aspx?TypeId=15" target="_blank"'.
                return "href=\"" + current_Link + "?TypeId=" + LineId.ToString() + "\"" + Target;
            }
            else
            {
                return "href=\"" + BackLinkUrl + "\"" + Target;
            }
        }

        /// <summary>
        /// 获取类别名称
        /// </summary>
        /// <returns>类别名称</returns>
        private System.Collections.Generic.List<SolteVex.Site.Business.Navigate.Base.IService> GetTypeName(string id, string tbName,string BindField)
        {
            long typeId;
            // TryParse leaves 0 on failure, so a non-numeric id builds the filter '[Id] = 0'.
            long.TryParse(id, out typeId);
            // The filter is built from the parsed number rather than from the raw id text.
            return SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(tbName).CreateGeneral().ChildrensByObject("[Id] = " + typeId.ToString(), "", 0, 1);
        }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            // At design time nothing is written at all.
            if (this.DesignMode)
                return;
            //取类别Id
            int typeId = Shove._Convert.StrToInt(this.Page.Request["TypeId"], -1);
            // A missing or non-numeric TypeId becomes -1, which GetData treats as no category.
            GetData(typeId, this.Page);
            // Catches the GetData exits that happen before NavText is cleared: if the default
            // placeholder is still there, nothing is written. A custom NavText set on the page
            // survives those exits and is written as is.
            if (this.NavText=="一级类别 > 二级类别 > 三级类别")
            {
                this.NavText = string.Empty;
            }
            // Written directly with no wrapping tag, because base.Render is not called here;
            // CssClass therefore appears nowhere in the output.
            writer.Write(this.NavText);
        }
    }
}
