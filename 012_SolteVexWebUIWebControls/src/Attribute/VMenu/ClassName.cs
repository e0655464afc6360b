/*
 * Holds eighteen CSS class-name strings for a menu with six levels: a default, a visited and an
 * active name for each level from 1 to 6. Each public property only passes through to a private
 * field that starts as string.Empty. Nothing here is computed, split or checked, and no property
 * depends on another. The class-level ExpandableObjectConverter lets a property grid show an
 * instance as one expandable entry, and NotifyParentProperty(true) on every property reports
 * sub-property edits to the owning property. [Serializable] lets formatters that need that
 * attribute serialize an instance together with its owner.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

using SolteVex.Site.Business;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 默认样式名
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ClassName
    {
        /// <summary>
        /// 第1层默认样式名
        /// </summary>
        [Description("设置第1层菜单项默认样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第1层默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass1
        {
            // Returns whatever was last stored, or string.Empty if nothing was set. It never
            // returns a split or trimmed form of the comma-separated list the Description asks
            // designers to enter.
            get
            {
                return _DefaultClass1;
            }
            set
            {
                // Stores the value exactly as given, null included. After DefaultClass1 = null the
                // getter returns null rather than string.Empty, so any reader that calls string
                // methods on it must allow for null.
                _DefaultClass1 = value;
            }
        }
        /// <summary>
        /// Starting at string.Empty rather than null means a new instance yields "" for level 1
        /// until a value is assigned.
        /// </summary>
        private string _DefaultClass1 = string.Empty;

        /// <summary>
        /// 默认样式名第2层
        /// </summary>
        [Description("设置第2层菜单项默认样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第2层默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass2
        {
            get
            {
                // Levels 2 to 6 follow the same pattern as level 1. Each field is independent, so
                // setting DefaultClass1 leaves this level at string.Empty.
                return _DefaultClass2;
            }
            set
            {
                _DefaultClass2 = value;
            }
        }
        private string _DefaultClass2 = string.Empty;

        /// <summary>
        /// 默认样式名第3层
        /// </summary>
        [Description("设置第3层菜单项默认样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第3层默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass3
        {
            get
            {
                return _DefaultClass3;
            }
            set
            {
                _DefaultClass3 = value;
            }
        }
        /// <summary>
        /// Level 3 has its own default, separate from levels 1, 2, 4, 5 and 6; an empty value here
        /// is not filled in from a neighbouring level.
        /// </summary>
        private string _DefaultClass3 = string.Empty;

        /// <summary>
        /// 默认样式名第4层
        /// </summary>
        [Description("设置第4层菜单项默认样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第4层默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass4
        {
            get
            {
                return _DefaultClass4;
            }
            set
            {
                _DefaultClass4 = value;
            }
        }
        private string _DefaultClass4 = string.Empty;

        /// <summary>
        /// 默认样式名第5层
        /// </summary>
        [Description("设置第5层菜单项默认样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第5层默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass5
        {
            get
            {
                return _DefaultClass5;
            }
            set
            {
                _DefaultClass5 = value;
            }
        }
        /// <summary>
        /// The level numbers in the names are the only link to a menu depth. There is no indexer or
        /// array, so code that picks a class by level must name the property directly.
        /// </summary>
        private string _DefaultClass5 = string.Empty;

        /// <summary>
        /// 默认样式名第6层
        /// </summary>
        [Description("设置第6层菜单项默认样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第6层默认样式名")]
        [NotifyParentProperty(true)]
        public string DefaultClass6
        {
            get
            {
                return _DefaultClass6;
            }
            set
            {
                _DefaultClass6 = value;
            }
        }
        /// <summary>
        /// DefaultClass6 is the deepest level held here. No property exists for a seventh level.
        /// </summary>
        private string _DefaultClass6 = string.Empty;

        /// <summary>
        /// 点击后样式名第1层
        /// </summary>
        [Description("设置第1层菜单项点击后样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第1层点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass1
        {
            get
            {
                return _VisitedClass1;
            }
            set
            {
                // The whole string is kept, commas and spaces included. For example, "menu-a,
                // menu-b" is stored with its space as one value, not as two names.
                _VisitedClass1 = value;
            }
        }
        /// <summary>
        /// Visited names are stored apart from default names. Setting VisitedClass1 does not copy
        /// into or read from DefaultClass1, so an unset visited name stays "" even when a default
        /// name is set.
        /// </summary>
        private string _VisitedClass1 = string.Empty;

        /// <summary>
        /// 点击后样式名第2层
        /// </summary>
        [Description("设置第2层菜单项点击后样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第2层点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass2
        {
            get
            {
                return _VisitedClass2;
            }
            set
            {
                _VisitedClass2 = value;
            }
        }
        private string _VisitedClass2 = string.Empty;

        /// <summary>
        /// 点击后样式名第3层
        /// </summary>
        [Description("设置第3层菜单项点击后样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第3层点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass3
        {
            get
            {
                return _VisitedClass3;
            }
            set
            {
                _VisitedClass3 = value;
            }
        }
        private string _VisitedClass3 = string.Empty;

        /// <summary>
        /// 点击后样式名第4层
        /// </summary>
        [Description("设置第4层菜单项点击后样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第4层点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass4
        {
            get
            {
                return _VisitedClass4;
            }
            set
            {
                _VisitedClass4 = value;
            }
        }
        private string _VisitedClass4 = string.Empty;

        /// <summary>
        /// 点击后样式名第5层
        /// </summary>
        [Description("设置第5层菜单项点击后样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第5层点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass5
        {
            get
            {
                return _VisitedClass5;
            }
            set
            {
                _VisitedClass5 = value;
            }
        }
        private string _VisitedClass5 = string.Empty;
        /// <summary>
        /// 点击后样式名第6层
        /// </summary>
        [Description("设置第6层菜单项点击后样式名,内容项需到\"显示内容属性\"设置,从第一个依次排序以\",\"分隔,如果超出对应的个数,将使用最后一个样式")]
        [DisplayName("第6层点击后的样式名")]
        [NotifyParentProperty(true)]
        public string VisitedClass6
        {
            get
            {
                return _VisitedClass6;
            }
            set
            {
                _VisitedClass6 = value;
            }
        }

        /// <summary>
        /// Like every other field in this class, this one starts at string.Empty and only changes
        /// through its setter.
        /// </summary>
        private string _VisitedClass6 = string.Empty;

        /// <summary>
        /// 焦点项样式名第1层
        /// </summary>
        [Description("设置第1层焦点项样式名")]
        [DisplayName("第1层焦点项样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass1
        {
            get
            {
                return _ActiveClass1;
            }
            set
            {
                _ActiveClass1 = value;
            }
        }
        /// <summary>
        /// Unlike levels 2 to 6, ActiveClass1's Description has no note about not applying to the
        /// menu effect. Its storage is the same as theirs.
        /// </summary>
        private string _ActiveClass1 = string.Empty;

        /// <summary>
        /// 焦点项样式名第2层
        /// </summary>
        [Description("设置第2层焦点项样式名,不适用于菜单效果")]
        [DisplayName("第2层焦点项样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass2
        {
            get
            {
                return _ActiveClass2;
            }
            set
            {
                // The "not for menu effect" note in this Description is designer text only. This
                // setter stores any value regardless.
                _ActiveClass2 = value;
            }
        }
        private string _ActiveClass2 = string.Empty;

        /// <summary>
        /// 焦点项样式名第3层
        /// </summary>
        [Description("设置第3层焦点项样式名,不适用于菜单效果")]
        [DisplayName("第3层焦点项样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass3
        {
            get
            {
                return _ActiveClass3;
            }
            set
            {
                _ActiveClass3 = value;
            }
        }
        private string _ActiveClass3 = string.Empty;

        /// <summary>
        /// 焦点项样式名第4层
        /// </summary>
        [Description("设置第4层焦点项样式名,不适用于菜单效果")]
        [DisplayName("第4层焦点项样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass4
        {
            get
            {
                return _ActiveClass4;
            }
            set
            {
                _ActiveClass4 = value;
            }
        }
        private string _ActiveClass4 = string.Empty;

        /// <summary>
        /// 焦点项样式名第5层
        /// </summary>
        [Description("设置第5层焦点项样式名,不适用于菜单效果")]
        [DisplayName("第5层焦点项样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass5
        {
            get
            {
                return _ActiveClass5;
            }
            set
            {
                _ActiveClass5 = value;
            }
        }
        private string _ActiveClass5 = string.Empty;
        /// <summary>
        /// 焦点项样式名第6层
        /// </summary>
        [Description("设置第6层焦点项样式名,不适用于菜单效果")]
        [DisplayName("第6层焦点项样式名")]
        [NotifyParentProperty(true)]
        public string ActiveClass6
        {
            get
            {
                return _ActiveClass6;
            }
            set
            {
                _ActiveClass6 = value;
            }
        }
        /// <summary>
        /// ActiveClass6 closes the third set of six. All eighteen fields are plain strings with no
        /// shared state.
        /// </summary>
        private string _ActiveClass6 = string.Empty;
    }
}
