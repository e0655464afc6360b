/*
 * Holds one contact entry, a number or account id plus a display alias, as a plain
 * designer-editable item with no behaviour of its own.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// QQ类
    /// </summary>
    public class QQDropItem
    {
        #region 字段

        /// <summary>
        /// Both fields start as null. The DefaultValue("") attributes affect designer serialization
        /// only, not these initial values.
        /// </summary>
        private string _num;
        private string _alias;

        #endregion 字段

        #region 属性定义

        /// <summary>
        /// 说明：qq号码，旺旺ID等
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("QQ号码")]
        [Category("QQ")]
        [DefaultValue("")]
        public string Number
        {
            get
            {
                return _num;
            }
            set
            {
                _num = value;
            }
        }

        /// <summary>
        /// 说明：呢称，别名等
        /// </summary>
        [DefaultValue("")]
        [Description("别名")]
        [NotifyParentProperty(true)]
        [Category("QQ")]
        public string Alias
        {
            get
            {
                return _alias;
            }
            set
            {
                _alias = value;
            }
        }

        #endregion 属性定义
    }
}
