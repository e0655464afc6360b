/*
 * Maps one row of F8_Thread, keyed by Identify, and provides add, update, delete and paged query
 * operations on it. Add, Update and Delete each create a DBFactory and run one statement. On an
 * exception they close the factory with true, record the error and return false; otherwise they
 * close with false and return true. Create turns a DataRow into an instance with fallback values,
 * and Query pages rows through the factory and maps each one with Create.
 */
using System;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Service.Base;
using System.Data;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
namespace SolteVex.Site.Business.Others
{
    public class ThreadInfo
    {

        public string Identify
        {
            get;
            set;
        }
        public DateTime AddTime
        {
            get;
            set;
        }
        public SitePublicThread.CommandType CommandType
        {
            get;
            set;
        }
        public int CommandName
        {
            get;
            set;
        }
        public string Parameters
        {
            get;
            set;
        }
        public int RunCount
        {
            get;
            set;
        }
        public DateTime LastRunTime
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Deletes every row whose Identify matches. Single quotes in Identify are doubled and null
        /// is treated as empty, so "a'b" becomes Identify='a''b'.
        /// </summary>
        public bool Delete()
        {
            DBFactory dBFactory = DBFactory.Create(false);
            try
            {
                dBFactory.Factory.Delete("F8_Thread", "Identify='" + (Identify ?? string.Empty).Replace("'", "''") + "'");
            }
            catch (Exception ee)
            {
                dBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ee);
                return false;
            }
            dBFactory.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// Writes only RunCount, Parameters, LastRunTime and Description. Identify, AddTime and the
        /// command columns are never changed by this method.
        /// </summary>
        public bool Update()
        {
            DBFactory dBFactory = DBFactory.Create(false);
            try
            {
                dBFactory.Factory.Update("F8_Thread", new FieldCollect(new string[] { 
                    "RunCount", 
                    "Parameters", 
                    "LastRunTime", 
                    "Description"}), new FieldValueCollect(new object[] { 
                        RunCount,
                        Parameters,
                        LastRunTime,
                        Description}), "Identify='" + (Identify ?? string.Empty).Replace("'", "''") + "'");
            }
            catch (Exception ee)
            {
                dBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ee);
                return false;
            }
            dBFactory.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// AddTime is always stamped with the current time, whatever the property holds.
        /// CommandType is stored as its integer value.
        /// </summary>
        public bool Add()
        {
            DBFactory dBFactory = DBFactory.Create(false);
            try
            {
                dBFactory.Factory.Insert("F8_Thread", new FieldCollect(new string[] { 
                    "Identify", 
                    "AddTime", 
                    "CommandType", 
                    "CommandName", 
                    "RunCount", 
                    "Parameters", 
                    "LastRunTime", 
                    "Description"}), new FieldValueCollect(new object[] { 
                        Identify,
                        SitePublicFunction.FormatDateTimeToString(System.DateTime.Now),
                        (int)CommandType,
                        CommandName,
                        RunCount,
                        Parameters,
                        LastRunTime,
                        Description
                    }));
            }
            catch (Exception ee)
            {
                dBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ee);
                return false;
            }
            dBFactory.CloseFactory(false);
            return true;
        }

        //根据数据库的记录创建对象
        public static ThreadInfo Create(DataRow rowInfo)
        {
            // Columns that fail to parse fall back to defaults: AddTime becomes now, the integer
            // fields become -1, and LastRunTime becomes 1900-12-12 12:12:12. CommandType may then
            // hold -1 even if no enum member has that value.
            return new ThreadInfo
            {
                AddTime = _Convert.StrToDateTime(rowInfo["AddTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                Identify = rowInfo["Identify"].ToString(),
                CommandType = (SitePublicThread.CommandType)_Convert.StrToInt(rowInfo["CommandType"].ToString(), -1),
                CommandName = _Convert.StrToInt(rowInfo["CommandName"].ToString(), -1),
                Parameters = rowInfo["Parameters"].ToString(),
                RunCount = _Convert.StrToInt(rowInfo["RunCount"].ToString(), -1),
                LastRunTime = _Convert.StrToDateTime(rowInfo["LastRunTime"].ToString(), "1900-12-12 12:12:12"),
                Description = rowInfo["Description"].ToString()
            };
        }

        /// <summary>
        /// condition and order are passed to the factory unchanged. A query error or a null table
        /// gives an empty list, never null.
        /// </summary>
        public static List<ThreadInfo> Query(string condition, string order, int beginIndex, int pageSize)
        {
            DataTable dataTable = null;
            DBFactory dBFactory = DBFactory.Create(false);
            try
            {
                dataTable = dBFactory.Factory.Open("F8_Thread", null, condition, order, beginIndex, pageSize);
            }
            catch (Exception ee)
            {
                dBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ee);
                return new List<ThreadInfo>();
            }
            dBFactory.CloseFactory(false);
            if (dataTable == null)
                return new List<ThreadInfo>();

            List<ThreadInfo> list = new List<ThreadInfo>();

            foreach (DataRow dataRow in dataTable.Rows)
            {
                list.Add(ThreadInfo.Create(dataRow));
            }
            dataTable.Dispose();
            return list;
        }
    }


}
