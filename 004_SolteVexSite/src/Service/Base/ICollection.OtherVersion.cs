using System.Collections.Generic;
using static Shove.DatabaseFactory.Factory;
using System.Data;

namespace SolteVex.Site.Service.Base
{

    /// <summary>
    /// 服务窗口接口
    /// </summary>
    public interface ICollection<T>
    {
        /// <summary>
        /// 添加数据项目
        /// </summary>
        /// <param name="t"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        T Add(T t, out string erMsg);

        /// <summary>
        /// 读取数据对象列表（读表）
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        List<T> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg);

        /// <summary>
        /// 读取数据子列表（主要用于生成独立选项卡，不能用于页面列表显示）
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        DataTable ChildrensByTable(string condition, string order, int  beginIndex, int pageSize, out string erMsg);

        /// <summary>
        /// 清空所有数据(确认不用即清空)
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Clear(out string erMsg);

        /// <summary>
        /// 移除数据(改变标记:IsRemove)
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Remove(T obj, out string erMsg);

        /// <summary>
        /// 移除数据(改变标记:IsRemove)
        /// </summary>
        /// <param name="condition">移除数据的查询条件</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Remove(string condition, out string erMsg);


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
        /// 获取对象总个数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        int Count(string condition);

        /// <summary>
        /// 获取对象总个数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        int BCount(string condition);
    }
}
