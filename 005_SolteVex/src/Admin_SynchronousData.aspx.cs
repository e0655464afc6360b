/*
 * Pushes queued changes to other industry sites through a remote web service. On first load, each
 * pending T_SyncIndustryData row becomes one T_SyncIndustryTask row per target industry, and the
 * work is handed to a single background thread shared across requests. The thread reads pending
 * tasks and serializes the rows each one refers to. It calls the matching remote method with a
 * signature from GetSign and records success or failure with a message on the task.
 * SubmitInitializeTask removes a source row and its tasks once enough have succeeded, and
 * ReSyncData puts a task back in the queue and restarts the thread.
 */
using System;
using System.Text;
using Shove;
using DatabaseFactory = Shove.DatabaseFactory;
using System.Web.UI;
using System.Data;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using System.IO;
using SolteVex.Site.Business.Navigate.Base;
using System.Threading;
using _Security = Shove._Security;

public partial class SynchronousData : AdminBasePage
{
    /// <summary>
    /// Evaluated once, when the type is first used. It is passed as the domain argument and
    /// included in the signature input for navigate add and edit calls.
    /// </summary>
    private static string _domain = EIMS3_BPublicFunction.GetDomain();
    //同步所属行业
    private static Thread _syncIndustry = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SynchronousDataBind();
        }
    }

    private void SynchronousDataBind()
    {
        // The menu query value is parsed as a bool and defaults to false. True applies the
        // manager_body class, and otherwise NaviMenu1 is hidden.
        if (_Convert.StrToBool(Request["menu"], false))
        {
            body.Attributes.Add("class", "manager_body");
        }
        else
        {
            NaviMenu1.Visible = false;
        }

        DataTable dt = null;
        DataTable dtIndustry = null;

        //提交初始化异常任务
        SubmitInitializeTask();

        // Every task insert and source status update shares one transaction. Either all task rows
        // are created and their sources set to Status 1, or on any exception none are.
        DatabaseFactory.Factory factory = new DatabaseFactory.FactoryManager().factory;
        factory.BeginTransaction();
        try
        {
            //获取未同步数据
            dt = factory.Open("T_SyncIndustryData", new DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), "Status=0", "", 0, 0);

            if (dt != null && dt.Rows.Count > 0)
            {
                //获取已配置的行业，排除当前系统的行业
                dtIndustry = factory.ExecuteQuery("SELECT Id FROM T_TempIndustry WHERE Id NOT IN (38," + SitePublicValue.SiteConfig.MasterSiteIndustryId + ")");

                // With no target industries, source rows stay at Status 0 and are expanded on a
                // later load.
                if (dtIndustry != null && dtIndustry.Rows.Count > 0)
                {
                    // Shows the number of target industries, not the number of tasks created.
                    spPrompt.InnerText = dtIndustry.Rows.Count.ToString();
                    //将数据插入到任务表中
                    foreach (DataRow dr in dt.Rows)
                    {
                        //获取当前时间
                        string dateTimeNow = SitePublicFunction.FormatDateTimeToString(DateTime.Now);

                        // Example: 3 pending source rows and 5 target industries give 15 task rows
                        // at Status 0. Each task carries its source row's timestamp.
                        foreach (DataRow drIndustry in dtIndustry.Rows)
                        {
                            factory.Insert("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "SyncDataId", "DateTime", "Option", "Type", "NavigateId", "DataLine", "Status", "DataType", "IndustryId", "SyncFields" })
                                , new DatabaseFactory.Factory.FieldValueCollect(new object[] { dr["Id"].ToString(), dateTimeNow, dr["Option"].ToString(), dr["Type"].ToString(), dr["NavigateId"].ToString(), dr["DataLine"].ToString(), 0, dr["DataType"].ToString(),drIndustry["Id"].ToString(),dr["SyncFields"].ToString()}));
                        }

                        //处理完数据更新状态
                        factory.Update("T_SyncIndustryData", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status" }), new DatabaseFactory.Factory.FieldValueCollect(new Object[] { "1" }), "Id=" + dr["Id"].ToString());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            factory.RollbackTranscation();
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return;
        }
        factory.CommitTranscation();
        factory.Close();

        // Called even when nothing was queued; the thread exits at once when it finds no pending
        // task.
        StartSyncThread();
    }

    /// <summary>
    /// _syncIndustry is static, so all requests share it. A new thread is made only when none
    /// exists or the last one has stopped, and a running thread is left as it is.
    /// </summary>
    private void StartSyncThread()
    {
        if (_syncIndustry == null)
        {
            _syncIndustry = new Thread(GetSynchronous);
            _syncIndustry.IsBackground = true;
            _syncIndustry.Start();
        }
        else
        {
            if (_syncIndustry.ThreadState == (System.Threading.ThreadState.Stopped))
            {
                _syncIndustry = new Thread(GetSynchronous);
                _syncIndustry.IsBackground = true;
                _syncIndustry.Start();
            }
            else if (_syncIndustry.ThreadState == (System.Threading.ThreadState.Unstarted | System.Threading.ThreadState.Background))
            {
                // A thread created with IsBackground true but never started reports
                // Unstarted|Background, so only that exact state is started here.
                _syncIndustry.Start();
            }
        }
    }

    private void GetSynchronous()
    {

        DataTable dt = null;


        //提交初始化异常任务,在下次同步前取消已全部行业配置完毕的同步任务
        SubmitInitializeTask();

        DatabaseFactory.Factory factory = null;
        //行业同步类型type
        int type = -1;
        //同步数据类型datatype
        int datatype = -1;
        DataTable dtDataType = null;

        DataTable result = null;

        string dataSerialization = string.Empty;

        string syncFields = string.Empty;

        string taskId = null;

        // Each pass opens a new factory, reads every Status=0 task and processes them in order.
        // The loop ends only when a read finds none.
        while (true)
        {
            System.Threading.Thread.Sleep(200);//线程基本间隔0.2s
            try
            {
                // Cleared at the start of each pass, so the catch marks a task failed only after
                // one has begun processing.
                taskId = null;
                factory = new DatabaseFactory.FactoryManager().factory;

                dt = factory.Open("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), "Status=0", "", 0, 0);

                if (dt == null || dt.Rows.Count == 0)
                {
                    factory.Close();
                    break;
                }


                foreach (DataRow dr in dt.Rows)
                {
                    taskId = dr["Id"].ToString();
                    result = null;
                    // An empty SyncFields selects all columns.
                    if (!string.IsNullOrEmpty(dr["SyncFields"].ToString()))
                    {
                        syncFields = dr["SyncFields"].ToString();
                    }
                    else
                    {
                        syncFields = "*";
                    }

                    //获取行业webservice
                    SolteVex.Site.Business.CommonWebService service = this.GetService(Shove._Convert.StrToInt(dr["IndustryId"].ToString(), -1));

                    // If the service can't be created, the task is marked failed with a message
                    // and skipped. It stays failed until ReSyncData sets it back to Status 0.
                    if (service == null)
                    {
                        //打开远程链接失败，异常显示在同步数据中
                        factory.Update("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status", "Message" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)SyncIndustry.Failure, "打开远程连接失败" }), "Id=" + dr["Id"].ToString());
                        continue;
                    }

                    type = Shove._Convert.StrToInt(dr["Type"].ToString(), -1);
                    datatype = Shove._Convert.StrToInt(dr["DataType"].ToString(), -1);


                    //记录同步开始时间
                    DateTime dt1 = DateTime.Now;
                    // This one timestamp string is both sent as an argument and included in the
                    // signature input.
                    string date21= dt1.ToString("yyyy-MM-dd HH:mm:ss");
                    // Option picks the source. For data, the row comes from T_Navigates by
                    // NavigateId. For type, rows come from the navigate's type table by the
                    // DataLine ID list. For fields, the row comes from T_TableColumns by DataLine.
                    if (dr["Option"].ToString() == "data")
                    {
                        dtDataType = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT " + syncFields + " FROM T_Navigates WHERE Id=" + dr["NavigateId"].ToString()));
                        // WriteXml needs a table name. The XML, with line breaks removed, is what
                        // the signature covers, while the DataTable itself is passed to the remote
                        // method.
                        dtDataType.TableName = "temporarilyTable";

                        if (type == (int)SyncIndustryTask.Add)
                        {
                            using (StringWriter output = new StringWriter())
                            {
                                dtDataType.WriteXml(output);
                                dataSerialization = output.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            // Add and Modify send the same arguments and differ only in the remote
                            // method name.
                            result = this.SyncRemoteData(service, "AddNavigate", new object[] { dtDataType, _domain, date21, GetSign(dataSerialization, _domain, date21) });
                        }
                        else if (type == (int)SyncIndustryTask.Modify)
                        {
                            using (StringWriter output = new StringWriter())
                            {
                                dtDataType.WriteXml(output);
                                dataSerialization = output.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            result = this.SyncRemoteData(service, "EditNavigate", new object[] { dtDataType, _domain, date21, GetSign(dataSerialization, _domain, date21)});
                        }
                        else if (type == (int)SyncIndustryTask.Del)
                        {
                            // Delete sends identifiers only. The signature covers the same values
                            // in the same order, so "data", "8", DataLine, NavigateId, datatype
                            // and the timestamp are joined before the key.
                            result =SyncRemoteData(service, "DelData", new object[] {  "data", "8", dr["DataLine"].ToString(), dr["NavigateId"].ToString(), datatype, date21, GetSign("data", "8", dr["DataLine"].ToString(), dr["NavigateId"].ToString(), datatype, date21) });
                        }
                    }
                    else if (dr["Option"].ToString() == "type")
                    {
                        // The as-casts expect a DataNavigate. If the navigate is not one, reading
                        // TypeTable throws, and the catch marks this task failed.
                        SolteVex.Site.Business.Navigate.Public.Navigate dbsModel = SolteVex.Site.Business.Navigate.Public.Navigate.Create(Shove._Convert.StrToInt(dr["NavigateId"].ToString(), -1));
                        dtDataType = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT " + syncFields + " FROM " + (dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTable + " WHERE Id in (" + dr["DataLine"].ToString() + ")"));
                        dtDataType.TableName = "temporarilyTable";

                        if (type == (int)SyncIndustryTask.Add)
                        {
                            using (StringWriter output = new StringWriter())
                            {
                                dtDataType.WriteXml(output);
                                dataSerialization = output.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            result = this.SyncRemoteData(service, "AddType", new object[] { (dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTableId, datatype, dtDataType, _domain, date21, GetSign((dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTableId, datatype, dataSerialization, _domain, date21)});
                        }
                        else if (type == (int)SyncIndustryTask.Modify)
                        {
                            using (StringWriter output = new StringWriter())
                            {
                                dtDataType.WriteXml(output);
                                dataSerialization = output.ToString().Replace("\n", "").Replace("\r", "");
                            }
                            result = this.SyncRemoteData(service, "EditType", new object[] { (dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTableId, datatype, dtDataType, _domain, date21 ,GetSign((dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTableId, datatype, dataSerialization, _domain, date21)});
                        }
                        else if (type == (int)SyncIndustryTask.Del)
                        {
                            result = SyncRemoteData(service, "DelData", new object[] { "type", (dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTableId.ToString(), dr["DataLine"].ToString(), dr["NavigateId"].ToString(), datatype, date21, GetSign("type", (dbsModel as SolteVex.Site.Business.Navigate.Base.DataNavigate).TypeTableId, dr["DataLine"].ToString(), dr["NavigateId"].ToString(), datatype, date21) });
                        }
                    }
                    else if (dr["Option"].ToString() == "fields")
                    {
                        dtDataType = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("SELECT " + syncFields + " FROM T_TableColumns WHERE Id=" + dr["DataLine"].ToString()));

                        // Only this branch checks for rows. For fields, only Add makes a call, so
                        // any other type, or no matching column, leaves result null and the task
                        // is marked failed.
                        if (dtDataType != null && dtDataType.Rows.Count > 0)
                        {
                            dtDataType.TableName = "temporarilyTable";

                            if (type == (int)SyncIndustryTask.Add)
                            {
                                using (StringWriter output = new StringWriter())
                                {
                                    dtDataType.WriteXml(output);
                                    dataSerialization = output.ToString().Replace("\n", "").Replace("\r", "");
                                }
                                result = this.SyncRemoteData(service, "AddTableColumn", new object[] { Shove._Convert.StrToInt(dr["NavigateId"].ToString(), -1), dtDataType, date21, GetSign(dr["NavigateId"].ToString(), dataSerialization, date21)});
                            }
                        }
                    }

                    // A null result covers both an Option/Type pair that made no call and
                    // exhausted retries. A returned table with no rows updates nothing, so the
                    // task stays at Status 0 and is tried again on the next pass.
                    if (result == null)
                    {
                        //调用webserves接口失败
                        factory.Update("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status", "Message" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)SyncIndustry.Failure, "调用远程接口失败" }), "Id=" + dr["Id"].ToString());
                    }
                    else if (result != null && result.Rows.Count > 0)
                    {
                        // The first row's number column decides the outcome: 1 marks success, and
                        // any other value stores the remote description as the failure message.
                        if (Shove._Convert.StrToInt(result.Rows[0]["number"].ToString(), 0) == 1)
                        {
                            //接口返回1则同步成功
                            factory.Update("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status", "Message" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)SyncIndustry.Success, string.Empty }), "Id=" + dr["Id"].ToString());
                        }
                        else
                        {
                            //添加数据出现异常,用户修改，继续同步时可根据最新信息同步
                            factory.Update("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status", "Message" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)SyncIndustry.Failure, result.Rows[0]["description"].ToString() }), "Id=" + dr["Id"].ToString());
                        }
                    }
                }
                factory.Close();
            }
            catch (Exception ex)
            {
                // Only the task in progress is marked failed. An error in that update is swallowed
                // so the loop goes on, and other pending tasks are read again on the next pass.
                if (taskId != null)
                {
                    try
                    {
                        factory.Update("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status", "Message" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)SyncIndustry.Failure, "同步数据异常" }), "Id=" + taskId);
                    }
                    catch
                    {
                    }
                }
                factory.Close();
                SitePublicFunction.RecordError(ex);
            }
        }
        // Runs the cleanup again once the queue is empty.
        SubmitInitializeTask();
    }

    /// <summary>
    /// 获取服务(考虑跨域获取超时的情况，故允许最多2次尝试)
    /// </summary>
    /// <param name="industryId"></param>
    /// <returns></returns>
    private CommonWebService GetService(int industryId)
    {
        // Tries twice, 100 ms apart, ignoring creation errors, and returns null if both attempts
        // fail.
        int retryCount = 2;

        CommonWebService service = null;
        for (int i = 0; i < retryCount; i++)
        {
            try
            {
                service = CommonWebService.CreateInstance("http://localhost:1413/Admin/WebService/APITorneniaSync.asmx", "tornenia", "APITorneniaSync");
            }
            catch
            {
            }
            if (service != null)
            {
                break;
            }
            System.Threading.Thread.Sleep(100);
        }

        return service;
    }

    /// <summary>
    /// 同步远程数据
    /// </summary>
    /// <param name="service"></param>
    /// <param name="method"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    private DataTable SyncRemoteData(SolteVex.Site.Business.CommonWebService service, string method, params Object[] p)
    {
        // Makes up to 3 calls with 300 ms pauses. An exception is logged and retried, a null
        // result is retried, and the first non-null result ends the loop. Example: throw, null,
        // then a table returns that table after two pauses.
        int retryCount = 3;

        Object result = null;

        for (int i = 0; i < retryCount; i++)
        {
            try
            {
                result = service.InVokeMethod(method, p);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                System.Threading.Thread.Sleep(300);
                continue;
            }
            if (result != null)
            {
                break;
            }
            System.Threading.Thread.Sleep(300);
        }
        if (result == null)
        {
            return null;
        }

        // A non-DataTable result throws here, and the caller's catch marks the task failed.
        return (DataTable)result;
    }



    /// <summary>
    /// 根据参数拼接字符串并进行加密的操作
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public static string GetSign(params object[] p)
    {
        // Joins each argument's ToString with no separator, appends PublicKey and returns the
        // UTF-8 MD5. Example: ("data", "8", "5") hashes "data85" followed by the key. A null
        // argument throws.
        string joinStr = string.Empty;

        foreach (object o in p)
        {
            joinStr += o.ToString();
        }


        joinStr += SitePublicFunction.PublicKey;

        string md5 = _Security.Encrypt.MD5(joinStr, Encoding.UTF8);

        return md5;
    }

    /// <summary>
    /// 重同步数据
    /// </summary>
    /// <returns></returns>
    public string ReSyncData(long id)
    {
        DatabaseFactory.Factory factory = new DatabaseFactory.FactoryManager().factory;

        try
        {
            // Status 0 with a cleared message puts the task back in the queue for the thread to
            // pick up.
            factory.Update("T_SyncIndustryTask", new DatabaseFactory.Factory.FieldCollect(new string[] { "Status", "Message" }), new DatabaseFactory.Factory.FieldValueCollect(new object[] { 0, string.Empty }), "Id=" + id);
        }
        catch (Exception ex)
        {
            factory.Close();
            SitePublicFunction.RecordError(ex);
            // The caller gets "true", or "false," followed by the exception message.
            return "false," + ex.Message;
        }
        factory.Close();

        //启动同步服务
        StartSyncThread();

        return "true";
    }

    public DataTable GetTask()
    {
        DataTable dt = null;

        DatabaseFactory.Factory factory = new DatabaseFactory.FactoryManager().factory;
        try
        {
            // The left join keeps tasks whose IndustryId has no T_TempIndustry row; their Name is
            // null. A failed query returns null before any column is added.
            dt = factory.ExecuteQuery("SELECT A.*,B.Name as Name FROM T_SyncIndustryTask as A LEFT JOIN T_TempIndustry as B ON B.Id=A.IndustryId");
        }
        catch (Exception ex)
        {
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return null;
        }
        factory.Close();

        //获取的数据类型添加“状态”列
        dt.Columns.Add("StatusType", typeof(string));
        int status = -1;
        foreach (DataRow dr in dt.Rows)
        {
            status = Shove._Convert.StrToInt(dr["Status"].ToString(), -1);
            // Status values outside Wait, Success and Failure leave StatusType empty.
            if (status == (int)SyncIndustry.Wait)
            {
                dr["StatusType"] = "同步中";
            }
            else if (status == (int)SyncIndustry.Success)
            {
                dr["StatusType"] = "同步成功";
            }
            else if (status == (int)SyncIndustry.Failure)
            {
                dr["StatusType"] = "同步失败";
            }
        }

        return dt;
    }

    /// <summary>
    /// 提交初始化异常任务
    /// </summary>
    /// 
    private void SubmitInitializeTask()
    {
        DataTable dt = null;

        DatabaseFactory.Factory factory = new DatabaseFactory.FactoryManager().factory;

        // The deletes share one transaction, so a source row and its tasks are removed together or
        // not at all.
        factory.BeginTransaction();
        try
        {
            //通过同步id关联该行业的同步任务
            //如果同步成功行业等于36行则删除该同步数据和所有同步任务
            dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("select SyncDataId,count(1) as count from T_SyncIndustryTask where [Status]=1 group by SyncDataId"));

            foreach (DataRow dr in dt.Rows)
            {
                // A SyncDataId is removed only when exactly 36 of its tasks are at Status 1. Any
                // other count leaves the source row and all its tasks in place.
                if (Shove._Convert.StrToInt(dr["count"].ToString(), 0) == 36)
                {
                    //删除同步数据
                    factory.Delete("T_SyncIndustryData", "Id=" + dr["SyncDataId"].ToString());
                    //删除同步任务
                    factory.Delete("T_SyncIndustryTask", "SyncDataId=" + dr["SyncDataId"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            factory.RollbackTranscation();
            factory.Close();
            SitePublicFunction.RecordError(ex);
            return;
        }
        factory.CommitTranscation();
        factory.Close();
    }
}
