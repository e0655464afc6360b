/*
 * Rebuilds derived hierarchy data in category tables and removes stale column-config rows.
 * RepairTypeParentIDList loads the Id, ParentId and ParentIDList columns of seven category tables
 * inside one transaction. It passes each table to the recursive UpdateParentIDList, which walks
 * down from the roots (ParentId=-1) and rewrites each row's stored ancestor list. Any failure in
 * any of the seven rolls back all of them. UpdateTypeLevel follows the same parent links to write
 * a Hierarchy depth, and CheckNaviColumnConfig deletes T_ColumnsConfig rows whose target column is
 * gone from T_TableColumns, without a transaction.
 */
using System;
using System.Linq;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using System.Data;

    public partial class EIMS3_Update
    {
        /// <summary>
        /// Static initializer, so the value is read from SitePublicValue.CurrentVersion once, when
        /// the class is first used, and every instance shares it.
        /// </summary>
        public static int LastVersionNo = SitePublicValue.CurrentVersion;

        public static bool update_error = false;

        /// <summary>
        /// 更新栏目父栏目ID列表
        /// </summary>
        public bool RepairTypeParentIDList()
        {
            Factory factory = new FactoryManager().factory;
            // One transaction covers all seven tables, so a failure in a later table also undoes
            // the rewrites already made to the earlier ones.
            factory.BeginTransaction();
            try
            {
                System.Data.DataTable type = factory.Open("T_ProductTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                // The table name must be set on the in-memory copy because UpdateParentIDList uses
                // type.TableName as the target of its UPDATE statements; each table below repeats
                // this.
                type.TableName = "T_ProductTypes";
                // Starts at the roots: parent "-1" with an empty list, so top-level rows end up
                // with an empty ParentIDList.
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
                type = factory.Open("T_NewsTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                type.TableName = "T_NewsTypes";
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
                type = factory.Open("T_FileTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                type.TableName = "T_FileTypes";
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
                type = factory.Open("T_LinkTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                type.TableName = "T_LinkTypes";
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
                type = factory.Open("T_OrderTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                type.TableName = "T_OrderTypes";
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
                type = factory.Open("T_ResumeTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                type.TableName = "T_ResumeTypes";
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
                type = factory.Open("T_AdvisoryTypes", new Factory.FieldCollect("Id", "ParentId", "ParentIDList"), "", "", 0, 0);
                type.TableName = "T_AdvisoryTypes";
                if (!UpdateParentIDList(factory, type, "-1", "", 0))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    return false;
                }
            }
            catch
            {
                // Any exception from Open or from the recursion lands here and rolls back the
                // changes to every table.
                factory.RollbackTranscation();
                factory.Close();
                return false;
            }
            factory.CommitTranscation();
            factory.Close();
            return true;
        }

        #region 私有方法

        /// <summary>
        /// 更新父栏目ID列表（此方法为递归方法）
        /// </summary>
        /// <param name="fctory">数据库连接</param>
        /// <param name="type">栏目表</param>
        /// <param name="parentId">当前操作父栏目ID</param>
        /// <param name="parentIdList">当前操作父栏目的父栏目ID列表（该列表中已经包含了当前操作父栏目ID）</param>
        /// <returns>bool</returns>
        private bool UpdateParentIDList(Factory fctory, System.Data.DataTable type, string parentId, string parentIdList, int level)
        {
            // Depth cap: past 20 levels of recursion the walk stops and reports success. Rows
            // deeper than that keep whatever list they had, and a parent loop in the data cannot
            // recurse forever.
            if (level > 20)
            {
                return true;
            }
            if (type == null || type.Rows.Count == 0)
            {
                return true;
            }
            DataRow[] drs;
            try
            {
                // A null, empty or "-1" parent means the roots; any other id becomes a DataTable
                // filter such as "ParentId=5".
                if (string.IsNullOrEmpty(parentId) || parentId == "-1")
                {
                    parentId = "ParentId=-1";
                }
                else
                {
                    parentId = "ParentId=" + parentId;
                }
                // Select runs on the snapshot the caller loaded, not on the database, so updates
                // made during the walk do not change which children are found.
                drs = type.Select(parentId);
                foreach (DataRow item in drs)
                {
                    // Only rows whose trimmed stored list differs are written. An UPDATE that
                    // affects no row counts as a failure, which makes the caller roll back.
                    if (item["ParentIDList"].ToString().Trim() != parentIdList)
                    {
                        if (fctory.Update(type.TableName, new Factory.FieldCollect("ParentIDList"),
                            new Factory.FieldValueCollect(parentIdList), "Id=" + item["Id"].ToString()) <= 0)
                        {
                            return false;
                        }
                    }

                    // Builds the list for this row's children by putting the row's id in front of
                    // its own list, comma-wrapped. Root 5 gives its children ",5,", and child 9 of
                    // 5 gives its children ",9,5,", so the nearest ancestor comes first.
                    if (!UpdateParentIDList(fctory, type, item["Id"].ToString(), string.IsNullOrEmpty(parentIdList) ? "," + item["Id"].ToString() + "," : "," + item["Id"].ToString() + parentIdList, level + 1))
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// 更新栏目深度列表
        /// </summary>
        private void UpdateTypeLevel(Factory factory, string typeTable, System.Data.DataTable data, string parentId, int level)
        {
            // Same depth cap as UpdateParentIDList; rows deeper than 20 levels keep their old
            // Hierarchy value.
            if (level > 20)
            {
                return;
            }
            DataRow[] drs = null;
            if (string.IsNullOrEmpty(parentId))
            {
                // Writes the level to every row under this parent in one UPDATE, then uses the
                // in-memory table to find those rows and recurse. With a start level of 1, roots
                // get 1 and their children get 2. Update results are not checked, and exceptions
                // are not caught here.
                factory.Update(typeTable, new Factory.FieldCollect("Hierarchy"), new Factory.FieldValueCollect(level), "ParentId=-1");
                drs = data.Select("ParentId=-1");
            }
            else
            {
                factory.Update(typeTable, new Factory.FieldCollect("Hierarchy"), new Factory.FieldValueCollect(level), "ParentId=" + parentId);
                drs = data.Select("ParentId=" + parentId);
            }
            foreach (DataRow item in drs)
            {
                UpdateTypeLevel(factory, typeTable, data, item["Id"].ToString(), level + 1);
            }
        }
        #endregion
       
        /// <summary>
        /// 更新栏目配置的信息表
        /// </summary>
        public bool CheckNaviColumnConfig()
        {
            Factory factory = new FactoryManager().factory;
            DataTable tbColumn = null;
            // TableId is the navigate's RelatedContent when the config Option is 'content' and its
            // RelatedType when it is 'type'. Any other option gives NULL, and those rows are
            // skipped below.
            string sql = @"select *,case when [Option]='content' then c.RelatedContent when [Option]='type' then c.RelatedType end as TableId from (
                    select a.Id,a.NavigateId,a.ColumnId,a.Option,b.RelatedContent,b.RelatedType 
                    from T_ColumnsConfig as a,T_Navigates as b
                    where a.NavigateId=b.Id
                    ) as c";
            try
            {
                tbColumn = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch
            {
                return false;
            }

            // No config rows means there is nothing to check, which counts as success.
            if (tbColumn == null || tbColumn.Rows.Count == 0)
            {
                return true;
            }
            DataTable tbColumnConfig = null;
            // There is no transaction, so rows deleted before a later failure stay deleted.
            foreach (DataRow item in tbColumn.Rows)
            {
                if (item["TableId"] == DBNull.Value)
                {
                    continue;
                }
                try
                {
                    // A config row with a resolved TableId survives only if T_TableColumns still has a
                    // column with this Id under that TableId. Otherwise the row is deleted.
                    tbColumnConfig = factory.Open("T_TableColumns", null, "TableId=" + item["TableId"].ToString() + " and Id=" + item["ColumnId"].ToString(), "", 0, 0);
                }
                catch
                {
                    factory.Close();
                    return false;
                }
                if (tbColumnConfig == null || tbColumnConfig.Rows.Count == 0)
                {
                    try
                    {
                        // Deletes by the config row's own Id, so only this one entry is removed.
                        factory.Delete("T_ColumnsConfig", "Id=" + item["Id"].ToString());
                    }
                    catch
                    {
                        factory.Close();
                        return false;
                    }
                }
            }
            factory.Close();
            return true;
        }
    }
