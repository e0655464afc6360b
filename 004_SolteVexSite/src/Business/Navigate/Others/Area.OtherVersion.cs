/*
 * Loads area rows (Id, Name, Name_en, City_Id) into Area objects: one row by id, from an existing
 * DataRow, or as a paged list for a condition the caller builds. Both constructors copy the static
 * TableID into the base and then pass a row to Init, which is the single place where columns
 * become properties. Public creation goes through ServiceFactoryCreator instead of the protected
 * constructors. ChildrensByObject reaches rows through its own DBFactory and the table name found
 * for TableID.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System.Data;

namespace SolteVex.Site.Business.Navigate.Others
{
    public class Area : SolteVex.Site.Service.Base.Service
    {

        #region 对象属性

        /// <summary>
        /// Shared by every instance. Both constructors copy it into base.TableID, and
        /// ChildrensByObject and the id-list Create methods pass it to find the table.
        /// </summary>
        public static long TableID=150;
        /// <summary>
        /// Columns read on every load. Init reads each one by name, so a column added here also
        /// needs a line in Init.
        /// </summary>
        public static string[] QueryFields = new string[] { 
            "ID",
            "Name",
            "Name_en",
            "City_Id"
        };

        public long City_Id { get; set; }
        private string _Name = string.Empty;
        public string Name
        {
            get
            {
                // Any ID below 1, such as the -1 that Init sets for a null row, shows the
                // placeholder text instead of the stored name.
                if (this.ID < 1)
                {
                    return "未知";
                }
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }
        public string Name_en { get; set; }

        #endregion

        #region 构造函数
        protected Area(long id)
        {
            base.TableID = Area.TableID;
            // A non-positive id skips the query, so no row is loaded.
            if (id <= 0)
            {
                return;
            }
            if (!this.OpenFactory(false))
            {
                return;
            }
            DataTable dt = null;
            try
            {
                // For id 7 the condition is Id=7. Only the first returned row is used below.
                dt = Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(Area.QueryFields), "Id=" + id, "", 0, 0);
            }
            catch (Exception e)
            {
                // On failure the factory is closed with true, the error is recorded and the object
                // comes back without a row. The success path closes with false.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            this.CloseFactory(false);
            if ((dt == null) || (dt.Rows.Count == 0))
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                return;
            }

            this.Init(dt.Rows[0]);
            dt.Dispose();

        }

        protected Area(DataRow rowInfo)
        {
            base.TableID = Area.TableID;
            this.Init(rowInfo);
        }
        #endregion

        #region public method

        public static Area Create(long id)
        {
            return ServiceFactoryCreator.Create<Area>(id, 50000);
        }
        public new static Area Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Area>(rowInfo, 50000);
        }

        /// <summary>
        /// Same call as Create(long[]). Both load the whole id list through ServiceFactoryCreator
        /// with QueryFields.
        /// </summary>
        public static List<Area> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<Area, Area>(Area.TableID, ids, Area.QueryFields);
        }

        public static List<Area> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<Area, Area>(Area.TableID, ids, Area.QueryFields);
        }
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);

            this.Name = rowInfo["Name"].ToString();

            this.Name_en = rowInfo["Name_en"].ToString();

            // City_Id falls back to -1, while Id falls back to 0, when the text does not convert.
            this.City_Id = Shove._Convert.StrToLong(rowInfo["City_Id"].ToString(), -1);
        }

        /// <summary>
        /// Reads the requested page of matching rows in the given order. The table name is looked
        /// up through TableID.
        /// </summary>
        public static List<Area> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            List<Area> infos = new List<Area>();
            DataTable dt = null;
            DBFactory f = DBFactory.Create(false);
            SolteVex.Site.Business.Navigate.Base.Table t = SolteVex.Site.Business.Navigate.Base.Table.Create(TableID);
            try
            {
                // The condition and order strings reach the query as given, so callers quote and
                // escape any values themselves, as WXUsersCollection does with Replace.
                dt = f.Factory.Open(t.Name, new Shove.DatabaseFactory.Factory.FieldCollect(Area.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                f.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return infos;
            }
            f.CloseFactory(false);
            if (dt == null)
            {
                return infos;
            }

            foreach (DataRow drTemp in dt.Rows)
            {
                // Each row is wrapped through Create(DataRow), so list items pass through
                // ServiceFactoryCreator like single loads. A query error or a null table gives an
                // empty list, not null.
                infos.Add(Area.Create(drTemp));
            }
            dt.Dispose();

            return infos;
        }
        #endregion
    }
}
