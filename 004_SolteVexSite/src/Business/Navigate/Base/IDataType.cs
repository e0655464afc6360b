using System.Collections.Generic;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据类型接口
    /// </summary>
    public interface IDataType : IService
    {
        /// <summary>
        /// 栏目ID
        /// </summary>
        long NavigateId { get; set; }

        /// <summary>
        /// 父类别
        /// </summary>
        IDataType Parent { get; }

        /// <summary>
        /// 父ID
        /// </summary>
        long ParentId { get; set; }

        /// <summary>
        /// 强制发布
        /// </summary>
        bool IsMust { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        bool IsHide { get; set; }       

        /// <summary>
        /// 子对象集合
        /// </summary>
        List<IDataType> Childrens { get; }

        /// <summary>
        /// 等级
        /// </summary>
        int Hierarchy { get; }

        /// <summary>
        /// 父ID列表
        /// </summary>
        string ParentIDList { get; }

        /// <summary>
        /// 最后移动端状态
        /// </summary>
        string LastDevStatus { get; set; }

        /// <summary>
        /// 手机版的数据内容扩展
        /// </summary>
        IDataTypeExtend MobileData { get; }
        /// <summary>
        /// PC版的数据内容扩展
        /// </summary>
        IDataTypeExtend PCData { get; }
        /// <summary>
        /// 微信版的数据内容扩展
        /// </summary>
        IDataTypeExtend WeixinData { get; }
        /// <summary>
        /// App版的数据内容扩展
        /// </summary>
        IDataTypeExtend AppData { get; }

        /// <summary>
        /// 读取下属对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        List<IDataType> ChildrensWithSub(string condition);

        /// <summary>
        /// 初始化扩展数据
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        void InitExtendData(System.Data.DataRow rowInfo);

    }
}
