/*
 * Holds four query-parameter names, NId, TypeId, FId and NavId, each defaulting to its own
 * property name. A page can rename any one of them without affecting the defaults of the others.
 * The properties only store and return strings. Nothing stops two of them from being set to the
 * same name.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 自定义参数名称设置
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class CustomParas
    {
        /// <summary>
        /// 自定义NId参数名称
        /// </summary>
        [Description("将接收参数名 NId(栏目ID)更改为自定义参数名称(默认名称为NId)")]
        [DisplayName("自定义NId参数名称")]
        [NotifyParentProperty(true)]
        public string NId
        {
            get
            {
                return _NId;
            }
            set
            {
                _NId = value;
            }
        }
        /// <summary>
        /// If this is set to string.Empty or null, that value is kept. The default "NId" comes back
        /// only on a new instance.
        /// </summary>
        private string _NId = "NId";

        /// <summary>
        /// 自定义TypeId参数名称
        /// </summary>
        [Description("将接收参数名 TypeId更改为自定义参数名称(默认名称为TypeId)")]
        [DisplayName("自定义TypeId参数名称")]
        [NotifyParentProperty(true)]
        public string TypeId
        {
            get
            {
                return _typeId;
            }
            set
            {
                _typeId = value;
            }
        }
        /// <summary>
        /// Starts as "TypeId", the same text as HrefSet.TypeIdName, but the two are separate fields
        /// and changing one leaves the other as it was.
        /// </summary>
        private string _typeId = "TypeId";

        /// <summary>
        /// 自定义FId参数名称
        /// </summary>
        [Description("将接收参数名 FId(焦点行)更改为自定义参数名称(默认名称为FId)")]
        [DisplayName("自定义FId参数名称")]
        [NotifyParentProperty(true)]
        public string FId
        {
            get
            {
                return _fId;
            }
            set
            {
                _fId = value;
            }
        }
        /// <summary>
        /// FId has its own default of "FId", independent of the other three names.
        /// </summary>
        private string _fId = "FId";

        /// <summary>
        /// 自定义NavId参数名称
        /// </summary>
        [Description("将接收参数名 NavId(栏目ID)更改为自定义参数名称(默认名称为NavId)")]
        [DisplayName("自定义NavId参数名称")]
        [NotifyParentProperty(true)]
        public string NavId
        {
            get
            {
                return _navId;
            }
            set
            {
                _navId = value;
            }
        }
        /// <summary>
        /// NavId and NId are separate settings with separate defaults, even though both
        /// Descriptions refer to the column ID.
        /// </summary>
        private string _navId = "NavId";
    }
}
