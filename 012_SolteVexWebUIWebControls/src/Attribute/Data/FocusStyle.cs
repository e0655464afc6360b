/*
 * Stores how a focused row is marked: a style name, the id of the container that receives it, a
 * default focus row id, and whether the first row takes focus when nothing else chooses one.
 * Values are only held here for the property grid; nothing in this class applies a style or
 * compares ids.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 焦点样式
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FocusStyle
    {
        #region 成员变量

        private string _Style = "";
        private string _TargetId = "";
        /// <summary>
        /// The focus row id is held as a string whose default is the text "-1", so a caller reading
        /// it gets text, not a number.
        /// </summary>
        private string _FoucsId = "-1";
        /// <summary>
        /// False by default, so first-row focus is off until it is turned on.
        /// </summary>
        private bool _DefaultFirstFocus = false;
        #endregion

        #region 属性
        /// <summary>
        /// 样式名称
        /// </summary>
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [DisplayName("样式名称")]
        [Description("设置应用的样式名称")]
        public string Style
        {
            get
            {
                return this._Style;
            }
            set
            {
                this._Style = value;
            }
        }
        /// <summary>
        /// 焦点样式应用的容器ID
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("目标容器ID")]
        [Browsable(true)]
        [Description("应用焦点样式的容器标签名称,此容器必须增加属性\"runat='server'\"")]
        public string TargetId
        {
            // The description requires the container to carry runat='server'; this property keeps
            // only the id string.
            get
            {
                return this._TargetId;
            }
            set
            {
                this._TargetId = value;
            }
        }
        ///<summary>
        ///焦点样式应用的服务器ID
        /// </summary>
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [Description("设置默认的焦点行ID")]
        [DisplayName("焦点行ID")]
        public string FoucsId
        {
            get
            {
                return this._FoucsId;
            }
            set
            {
                this._FoucsId = value;
            }
        }

        /// <summary>
        /// 默认第一为焦点
        /// </summary>
        [Description("设置默认排序第一的为焦点行,在没有开启接收或传入焦点样式参数或设置焦点行ID时,默认第一个为焦点")]
        [Browsable(true)]
        [DisplayName("默认排序第一为焦点行")]
        [NotifyParentProperty(true)]
        public bool DefaultFirstFocus
        {
            get
            {
                return this._DefaultFirstFocus;
            }
            set
            {
                this._DefaultFirstFocus = value;
            }
        }
        #endregion
    }
}
