/*
 * Entity view of one F8_ProductDiscount row as a user-group discount: its id, discount type,
 * amount, DiscountWay, TypeId (exposed as RelationType) and UserGroupId. Create() makes an empty
 * object, Create(id) loads one row by Id, and Create(DataRow) fills the object from an existing
 * row. Update writes five columns back to the row with the same Id, after VerifyUpdate requires an
 * ID of at least 1. Dispose and the finalizer only set a flag.
 */
using System;
using static Shove.DatabaseFactory.Factory;
using System.Data;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    public class UserGroupDiscount : SolteVex.Site.Service.Base.Service
    {

        #region UserGroupDiscount 成员变量
        /// <summary>
        /// Set once by _Dispose and read only there, so repeated disposal does nothing.
        /// </summary>
        private bool isDispose = false;

        /// <summary>
        /// 折扣
        /// </summary>
        public double Discount { get; set; }
        /// <summary>
        /// 折扣类型 0折扣 1金额 2积分
        /// </summary>
        public SitePublicEnum.DiscountType DiscountType { get; set; }
        /// <summary>
        /// 产品的折扣方式
        /// </summary>
        public SitePublicEnum.ProductDiscountWay DiscountWay { get; set; }
        /// <summary>
        /// 产品类型ID
        /// </summary>
        public long RelationType { get; set; }
        /// <summary>
        /// 用户组ID
        /// </summary>
        public long UserGroupId { get; set; }
        #endregion

        #region UserGroupDiscount 构造函数
        /// <summary>
        /// Delegates with -1, so no query runs, but TableName is still set for a later Update.
        /// </summary>
        protected UserGroupDiscount()
            : this(-1)
        { }

        protected UserGroupDiscount(long id)
        {
            // Set before the id check so that Update targets this table even when nothing was
            // loaded.
            this.TableName = "F8_ProductDiscount";
            if (id < 1) return;

            if (!this.OpenFactory(false)) return;

            DataTable dtValue = null;
            try
            {
                // Asks for at most one row (pageSize 1) with the given Id.
                dtValue = this.Factory.Open(TableName, new FieldCollect(UserGroupDiscount.QueryFields),
                    "Id=" + id, string.Empty, 0, 1);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            if (dtValue == null || dtValue.Rows.Count == 0)
            {
                // With no matching row, the properties stay at their defaults and ID is not
                // assigned here.
                return;
            }
            this.Init(dtValue.Rows[0]);
            dtValue.Dispose();
        }

        protected UserGroupDiscount(DataRow rowInfo)
        {
            this.TableName = "F8_ProductDiscount";
            this.Init(rowInfo);
        }

        /// <summary>
        /// Unlike Table.Init, a null row changes nothing; it does not mark the object invalid.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            // An unparsable Id becomes 0, which VerifyUpdate rejects.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Discount = Shove._Convert.StrToDouble(rowInfo["Discount"].ToString(), 0);
            // An unparsable DiscountType or DiscountWay is cast from -1 into the enum.
            this.DiscountType = (SitePublicEnum.DiscountType)Shove._Convert.StrToInt(rowInfo["DiscountType"].ToString(), -1);
            this.DiscountWay = (SitePublicEnum.ProductDiscountWay)Shove._Convert.StrToInt(rowInfo["DiscountWay"].ToString(), -1);
            this.UserGroupId = Shove._Convert.StrToLong(rowInfo["UserGroupId"].ToString(), -1);
            // The row's TypeId column is what this class calls RelationType.
            this.RelationType = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), -1);
        }
        #endregion

        #region UserGroupDiscount 静态成员
        /// <summary>
        /// 查询字段列(多表操作适用)
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DiscountType", "Discount", "TypeId", "DiscountWay", "UserGroupId" };

        public static UserGroupDiscount Create()
        {
            return new UserGroupDiscount();
        }
    
        public static UserGroupDiscount Create(long id)
        {
            return new UserGroupDiscount(id);
        }

        public static UserGroupDiscount Create(DataRow rowInfo)
        {
            return new UserGroupDiscount(rowInfo);
        }
        #endregion 静态成员

        #region UserGroupDiscount 虚构函数
        ~UserGroupDiscount()
        {
            // Runs only if Dispose was not called first, because Dispose suppresses finalization.
            this._Dispose();
        }
        #endregion 虚构函数

        #region UserGroupDiscount 公有函数
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // Dispose has already set the flag, so the finalizer is not needed.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放
        /// </summary>
        private void _Dispose()
        {
            // A second call returns here without changing anything.
            if (this.isDispose)
                return;
            this.isDispose = true;
        }

        /// <summary>
        /// 更新对象
        /// </summary>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Refuses objects with an ID below 1 before the database is opened.
            if (!this.VerifyUpdate(out erMsg)) return false;
            if (!this.OpenFactory(false))
            {
                // A failed open reports the standard message code 1.
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return false;
            }
            // The columns that UserGroupDiscountCollection.Add writes, paired by position.
            FieldCollect fields = new FieldCollect(new string[] { "TypeId", "DiscountType", "Discount", "DiscountWay", "UserGroupId" });
            // Values must stay in the same order as the field names above.
            FieldValueCollect values = new FieldValueCollect(new object[] { this.RelationType, this.DiscountType, this.Discount, this.DiscountWay, this.UserGroupId });
            try
            {
                // The number of rows changed is not checked, so a missing Id still returns true.
                this.Factory.Update(this.TableName, fields, values, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 增加一个新对象的数据验证
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功,false失败</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Adding is never refused here.
            return true;
        }

        /// <summary>
        /// 修改字段方法
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功,false失败</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Only an object loaded from a stored row (ID at least 1) can be updated. erMsg stays
            // empty on failure.
            if (this.ID < 1)
            {
                return false;
            }
            return true;
        }
        #endregion 公有函数
    }
}
