/*
 * Reads pages of rows from the table named by Department.TableName and turns each row into a
 * Department. ChildrensByObject opens the inherited factory and closes it before building any
 * objects. If the connection or query fails, it returns an empty list with erMsg set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 门店集合 (rows of F8_Departments)
    /// </summary>
    public class DepartmentCollection : DBFactory
    {
        protected DepartmentCollection()
        { }

        public static DepartmentCollection Create()
        {
            return new DepartmentCollection();
        }

        /// <summary>
        /// 查询门店
        /// </summary>
        public List<Department> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, ref string erMsg)
        {
            // erMsg is passed by ref here, not out as in the other collections. It is cleared
            // first, so any value the caller passed in is lost.
            erMsg = string.Empty;

            DataTable dt = null;
            List<Department> l = new List<Department>();

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return l;
            }
            try
            {
                // No field list is given, so Factory.Open decides the column set, whereas the
                // other collections pass QueryFields.
                dt = Factory.Open(Department.TableName, null, condition, order, beginIndex, pageSize);
            }
            catch (Exception ero)
            {
                CloseFactory(true);
                // Only the exception message reaches erMsg; the full exception is logged below.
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
                // Each row becomes an object through Department.Create(row). Unlike
                // CarriageCostCollection, the table is not disposed afterwards.
                l.Add(Department.Create(row));
            }
            return l;
        }
    }
}
