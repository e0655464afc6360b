/*
 * Maps rows of the T_VirtualTypes table to package categories that load by id or from a DataRow,
 * lazily fetch their child categories and packages, and write their editable fields back. Id-based
 * instances come from a cache keyed "ProductPackageType.<id>". Parent goes through that cache,
 * while Childrens builds its items straight from query rows. Each database access opens the
 * factory, runs one call and closes it, passing true to CloseFactory when the call throws.
 * DetailsToJSONString turns the packages into a bracketed object-list string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Text;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    public class ProductPackageType : Base.Service, IDisposable
    {
        /// <summary>
        /// Both the id lookup and the child query select these columns, and Init reads each of them
        /// by name, so every column here must exist in the table.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "NavigateId", "ParentId", "Name", "isShow", "ParentIDList" };

        #region ProjectObjects
        public string Name { get; set; }
        public bool isShow { set; get; }
        public long ParentId { get; set; }
        public string ParentIDList { get; set; }
        public int NavigateId { get; set; }
        /// <summary>
        /// A ParentId below 1 marks a top-level category; Init stores -1 when the column does not
        /// parse. Otherwise the parent comes from the cached Create(long), so callers may share one
        /// instance.
        /// </summary>
        public ProductPackageType Parent
        {
            get
            {
                if (ParentId < 1)
                    return null;
                return Create( ParentId);
            }
        }
        private List<ProductPackageType> m_Childrens;
        /// <summary>
        /// The list is kept in m_Childrens only after a query succeeds. A failed open or an
        /// exception returns null without storing anything, so the next read tries again. An empty
        /// result stores an empty list.
        /// </summary>
        public List<ProductPackageType> Childrens
        {
            get
            {
                if (m_Childrens != null) return m_Childrens;
                if (!OpenFactory())
                    return null;
                DataTable rdt = null;
                try
                {
                    rdt = Factory.Open(TableName, new FieldCollect(QueryFields), "ParentId=" + ID, string.Empty, 0, 0);
                }
                catch (Exception ex)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                CloseFactory();
                m_Childrens = new List<ProductPackageType>();
                if (rdt == null || rdt.Rows.Count == 0) return m_Childrens;

                foreach (DataRow row in rdt.Rows)
                {
                    m_Childrens.Add(Create(row));
                }

                rdt.Dispose();

                return m_Childrens;
            }
        }
        private List<ProductPackage> m_Details;
        /// <summary>
        /// Stores whatever ChildrensByObject returns for TypeId equal to this ID and discards its
        /// error message. If that value is null, the next read queries again.
        /// </summary>
        public List<ProductPackage> Details
        {
            get
            {
                if (m_Details != null) return m_Details;
                string erMsg = string.Empty;
                m_Details = ProductPackageCollection.Create().ChildrensByObject("TypeId = " + ID, string.Empty, 0, 0, out erMsg);
                return m_Details;
            }
        }
        private ProductPackageCollection m_ProductPackage;
        public ProductPackageCollection ProductPackage
        {
            get
            {
                if (m_ProductPackage == null)
                    m_ProductPackage = ProductPackageCollection.Create();
                return m_ProductPackage;
            }
        }
        #endregion

        #region Constructed function
        protected ProductPackageType()
            : this(-1)
        {
        }
        /// <summary>
        /// An id of zero or less, a failed open, an exception or a missing row leaves the
        /// properties declared here at their defaults. Create(long) still caches such an object.
        /// </summary>
        protected ProductPackageType(long id)
        {
            if (id <= 0)
                return;

            if (!OpenFactory())
                return;
            TableName = "T_VirtualTypes";
            DataTable rdt = null;
            try
            {
                rdt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory();
            if (rdt == null || rdt.Rows.Count == 0) return;

            Init(rdt.Rows[0]);

            rdt.Dispose();
        }
        /// <summary>
        /// Runs no query. The row must carry every column in QueryFields. A null row leaves only
        /// TableName set.
        /// </summary>
        protected ProductPackageType(DataRow rowInfo)
        {
            
            TableName = "T_VirtualTypes";
            Init(rowInfo);
        }
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            // Unparsable values fall back to these defaults: ID 0, NavigateId -1, ParentId -1 and
            // isShow false. For example, an empty ParentId becomes -1, so Parent returns null.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            NavigateId = _Convert.StrToInt(rowInfo["NavigateId"].ToString(), -1);
            ParentId = _Convert.StrToInt(rowInfo["ParentId"].ToString(), -1);
            Name = rowInfo["Name"].ToString();
            isShow =_Convert.StrToBool(rowInfo["isShow"].ToString(),false);
            ParentIDList = rowInfo["ParentIDList"].ToString();
        }
        #endregion

        #region Create && Singleton Pattern
        // use: ProductPackageType.Create();
        public static ProductPackageType Create()
        {
            return new ProductPackageType();
        }
        // use: ProductPackageType.Create(1);
        public static ProductPackageType Create(long id)
        {
            // For id 5, the key is "ProductPackageType.5" and the entry is set with 3600. A cached
            // instance shares its lazy lists with every caller that gets it from here.
            ProductPackageType c =CacheData.Get<ProductPackageType>("ProductPackageType." + id );
            if (c != null)
                return c;
            c = new ProductPackageType(id);
            CacheData.Set("ProductPackageType." + id, c, 3600);
            return c;
        }
        // use: ProductPackageType.Create(rowObject);
        public static ProductPackageType Create(DataRow rowInfo)
        {
            return new ProductPackageType(rowInfo);
        }
        #endregion

        ~ProductPackageType()
        {

        }
        private bool isDispose;
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Clears only the lazily filled fields. The getters test for null alone, so a later read
        /// reloads them. The isDispose flag makes any repeat call do nothing.
        /// </summary>
        public void _Dispose()
        {
            if (isDispose)
                return;
            m_Details = null;
            m_ProductPackage = null;
            m_Childrens = null;
            isDispose = true;
        }

        #region Add && Update
        /// <summary>
        /// Returns false with an empty erMsg when VerifyUpdate rejects the object, which happens
        /// when ID is zero or less. Otherwise it writes the five editable columns to the row whose
        /// Id matches.
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
                return false;
            // Names and values are matched by position, so both arrays must list the fields in the
            // same order.
            FieldCollect fields = new FieldCollect(new string[]
			{
                "NavigateId",
				"ParentId",        
				"Name",       
				"isShow",              
                "ParentIDList"

			});
            FieldValueCollect values = new FieldValueCollect(new object[]{
                NavigateId,
                ParentId,
                Name,
                isShow,
                ParentIDList
            });

            // The base class may append further field and value pairs before the write.
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory())
                return false;

            try
            {
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception exc)
            {
                // On failure, the exception message goes back in erMsg and is also recorded.
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            CloseFactory();
            return true;
        }

        /// <summary>
        /// Accepts every object. This type has no add method.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID <= 0)
                return false;

            return true;
        }
        #endregion
        #region Other methods

        /// <summary>
        /// Returns "[]" when Details is null or empty. Otherwise, two packages give
        /// "[{Id:...},{Id:...}]", with keys left unquoted and text values in double quotes.
        /// </summary>
        public string DetailsToJSONString()
        {
            List<ProductPackage> list = this.Details;
            if (list == null || list.Count < 1) return "[]";
            StringBuilder sb = new StringBuilder();
            sb.Append("[");

            int i = 0;
            foreach (ProductPackage pp in list)
            {
                // The counter i adds a comma before every element except the first.
                sb.Append(i == 0 ? "" : ",")
                    .Append("{Id:").Append(pp.ID)
                    .Append(",PackageId:").Append(pp.PackageId)
                    .Append(",ProductId:").Append(pp.ProductId)
                    .Append(",Discount:").Append(pp.Discount)
                    .Append(",DiscountType:").Append((int)pp.DiscountType)
                    .Append(",OrigPrice:").Append(pp.OrigPrice)
                    .Append(",DiscountPrice:").Append(pp.DiscountPrice)
                    .Append(",SmallImageUrl:\"").Append(pp.Product.SmallImageUrl).Append("\"")
                        .Append(",Weight:").Append(pp.Product.Weight)
                    .Append(",Name:\"").Append(pp.Product.Name).Append("\"")
                        .Append(",AliaName:\"").Append(pp.Product.AliaName).Append("\"")

                    .Append("}");
                i++;
            }

            sb.Append("]");
            string jsonData = sb.ToString();
            sb = null;
            return jsonData;
        }
        #endregion
    }
}
