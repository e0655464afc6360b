/*
 * Represents one product entry inside a product package, stored in T_Virtuals, together with its
 * discount settings. Init copies the row's fields and, when the linked product loads, derives the
 * original and discounted prices from that product's member price. Entries are built from an id,
 * from a data row, or from a package and product pair; the pair is looked up in the package type's
 * cached Details list. The linked Product is loaded lazily and kept in the object until Dispose
 * drops it.
 */
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品节目单项目
    /// </summary>
    public class ProductPackage : Base.Service
    {
        #region Fields

        /// <summary>
        /// Columns loaded for each entry; TypeId is read into PackageId and ReleId into ProductId.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "TypeId", "DateTime", "ReleId", "Discount", "DiscountType", "Order" }; 
        #endregion

        #region Properties


        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 折扣值
        /// 0-1之间
        /// </summary>
        public double Discount { get; set; }

        /// <summary>
        /// 折扣或死额的减免值
        /// </summary>
        public double DiscountPrice { get; set; }

        /// <summary>
        /// 折扣类型
        /// 0-自由定价
        /// 1-折扣定价
        /// 2-定额定价
        /// </summary>
        public SitePublicEnum.DiscountType DiscountType { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 原始价格
        /// </summary>
        public double OrigPrice { get; set; }

        /// <summary>
        /// 节目单类型Id
        /// </summary>
        public long PackageId;

        /// <summary>
        /// 商品Id
        /// </summary>
        public long ProductId { get; set; }
        private Product _Product;
        /// <summary>
        /// 商品
        /// </summary>
        public Product Product
        {
            get
            {
                // Without a positive ProductId no load is tried and null comes back; otherwise the
                // product is created once and reused.
                if (this.ProductId < 1)
                {
                    return null;
                }
                else if (_Product == null)
                {
                    _Product = SolteVex.Site.Service.Product.Create(this.ProductId);
                }
                return this._Product;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The finalizer and Dispose share _Dispose, and Dispose suppresses finalization once the
        /// product reference is dropped.
        /// </summary>
        ~ProductPackage()
        {
            this._Dispose();
        }

        #region Dispose
        private bool isDispose = false;
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }
        private void _Dispose()
        {
            // The isDispose flag makes a second call do nothing.
            if (!this.isDispose)
            {
                this._Product = null;
                this.isDispose = true;
            }
        }
        #endregion
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="id">节目单记录ID</param>
        protected ProductPackage(long id)
        {
            this.TableName = "T_Virtuals";
            // Ids below 1 give an empty object with ID unset; Create(packageId, productId) passes
            // -1 to get one.
            if (id < 1)
                return;

            if (!this.OpenFactory(false))
                return;

            DataTable dt = null;
            try
            {
                dt = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // On a read error the error is logged and the object stays empty.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
                return;

            // Only the first returned row is used.
            this.Init(dt.Rows[0]);

            dt.Dispose();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="rowInfo"></param>
        protected ProductPackage(DataRow rowInfo)
        {
            this.TableName = "T_Virtuals";
            this.Init(rowInfo);
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;
            this.ID = _Convert.StrToInt(rowInfo["Id"].ToString(), -1);
            this.PackageId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), -1);
            // A missing or unreadable date falls back to the current time, passed through its
            // string form.
            this.DateTime = _Convert.StrToDateTime(rowInfo["DaTeTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            this.ProductId = _Convert.StrToLong(rowInfo["ReleId"].ToString(), -1);
            this.Order = _Convert.StrToInt(rowInfo["Order"].ToString(), -1);
            // When the columns cannot be parsed, Discount defaults to 1.0, so a rate-based price
            // equals the original, and DiscountType defaults to value 1.
            this.Discount = _Convert.StrToDouble(rowInfo["Discount"].ToString(), 1.0);
            this.DiscountType = (SitePublicEnum.DiscountType)_Convert.StrToInt(rowInfo["DisCountType"].ToString(), 1);

            // Reading Product here loads the product from storage during Init. For the
            // fixed-amount type, Discount is taken as the amount itself; for any other type it is
            // a rate, e.g. MemberPrice 200 and Discount 0.8 give DiscountPrice 160. If no product
            // loads, both prices stay 0.
            if (this.Product != null && this.Product.ID > 0)
            {
                this.OrigPrice = this.Product.MemberPrice;
                if (this.DiscountType == SitePublicEnum.DiscountType.定额定价)
                {
                    this.DiscountPrice = this.Discount;
                }
                else
                {
                    this.DiscountPrice = Discount * OrigPrice;
                }
            }
        }

        /// <summary>
        /// 创建节目单记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ProductPackage Create(long id)
        {
            return new ProductPackage(id);
        }

        /// <summary>
        /// 创建节目单记录
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static ProductPackage Create(long packageId, long productId)
        {
            if (packageId < 1 || productId < 1)
                return new ProductPackage(-1);
            // The package type comes from the cache under ProductPackageType.<packageId>, or is
            // created when absent. The entry returned is the matching instance from its Details
            // list, not a fresh load.
            ProductPackageType packageType = CacheData.Get<ProductPackageType>("ProductPackageType." + packageId);
            if (packageType == null)
            {
                packageType = ProductPackageType.Create(packageId);
            }
            foreach (var item in packageType.Details)
            {
                if (item.ProductId == productId)
                    return item;
            }
            // No match, like invalid ids, yields an empty entry rather than null.
            return new ProductPackage(-1);
        }

        /// <summary>
        /// 使用数据行创建节目单记录
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static ProductPackage Create(DataRow rowInfo)
        {
            return new ProductPackage(rowInfo);
        }
        #endregion
        #region Function
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }
        #endregion
    }
}
