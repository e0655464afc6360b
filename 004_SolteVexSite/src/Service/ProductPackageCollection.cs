/*
 * Reads a page of T_Virtuals rows matching a caller-supplied condition and order, and turns each
 * row into a ProductPackage. The factory is opened for the read and closed right after it. Any
 * failure returns an empty list, with the reason in erMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 套餐产品集合 (the products of bundles, rows of T_Virtuals)
    /// </summary>
    public class ProductPackageCollection : DBFactory
    {
        /// <summary>
        /// The constructor is protected, so instances come only from Create.
        /// </summary>
        protected ProductPackageCollection()
        { }

        public static ProductPackageCollection Create()
        {
            return new ProductPackageCollection();
        }

        /// <summary>
        /// 查询套餐产品
        /// </summary>
        public List<ProductPackage> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;
            List<ProductPackage> l = new List<ProductPackage>();

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return l;
            }
            try
            {
                // beginIndex and pageSize go straight to Factory.Open. The column list is
                // ProductPackage.QueryFields, which gives each row the columns that
                // ProductPackage.Create reads.
                dt = Factory.Open("T_Virtuals", new FieldCollect(ProductPackage.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ero)
            {
                CloseFactory(true);
                erMsg = ero.Message;
                SitePublicFunction.RecordError(ero);
                return l;
            }
            CloseFactory(false);

            if (dt == null)
            {
                return l;
            }
            foreach (DataRow row in dt.Rows)
            {
                l.Add(ProductPackage.Create(row));
            }
            return l;
        }
    }
}
