/*
 * Stores whether an empty-result message is shown and the HTML of that message; it has no logic of
 * its own.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    [TypeConverter(typeof(ExpandableObjectConverter)), Serializable]
    public class NoData
    {
        private bool _Eanbled;
        /// <summary>
        /// The tip starts as a div with class nodatatip and is kept as raw HTML text, so this class
        /// does not encode any markup placed here.
        /// </summary>
        private string _Tip = "<div class='nodatatip'>无数据提示</div>";

        [DisplayName("开启无数据显示提示"), NotifyParentProperty(true), Description("设置是否开启无数据显示提示")]
        public bool Eanbled
        {
            get
            {
                return this._Eanbled;
            }
            set
            {
                this._Eanbled = value;
            }
        }
        [NotifyParentProperty(true), DisplayName("提示内容"), Description("设置提示内容,可以是HTML内容(HTML的双引号必须换成单引号)")]
        public string Tip
        {
            get
            {
                return this._Tip;
            }
            set
            {
                this._Tip = value;
            }
        }
    }
}
