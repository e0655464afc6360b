/*
 * Maps rows of T_NavigateRelation to objects holding a navigation id, a table type, a content id,
 * four plan numbers and three prices. An object is filled either by the id constructor, which
 * reads one row by Id, or from a DataRow, and both paths end in Init. Add inserts the ten non-key
 * columns and stores the new id, and Update rewrites the same ten columns for the current Id. The
 * static Remove deletes by a raw condition and then evicts the cached entries of the deleted ids.
 * The id and row Create overloads go through ServiceFactoryCreator with the 栏目计划 cache time, while
 * the parameterless Create always builds a fresh object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// NavigatePlan 导航对象关系统显示对象
    /// </summary>
    public class NavigatePlan : SolteVex.Site.Service.Base.Service
    {
        #region NavigatePlan 静态成员
        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_NavigateRelation";

        /// <summary>
        /// 查询字段列
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "TableType", "ContentId", "YearPlan", "WeekPlan", "MonthPlan", "DayPlan", "Price1", "Price2", "Price3" };
        #endregion

        #region NavigatePlan 成员变量

        /// <summary>
        /// Only a flag. No resources are released.
        /// </summary>
        private bool isDispose = false;

        /// <summary>
        /// T_NavigateRelation.NavigateId字段描述
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// T_NavigateRelation.TableType字段描述
        /// </summary>
        public SitePublicEnum.TableType TableType { get; set; }

        /// <summary>
        /// T_NavigateRelation.ContentId字段描述
        /// </summary>
        public long ContentId { get; set; }

        /// <summary>
        /// T_NavigateRelation.YearPlan字段描述
        /// </summary>
        public long YearPlan { get; set; }

        /// <summary>
        /// T_NavigateRelation.MonthPlan字段描述
        /// </summary>
        public long MonthPlan { get; set; }

        /// <summary>
        /// T_NavigateRelation.WeekPlan字段描述
        /// </summary>
        public long WeekPlan { get; set; }

        /// <summary>
        /// T_NavigateRelation.DayPlan字段描述
        /// </summary>
        public long DayPlan { get; set; }

        /// <summary>
        /// Read with StrToDouble and written back by Add and Update as the Price1 to Price3
        /// columns.
        /// </summary>
        public double Price1 { get; set; }
        public double Price2 { get; set; }
        public double Price3 { get; set; }
        #endregion

        #region NavigatePlan 构造函数
        /// <summary>
        /// Create() uses this, so the object starts with no row behind it until Add inserts one.
        /// </summary>
        protected NavigatePlan()
            : this(-1)
        { }

        /// <summary>
        /// IDs of 0 or less skip the database and leave the object empty.
        /// </summary>
        protected NavigatePlan(long id)
        {
            // Runs before any early return so the instance always carries the table name, even
            // when nothing is loaded.
            base.TableName = TableName;
            if (id <= 0) return;

            // A factory that will not open returns without recording an error, and no field is
            // set.
            if (!this.OpenFactory(false)) return;

            DataTable dtValue = null;
            try
            {
                // With id 15 the filter is "Id=15"; the selected columns are exactly those Init
                // reads.
                dtValue = this.Factory.Open(TableName, new FieldCollect(NavigatePlan.QueryFields),
                    "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // After a failed read the factory is closed with true, the exception is recorded
                // and the object is left unfilled.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            // When no row matches, the table is disposed and Init is not called, so this
            // constructor does not set ID.
            if (dtValue == null || dtValue.Rows.Count <= 0)
            {
                if (dtValue != null) dtValue.Dispose();
                return;
            }
            // Only the first row is used.
            this.Init(dtValue.Rows[0]);
            dtValue.Dispose();
        }

        protected NavigatePlan(DataRow rowInfo)
        {
            base.TableName = TableName;
            this.Init(rowInfo);
        }

        /// <summary>
        /// DataRow throws when a named column is absent, so a row passed in must contain every
        /// column listed in QueryFields.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }

            // Unlike null rows, which give -1, an unparseable Id here gives 0. Both fail the ID <
            // 1 check in VerifyUpdate.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.NavigateId = Shove._Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            // A non-numeric TableType becomes enum value 0.
            this.TableType = (SitePublicEnum.TableType)Shove._Convert.StrToInt(rowInfo["TableType"].ToString(), 0);
            this.ContentId = Shove._Convert.StrToLong(rowInfo["ContentId"].ToString(), 0);
            // Each missing or invalid plan value defaults to 0.
            this.WeekPlan = Shove._Convert.StrToLong(rowInfo["WeekPlan"].ToString(), 0);
            this.MonthPlan = Shove._Convert.StrToLong(rowInfo["MonthPlan"].ToString(), 0);
            this.DayPlan = Shove._Convert.StrToLong(rowInfo["DayPlan"].ToString(), 0);
            this.YearPlan = Shove._Convert.StrToLong(rowInfo["YearPlan"].ToString(), 0);
            //价格 默认值
            this.Price1 = Shove._Convert.StrToDouble(rowInfo["Price1"].ToString(), 0);
            this.Price2 = Shove._Convert.StrToDouble(rowInfo["Price2"].ToString(), 0);
            this.Price3 = Shove._Convert.StrToDouble(rowInfo["Price3"].ToString(), 0);
        }
        #endregion

        #region NavigatePlan 静态方法

        /// <summary>
        /// 创建一个空的NavigatePlan对像
        /// </summary>
        /// <returns>NavigatePlan对像</returns>		
        public static NavigatePlan Create()
        {
            // Bypasses ServiceFactoryCreator, so the result is always a new object and never a
            // cached one.
            return new NavigatePlan();
        }

        /// <summary>
        /// 根据ID创建一个NavigatePlan对像
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns>NavigatePlan对像</returns>
        public static NavigatePlan Create(long id)
        {
            // Goes through the shared factory with 120 as the cache argument, so repeat calls may
            // return a cached instance rather than a fresh read.
            return ServiceFactoryCreator.Create<NavigatePlan>(id, (int)SitePublicEnum.DataCacheTime.栏目计划);
        }

        /// <summary>
        ///  根椐一个datarow对象创建一个NavigatePlan对象 
        /// </summary>
        /// <param name="rowInfo">一个datarow对象</param>
        /// <returns></returns>
        public static NavigatePlan Create(DataRow rowInfo)
        {
            // Uses the same cache time as Create(long).
            return ServiceFactoryCreator.Create<NavigatePlan>(rowInfo, (int)SitePublicEnum.DataCacheTime.栏目计划);
        }
        #endregion

        #region NavigatePlan 虚构方法
        /// <summary>
        /// The finalizer only sets the flag, so it has no external effect.
        /// </summary>
        ~NavigatePlan()
        {
            this._Dispose();
        }
        #endregion 虚构方法

        #region NavigatePlan 公有方法
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // The finalizer would only set the same flag again, so it is skipped once Dispose has
            // run.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent: repeat calls do nothing.
        /// </summary>
        private void _Dispose()
        {
            if (this.isDispose)
                return;
            this.isDispose = true;
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd here always returns true, so Add goes straight on to opening the factory.
            if (!VerifyAdd(out erMsg))
                return false;
            // erMsg stays empty on this path, so false with an empty message means the factory did
            // not open.
            if (!this.OpenFactory(false))
                return false;
            try
            {
                // The field list and the value array must stay in the same order, one value per
                // field. The new row's ID is written back to this object.
                this.ID = this.Factory.Insert(TableName,
                    new FieldCollect(new string[]{
                    "NavigateId","TableType","ContentId","YearPlan","WeekPlan","MonthPlan","DayPlan","Price1","Price2","Price3"}),
                    new FieldValueCollect(new object[]{this.NavigateId,(int)this.TableType,this.ContentId,this.YearPlan,this.WeekPlan,this.MonthPlan,this.DayPlan,this.Price1,this.Price2,this.Price3}));
            }
            catch (System.Exception ex)
            {
                // ID keeps its earlier value and erMsg carries the exception message.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            this.CloseFactory(false);
            // Add does not write to CacheData.
            return true;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate refuses an ID below 1 without setting erMsg, so an object that was
            // never loaded or added cannot be updated.
            if (!VerifyUpdate(out erMsg))
                return false;
            // Update opens the factory explicitly, as Add does.
            if (!this.OpenFactory(false))
                return false;
            try
            {
                // Update writes all ten columns at once, so a property that was never loaded
                // overwrites the stored value with its default.
                this.Factory.Update(TableName,
                new FieldCollect(new string[]{
                    "NavigateId","TableType","ContentId","YearPlan","WeekPlan","MonthPlan","DayPlan","Price1","Price2","Price3"}),
                    new FieldValueCollect(new object[] { this.NavigateId, (int)this.TableType, this.ContentId, this.YearPlan, this.WeekPlan, this.MonthPlan, this.DayPlan, this.Price1,this.Price2,this.Price3 }), "Id=" + this.ID);
            }
            catch (System.Exception ex)
            {
                // As in Add, a failure closes with true and returns the exception message.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            this.CloseFactory(false);
            // Unlike Remove, Update does not evict the CacheData entry for this Id.
            return true;
        }
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Add has no field rules, so any values are inserted.
            return true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="condition">删除条件</param>
        /// <param name="erMsg">错误提示</param>
        /// <returns></returns>
        public static bool Remove(string condition, out string erMsg)
        {
            // Static, so it opens its own DBFactory instead of using an instance factory;
            // condition is SQL text passed unchanged to both the read and the delete.
            erMsg = string.Empty;
            DataTable dtTmp = null;
            DBFactory df = DBFactory.Create(false);
            try
            {
                // The matching IDs are read before the delete so their cache entries can be
                // removed afterwards.
                dtTmp = df.Factory.Open(TableName, new FieldCollect(new string[] { "Id" }), condition, string.Empty, 0, 0);
                // The same condition drives the Id read above and this delete, so the evicted keys
                // are the rows that matched at read time.
                df.Factory.Delete(TableName, condition);
            }
            catch (System.Exception ex)
            {
                // If the read succeeds but the delete throws, nothing is evicted and false is
                // returned.
                df.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            df.CloseFactory(false);
            // Entries are evicted by the key "NavigatePlan." + Id. Reads of those IDs after the
            // delete then miss the cache.
            foreach (DataRow dr in dtTmp.Rows)
            {
                // For a deleted row with Id 15 the key removed is "NavigatePlan.15".
                CacheData.Remove("NavigatePlan." + dr["Id"].ToString());
            }
            // Returns true even when the condition matched no rows.
            return true;
        }
        #endregion 公有方法
    }
}
