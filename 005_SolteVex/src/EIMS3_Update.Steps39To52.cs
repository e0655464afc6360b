/*
 * Migrates a site database from schema step 39 to step 52, with one public method for each step
 * pair. The steps that change data work in this order: they add columns through AddFields, then
 * open a Shove database factory and begin a transaction. Inside it they create missing tables and
 * seed or backfill rows, commit, and only then call SetSiteVersion with a "label,step" string. A
 * false from AddFields, or an exception the method catches, sets the shared update_error flag and
 * returns before SetSiteVersion, so the recorded version stays at the last step that finished.
 * Several steps only record a new version, and none of the methods read version_old or
 * version_new.
 */
using System;
using System.Data;
using Shove;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business;
    public partial class EIMS3_Update
    {
        #region==============================================================

        #region 更新 3.2.6 的   更新的时候每个update 都新加一个事物出来！

        /// <summary>
        /// Adds region, administrator and site-info columns to t_options and NavigateId to both
        /// order tables, then loads the province, city and area tables and links orders and order
        /// details to navigation entries.
        /// </summary>
        public void Update39_40(int version_old, int version_new)
        {
            //如果 新增列失败了，就提示更新失败，不更新数据 

            //区域 t_options
            if (!AddFields("t_options", "Site_province_id", " INTEGER")
                    || !AddFields("t_options", "Site_city_id", " INTEGER")
                     || !AddFields("t_options", "Site_area_id", " INTEGER")
                //管理员信息
                     || !AddFields("t_options", "ManagerName", " NVARCHAR(50)")
                     || !AddFields("t_options", "ManagerSex", " BOOLEAN")
                     || !AddFields("t_options", "ManagerEimsId", " NVARCHAR(50)")
                     || !AddFields("t_options", "ManagerMobile", " NVARCHAR(50)")
                     || !AddFields("t_options", "ManagerPhone", " NVARCHAR(50)")
                     || !AddFields("t_options", "ManagerHomeAddress", " NVARCHAR(256)")
                     || !AddFields("t_options", "ManagerPostCode", " NVARCHAR(50)")
                     || !AddFields("t_options", "ManagerEmail", " NVARCHAR(256)")
                     || !AddFields("t_options", "EmailSTMPHost", " NVARCHAR(256)")
                //网站信息
                     || !AddFields("t_options", "SiteName", " NVARCHAR(512)")
                     || !AddFields("t_options", "SiteUrl", " NVARCHAR(256)")
                     || !AddFields("t_options", "ICPNum", " NVARCHAR(256)")
                     || !AddFields("t_options", "SiteType", " NVARCHAR(20)")
                     || !AddFields("t_options", "ManagerFax", " NVARCHAR(20)")
                     || !AddFields("T_OrderDetails", "NavigateId", " INTEGER")
                     || !AddFields("T_Orders", "NavigateId", " INTEGER")
                    )
            {
                // Reached when any AddFields call returns false. The || chain stops at the first
                // false, so later columns are not attempted. Columns already added stay, because
                // no transaction exists yet to undo them. Returning here skips SetSiteVersion.
                update_error = true;
                return;
            }

            // The factory is created only after every column exists, so everything from here to
            // the commit is one transaction that the catch block rolls back as a whole.
            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();

                // Each lookup table is created and filled together, and only when it is missing,
                // so running this step again does not insert its records a second time.
                if (!TableExists("T_System_Areas"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_System_Areas);
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_System_Areas);
                }

                if (!TableExists("T_System_Citys"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_System_Citys);
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_System_Citys);
                }
                if (!TableExists("T_System_Provinces"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_System_Provinces);
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_System_Provinces);
                }



                //数据库表配置的 update
                dal.ExecuteNonQuery("update T_TableColumns set ColumnEditType='关联数据',ColumnInitValue='<Relation><NavID>10000</NavID><TypeIDList></TypeIDList><ContentWay>4</ContentWay><ContentList></ContentList><MultSelect>false</MultSelect><Text>绑定栏目:自动获取当前栏目,绑定所有类别,只能单选</Text></Relation>' where ColumnName='TypeId' and TableId <> 8");
                // Both T_TableColumns updates switch a column's editor to '关联数据' with an XML
                // relation setting. TypeId on every table except TableId 8 gets ContentWay 4 with
                // single select. RelatedProductIds on TableId 17 gets ContentWay 6 with multiple
                // select.
                dal.ExecuteNonQuery("update T_TableColumns set ColumnEditType='关联数据',ColumnInitValue='<Relation><NavID>10000</NavID><TypeIDList></TypeIDList><ContentWay>6</ContentWay><ContentList></ContentList><MultSelect>true</MultSelect><Text>绑定栏目:自动获取当前栏目,绑定所有类别下的内容,可以多选</Text></Relation>' where ColumnName='RelatedProductIds' and TableId = 17");

                // Only the first T_Navigates row with TypeId 7 is used; when there is none, all
                // the order linking below is skipped and the transaction still commits.
                DataTable dt_tem = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=7", "", 0, 1);
                if (dt_tem != null && dt_tem.Rows.Count != 0)
                {
                    string order_nav_id = dt_tem.Rows[0]["Id"].ToString();
                    // No where clause limits this update, so every existing order is pointed at
                    // that one navigation entry.
                    dal.ExecuteNonQuery("update T_Orders set NavigateId =" + order_nav_id + "");

                    // Adds a child navigation entry named '订单明细' with TypeId 10 under the order
                    // entry, copying its Order value and setting RelatedContent to 14.
                    dal.Insert("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("Name", "TypeId", "isShow", "Order", "ParentId", "RelatedContent")
                        , new Shove.DatabaseFactory.Factory.FieldValueCollect("订单明细", 10, 1, dt_tem.Rows[0]["Order"].ToString(), order_nav_id, 14));

                    // The id is read back by TypeId rather than taken from the Insert result; the
                    // first TypeId 10 row returned becomes the NavigateId of every order detail.
                    dt_tem = dal.ExecuteQuery("select id from T_Navigates where TypeId = 10");
                    if (dt_tem != null && dt_tem.Rows.Count > 0)
                    {
                        order_nav_id = dt_tem.Rows[0]["Id"].ToString();
                        dal.ExecuteNonQuery("update T_OrderDetails set NavigateId =" + order_nav_id + "");
                    }
                }

                dal.CommitTranscation();

                // SetSiteVersion sits inside the try after the commit, so it runs only when the
                // whole transaction succeeded; the string pairs the label 3.2.6 with step 40.
                SetSiteVersion("3.2.6,40");
            }
            catch
            {
                // Any exception from table creation, seeding or linking undoes all of it, while
                // the columns from AddFields remain and the version is unchanged.
                dal.RollbackTranscation();
                update_error = true;
            }
            finally
            {
                // Close runs on every path out of the try, including after a rollback.
                dal.Close();
            }
        }

        /// <summary>
        /// Changes no data; it only records label 3.2.7 at step 41.
        /// </summary>
        public void Update40_41(int version_old, int version_new)
        {
            SetSiteVersion("3.2.7,41");
        }



        /// <summary>
        /// Adds TypeId and ClientIp to the job, link, order and resume tables and creates a type
        /// table for each. It then gives every navigation entry that owns such rows a default type,
        /// so the existing rows get a TypeId.
        /// </summary>
        public void Update41_42(int version_old, int version_new)
        {
            // T_Jobs is created first, on its own connection and outside any transaction, because
            // the AddFields calls below add columns to it.
            Shove.DatabaseFactory.Factory dal_ddl = new Shove.DatabaseFactory.FactoryManager().factory;
            if (!TableExists("T_Jobs"))
            {
                dal_ddl.ExecuteNonQuery(EIMS3_BUpdateTableSql.Create_T_Job_Table_Is_False);
            }
            // This connection is closed before AddFields runs and is not reused for the
            // transaction further down.
            dal_ddl.Close();

            //-------------数据修改的
            if (
                 //第一步--添加列
                     !AddFields("T_Jobs", "TypeId", " INTEGER")
                     || !AddFields("T_Jobs", "ClientIp", " NVARCHAR(50)")


                    || !AddFields("T_Links", "TypeId", " INTEGER")
                     || !AddFields("T_Links", "ClientIp", " NVARCHAR(50)")

                     || !AddFields("T_Orders", "TypeId", " INTEGER")
                     || !AddFields("T_Orders", "ClientIp", " NVARCHAR(50)")

                     || !AddFields("T_Resumes", "TypeId", " INTEGER")
                     || !AddFields("T_Resumes", "ClientIp", " NVARCHAR(50)")

                    )
            {
                // As in step 40, a false from any AddFields call stops the chain and ends the step
                // with the version unchanged.
                update_error = true;
                return;
            }
            //第二部--添加数据

            //快速留言模块 SQLite T_ReceiveList

            //4. 网站链接 SQLite 的 T_LinkTypes
            //8. 网站订单 SQLite 的 T_OrderTypes
            //17. 网站招聘 SQLite  的 T_JobTypes
            //14. 网站简历 SQLite  的 T_ResumeTypes
            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();


                // The five tables are created only if absent, so a repeated run skips them.
                // T_ReceiveList is created here, but no rows are moved into it in this step.
                if (!TableExists("T_JobTypes"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_JobTypes_Table);
                }
                if (!TableExists("T_LinkTypes"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_LinkTypes_Table);
                }
                if (!TableExists("T_ResumeTypes"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_ResumeTypes_Table);
                }
                if (!TableExists("T_OrderTypes"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_OrderTypes_Table);
                }
                if (!TableExists("T_ReceiveList"))
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.Create_T_ReceiveList_Table);
                }
               
                // Each seed script below is guarded by a lookup of one row it adds; if that row is
                // found, the whole script is skipped rather than partly applied.
                DataTable dt_tem = dal.Open("T_NavigateTypes", null, "Id=6 and TypeTable=29", "", 0, 0);
                if (dt_tem == null || dt_tem.Rows.Count == 0)
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_NavigateTypes328);
                }

                //数据库表配置的 update'
                dt_tem = dal.Open("T_Tables", null, "Id=27 and [Name]='T_ResumeTypes'", "", 0, 0);
                if (dt_tem == null || dt_tem.Rows.Count == 0)
                {

                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_Tables328);
                }

                dt_tem = dal.Open("T_TableColumns", null, "Id=27 and [ColumnName]='Name'", "", 0, 0);
                if (dt_tem == null || dt_tem.Rows.Count == 0)
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns328);
                }

                // Unlike the seeds above, this script has no row guard and runs whenever
                // T_Navigates exists.
                if (TableExists("T_Navigates"))
                {
                    dal.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_Navigates);
                }
                DataTable temDt = null;
                //数据的更新  
                #region 网站链接
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=6", "", 0, 1);
                // Link backfill runs only when a navigation entry of TypeId 6 exists and
                // T_LinkTypes is still empty. Once any link type row exists, the whole block is
                // skipped on later runs.
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtLinkTypes = dal.Open("T_LinkTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtLinkTypes.Rows.Count == 0)
                    {

                        // Every distinct NavigateId used by existing links gets its own type row.
                        DataTable dt_Links = dal.ExecuteQuery("select DISTINCT NavigateId from T_Links ");
                        if (dt_Links != null && dt_Links.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Links.Rows.Count; i++)
                            {
                                // Each navigation entry is looked up again in T_LinkTypes before
                                // inserting, so one that already has a type row is skipped.
                                DataTable dtLinkTypesTemp = dal.Open("T_LinkTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Links.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtLinkTypesTemp == null || dtLinkTypesTemp.Rows.Count == 0)
                                {
                                    // The new type row has ParentId -1, the name '网站链接' and isShow
                                    // 1. The value Insert returns is cast to int and written as
                                    // TypeId on all links of that entry. For example, links under
                                    // NavigateId 5 and 12 produce two type rows, say ids 1 and 2,
                                    // and those links get TypeId 1 and 2 respectively.
                                    int ii = (int)dal.Insert("T_LinkTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Links.Rows[i]["NavigateId"].ToString(), "-1", "网站链接", "1"));
                                    dal.ExecuteNonQuery("update T_Links set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Links.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 网站订单
                // Order backfill follows the same rules as links, keyed on navigation TypeId 7 and
                // T_OrderTypes, with the default name '网站订单'.
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=7", "", 0, 1);
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtOrderTypes = dal.Open("T_OrderTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtOrderTypes.Rows.Count == 0)
                    {

                        DataTable dt_Orders = dal.ExecuteQuery("select DISTINCT NavigateId from T_Orders ");
                        if (dt_Orders != null && dt_Orders.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Orders.Rows.Count; i++)
                            {
                                DataTable dtOrderTypesTemp = dal.Open("T_OrderTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Orders.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtOrderTypesTemp == null || dtOrderTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_OrderTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Orders.Rows[i]["NavigateId"].ToString(), "-1", "网站订单", "1"));
                                    // As with links, every order under the navigation entry takes
                                    // the new type id.
                                    dal.ExecuteNonQuery("update T_Orders set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Orders.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 网站招聘
                // Job backfill follows the same rules, keyed on navigation TypeId 8 and
                // T_JobTypes, with the default name '网站招聘'.
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=8", "", 0, 1);
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtJobTypes = dal.Open("T_JobTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtJobTypes.Rows.Count == 0)
                    {

                        DataTable dt_Jobs = dal.ExecuteQuery("select DISTINCT NavigateId from T_Jobs ");
                        if (dt_Jobs != null && dt_Jobs.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Jobs.Rows.Count; i++)
                            {
                                DataTable dtJobTypesTemp = dal.Open("T_JobTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Jobs.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtJobTypesTemp == null || dtJobTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_JobTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Jobs.Rows[i]["NavigateId"].ToString(), "-1", "网站招聘", "1"));
                                    dal.ExecuteNonQuery("update T_Jobs set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Jobs.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 网站简历
                // Resume backfill follows the same rules, keyed on navigation TypeId 9 and
                // T_ResumeTypes, with the default name '网站简历'.
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=9", "", 0, 1);
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtResumeTypes = dal.Open("T_ResumeTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtResumeTypes.Rows.Count == 0)
                    {

                        DataTable dt_Resumes = dal.ExecuteQuery("select DISTINCT NavigateId from T_Resumes ");
                        if (dt_Resumes != null && dt_Resumes.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Resumes.Rows.Count; i++)
                            {
                                DataTable dtResumeTypesTemp = dal.Open("T_ResumeTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Resumes.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtResumeTypesTemp == null || dtResumeTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_ResumeTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Resumes.Rows[i]["NavigateId"].ToString(), "-1", "网站简历", "1"));
                                    dal.ExecuteNonQuery("update T_Resumes set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Resumes.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion

                // The commit covers the table creation, the seed scripts and all four backfills;
                // the version is written only after it succeeds.
                dal.CommitTranscation();
                SetSiteVersion("3.2.8,42");
            }
            catch (Exception e)
            {
                // A failure anywhere in the transaction rolls back the type tables and backfills
                // together, while the T_Jobs table and the added columns remain.
                dal.RollbackTranscation();
                update_error = true;
                return ;
            }
            finally
            {
                dal.Close();
            }

        }


        /// <summary>
        /// Adds isMitOrder to T_ProductTypes, makes sure T_Jobs exists and seeds column settings
        /// for TableId 26. It then repeats the four type backfills and rewrites the table
        /// configuration for navigation types 6 to 9.
        /// </summary>
        public void Update42_43(int version_old, int version_new)
        {

            if (!AddFields("T_ProductTypes", "isMitOrder", " BOOLEAN"))
            {
                update_error = true;
                return;
            }

            // T_Jobs creation gets its own connection with try/finally here, so the connection is
            // closed even when creation fails.
            Shove.DatabaseFactory.Factory dal_ddl = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                if (!TableExists("T_Jobs"))
                {
                    dal_ddl.ExecuteNonQuery(EIMS3_BUpdateTableSql.Create_T_Job_Table_Is_False);
                }
            }
            catch (Exception ex)
            {
                // A T_Jobs failure ends the step before any data changes; the isMitOrder column
                // added above is kept.
                update_error = true;
                return; ;
            }
            finally
            {
                dal_ddl.Close();
            }

            //-------------数据修改的
            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();

                // The 329 column settings are loaded only when TableId 26 has no TypeId column
                // entry yet.
                DataTable dt_tem = dal.Open("T_TableColumns", null, "TableId=26 and ColumnName='TypeId'", "", 0, 0);
                if (dt_tem == null || dt_tem.Rows.Count == 0)
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns329);
                }
                DataTable temDt = null;
                //数据的更新  
                #region 网站链接
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=6", "", 0, 1);
                // The same four backfills as in step 42 run again with the same guards; any type
                // table step 42 already filled makes its block do nothing here.
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtLinkTypes = dal.Open("T_LinkTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtLinkTypes.Rows.Count == 0)
                    {

                        DataTable dt_Links = dal.ExecuteQuery("select DISTINCT NavigateId from T_Links ");
                        if (dt_Links != null && dt_Links.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Links.Rows.Count; i++)
                            {
                                DataTable dtLinkTypesTemp = dal.Open("T_LinkTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Links.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtLinkTypesTemp == null || dtLinkTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_LinkTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Links.Rows[i]["NavigateId"].ToString(), "-1", "网站链接", "1"));
                                    dal.ExecuteNonQuery("update T_Links set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Links.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 网站订单
                // Same order backfill as in step 42, skipped when T_OrderTypes already has rows.
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=7", "", 0, 1);
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtOrderTypes = dal.Open("T_OrderTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtOrderTypes.Rows.Count == 0)
                    {

                        DataTable dt_Orders = dal.ExecuteQuery("select DISTINCT NavigateId from T_Orders ");
                        if (dt_Orders != null && dt_Orders.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Orders.Rows.Count; i++)
                            {
                                DataTable dtOrderTypesTemp = dal.Open("T_OrderTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Orders.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtOrderTypesTemp == null || dtOrderTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_OrderTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Orders.Rows[i]["NavigateId"].ToString(), "-1", "网站订单", "1"));
                                    dal.ExecuteNonQuery("update T_Orders set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Orders.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 网站招聘
                // Same job backfill as in step 42, skipped when T_JobTypes already has rows.
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=8", "", 0, 1);
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtJobTypes = dal.Open("T_JobTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtJobTypes.Rows.Count == 0)
                    {

                        DataTable dt_Jobs = dal.ExecuteQuery("select DISTINCT NavigateId from T_Jobs ");
                        if (dt_Jobs != null && dt_Jobs.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Jobs.Rows.Count; i++)
                            {
                                DataTable dtJobTypesTemp = dal.Open("T_JobTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Jobs.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtJobTypesTemp == null || dtJobTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_JobTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Jobs.Rows[i]["NavigateId"].ToString(), "-1", "网站招聘", "1"));
                                    dal.ExecuteNonQuery("update T_Jobs set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Jobs.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 网站简历
                // Same resume backfill as in step 42, skipped when T_ResumeTypes already has rows.
                temDt = dal.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "TypeId=9", "", 0, 1);
                if (temDt != null && temDt.Rows.Count != 0)
                {
                    DataTable dtResumeTypes = dal.Open("T_ResumeTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "", "", 0, 0);
                    if (dtResumeTypes.Rows.Count == 0)
                    {

                        DataTable dt_Resumes = dal.ExecuteQuery("select DISTINCT NavigateId from T_Resumes ");
                        if (dt_Resumes != null && dt_Resumes.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_Resumes.Rows.Count; i++)
                            {
                                DataTable dtResumeTypesTemp = dal.Open("T_ResumeTypes", new Shove.DatabaseFactory.Factory.FieldCollect("*"), "NavigateId=" + dt_Resumes.Rows[i]["NavigateId"].ToString(), "", 0, 0);
                                if (dtResumeTypesTemp == null || dtResumeTypesTemp.Rows.Count == 0)
                                {
                                    int ii = (int)dal.Insert("T_ResumeTypes", new Shove.DatabaseFactory.Factory.FieldCollect("NavigateId", "ParentId", "Name", "isShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(dt_Resumes.Rows[i]["NavigateId"].ToString(), "-1", "网站简历", "1"));
                                    dal.ExecuteNonQuery("update T_Resumes set TypeId =" + ii.ToString() + " where NavigateId=" + dt_Resumes.Rows[i]["NavigateId"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion

                dal.CommitTranscation();

                // write_tableconfig runs after the commit, once with true and once with false for
                // each navigation TypeId 6, 7, 8 and 9, always with -3 as the last argument.
                write_tableconfig(true, 6, -3);
                write_tableconfig(false, 6, -3);
                write_tableconfig(true, 7, -3);
                write_tableconfig(false, 7, -3);
                write_tableconfig(true, 8, -3);
                write_tableconfig(false, 8, -3);
                write_tableconfig(true, 9, -3);
                write_tableconfig(false, 9, -3);

                // The version is recorded only after all eight configuration writes return.
                SetSiteVersion("3.2.9,43");
            }
            catch (Exception e)
            {
                dal.RollbackTranscation();
                update_error = true;
                return;
            }
            finally
            {
                dal.Close();
            }

        }

        #region 3.2.10 -> 3.2.10.1

        /// <summary>
        /// Records step 44 but keeps the label 3.2.9 used by the previous step.
        /// </summary>
        public void Update43_44(int version_old, int version_new)
        {
            SetSiteVersion("3.2.9,44");
        }
        #endregion

        /// <summary>
        /// Applies one of two T_Jobs scripts, depending on whether the table exists, then changes
        /// the column alias '产品名称:' on TableId 18 to '类别名称：'.
        /// </summary>
        public void Update44_45(int version_old, int version_new)
        {
            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();
                if (TableExists("T_Jobs"))
                {
                    try
                    {
                        // For an existing T_Jobs, errors from this script are swallowed, so a
                        // failure here neither rolls back the transaction nor sets update_error.
                        dal.ExecuteNonQuery(EIMS3_BUpdateTableSql.Create_T_Job_Table_Is_True);
                    }
                    catch { }
                }
                else
                {
                    // When T_Jobs is missing, an error from this script reaches the outer catch
                    // and the step fails.
                    dal.ExecuteNonQuery(EIMS3_BUpdateTableSql.Create_T_Job_Table_Is_False);
                }

                // T_ColumnsConfig must be updated first. Its subquery finds rows by joining on
                // T_TableColumns.ColumnAliasName='产品名称:', which the next statement changes, so
                // swapping the two would leave T_ColumnsConfig untouched.
                dal.ExecuteNonQuery("UPDATE T_ColumnsConfig set ColumnAliasName='类别名称：' where id in (SELECT a.id from T_ColumnsConfig a INNER JOIN T_TableColumns b on a.ColumnId=b.id  where b.TableId=18 and b.ColumnAliasName='产品名称:' and a.ColumnAliasName='产品名称:');");
                dal.ExecuteNonQuery("UPDATE T_TableColumns set ColumnAliasName='类别名称：' WHERE TableId=18 and ColumnAliasName='产品名称:'");

                dal.CommitTranscation();

            }
            catch
            {
                dal.RollbackTranscation();
                update_error = true;
                return;
            }
            finally
            {
                dal.Close();
            }
            // SetSiteVersion is after the finally and is reached only when no exception occurred,
            // because the catch returns.
            SetSiteVersion("3.2.10,45");
        }

        /// <summary>
        /// Adds reply columns and comment-permission flags to the news and product comment and type
        /// tables, then adds ReplyContent to T_NewsComments through a script when it is missing.
        /// </summary>
        public void Update45_46(int version_old, int version_new)
        {
            if (!AddFields("T_NewsComments", "ReplyDateTime", " TIMESTAMP")
|| !AddFields("T_ProductComments", "ReplyContent", " NVARCHAR(1000)")
|| !AddFields("T_ProductComments", "ReplyDateTime", " TIMESTAMP")
|| !AddFields("T_NewsTypes", "isAllowComments", " BOOLEAN")
|| !AddFields("T_ProductTypes", "isAllowComments", " BOOLEAN")
|| !AddFields("T_NewsTypes", "isAllowReplyComments", " BOOLEAN")
|| !AddFields("T_ProductTypes", "isAllowReplyComments", " BOOLEAN")
           )
            {
                update_error = true;
                return;
            }

            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();
                // BackLogic is given the same factory that holds the open transaction, so its
                // check goes through that connection.
                var back = new BackLogic(dal, true);
                string exec_sql = string.Empty;
                // A non-empty exec_sql from the check is treated as failure. insertOrUpdate46 runs
                // only when the check reports ReplyContent as absent; it adds that column itself.
                bool exist = back.ExistsTableColumn("T_NewsComments", "ReplyContent", out exec_sql);
                if (!string.IsNullOrEmpty(exec_sql))
                {
                    dal.RollbackTranscation();
                    update_error = true;
                    return;
                }
                if (!exist)
                {
                    dal.ExecuteNonQuery(EIMS3_BUpdateTableSql.insertOrUpdate46);
                }
                dal.CommitTranscation();
            }
            catch
            {
                dal.RollbackTranscation();
                update_error = true;
                return;
            }
            finally
            {
                dal.Close();
            }
            // Reached only after a successful commit, since every failure path above returns
            // first.
            SetSiteVersion("3.2.11,46");
        }
        /// <summary>
        /// Version-only step, label 3.2.12 at step 47.
        /// </summary>
        public void Update46_47(int version_old, int version_new)
        {
            SetSiteVersion("3.2.12,47");
        }
        /// <summary>
        /// Clears the company and site information fields of t_options to empty strings and sets
        /// IsReadOnly to 0 on every column of TableId 20.
        /// </summary>
        public void Update47_48(int version_old, int version_new)
        {
            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();
                // Only the row with id 1 is cleared; other t_options rows keep their values.
                dal.ExecuteNonQuery("update t_options set CompanyName = '',Telephone = '',Fax ='',Title='',PostCode ='',Address='', CompanyIntro='',Keywords='',Description='',ICPNum='',SiteName='',SiteUrl='' where id =1");
                dal.ExecuteNonQuery("update T_TableColumns set IsReadOnly=0 where TableId=20");
                dal.CommitTranscation();
            }
            catch
            {
                dal.RollbackTranscation();
                update_error = true;
                return;
            }
            finally
            {
                dal.Close();
            }
            // Reached only when the commit succeeded, because the catch returns first.
            SetSiteVersion("3.2.13,48");
        }

        #region 版本更新 48-49
        /// <summary>
        /// T_OrderDetails 添加 F1到F10
        /// </summary>
        /// <param name="version_old"></param>
        /// <param name="version_new"></param>
        public void Update48_49(int version_old, int version_new)
        {
            // Seventeen columns are added in order, and the chain stops at the first false, so
            // columns after a failing one are not attempted. ProductName, Numbers and Price are
            // added as INTEGER and F1 to F10 as NVARCHAR(100). The T_Links column name is passed
            // in square brackets.
            if (!AddFields("T_OrderDetails", "ProductName", " INTEGER")
  || !AddFields("T_OrderDetails", "Numbers", " INTEGER")
|| !AddFields("T_OrderDetails", "Price", " INTEGER")
|| !AddFields("T_OrderDetails", "F1", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F2", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F3", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F4", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F5", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F6", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F7", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F8", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F9", " NVARCHAR(100)")
|| !AddFields("T_OrderDetails", "F10", " NVARCHAR(100)")
|| !AddFields("T_ProductTypes", "isEncryption", " BOOLEAN")
|| !AddFields("T_ProductTypes", "setEncryption", " NVARCHAR(50)")
|| !AddFields("T_Products", "setEncryption", " NVARCHAR(50)")
|| !AddFields("T_Links", "[DateTime]", " TIMESTAMP")
    )
            {
                update_error = true;
                return;
            }

            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();
                // The Password column of TableId 20 gets isShow NULL and IsReadOnly 0; step 48 had
                // already set IsReadOnly 0 for that whole table.
                dal.ExecuteNonQuery("UPDATE T_TableColumns set isShow=NULL,IsReadOnly=0 where TableId=20 and ColumnName='Password'");

                var back = new BackLogic(dal, true);
                string exec_sql = string.Empty;
                // Here the check is on the table T_EimsToHtml: the 3214 column settings are loaded
                // only when that table is absent, and a non-empty exec_sql again counts as
                // failure.
                bool exist = back.ExistsTable("T_EimsToHtml", out exec_sql);
                if (!string.IsNullOrEmpty(exec_sql))
                {
                    dal.RollbackTranscation();
                    // This method closes the connection by hand on each path instead of in a
                    // finally block, so every early return must call Close itself.
                    dal.Close();
                    update_error = true;
                    return;
                }
                if (!exist)
                {
                    dal.ExecuteQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3214);
                }
                dal.CommitTranscation();
                dal.Close();
            }
            catch
            {
                dal.RollbackTranscation();
                dal.Close();
                update_error = true;
                return;
            }
            // writesys_tableconfig runs after the connection is closed and outside the
            // transaction, and the version is set only after it returns.
            writesys_tableconfig("content", 14, -101);
            SetSiteVersion("3.2.14,49");
        }

        /// <summary>
        /// 外部填写针对 产品进入编辑页面后预览选项卡的 URL 地址设置
        /// T_ProductTypes超级表新增列 
        /// </summary>
        /// <param name="version_old"></param>
        /// <param name="version_new"></param>
        public void Update49_50(int version_old, int version_new)
        {
           
            // Same check-then-script pattern as step 49: the 3215 script runs only when
            // T_ProductTypes lacks AuditBrowsePage, and it is run with ExecuteNonQuery rather than
            // ExecuteQuery.
            Shove.DatabaseFactory.Factory dal = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                dal.BeginTransaction();

                var back = new BackLogic(dal, true);
                string exec_sql = string.Empty;
                bool exist = back.ExistsTableColumn("T_ProductTypes", "AuditBrowsePage", out exec_sql);
                if (!string.IsNullOrEmpty(exec_sql))
                {
                    dal.RollbackTranscation();
                    dal.Close();
                    update_error = true;
                    return;
                }
                if (!exist)
                {
                    dal.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3215);
                }
                dal.CommitTranscation();
                dal.Close();
            }
            catch
            {
                dal.RollbackTranscation();
                dal.Close();
                update_error = true;
                return;
            }

            // Reached only when the transaction committed; both failure paths close the connection
            // and return before it.
            SetSiteVersion("3.2.15,50");
        }

        /// <summary>
        /// Version-only step, label 3.2.16 at step 51.
        /// </summary>
        public void Update50_51(int version_old, int version_new)
        {
            SetSiteVersion("3.2.16,51");
        }
        #endregion

        #region 版本更新 51-52 按构建确定结果
        /// <summary>
        /// Version-only step, label 3.2.17 at step 52, the last step in this group.
        /// </summary>
        public void Update51_52(int version_old, int version_new)
        {
            SetSiteVersion("3.2.17,52");
        }
        #endregion 版本更新 51-52 按构建确定结果
        #endregion
        #endregion==============================================================

    }
