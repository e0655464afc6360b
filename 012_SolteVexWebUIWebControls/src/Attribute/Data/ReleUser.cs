/*
 * Pairs an on/off switch with the name of the field that relates a row to a member; both are
 * stored for the property grid and nothing here acts on them.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// 数据主体（常用表）被谁发型或添加
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ReleUser
    {
        /// <summary>
        /// 开关
        /// </summary>
        private bool _Open = false;
        /// <summary>
        /// 设置是否与会员系统关联
        /// </summary>
        [DisplayName("启用关联会员")]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [Description("设置是否启用关联到会员")]
        public bool Open
        {
            // Off by default; the switch and the field name are independent values, so ReleField
            // keeps "UserId" whether Open is true or false.
            get
            {
                return this._Open;
            }
            set
            {
                this._Open = value;
            }
        }
        /// <summary>
        /// 设置关联到会员的字段名称
        /// </summary>
        private string _ReleField = "UserId";
        /// <summary>
        /// 设置关联到会员的字段名称
        /// </summary>
        [Browsable(true)]
        [DisplayName("关联会员字段名称")]
        [NotifyParentProperty(true)]
        [Description("设置关联到会员的字段名称")]
        public string ReleField
        {
            get
            {
                return this._ReleField;
            }
            set
            {
                this._ReleField = value;
            }
        }
    }
}
