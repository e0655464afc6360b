/*
 * Maps rows of T_OrderDetails to OrderDetail objects and writes them back. Single rows load in the
 * id constructor or from a DataRow, both through Init. Lists come from an order number, from an id
 * array handed to ServiceFactoryCreator, or from ChildrensByObject, which first reads matching ids
 * and then reloads the objects through Create(long[]). Add and Update check the object with
 * VerifyAdd or VerifyUpdate and send the same eight non-key columns plus any extended fields. On
 * failure they close the factory with true, and after success with false.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System.Data;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class OrderDetail : SolteVex.Site.Service.Base.Service
    {
        #region Field
        /// <summary>
        /// Id is read here but never written. Add and Update send only the other eight columns, and
        /// Update selects the row through Id.
        /// </summary>
        public static string[] QueryFields = new string[] { 
            "Id",
            "OrderNumber",
            "ProductId",
            "Amount",
            "NavigateId",
            "ProductName",
            "Numbers",
            "Price",
            "DataVersion"
        };


        public string OrderNumber { get; set; }

        public long ProductId { get; set; }

        private SolteVex.Site.Service.Product _product = null;
        /// <summary>
        /// 产品信息
        /// </summary>
        public SolteVex.Site.Service.Product Product
        {
            get
            {
                // The product is fetched once, on first read, and kept in _product. Changing
                // ProductId afterward does not reload it.
                if (this._product == null)
                {
                    this._product = SolteVex.Site.Business.Navigate.Public.Product.Create(this.ProductId);
                }
                return this._product;
            }
        }

        public double Amount { get; set; }

        public long NavigateId { get; set; }

        public string ProductName { get; set; }

        public long Numbers { get; set; }

        public double Price { get; set; }

        public string DataVersion { get; set; }

        #endregion

        #region Protected Constructor
        /// <summary>
        /// Chains to id -1, which takes the early exit and gives an empty instance with ID -1. That
        /// value passes VerifyAdd's ID check.
        /// </summary>
        protected OrderDetail()
            : this(-1)
        {
        }
        protected OrderDetail(long id)
        {
            this.TableName = "T_OrderDetails";

            #region 为空初始化
            if (id < 1)
            {
                this.ID = -1;
                return;
            }
            #endregion;

            // A connection failure also marks the instance with ID -1. A query exception or a
            // missing row returns without Init setting ID.
            if (!this.OpenFactory(false))
            {
                this.ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(OrderDetail.QueryFields), "Id=" + id, "", 0, 0);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            this.CloseFactory(false);
            if ((dt == null) || (dt.Rows.Count == 0))
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                return;
            }

            this.Init(dt.Rows[0]);
            // Overwrites the ID that Init parsed with the requested id, so the instance keeps the
            // id it was asked for even if the Id text did not convert.
            this.ID = id;
            dt.Dispose();

        }

        protected OrderDetail(DataRow rowInfo)
        {
            this.TableName = "T_OrderDetails";
            this.Init(rowInfo);
        }

        #endregion

        #region Public Method

        public static OrderDetail Create(long id)
        {
            return new OrderDetail(id);
        }

        /// <summary>
        /// 使用缓存
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<OrderDetail> Create(long[] ids)
        {
            // Loads every id in one call, using the same QueryFields that Init reads.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<OrderDetail, OrderDetail>(14, ids, OrderDetail.QueryFields);
        }

        /// <summary>
        /// 使用订单编号
        /// </summary>
        /// <returns></returns>
        public static List<OrderDetail> Create(string orderNo)
        {
            List<OrderDetail> result = new List<OrderDetail>();
            DataTable dt = null;
            DBFactory f = DBFactory.Create(false);
            try
            {
                // A null order number is treated as empty, and single quotes are doubled so the
                // value stays inside the quoted literal: O'1 becomes OrderNumber ='O''1'.
                dt = f.Factory.Open("T_OrderDetails", new Shove.DatabaseFactory.Factory.FieldCollect(OrderDetail.QueryFields), "OrderNumber ='" + (orderNo ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                f.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return result;
            }
            f.CloseFactory(false);

            if (dt == null)
            {
                return result;
            }

            foreach (DataRow drTemp in dt.Rows)
            {
                // Rows are wrapped directly with the DataRow constructor, without going through
                // ServiceFactoryCreator.
                result.Add(OrderDetail.Create(drTemp));
            }

            dt.Dispose();

            return result;
        }


        /// <summary>
        /// 使用DataRow构成新的类实例
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        /// <returns>订单明细实例</returns>
        public new static OrderDetail Create(DataRow rowInfo)
        {
            return new OrderDetail(rowInfo);
        }

        /// <summary>
        /// 销毁对象
        /// </summary>
        ~OrderDetail()
        {
            this._Dispose();
        }

        /// <summary>
        /// 销毁对象
        /// </summary>
        public new void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;

        /// <summary>
        /// 销毁对象
        /// </summary>
        private new void _Dispose()
        {
            // The flag turns repeated calls into no-ops. Setting it is the only work done here.
            if (this.isDispose)
            {
                return;
            }
            this.isDispose = true;
        }
        #endregion

        #region Private Method

        private void Init(DataRow rowInfo)
        {
            // A null row marks the instance with ID -1. Each numeric column falls back to 0 when
            // its text does not convert, so a blank Price reads as 0.0.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.OrderNumber = rowInfo["OrderNumber"].ToString();
            this.ProductId = Shove._Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            this.Amount = Shove._Convert.StrToDouble(rowInfo["Amount"].ToString(), 0);
            this.NavigateId = Shove._Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            this.ProductName = rowInfo["ProductName"].ToString();
            this.Numbers = Shove._Convert.StrToLong(rowInfo["Numbers"].ToString(), 0);
            this.Price = Shove._Convert.StrToDouble(rowInfo["Price"].ToString(), 0);
            this.DataVersion = rowInfo["DataVersion"].ToString();
        }


        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Field names and values are matched by position. Reordering one list without the
            // other writes values into the wrong columns.
            Shove.DatabaseFactory.Factory.FieldCollect fileds = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
                                    "OrderNumber",
                 "ProductId",
                 "Amount",
                 "NavigateId",
                 "ProductName",
                 "Numbers",
                 "Price",
                 "DataVersion"});
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{OrderNumber,
                                    ProductId,
                                    Amount,
                                    NavigateId,
                                    ProductName,
                                    Numbers,
                                    Price,
                                    DataVersion});

            // Extended fields are appended after the eight fixed ones, which keeps both
            // collections the same length.
            this.AddExtendFieldCollect(ref fileds, ref values);

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)ReturnCode.OpenFactoryFalied);
                return false;
            }
            long count = -1;
            try
            {
                // Targets one row by ID. VerifyUpdate has already refused an ID below 1.
                count = Factory.Update(this.TableName, fileds, values, "Id=" + this.ID);

            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                CacheData.Remove("Order." + this.ID);
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg(e.Message);
                return false;
            }
            // A count below 1 means no row matched the id. The method then returns false with
            // erMsg still empty.
            if (count < 1)
            {
                this.CloseFactory(true);
                return false;
            }



            this.CloseFactory(false);


            return true;
        }

        /// <summary>
        /// Add opens the factory with false, where Update passes true. The insert result is only
        /// checked for being at least 1 and is not written back to ID.
        /// </summary>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            if (!this.VerifyAdd(out erMsg))
            {
                return false;
            }

            Shove.DatabaseFactory.Factory.FieldCollect fileds = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
                                    "OrderNumber",
                 "ProductId",
                 "Amount",
                 "NavigateId",
                 "ProductName",
                 "Numbers",
                 "Price",
                 "DataVersion"});
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{OrderNumber,
                                    ProductId,
                                    Amount,
                                    NavigateId,
                                    ProductName,
                                    Numbers,
                                    Price,
                                    DataVersion});

            this.AddExtendFieldCollect(ref fileds, ref values);
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)ReturnCode.OpenFactoryFalied);
                return false;
            }
            long count = -1;
            try
            {
                count = Factory.Insert(this.TableName, fileds, values);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            // An insert that reports fewer than 1 row reuses the open-failure return code for its
            // message.
            if (count < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)ReturnCode.OpenFactoryFalied);
                this.CloseFactory(true);
                return false;
            }



            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Returns 0 on a query error, on a null or empty table, or when the first cell does not
        /// convert. So 0 alone does not tell an empty match from a failure. The cell is parsed with
        /// StrToInt and then widened to long.
        /// </summary>
        public static long Count(string condition)
        {
            DataTable dt = null;
            DBFactory f = DBFactory.Create(false);
            try
            {
                dt = f.Factory.Open("T_OrderDetails", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(1)" }), condition, String.Empty, 0, 0);
            }
            catch (Exception e)
            {
                f.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return 0;
            }
            f.CloseFactory(false);
            if ((dt == null) || (dt.Rows == null) || (dt.Rows.Count == 0))
            {
                return 0;
            }
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        public static List<OrderDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            DBFactory f = DBFactory.Create(false);
            try
            {
                // A null field collection is passed here, and only the Id column is read from the
                // result.
                dt = f.Factory.Open("T_OrderDetails", null, condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                f.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return new List<OrderDetail>();
            }
            f.CloseFactory(false);
            // A null table sets the NotHaveData message and returns an empty list.
            if (dt == null)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)ReturnCode.NotHaveData);
                return new List<OrderDetail>();
            }

            int p = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow drTemp in dt.Rows)
            {
                // An Id that does not convert becomes -1 in the array handed to Create(long[]).
                ids[p++] = Shove._Convert.StrToLong(drTemp["Id"].ToString(), -1);
            }
            dt.Dispose();


            return OrderDetail.Create(ids);

        }



        /// <summary>
        /// 验证更新
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>True 成功 | False 失败</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验证增加
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>True 成功 | False 失败</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID > 1)
            {
                erMsg = "无效的操作";
                return false;
            }

            if (this.NavigateId <= 0)
            {
                erMsg = "栏目ID不能为空！";
                return false;
            }
            return true;
        }
        #endregion
    }
}
