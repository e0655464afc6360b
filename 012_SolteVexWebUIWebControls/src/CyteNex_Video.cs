/*
 * Looks up one record to get a video path and emits a script call that plays it. On the first
 * request, OnLoad reads an optional id and calls GetData. GetData parses DataSource into a table,
 * fields, conditions and orders, queries that table, and stores the chosen field of the first row
 * in Src. Src is kept in view state, so postbacks skip the lookup and Render still has the path.
 * Render joins that path to RootUrl and passes it to CyteNex_VideoPlay with the size settings.
 */
namespace SolteVex.Web.UI.WebControls
{
    using DataHelper;
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate.Base;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    [ToolboxData("<{0}:CyteNex_Video runat=server></{0}:CyteNex_Video>"), DefaultValue("VideoPath")]
    public class CyteNex_Video : WebControl
    {
        private string _DataSource = string.Empty;
        private bool _IsChange = true;
        private string _RootUrl = "Private/Files/";
        private string _Src = string.Empty;
        private int _VideoHeight = 200;
        private int _VideoWidth = 500;

        public CyteNex_Video()
        {
        }

        private void GetData(int id)
        {
            IList<IService> list = null;
            string tableName = string.Empty;
            string tag = string.Empty;
            string queryFields = string.Empty;
            string orders = string.Empty;
            string prefix = string.Empty;
            string suffix = string.Empty;
            // Fills the table name, field list, condition parts and order from the DataSource
            // string; tag is filled but not used here.
            PublicFunction.GetSqlCondition(this.DataSource, ref tag, ref tableName, ref queryFields, ref prefix, ref suffix, ref orders);
            // The id is used only when IsChange is true. With IsChange false, or an id of -1, the
            // query uses the DataSource condition instead.
            if ((id != -1) && this.IsChange)
            {
                // The condition is a plain number such as [Id] = 42, and no order is passed.
                list = DataCollectionFactory.CreateByTable(tableName).CreateGeneral().ChildrensByObject("[Id] = " + id, "", 0, 1);
            }
            else
            {
                // Joins the two condition parts with " and " when both are present: prefix A=1 and
                // suffix B=2 give A=1 and B=2. If only one part is set it is used alone, and if
                // both are empty the query gets an empty condition.
                if (prefix != "")
                {
                    if (suffix != "")
                    {
                        prefix = prefix + " and " + suffix;
                    }
                }
                else if (suffix != "")
                {
                    prefix = suffix;
                }
                list = DataCollectionFactory.CreateByTable(tableName).CreateGeneral().ChildrensByObject(prefix, orders, 0, 1);
            }
            // With no rows, Src is left unchanged.
            if ((list != null) && (list.Count > 0))
            {
                // The first listed query field names the property read from the row, falling back
                // to Id. With queryFields ",VideoPath,Title", the empty entry is dropped and
                // VideoPath is read.
                string defaultValue = "Id";
                if (!string.IsNullOrEmpty(queryFields) && !string.IsNullOrEmpty(queryFields.Trim()))
                {
                    string[] strArray2 = queryFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if ((strArray2 != null) && (strArray2.Length > 0))
                    {
                        defaultValue = strArray2[0];
                    }
                }
                this.Src = ((IData)list[0]).GetPropertyToString(defaultValue);
            }
        }

        /// <summary>
        /// Loads data only on the first request. Postbacks keep the Src restored from view
        /// state.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Stays -1 when the request has no id, which sends GetData down the
                // DataSource-condition branch.
                int id = -1;
                if (base.Page.Request["id"] != null)
                {
                    // Any id that StrToInt turns into -1, including the text -1 itself, is
                    // reported through SysError, and loading stops.
                    id = Shove._Convert.StrToInt(base.Page.Request["id"], -1);
                    if (id == -1)
                    {
                        SitePublicFunction.SysError(new Exception("无效的参数"));
                        return;
                    }
                }
                this.GetData(id);
            }
        }

        /// <summary>
        /// Renders nothing when no path was found. The page must supply the
        /// CyteNex_VideoPlay script function.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(this.Src))
            {
                // Passes RootUrl followed by Src, then the width and the height. With the defaults
                // and Src a.mp4, this writes CyteNex_VideoPlay('Private/Files/a.mp4',500,200).
                writer.Write("<script type=\"text/javascript\">CyteNex_VideoPlay('" + this.RootUrl + this.Src + "'," + this.VideoWidth + "," + this.VideoHeight + ")</script>");
            }
        }

        [Browsable(false)]
        public string Src
        {
            get
            {
                // The view state value takes precedence over the field, so a value restored on
                // postback is returned even though the field starts empty in each new instance.
                object src = this.ViewState["Src"];
                return (src != null) ? (string)src : this._Src;
            }
            set
            {
                this._Src = value;
                // Writes both copies so the value is usable in this request and is saved for the
                // next postback.
                this.ViewState["Src"] = value;
            }
        }

        [Category("自定义属性"), DisplayName("视频是否根据参数变化"), Description("设置视频是否根据url参数变化")]
        public virtual bool IsChange
        {
            get
            {
                return this._IsChange;
            }
            set
            {
                this._IsChange = value;
            }
        }

        [Category("自定义属性"), DisplayName("视频文件路径根目录"), Description("设置视频文件路径根目录")]
        public string RootUrl
        {
            get
            {
                return this._RootUrl;
            }
            set
            {
                this._RootUrl = value;
            }
        }

        [Description("设置数据源绑定条件"), DefaultValue(""), DisplayName("数据源"), Editor(typeof(DataBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("自定义属性"), Browsable(true)]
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

        [Description("设置视频高度"), Category("自定义属性"), DisplayName("视频高度")]
        public int VideoHeight
        {
            get
            {
                return this._VideoHeight;
            }
            set
            {
                this._VideoHeight = value;
            }
        }

        [Description("设置视频宽度"), Category("自定义属性"), DisplayName("视频宽度")]
        public int VideoWidth
        {
            get
            {
                return this._VideoWidth;
            }
            set
            {
                this._VideoWidth = value;
            }
        }
    }
}
