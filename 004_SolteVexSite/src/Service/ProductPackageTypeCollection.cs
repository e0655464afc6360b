/*
 * Data access for ProductPackageType items stored in T_VirtualTypes, built on DBFactory. Add
 * inserts one item and sets its new ID, ChildrensByObject reads a page of rows into objects, and
 * Count runs count(1) with a condition. The other collection members do no work and return null or
 * false. Each call opens and closes the factory itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Business;

using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    public class ProductPackageTypeCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<ProductPackageType>
    {
        #region Construction 构造相关
        protected ProductPackageTypeCollection()
        { }


        public static ProductPackageTypeCollection Create()
        {
            return new ProductPackageTypeCollection();
        }
        #endregion


        #region ICollection<ProductPackageType> 成员

        public ProductPackageType Add(ProductPackageType t, out string erMsg)
        {
            erMsg = string.Empty;

            // The item's own VerifyAdd runs first. If it fails, its erMsg is passed back and null
            // is returned.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Column names and values are paired by position, so both lists must keep the same
            // order.
            FieldCollect fields = new FieldCollect(new string[]{
                "NavigateId","ParentId","Name","isShow","ParentIDList"
            });
            FieldValueCollect values = new FieldValueCollect(new object[]{
                t.NavigateId,t.ParentId,t.Name,t.isShow,t.ParentIDList
            });


            long ID = -1;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }
            try
            {
                // Insert returns the new row id. That id is written into t only after a successful
                // insert, and the same object is then returned.
                ID = this.Factory.Insert("T_VirtualTypes", fields, values);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;
                SitePublicFunction.RecordError(err);
                return null;
            }
            t.ID = ID;

            CloseFactory(false);
            return t;

        }


        /// <summary>
        /// condition and order go into the query as SQL text. Every failure returns an empty list
        /// rather than null, and erMsg is set on errors.
        /// </summary>
        public List<ProductPackageType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;
            List<ProductPackageType> l = new List<ProductPackageType>();

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return l;
            }
            try
            {
                // Factory.Open takes the page size before the start index, which is the reverse of
                // this method's parameter order.
                dt = Factory.Open("T_VirtualTypes", new FieldCollect(ProductPackageType.QueryFields), condition, order, pageSize, beginIndex);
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
                l.Add(ProductPackageType.Create(row));
            }
            return l;
        }


        /// <summary>
        /// Always returns null with an empty erMsg. Remove, Clear and Update below likewise return
        /// false with an empty erMsg.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            return null;
        }

        public bool Remove(ProductPackageType obj, out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        /// <summary>
        /// Returns 0 when the factory cannot open, when the query fails, or when no row comes back.
        /// Otherwise the first cell is parsed as an int, with 0 if it does not parse.
        /// </summary>
        public int Count(string condition)
        {
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                return 0;
            }
            try
            {
                dt = Factory.Open(
                    "T_VirtualTypes",
                    new FieldCollect(new string[] { "count(1)" }),
                    condition,
                    string.Empty, 0, 0);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(err);
                return 0;
            }


            // An empty result disposes the table and counts as 0.
            if (dt.Rows == null || dt.Rows.Count <= 0)
            {
                dt.Dispose();
                CloseFactory(false);
                return 0;
            }

            CloseFactory(false);
            return _Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// Gives the same result as Count for the same condition.
        /// </summary>
        public int BCount(string condition)
        {
            return Count(condition);
        }

        #endregion
    }
}
