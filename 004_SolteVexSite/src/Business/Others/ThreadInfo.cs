/*
 * Maps one row of the F8_Thread table, a record of a command with its type, parameters, run count
 * and last run time, to and from the database. Add assigns a fresh GUID as Identify before
 * inserting, Update and Delete locate the row by that Identify, and Create and Query build objects
 * from rows read back. Each operation opens its own DBFactory through DBFactory.Create(false), and
 * closes it with true after a failure and false after success. Exceptions are logged through
 * SitePublicFunction.RecordError, and results come back as a bool or an empty list instead of
 * being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using System.Collections.Generic;


namespace SolteVex.Site.Business.Others
{
    public class ThreadInfo
    {
        /// <summary>
        /// 线程ID
        /// </summary>
        public string Identify
        {
            get;
            set;
        }

        /// <summary>
        /// 投入时间
        /// </summary>
        public DateTime AddTime
        {
            get;
            set;
        }

        /// <summary>
        /// 操作类型
        /// </summary>
        public SitePublicThread.CommandType CommandType
        {
            get;
            set;
        }

        /// <summary>
        /// 操作名称
        /// </summary>
        public int CommandName
        {
            // Filled only by Create from a row; Add and Update never write this column.
            get;
            set;
        }

        /// <summary>
        /// 最近一次启动的参数
        /// </summary>
        public string Parameters
        {
            get;
            set;
        }

        /// <summary>
        /// 启动次数
        /// </summary>
        public int RunCount
        {
            // Create sets this to -1 when the stored value cannot be parsed.
            get;
            set;
        }

        /// <summary>
        /// 最近一次执行时间
        /// </summary>
        public DateTime LastRunTime
        {
            get;
            set;
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns>true/false</returns>
        public bool Delete()
        {
            Site.Service.Base.DBFactory dbFactory = Site.Service.Base.DBFactory.Create(false);//初始化数据库访问类实例

            // Identify is embedded in the WHERE text with each single quote doubled, and a null
            // Identify is treated as an empty string.
            try
            {
                //执行语句，删除指定的投入记录
                dbFactory.Factory.Delete("F8_Thread", "Identify='" + (this.Identify ?? string.Empty).Replace("'", "''") + "'");
            }
            catch (Exception ex)
            {
                // Every method here closes with true after a failure and false after success; the
                // exception is then logged and reported as false.
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            dbFactory.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <returns>true/false</returns>
        public bool Update()
        {
            Site.Service.Base.DBFactory dbFactory = Site.Service.Base.DBFactory.Create(false);//初始化数据库访问类实例

            // Only RunCount, Parameters, LastRunTime and Description are written, so AddTime and
            // CommandType keep their inserted values.
            try
            {
                //执行语句，更新指定的投入记录对象中的记录（启动次数，启动参数）
                dbFactory.Factory.Update("F8_Thread", new FieldCollect(new string[] { "RunCount", "Parameters", "LastRunTime", "Description" }),
                    new FieldValueCollect(new object[] { this.RunCount, this.Parameters, this.LastRunTime, this.Description }), "Identify='" + (this.Identify ?? string.Empty).Replace("'", "''") + "'");

            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            dbFactory.CloseFactory(false);
            return true;
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public ThreadInfo()
        {

        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns>true/false</returns>
        public bool Add()
        {
            // Add always replaces Identify with a new GUID, so calling it twice inserts two rows
            // and the object then refers to the second one.
            Identify = Guid.NewGuid().ToString();

            Site.Service.Base.DBFactory dbFactory = Site.Service.Base.DBFactory.Create(false);//初始化数据库访问类实例
            try
            {//插入投入记录对象
                // AddTime is stored as the current time formatted by SitePublicFunction, not as
                // the AddTime property, and CommandType is stored as its integer value.
                dbFactory.Factory.Insert("F8_Thread", new FieldCollect(new string[] { "Identify", "AddTime", "CommandType", "RunCount", "Parameters", "LastRunTime", "Description" }),
                new FieldValueCollect(new object[] { this.Identify, SitePublicFunction.FormatDateTimeToString(DateTime.Now), (int)this.CommandType, this.RunCount, this.Parameters, this.LastRunTime, this.Description }));

                // The log line is only reached after Insert returned, so a failed insert is
                // recorded through RecordError instead.
                Site.Log.RuntimeLog.Write.Info("线程插入成功,Identify:" + this.Identify + "-----dateTime:" + DateTime.Now.ToString() + "-----CommandType:" + this.CommandType + "-----Parameters:" + this.Parameters + "-----RunCount:" + this.RunCount + "-----LastRunTime:" + this.LastRunTime + "-----Description:" + this.Description);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            dbFactory.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 由数据行创建线程对象
        /// </summary>
        /// <param name="rowInfo">从F8_Thread获得数据行对象</param>
        /// <returns>投入线程记录对象</returns>
        public static ThreadInfo Create(DataRow rowInfo)
        {
            ThreadInfo info = new ThreadInfo();

            // Unparsable values fall back to defaults: AddTime to the current time, the numeric
            // fields to -1, and LastRunTime to a fixed placeholder. A row lacking one of these
            // columns makes the indexer throw, since Create has no try block.
            info.AddTime = Shove._Convert.StrToDateTime(rowInfo["AddTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));             //投入时间
            info.Identify = rowInfo["Identify"].ToString();         //投入记录GUID
            // A -1 fallback is cast straight to CommandType, which may give a value with no named
            // member.
            info.CommandType = (SitePublicThread.CommandType)Shove._Convert.StrToInt(rowInfo["CommandType"].ToString(), -1);        //操作类型
            info.CommandName = Shove._Convert.StrToInt(rowInfo["CommandName"].ToString(), -1);        //操作名称
            info.Parameters = rowInfo["Parameters"].ToString();       //最近一次投入启动时传入的参数
            info.RunCount = Shove._Convert.StrToInt(rowInfo["RunCount"].ToString(), -1);       //投入启动的次数
            info.LastRunTime = Shove._Convert.StrToDateTime(rowInfo["LastRunTime"].ToString(), "1900-12-12 12:12:12");  //投入最近一次启动时间
            info.Description = rowInfo["Description"].ToString();     //描述

            return info;
        }

        /// <summary>
        /// 查询得到投入记录对象集合
        /// </summary>
        /// <param name="condition">条件语句</param>
        /// <param name="order">排序语句</param>
        /// <param name="beginIndex">想要查询记录集的起始索引</param>
        /// <param name="pageSize">返回记录集的总数</param>
        /// <returns>投入记录对象集合</returns>
        public static List<ThreadInfo> Query(string condition, string order, int beginIndex, int pageSize)
        {
            DataTable table = null;
            Site.Service.Base.DBFactory dbFactory = Site.Service.Base.DBFactory.Create(false);

            try
            {
                // condition and order are passed through as SQL text built by the caller, and
                // beginIndex and pageSize go to Factory.Open unchanged.
                table = dbFactory.Factory.Open("F8_Thread", null, condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return new List<ThreadInfo>();
            }

            dbFactory.CloseFactory(false);

            // A failed query and a null table both give an empty list, so callers cannot tell an
            // error from no rows.
            if (table == null)
                return new List<ThreadInfo>();

            List<ThreadInfo> list = new List<ThreadInfo>();

            foreach (DataRow r in table.Rows)
            {
                list.Add(ThreadInfo.Create(r));
            }
            // The table is disposed once its rows have been copied into ThreadInfo objects.
            table.Dispose();
            return list;
        }
    }
}
