/*
 * Represents one row of F8_CouponMoney, a coupon amount with its type, time and deleted flag, and
 * loads it by id or from a data row and saves changes back. The id constructor reads the row
 * through the inherited factory and fills the properties through Init. An id of zero or below, a
 * failed read or a missing row leaves the properties at their defaults. The public Create methods
 * go through ServiceFactoryCreator, and Update writes the four columns and then removes the cached
 * entry keyed "CouponMoney." plus the ID.
 */
using System;
using System.Data;
using System.Collections.Generic;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using SolteVex.Site.Business;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Service;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Service.OnlinePay;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 优惠券金额实体
    /// </summary>
    public class CouponMoney : Service.Base.Service
    {
        /// <summary>
        /// 优惠券类型
        /// </summary>
        public SolteVex.Site.Business.SitePublicEnum.CouponType CouponType { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// 是否被删除
        /// </summary>
        public bool IsDelete { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public int Money { get; set; }


        #region 构造函数

        /// <summary>
        /// Chains to the id constructor with -1, which returns before any database access.
        /// </summary>
        protected CouponMoney() : this(-1) { }
        protected CouponMoney(long id)
        {
            // TableName is set before the id check, so even an empty object names the table that
            // Update writes to.
            TableName = "F8_CouponMoney";

            if (id <= 0) return;

            if (!OpenFactory(false)) return;

            DataTable dtData = null;
            try
            {
                // Reads the QueryFields columns where Id equals id; id is a long, so the condition
                // is always numeric.
                dtData = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            CloseFactory(false);

            // A missing row leaves every property at its default; only a non-null table is
            // disposed here.
            if (dtData == null || dtData.Rows.Count <= 0)
            {
                if (dtData != null) dtData.Dispose();
                return;
            }

            Init(dtData.Rows[0]);

            dtData.Dispose();
        }
        protected CouponMoney(System.Data.DataRow rowInfo)
        {
            TableName = "F8_CouponMoney";
            Init(rowInfo);
        }
        private void Init(System.Data.DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            
            // Unparsable values fall back: Id and CouponType to 0, DateTime to the current time,
            // IsDelete to false and Money to 0.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            CouponType = (SolteVex.Site.Business.SitePublicEnum.CouponType)Shove._Convert.StrToInt(rowInfo["CouponType"].ToString(),0);
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            IsDelete = Shove._Convert.StrToBool(rowInfo["IsDelete"].ToString(), false);
            Money = Shove._Convert.StrToInt(rowInfo["Money"].ToString(), 0);
        }

        #endregion 构造函数

        #region 静态创建

        public static CouponMoney Create()
        {
            return new CouponMoney();
        }

        public static CouponMoney Create(long id)
        {
            return ServiceFactoryCreator.Create<CouponMoney>(id, 3000);
        }

        public static List<CouponMoney> Create(Int64[] ids)
        {
            return ServiceFactoryCreator.Create<CouponMoney, CouponMoney>("F8_CouponMoney", ids, QueryFields);
        }

        public static CouponMoney Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<CouponMoney>(rowInfo, 3000);
        }

        #endregion 静态创建

        #region 更新

        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            FieldCollect fields = new FieldCollect(new string[]{
                    "CouponType",
                    "DateTime",
                    "IsDelete",
                    "Money"
                });
            FieldValueCollect values = new FieldValueCollect(new object[]{
                    CouponType,
                    SitePublicFunction.FormatDateTimeToString(DateTime),
                    IsDelete,
                    Money
                });
            // The base class may add extra fields; both collections are passed by ref so that they
            // stay aligned column for value.
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.FactoryError);
                return false;
            }

            try
            {
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // The cache entry is removed even when the update fails.
                CacheData.Remove("CouponMoney." + ID);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            CloseFactory(false);
            CacheData.Remove("CouponMoney." + ID);

            return true;
        }

        #endregion 更新

        #region 验证

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // Update refuses an object without a positive ID, such as one made by Create() with no
            // id.
            if (ID <= 0)
            {
                erMsg = "无效的ID";
                return false;
            }

            return true;
        }

        #endregion 验证

        #region Dispose

        ~CouponMoney()
        {
        }

        /// <summary>
        /// Dispose only sets the isDispose flag and suppresses the empty finalizer; a second call
        /// returns at once.
        /// </summary>
        public void Dispose()
        {
            _Dispose();

            System.GC.SuppressFinalize(this);
        }

        private bool isDispose;

        private void _Dispose()
        {
            if (isDispose) return;

            isDispose = true;
        }

        #endregion Dispose

        /// <summary>
        /// Columns read by the id constructor and by Create(ids); the list must include every
        /// column Init reads, or the row indexer throws.
        /// </summary>
        public static string[] QueryFields = new string[]
        {
            "Id",
            "CouponType",
            "DateTime",
            "IsDelete",
            "Money"
        };
    }
}
