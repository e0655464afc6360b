/*
 * Represents one line of an order stored in T_OrderDetails: the product, quantity, unit price,
 * subtotal and owning order number. Objects are built from an id, a DataRow, a list of ids through
 * ServiceFactoryCreator, or an order number that returns all its lines. Add and Update write the
 * eight data columns plus the pairs AddExtendFieldCollect appends. Count and ChildrensByObject
 * query the table with caller-supplied conditions. Each opened factory is closed with true on a
 * failure path and false after success.
 */
using System;
using System.Collections.Generic;
using System.Data;

using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;
using static Shove._Convert;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 订单详情，与网站无关
    /// </summary>
    public class OrderDetail : SolteVex.Site.Service.Base.Service
    {
        #region 静态部分

        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] { 
                "Id",

                "OrderNumber",
                "ProductId",
                "Amount",
                "NavigateId" ,              
                "ProductName",
                "Numbers",
                "Price",
                "DataVersion" 

            };
        
        #endregion
       
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public long ProductId { get; set; }
        
        /// <summary>
        /// Backs the Product property. It is filled on first read and never reset, so changing
        /// ProductId afterwards does not reload it.
        /// </summary>
        private SolteVex.Site.Service.Product _product = null;

        /// <summary>
        /// 产品
        /// </summary>
        public SolteVex.Site.Service.Product Product
        {
            get
            {
                // A null result from Product.Create is not remembered, so each later read tries
                // again.
                if (_product == null)
                {
                    _product = SolteVex.Site.Business.Navigate.Public.Product.Create(this.ProductId);
                }
                return _product;
            }
        }

        /// <summary>
        /// 小记
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 栏目
        /// </summary>
        public long NavigateId { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }
       
        /// <summary>
        /// 数量
        /// </summary>
        public long Numbers { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 数据版本
        /// </summary>
        public string DataVersion { get; set; }

        #region 初始化

        /// <summary>
        /// 空构造
        /// </summary>
        protected OrderDetail()
            : this(-1)
        {

        }

        /// <summary>
        /// 根据订单ID初始化
        /// </summary>
        /// <param name="id"></param>
        protected OrderDetail(long id)
        {
            // Set first because the Open call below and every later Add or Update name this table.
            TableName = "T_OrderDetails";
            // Ids below 1, including the -1 passed by the parameterless constructor, give an
            // object with ID -1 and run no query.
            if (id < 1)
            {
                ID = -1;
                return;
            }
            if (!OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable d = null;
            try
            {
                d = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                // On an exception, and on an empty result below, this constructor does not assign
                // ID, unlike the two earlier paths that set -1.
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;

            }
            CloseFactory(false);
            if (d == null || d.Rows.Count == 0)
            {
                if (d != null)
                    d.Dispose();
                return;
            }
            Init(d.Rows[0]);
            // Overwrites the Id parsed by Init with the requested id, so a row whose Id text fails
            // to parse still reports the id that was asked for.
            this.ID = id;
            d.Dispose();
        }

        /// <summary>
        /// 根据DataRow初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        protected OrderDetail(DataRow rowInfo)
        {
            TableName = "T_OrderDetails";
            Init(rowInfo);
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static OrderDetail Create(long id)
        {
            return new OrderDetail(id);
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<OrderDetail> Create(long[] ids)
        {
            // Loads all listed ids through the shared creator, reading QueryFields from
            // T_OrderDetails.
            return ServiceFactoryCreator.Create<OrderDetail, OrderDetail>("T_OrderDetails", ids, OrderDetail.QueryFields);
        }

        /// <summary>
        /// 根据订单编号返回订单详情
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public static List<OrderDetail> Create(string orderNo)
        {
            List<OrderDetail> oList = new List<OrderDetail>();

            DataTable dt = null;
            DBFactory factory =DBFactory.Create(false);
            try
            {
                // A null order number is treated as empty, and each single quote is doubled before
                // the value goes into the SQL literal, so O'12 becomes OrderNumber ='O''12'. Every
                // matching row is returned, with no sort order given.
                dt = factory.Factory.Open("T_OrderDetails", new FieldCollect(QueryFields), "OrderNumber ='" + (orderNo ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return oList;
            }
            factory.CloseFactory(false);
            if (dt == null)
            {
                return oList;
            }
            // Each row becomes an object through Create(DataRow), with no further query per row.
            foreach (DataRow row in dt.Rows)
            {
                oList.Add(Create(row));
            }
            dt.Dispose();

            return oList;
        }


        /// <summary>
        /// 根据一行记录初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static OrderDetail Create(DataRow rowInfo)
        {
            return new OrderDetail(rowInfo);
        }
        /// <summary>
        /// The finalizer and Dispose both go through _Dispose, which only sets isDispose, once.
        /// Dispose also stops the finalizer from running later.
        /// </summary>
        ~OrderDetail()
        {
            _Dispose();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;

        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }

        /// <summary>
        /// 初始化订单详情
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Unparseable numbers default to 0 here, so a row with a broken Id gives ID 0 rather
            // than -1. Amount is read as stored and is not recomputed from Numbers and Price.
            ID = StrToLong(rowInfo["Id"].ToString(), 0);
            OrderNumber  = rowInfo["OrderNumber"].ToString();
            ProductId  = StrToLong(rowInfo["ProductId"].ToString(), 0);
            Amount = StrToDouble(rowInfo["Amount"].ToString(),0);
            NavigateId = StrToLong(rowInfo["NavigateId"].ToString(), 0);
            ProductName = rowInfo["ProductName"].ToString();
            Numbers = StrToLong(rowInfo["Numbers"].ToString(), 0);
            Price = StrToDouble(rowInfo["Price"].ToString(), 0);
            DataVersion = rowInfo["DataVersion"].ToString();

        }

        #endregion

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names and values pair up by position, eight each, in the same order as in Add; keep
            // both lists and both methods aligned.
            FieldCollect fieldCol = new FieldCollect(   
                "OrderNumber",
                "ProductId",
                "Amount",
                "NavigateId" ,
                "ProductName", 
                "Numbers",
                "Price",
                "DataVersion" );
            FieldValueCollect fieldColV = new FieldValueCollect(
                this.OrderNumber,
                this.ProductId,
                this.Amount,
                this.NavigateId,
                this.ProductName,
                this.Numbers,
                this.Price,
                this.DataVersion
                );
            AddExtendFieldCollect(ref fieldCol, ref fieldColV);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long n = -1;
            try
            {

                // A result below 1 means no row with this Id changed. That path closes with true
                // and returns false with erMsg still empty.
                n = Factory.Update(TableName, fieldCol, fieldColV, "Id=" + this.ID);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                // On an exception the cache entry keyed Order. plus the id is removed, for example
                // Order.42 for ID 42.
                CacheData.Remove("Order." + ID);
                erMsg = er.Message;
                SitePublicFunction.BuildReturnMsg(er.Message);
                return false;
            }
            if (n < 1)
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            // VerifyAdd refuses only IDs above 1, so -1, 0 and 1 all pass.
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            FieldCollect fieldCol = new FieldCollect(
             "OrderNumber",
             "ProductId",
             "Amount",
             "NavigateId",
             "ProductName",
             "Numbers",
             "Price",
             "DataVersion");
            FieldValueCollect fieldColV = new FieldValueCollect(
                this.OrderNumber,
                this.ProductId,
                this.Amount,
                this.NavigateId,
                this.ProductName,
                this.Numbers,
                this.Price,
                this.DataVersion
                );
            
            AddExtendFieldCollect(ref fieldCol, ref fieldColV);

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long n = -1;
            try
            {
                // The new row's id is only checked against 1. It is not stored in ID, so the
                // object keeps its previous ID after a successful add.
                n = Factory.Insert(TableName, fieldCol, fieldColV);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            if (n < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        #region 列表相关

        /// <summary>
        /// 返回符合条件的订单详情数量
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static long Count(string condition)
        {
            DataTable dt = null;

            DBFactory factory = DBFactory.Create(false); 
            try
            {
                // condition is used as the WHERE text exactly as given, so callers must build and
                // escape it. The single count(1) cell is parsed with StrToInt, and a failure or
                // empty result gives 0.
                dt = factory.Factory.Open("T_OrderDetails", new FieldCollect( "count(1)"), condition, string.Empty, 0, 0);

            }
            catch (Exception er)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return 0;
            }
            factory.CloseFactory(false);
            if (dt == null || dt.Rows == null || dt.Rows.Count == 0)
            {
                return 0;
            }
            return StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 返回子元素
        /// </summary>
        /// <param name="erMsg"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static List<OrderDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            DBFactory factory = DBFactory.Create(false);
            try
            {
                // Two-step load: this query fetches the rows matching condition, sorted by order,
                // with beginIndex and pageSize passed to Open, and only their Ids are kept.
                // Create(ids) then reads those ids again with QueryFields.
                dt = factory.Factory.Open("T_OrderDetails", (FieldCollect)null, condition, order, beginIndex, pageSize);
            }
            catch (Exception er)
            {
                factory.CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return new List<OrderDetail>();
            }
            factory.CloseFactory(false);
            if (dt == null)
            {
                // A null table is reported as message 1, while an empty table simply yields an
                // empty list.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<OrderDetail>();
            }
            int i = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow row in dt.Rows)
            {
                // An Id that fails to parse is kept as -1 in the array.
                ids[i++] = StrToLong(row["Id"].ToString(), -1);
            }
            dt.Dispose();
            return Create(ids);
        }

        #endregion

        #region 验证部分

        /// <summary>
        /// 更新验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Only an object with a stored id of 1 or more can be updated.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID > 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }


      
        #endregion
    }
}
