/*
 * Represents one product entry inside a package, stored in T_Virtuals, with its prices worked out
 * from the linked product when the entry is loaded. Both constructors lead to Init. Init parses
 * the row columns with fallback values, then reads the related product through the lazy Product
 * property to set OrigPrice and DiscountPrice. The Create(packageId, productId) overload does not
 * read T_Virtuals itself. It takes the package type from cache or loads it, then scans that type's
 * Details for the product, returning an empty entry when nothing matches.
 */
using System;
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Service
{
    public class ProductPackage : Service.Base.Service
    {
        #region define service config

        /// <summary>
        /// Filled from the TypeId column. This is the value ProductPackageType.Details matches with
        /// "TypeId = " + ID.
        /// </summary>
        public long PackageId;

        public DateTime DateTime { get; set; }

        /// <summary>
        /// 折数
        /// </summary>
        public double Discount { get; set; }

        /// <summary>
        /// 折现
        /// </summary>
        public Double DiscountPrice { get; set; }

        /// <summary>
        /// 折扣类型
        /// </summary>
        public SitePublicEnum.DiscountType DiscountType { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public Double OrigPrice { get; set; }

        /// <summary>
        /// 产品编号
        /// </summary>
        public long ProductId{ get; set; }
        #endregion

        #region define service object
        /// <summary>
        /// Holds the product once it is loaded. _Dispose clears it.
        /// </summary>
        private Product _Product;
        /// <summary>
        /// 获取关联产品
        /// </summary>
        public Product Product
        {
            get
            {
                // Covers the -1 fallback Init gives an unreadable ReleId. Nothing is loaded or
                // cached in that case.
                if (ProductId < 1)
                    return null;

                // The product is loaded only on the first valid read. If ProductId changes later,
                // the product already held here is still returned.
                if (_Product == null)
                    _Product = SolteVex.Site.Service.Product.Create(ProductId);

                return _Product;
            }
        }
        #endregion

        #region define construct
        ~ProductPackage()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        /// <summary>
        /// The isDispose flag makes the second of Dispose and the finalizer do nothing.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
                return;

            _Product = null;

            isDispose = true;
        }

        /// <summary>
        /// 构造产品分类
        /// </summary>
        /// <param name="id">编号</param>
        protected ProductPackage(long id)
        {
            // TableName is set before the id check, so an empty instance built with -1 still
            // carries it.
            TableName = "T_Virtuals";
            if (id < 1)
                return;

            // If the factory cannot be opened, the instance keeps its default values.
            if (OpenFactory(false) == false)
                return;

            DataTable dataTable = null;
            try
            {
                dataTable = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), ("Id=" + id));
            }
            catch (Exception er)
            {
                // Closes with the true flag, records the error and returns, so a failed read
                // leaves an empty instance.
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;
            }
            CloseFactory();

            if (dataTable == null)
                return;

            if (dataTable.Rows.Count == 0)
                return;

            // Only the first matching row is used.
            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        /// <summary>
        /// 构造产品分类
        /// </summary>
        /// <param name="rowInfo">产品分类信息</param>
        protected ProductPackage(DataRow rowInfo)
        {
            TableName = "T_Virtuals";
            Init(rowInfo);
        }

        /// <summary>
        /// 根据数据初始化产品分类
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves every field at its default.
            if (rowInfo == null)
                return;

            // The second argument of each Shove._Convert call is the value used when the text
            // cannot be converted.
            ID = Shove._Convert.StrToInt(rowInfo["Id"].ToString(), -1);
            PackageId = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), -1);
            // An unreadable date falls back to the current time, passed in as formatted text.
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DaTeTime"].ToString(), SitePublicFunction.FormatDateTimeToString(System.DateTime.Now));
            ProductId = Shove._Convert.StrToLong(rowInfo["ReleId"].ToString(), -1);
            this.Order = Shove._Convert.StrToInt(rowInfo["Order"].ToString(), -1);
            // Discount falls back to 1 and DiscountType falls back to enum value 1.
            Discount = Shove._Convert.StrToDouble(rowInfo["Discount"].ToString(), 1);
            DiscountType = (SitePublicEnum.DiscountType)Shove._Convert.StrToInt(rowInfo["DisCountType"].ToString(), 1);
            // Product is null when ReleId is below 1. If there is no product or it is not
            // found, OrigPrice and DiscountPrice stay 0.
            if (this.Product != null && this.Product.ID > 0)
            {
                OrigPrice = this.Product.MemberPrice;
                // With this type, Discount is the final price itself; any other type uses it as a
                // multiplier of MemberPrice. Example: MemberPrice 100 and Discount 0.8 give
                // DiscountPrice 80; with the fixed type, a Discount of 60 gives 60 whatever the
                // product price.
                if (DiscountType == SitePublicEnum.DiscountType.定额定价)
                {
                  DiscountPrice=Discount;
                }
                else
                {
                    DiscountPrice= Discount * OrigPrice;
                }
            }
        }

        /// <summary>
        /// 构造产品分类
        /// </summary>
        /// <param name="id">产品分类编号</param>
        /// <returns>产品分类</returns>
        public static ProductPackage Create(long id)
        {
            return new ProductPackage(id);
        }

        public static ProductPackage Create(long packageId, long productId)
        {
            // An id below 1 gives an entry built with -1, which skips the database read.
            if (packageId < 1 || productId < 1)
                return new ProductPackage(-1);
            // The cache key matches the one ProductPackageType.Create(long) uses, so both paths
            // share one type instance.
            ProductPackageType type = CacheData.Get<ProductPackageType>("ProductPackageType." + packageId);
            if (type == null)
            {
                type = ProductPackageType.Create(packageId);
            }
            foreach (ProductPackage p in type.Details)
            {
                // The returned object is the one held in the type's Details list, so changes made
                // to it also show in that list.
                if (p.ProductId == productId)
                {
                    return p;
                }
            }
            return new ProductPackage(-1);
        }

        /// <summary>
        /// 构造产品分类
        /// </summary>
        /// <param name="rowInfo">产品分类信息</param>
        /// <returns>产品分类</returns>
        public static ProductPackage Create(DataRow rowInfo)
        {
            return new ProductPackage(rowInfo);
        }
        #endregion

        #region define method
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        #endregion
        /// <summary>
        /// These are the columns the by-id query selects. Init reads its columns by name from the
        /// returned row.
        /// </summary>
        public static string[] QueryFields = new string[]{
         "Id",
        "TypeId",
        "DateTime",
         "ReleId",
        "Discount",
         "DiscountType",
         "Order"
         };

    }

}
