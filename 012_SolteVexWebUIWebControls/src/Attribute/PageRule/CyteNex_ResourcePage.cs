/*
 * Groups page-rule settings into three small serializable classes: a data source (NavigateId and
 * TableType), file-download settings, and a custom name for the Id request parameter. Each class
 * keeps defaulted private fields behind plain get/set properties with no checks.
 * ExpandableObjectConverter lets a designer property grid show each object as an expandable node.
 * NotifyParentProperty(true) on every property marks the owning property as changed when a
 * sub-value is edited.
 */
using System;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;
using System.Web;
using System.Xml.Serialization;

namespace SolteVex.Web.UI.WebControls.Attribute.PageRule
{
    /// <summary>
    /// NavigateId starts empty and is stored as given, so an empty or null id passes through
    /// unchecked.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataFrom
    {
        private string _NavigateId = string.Empty;
        /// <summary>
        /// TableType.内容数据 is used whenever the designer never sets TableType.
        /// </summary>
        private SolteVex.Web.UI.WebControls.Enums.TableType _TableType = SolteVex.Web.UI.WebControls.Enums.TableType.内容数据;

        /// <summary>
        /// 栏目Id
        /// </summary>
        [DisplayName("栏目ID")]
        [Description("设置数据来源的栏目ID")]
        [NotifyParentProperty(true)]
        public string NavigateId
        {
            get { return _NavigateId; }
            set { _NavigateId = value; }
        }


        [Description("设置栏目数据类型")]
        [NotifyParentProperty(true)]
        [DisplayName("栏目数据")]
        public SolteVex.Web.UI.WebControls.Enums.TableType TableType
        {
            get
            {
                return this._TableType;
            }

            set
            {
                this._TableType = value;
            }
        }
    }


    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FileDown
    {
        /// <summary>
        /// These defaults hold until overridden: files under /Private/Files/, the file path read
        /// from the FileUrl field, and the count kept in DownloadCount.
        /// </summary>
        private string _FilePath = "/Private/Files/";
        private string _FileInField = "FileUrl";
        /// <summary>
        /// Download counting is off unless this is set to true.
        /// </summary>
        private bool _OpenFileCompute = false;
        private string _DownCountField = "DownloadCount";

        [DisplayName("下载文件存放路径")]
        [Description("设置下载文件存放路径")]
        [NotifyParentProperty(true)]
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }

        [NotifyParentProperty(true)]
        [Description("设置数据库中文件存放的字段")]
        [DisplayName("文件存放字段")]
        public string FileInField
        {
            get { return _FileInField; }
            set { _FileInField = value; }
        }


        [NotifyParentProperty(true)]
        [Description("设置是开启计算下载次数")]
        [DisplayName("开启计算下载次数")]
        public bool OpenFileCompute
        {
            get { return _OpenFileCompute; }
            set { _OpenFileCompute = value; }
        }

        [DisplayName("下载次数字段")]
        [Description("设置记录下载次数的字段")]
        [NotifyParentProperty(true)]
        public string DownCountField
        {
            get { return _DownCountField; }
            set { _DownCountField = value; }
        }
    }

   [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CustomParas
    {
        /// <summary>
        /// The parameter name defaults to Id, and any new name, even null or empty, is stored as
        /// is.
        /// </summary>
        private string _id = "Id";
        /// <summary>
        /// 内容编号参数名称，默认是“Id”，如果要更改参数名称，请设置此属性为自定义名称
        /// </summary>
       [Description("将接收参数名 Id(行编号)更改为自定义参数名称(默认名称为Id)")]
       [DisplayName("自定义Id参数名称")]
       [NotifyParentProperty(true)]
       public string Id
       {
           get { return this._id; }
           set { this._id = value; }
       }
    }
}
