/*
 * Applies navigation configuration for a site, one device type at a time. It restores and then
 * overrides navigate names, links, orders and parents; it sets which navigates, types and contents
 * are enabled, shown and managed on a device, and syncs the enabled type and content fields in
 * T_ColumnsConfig. It also enables WeChat navigates listed in a one-shot XML file, and writes the
 * site-type options plus the LinkUrl_Back and ParentId_Back copies that the reset later restores
 * from. The reset and navigate-data entry points share one static lock and delegate to private
 * workers. Those workers, like the show and WeChat methods, open the factory and, on most failures
 * after that, jump to an e label that closes it with true and clears the navigate cache. The
 * navigate-data worker uses ResetTypeFields and ResetContentFields per navigate and ends through
 * TorneniaConfigNavigateDataClearCache on both outcomes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.IO;
using System.Web.Caching;
using Shove.DatabaseFactory;
using System.Xml;

using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Others;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;


namespace SolteVex.Site.Business
{
    /// <summary>
    /// Derives from DBFactory, so OpenFactory, CloseFactory and this.Factory belong to the
    /// instance. The field helpers below call OpenFactory and CloseFactory themselves even though
    /// they run between the navigate-data worker's own open and close.
    /// </summary>
    public class SiteTorneniaConfigData : DBFactory
    {
        /// <summary>
        /// 业务锁
        /// </summary>
        static object _lock = new object();


        /// <summary>
        /// 配置重置数据
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="config">配置数据</param>
        /// <param name="isResetNameAndLinkUrl">是否重置名称</param>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true：成功，false：执行不成功</returns>
        public bool TorneniaConfigResetData(int deviceType, DataTable config, bool isResetNameAndLinkUrl, out string erMsg)
        {
            erMsg = string.Empty;
            lock (_lock)
            {
                // The whole worker, including its database writes and cache clearing, runs inside
                // the lock, so a second caller blocks until the first has returned.
                return _TorneniaConfigResetData(deviceType, config, isResetNameAndLinkUrl, out erMsg);
            }
        }
        /// <summary>
        /// Restores links and parents from their _Back copies, then applies the pushed names,
        /// orders, links and (PC only) parents. The backups are written by TorneniaConfigSiteType.
        /// Returns false and sets erMsg on the first invalid row; rows already updated before that
        /// row stay updated.
        /// </summary>
        private bool _TorneniaConfigResetData(int deviceType, DataTable config, bool isResetNameAndLinkUrl, out string erMsg)
        {
            RuntimeLog.Write.Info("#TorneniaConfigResetData -->开始执行");
            erMsg = string.Empty;
            // Set before the device check below, so even a rejected call changes the current visit
            // device.
            CachePage.CurrentVisitDevice = deviceType;

            // Cast without a range check; a value that matches no accepted member simply fails the
            // comparison that follows.
            SitePublicEnum.DeviceDataType sddt = (SitePublicEnum.DeviceDataType)deviceType;
            // Only PC, mobile and APP are accepted here; WeChat has its own entry point,
            // TorneniaConfigWeixin.
            if (sddt != SitePublicEnum.DeviceDataType.PC数据 && sddt != SitePublicEnum.DeviceDataType.手机数据 && sddt != SitePublicEnum.DeviceDataType.APP数据)
            {
                erMsg = "目前不支持当前设备";
                return false;
            }
            // Cancels cache loading, empties the navigate cache and pauses SitePublicThread before
            // any write. From here every exit path calls SitePublicThread.Resum, including the
            // failed open just below, so the background thread is not left stopped.
            CacheInit.CancelLoad = true;
            Navigate.Public.Navigate.NavigateCache.Clear();
            SitePublicThread.Stop();
            RuntimeLog.Write.Info("TorneniaConfigResetData 传入参数：deviceType=" + deviceType + ",isResetNameAndLinkUrl="+ isResetNameAndLinkUrl + "总数:"+(config==null ? 0:config.Rows.Count));

            // Per-row values parsed from config; -1 is the fallback whenever a cell does not parse
            // as a number.
            long id = -1;
            int type = -1;
            string name = string.Empty;
            string linkUrl = string.Empty;
            long parentId = -1;
            int order = -1;

            long nid = -1;
            // dt times the whole call, while time is reset after each step for the per-step log
            // lines.
            DateTime dt = DateTime.Now;
            DateTime time = DateTime.Now;
            StringBuilder sbt = new StringBuilder();
            // Opened with true here; the success path closes with false and the e label closes
            // with true.
            if (!this.OpenFactory(true))
            {
                SitePublicThread.Resum();
                erMsg = "打开数据库连接失败";
                return false;
            }
            // LinkUrl is restored only for T_NavigateExtends rows with Id below 20000, and for
            // rows below 50000 in each type extend table added next. ParentId is restored for
            // every T_NavigateExtends row.
            sbt.Append("update T_NavigateExtends set LinkUrl=LinkUrl_Back where Id<20000;update T_NavigateExtends set ParentId=ParentId_Back;");

            // One statement per navigate type's extend table is appended, and all of them run with
            // the two above in a single ExecuteNonQuery.
            List<Navigate.Public.NavigateType> nType_List = Navigate.Public.NavigateType.AllTypes();
            foreach (Navigate.Public.NavigateType item in nType_List)
            {
                sbt.Append("update " + item.ExtendTypeTable + " set LinkUrl=LinkUrl_Back where Id<50000;");
            }
            try
            {
                // If this batch throws, the method fails before any config row is applied.
                this.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sbt.ToString()));
            }
            catch (Exception ex) 
            { 
                RuntimeLog.Write.Info("TorneniaConfigResetData 还原链接失败", ex);
                erMsg = "还原链接失败";
                goto e;
            }

            RuntimeLog.Write.Info("#还原栏目和类别链接　-->执行时间"+DateTime.Now.Subtract(time).Duration().TotalMilliseconds + " 毫秒"); 
            time = DateTime.Now;
            // A null or empty config stops after the restore and still returns true, so the call
            // acts as a plain reset to the backed-up links and parents.
            if (config != null && config.Rows.Count != 0)
            {
                StringBuilder sbConfig = new StringBuilder();
                sbConfig.AppendLine("传入的配置内容:");
                // Reading every named column here means a config missing any of type, id,
                // parentID, name, order, linkurl or navigateID throws from the DataRow indexer
                // before any row is applied.
                foreach (DataRow dr in config.Rows)
                {
                    sbConfig.AppendLine("type:" + dr["type"].ToString() + "|id:" + dr["id"].ToString() + "|parentID:" + dr["parentID"].ToString() + "|name:" + dr["name"].ToString() + "|order:" + dr["order"].ToString() + "|linkurl:" + dr["linkurl"].ToString() + "|navigateID:" + dr["navigateID"].ToString() + "#");
                }
                RuntimeLog.Write.Info("TorneniaConfigResetData 开始执行,传入的XML:" + sbConfig.ToString());
                // sbt is reused to collect the UPDATE statements for type rows, which run as one
                // batch after the loop.
                sbt = new StringBuilder();
                {
                    // The returned list is not used here.
                    NavigateCollection.Create().ChildrensByObject(sddt, string.Empty, string.Empty, 0, 0);

                    foreach (DataRow dr in config.Rows)
                    {
                        // Because both fall back to -1, a row with empty id and empty parentID
                        // gives -1 == -1 and fails the self-parent check below.
                        id = Shove._Convert.StrToLong(dr["id"].ToString(), -1);
                        type = Shove._Convert.StrToInt(dr["type"].ToString(), -1);
                        name = dr["name"].ToString();
                        linkUrl = dr["linkurl"].ToString();
                        parentId = Shove._Convert.StrToLong(dr["parentID"].ToString(), -1);
                        order = Shove._Convert.StrToInt(dr["order"].ToString(), -1);

                        //当前节点如果和父节点相等则，直接退出
                        if (id == parentId)
                        {
                            erMsg = "配置出现问题不能上级ID不能等于自身ID";
                            goto e;
                        }

                        // Rows whose type is neither 0 nor 1 are skipped without an error.
                        if (type == 0)//栏目
                        {
                            Navigate.Public.Navigate navigate = Navigate.Public.Navigate.Create(id);

                            //这只PC栏目时，才处理父节点信息
                            if (sddt == SitePublicEnum.DeviceDataType.PC数据)
                            {
                                // Walks up from the requested parent through each ancestor's
                                // current ParentId; reaching the row's own id means the new parent
                                // would close a cycle, so the run fails. Example: moving 5 under 9
                                // while 9's parent is 5 finds 5 on the second step.
                                Navigate.Public.Navigate topNavigate = Navigate.Public.Navigate.Create(parentId);
                                while (topNavigate != null && topNavigate.ID > 0)
                                {
                                    if (topNavigate.ID == id)
                                    {
                                        erMsg = "传的config参数存在问题,ParentId进入了死循环";
                                        goto e;
                                    }

                                    topNavigate = Navigate.Public.Navigate.Create(topNavigate.GetPropertyToLong(sddt, "ParentId"));
                                }
                                // Set without the device argument, unlike Name, Order and LinkUrl
                                // below, and only for PC calls.
                                navigate.SetProperty("ParentId", parentId);
                            }


                            // Name and order change only when isResetNameAndLinkUrl is true; an
                            // order of 0 or the -1 fallback leaves the stored order in place.
                            if (isResetNameAndLinkUrl)
                            {
                                navigate.SetProperty(sddt, "Name", name);
                                if (order > 0)
                                {
                                    navigate.SetProperty(sddt, "Order", order);
                                }
                            }

                            // An empty linkurl keeps the link just restored from LinkUrl_Back,
                            // whatever isResetNameAndLinkUrl says.
                            if (!string.IsNullOrEmpty(linkUrl))
                            {
                                navigate.SetProperty(sddt, "LinkUrl", linkUrl);
                            }
                            // Each navigate is saved as soon as its row is handled. If a later row
                            // fails, the type statements already queued in sbt are dropped,
                            // because that batch runs only after the loop.
                            if (!navigate.Update(out erMsg))
                            {
                                goto e;
                            }
                        }
                        else if (type == 1)//类别
                        {
                            // For type rows, id is the type's MasterId, and navigateID picks the
                            // navigate whose NaviType names the extend table to update.
                            nid = Shove._Convert.StrToLong(dr["navigateID"].ToString(), -1);

                            Navigate.Public.Navigate navigate = Navigate.Public.Navigate.Create(nid);
                            string temp;

                            if (isResetNameAndLinkUrl)
                            {
                                // Builds one UPDATE per row; single quotes in name and linkurl are
                                // doubled for the SQL literal, so a'b is written as 'a''b'.
                                temp = "update " + navigate.NaviType.ExtendTypeTable + " set ";

                                temp += "[Name]='" + name.Replace("'", "''") + "'";
                                if (order > 0)
                                {
                                    temp += ",[Order]=" + order;
                                }
                                if (!string.IsNullOrEmpty(linkUrl))
                                {
                                    temp += ",[LinkUrl]='" + linkUrl.Replace("'", "''") + "'";
                                }
                            }
                            else
                            {
                                // Without the name reset, a row with no link has nothing to write
                                // and is skipped.
                                if (string.IsNullOrEmpty(linkUrl)) continue;
                                temp = "update " + navigate.NaviType.ExtendTypeTable + " set ";

                                temp += "[LinkUrl]='" + linkUrl.Replace("'", "''") + "'";
                            }

                            // Limits the update to this type's extend row for the calling device.
                            temp += " where MasterId=" + id + " and DeviceType=" + deviceType + ";";
                            sbt.Append(temp);
                        }
                    }
                }
                RuntimeLog.Write.Info("#重置栏目　-->执行时间"+DateTime.Now.Subtract(time).Duration().TotalMilliseconds + " 毫秒"); 

                time = DateTime.Now;
                //执行SQL
                string ss = sbt.ToString();
                // The string is empty when no type row produced a statement.
                if (!string.IsNullOrEmpty(ss))
                {
                    try
                    {
                        // A failure in the type batch is only logged; the method still returns
                        // true.
                        this.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(ss));
                    }
                    catch (Exception ex) { RuntimeLog.Write.Info("TorneniaConfigResetData 失败", ex); }
                }

                RuntimeLog.Write.Info("#重置类别　-->执行时间"+DateTime.Now.Subtract(time).Duration().TotalMilliseconds + " 毫秒"); 

            }

            // Reached only when every row passed. The navigate cache was already emptied before
            // the restore, so only CacheData is cleared here.
            this.CloseFactory(false);
            RuntimeLog.Write.Info("TorneniaConfigResetData 完成 耗时：" + DateTime.Now.Subtract(dt).Duration().TotalMilliseconds + " 毫秒\r\n\r\n");
            CacheData.Clear();
            SitePublicThread.Resum();
            return true;
        
        // Shared failure exit for every goto in the worker. erMsg holds whatever the failing step
        // set, including the message filled by navigate.Update.
        e:
            this.CloseFactory(true);
            CacheData.Clear();
            Navigate.Public.Navigate.NavigateCache.Clear();
            SitePublicThread.Resum();
            RuntimeLog.Write.Info("TorneniaConfigResetData 失败,原因:"+erMsg);
            return false;
        }

        /// <summary>
        /// 配置数据导航节点
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="config">导航栏目集合</param>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true：成功，false：执行不成功</returns>
        public bool TorneniaConfigNavigateData(int deviceType, DataTable config, out string erMsg)
        {
            erMsg = string.Empty;
            lock (_lock)
            {
                // As with the reset, the whole worker runs inside the shared lock.
                return _TorneniaConfigNavigateData(deviceType, config, out erMsg); 
            }
        }

        /// <summary>
        /// Makes config the set of navigates enabled and managed on one device. It first clears the
        /// device flags on all navigates and their extend rows, then re-enables each listed
        /// navigate with up to four ancestors, its chosen types and their child chains, and those
        /// types' contents. Finally it rewrites the enabled type and content fields. Rows with the
        /// same nid are merged before processing.
        /// </summary>
        private bool _TorneniaConfigNavigateData(int deviceType, DataTable config, out string erMsg)
        {
            erMsg = string.Empty;
            // Set before validation, so a rejected call still changes the current visit device.
            CachePage.CurrentVisitDevice = deviceType;

            SitePublicEnum.DeviceDataType sddt = (SitePublicEnum.DeviceDataType)deviceType;
            // time times the whole call; time1 is reset after each step for the per-step log
            // lines.
            DateTime time = DateTime.Now;
            DateTime time1 = DateTime.Now;

            // An empty config is rejected here, unlike the reset, which accepts it.
            if (config == null || config.Rows.Count == 0)
            {
                erMsg = "无效的配置";
                return false;
            }
            if (sddt != SitePublicEnum.DeviceDataType.PC数据 && sddt != SitePublicEnum.DeviceDataType.手机数据 && sddt != SitePublicEnum.DeviceDataType.APP数据)
            {
                erMsg = "目前不支持当前设备";
                return false;
            }

            #region Log初始处理
            
            RuntimeLog.Write.Info(
                "TorneniaConfigNavigateData 传入参数：deviceType=" + deviceType +
                ",当前设备开通状态:" +
                "pc=" + SitePublicValue.Service.IsOpenPCSite +
                ",mobile=" + SitePublicValue.Service.IsOpenMobile +
                ",app=" + SitePublicValue.Service.IsOpenApp);

            StringBuilder sbConfig = new StringBuilder();
            sbConfig.AppendLine("传入的配置表内容:");
            // Every row must carry nid, type_ids, t_fields and c_fields, or the DataRow indexer
            // throws here before any state has changed.
            foreach (DataRow dr in config.Rows)
            {
                sbConfig.AppendLine(
                    "nid:" + dr["nid"].ToString() +
                    "|type_ids:" + dr["type_ids"].ToString() +
                    "|t_fields:" + dr["t_fields"].ToString() +
                    "|c_fields:" + dr["c_fields"].ToString() + "#");
            }

            RuntimeLog.Write.Info("TorneniaConfigNavigateData 开始执行,传入的XML:" + sbConfig.ToString());

            #endregion

            #region 获取ShoveWebBll目录配置信息
            
            // Checked before any cache or thread change, so this failure leaves the caches and the
            // background thread as they were.
            if (SolteVex.Business.CloudBusinessLogic.IsError_Get_Site_SiteInfo)
            {
                erMsg = "获取云端站点信息时失败";
                return false;
            }

            #endregion

            #region 对传入的配置进行筛选处理
            
            CacheInit.CancelLoad = true;

            CachePage.Refresh();
            // If the query cache cannot be cleared, the method returns before
            // SitePublicThread.Stop, so no Resum is needed on this path; CacheInit.CancelLoad has
            // already been set to true.
            if (!QueryCacheProxy.ClearCache())
            {
                erMsg = "清除查询缓存失败";
                RuntimeLog.Write.Info("TorneniaConfigNavigateData 清除查询缓存失败");
                return false;
            }

            // From here every exit must resume the thread. The catch below calls Resum directly,
            // and the e label reaches it through TorneniaConfigNavigateDataClearCache.
            SitePublicThread.Stop();

            {
                // Merges config rows by nid. type_ids and t_fields are joined with commas, and
                // c_fields with '^', the separators the type loop and ResetContentFields split on.
                // Example: rows (7,'1,2','a','3=Title') and (7,'3','b','4=Body') become
                // (7,'1,2,3','a,b','3=Title^4=Body').
                DataTable tc = new DataTable(); ;
                tc.Columns.Add("nid", Type.GetType("System.Int32"));
                tc.Columns.Add("type_ids", Type.GetType("System.String"));
                tc.Columns.Add("t_fields", Type.GetType("System.String"));
                tc.Columns.Add("c_fields", Type.GetType("System.String"));
                tc.AcceptChanges();

                try
                {
                foreach (DataRow dr in config.Rows)
                {
                    // nid goes into a filter expression unquoted. A non-numeric or empty nid makes
                    // Select throw, or the Int32 column rejects it, and the catch turns that into
                    // a failure after resuming the thread.
                    DataRow[] drs = tc.Select("nid=" + dr["nid"].ToString());
                    if (drs.Length == 0)
                    {
                        DataRow drAdd = tc.NewRow();
                        drAdd["nid"] = dr["nid"];
                        drAdd["type_ids"] = dr["type_ids"];
                        drAdd["t_fields"] =dr["t_fields"];
                        drAdd["c_fields"] = dr["c_fields"];
                        tc.Rows.Add(drAdd);
                    }
                    else
                    {
                        // An empty type_ids on a duplicate row leaves an empty entry such as
                        // '1,,3'; the later split uses RemoveEmptyEntries, so it is ignored.
                        drs[0]["type_ids"] = drs[0]["type_ids"].ToString() + "," + dr["type_ids"].ToString();
                        drs[0]["t_fields"] = drs[0]["t_fields"].ToString() + "," + dr["t_fields"].ToString();

                        drs[0]["c_fields"] = drs[0]["c_fields"].ToString() + "^" + dr["c_fields"].ToString();
                    }
                }
                }
                catch (Exception ex)
                {
                    SitePublicThread.Resum();
                    erMsg = ex.Message;
                    RuntimeLog.Write.Info("TorneniaConfigNavigateData 配置表处理失败", ex);
                    return false;
                }
                tc.AcceptChanges();
                // From here config is the merged table, so the main loop sees each nid once.
                config = tc;
            }

            // Both arrays and the three below are indexed by deviceType. Slot 0 is empty, and the
            // later slots follow the order of the device column names.
            string[] dataColumnName = {"", "PCData", "MobileData", "WeixinData", "AppData" };
            string[] isDataColumnName = { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" };

            string isColumnName = isDataColumnName[deviceType];
            string deviceColumnName = new string[] { "", "DeviceP", "DeviceM", "DeviceW", "DeviceApp" }[deviceType];
            // LIKE patterns that test one character of LastDevStatus. The device's position is one
            // more than the number of leading underscores, so '_1%' matches values whose second
            // character is '1'. deviceColumnMathExp is the regex form used on rows already loaded;
            // it also requires every earlier character to be 0 or 1.
            string deviceColumnValueExp = new string[] { "", "1%", "_1%", "__1%", "___1%" }[deviceType];
            string deviceColumnMathExp = new string[] { "", "^1.*", "^[01]{1}1.*", "^[01]{2}1.*", "^[01]{3}1.*" }[deviceType];
            string otherDataColumnName = dataColumnName[deviceType];

            // Builds an OR of the device columns of every other device that is open, used as a
            // where clause. Example: a mobile call with PC and app open gives 'DeviceP or
            // DeviceApp'.
            string otherDevices = string.Empty;
            if (sddt != SitePublicEnum.DeviceDataType.PC数据)
            {
                if (SitePublicValue.Service.IsOpenPCSite > 0 || sddt == SitePublicEnum.DeviceDataType.PC数据 && SitePublicValue.Service.IsBuyPC && SitePublicValue.SiteInfo.IsBuyPreview)
                {
                    otherDevices = "DeviceP";
                }
            }
            if (sddt != SitePublicEnum.DeviceDataType.手机数据)
            {
                if (SitePublicValue.Service.IsOpenMobile > 0 || sddt == SitePublicEnum.DeviceDataType.手机数据 && SitePublicValue.Service.IsBuyMobile && SitePublicValue.SiteInfo.IsBuyPreview)
                {
                    otherDevices += string.IsNullOrEmpty(otherDevices) ? "DeviceM" : " or DeviceM";
                }
            }
            if (sddt != SitePublicEnum.DeviceDataType.微信数据)
            {
                if (SitePublicValue.Service.IsOpenWeChat > 0 || sddt == SitePublicEnum.DeviceDataType.微信数据 && SitePublicValue.Service.IsBuyWeixin && SitePublicValue.SiteInfo.IsBuyPreview)
                {
                    otherDevices += string.IsNullOrEmpty(otherDevices) ? "DeviceW" : " or DeviceW";
                }
            }
            if (sddt != SitePublicEnum.DeviceDataType.APP数据)
            {
                if (SitePublicValue.Service.IsOpenApp > 0 || sddt == SitePublicEnum.DeviceDataType.APP数据 && SitePublicValue.Service.IsBuyApp && SitePublicValue.SiteInfo.IsBuyPreview)
                {
                    otherDevices += string.IsNullOrEmpty(otherDevices) ? "DeviceApp" : " or DeviceApp";
                }
            }
           
            #endregion

            #region 打开数据库连接
   
            List<Navigate.Public.Navigate> navigates = null;
            // If the open fails, the thread is resumed here because the e label has not been
            // reached.
            if (!this.OpenFactory(true)) 
            {
                SitePublicThread.Resum();
                erMsg = "打开数据库连接失败";
                return false; 
            }

            #region 获取全部栏目数据

            DataTable dtNavigates = null;
            try
            {
                // Loads the ids of navigates enabled on another open device; otherDevices is empty
                // when no other device is open.
                dtNavigates = this.Factory.Open(
                    "T_Navigates",
                    new Shove.DatabaseFactory.Factory.FieldCollect("Id"),
                    otherDevices,
                    string.Empty,
                    0, 0);
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                goto e;
            }
            RuntimeLog.Write.Info("#配置数据 查询:T_Navigates -->条件:" + otherDevices + " --> 执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
            time1 = DateTime.Now;

            #endregion

            #region 捷用首页管理设备表里面的栏目数据和捷用首页配置数据

            // dtNavigateList holds those ids for Navigate.Create, and arrHave holds the same ids
            // as ',1,2,3' for the NOT IN filter below.
            long[] dtNavigateList = new Int64[dtNavigates.Rows.Count];
            int dtNavigateCnt = 0;
            StringBuilder arrHave = new StringBuilder();
            int loopLimit = 6;
            long parentNaviId = -1;

            foreach (DataRow dr in dtNavigates.Rows)
            {
                dtNavigateList[dtNavigateCnt++] = Shove._Convert.StrToLong(dr["Id"].ToString(), -1);
                arrHave.Append(",").Append(dr["Id"].ToString());
            }
            navigates = Navigate.Public.Navigate.Create(dtNavigateList);
            // The navigates of this device's tree, whose in-memory flags are cleared after the
            // database reset.
            List<Navigate.Public.Navigate> navigates2 = Navigate.Public.NavigateCollection.Create().ChildrensByObject(sddt, string.Empty, string.Empty, 0, 0);

            try
            {
                // Clears this device's column on every navigate that has it set; passing
                // deviceColumnName alone as the where clause makes it a boolean filter. These
                // three updates wipe the device before the loop re-enables only what config lists.
                this.Factory.Update(
                    "T_Navigates",
                    new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                    deviceColumnName);
                RuntimeLog.Write.Info("#配置数据 更新:T_Navigates -->字段:" + deviceColumnName + " --> 执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                time1 = DateTime.Now;
                // Clears IsManage on every extend row of this device.
                this.Factory.Update(
                    "T_NavigateExtends",
                    new Shove.DatabaseFactory.Factory.FieldCollect("IsManage"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                    "DeviceType=" + deviceType);

                RuntimeLog.Write.Info("#配置数据 更新:T_NavigateExtends -->字段:IsManage --> 执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                time1 = DateTime.Now;
                // Hides in the back end every navigate not enabled on another open device. With
                // none loaded, the filter becomes 'Id not in (-1)', which hides all navigates.
                this.Factory.Update(
                    "T_Navigates",
                    new Shove.DatabaseFactory.Factory.FieldCollect("BackgroundShow"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                    "Id not in (" + (arrHave.Length == 0 ? "-1" : arrHave.ToString().TrimStart(',')) + ")");

                RuntimeLog.Write.Info("#配置数据 更新:T_Navigates -->字段:BackgroundShow --> 执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒\r\n");
                time1 = DateTime.Now;

            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                goto e;
            }
            // Applies the same three resets to the navigate objects held for this device, so the
            // flag checks in the loop below see the cleared values.
            foreach (Navigate.Public.Navigate item in navigates2)
            {
                item.SetProperty(isColumnName, false);
                item.SetProperty(sddt, "IsManage", false);
                // A navigate keeps BackgroundShow only if it is in the list of navigates enabled
                // on another open device.
                if (!navigates.Exists(delegate(Navigate.Public.Navigate e)
                {
                    return e.ID == item.ID;
                }))
                {
                    item.BackgroundShow = false;
                }
            }
            
            RuntimeLog.Write.Info("#配置数据 重置栏目缓存 --> 执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
            time1 = DateTime.Now;

            #endregion

            #endregion

            #region 处理栏目数据
            
            // Each row names one navigate; a failure in any row jumps to e and ends the whole
            // call.
            foreach (DataRow dr in config.Rows)
            {
                Navigate.Public.Navigate nav = Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(dr["nid"].ToString(), -1));

                //是否有效的栏目
                if (nav.ID < 1)
                {
                    erMsg = "无效的栏目或获取栏目数据失败";
                    goto e;
                }

                #region 初始化栏目到设备类别

                // Enters for any navigate not already shown, enabled and managed on this device.
                // Ancestors enabled by earlier rows still enter, because the ancestor walk does
                // not set IsManage.
                if (!nav.BackgroundShow || !nav.GetPropertyToBool(isColumnName) || !nav.GetPropertyToBool(sddt, "IsManage"))
                {
                    //保存栏目数据到要处理的设备上
                    if (((IDataExtend)nav.GetProperty(otherDataColumnName)).ID < 1)
                    {
                        for (int i = 1; i < dataColumnName.Length; i++)
                        {
                            if (deviceType == i) continue;

                            if (nav.GetPropertyToBool(isDataColumnName[i]) && ((IDataExtend)nav.GetProperty(dataColumnName[i])).ID > 0)
                            {
                                if (!((IDataExtend)nav.GetProperty(dataColumnName[i])).SaveTo(sddt, out erMsg)) goto e;
                                nav.SetProperty(otherDataColumnName, null);
                                nav.SetProperty(isColumnName, true);
                                break;
                            }
                        }
                        // If no other device had data to copy, the navigate is skipped for good:
                        // it stays hidden, and its types, contents and fields are not touched.
                        if (((IDataExtend)nav.GetProperty(otherDataColumnName)).ID < 1) continue;
                    }

                    //更新栏目数据
                    nav.BackgroundShow = true;
                    // Together with BackgroundShow just above, the device flag and IsManage mark
                    // the navigate as configured for this device; Update saves all three.
                    nav.SetProperty(isColumnName, true);
                    nav.SetProperty(sddt, "IsManage", true);
                    if (!nav.Update(out erMsg)) goto e;
                }

                #endregion

                #region 显示栏目上层

                RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->重置上级栏目  -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                time1 = DateTime.Now;

                // Walks up this device's ParentId chain and makes each ancestor shown and enabled
                // on the device. loopLimit runs 4, 3, 2, 1 and stops after the fourth ancestor,
                // and a navigate that is its own parent ends the walk.
                Navigate.Public.Navigate topNav = Navigate.Public.Navigate.Create(nav.GetPropertyToLong(sddt, "ParentId"));
                loopLimit = 4;
                while (topNav != null && topNav.ID > 0)
                {
                    parentNaviId = topNav.GetPropertyToLong(sddt, "ParentId");
                    if (topNav.ID == parentNaviId)
                    {
                        RuntimeLog.Write.Info("栏目:" + topNav.ID + "的上级和自身一样");
                        break;
                    }

                    // Ancestors get BackgroundShow and the device flag, but IsManage is left as it
                    // is.
                    if (!topNav.BackgroundShow || !topNav.GetPropertyToBool(isColumnName))
                    {
                        topNav.BackgroundShow = true;
                        topNav.SetProperty(isColumnName, true);
                        if (!topNav.Update(out erMsg)) goto e;
                    }

                    if (--loopLimit == 0)
                    {
                        RuntimeLog.Write.Info("栏目:" + topNav.ID + "层次太深或进入了死结");
                        break;
                    }

                    topNav = Navigate.Public.Navigate.Create(parentNaviId);
                }
                
                RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->显示上层栏目 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                time1 = DateTime.Now;

                #endregion

                #region 处理栏目下的类别信息

                DataTable dtTypes = null;
                try
                {
                    // Loads all types of the navigate with the columns the chain walk and the hide
                    // check need. Their device flags are the values from before the type reset
                    // further down.
                    dtTypes = this.Factory.Open(
                        nav.TypeTable,
                        new Shove.DatabaseFactory.Factory.FieldCollect("Id", "IsHide", "ParentId", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "LastDevStatus"),
                        "NavigateId=" + nav.ID,
                        "Id", 0, 0);
                }
                catch (Exception e)
                {
                    erMsg = e.Message;
                    goto e;
                }

                // A navigate with no types skips all type and content handling, including the
                // ResetTypeFields and ResetContentFields calls.
                if (dtTypes != null && dtTypes.Rows.Count != 0)
                {
                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->获取栏目下所有类别 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                    time1 = DateTime.Now;

                    DataRow[] drList = null;
                    // The runtime type of the first row's IsHide picks the filter syntax; a
                    // Boolean uses 'not IsHide', anything else, DBNull included, compares with 0.
                    if (dtTypes.Rows[0]["IsHide"].GetType().Name == "Boolean")
                    {
                        drList = dtTypes.Select("IsHide is null or not IsHide");
                    }
                    else
                    {
                        drList = dtTypes.Select("IsHide is null or IsHide=0");
                    }


                    //初始化必须显示的类别编码
                    dtNavigateCnt = 0;
                    // Sized with 40 spare slots. An index past the end throws, the catch below
                    // logs it, and that id is dropped.
                    dtNavigateList = new long[dtTypes.Rows.Count + 40];
                    // A '*' anywhere in type_ids selects every type that is not hidden, and
                    // explicit ids are added on top. Example: '*,15' on a navigate with visible
                    // types 10 and 11 and hidden type 15 gives 10, 11, 15.
                    bool isS = dr["type_ids"].ToString().Contains("*");
                    if (isS)
                    {
                        //已启用
                        foreach (DataRow item in drList)
                        {
                            dtNavigateList[dtNavigateCnt++] = Shove._Convert.StrToLong(item["Id"].ToString(), -1);
                        }
                    }

                    if (dtNavigateList.Length > 0)
                    {
                        foreach (string item in dr["type_ids"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (item == "*") continue;

                            // Entries that do not parse become -1 and are skipped. Ids that are
                            // not among this navigate's types fail the Select below, so a type of
                            // another navigate cannot be enabled here.
                            long nid = Shove._Convert.StrToLong(item, -1);
                            if (nid != -1)
                            {
                                bool isExists = false;
                                foreach (long idTemp in dtNavigateList)
                                {
                                    if (idTemp == nid)
                                    {
                                        isExists = true;
                                        break;
                                    }
                                }
                                if (!isExists)
                                {
                                    if (dtTypes.Select("Id=" + nid, "Id").Length > 0)
                                    {
                                        try
                                        {
                                            dtNavigateList[dtNavigateCnt++] = nid;
                                        }
                                        catch (Exception e)
                                        {
                                            RuntimeLog.Write.Warning("TorneniaConfigNavigateData 忽略显示的类别超出数据库已存的类别", e);
                                        }
                                    }
                                }
                            }

                        }
                    }

                    // ids holds only the filled part of dtNavigateList.
                    long[] ids = new long[dtNavigateCnt];
                    if (dtNavigateList.Length > 0)
                    {
                        Array.Copy(dtNavigateList, 0, ids, 0, dtNavigateCnt);
                    }

                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->必须显示的类别  -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                    time1 = DateTime.Now;

                    #region 必须显示的类别树上所有的ID集合

                    // For each chosen type, the type itself is added, then a downward chain. The
                    // first child whose device flag is off and whose LastDevStatus has this
                    // device's position set is turned on and added, then that child's first child,
                    // up to five levels. Only the first child returned by Select is followed at
                    // each level.
                    StringBuilder sbNavigates = new StringBuilder();
                    foreach (long id in ids)
                    {
                        DataRow[] drNavigate = dtTypes.Select("Id=" + id, "Id");
                        if (drNavigate.Length == 0) continue;

                        sbNavigates.Append(",").Append(drNavigate[0]["Id"].ToString());
                        
                        drNavigate = dtTypes.Select("ParentId=" + drNavigate[0]["Id"].ToString());
                        loopLimit = 5;
                        // A DBNull flag reads as off, because StrToBool falls back to false.
                        while (drNavigate.Length > 0 && (drNavigate[0][deviceColumnName] == null || !Shove._Convert.StrToBool(drNavigate[0][deviceColumnName].ToString(), false)))
                        {
                            if (drNavigate[0]["Id"].Equals(drNavigate[0]["ParentId"]))
                            {
                                RuntimeLog.Write.Info("栏目:" + nav.ID + "-->类别:" + drNavigate[0]["Id"].ToString() + "上级和自身一样");
                                break;
                            }
                            // A child whose LastDevStatus does not have this device's position set
                            // ends the chain.
                            if (!Regex.IsMatch(drNavigate[0]["LastDevStatus"].ToString(), deviceColumnMathExp))
                            {
                                break;
                            }
                            // Changes only the in-memory row; the database gets the flag through
                            // the 'Id in (...)' update below.
                            drNavigate[0][deviceColumnName] = true;
                            sbNavigates.Append(",").Append(drNavigate[0]["Id"].ToString());
                            if (--loopLimit == 0)
                            {
                                RuntimeLog.Write.Info("栏目:" + nav.ID + "-->类别:" + drNavigate[0]["Id"].ToString() + "的层次太深或进入了死结");
                                break;
                            }

                            drNavigate = dtTypes.Select("ParentId=" + drNavigate[0]["Id"].ToString());
                        }
                    }
                    
                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->显示类别的所有上层  -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                    time1 = DateTime.Now;

                    #endregion

                    try
                    {
                        // Hides every type of the navigate on this device before the collected ids
                        // are shown again, so the order of these two updates matters.
                        this.Factory.Update(
                            nav.TypeTable,
                            new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                            "NavigateId=" + nav.ID);
                    }
                    catch (Exception e)
                    {
                        erMsg = e.ToString();
                        goto e;
                    }

                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->隐栏目所有类别  -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                    time1 = DateTime.Now;

                    #region 重置内容数据

                    // The extend table of the content table, which holds MasterId, DeviceType and
                    // TypeId for each content on each device.
                    string contentTableName = Table.Create(TableRelation.GetExtendTable(nav.ContentTableId)).Name;
                    try
                    {
                        // Hides the contents whose extend row for this device belongs to any type
                        // of this navigate.
                        this.Factory.Update(
                            nav.ContentTable,
                            new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                            "Id in (select MasterId from " + contentTableName + " where DeviceType=" + deviceType + " and TypeId in (select Id from " + nav.TypeTable + " where NavigateId=" + nav.ID + "))");
                    }
                    catch (Exception e)
                    {
                        erMsg = e.ToString();
                        goto e;
                    }

                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->隐栏目所有内容 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                    time1 = DateTime.Now;
                    #endregion

                    #region 显示选择的类别显示
                    // Duplicate ids can appear when two chosen types lead to the same child; the
                    // IN lists below accept them.
                    string temp = sbNavigates.ToString().TrimStart(',');
                    if (!string.IsNullOrEmpty(temp))
                    {
                        string typeTableName = Table.Create(TableRelation.GetExtendTable(nav.TypeTableId)).Name;
                        DataTable dtTypeExtend = null;
                        try
                        {
                            // Finds which of the collected types already have an extend row for
                            // this device.
                            dtTypeExtend = this.Factory.Open(
                                typeTableName,
                                new Factory.FieldCollect("MasterId"),
                                "MasterId in (" + temp + ") and DeviceType=" + deviceType,
                                "MasterId", 0, 0);
                        }
                        catch (Exception e)
                        {
                            erMsg = e.ToString();
                            goto e;
                        }

                        long navId = -1;
                        // Types without an extend row for this device get one copied from another
                        // device, and types that already have one are skipped. When the query
                        // found none at all, every collected id is processed.
                        foreach (string item in temp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (dtTypeExtend == null || dtTypeExtend.Rows.Count == 0)
                            {
                                //如果无扩展数据
                                navId = Shove._Convert.StrToLong(item, -1);
                            }
                            else
                            {
                                DataRow[] rows = dtTypeExtend.Select("MasterId=" + item, "MasterId");
                                if (rows.Length > 0)
                                {
                                    //如果扩展数据内已存在数据，则忽略
                                    continue;
                                }
                                navId = Shove._Convert.StrToLong(item, -1);
                            }

                            DataHelper.IData nextNaviType = (DataHelper.IData)nav.CreateType(navId);

                            #region 将ID类别编码数据写到其他设备的扩展栏目数据列表中
                            
                            // Tries only slots 1 and 2 of dataColumnName, skipping the calling
                            // device; the first enabled source with data is saved to this device.
                            for (int i = 1; i < 3; i++)
                            {
                                if (deviceType == i) continue;
                                if (nextNaviType.GetPropertyToBool(isDataColumnName[i]) && ((IDataExtend)nextNaviType.GetProperty(dataColumnName[i])).ID > 0)
                                {
                                    if (!((IDataExtend)nextNaviType.GetProperty(dataColumnName[i])).SaveTo(sddt, out erMsg))
                                    {
                                        goto e;
                                    }
                                    break;
                                }
                            }

                            #endregion

                        }

                        RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->自动同步类别数据 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                        time1 = DateTime.Now;

                        #region 更新类别的显示

                        try
                        {
                            // Shows the collected types on this device.
                            this.Factory.Update(
                                nav.TypeTable,
                                new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                                new Shove.DatabaseFactory.Factory.FieldValueCollect(true),
                                "Id in (" + temp + ")");
                        }
                        catch (Exception e)
                        {
                            erMsg = e.ToString();
                            goto e;
                        }
                        RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->显示指定类别 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                        time1 = DateTime.Now;

                        #endregion

                        #region 更新类别下内容显示
                        try
                        {
                            // Shows the contents of those types that have an extend row for this
                            // device and whose LastDevStatus has this device's position set, using
                            // the LIKE pattern chosen above.
                            this.Factory.Update(
                                nav.ContentTable,
                                new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                                new Shove.DatabaseFactory.Factory.FieldValueCollect(true),
                                "Id in (select MasterId from " + contentTableName + " where DeviceType=" + deviceType + " and TypeId in (" + temp + ")) and LastDevStatus like '" + deviceColumnValueExp + "'");
                        }
                        catch (Exception e)
                        {
                            erMsg = e.ToString();
                            goto e;
                        }
                        RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->显示内容 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                        time1 = DateTime.Now;

                        #endregion
                    }
                    #endregion


                    // Strips the M_, App_ and W_ prefixes before the names are matched against
                    // ColumnName, so 'M_Title,M_Price' becomes 'Title,Price'.
                    string typeFields = dr["t_fields"].ToString().Replace("M_", "").Replace("App_", "").Replace("W_", "");
                    // ResetTypeFields records its own error and does not set erMsg, so the reason
                    // logged at e is whatever erMsg held before.
                    if (!ResetTypeFields(nav.TypeTableId, "ColumnName", nav.ID,deviceType, typeFields))
                    {
                        goto e;
                    }
                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->重置类别字段 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
                    time1 = DateTime.Now;

                    // c_fields keeps its 'typeIds=names^…' shape after the prefixes are stripped;
                    // ResetContentFields parses it.
                    string contentFields = dr["c_fields"].ToString().Replace("M_", "").Replace("App_", "").Replace("W_", "");
                    if (!ResetContentFields(nav.ContentTableId, "ColumnName", nav.ID,  deviceType, contentFields))
                    {
                        goto e;
                    }
                    RuntimeLog.Write.Info("#配置数据 -->栏目ID:" + nav.ID + " -->重置内容字段 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒\r\n");
                    time1 = DateTime.Now;

                }
                #endregion
            }


            #endregion

            this.CloseFactory(false);

            time1 = DateTime.Now;
            // The success path clears caches with isError false, which keeps the navigate cache,
            // and also resumes the thread.
            TorneniaConfigNavigateDataClearCache(deviceType, false);
            RuntimeLog.Write.Info("#配置数据 -->清除缓存 -->执行时间" + DateTime.Now.Subtract(time1).Duration().TotalMilliseconds + " 毫秒");
            time1 = DateTime.Now;

            RuntimeLog.Write.Info("TorneniaConfigNavigateData 执行完成 耗时：" + DateTime.Now.Subtract(time).Duration().TotalMilliseconds + " 毫秒\r\n\r\n");
            return true;
        // Failure exit for every goto in the worker. It closes with true and clears caches with
        // isError true, which also empties the navigate cache and resumes SitePublicThread.
        e:
            this.CloseFactory(true);
            TorneniaConfigNavigateDataClearCache(deviceType, true);
            RuntimeLog.Write.Info("TorneniaConfigNavigateData 执行失败, 原因：" +erMsg);
            return false;

        }
        /// <summary>
        /// Final step for both outcomes of the navigate-data worker. It turns the query cache on,
        /// clears the data, search, page, static, field and page-control caches, and deletes this
        /// device's PageElement XML file. It then resumes SitePublicThread, so it must be the last
        /// call on each path. The navigate cache is cleared only on error.
        /// </summary>
        private void TorneniaConfigNavigateDataClearCache(int deviceType, bool isError)
        {
            QueryCache.OpenQueryCache = true;
            if (isError)
            {
                Navigate.Public.Navigate.NavigateCache.Clear();
            }
            SolteVex.Site.Cache.CacheData.Clear();
            QueryCache.SearchCache.Clear();
            CachePage.Refresh();
            //清除静态缓存-页面
            CacheStatic.Clear();
            FieldFactory.ClearMemoryCache();
            
            //清除该站点设备类型的"页面元素"缓存
            System.IO.FileInfo fi = new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/PageElement_" + deviceType + ".xml");
            // A failed delete is logged as an error and does not fail the call.
            if (fi.Exists)
            {
                try
                {
                    fi.Delete();
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("清除页面元素缓存失败", ex);
                }
            }

            PageControl.Create().ClearCache();
            
            SitePublicThread.Resum();
        }

        /// <summary>
        /// Syncs the Option 17 rows of T_ColumnsConfig for one navigate and device with a comma
        /// list of column names. An empty list disables all of them. When no rows exist yet, one
        /// row is inserted for each listed column of the type table. Otherwise listed columns are
        /// enabled or inserted, extra rows for the same column are deleted, and every unlisted row
        /// is disabled. deviceFieldName is used both in SQL and in DataTable filters.
        /// </summary>
        private bool ResetTypeFields(int typeTableId, String deviceFieldName, long navigateId, int deviceType, string fields)
        {
            // Unaliased form for the direct update; the join query below uses the same conditions
            // on alias a.
            string where = "NavigateId =" + navigateId + " and [Option]=17 and DataType=" + deviceType;
            DataTable dt = null;

            // Opens its own factory; each return below closes it, with true on failure and false
            // on success.
            if (!this.OpenFactory(true))
            {
                return false;
            }
            if (string.IsNullOrEmpty(fields))
            {
                try
                {
                    this.Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false), where);
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                this.CloseFactory(false);

                return true;
            }


            where = "a.NavigateId =" + navigateId + " and a.[Option]=17 and a.DataType=" + deviceType;
            try
            {
                // Unions config rows joined to real table columns with those joined to virtual
                // columns, and sorts by the name column so Select results come back in name order.
                dt = this.Factory.ExecuteQuery(
                        SitePublicFunction.ConvertSqlForDbs(@"
                        select * from (
                        select a.Id,b.ColumnName from T_ColumnsConfig as a,T_TableColumns as b
                        where a.ColumnId=b.Id and " + where + @"
                        UNION ALL 
                        select a.Id,b.ColumnName from T_ColumnsConfig as a,T_VirtualColumns as b
                        where a.ColumnId=b.Id and " + where + ") as x order by "+ deviceFieldName));
                
                if (dt == null || dt.Rows.Count == 0)
                {
                    // Inserted rows start with Enabled and ShowInList set to 1, TypeId -1 and both
                    // Original flags 0. Only T_TableColumns is read, so virtual columns are not
                    // inserted. Example: fields 'Title,Price' gives "in ('Title','Price')" after
                    // quotes are doubled.
                    this.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                        insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                        select 17,{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}] in ('" + string.Join("','", fields.Replace("'", "''").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + "')",
                                navigateId, 1, 1,  -1, deviceType, typeTableId,deviceFieldName)));
                                
                    this.CloseFactory(false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // exists holds lowercase names as ',a,b,' so a name repeated in any case is handled
            // once; DataTable.Select compares strings without case by default.
            string exists = ",";
            StringBuilder sbEnables = new StringBuilder();
            StringBuilder sbDeletes = new StringBuilder();
            foreach (string item in fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string key = item.ToLower();
                if (!exists.Contains("," + key + ","))
                {
                    // The OriginalRows view still returns rows already marked deleted; the
                    // RowState check below keeps such rows from being enabled again.
                    DataRow[] rows = dt.Select(deviceFieldName + "='" + item + "'", deviceFieldName, DataViewRowState.OriginalRows);
                    if (rows.Length == 0)
                    {
                        try
                        {
                            this.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                        insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                        select 17,{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}]='" + item.Replace("'", "''") + "'",
                                    navigateId, 1, 1, -1, deviceType, typeTableId, deviceFieldName)));
                        }
                        catch (Exception ex)
                        {
                            this.CloseFactory(true);
                            SitePublicFunction.RecordError(ex);
                            return false;
                        }
                    }
                    else if (rows[0].RowState != DataRowState.Deleted)
                    {

                        // The first matching row is kept and enabled, and any further rows for the
                        // same column are queued for deletion, so each listed column ends with one
                        // config row.
                        for (int i = 1; i < rows.Length; i++)
                        {
                            sbDeletes.Append(",").Append(rows[i]["Id"].ToString());
                        }
                        sbEnables.Append(",").Append(rows[0]["Id"].ToString());
                    }
                    exists += key + ",";

                    // Marks all matched rows deleted in dt, so after AcceptChanges only rows for
                    // unlisted columns remain.
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i].Delete();
                    }
                }
            }

            string temp = sbEnables.ToString().TrimStart(',');
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    // Enabled is set to true, while ShowInList is computed in SQL as 0 when
                    // ShowInListOriginal is false or null and as [Enabled] otherwise.
                    this.Factory.Update(
                        "T_ColumnsConfig",
                        new Factory.FieldCollect("Enabled", "ShowInList"),
                        new Factory.FieldValueCollect(true,
                            new Shove.DatabaseFactory.Factory.FieldValueCalculate("ShowInList", SitePublicFunction.ConvertSqlForDbs("case when not ShowInListOriginal or ShowInListOriginal is null then 0 else [Enabled] end"))
                        ),
                        "Id in (" + temp + ")");
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            temp = sbDeletes.ToString().TrimStart(',');
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    this.Factory.Delete(
                        "T_ColumnsConfig",
                        "Id in (" + temp + ")");
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            // Removes the rows marked deleted, leaving only the config rows whose column was not
            // in the list.
            dt.AcceptChanges();

            temp = string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                temp += "," + dr["Id"].ToString();
            }
            temp = temp.Trim(',');
            if (!string.IsNullOrEmpty(temp))
            {
                try
                {
                    // Disables every leftover row, so a column dropped from the list stops being
                    // enabled or shown.
                    this.Factory.Update(
                        "T_ColumnsConfig",
                        new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false),
                        "Id in (" + temp + ")");
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Does the same sync as ResetTypeFields for Option 18 rows, separately for each content
        /// type. fields is a '^' list of 'keys=names' entries, where keys may be a comma list of
        /// type ids and names is a comma list of columns. Each key gets its own query and then
        /// either inserts or an enable, delete and disable pass with TypeId set to the key.
        /// Finally, Option 18 rows whose TypeId is not among the numeric keys are disabled.
        /// </summary>
        private bool ResetContentFields(int contentTableId, String deviceFieldName, long navigateId, int deviceType, string fields)
        {
            string where = "a.NavigateId =" + navigateId + " and a.[Option]=18 and a.DataType=" + deviceType;
            if (!this.OpenFactory(true))
            {
                return false;
            }
            if (string.IsNullOrEmpty(fields))
            {
                try
                {
                    // An empty list disables every Option 18 row of the navigate and device,
                    // whatever its TypeId.
                    this.Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false), "NavigateId =" + navigateId + " and [Option]=18 and DataType=" + deviceType);
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                this.CloseFactory(false);

                return true;
            }

            DataTable dt = null;

            // Only {3}, the type id, is filled in by string.Format; the other conditions are
            // concatenated in here.
            string sqlBase = @"
                            select * from (
                            select a.Id,b.ColumnName from T_ColumnsConfig as a,T_TableColumns as b
                            where a.ColumnId=b.Id and " + where + @" and a.TypeId={3}
                            UNION all
                            select a.Id,b.ColumnName from T_ColumnsConfig as a,T_VirtualColumns as b
                            where a.ColumnId=b.Id and " + where + @" and a.TypeId={3}) as x order by "+ deviceFieldName;



            // Builds key to names. Example: '3,4=Title,Body^5=Price^5=Stock' gives 3 and 4 mapped
            // to 'Title,Body' and 5 mapped to 'Price,Stock'. Entries without '=' are ignored, and
            // only the first part after '=' is used.
            Dictionary<string, string> hashtable = new Dictionary<string, string>();
            string[] arrFields1 = fields.Split(new char[] { '^' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in arrFields1)
            {
                string[] arrFields2 = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (arrFields2.Length != 1)
                {
                    string[] arrFields3 = arrFields2[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (arrFields3.Length > 1)
                    {
                        hashtable.Remove(arrFields2[0]);

                        foreach (string arrItem in arrFields3)
                        {
                            if (hashtable.ContainsKey(arrItem))
                            {
                                hashtable[arrItem] = hashtable[arrItem] + "," + arrFields2[1];
                            }
                            else
                            {
                                hashtable[arrItem] = arrFields2[1];
                            }
                        }
                    }
                    else if (hashtable.ContainsKey(arrFields2[0]))
                    {
                        hashtable[arrFields2[0]] = hashtable[arrFields2[0]] + "," + arrFields2[1];
                    }
                    else
                    {
                        hashtable[arrFields2[0]] = arrFields2[1];
                    }

                }
            }

            dt = null;
            int intTemp;
            string exists;
            StringBuilder sbEnables;
            StringBuilder sbDeletes;
            string typeIN = string.Empty;
            foreach (string key in hashtable.Keys)
            {
                // A non-numeric key becomes -1; it is still queried and inserted with TypeId -1,
                // but it is not added to typeIN.
                intTemp = Shove._Convert.StrToInt(key, -1);
                if (intTemp > 0)
                {
                    typeIN += "," + intTemp;
                }
                try
                {
                    dt = this.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(sqlBase, navigateId, deviceType, deviceFieldName, intTemp)));
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // No config rows yet for this type, so every listed column is inserted in one
                // statement with TypeId set to the key.
                if (dt == null || dt.Rows.Count == 0)
                {
                    try
                    {
                        this.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                        insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                        select 18,{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}] in ('" + string.Join("','", hashtable[key].Replace("'", "''").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + "')",
                                    navigateId, 1, 1, intTemp, deviceType, contentTableId, deviceFieldName)));
                    }
                    catch (Exception ex)
                    {
                        this.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                    continue;
                }
                // The tracking state is reset for each key, so the same column name may be enabled
                // under several types.
                exists = ",";
                sbEnables = new StringBuilder();
                sbDeletes = new StringBuilder();
                foreach (string item in hashtable[key].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string _key = item.ToLower();
                    if (!exists.Contains("," + _key + ","))
                    {
                        DataRow[] drs = dt.Select(deviceFieldName + "='" + item + "'", deviceFieldName, DataViewRowState.OriginalRows);
                        if (drs.Length == 0)
                        {
                            try
                            {
                                this.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                                    insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                                    select 18,{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}]='" + item.Replace("'", "''") + "'",
                                        navigateId, 1, 1, intTemp, deviceType, contentTableId, deviceFieldName)));
                            }
                            catch (Exception ex)
                            {
                                this.CloseFactory(true);
                                SitePublicFunction.RecordError(ex);
                                return false;
                            }
                        }
                        else if (drs[0].RowState != DataRowState.Deleted)
                        {

                            for (int i = 1; i < drs.Length; i++)
                            {
                                sbDeletes.Append(",").Append(drs[i]["Id"].ToString());
                            }
                            sbEnables.Append(",").Append(drs[0]["Id"].ToString());
                        };
                        exists += _key + ",";

                        for (int i = 0; i < drs.Length; i++)
                        {
                            drs[i].Delete();
                        }
                    }
                }
                // Drops the rows claimed by listed names, so the leftover pass disables only
                // unlisted columns of this type.
                dt.AcceptChanges();
                string temp = sbEnables.ToString().TrimStart(',');
                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        this.Factory.Update(
                            "T_ColumnsConfig",
                            new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(true,
                                new Shove.DatabaseFactory.Factory.FieldValueCalculate("ShowInList", SitePublicFunction.ConvertSqlForDbs("case when not ShowInListOriginal or ShowInListOriginal is null then 0 else [Enabled] end"))
                            ),
                            "Id in (" + temp + ")");
                    }
                    catch (Exception ex)
                    {
                        this.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
                temp = sbDeletes.ToString().TrimStart(',');
                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        this.Factory.Delete(
                            "T_ColumnsConfig",
                            "Id in (" + temp + ")");
                    }
                    catch (Exception ex)
                    {
                        this.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
                temp = string.Empty;
                foreach (DataRow dr in dt.Rows)
                {
                    temp += "," + dr["Id"].ToString();
                }
                temp = temp.Trim(',');
                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        this.Factory.Update(
                            "T_ColumnsConfig",
                            new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false),
                            "Id in (" + temp + ")");
                    }
                    catch (Exception ex)
                    {
                        this.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
            }


            // -1 is always in the list, so rows with TypeId -1 are never disabled here. With
            // numeric keys 3 and 5 the filter is 'TypeId not in (-1,3,5)'.
            typeIN = "-1" + typeIN;
            try
            {
                this.Factory.Update(
                    "T_ColumnsConfig",
                    new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false),
                    "NavigateId =" + navigateId + " and [Option]=18 and DataType=" + deviceType + " and TypeId not in (" + typeIN + ")");
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }


        /// <summary>
        /// 配置前试用栏目显示类型
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="config">栏目显示类型</param>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true：成功，false：执行不成功</returns>
        public bool TorneniaConfigNavigateShow(int deviceType, DataTable config, out string erMsg)
        {
            erMsg = string.Empty;
            // Set before validation, like the other entry points; this method takes no lock.
            CachePage.CurrentVisitDevice = deviceType;

            RuntimeLog.Write.Info("TorneniaConfigNavigateShow begin -- deviceType:"+deviceType);
            DateTime time = DateTime.Now;
            if (config == null || config.Rows.Count == 0)
            {
                erMsg = "数据为空";
                return false;
            }
            // Accepts only device types 1 and 2, compared as raw integers rather than through the
            // enum.
            if (deviceType < 1 || deviceType > 2)
            {
                erMsg = "目前不支持当前设备";
                return false;
            }
            #region 获取ShoveWebBll目录配置信息
            
            if (SolteVex.Business.CloudBusinessLogic.IsError_Get_Site_SiteInfo)
            {
                erMsg = "获取云端站点信息时失败";
                return false;
            }

            #endregion

            #region 对传入的配置进行筛选处理

            // Rows with an empty nid are skipped both here and in the main loop; if every row is
            // skipped, the call fails before opening the factory.
            StringBuilder sb = new StringBuilder();
            int nId = 0;
            foreach (DataRow dr in config.Rows)
            {
                if (!string.IsNullOrEmpty(dr["nid"].ToString()))
                {
                    nId++;
                    sb.Append("#").Append(dr["nid"].ToString()).Append("|").Append(dr["type_ids"].ToString());
                }
            }

            if (nId == 0)
            {
                erMsg = "传入的参数config存在问题";
                RuntimeLog.Write.Info("传入的参数config,其最终结果为空");
                return false;
            }

            RuntimeLog.Write.Info("配置参数:"+sb.ToString());
            #endregion

            SitePublicEnum.DeviceDataType sddt = (SitePublicEnum.DeviceDataType)deviceType;
            // Opened before the thread is stopped, so a failed open returns without needing Resum.
            if (!OpenFactory(true))
            {
                erMsg = "打开数据库失败";
                return false;
            }

            // The query cache is switched off for the run and switched back on only on the success
            // path.
            QueryCache.OpenQueryCache = false;

            string typeTableName = string.Empty;
            string contentTableName = string.Empty;
            // Both the success path and the e label resume the thread.
            SitePublicThread.Stop();
            try
            {
                // Clears IsShow1 on every extend row of this device; the loop below applies the
                // same reset to the navigate objects held for the device.
                this.Factory.Update(
                    "T_NavigateExtends",
                    new Shove.DatabaseFactory.Factory.FieldCollect("isShow1"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                    "DeviceType=" + deviceType);
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                goto e;
            }

            List<Navigate.Public.Navigate> navigates = Navigate.Public.NavigateCollection.Create().ChildrensByObject(sddt, string.Empty, string.Empty, 0, 0);
            foreach (Navigate.Public.Navigate item in navigates)
            {
                item.SetProperty(sddt, "IsShow1", false);
            }
            //重置栏目数据类别及内容数据
            foreach (long typeId in TableRelation.TypeToContent.Keys)
            {
                // Despite its name, contentTableName here is the extend table of each type table
                // keyed in TableRelation.TypeToContent; IsNavigation is cleared there for this
                // device.
                typeTableName = Table.Create(typeId).Name;

                contentTableName = Table.Create(TableRelation.GetExtendTable(typeId)).Name;
                try
                {
                    this.Factory.Update(
                        contentTableName,
                        new Shove.DatabaseFactory.Factory.FieldCollect("IsNavigation"),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                        "DeviceType=" + deviceType);
                }
                catch (Exception e)
                {
                    erMsg = e.ToString();
                    goto e;
                }
            }

            foreach (DataRow dr in config.Rows)
            {
                if (!string.IsNullOrEmpty(dr["nid"].ToString()))
                {
                    Navigate.Public.Navigate nav = Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(dr["nid"].ToString(), -1));

                    //是否有效的栏目
                    if (nav.ID < 1)
                    {
                        erMsg = "无效的栏目或获取栏目数据失败";
                        goto e;
                    }

                    #region 栏目显示

                    // Only writes when the flag is off, which after the reset above holds for
                    // every navigate.
                    if (!nav.GetPropertyToBool(sddt, "IsShow1"))
                    {
                        nav.SetProperty(sddt, "IsShow1", true);
                        if (!nav.Update(out erMsg)) goto e;
                    }


                    #endregion

                    #region 重置类别数据及内容数据

                    string temp = dr["type_ids"].ToString();
                    string[] typeIds = temp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (typeIds.Length == 0)
                    {
                        // An empty type_ids still leaves the navigate shown, with no types marked.
                        continue;
                    }

                    // Every id is validated before any is joined into SQL; "*" is not supported
                    // here, unlike TorneniaConfigNavigateData.
                    foreach (string item in typeIds)
                    {
                        if (item == "*")
                        {
                            erMsg = "不支持配置 '*'";
                            goto e;
                        }

                        long typeIdValue;
                        if (!long.TryParse(item, out typeIdValue))
                        {
                            erMsg = "无效的类别ID:" + item;
                            goto e;
                        }
                    }

                    // The extend table of this navigate's type table, where IsNavigation is kept
                    // per device.
                    string typeTableName2 = Table.Create(TableRelation.GetExtendTable(nav.TypeTableId)).Name;
                    //显示类别
                    try
                    {
                        // Marks IsNavigation on this device's extend rows of the listed types,
                        // restricted to types of this navigate; the ids were validated as numbers
                        // above.
                        this.Factory.Update(
                            typeTableName2,
                            new Shove.DatabaseFactory.Factory.FieldCollect("IsNavigation"),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(true),
                            "MasterId in (select Id from " + nav.TypeTable + " where NavigateId=" + dr["nid"].ToString() + " and Id in (" + string.Join(",", typeIds) + ")) and DeviceType=" + deviceType);
                    }
                    catch (Exception e)
                    {
                        erMsg = e.ToString();
                        goto e;
                    }

                    #endregion

                }
            }

            this.CloseFactory(false);

            // The success path clears the query and page-control caches and refreshes page caches
            // before resuming the thread.
            QueryCacheProxy.ClearCache();
            PageControl.Create().ClearCache();
            QueryCache.OpenQueryCache = true;
            CachePage.Refresh();

            RuntimeLog.Write.Info("TorneniaConfigNavigateShow end, 耗时：" + (DateTime.Now - time).TotalMilliseconds + "\r\n\r\n");

            SitePublicThread.Resum();
            return true;
        // Failure exit: it closes with true, clears the navigate and page-control caches and
        // resumes the thread.
        e:
            this.CloseFactory(true);
            Navigate.Public.Navigate.NavigateCache.Clear();
            PageControl.Create().ClearCache();
            SitePublicThread.Resum();
            RuntimeLog.Write.Info("TorneniaConfigNavigateShow 失败, 原因：" + erMsg);
            return false;
        }


        /// <summary>
        /// 配置微信栏目数据
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true：成功，false：执行不成功</returns>
        public bool TorneniaConfigWeixin(out string erMsg)
        {
            erMsg = string.Empty;
            RuntimeLog.Write.Info("配置微信栏目数据 开始......");
            // Fixed to the WeChat device; this method takes no lock and does not stop
            // SitePublicThread.
            CachePage.CurrentVisitDevice = 3;
            DateTime time = DateTime.Now;

            #region 加载栏目数据
            
            // The XML is applied once. On success it is renamed to .bak, and later calls find no
            // file, log whether a .bak exists and return true.
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory;
            xmlPath += "Config/ConfigTorneniaWeixin.xml";
            if (!System.IO.File.Exists(xmlPath))
            {
                if (System.IO.File.Exists(xmlPath + ".bak"))
                {
                    SitePublicFunction.RecordMsg("微信栏目已配置");
                }
                else
                {
                    SitePublicFunction.RecordMsg("微信栏目配置文件不存在");
                }
                return true;
            }

            #region 获取ShoveWebBll目录配置信息
            
            if (SolteVex.Business.CloudBusinessLogic.IsError_Get_Site_SiteInfo)
            {
                erMsg = "获取云端站点信息时失败";
                RuntimeLog.Write.Info(erMsg);
                return false;
            }

            #endregion

            DataTable dtNavigate = new DataTable();
            dtNavigate.Columns.Add("nid", Type.GetType("System.Int32"));
            dtNavigate.AcceptChanges();

            XmlDocument xd = new XmlDocument();
            // With no resolver, loading does not fetch any external resource the XML refers to.
            xd.XmlResolver = null;
            try
            {
                xd.Load(xmlPath);
            }
            catch (Exception e)
            {
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                xd = null;
                return false;
            }
            if (xd == null)
            {
                RuntimeLog.Write.Info("配置微信栏目,加载配置失败");
                return true;
            }

            // Each /Weixin/Navigate element gives one nid from its Id attribute. An element
            // without Id throws here, and a non-numeric Id becomes -1 and fails the ID check in
            // the loop.
            string xpath = "/Weixin/Navigate";
            XmlNodeList xns = xd.SelectNodes(xpath);
            foreach (XmlNode xn in xns)
            {
                DataRow dr = dtNavigate.NewRow();
                dr["nid"] = Shove._Convert.StrToInt(xn.Attributes["Id"].Value, -1);
                
                dtNavigate.Rows.Add(dr);
            }
            dtNavigate.AcceptChanges();
            xd = null;
            #endregion

            SitePublicEnum.DeviceDataType sddt = SitePublicEnum.DeviceDataType.微信数据;

            #region 获取一些基本变量

            string deviceColumnName = "DeviceW";
            // The same one-character-per-device pattern as in TorneniaConfigNavigateData, taken at
            // the WeChat index.
            string deviceColumnValueExp = new string[] { "", "1%", "_1%", "__1%", "___1%" }[(int)sddt];

            #endregion

            #region 打开数据库连接
    
            if (!OpenFactory(true)) 
            {
                erMsg = "打开数据库失败";
                dtNavigate = null;
                return false;
            }

            #endregion

            #region 微信相关配置的处理

            // These four options are emptied first; any failed update aborts through e.
            List<Service.Option> options = Service.Option.Create(new long[] { 
                11105,
                11106, 
                11107,
                11108
            });
            foreach (Service.Option item in options)
            {
                item.Value = string.Empty;
                if (!item.Update(out erMsg))
                {
                    RuntimeLog.Write.Info("清空微信API设置失败！");
                    goto e;
                }
            }

            // Turns off DeviceW and BackgroundShow on every navigate that has DeviceW set,
            // including ones also enabled on other devices, and clears IsManage on all device 3
            // extend rows.
            try
            {
                //重置栏目的IsWeixin字段值为false
                this.Factory.Update(
                    "T_Navigates",
                    new Factory.FieldCollect("DeviceW", "BackgroundShow"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false),
                    "DeviceW");
                //重置栏目扩展的IsWeixin字段值为false
                this.Factory.Update(
                    "T_NavigateExtends",
                    new Shove.DatabaseFactory.Factory.FieldCollect("IsManage"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                    "DeviceType=3");
            }
            catch (Exception e)
            {
                RuntimeLog.Write.Info("清空微信API设置失败！", e);
                goto e;
            }

            // Cleared after the bulk resets and before the listed navigates are loaded.
            CacheData.Clear();

            foreach (DataRow dr in dtNavigate.Rows)
            {
                Navigate.Public.Navigate nav = Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(dr["nid"].ToString(), -1));

                //是否有效的栏目
                if (nav.ID < 1)
                {
                    erMsg = "无效的栏目或获取栏目数据失败";
                    goto e;
                }

                #region 初始化栏目到设备类别
            
                Navigate.Public.Navigate topNav = null;
                // Walks every ancestor, using a visited list instead of a depth limit, so a parent
                // cycle ends when an id repeats. Ancestors get BackgroundShow and IsWeixin with
                // IsManage false; ancestors already shown on WeChat are left as they are while the
                // walk continues upward.
                long topNid = nav.GetPropertyToLong(sddt, "ParentId");
                List<long> walkedNids = new List<long>();
                while ((topNav = Navigate.Public.Navigate.Create(topNid)) != null && topNav.ID > 0 && !walkedNids.Contains(topNav.ID))
                {
                    walkedNids.Add(topNav.ID);
                    topNid = topNav.GetPropertyToLong(sddt, "ParentId");
                    if (topNav.BackgroundShow && topNav.IsWeixin) continue;

                    topNav.BackgroundShow = true;
                    topNav.IsWeixin = true;
                    topNav.SetProperty(sddt, "IsManage", false);
                    if (!topNav.Update(out erMsg)) goto e;
                }

                // Only the listed navigate itself is marked managed on WeChat.
                nav.IsWeixin = true;
                nav.SetProperty(sddt, "IsManage", true);
                nav.BackgroundShow = true;

                if (!nav.Update(out erMsg)) goto e;
                
                #endregion

                string typeContentTableName = Table.Create(TableRelation.GetExtendTable(nav.TypeTableId)).Name;
                #region 显示栏目对应的类别数据
                try
                {
                    // First hides every type of the navigate that has a device 3 extend row; the
                    // next update then shows only top-level types (ParentId -1) whose
                    // LastDevStatus has the WeChat position set, so child types stay hidden.
                    this.Factory.Update(
                        nav.TypeTable,
                        new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                        "NavigateId=" + nav.ID +
                            " and Id in (select MasterId from " + typeContentTableName + " where DeviceType=3)");
                }
                catch (Exception e)
                {
                    RuntimeLog.Write.Info("清空微信API设置失败！", e);
                    goto e;
                }
                try
                {
                    this.Factory.Update(
                        nav.TypeTable,
                        new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(true),
                        "NavigateId=" + nav.ID + " and LastDevStatus like '" + deviceColumnValueExp + "' and ParentId=-1");
                }
                catch (Exception e)
                {
                    RuntimeLog.Write.Info("清空微信API设置失败！", e);
                    goto e;
                }
                #endregion

                #region 显示栏目对应的类型内容数据

                string contentTableName = Table.Create(TableRelation.GetExtendTable(nav.ContentTableId)).Name;

                try
                {
                    // Hides every content of the navigate's types on WeChat; the next update shows
                    // only contents of types now flagged DeviceW whose LastDevStatus matches, so
                    // it has to run after the type updates.
                    this.Factory.Update(
                        nav.ContentTable,
                        new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                        "Id in (select MasterId from " + contentTableName + " where TypeId in (select Id from " + nav.TypeTable + " where NavigateId=" + nav.ID + ") and DeviceType=3)");
                }
                catch (Exception e)
                {
                    RuntimeLog.Write.Info("清空微信API设置失败！", e);
                    goto e;
                }

                try
                {
                    this.Factory.Update(
                        nav.ContentTable,
                        new Shove.DatabaseFactory.Factory.FieldCollect(deviceColumnName),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(true),
                        "Id in (select MasterId from " + contentTableName + " where TypeId in (select Id from " + nav.TypeTable + " where NavigateId=" + nav.ID + " and " + deviceColumnName + ") and DeviceType=3) and LastDevStatus like '" + deviceColumnValueExp + "'");
                }
                catch (Exception e)
                {
                    RuntimeLog.Write.Info("清空微信API设置失败！", e);
                    goto e;
                }
                
                #endregion
            }

            // The database work is closed before the file is renamed.
            this.CloseFactory(false);

            #region 备份配置文件

            try
            {
                // If the rename fails, the database changes remain, erMsg stays empty, the caches
                // below are not cleared, and the next call finds the file and applies it again.
                System.IO.File.Move(xmlPath, xmlPath + ".bak");
            }
            catch (Exception e)
            {
                RuntimeLog.Write.Info("微信数据库已配置,但备份配置文件失败:" + xmlPath + ", 原因:" + e.Message);
                return false;
            }

            #endregion

            // Caches are cleared only after the file has been renamed.
            CacheData.Clear();
            QueryCacheProxy.ClearCache();
            CachePage.Refresh();

            RuntimeLog.Write.Info("配置微信栏目数据 结束, 耗时：" + (DateTime.Now - time).TotalMilliseconds);
            dtNavigate = null;
            return true;
        e:
            this.CloseFactory(true);
            Navigate.Public.Navigate.NavigateCache.Clear();
            dtNavigate = null;
            RuntimeLog.Write.Info("配置微信栏目数据 失败,原因：" + erMsg);
            return false;
            #endregion
        }

        /// <summary>
        /// 加载站点类型配置
        /// </summary>
        /// <param name="isMasterSite">是否总站</param>
        /// <param name="isSubSite">是否子站</param>
        /// <param name="erMsg">错误提示</param>
        /// <returns>是否成功</returns>
        public bool TorneniaConfigSiteType(bool isMasterSite, bool isSubSite, out string erMsg)
        {
            // Sets the master/subsite options and the QR defaults, then backs up links and parents
            // for TorneniaConfigNavigate's restore. It also resets table start ids when the site is
            // neither master nor subsite.
            erMsg = string.Empty;

            // dt times the whole call for the final log line.
            DateTime dt = DateTime.Now;
            RuntimeLog.Write.Info( "TorneniaConfigSiteType begin -- isMasterSite:"+isMasterSite+",isSubSite:"+isSubSite);

            //停止加载
            CacheInit.CancelLoad = true;

            DataTable dtTableColumns = null;
            // Uses a factory from DBFactory.Create(true) instead of this instance's Factory; the
            // option changes are made through Service.Option calls.
            DBFactory dbf = DBFactory.Create(true);

            //设置是否为"总站"
            if ((!Service.Option.Create(11153).ChangeValue(isMasterSite.ToString()))
                                //设置是否为"分站"
                                || (!Service.Option.Create(11115).ChangeValue(isSubSite.ToString())))
            {
                dbf.CloseFactory(true);
                erMsg = "更新站点类型时失败";
                RuntimeLog.Write.Info("TorneniaConfigSiteType -->更新站点类型时失败");
                return false;
            }
            Service.Option option = Service.Option.Create(11205);
            if (!option.ChangeValue((false).ToString()))
            {
                dbf.CloseFactory(true);
                erMsg = "初始化静态化时失败";
                RuntimeLog.Write.Info("TorneniaConfigSiteType -->更新站点类型时失败");
                return false;
            }
            //设置二维码选项
            if ((!Service.Option.Create(11134).ChangeValue("True|2|20|150|亲，扫一扫<br/>浏览手机云网站")) || (!Service.Option.Create(11135).ChangeValue("True|2|20|350|亲，扫一扫<br/>浏览微信云网站")) || (!Service.Option.Create(11136).ChangeValue("True|2|20|450|亲，扫一扫<br/>浏览安卓云网站")) || (!Service.Option.Create(11137).ChangeValue("True|2|20|300|亲，扫一扫<br/>浏览IOS云网站")))
            {
                dbf.CloseFactory(true);
                erMsg = "更新二维码时失败";
                RuntimeLog.Write.Info("TorneniaConfigSiteType -->更新二维码时失败");
                return false;
            }

            //冗余处理创建日期版本号
            try
            {
                // Inserts option 11157 with SitePublicValue.CurrentVersion only when the row does
                // not exist, so repeated calls keep the first value written.
                if (Service.Option.Create(11157).ID < 1)
                {
                    dbf.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11157,'系统变量', '创建版本', 'SysValue_CreateVersion', '" + SitePublicValue.CurrentVersion + "', 0, 0, '创建版本');"));
                }

                // For a master site, makes the IsHide and IsMust columns shown and editable in the
                // listed tables.
                if (isMasterSite)
                {
                    dbf.Factory.Update(
                        "T_TableColumns",
                        new Factory.FieldCollect("isShow", "IsReadOnly"),
                        new Factory.FieldValueCollect(true, false),
                        "TableId in (18,12,6,3,29,30,28,27,58,72) and ColumnName='IsHide'");

                    dbf.Factory.Update(
                        "T_TableColumns",
                        new Factory.FieldCollect("isShow", "IsReadOnly"),
                        new Factory.FieldValueCollect(true, false),
                        "TableId in (18,12,6,3,29,30,28,27,58,72) and ColumnName='IsMust'");
                }

                if (dtTableColumns != null) dtTableColumns.Dispose();
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                RuntimeLog.Write.Info("TorneniaConfigSiteType -->异常失败，原因:" + ex.ToString());

                return false;
            }
            StringBuilder sb = new StringBuilder();
            // These _Back columns are what _TorneniaConfigResetData restores from, so every later
            // reset returns to the state captured here.
            sb.Append("update T_NavigateExtends set LinkUrl_Back=LinkUrl;update T_NavigateExtends set ParentId_Back=ParentId;");

            // One LinkUrl backup per navigate type's extend table, batched with the two
            // T_NavigateExtends backups into one ExecuteNonQuery.
            List<Navigate.Public.NavigateType> nType_List = Navigate.Public.NavigateType.AllTypes();
            foreach (Navigate.Public.NavigateType item in nType_List)
            {
                sb.Append("update " + item.ExtendTypeTable + " set LinkUrl_Back=LinkUrl;");
            }
            try
            {
                // On failure this returns false with erMsg still empty, after the options above
                // have already been changed.
                dbf.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sb.ToString()));
            }
            catch (Exception e)
            {
                dbf.CloseFactory(true);
                RuntimeLog.Write.Error("TorneniaConfigSiteType -->备份栏目和类别链接失败", e);
                return false;
            }
            dbf.CloseFactory(false);

            // Replaced with a fresh struct, so the flags in the log line below are read from the
            // new instance.
            SitePublicValue.SiteConfig = new SitePublicStruct.SiteConfig();

            // Runs after dbf has been closed; only a site that is neither master nor subsite
            // resets its table start numbers.
            if (!isMasterSite && !isSubSite)
            {
                //重置栏目行起始ID首次进入总后台
                if (!TableFactory.ResetAllTableStartNO())
                {
                    dbf.CloseFactory(true);
                    erMsg = "更新站点类型时,重置表行ID失败";
                    RuntimeLog.Write.Info("TorneniaConfigSiteType -->重置栏目行起始ID失败");
                    return false;
                }
            }

            RuntimeLog.Write.Info("TorneniaConfigSiteType End 耗时：" + (DateTime.Now - dt).TotalMilliseconds + " 结果--->IndustryDataMasterSite:" + SitePublicValue.SiteConfig.IsIndustryDataMasterSite + ",IndustryDataSubsite:" + SitePublicValue.SiteConfig.IsIndustryDataSubsite + "\r\n\r\n");

            //刷新数据缓存
            Navigate.AdminRule.AdminUser.Refresh();
            // The admin user and group caches are refreshed only on the success path.
            Navigate.AdminRule.AdminUserGroup.Refresh();
            
            return true;
        }
    }
}
