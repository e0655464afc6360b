/*
 * Models a package type, a node in a tree of types kept in T_VirtualTypes, and gives access to its
 * child types, its parent and the package entries that belong to it. Instances are built by id,
 * which reads the database once and shares the result through CacheData under
 * "ProductPackageType.{id}", or from a DataRow; both routes end in Init. Childrens, Details and
 * ProductPackage are loaded on first read and kept until _Dispose clears them, while Parent is
 * looked up on every read. Update writes the editable columns back after VerifyUpdate passes.
 * DetailsToJSONString renders Details together with data from each entry's product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolteVex.Site.Service.Base;
using System.Data;
using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using SolteVex.Site.Business;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 产品套装类
    /// </summary>
    public class ProductPackageType : Service.Base.Service, IDisposable
    {
        #region define service config

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool isShow { get; set; }

        /// <summary>
        /// 父编号
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// 父级编号列表
        /// </summary>
        public string ParentIDList { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int NavigateId { get; set; }

        #endregion

        #region define service object
        /// <summary>
        /// Null means the children have not been loaded yet; an empty list means they were loaded
        /// and none exist.
        /// </summary>
        private List<ProductPackageType> m_Childrens = null;

        /// <summary>
        /// 子分类
        /// </summary>
        public List<ProductPackageType> Childrens
        {
            get
            {
                if (m_Childrens != null)
                    return m_Childrens;

                // A failed open returns null and leaves the field null, so the next read tries
                // again.
                if (OpenFactory(false) == false)
                    return null;

                DataTable dataTable = null;
                try
                {
                    // Children are the rows whose ParentId equals this type's ID, fetched with an
                    // empty order string.
                    dataTable = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "ParentId=" + this.ID, string.Empty, 0, 0);
                }
                catch (Exception er)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(er);
                    return null;
                }
                CloseFactory();
                // The list is created before the row checks, so an empty result is also kept and
                // the query is not repeated.
                m_Childrens = new List<ProductPackageType>();
                if (dataTable == null)
                    return m_Childrens;

                if (dataTable.Rows.Count == 0)
                    return m_Childrens;

                foreach (DataRow dra in dataTable.Rows)
                {
                    // Children are built from their rows through Create(DataRow), which does not
                    // go through the id cache.
                    m_Childrens.Add(Create(dra));
                }
                dataTable.Dispose();

                return m_Childrens;
            }
        }

        /// <summary>
        /// 父类
        /// </summary>
        public ProductPackageType Parent
        {
            get
            {
                // A root type, or a ParentId left at the -1 fallback, has no parent.
                if (ParentId < 1)
                    return null;

                // Nothing is stored here; each read goes through Create(long) and so returns the
                // cached instance when one exists.
                return Create(ParentId);
            }
        }

        private List<ProductPackage> m_Details = null;

        /// <summary>
        /// 产品详细
        /// </summary>
        public List<ProductPackage> Details
        {
            get
            {

                if (m_Details != null)
                    return m_Details;

                string erMsg = string.Empty;
                // Entries are matched on their TypeId column and erMsg is ignored. If the
                // collection returns null, the field stays null and the next read queries again.
                m_Details = ProductPackageCollection.Create().ChildrensByObject("TypeId = " + this.ID, string.Empty, 0, 0, out erMsg);

                return m_Details;
            }
        }

        private ProductPackageCollection m_ProductPackage;
        /// <summary>
        /// The collection is created once on first read and dropped by _Dispose.
        /// </summary>
        public ProductPackageCollection ProductPackage
        {
            get
            {
                if (this.m_ProductPackage == null)
                    m_ProductPackage = ProductPackageCollection.Create();

                return m_ProductPackage;
            }
        }

        #endregion

        #region define construct

        /// <summary>
        /// Passes -1, which makes the id constructor return at once and leaves every field at its
        /// default.
        /// </summary>
        protected ProductPackageType()
            : this(-1)
        {
        }

        protected ProductPackageType(long id)
        {
            // An id of 0 or less gives an empty instance with no database access.
            if (id <= 0)
                return;

            if (OpenFactory(false) == false)
                return;
            TableName = "T_VirtualTypes";
            DataTable dataTable = null;
            try
            {
                dataTable = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), ("Id=" + id));
            }
            catch (Exception er)
            {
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

        protected ProductPackageType(DataRow rowInfo)
        {
            TableName = "T_VirtualTypes";
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            // ID falls back to 0 here, and VerifyUpdate rejects 0, so a row with an unreadable Id
            // cannot be saved.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            NavigateId = Shove._Convert.StrToInt(rowInfo["NavigateId"].ToString(), -1);
            // The value is parsed as an int and then widened into the long property.
            ParentId = Shove._Convert.StrToInt(rowInfo["ParentId"].ToString(), -1);
            // Name and ParentIDList are copied as raw text.
            Name = rowInfo["Name"].ToString();
            isShow = Shove._Convert.StrToBool(rowInfo["isShow"].ToString(), false);
            ParentIDList = rowInfo["ParentIDList"].ToString();
        }


        public static ProductPackageType Create()
        {
            return new ProductPackageType();
        }

        /// <summary>
        /// Tries the cache first. On a miss, the instance is built and stored for 120 whether or
        /// not the row was found, so an empty instance for a missing id is returned from the cache
        /// until that entry ends.
        /// </summary>
        public static ProductPackageType Create(long id)
        {
            ProductPackageType key = CacheData.Get<ProductPackageType>("ProductPackageType." + id);
                if (key!= null)
            {
            return key;
            }
            key = new ProductPackageType(id);
            CacheData.Set("ProductPackageType." + id, key, 120);
            return key;
        }

        public static ProductPackageType Create(DataRow rowInfo)
        {
            // Instances built from a row are neither read from nor written to the cache.
            return new ProductPackageType(rowInfo);
        }

        ~ProductPackageType()
        {
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        /// <summary>
        /// Clears the three lazily loaded fields once. Because the fields are then null, a later
        /// read of Childrens, Details or ProductPackage loads them again.
        /// </summary>
        public void _Dispose()
        {
            if (isDispose)
                return;

            m_Details = null;
            this.m_ProductPackage = null;
            m_Childrens = null;

            isDispose = true;
        }


        #endregion

        #region

        /// <summary>
        /// 修改分类信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // VerifyUpdate leaves erMsg empty, so a rejected update returns false with no message.
            if (!VerifyUpdate(out erMsg))
                return false;


            // Field names and values are paired by position, so both lists must keep the same
            // order.
            FieldCollect fc = new FieldCollect("NavigateId", "ParentId", "Name", "isShow", "ParentIDList");
            FieldValueCollect fv = new FieldValueCollect(this.NavigateId, this.ParentId, Name, isShow, this.ParentIDList);
            // The base may add more name and value pairs before the write.
            AddExtendFieldCollect(ref fc, ref fv);

            if (OpenFactory(false) == false)
                return false;

            try
            {
                // Only the row whose Id matches this instance's ID is changed.
                Factory.Update(TableName, fc, fv, "Id=" + ID);
            }
            catch (Exception er)
            {
                // On failure the factory is closed with the true flag, and the exception text is
                // both returned in erMsg and recorded.
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }

            CloseFactory();

            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // ID 0 or less means the instance was never loaded, so there is no row to update.
            if (this.ID <= 0)
                return false;

            return true;
        }

        public string DetailsToJSONString()
        {
            List<ProductPackage> details = this.Details;
            // A null or empty Details list gives "[]" without touching any product.
            if (details == null || details.Count < 1)
                return "[]";

            StringBuilder sb = new StringBuilder();

            sb.Append("[");

            int i = 0;
            foreach (ProductPackage pp in details)
            { 
            // A comma goes before every object except the first, tracked by i. Keys are written
            // without quotes, and text fields are escaped with JavaScriptStringEncode inside
            // double quotes. Example: one entry gives
            // [{Id:5,PackageId:2,ProductId:9,Discount:0.8,DiscountType:0,...,Name:"x",AliaName:"y"}].
            sb.Append(i == 0 ? "" : ",")
                .Append("{Id:").Append(pp.ID)
                .Append(",PackageId:").Append(pp.PackageId)
                .Append(",ProductId:").Append(pp.ProductId)
                .Append(",Discount:").Append(pp.Discount)
                .Append(",DiscountType:").Append((int)pp.DiscountType)
                .Append(",OrigPrice:").Append(pp.OrigPrice)
                .Append(",DiscountPrice:").Append(pp.DiscountPrice)
                .Append(",SmallImageUrl:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(pp.Product.SmallImageUrl)).Append("\"")
                .Append(",Weight:").Append(pp.Product.Weight)
                .Append(",Name:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(pp.Product.Name)).Append("\"")
                .Append(",AliaName:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(pp.Product.AliaName)).Append("\"")
                .Append("}");
                i++;
            }

            sb.Append("]");

            string result = sb.ToString();
            sb = null;
            return result;
        }

        /// <summary>
        /// These are the columns selected by both the id query and the children query, and they are
        /// the columns Init reads.
        /// </summary>
        public static string[] QueryFields = new string[]{
         "Id",
        "NavigateId",
        "ParentId",
        "Name",
        "isShow",
        "ParentIDList"
         };

        #endregion
    }
}
