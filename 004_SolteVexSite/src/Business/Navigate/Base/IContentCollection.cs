using System.Collections.Generic;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service.Base;
using static Shove.DatabaseFactory.Factory;
using CC = SolteVex.Site.Service.Base.ICollection<SolteVex.Site.Business.Navigate.Base.IDataContent>;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据集合内容管理接口
    /// </summary>
    public interface IContentCollection
    {
        /// <summary>
        /// 添加数据项
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        IDataContent Add(IDataContent obj, out string erMsg);

        /// <summary>
        /// 读取子栏目列表（后台所有列表功能都使用此方法）
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        List<IDataContent> ChildrensByObject(string condition, string order, int beginIndex, int pageSize);
        
        /// <summary>
        /// 根据筛选条件读取数据对象集(前台，后台共用，出去删除的数据)
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        List<IDataContent> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize);


        /// <summary>
        /// Returns every child item with no paging or filter.
        /// </summary>
        List<IDataContent> ChildrensAll();

        /// <summary>
        /// 更新数据内容
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="values"></param>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg);

        /// <summary>
        /// Empties the collection, as opposed to Remove, which only sets the IsRemove flag.
        /// </summary>
        bool Clear(out string erMsg);

        /// <summary>
        /// 移除数据(改变标记:IsRemove)
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Remove(IService obj, out string erMsg);

        /// <summary>
        /// 移除数据(改变标记:IsRemove)
        /// </summary>
        /// <param name="condition">移除数据的查询条件</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Remove(string condition, out string erMsg);

        /// <summary>
        /// 获取对象总个数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        int Count(string condition);

        /// <summary>
        /// Count restricted to data published to the given device type.
        /// </summary>
        int Count(SitePublicEnum.DeviceDataType deviceType, string condition);

        /// <summary>
        /// Grouped counts; each returned item holds the group values and its count.
        /// </summary>
        List<SolteVex.Site.Service.Base.IService> Count(string condition, string[] groupBy);

        /// <summary>
        /// Grouped counts restricted to one device type.
        /// </summary>
        List<SolteVex.Site.Service.Base.IService> Count(SitePublicEnum.DeviceDataType deviceType, string condition, string[] groupBy);
    }
}
