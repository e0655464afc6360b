/*
 * Represents one row of T_NavigateRelation, which links a navigation id and table type to a
 * content id, four plan counts and three price values. Objects come from the Create overloads. The
 * parameterless one builds an empty object, while the id and DataRow overloads go through
 * ServiceFactoryCreator with 120 passed along. The id constructor loads that row and hands it to
 * Init, which parses every column with 0 as the default. Add and Update write the same ten
 * columns, and the static Remove deletes rows by a caller condition and then drops their cache
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 文 件 名：NavigatePlan.cs
    /// 文件功能描述：栏目方案
    /// 创建标识：2014-8-15
    /// </summary>
    public class NavigatePlan : SolteVex.Site.Service.Base.Service
    {
        #region 属性
        #region 公共属性
        /// <summary>
        /// 所属栏目
        /// </summary>
        public long NavigateId { get; set; }
        /// <summary>
        /// 表类别
        /// </summary>
        public SitePublicEnum.TableType TableType { get; set; }
        /// <summary>
        /// 多方案(Add:父Id;Edit:当前Id;Browse:当前Id;List:父Id;);
        /// </summary>
        public long ContentId { get; set; }
        /// <summary>
        /// 年方案
        /// </summary>
        public long YearPlan { get; set; }
        /// <summary>
        /// 月方案
        /// </summary>
        public long MonthPlan { get; set; }
        /// <summary>
        /// 周方案
        /// </summary>
        public long WeekPlan { get; set; }
        /// <summary>
        /// 日方案
        /// </summary>
        public long DayPlan { get; set; }
        /// <summary>
        /// 经验值
        /// </summary>
        public double Price1 { get; set; }
        /// <summary>
        /// 积分额
        /// </summary>
        public double Price2 { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public double Price3 { get; set; }
        #endregion
        #endregion
        #region 构造
        /// <summary>
        /// Static so that the static Remove can reach it; each constructor copies it into
        /// base.TableName so the instance methods use the same table.
        /// </summary>
        public static string TableName = "T_NavigateRelation";
        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] {"Id",
                "NavigateId",
                "TableType",
                "ContentId",
                "YearPlan",
                "WeekPlan",
                "MonthPlan",
                "DayPlan",
                "Price1",
                "Price2",
                "Price3"
        };
        /// <summary>
        /// 构造
        /// </summary>
        protected NavigatePlan() : this(-1) { }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="id">标识</param>
        protected NavigatePlan(long id)
        {
            // Set before any early return, so even an unloaded object knows its table.
            base.TableName = TableName;
            // A non-positive id skips the lookup and leaves every property at its default.
            if (id <= 0)
            {
                return;
            }

            // If the factory cannot be opened, the object is left unloaded and no error is
            // reported.
            if (!OpenFactory(false))
            {
                return;
            }
            DataTable dtResult = null;
            try
            {
                // Reads only QueryFields for the row with this Id; the trailing 0, 0 are the same
                // arguments used for every unpaged read in this code.
                dtResult = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            // No matching row leaves the object unloaded; the table is disposed in both outcomes.
            if (dtResult == null || dtResult.Rows.Count <= 0)
            {
                if (dtResult != null)
                {
                    dtResult.Dispose();
                }
                return;
            }
            // Only the first row is used, since the filter is on Id.
            Init(dtResult.Rows[0]);
            dtResult.Dispose();
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        protected NavigatePlan(DataRow rowInfo)
        {
            base.TableName = TableName;
            Init(rowInfo);
        }
        /// <summary>
        /// 初始
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                // A null row marks the object as not found by setting ID to -1.
                ID = -1; return;
            }

            // Each column is read as a string and parsed with 0 as the given default; TableType is
            // parsed as an int and cast to the enum, matching the int written by Add and Update.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            NavigateId = _Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            TableType = (SitePublicEnum.TableType)_Convert.StrToInt(rowInfo["TableType"].ToString(), 0);
            ContentId = _Convert.StrToLong(rowInfo["ContentId"].ToString(), 0);
            WeekPlan = _Convert.StrToLong(rowInfo["WeekPlan"].ToString(), 0);
            MonthPlan = _Convert.StrToLong(rowInfo["MonthPlan"].ToString(), 0);
            DayPlan = _Convert.StrToLong(rowInfo["DayPlan"].ToString(), 0);
            YearPlan = _Convert.StrToLong(rowInfo["YearPlan"].ToString(), 0);
            Price1 = _Convert.StrToDouble(rowInfo["Price1"].ToString(), 0);
            Price2 = _Convert.StrToDouble(rowInfo["Price2"].ToString(), 0);
            Price3 = _Convert.StrToDouble(rowInfo["Price3"].ToString(), 0);
        }
        /// <summary>
        /// 创建新对象
        /// </summary>
        /// <returns>对象</returns>
        public static NavigatePlan Create()
        {
            return new NavigatePlan();
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns>对象</returns>
        public static NavigatePlan Create(long id)
        {
            // Unlike the parameterless overload, this goes through ServiceFactoryCreator, passing
            // the id and 120.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<NavigatePlan>(id, 120);
        }
        /// <summary>
        /// 创建栏目对象
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        /// <returns>栏目对象</returns>
        public static NavigatePlan Create(DataRow rowInfo)
        {
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<NavigatePlan>(rowInfo, 120);
        }           
        #endregion
        #region IDisposable 成员
        private bool isDispose = false;
        
        /// <summary>
        /// 析构
        /// </summary>
        ~NavigatePlan()
        {
            _Dispose();
        }
        public void Dispose()
        {
            _Dispose(); GC.SuppressFinalize(this);
        }
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before any connection is opened; a failed VerifyAdd returns its own
            // message.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            // A failed open returns false with erMsg left empty.
            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                Factory.FieldCollect fields = new Factory.FieldCollect()
                {
                    {"NavigateId"},
                    {"TableType"},
                    {"ContentId"},
                    {"YearPlan"},
                    {"WeekPlan"},
                    {"MonthPlan"},
                    {"DayPlan"},
                    {"Price1"},
                    {"Price2"},
                    {"Price3"}
                };
                // Values must stay in the same order as the field names above; TableType goes in
                // as its int value.
                Factory.FieldValueCollect values = new Factory.FieldValueCollect() 
                {
                     {NavigateId},
                    {(int)TableType},
                    {ContentId},
                    {YearPlan},
                    {WeekPlan},
                    {MonthPlan},
                    {DayPlan},
                    {Price1},
                    {Price2},
                    {Price3}
                };

                // The new row id becomes this object's ID, which Update later uses to find the
                // row.
                ID = Factory.Insert(TableName, fields, values);
            }
            catch (System.Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex); 
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Same flow as Add, but VerifyUpdate runs first and the row is matched by the current
            // ID.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                Factory.FieldCollect fields = new Factory.FieldCollect()
                {
                    {"NavigateId"},
                    {"TableType"},
                    {"ContentId"},
                    {"YearPlan"},
                    {"WeekPlan"},
                    {"MonthPlan"},
                    {"DayPlan"},
                    {"Price1"},
                    {"Price2"},
                    {"Price3"}
                };
                Factory.FieldValueCollect values = new Factory.FieldValueCollect() 
                {
                     {NavigateId},
                    {(int)TableType},
                    {ContentId},
                    {YearPlan},
                    {WeekPlan},
                    {MonthPlan},
                    {DayPlan},
                    {Price1},
                    {Price2},
                    {Price3}
                };
                // All ten columns are overwritten for the row whose Id equals ID, so every
                // property must hold its intended value before the call.
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (System.Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex); 
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);           
            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="erMsg">错误信消息</param>
        /// <returns>操作是否成功</returns>
        public static bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            // Opens its own factory, because the static method has no instance connection.
            SolteVex.Site.Service.Base.DBFactory dbf = SolteVex.Site.Service.Base.DBFactory.Create(false);
            try
            {
                // Ids are read with the same condition before the delete, so the cache entries of
                // the removed rows can still be found afterwards.
                dt = dbf.Factory.Open(TableName, new Factory.FieldCollect { "Id" }, condition, string.Empty, 0, 0);
                dbf.Factory.Delete(TableName, condition);
            }
            catch (System.Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex); 
                erMsg = ex.Message;
                return false;
            }
            dbf.CloseFactory(false);
            // Cache keys have the form "NavigatePlan." plus the Id, so Id 42 clears
            // "NavigatePlan.42"; this runs only after the delete has closed with false.
            foreach (DataRow dr in dt.Rows)
            {
                SolteVex.Site.Cache.CacheData.Remove("NavigatePlan." + dr["Id"].ToString());                
            }
            return true;
        }
        #endregion
    }
}
