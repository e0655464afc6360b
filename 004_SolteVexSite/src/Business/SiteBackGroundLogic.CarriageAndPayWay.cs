/*
 * Reads and writes the carriage, payment and inner-letter tables through the Shove `Factory`:
 * carriage ways, carriage companies and their costs; bank and pay-way rows; and site inner
 * letters. Almost every method follows one pattern. It gets a connection with
 * `FactoryTranscation.OpenConnection` from the instance's `_factory`, runs one or more `Factory`
 * calls, and releases the connection with `CloseConnection`. The third argument to
 * `CloseConnection` is true on every failure path and false on success. Exceptions are logged with
 * `SitePublicFunction.RecordError` and returned as text in `erMsg`. Batch or multi-step operations
 * open with `true` and pass `true` as the last close argument so their steps are closed together.
 * `SetPayWayByLineId` is the exception: it writes through `Service.Option` on its own `DBFactory`
 * instead.
 */
#region using

using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Shove;
using Shove.DatabaseFactory;

#endregion

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 前台创建过程中会用到对象方法
    /// </summary>
    public partial class SiteBackGroundLogic
    {
        #region 运输类型

        public partial class Carriage
        {
            /// <summary>
            /// 更新运输方式
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">旧值</param>
            /// <param name="lineId">行号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual bool UpdateCarriageByLineId(Factory.FieldCollect fields, Factory.FieldValueCollect values, long lineId, out string erMsg)
            {
                // `erMsg` is an out parameter, so it is set to empty before anything else; the
                // other methods here do the same.
                erMsg = string.Empty;
                // The second argument is `false` here and in other single-statement methods. The
                // last argument of each matching `CloseConnection` below repeats it.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    // The WHERE clause is built by concatenating the numeric id, so only an
                    // integer ever reaches the condition text.
                    opResult = factory.Update("F8_CarriageWay", fields, values, "Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    // Failure close: the third argument is true, and the last argument matches the
                    // `false` given to `OpenConnection`.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // Only a negative result counts as failure, so an update that matches no row
                // (result 0) still returns true. `ChangeCarriageStatusByLineId` treats 0 as
                // failure instead.
                if (opResult < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "更新运输方式失败";
                    return false;
                }
                // Success close: the third argument is false.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 添加运输方式
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">字段值</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual bool AddCarriageWay(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    opResult = factory.Insert("F8_CarriageWay", fields, values);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // An insert result of 0 or less is a failure, so an insert that reports no row is
                // rejected.
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "添加失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 根据运输方式获取运输公司
            /// </summary>
            /// <param name="carriageWayId">运输方式标识</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual DataTable GetCompanyByCarriageWay(long carriageWayId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    // Lists the companies attached to one carriage way, filtered by its
                    // `CarriageWayId`.
                    result = factory.Open("F8_CarriageCompany", null, "CarriageWayId=" + carriageWayId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    // On an exception this method only records the error and returns null; `erMsg`
                    // keeps its empty value on this path.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return result;
            }

            /// <summary>
            /// Returns the single `F8_CarriageCompany` row with this `Id`, or null when the query
            /// throws, returns no table, or finds no row.
            /// </summary>
            public virtual DataRow GetCarriageCompanyByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    result = factory.Open("F8_CarriageCompany", null, "[Id]=" + lineId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // Only the first row is returned; the `Id` filter is expected to match at most one
                // row.
                return result == null || result.Rows.Count == 0 ? null : result.Rows[0];
            }

            /// <summary>
            /// Writes `status` into the `IsUsed` column of one `F8_CarriageWay` row, for example
            /// passing false stores false for that `Id`.
            /// </summary>
            public virtual bool ChangeCarriageStatusByLineId(long lineId, bool status, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    opResult = factory.Update("F8_CarriageWay", new Factory.FieldCollect("IsUsed"), new Factory.FieldValueCollect(status), "Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // Unlike `UpdateCarriageByLineId`, a result of 0 rows is a failure here, so a
                // missing `Id` yields the status-change error text.
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "更改运输方式失败状态失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// Deletes one carriage-way row by `Id`; its companies in `F8_CarriageCompany` are not
            /// touched by this method.
            /// </summary>
            public virtual bool DeleteCarriageWayByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    opResult = factory.Delete("F8_CarriageWay", "Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // Deleting an `Id` that does not exist affects 0 rows and is reported as a
                // failure.
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "删除运输方式失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// Inserts a carriage company with the caller's field/value pair; the success test
            /// matches `AddCarriageWay`.
            /// </summary>
            public virtual bool AddCarriageCompany(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    opResult = factory.Insert("F8_CarriageCompany", fields, values);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "添加失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// Updates one `F8_CarriageCompany` row. Zero affected rows is a failure, so a missing
            /// `Id` returns false.
            /// </summary>
            public virtual bool UpdateCarriageCompanyByLineId(long lineId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    opResult = factory.Update("F8_CarriageCompany", fields, values, "Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "修改失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 添加运输费用
            /// </summary>
            /// <param name="fields"></param>
            /// <param name="values"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool AddCarriageCost(Factory.FieldCollect fields, Factory.FieldValueCollect[] values, out string erMsg)
            {
                erMsg = string.Empty;
                // `condition` stays empty and is concatenated into the duplicate check below, so
                // it adds nothing to that query.
                string condition = string.Empty;
                int companyIndex = -1;
                int countryIndex = -1;
                int provinceIndex = -1;
                // Finds the positions of the three key columns in `fields`, so the same positions
                // can be read from every value row. Matching ignores case and accepts the
                // bracketed form. Example: fields `Price`, `[CountryId]`, `carriagecompanyid`,
                // `ProvinceId` give company index 2, country index 1 and province index 3.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToLower() == "carriagecompanyid" || fields[i].ToLower() == "[carriagecompanyid]")
                    {
                        companyIndex = i;
                    }
                    else if (fields[i].ToLower() == "countryid" || fields[i].ToLower() == "[countryid]")
                    {
                        countryIndex = i;
                    }
                    else if (fields[i].ToLower() == "provinceid" || fields[i].ToLower() == "[provinceid]")
                    {
                        provinceIndex = i;
                    }
                }
                // All three key columns are required. The method returns before any connection is
                // opened, so nothing needs closing.
                if (companyIndex == -1 || countryIndex == -1 || provinceIndex == -1)
                {
                    erMsg = "缺少必须的参数";
                    return false;
                }
                // Opened with `true` because the loop may insert many rows. Every close below
                // passes `true` as the last argument so the batch is ended as one unit.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long opResult = -1;
                try
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Null entries in `values` are skipped silently and do not count as
                        // failures.
                        if (null != values[i])
                        {
                            // Each key is parsed with a default of 0, so a non-numeric value is
                            // treated as id 0 in the lookup.
                            long companyId = _Convert.StrToLong(values[i][companyIndex].ToString(), 0);
                            long countryId = _Convert.StrToLong(values[i][countryIndex].ToString(), 0);
                            long provinceId = _Convert.StrToLong(values[i][provinceIndex].ToString(), 0);
                            // Looks for an existing cost row with the same company, country and
                            // province before inserting.
                            DataTable checkTable = factory.Open("F8_CarriageCost", null, "CarriageCompanyId=" + companyId.ToString() +
                                " and CountryId=" + countryId.ToString() + condition + " and ProvinceId=" + provinceId.ToString(), "", 0, 0);
                            // When a matching row exists, the new row is skipped rather than
                            // rejected, and the method can still return true. Example: if company
                            // 5, country 1, province 10 already has a cost, that entry is ignored.
                            if (null == checkTable || checkTable.Rows.Count <= 0)
                            {
                                opResult = factory.Insert("F8_CarriageCost", fields, values[i]);
                                // The first insert that reports 0 or fewer rows stops the whole
                                // batch, and the connection is closed with the failure flag.
                                if (opResult <= 0)
                                {
                                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                                    erMsg = "添加操作失败";
                                    return false;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // The batch completed: every non-null row was either inserted or already present.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// Returns all cost rows for one company, or null after an exception.
            /// </summary>
            public virtual DataTable GetCarriageCostByCompanyId(long companyId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    result = factory.Open("F8_CarriageCost", null, "CarriageCompanyId=" + companyId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return result;
            }

            public virtual bool DeleteCarriageCostByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    // `condition` is passed to the delete unchanged, so the caller supplies the
                    // whole WHERE text.
                    opResult = factory.Delete("F8_CarriageCost", condition);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // A delete that matches nothing returns 0 and still counts as success; only a
                // negative result fails.
                if (opResult < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "删除操作失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            public virtual bool UpdateCarriageCostByLineId(long[] lineId, Factory.FieldCollect fields, Factory.FieldValueCollect[] values, out string erMsg)
            {
                erMsg = string.Empty;
                // `lineId[i]` is paired with `values[i]`, so both arrays must have the same
                // length. A mismatch is rejected before any connection opens.
                if (lineId.Length != values.Length)
                {
                    erMsg = "行号数量和字段值数量不一至";
                    return false;
                }
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long opResult = -1;
                try
                {
                    // The same `fields` list is applied to every row, and each value row supplies
                    // that row's new values.
                    for (int i = 0; i < lineId.Length; i++)
                    {
                        // A null value row leaves the matching `Id` unchanged.
                        if (null != values[i])
                        {
                            opResult = factory.Update("F8_CarriageCost", fields, values[i], "Id=" + lineId[i].ToString());
                            // An update that touches no row, for example an `Id` that no longer
                            // exists, aborts the remaining updates and closes with the failure
                            // flag.
                            if (opResult <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                                erMsg = "更改操作失败";
                                return false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// 运输方式视图
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="beginIndex">起始位置</param>
            /// <param name="pageSize">页大小</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public DataTable GetCarriageCostsViewByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    // Reads a page from the `VF8_CarriageCost` view, newest `Id` first.
                    // `beginIndex` and `pageSize` are handed to `Factory.Open` as given.
                    result = factory.Open("VF8_CarriageCost", null, condition, "Id DESC", beginIndex, pageSize);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                if (null != result)
                {
                    // Selects cost rows for country 1 with no province, city or area (all -1) and
                    // no province name. These rows get the label 全国 for display.
                    DataRow[] rows = result.Select("CountryId=1 and ProvinceId=-1 and CityId=-1 and AreaId=-1 and ProvinceName is null");
                    foreach (DataRow dr in rows)
                    {
                        dr["ProvinceName"] = "全国";
                    }
                    // Accepts the relabelling so the rows read as unchanged. The new names live
                    // only in the returned table and are not written back.
                    result.AcceptChanges();
                }
                return result;
            }

            /// <summary>
            /// 删除运输公司
            /// </summary>
            /// <param name="lineId">行号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public bool DeleteCompanyByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // Opened with `true` because two deletes must be closed together.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                try
                {
                    // The company row is removed first, then every cost row that references it.
                    factory.Delete("F8_CarriageCompany", "Id=" + lineId);
                    // The result counts of both deletes are ignored, so a missing company still
                    // returns true. Only an exception leads to failure.
                    factory.Delete("F8_CarriageCost", "CarriageCompanyId=" + lineId);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }
        }

        #endregion 运输类型

        #region 支付方式

        /// <summary>
        /// Reads and changes pay-way rows in `F8_Banks`, read through the `VF8_Banks` view, and
        /// keeps the matching online-pay options in step.
        /// </summary>
        public class PayWay
        {
            /// <summary>
            /// The caller's factory, used by `FactoryTranscation.OpenConnection`; it stays null
            /// with the parameterless constructor.
            /// </summary>
            private Factory _factory = null;
            /// <summary>
            /// The transaction flag passed to every `CloseConnection` call in this class.
            /// </summary>
            private bool _isOpenTransaction = false;

            public PayWay()
            { }

            public PayWay(Factory factory, bool isOpenTransaction)
            {
                _factory = factory;
                // Without a factory the transaction flag is forced to false, whatever the caller
                // passed in.
                if (null == _factory)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 取得支付方式
            /// 使用VF8_Banks视图 增加了match列
            /// 当[Id]大于50时，表示是网上的支付方式
            /// 小于50时，表示是线下支付方式(其中1表示汇款；2款到发货；3表示邮局汇款；4表示线下支付)
            /// </summary>
            /// <param name="erMsg">错误信息</param>
            /// <returns>DataTable</returns>
            public virtual DataTable GetPayWay(out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    // Restricted to `Id` below 50, and `Id` 3 is always excluded from the list.
                    result = factory.Open("VF8_Banks",
                        null,
                        "[Id] < 50 and [Id] <> 3",
                        "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return result;
            }

            /// <summary>
            /// 根据行号取得支付方式
            /// </summary>
            /// <param name="lineId">行号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual DataRow GetPayWayByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    // Applies the same filter as `GetPayWay`, so a `lineId` of 3 or of 50 or above
                    // returns null even when the row exists.
                    result = factory.Open("VF8_Banks", null, "[Id]<50 and [Id]<>3 and [Id]=" + lineId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return (null == result) || (result.Rows.Count == 0) ? null : result.Rows[0];
            }

            /// <summary>
            /// 根据行号更新支付方式
            /// </summary>
            /// <param name="lineId">行号</param>
            /// <param name="fields">要更新的字段</param>
            /// <param name="values">字段值</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual bool UpdateByLineId(long lineId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    // Writes to the `F8_Banks` table by `Id` alone; the `Id` range used by the
                    // read methods is not applied here.
                    opResult = factory.Update("F8_Banks", fields, values, "Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // A negative result fails with `erMsg` still empty, and 0 affected rows counts as
                // success.
                if (opResult < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 添加支付方式
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">字段值</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual bool Add(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    opResult = factory.Insert("F8_Banks", fields, values);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // An insert result of 0 or less returns false without setting `erMsg`.
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 根据行号更改支付方式状态
            /// </summary>
            /// <param name="lineId">行号</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual bool ChangePayWayStatusByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                long opResult = -1;
                bool status = false;
                string nameStatus = string.Empty;
                // Opened with `true` so the status flip and the option update below are closed as
                // one unit.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                DataTable dt = null;
                try
                {
                    // Reads at most one row, limited to `Id` below 50. Unlike the update below,
                    // this read does not exclude `Id` 3.
                    dt = factory.Open("F8_Banks", null, "[Id]<50 and [Id]=" + lineId.ToString(), "", 0, 1);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "当数据不存在,请刷新数据";
                        return false;
                    }
                    nameStatus = dt.Rows[0]["Name"].ToString();
                    // The current status is parsed with a default of false, so an unreadable value
                    // is treated as off and will be switched on.
                    status = _Convert.StrToBool(dt.Rows[0]["Status"].ToString(), false);
                    // Stores the inverse of the current status. The WHERE clause also excludes
                    // `Id` 3, so for that row the update matches nothing and the method fails
                    // below.
                    opResult = factory.Update("F8_Banks",
                        new Factory.FieldCollect("Status"),
                        new Factory.FieldValueCollect(!status),
                        "Id<50 and Id<>3 and Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // An update that changed no row ends the operation with the failure flag before
                // any option is touched.
                if (opResult <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "更改状态失败";
                    return false;
                }
                // The option service uses the same factory, so its write is part of the same open
                // connection as the status flip.
                EBOption o = new EBOption(factory, true);
                EBOption.Option option = new EBOption.Option();
                // The pay-way name selects the option key. Names other than these four leave
                // `option.key` as the `Option` constructor set it.
                if (nameStatus == "支付宝")
                {
                    option.key = "OnlinePay_Alipay_Status_ON";
                }
                else if (nameStatus == "财付通")
                {
                    option.key = "OnlinePay_Tenpay_Status_ON";
                }
                else if (nameStatus == "贝宝支付")
                {
                    option.key = "OnlinePay_Paypal_Status_ON";
                }
                else if (nameStatus == "工商银行直联")
                {
                    option.key = "OnlinePay_ICBC_Status_ON";
                }
                // The option value mirrors the new status. Example: stored status "True" means
                // `status` is true, the column is set to false, and the option is written as
                // "False".
                option.value = status ? "False" : "True";

                // Treated as failed when the update returns false or fills `erMsg`; either way the
                // connection is closed with the failure flag.
                if (!o.UpdateValueByKey(option, out erMsg) || !string.IsNullOrEmpty(erMsg))
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }

            /// <summary>
            /// Stores the merchant credentials for one online pay way in the site options, selected
            /// by the row's `Name`. All three strings must be non-empty.
            /// </summary>
            public virtual bool SetPayWayByLineId(long lineId, string account, string pid, string key, out string erMsg)
            {
                erMsg = string.Empty;
                if (string.IsNullOrEmpty(account))
                {
                    erMsg = "账号不能为空";
                    return false;
                }
                if (string.IsNullOrEmpty(pid))
                {
                    erMsg = "PID不能为空";
                    return false;
                }
                if (string.IsNullOrEmpty(key))
                {
                    erMsg = "KEY不能为空";
                    return false;
                }
                // Creates its own `DBFactory` instead of using `_factory`. Early exits close it
                // with `false`, and only the exception path passes `true`.
                SolteVex.Site.Service.Base.DBFactory dbFactory = SolteVex.Site.Service.Base.DBFactory.Create(false);
                try
                {
                    // Looks up the row by `Id` alone, with no `Id` range filter, and reads only
                    // its `Name`.
                    DataTable dt = dbFactory.Factory.Open("F8_Banks", null, "[Id]=" + lineId, "", 0, 1);
                    if (null == dt || dt.Rows.Count == 0)
                    {
                        erMsg = "当前数据行不存在,请刷新数据";
                        dbFactory.CloseFactory(false);
                        return false;
                    }
                    // The name must match exactly. Each branch writes three option entries, keyed
                    // by `SitePublicEnum.OnLinePayOption` values cast to int, in one
                    // `Option.Update` call.
                    if (dt.Rows[0]["Name"].ToString() == "支付宝")
                    {
                        if (!SolteVex.Site.Service.Option.Update(new System.Collections.Generic.Dictionary<int, string>()
                        {
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Alipay_Account, account},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Alipay_PID, pid},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Alipay_KEY, key}
                        }, out erMsg))
                        {
                            dbFactory.CloseFactory(false);
                            return false;
                        }
                    }
                    else if (dt.Rows[0]["Name"].ToString() == "财付通")
                    {
                        if (!SolteVex.Site.Service.Option.Update(new System.Collections.Generic.Dictionary<int, string>()
                        {
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Tenpay_Account, account},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Tenpay_PID, pid},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Tenpay_KEY, key}
                        }, out erMsg))
                        {
                            dbFactory.CloseFactory(false);
                            return false;
                        }
                    }
                    else if (dt.Rows[0]["Name"].ToString() == "银联在线")
                    {
                        // For 银联在线 the arguments map differently: `account` goes to the
                        // `Pay_ChinaBank_PID` option and `pid` goes to
                        // `Pay_ChinaBank_MerchantCode`.
                        if (!SolteVex.Site.Service.Option.Update(new System.Collections.Generic.Dictionary<int, string>()
                        {
                            { (int)SitePublicEnum.OnLinePayOption.Pay_ChinaBank_PID, account},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_ChinaBank_MerchantCode, pid},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_ChinaBank_Key, key}
                        }, out erMsg))
                        {
                            dbFactory.CloseFactory(false);
                            return false;
                        }
                    }
                    else
                    {
                        // Any other name, including 贝宝支付 which only the longer overload handles,
                        // is rejected.
                        erMsg = "未知的支付方式";
                        dbFactory.CloseFactory(false);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return false;
                }
                dbFactory.CloseFactory(false);
                return true;
            }

            /// <summary>
            /// Overload that also handles 贝宝支付 using `currency`. It applies the same non-empty
            /// checks to `account`, `pid` and `key`, and handles 支付宝 and 财付通 the same way, but not
            /// 银联在线.
            /// </summary>
            public virtual bool SetPayWayByLineId(long lineId, string account, string pid, string key, string payFormalitiesFeesScale, string currency, out string erMsg)
            {
                erMsg = string.Empty;
                if (string.IsNullOrEmpty(account))
                {
                    erMsg = "账号不能为空";
                    return false;
                }
                if (string.IsNullOrEmpty(pid))
                {
                    erMsg = "PID不能为空";
                    return false;
                }
                if (string.IsNullOrEmpty(key))
                {
                    erMsg = "KEY不能为空";
                    return false;
                }
                // Created with `true`, unlike the shorter overload. Every early exit closes with
                // `true`, and only the success path closes with `false`.
                SolteVex.Site.Service.Base.DBFactory dbFactory = SolteVex.Site.Service.Base.DBFactory.Create(true);
                try
                {
                    DataTable dt = dbFactory.Factory.Open("F8_Banks", null, "[Id]=" + lineId, "", 0, 1);
                    if (null == dt || dt.Rows.Count == 0)
                    {
                        erMsg = "当前数据行不存在,请刷新数据";
                        dbFactory.CloseFactory(true);
                        return false;
                    }
                    if (dt.Rows[0]["Name"].ToString() == "支付宝")
                    {
                        if (!SolteVex.Site.Service.Option.Update(new System.Collections.Generic.Dictionary<int, string>()
                        {
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Alipay_Account, account},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Alipay_PID, pid},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Alipay_KEY, key}
                        }, out erMsg))
                        {
                            dbFactory.CloseFactory(true);
                            return false;
                        }
                    }
                    else if (dt.Rows[0]["Name"].ToString() == "财付通")
                    {
                        if (!SolteVex.Site.Service.Option.Update(new System.Collections.Generic.Dictionary<int, string>()
                        {
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Tenpay_Account, account},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Tenpay_PID, pid},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Tenpay_KEY, key}
                        }, out erMsg))
                        {
                            dbFactory.CloseFactory(true);
                            return false;
                        }
                    }
                    else if (dt.Rows[0]["Name"].ToString() == "贝宝支付")
                    {
                        // For 贝宝支付, `pid` is stored as `Pay_Paypal_ID` and `currency` as
                        // `Pay_Paypal_Currency` without any check. `account` is not stored,
                        // although it still had to be non-empty.
                        if (!SolteVex.Site.Service.Option.Update(new System.Collections.Generic.Dictionary<int, string>()
                        {
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Paypal_ID, pid},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Paypal_KEY, key},
                            { (int)SitePublicEnum.OnLinePayOption.Pay_Paypal_Currency, currency}
                        }, out erMsg))
                        {
                            dbFactory.CloseFactory(true);
                            return false;
                        }
                    }
                    else
                    {
                        erMsg = "未知的支付方式";
                        dbFactory.CloseFactory(true);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.ToString();
                    return false;
                }
                // Reached only after one of the three option updates succeeded.
                dbFactory.CloseFactory(false);
                return true;
            }
        }

        #endregion

        #region 站内信

        public partial class InnerLetter
        {
            /// <summary>
            /// Same role as in `PayWay`: the factory handed to `FactoryTranscation.OpenConnection`,
            /// null with the parameterless constructor.
            /// </summary>
            private Factory _factory = null;
            private bool _isOpenTransaction = false;

            public InnerLetter()
            { }

            /// <summary>
            /// As in `PayWay`, the transaction flag is kept only when a factory is supplied.
            /// </summary>
            public InnerLetter(Factory factory, bool isOpenTransaction)
            {
                _factory = factory;
                if (null == _factory)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 取得状态
            /// </summary>
            /// <param name="erMsg">错误信息</param>
            /// <returns></returns>
            public virtual DataTable GetAllStatus(out string erMsg)
            {
                // Builds the status list in memory from the `SitePublicEnum.InnerLetter` enum; no
                // database call is made and `erMsg` is always empty.
                erMsg = string.Empty;
                DataTable result = new DataTable();
                result.Columns.Add(new DataColumn("Text", Type.GetType("System.String")));
                result.Columns.Add(new DataColumn("Value", Type.GetType("System.String")));
                DataRow dr;
                // The first pass adds one row per enum name, with `Text` only.
                foreach (string name in Enum.GetNames(typeof(SitePublicEnum.InnerLetter)))
                {
                    dr = result.NewRow();
                    dr["Text"] = name;
                    result.Rows.Add(dr);
                }
                int index = 0;
                // The second pass fills `Value` by position. `Enum.GetNames` and `Enum.GetValues`
                // list members in the same value order, so row n gets the value of name n.
                foreach (int i in Enum.GetValues(typeof(SitePublicEnum.InnerLetter)))
                {
                    result.Rows[index]["Value"] = i.ToString();
                    index++;
                }
                // Accepts the new rows so the table is returned with no pending changes.
                result.AcceptChanges();
                return result;
            }

            public virtual DataTable GetInnerLetterByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    // The derived table adds a `Status` column per letter. It is 2 if a
                    // non-deleted reply by `system` has `IsReplay`=1, otherwise 1 if a non-deleted
                    // reply by `system` has `IsRead`=1, otherwise 0. `condition` applies to the
                    // outer alias `x`, so it may filter on `Status` too.
                    result = factory.Open(@"
	                    (select *,
			                    case 
					                    when Exists(select * from F8_InnerReplyLetter where IsDelete!=1 and TitleId=a.Id and IsReplay=1 and UserName='system') then 2 
                                        when EXISTS(
							                    select * from F8_InnerReplyLetter 
							                    where IsDelete !=1 and TitleId = a.Id and IsRead =1 and UserName='system') then 1
					                    else 0
			                    end as Status
	                    from F8_InnerLetter a) as x
                    ", null, condition, "[SendTime] desc", beginIndex, pageSize);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // A null result returns null before the extra column is added.
                if (null == result)
                {
                    return null;
                }
                // `StatusName` is added after the query so it can be filled in memory from
                // `Status`.
                result.Columns.Add("StatusName", Type.GetType("System.String"));
                result.AcceptChanges();
                string statusName;
                foreach (DataRow dr in result.Rows)
                {
                    statusName = string.Empty;
                    // Maps 2 to 已回复 and 1 to 已阅读; any other value, including 0, becomes 未阅读.
                    if (dr["Status"].ToString() == "2")
                    {
                        statusName = "已回复";
                    }
                    else if (dr["Status"].ToString() == "1")
                    {
                        statusName = "已阅读";
                    }
                    else
                    {
                        statusName = "未阅读";
                    }
                    dr["StatusName"] = statusName;
                }
                result.AcceptChanges();
                return result;
            }

            /// <summary>
            /// Counts the rows the paged overload would page through for the same `condition`. It
            /// returns 0 on an exception or when no count row comes back.
            /// </summary>
            public virtual long GetInnerLetterByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable result = null;
                try
                {
                    // Uses the same derived table as the paged query so that a condition on
                    // `Status` counts the same rows; a change to one query belongs in the other.
                    result = factory.Open(@"
	                    (select *,
			                    case 
					                    when Exists(select * from F8_InnerReplyLetter where IsDelete!=1 and TitleId=a.Id and IsReplay=1 and UserName='system') then 2 
                                        when EXISTS(
							                    select * from F8_InnerReplyLetter 
							                    where IsDelete !=1 and TitleId = a.Id and IsRead =1 and UserName='system') then 1
					                    else 0
			                    end as Status
	                    from F8_InnerLetter a) as x", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return 0;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // The count arrives as the `RowCount` column and is parsed with a default of 0.
                return null == result || result.Rows.Count == 0 ? 0 : _Convert.StrToLong(result.Rows[0]["RowCount"].ToString(), 0);
            }

            public virtual DataRow GetInnerLetterByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // Reuses the paged query with an `Id` filter and a page size of 1, so the returned
                // row also carries `Status` and `StatusName`.
                DataTable result = GetInnerLetterByCondition("Id=" + lineId.ToString(), 0, 1, out erMsg);
                return null == result || result.Rows.Count == 0 ? null : result.Rows[0];
            }

            public virtual bool UpdateByLineId(long lineId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long opResult = -1;
                try
                {
                    // Writes to the base `F8_InnerLetter` table, not the derived view, so `Status`
                    // cannot be set through this method.
                    opResult = factory.Update("F8_InnerLetter", fields, values, "Id=" + lineId.ToString());
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                // A negative result is a failure, and an update that matches no row still returns
                // true.
                if (opResult < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "更改操作失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }
        }

        #endregion
    }
}
