using System;
using System.Data;


/// <summary>
/// 公共结构
/// </summary>
public class EIMS3_BPublicStruct
{
    /// <summary>
    /// 绑定命令结构
    /// </summary>
    public struct BindCommand
    {
        /// <summary>
        /// 执行命令名
        /// </summary>
        public string CommandName;
        /// <summary>
        /// 按钮显示文本
        /// </summary>
        public string CommandText;
        /// <summary>
        /// 按钮超链接文本
        /// </summary>
        public String CommandHref;
        /// <summary>
        /// 下拉表格数据表，若此值不为空，则Href属性被忽略
        /// </summary>
        public DataTable DropDownTable;
        /// <summary>
        /// 表格中字段名
        /// </summary>
        public String DataTextField;
        /// <summary>
        /// 表格中Value值字段
        /// </summary>
        public String DataValueField;
        /// <summary>
        /// 表格中默认值字段
        /// </summary>
        public String DropDownDefaultText;
        /// <summary>
        /// 超链接打开方式
        /// </summary>
        public String HrefOpenType;

    };
}
