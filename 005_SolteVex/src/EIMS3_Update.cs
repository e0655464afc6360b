/*
 * Moves a site's database forward one version step at a time. Each UpdateN_M method makes the
 * schema and metadata changes for one step and then stores the new "release,step" string through
 * SetSiteVersion. On any failure it sets the shared update_error flag and returns early, so the
 * stored version stays at the old step. Most steps open a FactoryManager or DBFactory connection
 * and run scripts held in EIMS3_BUpdateTableSql, guarded by a check for a marker table, column or
 * row. Many steps then rebuild views through SiteRefreshView.RefreshAllViews, after the data work
 * and before the version is stored.
 */
using System;
using System.Data;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;
using System.IO;
using Shove;
using SolteVex.Web.UI.WebControls;
using Shove._Web;
using Shove.DatabaseFactory;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;





public partial class EIMS3_Update
{
    /// <summary>
    /// 安全模块升级
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update52_53(int version_old, int version_new)
    {
        // The transaction begun here covers both the existence check and the script, so a rollback
        // undoes whatever the script had already inserted.
        Shove.DatabaseFactory.FactoryManager site_fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory obj_fac = site_fm.factory;
        obj_fac.BeginTransaction();
        try
        {
            BackLogic bll_b = new BackLogic(obj_fac, true);
            string err = string.Empty;

            //虚拟字段表不存在，再添加虚拟字段表
            bool flag_virtualcolumns = bll_b.ExistsTable("T_VirtualColumns", out err);
            // A non-empty err means the existence check itself failed, which is not the same as
            // the table being absent; the step stops rather than guess, and the version is left
            // unchanged.
            if (!string.IsNullOrEmpty(err))
            {
                obj_fac.RollbackTranscation();
                obj_fac.Close();
                update_error = true;
                return;
            }
            // The script runs only while T_VirtualColumns is missing, so running this step again
            // on an already upgraded database does not insert its rows a second time.
            if (!flag_virtualcolumns)
            {
                obj_fac.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3218);
            }

            obj_fac.CommitTranscation();
            obj_fac.Close();
        }
        catch (Exception ex)
        {
            // Any exception rolls back, closes, records the error and flags update_error; the
            // return skips SetSiteVersion, so the step is still pending next time.
            obj_fac.RollbackTranscation();
            obj_fac.Close();
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }

        
        // This line is reached only after a successful commit. The stored value pairs a dotted
        // release label with the numeric step, here release 3.2.18 and step 53.
        SetSiteVersion("3.2.18,53");
    }

    /// <summary>
    /// 参加活动更新
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update53_54(int version_old, int version_new)
    {
        // This step has no schema work; only the stored version moves forward.
        SetSiteVersion("3.2.19,54");
    }

    /// <summary>
    /// 通过FTP上传、编辑文件时配置在线编辑的文件大小。
    /// 问卷调查
    /// 
    /// 主要数据库操作增加返回异常消息(不同数据库的异常，之前需要做大量调整，新方法不需要)
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update54_55(int version_old, int version_new)
    {
        //T_Options--新建字段 MaxUploadFileSize
        if (!AddFields("T_Options", "MaxUploadFileSize", " NVARCHAR(400)")) { update_error = true; return; }

        //T_NewsTypes--新建字段 isVisitStatistics
        if (!AddFields("T_NewsTypes", "isVisitStatistics", " BOOLEAN")) { update_error = true; return; }

        //T_ProductTypes--新建字段 isVisitStatistics
        if (!AddFields("T_ProductTypes", "isVisitStatistics", " BOOLEAN")) { update_error = true; return; }

        //T_FileTypes--新建字段 isVisitStatistics
        if (!AddFields("T_FileTypes", "isVisitStatistics", " BOOLEAN")) { update_error = true; return; }


        #region 新增问卷调查
        // err is declared outside the try so that the later RefreshAllViews call can reuse it as
        // its out parameter.
        string err = string.Empty;
        Shove.DatabaseFactory.FactoryManager site_fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory obj_fac = site_fm.factory;
        obj_fac.BeginTransaction();
        try
        {
            BackLogic bll_b = new BackLogic(obj_fac, true);
            
            // T_QuestionnaireDetail acts as the marker for this block: if it already exists, both
            // the script and the whole column-config rebuild are skipped.
            bool flag_virtualcolumns = bll_b.ExistsTable("T_QuestionnaireDetail", out err);
            if (!string.IsNullOrEmpty(err))
            {
                obj_fac.RollbackTranscation();
                obj_fac.Close();
                update_error = true;
                return;
            }

            if (!flag_virtualcolumns)
            {
                obj_fac.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3300);

                // Each ReBuildColumnConfig call returns SQL text for one table, and seventeen
                // tables are appended into one string. Because it is given obj_fac, each call
                // reads through the same open transaction, after the 3300 script has run.
                string sql = this.ReBuildColumnConfig(obj_fac, true, "T_Navigates");
              
                sql += this.ReBuildColumnConfig(obj_fac, true, "T_Advisorys");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_AdvisoryTypes");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_EimsToHtml");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_FileTypes");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_Jobs");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_News");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_NewsTypes");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_Orders");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_ProductComments");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_Products");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_ProductTypes");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_Resumes");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_Users");

                //  管理员权限
                sql += this.ReBuildColumnConfig(obj_fac, true, "T_BPList");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_PowerList");

                sql += this.ReBuildColumnConfig(obj_fac, true, "T_BPower");

                // The batch runs as a single ExecuteNonQuery. If it throws, the catch rolls back
                // the 3300 script together with it.
                obj_fac.ExecuteNonQuery(sql);
            }

            obj_fac.CommitTranscation();
            obj_fac.Close();
        }
        catch (Exception ex)
        {
            obj_fac.RollbackTranscation();
            obj_fac.Close();
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }

        #endregion


        #region 刷新所有视图
        // The views are refreshed after the commit. If this fails, the committed changes stay but
        // the version is not advanced; on the next run the T_QuestionnaireDetail check skips the
        // block and only the refresh is retried.
        if (!SiteRefreshView.RefreshAllViews(55, out err))
        {
            RuntimeLog.Write.Warning("升级到 3.3.0,55 失败,失败在刷新视图");

            update_error = true;
            return;
        }
        #endregion

        SetSiteVersion("3.3.0,55");
    }

    /// <summary>
    /// 产品编号
    /// 
    /// 订单模块--添加订单时，选择商品后，组件并没有选择所选择的商品。
    /// 增加配置：专题
    /// 修改调查问卷中草稿箱列表名称为问卷调研
    /// 订单模块--在订单中心添加订单时，添加商品总价 数据列
    /// 产品资料--在产品资料 添加 商品的规格和单位信息
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update55_56(int version_old, int version_new)
    {
        //T_Products--新建字段 ProductCode
        if (!AddFields("T_Products", "ProductCode", " NVARCHAR(200)")) { update_error = true; return; }

        // This BackLogic is built without a factory, and its ModifyColumn calls run before this
        // method opens any transaction.
        BackLogic bll_b = new BackLogic();
        string err = string.Empty;

        //产品订单详细表--修改字段 ProductName、Price
        if (!bll_b.ModifyColumn("T_OrderDetails", "ProductName", "ProductName", "NVARCHAR(500)", out err)
            || !bll_b.ModifyColumn("T_OrderDetails", "Price", "Price", "FLOAT", out err))
        {
            update_error = true;
            return;
        }

        //产品表， 单位和名称规格变更，原来是255，调整为500
        if (!bll_b.ModifyColumn("T_Products", "Unit", "Unit", "NVARCHAR(500)", out err)
            || !bll_b.ModifyColumn("T_Products", "Name", "Name", "NVARCHAR(500)", out err)
            )
        {
            // Unit and Name on T_Products are widened to NVARCHAR(500) by the chain above. The
            // Name change is skipped if Unit fails.
            update_error = true;
            return;
        }


        #region 新增系统类型为专题的导航
        // The transaction opened here covers the 3310 script and the navigate relinking below.
        Shove.DatabaseFactory.FactoryManager site_fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory obj_fac = site_fm.factory;
        obj_fac.BeginTransaction();
        try
        {
            //再次确认基础数据，业务数据中是否存在新字段
            bll_b = new BackLogic(obj_fac, true);
            // The IsReCreateEimsHtml column on T_EimsToHtml is the marker. Only while it is absent
            // do the 3310 script and the navigate rewiring run.
            if (!bll_b.ExistsTableColumn("T_EimsToHtml", "IsReCreateEimsHtml", out err))
            {
                //专题导航
                obj_fac.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3310);

                //删除专栏
                System.Data.DataTable dt_1 = obj_fac.Open("T_Navigates", null, "TypeID=7", "", 0, 0);
                // The relinking uses the Id of the first navigate row with TypeID 7. For example,
                // if that Id is 12, every T_ColumnsConfig row with option 'content' and NavigateId
                // -101 becomes option 'prolist' with NavigateId 12, and then every navigate with
                // TypeID 10 is deleted. If no TypeID 7 row exists, both statements are skipped.
                if (dt_1 != null && dt_1.Rows.Count > 0)
                {
                    string sql =
                        @"UPDATE T_ColumnsConfig 
                                                                SET [option]='prolist',NavigateId=" + dt_1.Rows[0]["Id"].ToString() + @"  
                                                                WHERE [option]='content' and NavigateId=-101;
                                                               DELETE FROM T_Navigates WHERE [TypeID]=10";
                    // The UPDATE and the DELETE go in one call, inside the transaction, so an
                    // exception in either one rolls back the 3310 script as well.
                    obj_fac.ExecuteNonQuery(sql);
                }
            }
        }
        catch (Exception ex)
        {
            // The return here means the commit below this catch is reached only when the try block
            // finishes without an exception.
            obj_fac.RollbackTranscation();
            obj_fac.Close();
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }

        // The commit is reached on normal completion, including when the marker column already
        // existed and nothing ran.
        obj_fac.CommitTranscation();
        obj_fac.Close();

        #endregion


        #region 刷新所有视图
        // The argument 56 is passed along with the out err. A failure logs a warning and leaves
        // the version at the previous step.
        if (!SiteRefreshView.RefreshAllViews(56, out err))
        {
            RuntimeLog.Write.Warning("升级到 3.3.1,56 失败,失败在刷新视图");

            update_error = true;
            return;
        }
        #endregion


        SetSiteVersion("3.3.1,56");
    }

    public void Update56_57(int version_old, int version_new)
    {
        // This step and the next one only advance the stored version.
        SetSiteVersion("3.3.1,57");
    }

    public void Update57_58(int version_old, int version_new)
    {
        SetSiteVersion("3.3.2,58");
    }

    /// <summary>
    /// 流媒体更新 2013-02-17,最终版本
    /// 
    /// T_FlashElement的Positive字段varchar(8)改为varchar(20),添加ProductId字段
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update58_59(int version_old, int version_new)
    {
        // The Positive column is widened to NVARCHAR(20) before the transaction is opened, so a
        // later rollback in this method does not cover it.
        BackLogic bll_b = new BackLogic();
        string err = string.Empty;

        //T_FlashElement--修改字段 Positive
        if (!bll_b.ModifyColumn("T_FlashElement", "Positive", "Positive", "NVARCHAR(20)", out err))
        {
            update_error = true;
            return;
        }

        Shove.DatabaseFactory.FactoryManager site_fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory obj_fac = site_fm.factory;
        obj_fac.BeginTransaction();
        try
        {
            bll_b = new BackLogic(obj_fac, true);
            // The ProductId column on T_FlashElement is the marker that decides whether the 3333
            // script and the T_EimsToHtml config rebuild run.
            bool flag_virtualcolumns = bll_b.ExistsTableColumn("T_FlashElement", "ProductId", out err);
            if (!string.IsNullOrEmpty(err))
            {
                obj_fac.RollbackTranscation();
                obj_fac.Close();
                update_error = true;
                return;
            }
            if (!flag_virtualcolumns)
            {
                if (!string.IsNullOrEmpty(err))
                {
                    FactoryTranscation.CloseConnection(obj_fac, true, true);
                    update_error = true;
                    return;
                }
                obj_fac.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3333);

                // The T_EimsToHtml config SQL is generated after the 3333 script, through the same
                // factory, so it is read inside the same transaction that the script ran in.
                string sql_a = this.ReBuildColumnConfig(obj_fac, true, "T_EimsToHtml");
                obj_fac.ExecuteNonQuery(sql_a);
            }
        }
        catch (Exception ex)
        {
            obj_fac.RollbackTranscation();
            obj_fac.Close();
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }

        obj_fac.CommitTranscation();
        obj_fac.Close();

        // DeleteBackTable runs only after a successful commit. It returns no value and is followed
        // directly by the version update.
        DeleteBackTable();

        SetSiteVersion("3.3.3,59");
    }

    /// <summary>
    /// 会员用户管理
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update59_60(int version_old, int version_new)
    {
        //T_AdvisoryTypes--新建字段 AuditBrowsePage
        if (!AddFields("T_AdvisoryTypes", "AuditBrowsePage", " NVARCHAR (200)")) { update_error = true; return; }

        // A single transaction wraps the marker lookup and the 3334 script.
        Shove.DatabaseFactory.FactoryManager site_fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory obj_fac = site_fm.factory;
        obj_fac.BeginTransaction();
        try
        {

            // The presence of a T_BPList row with Id 15 decides whether the script runs. Finding
            // that row is what makes a rerun skip the insert.
            System.Data.DataTable dt = obj_fac.Open("T_BPList", null, "Id=15", "", 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                obj_fac.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3334);
            }
        }
        catch (Exception ex)
        {
            obj_fac.RollbackTranscation();
            obj_fac.Close();
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }

        obj_fac.CommitTranscation();
        obj_fac.Close();


        // The T_AdvisoryTypes AuditBrowsePage field is added before the transaction and is not
        // covered by its rollback.
        SetSiteVersion("3.3.4,60");
    }

    /// <summary>
    /// 文件夹中已上传的文件数“除以”配置中的允许上传的最大文件个数时，上传页显示“您已上传N个文件， 已达配置允许的最多文件数。”但是文件夹下还可上传的文件数>0时，无法上传文件。
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update60_61(int version_old, int version_new)
    {

        Shove.DatabaseFactory.FactoryManager site_fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory obj_fac = site_fm.factory;
        obj_fac.BeginTransaction();
        try
        {
            // This BackLogic is bound to obj_fac, so its column check runs inside the transaction
            // opened just above.
            BackLogic backlogic = new BackLogic(obj_fac, true);
            string err = string.Empty;


            // The FileSize column on T_Files is the marker for the 3335 script.
            bool flag_virtualcolumns = backlogic.ExistsTableColumn("T_Files", "FileSize", out err);
            if (!string.IsNullOrEmpty(err))
            {
                obj_fac.RollbackTranscation();
                obj_fac.Close();
                update_error = true;
                return;
            }
            if (!flag_virtualcolumns)
            {
                obj_fac.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3335);
            }
        }
        catch (Exception ex)
        {
            obj_fac.RollbackTranscation();
            obj_fac.Close();
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }

        obj_fac.CommitTranscation();
        obj_fac.Close();


        SetSiteVersion("3.3.5,61");
    }

    public void Update61_62(int version_old, int version_new)
    {
        // This step only advances the stored version.
        SetSiteVersion("3.3.6,62");
    }

    /// <summary>
    /// 栏目属性切换图片新需求
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update62_63(int version_old, int version_new)
    {
        //加字段  
        if (!AddFields("T_FlashNavigations", "[Status]", " INTEGER Default 0")
                 || !AddFields("T_FlashNavigations", "[ShowDateTime]", " NVARCHAR(100)")
            || !AddFields("T_FlashNavigations", "[LineSpace]", " INTEGER")
            || !AddFields("T_FlashNavigations", "[ShowMaxLength]", " INTEGER"))
        {
            // The four AddFields calls are chained with ||, so the first failure stops the
            // remaining ones and flags the step as failed.
            update_error = true;
            return;
        }

        SetSiteVersion("3.3.7,63");
    }


    public void Update63_64(int version_old, int version_new)
    {
        // err is only used as the out parameter of the view refresh below.
        string err = string.Empty;
        string version_value = "3.3.8,64";

        //版本64采用版本66的创建数据包名，,修复影响55-65的可能性  2013-08-20 增加此方法去污染，防止可能的数据包名污染
        if (!RepairTypeParentIDList())
        {
            // RepairTypeParentIDList runs before any script of this step; if it fails, nothing
            // else in the step is attempted.
            update_error = true;
            return;
        } 

        //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns3338))
        {
            // UpdateFactory.ExcuteUpdateSQL reports failure as false instead of throwing, so each
            // failure point writes its own warning naming the script.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns3338");
            update_error = true;
            return;
        }

        //刷新所有视图
        if (!SiteRefreshView.RefreshAllViews(62, out err))
        {
            // The view refresh for this step is called with 62, and a failure here still leaves
            // the script's changes in place.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(version_value);
    }


    /// <summary>
    /// 版本64:设计字段防止重复 和 T_TableColumns(字段表)的Order字段可以更改
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update64_65(int version_old, int version_new)
    {
        // This step only advances the stored version.
        SetSiteVersion("3.3.9,65");
    }

    /// <summary>
    /// 版本66:模型字段GenerateOpration配置Update更新类型时，支持HtmlSaveDirectory与HtmlFileName这两个字段 
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update65_66(int version_old, int version_new)
    {
        string err = string.Empty;
        string version_value = "3.3.10,66";      

        // DBFactory wraps the connection. In this file CloseFactory is passed true on every
        // failure path and false on every success path.
        DBFactory fac = DBFactory.Create(true);
        try
        {
            // The check for HtmlSaveDirectory on table 2 alone decides whether all four ALTER
            // statements run, which add two columns to each of T_Advisorys and T_AdvisoryTypes.
            TableFactory tb = TableFactory.Create(2);

            if (!tb.ExistColumn("HtmlSaveDirectory"))
            {
                // The SQL is written with bracketed names and passed through ConvertSqlForDbs for
                // the configured database; all four ALTERs go in one ExecuteQuery call.
                fac.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(
                    @"
                    ALTER TABLE T_Advisorys ADD [HtmlSaveDirectory] NVARCHAR(1000);
                    ALTER TABLE T_Advisorys ADD [HtmlFileName] NVARCHAR(200);
                    ALTER TABLE T_AdvisoryTypes ADD [HtmlSaveDirectory] NVARCHAR(1000);
                    ALTER TABLE T_AdvisoryTypes ADD [HtmlFileName] NVARCHAR(200);
                "
                    ));
            }
        }
        catch (Exception ex)
        {
            fac.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败", ex);
            update_error = true;
            return;
        }
        // The connection is closed before the script below, which UpdateFactory runs on its own.
        fac.CloseFactory(false);

        
       //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33310))
        {
            // If the script fails, the columns added above stay in place but the version is not
            // advanced.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns33310");
            update_error = true;
            return;
        }

        //刷新所有视图
        if (!SiteRefreshView.RefreshAllViews(66, out err))
        {
            // A failed view refresh leaves both the columns and the script applied, with the
            // version unchanged.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(version_value);
    }

    /// <summary>
    /// 版本67:
    /// 
    /// 业务库的排序从空字符串换成NULL
    /// 
    /// 添加6个后台功能模块
    /// 
    /// 内部邮件
    /// 
    /// 站内短信
    /// 
    /// 门户招聘管理
    /// 
    /// 会员招聘管理
    /// 
    /// 客户管理
    ///  
    /// 公司员工管理
    /// 
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update66_67(int version_old, int version_new)
    {
        // err first receives the provider lookup result and is then reused for the view refresh.
        string err = string.Empty;
        string version_value = "3.3.11,67";

        //业务库的排序从空字符串换成NULL
        string data_proc = SitePublicFunction.GetDataProvider(out err);
        // Only the sqlite provider gets the order cleanup; other providers go straight to the
        // script. For example, a T_News row whose [order] is '' becomes NULL, while rows that hold
        // a value are left alone.
        if (data_proc == "sqlite")
        {
            DBFactory dfb = DBFactory.Create(true);
            try
            {
                dfb.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(
                            @"
                    UPDATE T_News set [order]=null where [order]='';
                    UPDATE T_Products set [order]=null where [order]='';
                    UPDATE T_Files set [order]=null where [order]='';
                    UPDATE T_Advisorys set [order]=null where [order]='';
                    UPDATE T_Orders set [order]=null where [order]='';
                "
                            ));
            }
            catch (Exception ex)
            {
                // On failure the version stays at 66, so the next run repeats the cleanup; rows
                // already set to NULL no longer match the where clause.
                dfb.CloseFactory(true);
                RuntimeLog.Write.Warning("升级到 " + version_value + " 失败", ex);
                update_error = true;
                return;
            }
            dfb.CloseFactory(false);
        }


        //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33311))
        {
            // The script runs for every provider, after the sqlite cleanup.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns33311");
            update_error = true;
            return;
        }

        //刷新所有视图
        if (!SiteRefreshView.RefreshAllViews(67, out err))
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(version_value);
    }

    /// <summary>
    /// 版本68:客户管理重构删除了客户类型的模块属性字段，删除了付款方式的数据库表，购物车的字段clothing修改成int类型
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update67_68(int version_old, int version_new)
    {
        // err is only used for the table drop, the view deletions and the refresh; it is not
        // written to the log.
        string err = string.Empty;
        string version_value = "3.3.12,68";

        #region 字段部分
        // TableFactory.Create is called afresh for each column. The deletes are grouped with ||,
        // so within a group the first failure stops the rest, and all groups log the same message.
        if (!TableFactory.Create(70).DeleteColumn("Money")
            || !TableFactory.Create(70).DeleteColumn("ShoppingMoney")
            )
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在删除字段");
            update_error = true;
            return;
        }



        // The second pair of deletes runs only after both deletes in the first group succeed.
        if (!TableFactory.Create(70).DeleteColumn("Type")
            || !TableFactory.Create(70).DeleteColumn("DateTime")
            )
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在删除字段");
            update_error = true;
            return;
        }

        //删除是否可统计字段
        if (!TableFactory.Create(18).DeleteColumn("isVisitStatistics")
            || !TableFactory.Create(12).DeleteColumn("isVisitStatistics")
            )
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在删除字段");
            update_error = true;
            return;
        }

        // Dropping table 56 comes after every column deletion has succeeded.
        if (!TableFactory.Create(56).Drop(true, out err))
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在删除表");
            update_error = true;
            return;
        }

        // ModifyColumn takes the old name, the new name, a type, two numbers and a string. The
        // INTEGER calls pass 0 as the first number, while NVARCHAR calls elsewhere pass 100 or 150
        // in that slot.
        if (!TableFactory.Create(33).ModifyColumn(
            "IsInvoice",
            "IsInvoice",
            "INTEGER",
            0,
            0,
            string.Empty
            ))
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在修改字段");
            update_error = true;
            return;
        }
        #endregion
        //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33312))
        {
            // The script runs only after every column and table change above has succeeded.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns33312");
            update_error = true;
            return;
        }

        DBFactory dfb = DBFactory.Create(true);
        try
        {
            // SiteRefreshView is built on dfb's factory, so these deletions share the one
            // connection that CloseFactory closes afterwards.
            SiteRefreshView SR = new SiteRefreshView(dfb.Factory, true);
            // There are twenty-four DeleteView calls, eight for each of the Area, DataTime and Ip
            // families, chained with ||. The first failure stops the rest and closes with true.
            if (!SR.DeleteView("VT_VisitArea", out err) || !SR.DeleteView("VT_VisitArea_1", out err) || !SR.DeleteView("VT_VisitArea_2", out err) || !SR.DeleteView("VT_VisitArea_2_1", out err) || !SR.DeleteView("VT_VisitArea_3", out err) || !SR.DeleteView("VT_VisitArea_3_1", out err) || !SR.DeleteView("VT_VisitArea_4", out err) || !SR.DeleteView("VT_VisitArea_4_1", out err) || !SR.DeleteView("VT_VisitDataTime", out err) || !SR.DeleteView("VT_VisitDataTime_1", out err) || !SR.DeleteView("VT_VisitDataTime_2", out err) || !SR.DeleteView("VT_VisitDataTime_2_1", out err) || !SR.DeleteView("VT_VisitDataTime_3", out err) || !SR.DeleteView("VT_VisitDataTime_3_1", out err) || !SR.DeleteView("VT_VisitDataTime_4", out err) || !SR.DeleteView("VT_VisitDataTime_4_1", out err) || !SR.DeleteView("VT_VisitIp", out err) || !SR.DeleteView("VT_VisitIp_1", out err) || !SR.DeleteView("VT_VisitIp_2", out err) || !SR.DeleteView("VT_VisitIp_2_1", out err) || !SR.DeleteView("VT_VisitIp_3", out err) || !SR.DeleteView("VT_VisitIp_3_1", out err) || !SR.DeleteView("VT_VisitIp_4", out err) || !SR.DeleteView("VT_VisitIp_4_1", out err))
            {
                dfb.CloseFactory(true);
                RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在删除视图");
                update_error = true;
                return;
            }
        }
        catch (Exception ex)
        {
            dfb.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败", ex);
            update_error = true;
            return;
        }
        dfb.CloseFactory(false);

        //刷新所有视图
        if (!SiteRefreshView.RefreshAllViews(68, out err))
        {
            // The rebuild runs only after the old visit views were deleted.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(version_value);
    }

    public void Update68_69(int version_old, int version_new)
    {
        // This step only advances the stored version.
        SetSiteVersion("3.3.13,69");
    }

    /// <summary>
    /// 版本70:系统模型IP访问记录中加入省份和市
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update69_70(int version_old, int version_new)
    {
        string err = string.Empty;
        string version_value = "3.3.14,70";

        // In this step the script runs before the ReleaseMobile change, the reverse of the usual
        // order in which columns are changed first.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33313))
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns33313");
            update_error = true;
            return;
        }

        // ReleaseMobile on table 78 becomes NVARCHAR with 100 in the length slot.
        if (!TableFactory.Create(78).ModifyColumn(
            "ReleaseMobile",
            "ReleaseMobile",
            "NVARCHAR",
            100,
            0,
            string.Empty
            ))
        {
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在更改字段");
            update_error = true;
            return;
        }


        //刷新所有视图
        if (!SiteRefreshView.RefreshAllViews(69, out err))
        {
            // The refresh is called with 69 for this step.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(version_value);
    }

    /// <summary>
    /// 3.3.14,70
    /// 统一所有字段的类型 '整数-Int','是非-Boolean','浮点数-Float','日期-DateTime, ' 字符串-String ,'长文本-Memo'
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update70_71(int version_old, int version_new)
    {
        // The release label stays 3.3.14 while the step number moves to 71.
        string version_value = "3.3.14,71";

        //更改字段类型 
        if (!TableFactory.Create(70).ModifyColumn("UseTime", "UseTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(70).ModifyColumn("ReleaseTime", "ReleaseTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(70).ModifyColumn("EndTime", "EndTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(70).ModifyColumn("ReleaseMobile", "ReleaseMobile", "NVARCHAR", 100, 0, string.Empty)
            || !TableFactory.Create(71).ModifyColumn("DateTime", "DateTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(72).ModifyColumn("DateTime", "DateTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(73).ModifyColumn("DateTime", "DateTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(75).ModifyColumn("DateTime", "DateTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(75).ModifyColumn("VerifyTime", "VerifyTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(75).ModifyColumn("PayTime", "PayTime", "DateTime", 0, 0, string.Empty)
            || !TableFactory.Create(77).ModifyColumn("DateTime", "DateTime", "DateTime", 0, 0, string.Empty)
            )
        {
            // The eleven ModifyColumn calls short-circuit, so a failure leaves the later columns
            // unchanged and the log does not say which column failed.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在更改字段");
            update_error = true;
            return;
        }

        // The 33314 script runs here with no guard. Update72_73 runs the same script only when
        // table 50 lacks CompanyName.
        DBFactory dfb = DBFactory.Create(true);
        try
        {
            string sql = EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33314;
            dfb.Factory.ExecuteNonQuery(sql);
        }
        catch (Exception ex)
        {
            dfb.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败", ex);
            update_error = true;
            return;
        }
        // Closing with false is reached only when the script ran without throwing.
        dfb.CloseFactory(false);

        SetSiteVersion(version_value);
    }


    /// <summary>
    /// 3.3.14,71一个问卷调查的后台操作菜单丢失
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update71_72(int version_old, int version_new)
    {
        // The release label stays 3.3.14 here too, while the step moves to 72.
        string version_value = "3.3.14,72";
        //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns333141))
        {
            // This step is only the 333141 script; on failure nothing else has changed.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns333141");
            update_error = true;
            return;
        }
        SetSiteVersion(version_value);
    }

    /// <summary>
    /// 版本73:
    /// 所有的Order统一成int类型  模型：图片(Type=6)和多图片(Type=9)属性GenerateOpration里UpData类型的createhtmlfolder支持DirectoryType类型，即一个不存在的目录
    /// 
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update72_73(int version_old, int version_new)
    {
        string version_value = "3.3.15,73";


        // This factory wraps the guarded script and the T_Tables insert. The TableFactory calls
        // inside its try are not handed this factory.
        DBFactory fb = DBFactory.Create(true);
        try
        {
            // The 33314 script runs only when table 50 lacks CompanyName. That keeps it from
            // repeating after Update70_71 has already run it.
            if (!TableFactory.Create(50).ExistColumn("CompanyName"))
            {
                string sql = EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33314;
                fb.Factory.ExecuteNonQuery(sql);
            }

            //添加自定义表 "字段表"
            System.Data.DataTable data_a = fb.Factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "Id=90", string.Empty, 0, 0);
            // The row with Id 90 is inserted, only if missing, before TableFactory.Create(90)
            // below looks up that Id.
            if (data_a == null || data_a.Rows.Count == 0)
            {
                fb.Factory.ExecuteNonQuery(
@"INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (90,'T_TableColumns','字段表','字段表',1,0);"
);
            }

            // The Order columns of tables 90 and 45 become INTEGER. If table 90's change fails,
            // table 45 is not touched.
            if (!TableFactory.Create(90).ModifyColumn(
            "Order",
            "Order",
            "INTEGER",
            0,
            0,
            string.Empty
            )
            ||
             !TableFactory.Create(45).ModifyColumn(
            "Order",
            "Order",
            "INTEGER",
            0,
            0,
            string.Empty
            )
            )
            {
                fb.CloseFactory(true);
                RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,在更改字段");
                update_error = true;
                return;
            }
        }
        catch (Exception ex)
        {
            fb.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败", ex);
            update_error = true;
            return;
        }
        fb.CloseFactory(false);



        //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33315))
        {
            // The 33315 script runs after the connection has closed, so it is not covered by
            // anything rolled back above.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns33315");
            update_error = true;
            return;
        }



        SetSiteVersion(version_value);
    }

    /// <summary>
    /// 版本74
    /// 
    /// 更新文件模型表的“外链地址”字段宽度为150，解决外链地址保存不全问题。
    /// </summary>
    /// <param name="version_old"></param>
    /// <param name="version_new"></param>
    public void Update73_74(int version_old, int version_new)
    {
        // err is only used as the out parameter of the view refresh.
        string err = string.Empty;
        string version_value = "3.3.16,74";


        //使用实例
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33316))
        {
            // The 33316 script runs before the LinkUrl widening.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在RecordsOfT_TableColumns33316");
            update_error = true;
            return;
        }

        //变更字段格式到150
        DBFactory fb = DBFactory.Create(true);
        // The || chain covers tables 18, 12, 29, 28, 6, 3 and 27 in that order, each getting
        // LinkUrl as NVARCHAR with 150 in the length slot. The first failure stops the rest.
        try
        {
            if (
              !TableFactory.Create(18).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           || !TableFactory.Create(12).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           || !TableFactory.Create(29).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           || !TableFactory.Create(28).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           || !TableFactory.Create(6).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           || !TableFactory.Create(3).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           || !TableFactory.Create(27).ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty)
           )
            {
                fb.CloseFactory(true);
                RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,在更改字段");
                update_error = true;
                return;
            }
        }
        catch (Exception ex)
        {
            fb.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败", ex);
            update_error = true;
            return;
        }
        // The refresh below comes after the column lengths change, because the views have to be
        // rebuilt over the widened columns.
        fb.CloseFactory(false);       

        //刷新所有视图--字段长度改了，需要刷新视图
        if (!SiteRefreshView.RefreshAllViews(74, out err))
        {
            // A failure here keeps the script and the widened columns but leaves the version at
            // 73.
            RuntimeLog.Write.Warning("升级到 " + version_value + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        // This is reached only when the script, every column change and the view refresh all
        // succeeded.
        SetSiteVersion(version_value);
    }
}
