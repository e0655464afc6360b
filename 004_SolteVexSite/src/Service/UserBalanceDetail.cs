/*
 * Maps one balance movement in F8_UserDetails to a typed object: the amount, fees, operation type,
 * related order and users. Instances come from Create, either empty, loaded by Id, or copied from
 * a DataRow. Init converts each column and casts the integer OperType and OrderType columns to
 * their enums. Update validates the record, opens the connection, and writes the eleven data
 * columns plus any extension fields to the row with the matching Id. Dispose and the finalizer
 * only mark the object as disposed.
 */
using System;
using System.Data;

using SolteVex.Site.Service.Base;
using SitePublicFunction = SolteVex.Site.Business.SitePublicFunction;
using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;
using Factory = Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 会员余额明细
    /// </summary>
    public class UserBalanceDetail : Base.Service
    {
        #region 成员 变量,常量
        /// <summary>
        /// 数据集
        /// </summary>
        public static string[] QueryFields = new string[]
            { "Id"
                , "DateTime"
                , "Description"
                , "FormalitiesFees"
                , "Money"
                , "OperType"
                , "OrderId"
                , "OrderType"
                , "PayBank"
                , "RelatedUserId"
                , "UserId"
                , "UserPayDetailId"
            };

        /// <summary>
        /// Defaults to the construction time, so a record whose DateTime is never set is written
        /// with the moment the object was created.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        private String _Description;
        private Double _FormalitiesFees;
        private Double _Money;
        private SitePublicEnum.OperType _OperType;
        private Int64 _OrderId;
        private SitePublicEnum.OrderType _OrderType;
        private String _PayBank;
        private Int64 _RelatedUserId;
        private Int64 _UserId;
        private Int64 _UserPayDetailId;

        #endregion
        #region 类 属性

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public String Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        /// <summary>
        /// 手续费
        /// </summary>
        public Double FormalitiesFees
        {
            get { return _FormalitiesFees; }
            set { _FormalitiesFees = value; }
        }
        /// <summary>
        /// 余额
        /// </summary>
        public Double Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        /// <summary>
        /// 余额操作类型
        /// </summary>
        public SitePublicEnum.OperType OperType
        {
            get { return _OperType; }
            set { _OperType = value; }
        }
        /// <summary>
        /// 订单编号
        /// </summary>
        public Int64 OrderId
        {
            get { return _OrderId; }
            set { _OrderId = value; }
        }
        /// <summary>
        /// 订单类型。1：普通订单；2：套餐订单
        /// </summary>
        public SitePublicEnum.OrderType OrderType
        {
            get { return _OrderType; }
            set { _OrderType = value; }
        }
        /// <summary>
        /// 支付银行名称
        /// </summary>
        public String PayBank
        {
            get { return _PayBank; }
            set { _PayBank = value; }
        }
        /// <summary>
        /// 相关联用户ID
        /// </summary>
        public Int64 RelatedUserId
        {
            get { return _RelatedUserId; }
            set { _RelatedUserId = value; }
        }
        /// <summary>
        /// 会员Id
        /// </summary>
        public Int64 UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        /// <summary>
        /// 会员充值详情Id
        /// </summary>
        public Int64 UserPayDetailId
        {
            get { return _UserPayDetailId; }
            set { _UserPayDetailId = value; }
        }

        #endregion
        #region 类 构造函数

        protected UserBalanceDetail() : this(-1) { }
        protected UserBalanceDetail(Int64 id)
        {
            this.TableName = "F8_UserDetails";
            // A non-positive id returns at once with TableName set and every field at its default.
            if (id <= 0)
                return;

            // If the connection cannot be opened the object stays unloaded and no error is
            // reported.
            if (!OpenFactory())
                return;
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exc)
            {
                // After a failed read the connection is closed with true and the error logged; the
                // object keeps its defaults.
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            CloseFactory(false);
            // A null or empty result disposes any table that came back and leaves the defaults in
            // place.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null) dt.Dispose();
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected UserBalanceDetail(DataRow rowInfo)
        {
            this.TableName = "F8_UserDetails";
            Init(rowInfo);
        }
        /// <summary>
        /// Each column has a fallback: numbers that fail to parse become 0, and the DateTime falls
        /// back to the current time as text. DBNull reads as an empty string and takes the
        /// fallback. OperType and OrderType are cast from int, and a C# enum cast accepts any int,
        /// so a stored number outside the defined members still loads; a failed parse gives 0.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            UserId = Shove._Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            RelatedUserId = Shove._Convert.StrToLong(rowInfo["RelatedUserId"].ToString(), 0);
            Description = rowInfo["Description"].ToString();
            Money = Shove._Convert.StrToDouble(rowInfo["Money"].ToString(), 0);
            FormalitiesFees = Shove._Convert.StrToDouble(rowInfo["FormalitiesFees"].ToString(), 0);
            OperType = (SitePublicEnum.OperType)Shove._Convert.StrToInt(rowInfo["OperType"].ToString(), 0);
            OrderId = Shove._Convert.StrToLong(rowInfo["OrderId"].ToString(), 0);
            OrderType = (SitePublicEnum.OrderType)Shove._Convert.StrToInt(rowInfo["OrderType"].ToString(), 0);
            PayBank = rowInfo["PayBank"].ToString();
            UserPayDetailId = Shove._Convert.StrToLong(rowInfo["UserPayDetailId"].ToString(), 0);
        }

        public static UserBalanceDetail Create()
        {
            return new UserBalanceDetail();
        }
        public static UserBalanceDetail Create(Int64 id)
        {
            return new UserBalanceDetail(id);
        }
        public static UserBalanceDetail Create(DataRow rowInfo)
        {
            return new UserBalanceDetail(rowInfo);
        }

        /// <summary>
        /// The finalizer and Dispose share _Dispose, which only sets the flag, so repeated calls do
        /// nothing further.
        /// </summary>
        ~UserBalanceDetail()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        private bool isDispose = false;
        private void _Dispose()
        {
            if (this.isDispose)
                return;
            this.isDispose = true;
        }
        #endregion

        #region 类 方法
        /// <summary>
        /// Nothing is written when VerifyUpdate fails. Here the connection is opened before the
        /// field lists are built, so every later exit must close it.
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
                return false;
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            Factory.FieldCollect fields = new Factory.FieldCollect(new string[]{
                "DateTime"
                ,"Description"
                ,"FormalitiesFees"
                ,"Money"
                ,"OperType"
                ,"OrderId"
                ,"OrderType"
                ,"PayBank"
                ,"RelatedUserId"
                ,"UserId"
                ,"UserPayDetailId"
            });
            // Values come from the backing fields, which the properties set directly. They must
            // follow the field names above in the same order; the DateTime is passed as a DateTime
            // object, not preformatted text.
            Factory.FieldValueCollect values = new Factory.FieldValueCollect(new object[]{
                _DateTime
                ,_Description
                ,_FormalitiesFees
                ,_Money
                ,_OperType
                ,_OrderId
                ,_OrderType
                ,_PayBank
                ,_RelatedUserId
                ,_UserId
                ,_UserPayDetailId
            });
            // The base class may append more field/value pairs here, and they are written in the
            // same update.
            this.AddExtendFieldCollect(ref fields, ref values);
            try
            {
                // The row is targeted by Id only; the value returned by Factory.Update is not
                // examined, so true means no exception was thrown.
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        /// <summary>
        /// Rejects a record without a positive ID and a record whose Money is exactly 0. For
        /// example, ID 10 with Money 0 returns false with an empty erMsg, so a zero-amount entry
        /// cannot be updated through this method.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID <= 0 || this.Money == 0)
                return false;
            return true;
        }
        /// <summary>
        /// Accepts every object; no add precondition is enforced here.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
        return true;
        }
        #endregion
    }
}
