/*
 * Wraps one row of the cloud-synced T_TempAppList table (TableID 153) as a Service with an app
 * name, creation time, owner and user count. The id constructor checks through TableFactory that
 * the table exists; if it does not, it has SynCloudData fetch the app list before reading the row
 * by Id. The DataRow constructor maps a row already in hand. Both constructors are protected, so
 * callers use the static Create methods, which go through ServiceFactoryCreator. Count and
 * QueryByObject each open their own DBFactory and query the table by its literal name.
 */
using System.Collections.Generic;
using System;
using SolteVex.Site.Business.Navigate.Field;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Others
{
	public partial class AppList : SolteVex.Site.Service.Base.Service
	{
		/// <summary>
		/// Assigned to base.TableID by both constructors, passed to the batch creators and used by
		/// TableFactory for the existence check.
		/// </summary>
		public static long TableID = 153;
		/// <summary>
		/// Init reads each of these columns by name, so every column mapped there must stay in this
		/// list or the DataRow indexer throws.
		/// </summary>
		public static string[] QueryFields = new string[] 
		{ 
			"ID",
			"appname",
            "createtime",
            "ownerid",
			"usercount"
		};


		public string AppName { get; set; }
		public DateTime CreateTime { get; set; }
		public long OwnerId { get; set; }
		public long UserCount { get; set; }

        protected AppList(long id)
        {
            base.TableID = TableID;

            // An id of 0 or below skips the database, so no field is set.
            if (id <= 0)
            {
                return;
            }

            //打开数据工厂
            if (!OpenFactory(false))
            {
                return;
            }

            DataTable dataTable = null;
            try
            {
                // On a site where the temporary table does not exist yet, the first id lookup
                // triggers the cloud sync; if the sync fails, the fields stay unset.
                if (!TableFactory.Create((int)TableID).Exist())
                {
                    SynCloudData synData = SynCloudData.Create(SitePublicValue.SiteId);

                    if (!synData.GetAppList())
                    {
                        return;
                    }
                }

                // The numeric id is concatenated into the Id condition.
                dataTable = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);

                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            // No table or no matching row means the record was not found; the instance keeps its
            // default fields.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
                return;
            }

            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }


        /// <summary>
        /// 构建集合实例（读表）
        /// </summary>
        /// <param name="rowInfo"></param>
        protected AppList(DataRow rowInfo)
        {
            base.TableID = TableID;

            Init(rowInfo);
        }

        /// <summary>
        /// 构建实例
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static AppList Create(long id)
        {
            // The value 50000 is passed to ServiceFactoryCreator unchanged.
            return ServiceFactoryCreator.Create<AppList>(id, 50000);
        }

        /// <summary>
        /// 构建实例
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static AppList Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<AppList>(rowInfo, 50000);
        }

		/// <summary>
		/// 构建内容模型集合
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		public static List<AppList> CreateGeneral(long[] ids)
		{
			// Makes the same call as Create(long[]).
			return ServiceFactoryCreator.Create<AppList, AppList>(TableID, ids, QueryFields);
		}

		/// <summary>
		/// 构建数据内容集合
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
        public static List<AppList> Create(long[] ids)
		{
			return ServiceFactoryCreator.Create<AppList, AppList>(TableID, ids, QueryFields);
		}

		/// <summary>
		/// 获取总数
		/// </summary>
		/// <param name="codition"></param>
		/// <returns></returns>
		public static long Count(string codition)
		{
			string erMsg = string.Empty;
			DBFactory db = DBFactory.Create(false);
			long count = 0;
			try
			{
				// On success the count is kept and returned after CloseFactory(false) runs.
				count = db.Factory.GetRowCount("T_TempAppList", codition);
			}
			catch (Exception ex)
			{
				db.CloseFactory(true);
				erMsg = ex.Message;

				SitePublicFunction.RecordError(ex);
			}
			db.CloseFactory(false);
			return count;
		}

		#region 函数处理

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
		{
			// A null row leaves every field at its default.
			if (rowInfo == null)
			{
				return;
			}

			// An unparsable Id becomes 0, while ownerid and usercount fall back to -1; for
			// example, an empty usercount cell gives UserCount -1.
			ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
			AppName = rowInfo["appname"].ToString();
			// Convert.ToDateTime throws FormatException for text that is not a date, including the
			// empty string from a DBNull cell, and the exception leaves Init.
			CreateTime = Convert.ToDateTime(rowInfo["createtime"].ToString());
			OwnerId = Shove._Convert.StrToLong(rowInfo["ownerid"].ToString(), -1);
			UserCount = Shove._Convert.StrToLong(rowInfo["usercount"].ToString(), -1);
		}

        /// <summary>
        /// 根据原GetListData函数重新定义
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static List<AppList> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
            // The method always returns a list, never null: it is empty after an exception (erMsg
            // then holds its message) or when Open returns null.
            erMsg = string.Empty;

            DataTable dataList = null;
			List<AppList> list = new List<AppList>();


			DBFactory db = DBFactory.Create(false);

			try
			{
                // beginIndex and pageSize go straight to the factory; unlike the id constructor,
                // this path attempts no cloud sync when the table is missing.
                dataList = db.Factory.Open("T_TempAppList", new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);

			}
			catch (Exception ex)
			{
				db.CloseFactory(true);

				erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);

				return list;
			}
			db.CloseFactory(false);

			if (dataList == null)
			{
				return list;
			}

			foreach (DataRow row in dataList.Rows)
			{
				// Each row goes through Create(DataRow), so it passes through
				// ServiceFactoryCreator as a single-id lookup does.
				list.Add(AppList.Create(row));
			}
			return list;
		}
		#endregion
    } 
}
