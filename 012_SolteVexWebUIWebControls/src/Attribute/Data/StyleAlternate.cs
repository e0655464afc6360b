/*
 * Stores the settings for alternating styles across repeated items: the id of the container to
 * style and a comma-separated list of style names. Both are plain strings for the property grid.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 应用样式交替
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StyleAlternate
    {
        #region 成员变量
        /// <summary>
        /// 目作容器ID
        /// </summary>
        private string _TargetId = "";
        /// <summary>
        /// 样式(多个,分隔)
        /// </summary>
        private string _Style = "";
        #endregion

        #region 属性
        /// <summary>
        /// 目标
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("设置应用样式的容器,此容器必须增加属性 \"runat='server'\"")]
        [DisplayName("目标容器ID")]
        public string TargetId
        {
            get
            {
                return this._TargetId;
            }
            set
            {
                this._TargetId = value;
            }
        }
        /// <summary>
        /// 样式
        /// </summary>
        [Description("设置多个以\",\"分隔,假如有三个样式那么将对这三个样式重复交替应用目标容器")]
        [NotifyParentProperty(true)]
        [DisplayName("交替样式名称")]
        public string Style
        {
            // The list stays one unsplit string here; by the description, three names "a,b,c"
            // repeat as a, b, c, a, b and so on across containers.
            get
            {
                return this._Style;
            }
            set
            {
                this._Style = value;
            }
        }
        #endregion
    }
}
