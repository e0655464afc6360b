/*
 * Holds five renameable parameter names, each defaulting to the text of its own property name, as
 * one object the property grid can expand. ExpandableObjectConverter makes the grid show the five
 * names as child rows under the owning control property. NotifyParentProperty(true) on each means
 * an edit here marks that owning property as changed. The class only stores strings: every setter
 * keeps whatever it gets, null or empty included, and nothing here reads the names.
 */
namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 自定义参数
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CustomParas
    {
        #region 成员变量
        /// <summary>
        /// Defaults equal the property names, so an untouched instance yields TypeId, Id, FId, UId
        /// and Cnd.
        /// </summary>
        private string _typeId = "TypeId";
        private string _id = "Id";
        private string _fId = "FId";
        private string _uId = "UId";
        private string _Cnd = "Cnd";
        #endregion

        #region 属性
        /// <summary>
        /// 接收类别ID的参数
        /// </summary>
        [DisplayName("自定义TypeId参数名称")]
        [NotifyParentProperty(true)]
        [Description("将接收参数名 TypeId更改为自定义参数名称(默认名称为TypeId)")]
        public string TypeId
        {
            get
            {
                return this._typeId;
            }
            set
            {
                this._typeId = value;
            }
        }
        /// <summary>
        /// 接收编号的参数
        /// </summary>
        [NotifyParentProperty(true)]
        [DisplayName("自定义Id参数名称")]
        [Description("将接收参数名 Id(行编号)更改为自定义参数名称(默认名称为Id)")]
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }
        /// <summary>
        /// 接收焦点编号的参数
        /// </summary>
        [Description("将接收参数名 FId(焦点行)更改为自定义参数名称(默认名称为FId)")]
        [DisplayName("自定义FId参数名称")]
        [NotifyParentProperty(true)]
        public string FId
        {
            get
            {
                return this._fId;
            }
            set
            {
                this._fId = value;
            }
        }
        /// <summary>
        /// 接收会员编号的参数
        /// </summary>
        [DisplayName("自定义UId参数名称")]
        [Description("将接收参数名 UId(会员ID)更改为自定义参数名称(默认名称为UId)")]
        [NotifyParentProperty(true)]
        public string UId
        {
            get
            {
                return this._uId;
            }
            set
            {
                this._uId = value;
            }
        }
        /// <summary>
        /// 接收条件的参数
        /// </summary>
        [Description("将接收参数名 Cnd(条件),更改名称格式为:Cnd+数字(静态化要求),更改为自定义参数名称(默认名称为Cnd)")]
        [DisplayName("自定义Cnd参数名称")]
        [NotifyParentProperty(true)]
        public string Cnd
        {
            get
            {
                return this._Cnd;
            }
            // Any string is stored here; the Cnd-plus-number form asked for in the description is
            // not checked by this setter.
            set
            {
                this._Cnd = value;
            }
        }
        #endregion

    }
}
