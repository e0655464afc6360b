/*
 * Two server controls for Web Forms pages. The drop-down list fills itself on the first request
 * only. It parses a data-source string into a table, conditions and a sort order, fetches that
 * table's records, can drop records whose text repeats, and adds a leading prompt item. Each item
 * carries a BindId attribute holding its record's ID, which is carried across postbacks in view
 * state next to the base state, because item attributes would otherwise be lost. The button sets a
 * background image and a client click script at load. On click it runs its stored code block and
 * writes any returned strings to the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business;
using System.Web.UI.HtmlControls;
using System.Net.Configuration;

namespace SolteVex.Web.UI.WebControls
{
	/// <summary>
	/// CyteNex_DropDownList 的摘要说明。
	/// </summary>
	[DefaultProperty("DataSource"),
		ToolboxData("<{0}:CyteNex_DropDownList runat=server></{0}:CyteNex_DropDownList>")]
    public class CyteNex_DropDownList : DropDownList
    {
        /// <summary>
        /// Code block settings, exposed read-only through Ec; the drop-down list never runs them
        /// itself, and Dispose sets the field to null.
        /// </summary>
        private ExecCode ec = new ExecCode();
        /// <summary>
        /// Parsed by PublicFunction.GetSqlCondition in BindData; while it is empty, BindData
        /// returns at once and Items are left as they are.
        /// </summary>
        private string _DataSourceString = string.Empty;

        /// <summary>
        /// Property names read from each record by GetPropertyToString, one for the item's text and
        /// one for its value; the text property is also the key when repeated items are removed.
        /// </summary>
        private string _ItemText = string.Empty;
        private string _ItemValue = string.Empty;

        /// <summary>
        /// When true, item values are turned into URLs and an onchange script opens the selected
        /// value in a new window.
        /// </summary>
        private bool _IsOpenPage = false;

        /// <summary>
        /// Text of a leading item whose value is "-1"; setting it to an empty string leaves the
        /// leading item out altogether.
        /// </summary>
        private string _ChooseText = "请选择";

        /// <summary>
        /// When true, BindData adds a ParentIDList LIKE match for each ID returned by
        /// GetSqlCondition.
        /// </summary>
        private bool _IsDownward = false;

        private string _BindField = string.Empty;
        /// <summary>
        /// Written to the rendered element by OnLoad on every request as the FoundField attribute,
        /// next to the CompareWay attribute taken from FoundCompareWay as an integer.
        /// </summary>
        private string _FoundField = string.Empty;
        /// <summary>
        /// When true, only the first record for each distinct ItemText value is kept, compared with
        /// string.Equals, which is case-sensitive.
        /// </summary>
        private bool _RemoveRepeatItem = false;

        #region-- 自定义邮件属性 --

        /// <summary>
        /// 发送邮件时此字段的名字/名称
        /// </summary>
        private string _DisplayName = string.Empty;

        #endregion
        
        private Enums.CompareWay _FoundCompareWay = Enums.CompareWay.精确比较;
        private Enums.DataType _DataType = Enums.DataType.PC数据;

        public CyteNex_DropDownList()
        {

        }

        #region 自定义属性

        #region 执行代码

        /// <summary>
        /// 自定义代码
        /// </summary>
        [Category("执行代码"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("自定义代码"), DisplayName("自定义代码")]
        public ExecCode Ec
        {
            get
            {
                return this.ec;
            }
        }
  

        #endregion
        
        #region 自定义属性

        /// <summary>
        /// 数据源数据源绑定条件
        /// </summary>
        [Category("自定义属性"), Browsable(true),
        Editor(typeof(DataBindEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Description("设置数据源绑定条件"), DisplayName("数据源")]
        public virtual string DataSourceString
        {
            get
            {
                return this._DataSourceString;
            }
            set
            {
                this._DataSourceString = value;
            }
        }

        /// <summary>
        /// 显示文本绑定字段
        /// </summary>
        [Category("自定义属性"),
        Description("设置控件显示文本绑定字段"), DisplayName("显示文本绑定字段")]
        public virtual string ItemText
        {
            get
            {
                return this._ItemText;
            }
            set
            {
                this._ItemText = value;
            }
        }

        /// <summary>
        /// 显示值绑定字段
        /// </summary>
        [Category("自定义属性"),
        Description("设置控件显示值绑定字段"), DisplayName("显示值绑定字段")]
        public virtual string ItemValue
        {
            get
            {
                return this._ItemValue;
            }
            set
            {
                this._ItemValue = value;
            }
        }

        /// <summary>
        /// 首项值
        /// </summary>
        [Category("自定义属性"),
        Description("设置首项值"), DisplayName("请选择")]
        public virtual string ChooseText
        {
            get
            {
                return this._ChooseText;
            }
            set
            {
                this._ChooseText = value;
            }
        }

        /// <summary>
        /// 是否打开页面
        /// </summary>
        [Category("自定义属性"),
        Description("设置控件选择改变时打开页面"), DisplayName("是否打开页面")]
        public virtual bool IsOpenPage
        {
            get
            {
                return this._IsOpenPage;
            }
            set
            {
                this._IsOpenPage = value;
            }
        }

        /// <summary>
        /// 类别是否兼容子集
        /// </summary>
        [Category("自定义属性"),
        Description("设置当前类别是否兼容子集"), DisplayName("类别是否向下兼容")]
        public virtual bool IsDownward
        {
            get
            {
                return this._IsDownward;
            }
            set
            {
                this._IsDownward = value;
            }
        }

        /// <summary>
        /// 提交数据到表字段名
        /// </summary>
        [Category("自定义属性"),
        Description("提交表单时,将数据提交到其对应的数据表的字段名"), DisplayName("提交数据到表字段名")]
        public virtual string BindField
        {
            get
            {
                return this._BindField;
            }
            set
            {
                this._BindField = value;
            }
        }

        /// <summary>
        /// 搜索属性
        /// </summary>
        [Category("自定义属性"),
        Description("设置搜索字段名,与搜索控件配合时使用,搜索多个字段以','隔开"), DisplayName("搜索字段名")]
        public virtual string FoundField
        {
            get
            {
                return this._FoundField;
            }
            set
            {
                this._FoundField = value;
            }
        }

        /// <summary>
        /// 去除重复项
        /// </summary>
        [Category("自定义属性"),
        Description("设置是否去除重复的选项"), DisplayName("去掉重复项")]
        public virtual bool RemoveRepeatItem
        {
            get
            {
                return this._RemoveRepeatItem;
            }
            set
            {
                this._RemoveRepeatItem = value;
            }
        }
     
        #endregion

        #region 自定义邮件属性

        /// <summary>
        /// 发送邮件时此字段的名字/名称
        /// </summary>
        [Category("自定义属性"),
        Browsable(true), Description("发送邮件时此字段的名字/名称"), DisplayName("发送邮件时此字段的名字/名称"), NotifyParentProperty(true)]
        public string DisplayName
        {
            get
            {
                return this._DisplayName;
            }
            set
            {
                this._DisplayName = value;
            }
        }

        #endregion

        /// <summary>
        /// 搜索比较方式
        /// </summary>
        [Category("自定义属性"),
        Description("设置搜索比较方式"), DisplayName("搜索比较方式")]
        public Enums.CompareWay FoundCompareWay
        {
            get
            {
                return this._FoundCompareWay;
            }
            set
            {
                this._FoundCompareWay = value;
            }
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        [Category("自定义属性"),
        Description("设置获取的数据类型"), DisplayName("数据类型")]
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

        #endregion

        /// <summary>
        /// Wraps the column name of each comma-separated sort term in brackets, and only trims
        /// terms that already contain "[". For example "Name desc,Sort" becomes "[Name]
        /// desc,[Sort]". A null or empty input is returned unchanged, and a term with more than two
        /// space-separated parts keeps only its first two.
        /// </summary>
        private string ReBuildOrder(string orderby)
        {
            if (!string.IsNullOrEmpty(orderby))
            {
                string[] orderbys = orderby.Split(',');
                // The input is cleared so the loop can rebuild it, adding a comma only before the
                // second and later terms.
                orderby = string.Empty;
                foreach (string order in orderbys)
                {
                    string temp_order = order.Trim();
                    if (temp_order.Contains(" "))
                    {
                        if (!order.Contains("["))
                        {
                            // The term is trimmed first and split on runs of spaces, so "a, b  desc" gives
                            // "[b] desc" for its second term.
                            string[] orderParts = temp_order.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            temp_order = "[" + orderParts[0] + "] " + orderParts[1];
                        }
                    }
                    else if (!order.Contains("["))
                    {
                        temp_order = "[" + temp_order + "]";
                    }
                    orderby += string.IsNullOrEmpty(orderby) ? temp_order : "," + temp_order;
                }
            }
            return orderby;
        }

        /// <summary>
        /// Binds only on the first request; on postback the items come back from view state, with
        /// their BindId values restored by LoadViewState. The two search attributes are added on
        /// every request, after any binding.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.BindData();
            }
            this.Attributes.Add("FoundField", FoundField);
            this.Attributes.Add("CompareWay", ((int)this.FoundCompareWay).ToString());
        }

        /// <summary>
        /// Keeps each item's BindId with the view state, since item attributes are not kept.
        /// </summary>
        protected override object SaveViewState()
        {
            // One slot for each item in Items order, holding null when an item has no BindId, so
            // LoadViewState can reapply the values by position.
            string[] ids = new string[this.Items.Count];
            for (int i = 0; i < this.Items.Count; i++)
            {
                ids[i] = this.Items[i].Attributes["BindId"];
            }
            // The base state and the ID array travel together as a Pair, which is the shape
            // LoadViewState unpacks.
            return new Pair(base.SaveViewState(), ids);
        }

        protected override void LoadViewState(object savedState)
        {
            // State that is not a Pair is handed whole to the base class, so state saved without
            // the ID array still loads.
            Pair pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            // Base state is loaded first so that Items exist before attributes are set on them;
            // the loop stops at the shorter of the two lengths and skips null slots.
            base.LoadViewState(pair.First);
            string[] ids = pair.Second as string[];
            for (int i = 0; ids != null && i < ids.Length && i < this.Items.Count; i++)
            {
                if (ids[i] != null)
                {
                    this.Items[i].Attributes["BindId"] = ids[i];
                }
            }
        }

        /// <summary>
        /// Builds the WHERE condition and sort order from DataSourceString, fetches the records,
        /// removes repeats if asked, and then rebuilds Items from scratch: the prompt item comes
        /// first and one item follows for each record.
        /// </summary>
        private void BindData()
        {
            if (string.IsNullOrEmpty(this.DataSourceString))
            {
                return;
            }
            string businessIDs = string.Empty, tableName = string.Empty, fieldName = string.Empty, condition = string.Empty, innercondition = string.Empty, orderby = string.Empty;
            // GetSqlCondition fills the table name, conditions and sort order through its ref
            // arguments and returns a comma-separated ID list, which is used only by the
            // IsDownward branch.
            string businessID = PublicFunction.GetSqlCondition(this.DataSourceString, ref businessIDs, ref tableName, ref fieldName, ref condition, ref innercondition, ref orderby);
            fieldName += fieldName.Contains("Id") || fieldName.Contains("*") ? string.Empty : ",Id";
            orderby = ReBuildOrder(orderby);
            // Merges the two conditions: when both are present the result is "(condition) and
            // (innercondition)", when only one is present it is used alone, and when neither is
            // present it stays empty.
            if (!string.IsNullOrEmpty(condition))
            {
                if (!string.IsNullOrEmpty(innercondition))
                {
                    condition = "(" + condition + ") and (" + innercondition + ")";
                }
            }
            else if (!string.IsNullOrEmpty(innercondition))
            {
                condition = innercondition;
            }
            // Each ID in businessID adds a match joined with OR, and the result is joined with
            // AND to any condition built above.
            if (IsDownward)
            {
                string downward = string.Empty;
                // Example: IDs "3,7" give " ParentIDList like '%3%'  or  ParentIDList like '%7%'
                // ", and single quotes inside each ID are doubled before it is inserted.
                for (int i = 0; i < businessID.Split(',').Length; i++)
                {
                    downward += (string.IsNullOrEmpty(downward) ? string.Empty : " or ") + " ParentIDList like '%" + businessID.Split(',')[i].Replace("'", "''") + "%' ";
                }
                condition = string.IsNullOrEmpty(condition) ? "(" + downward + ")" : "(" + condition + ") and (" + downward + ")";

            }
            // The merged condition and the rebuilt order go to the table's general collection; the
            // returned list may be null, and the steps below check for that.
            List<IService> dataList = DataCollectionFactory.CreateByTable(tableName).CreateGeneral().ChildrensByObject(condition, orderby, 0, 0);
            List<IService> resultList = new List<IService>();
            if (RemoveRepeatItem && dataList != null)
            {
                foreach (IService item in dataList)
                {
                    // Each record is checked against every record kept so far, so removing repeats
                    // costs time in proportion to the square of the record count.
                    if (!resultList.Exists(delegate(IService subItem)
                    {
                        return subItem.GetPropertyToString(this.ItemText).Equals(item.GetPropertyToString(this.ItemText));
                    }))
                    {
                        resultList.Add(item);
                    }
                }
            }
            else
            {
                // Without repeat removal, the fetched list is used directly and may be null.
                resultList = dataList;
            }
            // Clearing first means that binding again replaces the list instead of appending to
            // it.
            this.Items.Clear();
            if (!string.IsNullOrEmpty(this.ChooseText))
            {
                this.Items.Add(new ListItem(this.ChooseText, "-1"));
                // The prompt gets BindId "-1", the same as its value, so that every item carries a
                // BindId for SaveViewState.
                this.Items[this.Items.Count - 1].Attributes.Add("BindId", "-1");
            }
            if (resultList != null && resultList.Count > 0)
            {
                foreach (IService ins in resultList)
                {
                    string text = ins.GetPropertyToString(this.ItemText);
                    string value = ins.GetPropertyToString(this.ItemValue);
                    if (IsOpenPage)
                    {
                        this.Items.Add(new ListItem(text, (value.Contains("http://") || value.Contains("https://")) ? value : "http://" + value));
                    }
                    else
                    {
                        this.Items.Add(new ListItem(text, value));
                    }
                    // Ties the item to its record ID; SaveViewState and LoadViewState keep this
                    // value across postbacks.
                    this.Items[this.Items.Count - 1].Attributes.Add("BindId", ins.ID.ToString());
                }
                if (IsOpenPage)
                {
                    // The script skips the prompt item through its "-1" value, and it is only
                    // added when at least one record was bound.
                    this.Attributes.Add("onchange", "if(this.value != '-1'){window.open(this.value);}");
                }
            }
        }

        public override void Dispose()
        {
            ec = null;
            base.Dispose();
        }
    }

    /// <summary>
    /// CyteNex_Button 的摘要说明。
    /// </summary>
    [DefaultProperty("Ec"),
		ToolboxData("<{0}:CyteNex_Button runat=server></{0}:CyteNex_Button>")]
    public class CyteNex_Button : Button
    {
        /// <summary>
        /// Code block run by the click handler when its Code is not empty; Dispose sets this field
        /// to null.
        /// </summary>
        private ExecCode ec = new ExecCode();
        private string _BackGround = string.Empty;
        private string _ClientEventName = string.Empty;
        private string _AttributeControlID = string.Empty;

        /// <summary>
        /// The constructor attaches the click handler, so the stored code runs on every postback
        /// caused by this button.
        /// </summary>
        public CyteNex_Button()
        {
            this.Click += new EventHandler(CyteNex_Button_Click);
        }

        #region 自定义属性

        #region 执行代码

        /// <summary>
        /// 自定义代码
        /// </summary>
        [Category("执行代码"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("自定义代码"), DisplayName("自定义代码")]
        public ExecCode Ec
        {
            get
            {
                return this.ec;
            }
        }

        #endregion

        #region 自定义属性

        /// <summary>
        /// 按钮文本
        /// </summary>
        [Category("自定义属性"),
        Description("设置按钮文本"), DisplayName("文本"), NotifyParentProperty(true)]
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// 按钮背景图片
        /// </summary>
        [Category("自定义属性"),
        Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("设置图片地址"), DisplayName("按钮背景图片")]
        public virtual string BackGround
        {
            get
            {
                return this._BackGround;
            }
            set
            {
                this._BackGround = value;
            }
        }

        /// <summary>
        /// 客户端事件名
        /// </summary>
        [Category("自定义属性"),
        Description("设置客户端事件名"), DisplayName("客户端事件名"), NotifyParentProperty(true)]
        public virtual string ClientEventName
        {
            get
            {
                return this._ClientEventName;
            }
            set
            {
                this._ClientEventName = value;
            }
        }

        /// <summary>
        /// 属性控件ID
        /// </summary>
        [Category("自定义属性"),
        Description("设置属性控件ID"), DisplayName("属性控件ID")]
        public virtual string AttributeControlID
        {
            get
            {
                return this._AttributeControlID;
            }
            set
            {
                this._AttributeControlID = value;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Sets the background image style and the client click script. The "return " prefix lets a
        /// false result from the client function stop the postback, so a ClientEventName of
        /// "check()" gives "return check()".
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.BackGround))
            {
                this.Style.Add(HtmlTextWriterStyle.BackgroundImage, "url(" + this.BackGround + ")");
            }
            if (!string.IsNullOrEmpty(this.ClientEventName))
            {
                this.OnClientClick = "return " + ClientEventName;
            }
        }

        /// <summary>
        /// Does nothing when Ec.Code is empty. Otherwise it passes the namespace, the main method,
        /// the code and the page to DynamicCode.CShap.ExecuteCodeBlock, then writes each returned
        /// string, in order, straight to the current response.
        /// </summary>
        protected void CyteNex_Button_Click(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(Ec.Code))
            {
                IList<string> returnValue = null;
                DynamicCode.CShap.ExecuteCodeBlock(Ec.NameSpace, Ec.MainMethod, Ec.Code, ref returnValue, this.Page);
                if (returnValue != null)
                {
                    for (int i = 0; i < returnValue.Count; i++)
                    {
                        HttpContext.Current.Response.Write(returnValue[i]);
                    }
                }
            }
        }

        public override void Dispose()
        {
            ec = null;
            base.Dispose();
        }

    }
}
