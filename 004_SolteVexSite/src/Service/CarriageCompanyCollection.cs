/*
 * Manages the F8_CarriageCompany rows, optionally limited to one Carriage. When built with a
 * carriage, every query and delete adds that carriage's ID as CarriageWayId to its condition, and
 * Add stamps that ID on the new company. Reads fetch only ids and let CarriageCompany.Create(ids)
 * build the objects. Remove deletes the chosen companies together with their F8_CarriageCost rows
 * and drops their cache entries. Each method opens the inherited factory with OpenFactory, does
 * one piece of work and calls CloseFactory with true after a failure and false after success,
 * reporting errors through the out erMsg and a null, false or empty result.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using SolteVex.Site.Business;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Service;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 包装运费公司集合
    /// </summary>
    public class CarriageCompanyCollection : Service.Base.DBFactory, Service.Base.ICollection<CarriageCompany>
    {
        /// <summary>
        /// Null means the collection spans all carriages; the carriage's ID is read again at each
        /// call that builds a filter.
        /// </summary>
        private Carriage m_Carriage;

        #region 构造函数

        protected CarriageCompanyCollection() { }
        protected CarriageCompanyCollection(Carriage carriage)
        {
            m_Carriage = carriage;
        }

        #endregion 构造函数

        #region 静态创建

        public static CarriageCompanyCollection Create()
        {
            return new CarriageCompanyCollection();
        }
        public static CarriageCompanyCollection Create(Carriage carriage)
        {
            return new CarriageCompanyCollection(carriage);
        }

        #endregion 静态创建

        #region ICollection 成员

        /// <summary>
        /// Returns the same object with its new ID set, or null when verification, opening the
        /// factory or the insert fails.
        /// </summary>
        public CarriageCompany Add(CarriageCompany t, out string erMsg)
        {
            erMsg = string.Empty;

            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // With a carriage set, any CarriageWayId already on t is overwritten before the
            // insert.
            if (m_Carriage != null)
            {
                t.CarriageWayId = m_Carriage.ID;
            }
            FieldCollect fields = new FieldCollect(new string[] { 
                    "Name", 
                    "Mobile", 
                    "Telephone", 
                    "Email", 
                    "Address",
                    "CarriageWayId",
                    "CompanyUrl", 
                    "Contacter",
                    "CostType", 
                    "Description", 
                    "FoundUrl",
                    "IsDefault",
                    "isUsed",
                    "IsLogisticsInsured",
                    "Sort"
                });
            FieldValueCollect values = new FieldValueCollect(new object[]{
                    t.Name,
                    t.Mobile,
                    t.Telephone,
                    t.Email,
                    t.Address,
                    t.CarriageWayId,
                    t.CompanyUrl,
                    t.Contacter,
                    t.CostType,
                    t.Description,
                    t.FoundUrl,
                    t.IsDefault,
                    t.isUsed,
                    t.IsLogisticsInsured,
                    t.Sort
                });

            long id = -1;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.FactoryError);
                return null;
            }

            try
            {
                id = Factory.Insert("F8_CarriageCompany", fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // An insert that returns zero or a negative id counts as failure: the factory is
            // closed with true and null is returned with erMsg still empty.
            if (id <= 0)
            {
                CloseFactory(true);
                return null;
            }

            CloseFactory(false);

            t.ID = id;

            return t;
        }

        public List<CarriageCompany> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dtData = null;

            if (m_Carriage != null)
            {
                // The filter is joined with " and " when a condition exists, e.g. "isUsed=1" with
                // carriage 7 becomes "isUsed=1 and CarriageWayId=7".
                condition += string.IsNullOrEmpty(condition) ? ("CarriageWayId=" + m_Carriage.ID) : (" and CarriageWayId=" + m_Carriage.ID);
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.FactoryError);
                return new List<CarriageCompany>();
            }

            try
            {
                // Only the Id column is read here; beginIndex and pageSize are passed to
                // Factory.Open unchanged.
                dtData = Factory.Open("F8_CarriageCompany", new FieldCollect(new string[] { "Id" }), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return new List<CarriageCompany>();
            }

            CloseFactory(false);

            if (dtData == null)
            {
                return new List<CarriageCompany>();
            }

            int i = 0;

            Int64[] ids = new Int64[dtData.Rows.Count];

            foreach (DataRow dr in dtData.Rows)
            {
                // An Id that does not parse becomes 0 in the array handed to
                // CarriageCompany.Create.
                ids[i++] = Shove._Convert.StrToLong(dr["Id"].ToString(), 0);
            }

            dtData.Dispose();

            return CarriageCompany.Create(ids);
        }
        /// <summary>
        /// 获取包装运费公司全部信息（JSON格式）
        /// 格式：[{ID:ID值 ,CarriageWayId:包装运费方式ID值,Name:公司名称},...]
        /// </summary>
        /// <returns>返回值</returns>
        public string AllToJSONString()
        {
            string erMsg = string.Empty;
            // Only companies with isUsed=1 are listed; the error message is discarded, so a failed
            // read also yields "[]".
            List<CarriageCompany> list = ChildrensByObject("isUsed=1", string.Empty,0, 0, out erMsg);   //获取全部包装运送方式
            if (list.Count == 0)
            {
                return "[]";
            }
            StringBuilder builder = new StringBuilder("[");
            int i = 0;
            foreach (CarriageCompany company in list)
            {
                if (i == 0) { i = 1; } else { builder.Append(","); }
                builder.Append("{");
                // Keys are written unquoted and only Name is quoted and escaped with
                // JavaScriptStringEncode, so the result is a JavaScript literal such as
                // {Id:3,CarriageWayId:7,Name:"A",IsDefault:true}.
                builder.Append("Id:").Append(company.ID).Append(",");
                builder.Append("CarriageWayId:").Append(company.CarriageWayId).Append(",");
                builder.Append("Name:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(company.Name)).Append("\",");
                builder.Append("IsDefault:").Append(company.IsDefault ? "true" : "false");
                builder.Append("}");
            }
            builder.Append("]");
            string s = builder.ToString();
            builder = null;
            return s;
        }
        public System.Data.DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dtData = null;

            if (!OpenFactory(true))
            {
                return null;
            }

            if (m_Carriage != null)
            {
                condition += string.IsNullOrEmpty(condition) ? ("CarriageWayId=" + m_Carriage.ID) : (" and CarriageWayId=" + m_Carriage.ID);
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.FactoryError);
                return null;
            }
            try
            {
                // Reads the columns listed in CarriageCompany.QueryFields and hands the table to
                // the caller as it is; the result is null on failure.
                dtData = Factory.Open("F8_CarriageCompany", new FieldCollect(CarriageCompany.QueryFields), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            CloseFactory(false);

            return dtData;
        }

        /// <summary>
        /// condition is used as given: no carriage filter is added here, and no cache entries are
        /// removed after the update.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.FactoryError);
                return false;
            }

            try
            {
                Factory.Update("F8_CarriageCompany", fields, values, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            // An empty condition removes every company, or, with a carriage set, every company of
            // that carriage, together with their costs.
            return Remove(string.Empty, out erMsg);
        }

        public bool Remove(CarriageCompany obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Removes by the object's ID, so only that company's row and its costs are deleted.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (m_Carriage != null)
            {
                // A carriage whose ID is not above zero is rejected, so the filter never reads
                // CarriageWayId=0 or a negative value.
                if (m_Carriage.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.ParameterError);
                    return false;
                }
                condition += string.IsNullOrEmpty(condition) ? ("CarriageWayId=" + m_Carriage.ID) : (" and CarriageWayId=" + m_Carriage.ID);
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SysEnumerator.OperationResult.FactoryError);
                return false;
            }

            // The matching companies are read first so that their ids are known for the cost
            // delete and the cache removal; an empty match returns true with nothing deleted.
            List<CarriageCompany> l = ChildrensByObject(condition, string.Empty,0, 0, out erMsg);

            if (l.Count == 0)
            {
                CloseFactory(false);
                return true;
            }

            StringBuilder builder = new StringBuilder();

            foreach (CarriageCompany g in l)
            {
                builder.Append("," + g.ID);
            }
            // The ids become a comma list, e.g. companies 3 and 5 give "3,5", and the cost delete
            // then uses "CarriageCompanyId in (3,5)".
            string ids = builder.ToString().TrimStart(',');
            try
            {
                // Companies are deleted before their costs, both between one open and close, so a
                // failure in either one closes with true.
                Factory.Delete("F8_CarriageCompany", condition);
                Factory.Delete("F8_CarriageCost", "CarriageCompanyId in (" + ids + ")");
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            CloseFactory(false);

            foreach (CarriageCompany c in l)
            {
                // Cache entries keyed "CarriageCompany." plus the ID are removed only after both
                // deletes succeeded.
                CacheData.Remove("CarriageCompany." + c.ID);
            }

            return true;
        }
        public int Count(string condition)
        {
            return 0;
        }
        public int BCount(string condition)
        {
            return Count(condition);
        }

        #endregion
    }
}
