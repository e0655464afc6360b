/*
 * Describes one form field to check on the client: the id of the control, its kind, the validation
 * to apply and the message to show when the check fails. The class only stores these values.
 * NotifyParentProperty on each property marks it as part of a parent property, so designer edits
 * flag the owning control as changed.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace SolteVex.Web.UI.WebControls
{
    #region 后台表单要执行的JS

    /// <summary>
    /// 后台表单要执行的JS项
    /// </summary>
    public class FormActionItem
    {
        /// <summary>
        /// DefaultValue attributes only guide designer serialization; the fields themselves start
        /// as null, or as the enum's zero value.
        /// </summary>
        private string ctrlId;
        private Enums.ControlType ctrlType;
        private Enums.ClientCheck clientEvent;
        private string errorMsg;

        /// <summary>
        /// 说明：表单控件ID
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("控件Id")]
        [Category("Item")]
        [Description("控件ID")]
        [DefaultValue("SolteVex_")]
        public string CtrlId
        {
            // The designer default is "SolteVex_", a prefix that is expected to be completed with
            // the control's own id.
            get
            {
                // Returned as stored, which is null until a value is assigned.
                return ctrlId;
            }
            set
            {
                this.ctrlId = value;
            }
        }

        /// <summary>
        /// 说明：控件类型，支持 文本框，文本区，下拉列表等
        /// </summary>
        [NotifyParentProperty(true)]
        [Category("Item")]
        [DefaultValue(Enums.ControlType.文本框)]
        [DisplayName("控件类型")]
        [Description("控件类型")]
        public Enums.ControlType CType
        {
            get
            {
                // A plain stored value with no validation; any enum value, including one cast from
                // an undefined number, is kept as given.
                return ctrlType;
            }
            set
            {
                this.ctrlType = value;
            }
        }

        /// <summary>
        /// 说明：指定客户端如何校验用户输入的值，可选 整数，小数，邮箱地址，身服证号，外部函数 等
        /// </summary>
        [Description("文本校验类型")]
        [DisplayName("输入文本校验")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Category("Item")]
        public Enums.ClientCheck ClientEvent
        {
            get
            {
                return clientEvent;
            }
            set
            {
                this.clientEvent = value;
            }
        }

        /// <summary>
        /// 说明：当值校验不通过时对出的提示文本
        /// </summary>
        [Category("Item")]
        [Description("校验错误信息提示")]
        [DisplayName("校验错误信息")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ErrorMsg
        {
            get
            {
                // Stored without any trimming or encoding, so the text reaches its consumer
                // exactly as entered.
                return errorMsg;
            }
            set
            {
                this.errorMsg = value;
            }
        }
    }
    #endregion
}
