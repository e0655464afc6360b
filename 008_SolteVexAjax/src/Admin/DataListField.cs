/*
 * Defines plain data holders nested in DataListField, with no behaviour of their own. NavigateType
 * and NaviRelatedTable pair a content table id with a type table id. BindCommand gathers what is
 * needed to fill a bound control: a command name, text and link, a list of IService items as the
 * source, the field names for item text and value, a default drop-down text and how the link
 * opens.
 */
using System.Collections.Generic;
using SolteVex.Site.Service.Base;

namespace SolteVex.Ajax.Admin
{
    public class DataListField
    {
        /// <summary>
        /// A struct, so copies are independent and unset ints default to 0 and strings to null.
        /// </summary>
        public struct NavigateType
        {
            public string TypeName;
            public int ContentTableId;
            public int TypeTableId;
            public int TypeId;

        }

        /// <summary>
        /// Several bool flags sit side by side here, so they can all be true at once; nothing in
        /// this struct enforces a relation between them or between the table names and the ids.
        /// </summary>
        public struct NaviRelatedTable
        {
            public string TypeTable;
            public string ContentTable;
            public string DataType;
            public string NaviName;
            public int DataTypeId;//0所有，1栏目，2内容
            public int ReleTypeId;
            public bool IsPc;
            public bool IsMobile;
            public bool IsWeixin;
            public bool IsApp;
            public bool IsAspxToHtml;
            /// <summary>
            /// Declared as long and holds a count; nothing in this struct updates it.
            /// </summary>
            public long ToHtmlPagesErrorCount;
            public int ContentTableId;
            public int TypeTableId;
        }

        #region 定义绑定结构
        /// <summary>
        /// 绑定控件的结构
        /// </summary>
        public struct BindCommand
        {
            /// <summary>
            /// Command 的名
            /// </summary>
            public string CommandName;
            /// <summary>
            /// 	表名的值
            /// </summary>
            public string CommandText;
            /// <summary>
            /// 表名的链结
            /// </summary>
            public string CommandHref;
            /// <summary>
            /// 数据源
            /// </summary>
            public List<IService> DataSource;
            /// <summary>
            /// 数据源上的文本对应的字段
            /// </summary>
            public string DataTextField;
            /// <summary>
            /// 数据源上的值对应的字段
            /// </summary>
            public string DataValueField;
            /// <summary>
            /// DropDown的默认值
            /// </summary>
            public string DropDownDefaultText;
            /// <summary>
            /// 打开类型(open,dialog)
            /// </summary>
            public string HrefOpenType;

        }
        #endregion
    }
}
