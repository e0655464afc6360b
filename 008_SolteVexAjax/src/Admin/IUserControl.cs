using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;

namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 用户控件接口
    /// </summary>
    public interface IUserControl
    {
        #region 属性
        /// <summary>
        /// 字段名 数组
        /// </summary>
        string[] BindField { get; set; }
        /// <summary>
        /// 数据值，与字段名一一对应
        /// </summary>
        string[] BindValue { get; set; }
        /// <summary>
        /// 初始值
        /// </summary>
        string InitValue { set; }
        /// <summary>
        /// 是否可用
        /// </summary>
        bool Enabled { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        int ControlIndex { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        int MaxLength { get; set; }
        /// <summary>
        /// 保存的文件目录
        /// </summary>
        string SaveFolder { get; set; }
        #endregion
        #region 方法
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        bool Save();
        /// <summary>
        /// 保存后续处理
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="nId">The n id.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="lineId">The line id.</param>
        /// <param name="erMsg">The er MSG.</param>
        /// <returns></returns>
        bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg);
        #endregion
    }
}
