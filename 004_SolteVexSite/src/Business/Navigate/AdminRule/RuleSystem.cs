/*
 * Maps rows of T_BPList to RuleSystem objects and lets the base Service check them before an add
 * or an update. A record can be built by Id through a single-row read, from a DataRow, or in bulk
 * through QueryByObject. Each route goes through Init, which copies the columns listed in
 * QueryFields. ID -1 marks an object built from an Id below 1 or from a null row.
 */
using System;
using System.Data;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Public;
using System.Collections.Generic;
using static Shove.DatabaseFactory.Factory;


namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 系统规则配置
    /// </summary>
    public class RuleSystem : SolteVex.Site.Service.Base.Service,IRuleItem
    {
        /// <summary>
        /// Both constructors also assign this to base.TableName, so base-class operations use the
        /// same table.
        /// </summary>
        public static readonly string TableName = "T_BPList";

        /// <summary>
        /// 查询字段列
        /// </summary>
        public static string[] QueryFields = new string[] { 
				"Id","PowerName", "Description", "Order"
				,"Type", "ParentId"};

        /// <summary>
        /// 系统规则名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 系统规则描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 系统规则排列号
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 此配置类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 父级规则
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">系统规则id</param>
        protected RuleSystem(long id)
        {
            base.TableName = TableName;
            // No query is made for ids of 0 or less.
            if (id < 1)
            {
                this.ID = -1;
                return;
            }
            DataTable dtValue = null;
            try
            {
                // The read goes through the instance's own Factory with an exact Id filter. If it
                // throws, the exception is logged and the object stays unfilled.
                dtValue = this.Factory.Open(TableName, new FieldCollect(RuleSystem.QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            // An empty or null result leaves Name, Description and the numeric fields at their
            // type defaults, not at -1.
            if (dtValue == null || dtValue.Rows.Count == 0)
            {
                if (dtValue != null) dtValue.Dispose();
                return;
            }
            // The first row fills the object, and then the table is released.
            this.Init(dtValue.Rows[0]);
            dtValue.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">DataRow对象</param>
        protected RuleSystem(DataRow rowInfo)
        {
            base.TableName = TableName;
            this.Init(rowInfo);
        }

        /// <summary>
        /// 根据ID创建一个RuleSystem对像
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns>返回规则对象</returns>
        public static IRuleItem Create(long id)
        {
            return new RuleSystem(id);
        }

        /// <summary>
        /// 根椐一个DataRow对象创建一个RuleSystem对象 
        /// </summary>
        /// <param name="rowInfo">一个DataRow对象</param>
        /// <returns>返回规则对象</returns>
        public static RuleSystem Create(DataRow rowInfo)
        {
            return new RuleSystem(rowInfo);
        }

        /// <summary>
        /// A null row gives ID -1. Otherwise each numeric column is converted with -1 as the
        /// default argument; for example, an Order cell holding non-numeric text gives Order -1.
        /// </summary>
        protected void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            this.Name = rowInfo["PowerName"].ToString();
            this.Description = rowInfo["Description"].ToString();
            this.Order = Shove._Convert.StrToInt(rowInfo["Order"].ToString(), -1);
            this.Type = Shove._Convert.StrToInt(rowInfo["Type"].ToString(), -1);
            this.ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
        }

        /// <summary>
        /// 增加一个新对象的数据验证
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功,false失败</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            // Adding has no checks here, so it always reports success with an empty message.
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 修改字段方法
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功,false失败</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Updates are refused for ids below 1, which includes the -1 that marks an unloaded
            // object. erMsg stays empty in that case.
            if (this.ID < 1)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Reads a page of rules that match a raw condition and order through a new DBFactory. On
        /// error it logs, returns the text in erMsg and returns an empty list; a null result also
        /// gives an empty list.
        /// </summary>
        public static List<RuleSystem> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable value = null;
            List<RuleSystem> list = new List<RuleSystem>();
            DBFactory df = DBFactory.Create(false);
            try
            {
                value = df.Factory.Open(TableName, new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (System.Exception ex)
            {
                // The failed factory is closed with true, the successful one with false.
                df.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return list;
            }
            df.CloseFactory(false);
            if (value == null)
            {
                return list;
            }
            // Each row goes through the DataRow overload of Create, so building the list makes no
            // further queries.
            foreach (DataRow dr in value.Rows)
            {
                list.Add(Create(dr));
            }
            return list;
        }
    }
}
