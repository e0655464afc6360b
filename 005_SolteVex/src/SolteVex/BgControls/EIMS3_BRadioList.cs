/*
 * Builds a radio button list from comma-separated texts and values and keeps one value selected.
 * InitConfig reads Type, ItemText and ItemValue from a Config XML string, and fills the two lists
 * only when Type is 1. OnLoad rebuilds every item from those lists on each load. It selects the
 * posted value on postback, otherwise SelectValue, and falls back to the first item. BindField
 * names the table field the value is submitted to, and BindValue reads the selected item's value.
 */
using System;
using System.Xml;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using Shove;
using System.ComponentModel;


namespace SolteVex.BgControls
{
    /// <summary>
    /// 自定义radiolist控件
    /// </summary>
    public class EIMS3_BRadioList : RadioButtonList
    {
        string _ItemTexts = string.Empty;
        string _ItemValues = string.Empty;
        string _SelectValue = string.Empty;
        string _BindField = string.Empty;

        /// <summary>
        /// 构造器
        /// </summary>
        public EIMS3_BRadioList()
        {
            // Horizontal flow layout with a 10px left margin is the default, and OnLoad sets the
            // direction to horizontal again on every load.
            RepeatDirection = RepeatDirection.Horizontal;
            RepeatLayout = RepeatLayout.Flow;

            //加上样式
            Style.Add("margin-left", "10px");
        }

        /// <summary>
        /// Text用","隔开
        /// </summary>
        public string ItemTexts
        {
            get
            {
                return _ItemTexts;
            }
            set
            {
                _ItemTexts = value;
            }
        }

        /// <summary>
        /// Value用","隔开
        /// </summary>
        public string ItemValues
        {
            get
            {
                return _ItemValues;
            }
            set
            {
                _ItemValues = value;
            }

        }

        /// <summary>
        /// 选中值
        /// </summary>
        public string SelectValue
        {
            get
            {
                return _SelectValue;
            }
            set
            {
                _SelectValue = value;
            }
        }

        [NotifyParentProperty(true)]
        [Browsable(true)]
        [Category("自定义属性")]
        [DisplayName("提交数据到表字段名")]
        [Description("提交表单时,将数据提交到其对应的数据表的字段名")]
        public string BindField
        {
            get { return _BindField; }
            set { _BindField = value; }
        }

        [Browsable(true)]
        [Category("自定义属性")]
        [NotifyParentProperty(false)]
        public string BindValue
        {
            // BindValue relies on an item being selected, which OnLoad ensures whenever the list
            // has items.
            get
            {
                //字段值
                return SelectedItem.Value;
            }
        }



        public string InitConfig
        {
            set
            {
                // Type is parsed as an integer. Any Type other than 1 leaves ItemTexts and
                // ItemValues as they were.
                int type = int.Parse(GetReleSetting(value, "Type"));

                //不是普通选项卡时，返回
                if (type != 1)
                {
                    return;
                }

                ItemTexts = GetReleSetting(value, "ItemText");
                ItemValues = GetReleSetting(value, "ItemValue");
            }
        }


        /// <summary>
        /// 获取关系设置信息
        /// </summary>
        protected string GetReleSetting(string releValue, string settingName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(releValue);
                // Only the first Config/settingName node counts. A missing node or the text "null"
                // gives an empty string, and malformed XML is reported through SysError and also
                // gives an empty string.
                XmlNodeList nodes = doc.SelectNodes("Config/" + settingName);
                if (nodes.Count == 0 || nodes[0].InnerText == "null")
                {
                    return "";
                }
                return nodes[0].InnerText;
            }
            catch (Exception ex)
            {
                SitePublicFunction.SysError(ex);
                return string.Empty;
            }

        }

        /// <summary>
        /// 重写OnLoad
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            //回发时保留提交的选中值
            string postedValue = (Page != null && Page.IsPostBack) ? Page.Request.Form[this.UniqueID] : null;
            // When no radio button was checked, the form field is absent and therefore null, so
            // SelectValue is used instead.
            string selValue = postedValue ?? SelectValue;

            //先清空items
            this.Items.Clear();

            //初始化方向
            RepeatDirection = RepeatDirection.Horizontal;

            //获取items和values的值
            string[] radioitems = ItemTexts.Split(',');
            // Splitting an empty string gives one empty element. So when both lists are empty, a
            // single blank item is still added.
            string[] radios = ItemValues.Split(',');

            // When the counts differ, the list stays empty and base.OnLoad is skipped.
            if (radioitems.Length != radios.Length)
            {
                //个数不等则返回
                return;
            }

            //加入ListItem
            bool bHadSel = false;
            for (int i = 0; i < radioitems.Length; i++)
            {
                //添加选项
                this.Items.Add(new ListItem(radioitems[i], radios[i]));
                this.Items[this.Items.Count - 1].Attributes.Add("style", "margin-right:8px");

                //设置选中
                if (selValue == radios[i])
                {
                    // Values are compared exactly, and every item with a matching value is marked
                    // as selected.
                    this.Items[this.Items.Count - 1].Selected = true;
                    bHadSel = true;
                }
            }

            //无选中项时选中第一项
            if (!bHadSel && this.Items.Count > 0)
            {
                this.Items[0].Selected = true;
            }
            
            base.OnLoad(e);
        }
    }

}
