/*
 * Loads, saves and rebuilds admin permission records in the T_BPower table, where each row ties a
 * user or group id (told apart by IdType "U" or "G") to a permission point. Instances come from a
 * single id, a DataRow or an id array through the Create overloads, which all fill fields through
 * Init, and RuleInfo lazily resolves the permission point the row refers to. Add and Update write
 * the same six columns back. ResetUserRule rebuilds the table from the remote user and group lists
 * returned by GetUsersId, copying each group's permissions onto its member users. Each database
 * method opens a factory, runs its statements and then calls CloseFactory(true) on its failure
 * paths and CloseFactory(false) on success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Shove;

using SolteVex.Site.Service.Base;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 系统级权限
    /// </summary>
    public class Rule : DBFactory
    {
        #region 变量声明

        #region 静态变量

        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string TableName = "T_BPower";

        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[]{ 
                                                    "Id",
                                                    "UserId",
                                                    "PowerId",
                                                    "Type",
                                                    "ParentId",
                                                    "IdType",
                                                    "BelongGroup" };
        #endregion

        /// <summary>
        /// 权限ID
        /// </summary>
        public long ID
        {
            get;
            set;
        }

        /// <summary>
        /// 管理员ID
        /// </summary>
        public long AdminUserID
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at -1 and keeps that value unless Init reads an "U" row, so group rows and new
        /// instances carry -1 into the BelongGroup column on Add or Update.
        /// </summary>
        private long _BelongGroupID = -1;
        /// <summary>
        /// 所属组ID
        /// </summary>
        public long BelongGroupID
        {
            get { return _BelongGroupID; }
            set { _BelongGroupID = value; }
        }

        /// <summary>
        /// 用户ID类型(U:管理员ID,G:管理组ID)
        /// </summary>
        public string IDType
        {
            get;
            set;
        }

        /// <summary>
        /// 管理员权限点ID
        /// </summary>
        public long RuleInfoId
        {
            get;
            set;
        }

        /// <summary>
        /// Caches the resolved permission point; it is built on first read and never cleared, so
        /// later changes to Type, ParentId or RuleInfoId do not affect it.
        /// </summary>
        private IRuleItem _RuleInfo = null;
        /// <summary>
        /// 实体 Model
        /// </summary>
        public IRuleItem RuleInfo
        {
            get
            {
                if (_RuleInfo != null) return _RuleInfo;
                // Only the exact string "system" selects RuleSystem; any other value, including
                // null, goes to RuleNavigate.
                if (Type == "system")
                {
                    _RuleInfo = RuleSystem.Create(RuleInfoId);
                }
                else
                {
                    // ParentId is -1 when Init could not parse it, so both missing and zero
                    // parents take the single-argument overload.
                    if (ParentId <= 0)
                    {
                        _RuleInfo = RuleNavigate.Create(RuleInfoId);
                    }
                    else
                    {
                        _RuleInfo = RuleNavigate.Create(ParentId, RuleInfoId);
                    }
                }

                return _RuleInfo;
            }
        }

        /// <summary>
        /// 行数据类型
        /// </summary>
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// 父节点ID
        /// </summary>
        public long ParentId
        {
            get;
            set;
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        protected Rule(long id)
        {
            // A non-positive id or a factory that fails to open marks the instance as not found
            // with ID = -1.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dtTemp = null;

            try
            {
                dtTemp = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id.ToString(), string.Empty);
            }
            catch (Exception ex)
            {
                // On a query exception ID keeps its default of 0, not -1.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            CloseFactory(false);

            // An id with no matching row leaves every field at its default, so ID is 0 here as
            // well.
            if (dtTemp == null || dtTemp.Rows.Count < 1)
            {
                if (dtTemp != null) dtTemp.Dispose();
                return;
            }

            Init(dtTemp.Rows[0]);
            dtTemp.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo"></param>
        protected Rule(DataRow rowInfo)
        {
            Init(rowInfo);
        }

        /// <summary>
        /// 创建类型
        /// </summary>        
        /// <param name="id"></param>
        /// <returns></returns>
        public static Rule Create(long id)
        {
            return new Rule(id);
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static Rule Create(DataRow rowInfo)
        {
            return new Rule(rowInfo);
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<Rule> Create(long[] ids)
        {
            List<Rule> rRetLst = new List<Rule>();
            // Returns an empty list without touching the database; a null array would throw on the
            // Length check.
            if (ids.Length == 0) return rRetLst;

            DataTable dtTemp = null;
            StringBuilder sbsqlTemp = new StringBuilder();
            // Builds a leading-comma list that is trimmed below, e.g. ids {3, 7} give ",3,7" and
            // the filter "Id in (3,7)".
            foreach (long l in ids) sbsqlTemp.Append(",").Append(l);
            DBFactory dbTemp = DBFactory.Create(false);

            try
            {
                dtTemp = dbTemp.Factory.Open(TableName, new FieldCollect(QueryFields), "Id in (" + sbsqlTemp.ToString().TrimStart(new char[] { ',' }) + ")", string.Empty);
            }
            catch (Exception ex)
            {
                dbTemp.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return rRetLst;
            }

            dbTemp.CloseFactory(false);

            // Ids with no row are simply absent from the result, so the list can be shorter than
            // ids and follows the table's row order, not the input order.
            if (dtTemp == null) return rRetLst;
            foreach (DataRow dr in dtTemp.Rows)
            {
                // Each row goes through the DataRow constructor, so no further database access
                // happens per item.
                rRetLst.Add(Create(dr));
            }
            dtTemp.Dispose();

            return rRetLst;
        }

        /// <summary>
        /// 初始化此实例资源数据
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // A null row marks the instance as not found with ID = -1.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            IDType = rowInfo["IdType"].ToString();
            // For "U" rows both UserId and BelongGroup are read, with 0 for unparsable values; for
            // "G" only UserId is read, and any other IdType leaves AdminUserID at 0.
            if (IDType == "U")
            {
                AdminUserID = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
                BelongGroupID = _Convert.StrToLong(rowInfo["BelongGroup"].ToString(), 0);

            }
            else if (IDType == "G")
            {
                AdminUserID = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            }
            RuleInfoId = _Convert.StrToLong(rowInfo["PowerId"].ToString(), 0);
            // Unlike the other columns, an unparsable ParentId becomes -1, which RuleInfo treats
            // as having no parent.
            ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
            return;
        }
        #endregion

        #region 操作方法
        /// <summary>
        /// 添加权限
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Fails before any database access when verification rejects the data.
            if (!VerifyUpdate(out erMsg)) return false;

            FieldCollect fields = new FieldCollect(new string[]{
                                                    "UserId",
                                                    "PowerId",
                                                    "Type",
                                                    "ParentId",
                                                    "IdType",
                                                    "BelongGroup"});

            FieldValueCollect fvs = new FieldValueCollect(new object[]{
                                                    AdminUserID,
                                                    RuleInfoId,
                                                    Type,
                                                    ParentId,
                                                    IDType,
                                                    BelongGroupID});

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }


            try
            {
                // Insert returns the new record id, which is stored in ID; a value below 1 is
                // treated as a failed insert.
                ID = Factory.Insert(TableName, fields, fvs);
                if (ID < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }

            // On success ID holds the new record id, so a later Update on this instance targets
            // that row.
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 修改权限
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Writes the same six columns as Add, so the instance must hold every value, not only
            // the changed ones.
            if (!VerifyUpdate(out erMsg)) return false;


            FieldCollect fields = new FieldCollect(new string[]{
                                                    "UserId",
                                                    "PowerId",
                                                    "Type",
                                                    "ParentId",
                                                    "IdType",
                                                    "BelongGroup"});

            FieldValueCollect fvs = new FieldValueCollect(new object[]{
                                                    AdminUserID,
                                                    RuleInfoId,
                                                    Type,
                                                    ParentId,
                                                    IDType,
                                                    BelongGroupID});


            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Fewer than one affected row counts as failure, e.g. an instance with ID -1 or 0
                // matches no record.
                if (Factory.Update(TableName, fields, fvs, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }

            CloseFactory(false);

            return true;
        }


        /// <summary>
        /// 修改验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool VerifyUpdate(out string erMsg)
        {
            // Accepts every instance and returns an empty message.
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 添加验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool VerifyAdd(out string erMsg)
        {
            // Accepts every instance and returns an empty message.
            erMsg = string.Empty;
            return true;
        }

        #endregion

        /// <summary>
        /// 更新管理员角色权限
        /// </summary>
        /// <returns></returns>
        public static bool ResetUserRule()
        {

            // GetUsersId returns null when either remote temp table cannot be refreshed or the
            // query fails. Null ends the reset with false, and an empty table leads to the else
            // branch, which deletes every record.
            DataTable dt = GetUsersId();
            // dtPower is a snapshot of every permission row taken before any deletion, so group
            // permissions can still be copied after the deletes below.
            DataTable dtPower = null;
            DBFactory dBFactory = DBFactory.Create(true);
            try
            {
                dtPower = dBFactory.Factory.ExecuteQuery("select * from " + Rule.TableName);
            }
            catch (Exception ex)
            {
                dBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.SysError(ex);
                return false;
            }

            try
            {
                // A table with rows goes through the rebuild; null or empty goes to the else
                // branch.
                if (dt != null && dt.Rows.Count > 0)
                {
                    string sUserids = string.Empty, sGroupIds = string.Empty, delSql = string.Empty;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // IdType is compared case-insensitively and trimmed; rows with any other
                        // IdType are ignored, e.g. users 5 and 6 with group 2 give sUserids "5,6"
                        // and sGroupIds "2".
                        if (dr["IdType"].ToString().ToLower().Trim() == "u")
                            sUserids += (sUserids == "" ? dr["id"].ToString() : "," + dr["id"].ToString());
                        else if (dr["IdType"].ToString().ToLower().Trim() == "g")
                            sGroupIds += (sGroupIds == "" ? dr["id"].ToString() : "," + dr["id"].ToString());
                    }
                    // Runs only when both lists are non-empty; with the example above it deletes
                    // rows whose UserId is neither 5, 6 nor 2.
                    if (!string.IsNullOrEmpty(sUserids) && !string.IsNullOrEmpty(sGroupIds))
                    {
                        delSql = string.Format("delete from {0} where {1} and {2}", Rule.TableName, (string.IsNullOrEmpty(sUserids) ? "" : " UserId not in (" + sUserids + ")"), (string.IsNullOrEmpty(sGroupIds) ? "" : "UserId not in (" + sGroupIds + ")"));
                        dBFactory.Factory.ExecuteNonQuery(delSql);
                    }

                    if (sGroupIds.Trim() != "")
                    {
                        // Picks the users whose GroupId is one of the listed groups, e.g. user 5
                        // in group 2.
                        DataRow[] rows = dt.Select("groupid in (" + sGroupIds + ")");
                        string ids = "";
                        foreach (DataRow dr in rows)
                        {
                            ids += string.IsNullOrEmpty(ids) ? dr["id"].ToString() : " , " + dr["id"].ToString();
                        }
                        // Removes only rows with BelongGroup > 0 for those users, so their own
                        // directly assigned rows (BelongGroup 0 or -1) stay.
                        if (!string.IsNullOrEmpty(ids))
                            dBFactory.Factory.ExecuteNonQuery(string.Format("delete from {0} where UserId in ({1}) and BelongGroup>0", Rule.TableName, ids));
                    }

                    // With no permission rows at all there is nothing to copy, and the method ends
                    // as a success.
                    if (dtPower == null || dtPower.Rows.Count <= 0)
                    {
                        dBFactory.CloseFactory(false);
                        return true;
                    }

                    // For each group, every member user gets a copy of every permission row the
                    // group holds in the snapshot, e.g. a group with 3 permission rows and 2
                    // members gives 6 inserts.
                    foreach (DataRow dr in dt.Select("IdType='G' or IdType='g'"))
                    {
                        string groupId = dr["id"].ToString();
                        DataRow[] rows = dt.Select("( IdType='U' or IdType='u' ) and GroupId='" + groupId + "'");
                        DataRow[] powerRows = dtPower.Select("userId='" + groupId + "' and ( IdType='G' or IdType='g' )");

                        foreach (DataRow dr1 in rows)
                        {
                            foreach (DataRow dr2 in powerRows)
                            {

                                // Copies are stored as "U" rows with BelongGroup set to the group
                                // id, which is what the earlier BelongGroup > 0 delete matches on
                                // the next reset.
                                long id = dBFactory.Factory.Insert(Rule.TableName,
                                                        new FieldCollect(new string[]{
                                                        "UserId",
                                                        "PowerId",
                                                        "Type",
                                                        "ParentId",
                                                        "IdType",
                                                        "BelongGroup"}),
                                                        new FieldValueCollect(new object[]{
                                                        dr1["Id"].ToString(),
                                                        dr2["PowerId"].ToString(),
                                                        dr2["Type"].ToString(),
                                                        dr2["ParentId"].ToString(),
                                                        "U",
                                                        dr["Id"].ToString()}));

                                // A single failed insert ends the reset with CloseFactory(true)
                                // and false, skipping the remaining copies.
                                if (id <= 0)
                                {
                                    dBFactory.CloseFactory(true);
                                    return false;
                                }
                            }
                        }

                    }

                    // Removes every row whose UserId equals SitePublicValue.SiteId.
                    dBFactory.Factory.Delete(Rule.TableName, "UserId=" + SitePublicValue.SiteId.ToString());

                }
                else
                {
                    // Null means the remote data could not be loaded, so nothing is deleted; an
                    // empty but non-null table deletes every row.
                    if (dt == null)
                    {
                        dBFactory.CloseFactory(true);
                        return false;
                    }

                    dBFactory.Factory.ExecuteNonQuery("delete from " + Rule.TableName);
                }
            }
            catch (Exception ex)
            {
                dBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            finally
            {
                // Disposal runs on every exit from this try block, including the early returns
                // inside it.
                if (dt != null) dt.Dispose();
                if (dtPower != null) dtPower.Dispose();
            }

            dBFactory.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 获取所有用户和管理组Id
        /// </summary>
        /// <returns></returns>
        public static DataTable GetUsersId()
        {
            DataTable dtTemp = null;
            string erMsg = string.Empty;
            #region Temp

            // Both remote temp tables are refreshed in order before querying; if either fails the
            // method returns null and the error message is not passed on.
            if (!AdminUser.GetRemoteTempData(out erMsg)) return null;
            if (!AdminUserGroup.GetRemoteTempData(out erMsg)) return null;


            #endregion

            // The UNION ALL puts users and groups in one table of Id, Name, IdType and GroupId;
            // group rows have a null GroupId, and user and group ids share the Id column, so only
            // IdType tells them apart.
            string sql = "SELECT [Id], [Name], 'U' as IdType, group_id as GroupId FROM " + CloudTempTableName.T_TempImpowerUser.ToString() + " UNION ALL " +
                "SELECT [Id], [Name], 'G' as IdType, NULL as GroupId FROM " + CloudTempTableName.T_TempSiteUserGroup.ToString();
            DBFactory dbTemp = DBFactory.Create(false);

            try
            {
                // The SQL goes through SitePublicFunction.ConvertSqlForDbs before it is executed.
                dtTemp = dbTemp.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception ex)
            {
                // A query failure returns null, which ResetUserRule treats as a failure.
                dbTemp.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }

            dbTemp.CloseFactory(false);

            // A null result becomes an empty table with the same four columns, so callers see an
            // empty table, not null, and ResetUserRule then deletes every row.
            if (dtTemp == null)
            {
                dtTemp = new DataTable();
                dtTemp.Columns.Add(new DataColumn("Id", System.Type.GetType("System.Int64")));
                dtTemp.Columns.Add(new DataColumn("Name", System.Type.GetType("System.String")));
                dtTemp.Columns.Add(new DataColumn("IdType", System.Type.GetType("System.String")));
                dtTemp.Columns.Add(new DataColumn("GroupId", System.Type.GetType("System.Int64")));
                dtTemp.AcceptChanges();
            }

            return dtTemp;

        }
    }
}
