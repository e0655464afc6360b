/*
 * Maps one row of the F8_CouponMoney table to an object with a coupon type, timestamp, delete flag
 * and money amount, and writes changes back to it. Instances come from the static Create
 * overloads. The parameterless one builds an empty object directly, while the id, id-array and
 * DataRow forms delegate to ServiceFactoryCreator. The id constructor opens the factory, reads the
 * row filtered by Id and fills the properties through Init; the DataRow constructor calls Init
 * directly. Update runs VerifyUpdate, writes the four data columns plus any extended fields, then
 * removes the "CouponMoney.<id>" cache entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using Shove;
using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    public class CouponMoney : Service.Base.Service
    {
        //查询时需列出的字段
        public static string[] QueryFields = new string[] { "Id","CouponType","DateTime","IsDelete","Money" };
        //析构函数
        ~CouponMoney()
        {
        }

        private bool isDispose = false;
        /// <summary>
        /// Marks the instance disposed and suppresses the finalizer; no resources are released
        /// here.
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            // Later calls return at once, so repeated Dispose calls do nothing after the first.
            if (this.isDispose) return;

            this.isDispose = true;
        }


        #region 属性
        public Business.SitePublicEnum.CouponType CouponType { get; set; }
        public DateTime DateTime { get; set; }
        public bool IsDelete { get; set; }
        public int Money { get; set; }
        #endregion
        #region 构造函数
        /// <summary>
        /// Chains with -1, so the id constructor sets TableName and returns before touching the
        /// database.
        /// </summary>
        protected CouponMoney()
            : this(-1)
        {
        }
        protected CouponMoney(long id)
        {
            this.TableName = "F8_CouponMoney";
            // An id of zero or less skips loading and leaves every property at its default.
            if (id <= 0) return;
            if (!this.OpenFactory(false)) return;
            DataTable table = null;
            try
            {
                table = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exc)
            {
                // On a read error the factory is closed with true, the error is recorded and the
                // object stays unloaded.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            this.CloseFactory(false);
            // When no row matches, the object stays unloaded, but the table is still disposed.
            if ((table == null) || (table.Rows.Count <= 0))
            {
                if (table != null) table.Dispose();
                return;
            }
            // Only the first returned row is used.
            this.Init(table.Rows[0]);
            table.Dispose();
        }
        protected CouponMoney(DataRow rowInfo)
        {
            this.TableName = "F8_CouponMoney";
            this.Init(rowInfo);
        }
        #endregion
        #region 功能函数

        private void Init(DataRow rowInfo)
        {
            // A null row leaves all properties untouched.
            if (rowInfo == null) return;
            // Each column is converted with a fallback; an unparsable Id becomes 0, which
            // VerifyUpdate later rejects.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // The stored integer is cast to the enum, and an unparsable value becomes 0.
            this.CouponType =(Business.SitePublicEnum.CouponType) _Convert.StrToInt(rowInfo["CouponType"].ToString(),0);
            // An unparsable value falls back to the current time in yyyy-MM-dd HH:mm:ss form.
            this.DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.IsDelete = _Convert.StrToBool(rowInfo["IsDelete"].ToString(), false);
            this.Money = _Convert.StrToInt(rowInfo["Money"].ToString(), 0);
        }
        public static CouponMoney Create()
        {
            return new CouponMoney();
        }
        public static CouponMoney Create( long id)
        {
            return ServiceFactoryCreator.Create<CouponMoney>(id, 3000);
        }

        public static List<CouponMoney> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<CouponMoney, CouponMoney>("F8_CouponMoney", ids, CouponMoney.QueryFields);
        }

        public static CouponMoney Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<CouponMoney>(rowInfo, 3000);
        }
       
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg)) return false;
            // Names and values are matched by position, so this array and the value array must
            // stay in the same order.
            FieldCollect fieldCollect = new FieldCollect(new string[]{"CouponType", "DateTime", "IsDelete","Money"});
            FieldValueCollect valueCollect = new FieldValueCollect(new object[] { this.CouponType,SitePublicFunction.FormatDateTimeToString(this.DateTime), this.IsDelete, this.Money });
            // Extended fields from the base class are appended to both collections before the
            // write.
            this.AddExtendFieldCollect(ref fieldCollect, ref valueCollect);
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                this.Factory.Update(this.TableName, fieldCollect, valueCollect, "Id=" + this.ID);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                // The cache entry is removed on failure as well as on success, so a cached copy
                // under this key cannot outlive the attempted write.
                CacheData.Remove("CouponMoney." + this.ID);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }
            this.CloseFactory(false);
            CacheData.Remove("CouponMoney." + this.ID);
            return true;
        }



        /// <summary>
        /// Adding has no checks and always succeeds with an empty message.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Rejects an object without a positive ID, because the update filters on Id.
            if (this.ID <= 0)
            {
                erMsg = "无效的ID";
                return false;
            }
            return true;
        }
        #endregion
    }
}
