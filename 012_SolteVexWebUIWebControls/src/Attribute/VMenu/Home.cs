/*
 * Holds the settings for an optional home link as plain fields behind get/set pairs, with no
 * checks on what is assigned. The ExpandableObjectConverter lets a property grid show an instance
 * as an expandable group of its sub-properties. NotifyParentProperty(true) on each property marks
 * the owning property as changed whenever one of these values is edited. The class is marked
 * Serializable, so its fields can be stored and restored as a whole.
 */
using System;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 首页类
    /// </summary>
    [Serializable]//表明这个类可序列化
    [TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Home
    {
        /// <summary>
        /// Defaults to false, so the home link stays off until something sets it to true.
        /// </summary>
        private bool _OpenHome;
        /// <summary>
        /// 首页开关
        /// </summary>
        [DisplayName("开启首页链接"), Description("设置是否开启首页链接,首页的索引ID为0,如果开启了接收焦点样式不传时默认首页链接为焦点"), NotifyParentProperty(true)]
        public bool OpenHome
        {
            get { return _OpenHome; }
            set { _OpenHome = value; }
        }

        /// <summary>
        /// The setter stores any string as given, so assigning null or an empty string replaces
        /// this default text.
        /// </summary>
        private string _HomeText = "首页";
        /// <summary>
        /// 首页文本
        /// </summary>
        [DisplayName("首页本文"), Description("设置首页本文"), NotifyParentProperty(true)]
        public string HomeText
        {
            get { return _HomeText; }
            set { _HomeText = value; }
        }

        private string _HomeUrl = string.Empty;
        /// <summary>
        /// 首页地址
        /// </summary>
        [DisplayName("首页链接地址"), Description("设置首页链接地址"), NotifyParentProperty(true)]
        public string HomeUrl
        {
            get { return _HomeUrl; }
            set { _HomeUrl = value; }
        }

        /// <summary>
        /// Left unset, this holds the enum's zero value, Enums.Target._blank, because that member
        /// is declared first with no explicit number.
        /// </summary>
        private Enums.Target _HomeTarget;
        /// <summary>
        /// 首页链接打开方式
        /// </summary>
        [DisplayName("首页链接打开方式"), Description("设置首页链接打开方式"), NotifyParentProperty(true)]
        public Enums.Target HomeTarget
        {
            get { return _HomeTarget; }
            set { _HomeTarget = value; }
        }

        /// <summary>
        /// Empty by default, like the visited class below; both setters keep any string unchanged,
        /// null included.
        /// </summary>
        private string _DefaultClass = string.Empty;
        /// <summary>
        /// 首页默认样式
        /// </summary>
        [DisplayName("默认样式名"), Description("设置默认样式名"), NotifyParentProperty(true)]
        public string DefaultClass
        {
            get { return _DefaultClass; }
            set { _DefaultClass = value; }
        }

        private string _VisitedClass = string.Empty;
        /// <summary>
        /// 首页访问样式
        /// </summary>
        [DisplayName("点击后样式名"), Description("设置点击后样式名"), NotifyParentProperty(true)]
        public string VisitedClass
        {
            get { return _VisitedClass; }
            set { _VisitedClass = value; }
        }
    }
}
