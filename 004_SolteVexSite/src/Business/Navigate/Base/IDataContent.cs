using System;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据内容接口
    /// </summary>
    public interface IDataContent : IService
    {
        /// <summary>
        /// 发布日期
        /// </summary>
        DateTime DateTime { get; set; }
        /// <summary>
        /// 内容HTMl文件名
        /// </summary>
        string HtmlFileName { get; set; }
        /// <summary>
        /// HTML文件的存储相对路径
        /// </summary>
        string HtmlSaveDirectory { get; set; }
        /// <summary>
        /// 是否已审核
        /// </summary>
        bool IsAudited { get; set; }
        /// <summary>
        /// 最后设置数据的设备类型
        /// </summary>
        string LastDevStatus { get; set; }

        /// <summary>
        /// 是否更新HTML
        /// </summary>
        bool UpdateHTML { get; set; }

        /// <summary>
        /// 根据虚拟广告位发布关系类型
        /// </summary>
        long ReleVirtualType { get; set; }
        
        /// <summary>
        /// 栏目类型
        /// </summary>
        long TypeId { get; set; }

        /// <summary>
        /// 栏目类型对象
        /// </summary>
        IDataType Type { get; }

        /// <summary>
        /// 手机版的数据内容扩展
        /// </summary>
        IDataContentExtend MobileData { get; }
        /// <summary>
        /// PC版的数据内容扩展
        /// </summary>
        IDataContentExtend PCData { get; }
        /// <summary>
        /// 微信版的数据内容扩展
        /// </summary>
        IDataContentExtend WeixinData { get; }
        /// <summary>
        /// App版的数据内容扩展
        /// </summary>
        IDataContentExtend AppData { get; }

        /// <summary>
        /// 初始化扩展数据
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        void InitExtendData(System.Data.DataRow rowInfo);


    }
}
