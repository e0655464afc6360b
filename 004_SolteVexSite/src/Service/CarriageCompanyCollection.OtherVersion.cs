/*
 * Manages logistics companies in F8_CarriageCompany. When a Carriage is held in m_Carriage, adds
 * set CarriageWayId to its ID, and queries and deletes are limited to that CarriageWayId. Each
 * operation opens the base factory and makes its Factory call. It then closes with true on failure
 * or false on success, and reports errors through erMsg. Object lookups read only Ids and build
 * companies via CarriageCompany.Create, while ChildrensByTable returns a DataTable of
 * CarriageCompany.QueryFields. AllToJSONString serialises the used companies for client script,
 * and Remove deletes company rows together with their F8_CarriageCost rows and evicts cached
 * "CarriageCompany.{id}" entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 提供物流公司集合
    /// </summary>
    public class CarriageCompanyCollection : Base.DBFactory, Base.ICollection<CarriageCompany>
    {
        /// <summary>
        /// Logistics method this collection belongs to; null leaves reads and deletes across all
        /// companies.
        /// </summary>
        private Carriage m_Carriage;
        /// <summary>
        /// 构造方法
        /// </summary>
        protected CarriageCompanyCollection()
        {
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="carriage"></param>
        protected CarriageCompanyCollection(Carriage carriage)
        {
            m_Carriage = carriage;
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static CarriageCompanyCollection Create()
        {
            return new CarriageCompanyCollection();
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="carriage"></param>
        /// <returns></returns>
        public static CarriageCompanyCollection Create(Carriage carriage)
        {
            return new CarriageCompanyCollection(carriage);
        }
        /// <summary>
        /// 添加物流公司
        /// </summary>
        /// <param name="t"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public CarriageCompany Add(CarriageCompany t, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd sets erMsg itself, so a failed check returns null with nothing inserted.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Scoping overrides any CarriageWayId already on t, so a collection created for method
            // 7 always inserts with CarriageWayId 7; VerifyAdd above still sees the value t came
            // with.
            if (m_Carriage != null)
            {
                t.CarriageWayId = m_Carriage.ID;
            }

            // The 15 column names line up by index with the 15 values in the next array, including
            // the lower-case "isUsed" column read from t.isUsed.
            FieldCollect fc = new FieldCollect(new string[] {
                    "Name",//string
                    "Mobile",//string
                    "Telephone",//string
                    "Email",//string
                    "Address",//string
                    "CarriageWayId",//long
                    "CompanyUrl",//string
                    "Contacter",//string
                    "CostType",//int
                    "Description",//string
                    "FoundUrl",//string
                    "IsDefault",//bool
                    "isUsed",//bool
                    "IsLogisticsInsured",//bool
                    "Sort"//int
            });
            FieldValueCollect fvc = new FieldValueCollect(new object[] {
                    t.Name,//string
                    t.Mobile,//string
                    t.Telephone,//string
                    t.Email,//string
                    t.Address,//string
                    t.CarriageWayId,//long
                    t.CompanyUrl,//string
                    t.Contacter,//string
                    t.CostType,//int
                    t.Description,//string
                    t.FoundUrl,//string
                    t.IsDefault,//bool
                    t.isUsed,//bool
                    t.IsLogisticsInsured,//bool
                    t.Sort//int
            });

            long num = -1;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                num = Factory.Insert("F8_CarriageCompany", fc, fvc);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }

            // A non-positive insert result closes with true and returns null with erMsg left
            // empty.
            if (num <= 0)
            {
                this.CloseFactory(true);
                return null;
            }
            this.CloseFactory(false);

            // The new row id is written back onto t, which is returned.
            t.ID = num;
            return t;
        }
        /// <summary>
        /// 根据条件返回物流公司集合
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public List<CarriageCompany> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_Carriage != null)
            {
                // Example: "isUsed=1" with method ID 3 becomes "isUsed=1 and CarriageWayId=3"; an
                // empty condition becomes "CarriageWayId=3".
                condition += string.IsNullOrEmpty(condition) ? "CarriageWayId=" + m_Carriage.ID : " and CarriageWayId=" + m_Carriage.ID;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<CarriageCompany>();
            }
            try
            {
                FieldCollect fc = new FieldCollect(new string[] { "Id" });
                // Only Id is read; beginIndex and pageSize pass through, and AllToJSONString and
                // Remove pass 0 and 0 to get every match.
                dt = Factory.Open("F8_CarriageCompany", fc, condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return new List<CarriageCompany>();
            }
            this.CloseFactory(false);

            if (dt == null)
            {
                return new List<CarriageCompany>();
            }

            int index = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow dr in dt.Rows)
            {
                // An Id that cannot be parsed becomes 0 instead of throwing.
                ids[index++] = Shove._Convert.StrToLong(dr["Id"].ToString(), 0);
            }
            dt.Dispose();

            return CarriageCompany.Create(ids);
        }

        public string AllToJSONString()
        {
            string msg = string.Empty;
            // Only companies with isUsed=1 are listed, further limited to m_Carriage when scoped;
            // a lookup error is dropped here and comes out as "[]".
            List<CarriageCompany> list = ChildrensByObject("isUsed=1", string.Empty, 0, 0, out msg);

            if (list.Count == 0)
            {
                return "[]";
            }

            StringBuilder sb = new StringBuilder("[");

            // k marks the first element, so a comma goes before every later element and never
            // trails the last one.
            int k = 0;
            foreach(CarriageCompany cc in list)
            {
                if (k == 0)
                {
                    k = 1;
                }
                else
                {
                    sb.Append(",");
                }

                sb.Append("{");
                // Example: company 4 of method 2 named Express and set as default gives
                // {Id:4,CarriageWayId:2,Name:"Express",IsDefault:true}; keys are unquoted and only
                // Name is quoted, escaped with JavaScriptStringEncode.
                sb.Append("Id:").Append(cc.ID).Append(",");
                sb.Append("CarriageWayId:").Append(cc.CarriageWayId).Append(",");
                sb.Append("Name:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(cc.Name)).Append("\",");
                sb.Append("IsDefault:").Append(cc.IsDefault ? "true" : "false");
                sb.Append("}");
            }

            sb.Append("]");

            string res = sb.ToString();
            sb = null;

            return res;
        }
        /// <summary>
        /// 根据条件返回物流公司集合表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (!OpenFactory(true))
            {
                return null;
            }
            if (m_Carriage != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "CarriageWayId=" + m_Carriage.ID : " and CarriageWayId=" + m_Carriage.ID;
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Unlike ChildrensByObject, this reads every column in CarriageCompany.QueryFields
                // and always asks for all matching rows with 0 and 0; null is returned on failure.
                FieldCollect fc = new FieldCollect(CarriageCompany.QueryFields);
                dt = Factory.Open("F8_CarriageCompany", fc, condition, string.Empty, 0, 0);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }

            this.CloseFactory(false);
            return dt;
        }
        /// <summary>
        /// 更新物流公司
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="values"></param>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!base.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The caller's condition is used as given; no CarriageWayId scoping is added.
                Factory.Update("F8_CarriageCompany", fields, values, condition);
            }
            catch (Exception exception)
            {
                base.CloseFactory(true);
                erMsg = exception.Message;
                SitePublicFunction.RecordError(exception);
                return false;
            }
            base.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 删除物流公司
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition matches every company, or all of m_Carriage's companies when
            // scoped.
            return Remove(string.Empty, out erMsg);
        }
        /// <summary>
        /// 删除物流公司
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(CarriageCompany obj, out string erMsg)
        {
            erMsg = string.Empty;
            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_Carriage != null)
            {
                // A scoped collection whose method has no positive ID fails with the site message
                // for 100002 before any database work.
                if (m_Carriage.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(100002);
                    return false;
                }
                // The lookup below appends the same clause again, giving for method 3
                // "CarriageWayId=3 and CarriageWayId=3", which selects the same rows as the delete
                // condition.
                condition += string.IsNullOrEmpty(condition) ? "CarriageWayId=" + m_Carriage.ID : " and CarriageWayId=" + m_Carriage.ID;

            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            List<CarriageCompany> cs = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

            // When nothing matches, the factory is closed with false and success is reported
            // without any delete, so the id list below is never empty.
            if (cs.Count == 0)
            {
                this.CloseFactory(false);
                return true;
            }

            StringBuilder sb = new StringBuilder();
            foreach (CarriageCompany cc in cs)
            {
                sb.Append(",").Append(cc.ID);
            }

            // Example: companies 4 and 9 give ",4,9", trimmed to "4,9", which becomes
            // "CarriageCompanyId in (4,9)" for the cost rows.
            string ids = sb.ToString().TrimStart(new char[] { ',' });

            try
            {
                // Company rows are deleted by the same condition used for the lookup, then their
                // cost rows by the collected ids; an exception in either call closes the factory
                // with true.
                Factory.Delete("F8_CarriageCompany", condition);
                Factory.Delete("F8_CarriageCost", "CarriageCompanyId in ("+ids+")");
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }

            this.CloseFactory(false);

            foreach (CarriageCompany cc in cs)
            {
                // Cache entries are evicted only after the deletes close with success, using the
                // ids gathered beforehand.
                Cache.CacheData.Remove("CarriageCompany." + cc.ID);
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
    }
}
