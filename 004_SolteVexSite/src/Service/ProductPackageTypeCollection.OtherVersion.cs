/*
 * Service over the T_VirtualTypes table that turns rows into ProductPackageType objects and writes
 * them back. Add validates an object, inserts five columns and stores the returned id on that same
 * object. ChildrensByObject reads a filtered, sorted page of rows and wraps each one. Count and
 * BCount return a row count. Each database method opens the factory, makes one call, and closes it
 * on every exit path.
 */
namespace SolteVex.Site.Service
{
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;

/// <summary>
/// 产品套餐类别
/// </summary>
public class ProductPackageTypeCollection : DBFactory, Base.ICollection<ProductPackageType>
{
    #region - 构造 -

    /// <summary>
    /// 构造方法
    /// </summary>
    protected ProductPackageTypeCollection()
    {
    }

    /// <summary>
    /// 构造数据实例
    /// </summary>
    /// <returns>数据实例</returns>
    public static ProductPackageTypeCollection Create()
    {
        return new ProductPackageTypeCollection();
    }
    #endregion

    #region - 公共 -

    #region Add 添加

    /// <summary>
    /// 添加对象
    /// </summary>
    /// <param name="t">对象</param>
    /// <param name="erMsg">信息</param>
    /// <returns>对象实例,返回空值表示失败,失败信息在参数erMsg中体现</returns>
    public ProductPackageType Add(ProductPackageType t, out string erMsg)
    {
        erMsg = string.Empty;
        // Validation runs before the factory is opened, so a rejected object costs no database
        // work.
        if (!t.VerifyAdd(out erMsg)) return null;

        Factory.FieldCollect fields = new Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow", "ParentIDList");
        // The values follow the same order as the field names; both lists must change together.
        Factory.FieldValueCollect values = new Factory.FieldValueCollect(t.NavigateId, t.ParentId, t.Name, t.isShow, t.ParentIDList);
        long id = -1;
        if (!OpenFactory())
        {
            erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
            return null;
        }
        try
        {
            id = Factory.Insert("T_VirtualTypes", fields, values);
        }
        catch (System.Exception ex)
        {
            CloseFactory(true);
            erMsg = ex.Message;
            Business.SitePublicFunction.RecordError(ex);
            return null;
        }
        // The id from the insert is copied onto the caller's object without a range check, and the
        // same instance is returned.
        t.ID = id;
        CloseFactory();
        return t;
    }
    #endregion
    #region ChildrensByObject 返回子节点-数组

    /// <summary>
    /// 返回子节点-数组（支持翻页代码）
    /// </summary>
    /// <param name="condition">条件,为空时返回所有</param>
    /// <param name="order">排序,为空时按id排列</param>
    /// <param name="beginIndex">开始索引,为零时表示为第一行</param>
    /// <param name="pageSize">每页行数,为零或负数时返回所有</param>
    /// <param name="erMsg">信息</param>
    /// <returns>子节点集合</returns>
    public List<ProductPackageType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
    {
        erMsg = string.Empty;
        DataTable dt = null;
        List<ProductPackageType> pts = new List<ProductPackageType>();
        // Every failure path returns the empty list rather than null, so callers can iterate the
        // result without a null test. They must check erMsg to tell a failure apart from no
        // matches.
        if (!OpenFactory())
        {
            erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
            return pts;
        }
        try
        {
            // Factory.Open takes pageSize before beginIndex. For example, beginIndex 20 with
            // pageSize 10 gives the third page of ten rows.
            dt = Factory.Open("T_VirtualTypes", new Factory.FieldCollect(ProductPackageType.QueryFields), condition, order, pageSize, beginIndex);
        }
        catch (System.Exception ex)
        {
            CloseFactory(true);
            erMsg = ex.Message;
            Business.SitePublicFunction.RecordError(ex);
            return pts;
        }
        CloseFactory();
        // A null table is treated as no rows.
        if (dt == null) return pts;
        foreach (DataRow dr in dt.Rows)
        {
            pts.Add(ProductPackageType.Create(dr));
        }
        return pts;
    }
    #endregion

    #region Clear 清空
    /// <summary>
    /// 清空集合
    /// </summary>
    /// <param name="erMsg">信息</param>
    /// <returns>清空结果</returns>
    public bool Clear(out string erMsg)
    {
        erMsg = string.Empty;
        return false;
    }
    #endregion

    #region Update 复合修改数据
    /// <summary>
    /// 复合修改数据
    /// </summary>
    /// <param name="fields">列名</param>
    /// <param name="values">值</param>
    /// <param name="condition">条件</param>
    /// <param name="erMsg">错误信息</param>
    /// <returns>修改结果</returns>
    public bool Update(Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
    {
        erMsg = string.Empty;
        return false;
    }
    #endregion

    #region Count 计数
    /// <summary>
    /// 计数
    /// </summary>
    /// <param name="condition">条件</param>
    /// <returns>条数</returns>
    public int Count(string condition)
    {
        DataTable dt = null;
        if (!OpenFactory()) return 0;
        try
        {
            // The only column requested is count(1), so the count is read from the first cell of
            // the first row. Zero is passed for the page size and start index.
            dt = Factory.Open("T_VirtualTypes", new Factory.FieldCollect("count(1)"), condition, string.Empty, 0, 0);
        }
        catch (System.Exception ex)
        {
            CloseFactory(true);
            Business.SitePublicFunction.RecordError(ex);
            return 0;
        }
        // No rows gives 0, the same result as an open failure or an exception, so a zero count
        // does not show whether the query ran.
        if (dt.Rows == null || dt.Rows.Count <= 0)
        {
            dt.Dispose();
            CloseFactory();
            return 0;
        }
        CloseFactory();
        // A cell that does not convert to an int yields the fallback of 0.
        return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
    }
    #endregion

    #endregion

    #region - 公共(辅助) -
    /// <summary>
    /// 计数
    /// </summary>
    /// <param name="condition">条件</param>
    /// <returns>条数</returns>
    public int BCount(string condition)
    {
        return Count(condition);
    }
    #endregion
}
}
