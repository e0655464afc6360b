using System;
using System.Web;
using System.Web.UI;
using System.Data;

using Shove;
using Shove._Web;


using DataHelper;

using SolteVex.Site.Service;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicValue;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Log;

using SolteVex.Web.UI.WebControls;

using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;

namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 列表控件接口
    /// </summary>
    public interface IDataList
    {
        /// <summary>
        /// 绑定字段集合
        /// </summary>
        Field[] BindFields { get; set; }

        /// <summary>
        /// 控制点或操作集合
        /// </summary>
        DataListField.BindCommand[] BindOptions { get; set; }

        /// <summary>
        /// 最下面工具栏
        /// </summary>
        DataListField.BindCommand[] BindToolCommand { get; set; }

        /// <summary>
        ///是否启用分页
        /// </summary>
        bool EnabledPageing { get; set; }

        /// <summary>
        /// 分页数量
        /// </summary>
        int PageSize { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        int PageIndex { get; set; }

        /// <summary>
        ///所属导航
        /// </summary>
        long NavigateId { get; set; }

        /// <summary>
        /// 类型ID
        /// </summary>
        int TypeId { get; set; }

        /// <summary>
        /// 扩展属性
        /// </summary>
        SitePublicEnum.Model Option { get; set; }

        /// <summary>
        ///层次显示
        /// </summary>
        string LevelInField { get; set; }

        /// <summary>
        /// 是否ajax调用
        /// </summary>
        bool IsAjaxCall { get; set; }

        /// <summary>
        /// 是否显示数据统计行
        /// </summary>
        bool ShowTotallLine { get; set; }

        /// <summary>
        /// 是否显示每行的复选框
        /// </summary>
        bool ShowLineCheckBox { get; set; }

        /// <summary>
        /// 是否开启编辑字段
        /// </summary>
        bool EnabledEditField { get; set; }

        /// <summary>
        /// 查询条件
        /// </summary>
        string Condition { get; set; }

        /// <summary>
        /// 列表类型
        /// </summary>
        SitePublicEnum.DeviceDataType DataType { get; set; }

        /// <summary>
        /// GPS - LineId
        /// </summary>
        int GPSLineId { get; set; }

        /// <summary>
        /// 根据查询条件，绑定数据，返回Json数据字符
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="openedIndexs">已展开的行</param>
        /// <returns></returns>
        string BindData(int pageIndex, string openedIndexs);

        /// <summary>
        /// 适用除GPS/报警/统计/调度以外的列表数据
        /// </summary>
        string ProtoCondition { get; set; }
    }
}
