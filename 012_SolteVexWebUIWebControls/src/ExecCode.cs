/*
 * A settings holder of three strings: a namespace-qualified class name, a main method name and a
 * block of code. ExpandableObjectConverter lets the property grid show these as an expandable
 * group under the owning property. NotifyParentProperty on each property makes a change to a
 * sub-value count as a change to that owning property in the designer. No member here runs the
 * code; the values are only stored.
 */
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using Shove;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// ExecCode 类型名
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]//展开类属性
    public class ExecCode
    {
        /// <summary>
        /// 获取或设置执行代码命名空间
        /// </summary>
        [DisplayName("命名空间")]
        [Description("执行类命名空间(命名空间.类名)")]
        [NotifyParentProperty(true)]
        public string NameSpace
        {
            // Holds the target as "namespace.class" text, following the property's Description.
            get { return nameSpace; }
            set { nameSpace = value; }
        }
        private string nameSpace;

        /// <summary>
        /// 获取或设置方法主方法入口名称
        /// </summary>
        [DisplayName("主方法名")]
        [Description("执行类主方法名")]
        [NotifyParentProperty(true)]
        public string MainMethod
        {
            get { return mainMethod; }
            set { mainMethod = value; }
        }
        private string mainMethod;

        /// <summary>
        /// 获取或设置方法参数
        /// </summary>
        [DisplayName("执行代码")]
        [Description("控件执行代码")]
        [NotifyParentProperty(true)]
        [Editor(typeof(CodeEditor), typeof(UITypeEditor))]
        public string Code
        {
            // Edited in the designer through CodeEditor as a modal or drop-down editor, and stored
            // as plain text.
            get { return code; }
            set { code = value; }
        }
        private string code;
    }
}
