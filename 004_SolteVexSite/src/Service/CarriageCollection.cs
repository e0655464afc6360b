/*
 * Stores and removes logistics methods in the F8_CarriageWay table. When a parent Carriage is held
 * in m_Carriage, lookups and deletes are limited to rows whose ParentId equals that parent's ID.
 * Each database operation opens the factory from the base class and makes its Factory call. It
 * then closes the factory with true on any failure path and false on success, and reports problems
 * through the erMsg out parameter instead of throwing. Lookups read only Ids and build the
 * Carriage objects through Carriage.Create. Removal first refuses if a matched method has children
 * of its own. Otherwise it deletes each matched method's companies through
 * CarriageCompanyCollection, deletes the rows and evicts the cached "Carriage.{id}" entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 物流集合类
    /// </summary>
    public class CarriageCollection : Base.DBFactory, Base.ICollection<Carriage>
    {
        /// <summary>
        /// Parent whose children this collection stands for; when null, lookups and deletes run
        /// over the whole table with no ParentId clause.
        /// </summary>
        private Carriage m_Carriage;

        /// <summary>
        /// 构造方法
        /// </summary>
        protected CarriageCollection()
        {
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="carriage"></param>
        protected CarriageCollection(Carriage carriage)
        {
            m_Carriage = carriage;
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static CarriageCollection Create()
        {
            return new CarriageCollection();
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="carriage"></param>
        /// <returns></returns>
        public static CarriageCollection Create(Carriage carriage)
        {
            return new CarriageCollection(carriage);
        }
        /// <summary>
        /// 添加物流
        /// </summary>
        /// <param name="t"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public Carriage Add(Carriage t, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd fills erMsg itself, so a failed check returns null with that message and
            // nothing is written to the database.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Field names here and values in the next array are matched by position, so a new
            // column must be added at the same index in both arrays.
            FieldCollect fc = new FieldCollect(new string[] {
                    "Name",//string
                    "ParentId",//long
                    "CooperationNo",//string
                    "Description",//string
                    "IsUsed",//bool
                    "IsDefault",//bool
                    "Sort"//int
            });
            FieldValueCollect fvc = new FieldValueCollect(new object[] {
                    t.Name,//string
                    t.ParentId,//long
                    t.CooperationNo,//string
                    t.Description,//string
                    t.IsUsed,//bool
                    t.IsDefault,//bool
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
                // The result is taken as the new row's id: it is written onto t below, and a value
                // of 0 or less is treated as failure.
                num = Factory.Insert("F8_CarriageWay", fc, fvc);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }

            // A non-positive result closes with true and returns null but leaves erMsg empty, so a
            // caller sees null without a message in this case.
            if (num <= 0)
            {
                this.CloseFactory(true);
                return null;
            }
            this.CloseFactory(false);

            // The generated id is written back onto the object that was passed in, and that same
            // object is returned.
            t.ID = num;
            return t;
        }
        /// <summary>
        /// 根据条件返回物流表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public List<Carriage> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_Carriage != null)
            {
                // Example: condition "IsUsed=1" with parent ID 5 becomes "IsUsed=1 and
                // ParentId=5"; an empty condition becomes just "ParentId=5".
                condition += string.IsNullOrEmpty(condition) ? "ParentId=" + m_Carriage.ID : " and ParentId=" + m_Carriage.ID;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<Carriage>();
            }
            try
            {
                FieldCollect fc = new FieldCollect(new string[] { "Id" });
                // Only the Id column is read; beginIndex and pageSize are passed straight through,
                // and Remove passes 0 and 0 to fetch every match.
                dt = Factory.Open("F8_CarriageWay", fc, condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return new List<Carriage>();
            }
            this.CloseFactory(false);

            if (dt == null)
            {
                return new List<Carriage>();
            }

            int index = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow dr in dt.Rows)
            {
                // An Id that cannot be parsed becomes 0 instead of throwing.
                ids[index++] = Shove._Convert.StrToLong(dr["Id"].ToString(), 0);
            }
            dt.Dispose();

            return Carriage.Create(ids);
        }
        /// <summary>
        /// 删除物流
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition matches every method, or every child of m_Carriage when the
            // collection is scoped.
            return Remove(string.Empty, out erMsg);
        }
        /// <summary>
        /// 删除物流方式
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(Carriage obj, out string erMsg)
        {
            erMsg = string.Empty;
            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            // Matches are fetched before anything is deleted, because their ids are needed for the
            // child check, the company cleanup and the cache eviction after the delete.
            List<Carriage> cs = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
            
            try
            {
                foreach (Carriage c in cs)
                {
                    // If any matched method has children of its own, nothing is deleted and the
                    // call fails with a message asking for the child methods to be deleted first.
                    if (c.Childrens.Count > 0)
                    {
                        this.CloseFactory(true);
                        erMsg = "请先删除子物流方式！";
                        return false;
                    }
                }

                foreach(Carriage c in cs)
                {
                    // Each method's companies, and through that collection their cost rows, are
                    // removed before the method rows; the bool result is not checked, and erMsg is
                    // overwritten each time.
                    CarriageCompanyCollection.Create(c).Remove(string.Empty, out erMsg);
                }

                // The methods are deleted with the caller's condition, limited by ParentId to the
                // parent's children in the same way as the lookup.
                if (m_Carriage != null)
                {
                    condition += string.IsNullOrEmpty(condition) ? "ParentId=" + m_Carriage.ID : " and ParentId=" + m_Carriage.ID;
                }
                Factory.Delete("F8_CarriageWay", condition);
            }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }

            this.CloseFactory(false);

            foreach (Carriage c in cs)
            {
                // Cache entries are dropped only after the delete has closed with success, using
                // the ids gathered before the rows were removed.
                Cache.CacheData.Remove("Carriage." + c.ID);
            }

            return true;
        }
        /// <summary>
        /// 更新物流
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
                // Fields, values and condition come straight from the caller; no ParentId scoping
                // from m_Carriage is added here.
                Factory.Update("F8_CarriageWay", fields, values, condition);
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
