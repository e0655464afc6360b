/*
 * Reads pages of rows from the table named by DepartmentType.TableName and turns each row into a
 * DepartmentType. ChildrensByObject opens the inherited factory, runs one paged query, and closes
 * the factory before building objects. A failed connection or query returns an empty list and puts
 * the reason in erMsg.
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
    /// 门店类型集合 (rows of F8_DepartmentsTypes)
    /// </summary>
    public class DepartmentTypeCollection : DBFactory
    {
        protected DepartmentTypeCollection()
        { }

        public static DepartmentTypeCollection Create()
        {
            return new DepartmentTypeCollection();
        }

        /// <summary>
        /// 查询门店类型
        /// </summary>
        public List<DepartmentType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // erMsg is an out parameter here, unlike the ref parameter in DepartmentCollection.
            erMsg = string.Empty;

            DataTable dt = null;
            List<DepartmentType> l = new List<DepartmentType>();

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return l;
            }
            try
            {
                // No field list is given, so the column set is left to Factory.Open.
                dt = Factory.Open(DepartmentType.TableName, null, condition, order, beginIndex, pageSize);
            }
            catch (Exception ero)
            {
                CloseFactory(true);
                // Only the exception message goes to erMsg; RecordError receives the whole
                // exception.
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
                // An empty result gives an empty list, never null.
                l.Add(DepartmentType.Create(row));
            }
            return l;
        }
    }
}
