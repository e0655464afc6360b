/*
 * A DropDownList configured by an XML string of the form <Config><Type>..</Type>...</Config>,
 * which is assigned to InitConfig and read during OnLoad. On a first request, or with view state
 * off, OnLoad adds a leading "请选择" item and, for Type 2, the configured "text,value|..." items. It
 * can attach a client onchange handler. It then selects an item, trying a query-string value
 * first, then SelectValue, then the configured default. BindValue returns the value of the
 * selected item.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace SolteVex.BgControls
{
    /// <summary>
    /// 自定义下拉框
    /// </summary>
    public class EIMS3_BDropDown : DropDownList
    {
        /// <summary>
        /// 选中的值
        /// </summary>
        private string _SelectValue = string.Empty;

        /// <summary>
        /// 显示值字段
        /// </summary>
        private string _DisplayField = string.Empty;

        /// <summary>
        /// 存储值字段
        /// </summary>
        private string _ValueField = string.Empty;
             
        /// <summary>
        /// 加载方式
        /// </summary>
        private int _Type = 1;
        /// <summary>
        /// 当选中状态条件时执行的方法,该属性与ASP.NET提供的一致
        /// </summary>
        private string _OnChangeEvent = string.Empty;
        /// <summary>
        /// 当选中项后需要传递的参数的值
        /// </summary>
        private string _UrlParaName = string.Empty;
        /// <summary>
        /// 默认选中项的值
        /// </summary>
        private string _DefaultValue = string.Empty;

        /// <summary>
        /// 绑定固定项目
        /// </summary>
        private string _ItemsStr = string.Empty;
        /// <summary>
        /// "请选择"项的值
        /// </summary>
        private string _PealseSelectValue = string.Empty;

        /// <summary>
        /// 与上传控件绑定,将值提交到相应表字段(项目中主要用于获取该ID值)
        /// </summary>
        private string _BindField = string.Empty;
        /// <summary>
        /// 绑定的表名称
        /// </summary>
        private string _BindTable = string.Empty;


        /// <summary>
        /// 普通构造函数
        /// </summary>
        public EIMS3_BDropDown()
        {
            // Every instance starts with the dropDownList CSS class.
            this.CssClass = "dropDownList";
        }
                /// <summary>
        /// 获取表示选中状态的值
        /// </summary>
        public string SelectValue
        {
            get { return _SelectValue; }
            set { _SelectValue = value; }
        }
        /// <summary>
        /// 设置或获取下拉框显示值得字段
        /// </summary>
        public string DisplayField
        {
            get { return _DisplayField; }
            set { _DisplayField = value; }
        }
        /// <summary>
        /// 设置或获取下拉框存储值得字段
        /// </summary>
        public string ValueField
        {
            get { return _ValueField; }
            set { _ValueField = value; }
        }



        /// <summary>
        /// Load mode: 1 adds only the placeholder item, 2 also adds the configured Items, and any
        /// other value makes OnLoad return at once.
        /// </summary>
        private int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private string OnChangeEvent
        {
            get { return _OnChangeEvent; }
            set { _OnChangeEvent = value; }
        }

        private string UrlParaName
        {
            get { return _UrlParaName; }
            set { _UrlParaName = value; }
        }

        private string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }


        private string ItemsStr
        {
            get { return _ItemsStr; }
            set { _ItemsStr = value; }
        }

        private string PealseSelectValue
        {
            get { return _PealseSelectValue; }
            set { _PealseSelectValue = value; }
        }
        /// <summary>
        /// 配置绑定工具
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("提交数据到表字段名")]
        [Description("提交表单时,将数据提交到其对应的数据表的字段名")]
        [Category("自定义属性")]
        [Browsable(true)]
        public string BindField
        {
            get { return _BindField; }
            set { _BindField = value; }
        }

        /// <summary>
        /// 获取下拉框选择的值
        /// </summary>
        [NotifyParentProperty(false)]
        [Category("自定义属性")]
        [Browsable(true)]
        public string BindValue
        {
            // Value of the selected item; a DropDownList that has items but no explicit choice
            // reports its first item.
            get { return SelectedItem.Value; }
        }

        public string BindTable
        {
            get { return _BindTable; }
            set { _BindTable = value; }
        }

        public string InitConfig
        {
            set
            {
                bool isExit = false;
                // A missing or non-numeric Type becomes 1.
                Type = Shove._Convert.StrToInt(GetReleSetting(value, "Type", out isExit), 1);
                ItemsStr = GetReleSetting(value, "Items", out isExit);
                // Type 2 needs Items, so Items that are missing or given as the text "null" throw
                // while the setter runs.
                if (Type == 2 && string.IsNullOrEmpty(ItemsStr))
                {
                    throw new Exception("无效的配置项");
                }
                OnChangeEvent = GetReleSetting(value, "OnChange", out isExit);
                UrlParaName = GetReleSetting(value, "ValueOfParaName", out isExit);
                BindTable = GetReleSetting(value, "TableName", out isExit);
                DisplayField = GetReleSetting(value, "DataTextField", out isExit);
                ValueField = GetReleSetting(value, "DataValueField", out isExit);
                DefaultValue = GetReleSetting(value, "DefaultValue", out isExit);
                PealseSelectValue = GetReleSetting(value, "PleaseSelectValue", out isExit);
                // Each lookup overwrites isExit, so here it reflects only the PleaseSelectValue
                // lookup. When that setting is absent or "null", the placeholder value becomes
                // "-1", which OnLoad treats as no selection.
                if (!isExit)
                {
                    PealseSelectValue = "-1";
                }
            }
        }

        /// <summary>
        /// Returns the inner text of the first Config/settingName element and sets isExit to true.
        /// A missing element or the text "null" gives "" with isExit false. Malformed XML is logged
        /// and also gives "". Example: "&lt;Config&gt;&lt;Type&gt;2&lt;/Type&gt;&lt;/Config&gt;"
        /// with "Type" returns "2".
        /// </summary>
        protected string GetReleSetting(string releValue, string settingName, out bool isExit)
        {
            isExit = false;
            try
            {
                XmlDocument xmlDocs = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // configuration.
                xmlDocs.XmlResolver = null;
                xmlDocs.LoadXml(releValue);
                XmlNodeList nodes = xmlDocs.SelectNodes("Config/" + settingName);
                if (nodes.Count == 0 || nodes[0].InnerText == "null")
                {
                    return "";
                }
                isExit = true;
                return nodes[0].InnerText;
            }
            catch (Exception ex)
            {
                SolteVex.Site.Business.SitePublicFunction.SysError(ex);
                return string.Empty;
            }
        }
        
        protected override void OnLoad(EventArgs e)
        {
            string itemsStr = string.Empty;
            // Type 1 leaves itemsStr empty, so only the placeholder is added below.
            if (Type == 2)
            {
                itemsStr = ItemsStr;
            }
            else if (Type != 1)
            {
                return;
            }
            // On a postback with view state the items are restored from view state, and adding
            // them again would duplicate them.
            if (!Page.IsPostBack || !IsViewStateEnabled)
            {
                string[] items = itemsStr.Split('|');
                foreach (string s in items)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Each non-empty piece is split on commas with empty entries dropped; the
                        // first part is shown and the second stored. Example: "男,1|女,2" gives 男=1
                        // and 女=2.
                        string[] tmpVal = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        Items.Add(new ListItem(tmpVal[0], tmpVal[1]));
                    }
                }
                // Inserted at index 0 after the configured items, so the placeholder always comes
                // first.
                Items.Insert(0, new ListItem("请选择", PealseSelectValue));
            }
            if (!string.IsNullOrEmpty(OnChangeEvent))
            {
                this.Attributes.Add("onchange", OnChangeEvent);
            }
            // A query-string parameter named by ValueOfParaName wins over SelectValue. With no
            // name configured, or no such parameter in the request, the value is empty.
            string urlValue = (string.IsNullOrEmpty(UrlParaName) || Page.Request[UrlParaName] == null) ? string.Empty : Page.Request[UrlParaName].ToString();
            if (!string.IsNullOrEmpty(urlValue))
            {
                SelectValue = urlValue;
            }
            else
            {
                // An empty SelectValue or the "-1" placeholder value falls back to DefaultValue,
                // which may itself be empty.
                if (string.IsNullOrEmpty(SelectValue) || SelectValue == "-1")
                {
                    SelectValue = DefaultValue;
                }
            }
            // Selects the first item whose value equals SelectValue exactly; with no match the
            // current selection stays.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Value == SelectValue)
                {
                    this.SelectedValue = Items[i].Value;
                    break;
                }
            }
            base.OnLoad(e);
        }
    }
}
