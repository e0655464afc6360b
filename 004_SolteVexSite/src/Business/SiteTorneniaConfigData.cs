/*
 * Applies per-device configuration to the site's navigations, their categories, their contents and
 * the T_ColumnsConfig field lists. TorneniaConfigNavigateData merges the incoming rows by nid,
 * clears the device flags, and re-marks the configured navigations, their ancestors, the chosen
 * types and their contents. It then passes the field lists to ResetTypeFields and
 * ResetContentFields. TorneniaConfigNavigateShow clears and resets the IsShow1 and IsNavigation
 * flags, TorneniaConfigWeixin imports WeChat navigations from an XML file once, and
 * TorneniaConfigSiteType stores the master/sub site options. Most work goes through the inherited
 * Factory, opened by OpenFactory(true) and closed with CloseFactory(false) on success or
 * CloseFactory(true) on failure.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Text;
using System.Xml.Xsl;
using System.Xml;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Business;
using System.Text.RegularExpressions;
using DataHelper;
using System.IO;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// TorneniaConfigNavigateData, TorneniaConfigNavigateShow and TorneniaConfigWeixin check their
    /// input and CloudBusinessLogic.IsError_Get_Site_SiteInfo before opening the inherited Factory,
    /// so an early rejection returns false without touching the database. TorneniaConfigSiteType
    /// opens its own DBFactory instead.
    /// </summary>
    public class SiteTorneniaConfigData : DBFactory
    { 
        /// <summary>
        /// deviceType is used both as a DeviceDataType and as an index from 1 to 4 into the name
        /// arrays below, and only PC数据, 手机数据 and APP数据 pass validation. Each config row needs the
        /// columns nid, type_ids, t_fields and c_fields. Returns true with an empty erMsg on
        /// success. Every failure after the database is opened jumps to the end label, which calls
        /// CloseFactory(true), logs erMsg and returns false.
        /// </summary>
        public bool TorneniaConfigNavigateData(int deviceType, DataTable config, out string erMsg)
        {
            
            erMsg = string.Empty;
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)deviceType;
            DateTime start = DateTime.Now;
            // A null or empty table is refused before anything is logged or opened.
            if (config == null || config.Rows.Count == 0)
            {
                erMsg = "无效的配置";
                return false;
            }
            // WeChat is refused here. WeChat data is applied by TorneniaConfigWeixin.
            if (dataType != SitePublicEnum.DeviceDataType.PC数据 &&
                dataType != SitePublicEnum.DeviceDataType.手机数据 &&
                dataType != SitePublicEnum.DeviceDataType.APP数据)
            {
                erMsg = "目前不支持当前设备";
                return false;
            }

            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateData 传入参数：deviceType=" + deviceType + ",当前设备开通状态:pc=" + SitePublicValue.Service.IsOpenPCSite + ",mobile=" + SitePublicValue.Service.IsOpenMobile + ",app=" + SitePublicValue.Service.IsOpenApp);


            #region 传入的配置表做合并的预处理
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("传入的配置表内容:");
            foreach (DataRow r in config.Rows)
            {
                // Reading a column by name throws ArgumentException when the incoming table lacks
                // one of the four columns. This runs outside any try block, so the exception
                // reaches the caller.
                sb.AppendLine("nid:" + r["nid"].ToString() + "|type_ids:" + r["type_ids"].ToString() + "|t_fields:" + r["t_fields"].ToString() + "|c_fields:" + r["c_fields"].ToString() + "#");
            }
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateData 开始执行,传入的XML:" + sb.ToString());
            if (CloudBusinessLogic.IsError_Get_Site_SiteInfo)
            {
                erMsg = "获取云端站点信息时失败";
                return false;
            }

            // Rows are merged so that each nid appears once. For input rows (5, "1,2", "Title",
            // "3=A") and (5, "4", "Date", "4=B"), the result is one row (5, "1,2,4", "Title,Date",
            // "3=A^4=B").
            DataTable dt = new DataTable();
            dt.Columns.Add("nid", typeof(int));
            dt.Columns.Add("type_ids", typeof(string));
            dt.Columns.Add("t_fields", typeof(string));
            dt.Columns.Add("c_fields", typeof(string));
            dt.AcceptChanges();
            foreach (DataRow r in config.Rows)
            {
                // The filter is "nid=" followed by the raw nid text, and the new row stores that
                // value in an int column, so each nid must be an integer.
                DataRow[] rows = dt.Select("nid=" + r["nid"].ToString());
                if (rows.Length == 0)
                {
                    DataRow nr = dt.NewRow();
                    nr["nid"] = r["nid"];
                    nr["type_ids"] = r["type_ids"];
                    nr["t_fields"] = r["t_fields"];
                    nr["c_fields"] = r["c_fields"];
                    dt.Rows.Add(nr);
                }
                else
                {
                    // A repeated nid appends its lists to the first row for that nid. type_ids and
                    // t_fields are joined with a comma, and c_fields with '^' because
                    // ResetContentFields splits its groups on '^'.
                    rows[0]["type_ids"] = rows[0]["type_ids"].ToString() + "," + r["type_ids"].ToString();
                    rows[0]["t_fields"] = rows[0]["t_fields"].ToString() + "," + r["t_fields"].ToString();
                    rows[0]["c_fields"] = rows[0]["c_fields"].ToString() + "^" + r["c_fields"].ToString();
                }

            }
            dt.AcceptChanges();
            // From here on config holds the merged table, so the update loop visits each
            // navigation once.
            config = dt;
            #endregion

            #region 初始变量
            // Passed to both helpers as deviceFieldName, so field names are matched against
            // T_TableColumns.ColumnName. This is why the M_, App_ and W_ prefixes are stripped
            // from the field lists before the calls.
            string dColumnName = "ColumnName";

            // These arrays and the inline ones below are indexed by the numeric deviceType, and
            // index 0 is left empty. arrColumnName gives the property read as a device's
            // IDataExtend record, and arrColumnName_hm gives the boolean property checked for that
            // device.
            string[] arrColumnName = { "", "PCData", "MobileData", "WeixinData", "AppData" };
            string[] arrColumnName_hm = { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" };
            // strColumnName is the device column written in bulk on T_Navigates and on each
            // navigation's type and content tables. strColumnName_hm is the matching property set
            // through SetProperty on loaded objects.
            string strColumnName = ((new string[] { "", "DeviceP", "DeviceM", "DeviceW", "DeviceApp" }))[deviceType];
            string strColumnName_hm = ((new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }))[deviceType];
            // Selects records whose LastDevStatus has '1' at the device's position, with only 0 or
            // 1 before it. For deviceType 3 the pattern ^[01]{2}1.* accepts "0011" and "1110" but
            // not "0101".
            string strSelectTypeIdsRegex = ((new string[] { "", "^1.*", "^[01]{1}1.*", "^[01]{2}1.*", "^[01]{3}1.*" }))[deviceType];
            // Same value as arrColumnName[deviceType]; it names the property read as the
            // navigation's own IDataExtend for this device.
            string strColumnName_ColumnsConfig = ((new string[] { "", "PCData", "MobileData", "WeixinData", "AppData" }))[deviceType];

            // Filled with the navigations enabled on some other open device. Those keep
            // BackgroundShow, while all others are hidden before the config rows are applied.
            List<Navigate.Public.Navigate> supers = null;
            #endregion

            #region 准备接管的栏目
            // Builds a where clause over the other open devices' columns. A device is added when
            // it is not the one being configured and its IsOpen value is above zero. Configuring
            // 手机数据 with PC and App open gives "DeviceP or DeviceApp".
            string noUpdateHide1Indexs = string.Empty;
            if (dataType != SitePublicEnum.DeviceDataType.PC数据)
            {
                if ((SitePublicValue.Service.IsOpenPCSite > 0)||(((dataType==SitePublicEnum.DeviceDataType.PC数据) && SitePublicValue.Service.IsBuyPC) && SitePublicValue.SiteInfo.IsBuyPreview))
                {
                    noUpdateHide1Indexs = "DeviceP";
                }
            }
            if (dataType != SitePublicEnum.DeviceDataType.手机数据)
            {
                if ((SitePublicValue.Service.IsOpenMobile > 0) || (((dataType == SitePublicEnum.DeviceDataType.手机数据) && SitePublicValue.Service.IsBuyMobile) && SitePublicValue.SiteInfo.IsBuyPreview))
                {
                    noUpdateHide1Indexs += string.IsNullOrEmpty(noUpdateHide1Indexs) ? "DeviceM" : " or DeviceM";
                }
            }
            if (dataType != SitePublicEnum.DeviceDataType.微信数据)
            {
                if ((SitePublicValue.Service.IsOpenWeChat > 0) || (((dataType == SitePublicEnum.DeviceDataType.微信数据) && SitePublicValue.Service.IsBuyWeixin) && SitePublicValue.SiteInfo.IsBuyPreview))
                {
                    noUpdateHide1Indexs += string.IsNullOrEmpty(noUpdateHide1Indexs) ? "DeviceW" : " or DeviceW";
                }
            }
            if (dataType != SitePublicEnum.DeviceDataType.APP数据)
            {
                if ((SitePublicValue.Service.IsOpenApp > 0) || (((dataType == SitePublicEnum.DeviceDataType.APP数据) && SitePublicValue.Service.IsBuyApp) && SitePublicValue.SiteInfo.IsBuyPreview))
                {
                    noUpdateHide1Indexs += string.IsNullOrEmpty(noUpdateHide1Indexs) ? "DeviceApp" : " or DeviceApp";
                }
            }
            // A failed open returns false with erMsg still empty and without logging.
            if (!OpenFactory(true))
            {
                return false;
            }
            try
            {
                // Loads the ids of navigations matching noUpdateHide1Indexs; ids that cannot be
                // parsed become -1.
                DataTable navTable = Factory.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), noUpdateHide1Indexs, string.Empty, 0, 0);
                Int64[] navIds = new Int64[navTable.Rows.Count];
                Int32 navIndex = 0;
                StringBuilder navIdList = new StringBuilder();
                foreach (DataRow r in navTable.Rows)
                {
                    navIds[navIndex++] = Shove._Convert.StrToLong(r["Id"].ToString(), -1L);
                    // Each id is added with a leading comma so it can follow the -1 placeholder,
                    // giving for example "Id not in (-1,5,9)". With no ids the clause is "Id not
                    // in (-1)", which clears BackgroundShow on every navigation.
                    navIdList.Append(",").Append(r["Id"].ToString());
                }
                supers = Navigate.Public.Navigate.Create(navIds);
                // navs holds the navigations returned for this device, read before the bulk
                // updates below.
                List<Navigate.Public.Navigate> navs = NavigateCollection.Create().ChildrensByObject(dataType, string.Empty, string.Empty, 0, 0);

                // Clears this device's column on T_Navigates, using the column name itself as the
                // condition, then clears IsManage on every T_NavigateExtends row whose DeviceType
                // is this device.
                Factory.Update("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect(strColumnName), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), strColumnName);
                Factory.Update("T_NavigateExtends", new Shove.DatabaseFactory.Factory.FieldCollect("IsManage"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), "DeviceType=" + deviceType);

                Factory.Update("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("BackgroundShow"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), "Id not in (-1" + navIdList.ToString() + ")");

                // Applies the same resets to the loaded objects: the device flag and this device's
                // IsManage are turned off, and BackgroundShow is turned off for any navigation
                // whose ID is not in supers.
                foreach (Navigate.Public.Navigate item in navs)
                {
                    item.SetProperty(strColumnName_hm, false);
                    item.SetProperty(dataType, "IsManage", false);

                    if (!supers.Exists((e) => { return e.ID == item.ID; })) { item.BackgroundShow = false; }
                }
                #endregion

                #region 更新
                // Each merged row goes through the same steps. The navigation and its ancestors
                // are enabled, the chosen type ids are collected, types and contents are cleared
                // and re-marked, and both field lists are rewritten.
                foreach (DataRow item in config.Rows)
                {
                    // A nid that cannot be parsed is passed to Navigate.Create as -1.
                    Navigate.Public.Navigate nav = Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(item["nid"].ToString(), -1L));
                    IDataType temp = null;
                    // A navigation that is already background-shown, enabled and managed for this
                    // device skips the copy and update and goes straight to its ancestors and
                    // types.
                    if (!nav.BackgroundShow || !nav.GetPropertyToBool(strColumnName_hm) || !nav.GetPropertyToBool(dataType, "IsManage"))
                    {
                        //栏目的外部扩展字段
                        if (((IDataExtend)nav.GetProperty(strColumnName_ColumnsConfig)).ID < 1)
                        {
                            // When there is no extension record for this device, the other devices
                            // are tried in index order. The record of the first one that is enabled
                            // for the navigation and has one is copied across.
                            for (int i = 1; i < 5; i++)
                            {
                                if (dataType != (SitePublicEnum.DeviceDataType)i && nav.GetPropertyToBool(arrColumnName_hm[i]) && ((IDataExtend)nav.GetProperty(arrColumnName[i])).ID > 0)
                                {
                                    // A failed copy leaves the SaveTo message in erMsg and aborts
                                    // through the end label.
                                    if (!((IDataExtend)nav.GetProperty(arrColumnName[i])).SaveTo(dataType, out erMsg))
                                    {
                                        goto end;
                                    }
                                    // After the copy, the device property is set to null and the
                                    // device flag is set. The check below reads the property again
                                    // to see whether an extension record now exists.
                                    nav.SetProperty(strColumnName_ColumnsConfig, null);
                                    nav.SetProperty(strColumnName_hm, true);
                                    break;
                                }
                            }
                            if (((IDataExtend)nav.GetProperty(strColumnName_ColumnsConfig)).ID < 1)
                            {
                                // With no extension record on this device or any enabled one, the
                                // whole row is skipped, and its ancestors, types, contents and
                                // field lists stay unchanged.
                                continue;
                            }
                        }

                        #region 更新栏目
                        // BackgroundShow, the device flag and IsManage are all set and saved in
                        // one Update.
                        nav.BackgroundShow = true;
                       
                        nav.SetProperty(strColumnName_hm, true);
                        nav.SetProperty(dataType, "IsManage", true);
                        if (!nav.Update(out erMsg))
                        {
                            goto end;
                        }
                        #endregion
                    }

                    #region 更新栏目上级
                    // Climbs the ancestors until Parent is null or has an ID of 0 or less. Each
                    // one that is not yet shown or not enabled for this device is shown, enabled
                    // for it and saved.
                    for (Navigate.Public.Navigate n = nav.Parent; n != null && n.ID > 0; n = n.Parent)
                    {
                        if (!n.BackgroundShow || !n.GetPropertyToBool(strColumnName_hm))
                        {
                            n.BackgroundShow = true;
                            n.SetProperty(strColumnName_hm, true);
                            n.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "IsManage", false);
                            if (!n.Update(out erMsg))
                            {
                                goto end;
                            }
                        }
                    }
                    #endregion

                    #region 子栏目
                    // navTypes keeps only the types owned by this navigation. noUpdateIDataTypes
                    // is the subset with IsHide false, used when type_ids contains '*'.
                    List<IDataType> navTypes = nav.TypeCollection.ChildrensAll().FindAll((IDataType idt) => { return idt.NavigateId == nav.ID; });
                    List<IDataType> noUpdateIDataTypes = navTypes.FindAll((IDataType idt) => { return !idt.GetPropertyToBool("IsHide"); });
                    #endregion

                    #region 删除原配置
                    // Clears the device column on all of this navigation's type rows, then the
                    // same flag on the loaded type objects, before the chosen types are marked
                    // again.
                    Factory.Update(nav.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect(strColumnName), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), "NavigateId=" + nav.ID);
                    foreach (IDataType itemT in navTypes)
                    {
                        itemT.SetProperty(strColumnName_hm, false);
                    }
                    #endregion

                    #region 拼录栏目配置
                    // tIDs has room for every type of the navigation plus 20, and index counts the
                    // filled slots.
                    Int32 index = 0;
                    Int64[] tIDs = new Int64[navTypes.Count + 20];
                    // A '*' anywhere in type_ids, including inside a merged list, first adds every
                    // non-hidden type. For example, types 10 (shown), 11 and 12 (both hidden) with
                    // type_ids "*,12" give ids [10, 12].
                    if (item["type_ids"].ToString().Contains("*"))
                    {
                        noUpdateIDataTypes.ForEach((e) => { tIDs[index++] = e.ID; });
                    }
                    if (tIDs.Length > 0)
                    {
                        // An explicit id is added only when it parses as a number, is not yet
                        // collected and belongs to this navigation. '*' entries, unparsable text
                        // and other navigations' types are skipped.
                        foreach (string sit in item["type_ids"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (sit != "*")
                            {
                                Int64 sl = Shove._Convert.StrToLong(sit, -1L);
                                if (sl != -1)
                                {
                                    bool hav = false;
                                    foreach (Int64 ai in tIDs)
                                    {
                                        if (ai == sl)
                                        {
                                            hav = true;
                                            break;
                                        }
                                    }
                                    if (!hav)
                                    {
                                        foreach (IDataType ai in navTypes)
                                        {
                                            if (ai.ID == sl)
                                            {
                                                hav = true; break;
                                            }
                                        }
                                        if (hav)
                                        {
                                            try
                                            {
                                                tIDs[index++] = sl;
                                            }
                                            catch (Exception eio)
                                            {
                                                SolteVex.Site.Log.RuntimeLog.Write.Warning("TorneniaConfigNavigateData 忽略显示的类别超出数据库已存的类别", eio);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // ids holds exactly the filled slots of tIDs, in the order they were
                    // collected.
                    Int64[] ids = new Int64[index];
                    if (tIDs.Length > 0)
                    {
                        Array.Copy(tIDs, 0, ids, 0, index);
                    }
                    #endregion
                    #region 更新数据配置

                    // contents is every content of the navigation, scanned during the climb below.
                    // contentExtend is the extension table of its content table, whose MasterId,
                    // DeviceType and TypeId columns link contents to types per device.
                    List<IDataContent> contents = nav.ContentCollection.ChildrensAll();
                    string contentExtend = Table.Create(TableRelation.GetExtendTable(nav.ContentTableId)).Name;

                    // Runs on a separate DBFactory when the inherited Factory is null and on the
                    // inherited one otherwise. Either way it clears the device column on every
                    // content whose extension row for this device points at one of this
                    // navigation's types.
                    if (Factory == null) { DBFactory database = DBFactory.Create(true);
                        try
                        {
                            database.Factory.Update(nav.ContentTable, new Shove.DatabaseFactory.Factory.FieldCollect(strColumnName), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), "Id in (select MasterId from " + contentExtend + " where DeviceType=" + deviceType + " and TypeId in (select Id from " + nav.TypeTable + " where NavigateId=" + nav.ID + "))");
                        }
                        catch (Exception) { database.CloseFactory(true); throw; }
                        database.CloseFactory(false);
                    } else {
                        Factory.Update(nav.ContentTable, new Shove.DatabaseFactory.Factory.FieldCollect(strColumnName), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), "Id in (select MasterId from " + contentExtend + " where DeviceType=" + deviceType + " and TypeId in (select Id from " + nav.TypeTable + " where NavigateId=" + nav.ID + "))"); }
                    #endregion

                    // parentsType collects type ids and relationType collects content ids, each
                    // with a leading comma, for the two batch updates after the loop.
                    StringBuilder relationType = new StringBuilder();
                    StringBuilder parentsType = new StringBuilder();
                    // For each chosen type, the loop climbs from the type through its parents
                    // until Parent is null or has an ID of 0 or less, enabling each level and its
                    // matching contents.
                    foreach (IDataType it in nav.CreateType(ids))
                    {
                        temp = it;
                        while (temp != null && temp.ID > 0)
                        {
                            // When the starting type's LastDevStatus does not match the device
                            // pattern, the climb moves on to the parent without marking anything.
                            if (!System.Text.RegularExpressions.Regex.IsMatch(it.LastDevStatus, strSelectTypeIdsRegex))
                            {
                                temp = temp.Parent; continue;
                            }

                            // A missing extension record is copied from another enabled device,
                            // the same way as for the navigation. A level that still has none is
                            // passed over.
                            if (((IDataExtend)temp.GetProperty(arrColumnName[deviceType])).ID < 1)
                            {
                                for (int i = 1; i < 5; i++)
                                {
                                    if (dataType != (SitePublicEnum.DeviceDataType)i && temp.GetPropertyToBool(arrColumnName_hm[i]) && ((IDataExtend)temp.GetProperty(arrColumnName[i])).ID > 0)
                                    {
                                        if (!((IDataExtend)temp.GetProperty(arrColumnName[i])).SaveTo(dataType, out erMsg))
                                        {
                                            goto end;
                                        }
                                        temp.SetProperty(arrColumnName[deviceType], null);
                                        temp.SetProperty(strColumnName_hm, true);
                                        break;
                                    }
                                }
                                if (((IDataExtend)temp.GetProperty(arrColumnName[deviceType])).ID < 1)
                                {
                                    temp = temp.Parent; continue;
                                }
                            }


                            // A level whose flag is off is flagged in memory, and its id is queued
                            // for the batch update that sets the device column to true.
                            if (!temp.GetPropertyToBool(strColumnName_hm))
                            {
                                temp.SetProperty(strColumnName_hm, true);
                                parentsType.Append(",").Append(temp.ID);
                            }
                            // Contents match when their TypeId for this device equals the current
                            // level, their status matches the pattern and they have an extension
                            // record for this device. Each match is flagged and queued. The full
                            // contents list is scanned at every level of every climb.
                            foreach (IDataContent icts in contents)
                            {
                                if (icts.GetPropertyToLong(dataType, "TypeId") == temp.ID && Regex.IsMatch(icts.LastDevStatus, strSelectTypeIdsRegex))
                                {
                                    if (((IDataExtend)icts.GetProperty(arrColumnName[deviceType])).ID < 1)
                                    {
                                        continue;
                                    }
                                    icts.SetProperty(strColumnName_hm, true);
                                    relationType.Append(",").Append(icts.ID);
                                }
                            }

                            temp = temp.Parent;
                        }

                    }

                    // Leading commas are trimmed, and an empty list skips the batch update.
                    string parentsTypeId = parentsType.ToString().TrimStart(new char[] { ',' });
                    if (!string.IsNullOrEmpty(parentsTypeId))
                    {
                        Factory.Update(nav.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect(strColumnName), new Shove.DatabaseFactory.Factory.FieldValueCollect(true), "Id in (" + parentsTypeId + ")");
                    }
                    string relationTypeId = relationType.ToString().TrimStart(new char[] { ',' });
                    if (!string.IsNullOrEmpty(relationTypeId))
                    {
                        Factory.Update(nav.ContentTable, new Shove.DatabaseFactory.Factory.FieldCollect(strColumnName), new Shove.DatabaseFactory.Factory.FieldValueCollect(true), "Id in (" + relationTypeId + ")");
                    }

                    #region 删除原有配置
                    // Strips the device prefixes so names match ColumnName; "M_Title,App_Price"
                    // becomes "Title,Price".
                    string fds = item["t_fields"].ToString().Replace("M_", "").Replace("App_", "").Replace("W_", "");
                    // A false result from either helper aborts the whole run through the end
                    // label, and later rows are not processed.
                    if (!ResetTypeFields(nav.TypeTableId, dColumnName, nav.ID, deviceType, fds))
                    {
                        goto end;
                    }



                    // c_fields keeps its '^' separators and its typeIds=fields groups;
                    // ResetContentFields splits them.
                    string fdsC = item["c_fields"].ToString().Replace("M_", "").Replace("App_", "").Replace("W_", "");

                    if (!ResetContentFields(nav.ContentTableId, dColumnName, nav.ID, deviceType, fdsC))
                    {
                        goto end;
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception eiu)
            {
                erMsg = eiu.ToString();
                goto end;
            }

            // On success the factory is closed with false, query caching is turned on and the page
            // cache is refreshed. The static and field caches are then cleared. A failure while
            // clearing those two is only logged, and the run still reports success.
            CloseFactory(false);
            QueryCache.OpenQueryCache = true;
            Cache.CachePage.Refresh();
            try
            {
                Cache.CacheStatic.Clear();
                SolteVex.Site.Business.Navigate.Field.FieldFactory.ClearMemoryCache();
            }
            catch(Exception ex)
            { SolteVex.Site.Log.RuntimeLog.Write.Error("清除静态缓存失败,将继续...", ex); }
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateData 执行完成 耗时：" + (DateTime.Now - start).TotalMilliseconds.ToString() + " 毫秒\r\n\r\n");

            return true;
        end:
            CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateData 执行失败, 原因：" + erMsg);
            return false;
        }
        /// <summary>
        /// Makes the 栏目类别 T_ColumnsConfig rows of one navigation and device match a comma list of
        /// column names. An empty list disables them all. When no rows exist yet, rows are inserted
        /// for the named columns; otherwise named rows are enabled, missing ones inserted and
        /// unnamed ones disabled. The method opens and closes the factory itself, and after an
        /// exception it records the error and returns false.
        /// </summary>
        private bool ResetTypeFields(int typeTableId, string deviceFieldName, Int64 navigateId, int deviceType, string fields)
        {
            if (!OpenFactory(true))
            {
                return false;
            }
            try
            {
                // Filter without a table alias, used only by the empty-list update.
                string filterCondition = string.Concat("NavigateId =", navigateId, " and [Option]=", (int)(SitePublicEnum.ConfigPageType.栏目类别), " and DataType=", deviceType);
                if (string.IsNullOrEmpty(fields))
                {
                    Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false), filterCondition);
                    CloseFactory(false); return true;
                }
                filterCondition = string.Concat("a.NavigateId =", navigateId, " and a.[Option]=", (int)(SitePublicEnum.ConfigPageType.栏目类别), " and a.DataType=", deviceType);
                // Reads the existing rows for this navigation, page option and device, with the
                // names of their columns looked up by id in both T_TableColumns and
                // T_VirtualColumns.
                DataTable dt = Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                select a.Id ,b.ColumnName,b.MColumnName,b.AppColumnName from T_ColumnsConfig as a,
                (SELECT Id,ColumnName,MColumnName,AppColumnName from T_TableColumns 
                UNION all 
                SELECT Id,ColumnName,MColumnName,AppColumnName from T_VirtualColumns) as b
                where a.ColumnId=b.Id and " + filterCondition));
                if (dt == null || dt.Rows.Count == 0)
                {
                    // First-time setup inserts one row per T_TableColumns entry of the table whose
                    // deviceFieldName column is in the list, with Enabled and ShowInList 1, TypeId
                    // -1 and both Original flags 0. Quotes are doubled before joining, so
                    // "Title,Price" gives in ('Title','Price').
                    Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                    insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                    select " + (int)(SitePublicEnum.ConfigPageType.栏目类别) + ",{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}] in ('" + string.Join("','", fields.Replace("'", "''").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + "')", navigateId, 1, 1, -1L, deviceType, typeTableId, deviceFieldName)));
                    CloseFactory(false);
                    return true;
                }


                // row is a comma-wrapped list of the names already handled, in lower case, so
                // "Title,title" handles the name once.
                string row = ",";
                foreach (string item in fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string item_ = item.ToLower();
                    if (row.Contains("," + item_ + ","))
                    {
                        continue;
                    }

                    // DataTable.Select compares text case-insensitively by default. OriginalRows
                    // also returns rows already marked Deleted, which the RowState check below
                    // leaves alone.
                    DataRow[] rowArr = dt.Select(deviceFieldName + "='" + item + "'", "", DataViewRowState.OriginalRows);
                    if (rowArr.Length == 0)
                    {
                        // A name with no config row yet gets one inserted with the same defaults
                        // as the first-time setup.
                        Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                        insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                        select " + (int)(SitePublicEnum.ConfigPageType.栏目类别) + ",{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}]='" + item.Replace("'", "''") + "'", navigateId, 1, 1, -1L, deviceType, typeTableId, deviceFieldName)));
                    }
                    else
                    {
                        // Extra config rows for the same name are deleted from the database, and
                        // the first one is enabled. Its ShowInList becomes 0 when
                        // ShowInListOriginal is false or null and otherwise takes the value of
                        // [Enabled].
                        if (rowArr[0].RowState!=DataRowState.Deleted)
                        {
                            for (Int32 i = 1; i < rowArr.Length; i++)
                            {
                                Factory.Delete("T_ColumnsConfig", "Id=" + rowArr[i]["Id"].ToString());
                            }
                            Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(true, new Shove.DatabaseFactory.Factory.FieldValueCalculate("ShowInList", (SitePublicFunction.ConvertSqlForDbs("case when not ShowInListOriginal or ShowInListOriginal is null then 0 else [Enabled] end")))), "Id=" + rowArr[0]["Id"].ToString());
                        }

                    }
                    row += item_ + ",";
                    for (Int32 i = 0; i < rowArr.Length; i++)
                    {
                        // Marking the matched rows Deleted drops them at AcceptChanges, so the
                        // rows left afterwards are those whose name is not in the list.
                        rowArr[i].Delete();
                    }

                }
                // The remaining rows are disabled. For example, existing rows for Title, Price and
                // Date with fields "Title,Date" leave only the Price row here, and it gets Enabled
                // and ShowInList false.
                dt.AcceptChanges();
                string ids = string.Empty;
                foreach (DataRow r in dt.Rows)
                {
                    ids += "," + r["Id"].ToString();
                }
                ids = ids.Trim(new char[] { ',' });
                if (!string.IsNullOrEmpty(ids))
                {
                    Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false), "Id in (" + ids + ")");
                }
                
            }
            catch (Exception eio)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(eio);
                return false;
            }
            CloseFactory(false);

            return true;
        }
        /// <summary>
        /// Does the same for the 类别字段 rows, but per type. fields holds '^'-separated groups of
        /// typeIds=names, where typeIds may be a comma list. Each type's rows are synchronised as
        /// in ResetTypeFields. Afterwards every row of this navigation and device whose TypeId is
        /// not among the positive ids given is disabled. An empty fields string disables every such
        /// row.
        /// </summary>
        private bool ResetContentFields(int contentTableId, string deviceFieldName, Int64 navigateId, int deviceType, string fields)
        {
            if (!OpenFactory(true))
            {
                return false;
            }
            try
            {
                if (string.IsNullOrEmpty(fields))
                {
                    Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false),
                        "NavigateId =" + navigateId + " and [Option]=" + (int)(SitePublicEnum.ConfigPageType.类别字段) + " and DataType=" + deviceType);
                    CloseFactory(false);
                    return true;
                }

                string filterCondition = string.Concat("a.NavigateId =", navigateId, " and a.[Option]=", (int)(SitePublicEnum.ConfigPageType.类别字段), " and a.DataType=", deviceType, "");
                Dictionary<string, string> types = new Dictionary<string, string>();
                // A group that splits on '=' into one part, such as "5" or "=Title", is ignored,
                // and only the first two parts are used. For example, "3,4=Title,Date^4=Price"
                // gives 3 → "Title,Date" and 4 → "Title,Date,Price".
                foreach (string field in fields.Split(new char[] { '^' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] typeField = field.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    if (typeField.Length != 1)
                    {
                        string[] types1 = typeField[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (types1.Length > 1)
                        {
                            types.Remove(typeField[0]);
                            foreach (string typeid in types1)
                            {
                                if (types.ContainsKey(typeid))
                                {
                                    types[typeid] = types[typeid] + "," + typeField[1];
                                }
                                else
                                {
                                    types[typeid] = typeField[1];
                                }
                            }

                        }
                        else
                        {
                            if (types.ContainsKey(typeField[0]))
                            {
                                types[typeField[0]] = types[typeField[0]] + "," + typeField[1];
                            }
                            else
                            {
                                types[typeField[0]] = typeField[1];
                            }
                        }
                    }
                }
                DataTable dt = null;
                string notTypeIds = string.Empty;
                foreach (string v in types.Keys)
                {
                    // A key that is not a positive integer is still synchronised, using the parsed
                    // value (-1 for text) as TypeId, but it is not added to notTypeIds.
                    int vTypeId = Shove._Convert.StrToInt(v,-1);
                    if(vTypeId>0)
                    {
                        notTypeIds += "," + vTypeId;
                    }
                    

                    // Same query as in ResetTypeFields, narrowed to this TypeId.
                    dt = Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select a.Id ,b.ColumnName,b.MColumnName,b.AppColumnName from T_ColumnsConfig as a,
                    (SELECT Id,ColumnName,MColumnName,AppColumnName from T_TableColumns 
                    UNION all 
                    SELECT Id,ColumnName,MColumnName,AppColumnName from T_VirtualColumns) as b
                    where a.ColumnId=b.Id and " + filterCondition + " and a.TypeId=" + vTypeId + ""));
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        // With no rows for this type, one row is inserted per named column of the
                        // content table, with vTypeId as TypeId.
                        Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                        insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                        select " + (int)(SitePublicEnum.ConfigPageType.类别字段) + ",{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}] in ('" + string.Join("','", types[v].Replace("'", "''").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + "')", navigateId, 1, 1, vTypeId, deviceType, contentTableId, deviceFieldName)));

                    }
                    else
                    {
                        // From here the per-name handling matches ResetTypeFields, limited to this
                        // type's rows.
                        string row = ",";
                        foreach (string item in types[v].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string item_ = item.ToLower();
                            if (row.Contains("," + item_ + ","))
                            {
                                continue;
                            }

                            DataRow[] rowArr = dt.Select(deviceFieldName + "='" + item + "'", "", DataViewRowState.OriginalRows);
                            if (rowArr.Length == 0)
                            {
                                Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(string.Format(@"
                            insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList,TypeId,[DataType],[EnabledOriginal],[ShowInListOriginal]) 
                            select " + (int)(SitePublicEnum.ConfigPageType.类别字段) + ",{0},Id,ColumnAliasName,{1},{2},{3},{4},0,0 from T_TableColumns where TableId={5} and [{6}]='" + item.Replace("'", "''") + "'", navigateId, 1, 1, vTypeId, deviceType, contentTableId, deviceFieldName)));
                            }
                            else
                            {
                                if (rowArr[0].RowState != DataRowState.Deleted)
                                {
                                    for (Int32 i = 1; i < rowArr.Length; i++)
                                    {
                                        Factory.Delete("T_ColumnsConfig", "Id=" + rowArr[i]["Id"].ToString());
                                    }
                                    Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(true, new Shove.DatabaseFactory.Factory.FieldValueCalculate("ShowInList", (SitePublicFunction.ConvertSqlForDbs("case when not ShowInListOriginal or ShowInListOriginal is null then 0 else [Enabled] end")))), "Id=" + rowArr[0]["Id"].ToString());
                                }
                            }
                            row += item_ + ",";
                            for (Int32 i = 0; i < rowArr.Length; i++)
                            {
                                rowArr[i].Delete();
                            }

                        }
                        dt.AcceptChanges();
                        string ids = string.Empty;
                        foreach (DataRow r in dt.Rows)
                        {
                            ids += "," + r["Id"].ToString();
                        }
                        ids = ids.Trim(new char[] { ',' });
                        if (!string.IsNullOrEmpty(ids))
                        {
                            Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false), "Id in (" + ids + ")");
                        }
                    }

                }

                // The -1 prefix keeps the list valid when no id was collected and also spares rows
                // whose TypeId is -1. For example, keys 3 and 4 give "TypeId not in (-1,3,4)".
                notTypeIds = "-1" + notTypeIds;
                Factory.Update("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false, false),
                    "NavigateId =" + navigateId + " and [Option]=" + (int)(SitePublicEnum.ConfigPageType.类别字段) + "" + " and DataType=" + deviceType + " and TypeId not in (" + notTypeIds + ")");
            }
            catch (Exception ero)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ero);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Clears and then re-applies IsShow1 on navigations and IsNavigation on types, for
        /// deviceType 1 or 2 only. Each config row gives a nid and type_ids, and the '*' wildcard
        /// is refused. Query caching is switched off and its cache cleared while the flags change.
        /// </summary>
        public bool TorneniaConfigNavigateShow(int deviceType, DataTable config, out string erMsg)
        {
            erMsg = string.Empty;
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateShow begin -- deviceType:" + deviceType);
            DateTime start = DateTime.Now;
            if (config == null || config.Rows.Count == 0)
            {
                erMsg = "数据为空";
                return false;
            }
            if (deviceType < 1 || deviceType > 2)
            {
                erMsg = "目前不支持当前设备";
                return false;
            }

            if (CloudBusinessLogic.IsError_Get_Site_SiteInfo)
            {
                erMsg = "获取云端站点信息时失败";
                return false;
            }

            StringBuilder sl = new StringBuilder();
            foreach (DataRow r in config.Rows)
            {
                // The nid and type_ids columns are read here, outside any try block, so a table
                // missing either one throws to the caller.
                sl.Append("#").Append(r["nid"].ToString()).Append("|").Append(r["type_ids"].ToString());
            }
            SolteVex.Site.Log.RuntimeLog.Write.Info("配置参数:" + sl.ToString());

            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)deviceType;

            if (!OpenFactory(true))
            {
                erMsg = "打开数据库失败"; return false;
            }
            // Property name of this device's boolean flag, taken by index like the arrays in
            // TorneniaConfigNavigateData.
            string dColumnName_IsShow1 = new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" }[deviceType];



            // Query caching is turned off and the proxy cache emptied before any flag is read or
            // written; the success path turns it back on at the end.
            QueryCache.OpenQueryCache = false;
            QueryCacheProxy.ClearCache();
            try
            {
                List<Navigate.Public.Navigate> navs = NavigateCollection.Create().ChildrensAll();
                foreach (Navigate.Public.Navigate item in navs)
                {
                    // Only navigations that are shown, enabled for this device and currently
                    // IsShow1 are changed and saved.
                    if (item.BackgroundShow && item.GetPropertyToBool(dColumnName_IsShow1) && item.GetPropertyToBool(dataType, "IsShow1"))
                    {
                        item.SetProperty(dataType, "IsShow1", false);
                        if (!item.Update(out erMsg))
                        {
                            goto end;
                        }
                    }
                }
                // Every type table in TableRelation.TypeToContent has IsNavigation cleared for
                // this device wherever it is set.
                foreach (Int64 tableId in TableRelation.TypeToContent.Keys)
                {
                    List<IDataType> types = DataCollectionFactory.CreateByTable(tableId).CreateTypeCollection().ChildrensByObject(dataType, string.Empty, string.Empty, 0, 0);
                    foreach (IDataType item in types)
                    {
                        if (item.GetPropertyToBool(dataType, "IsNavigation"))
                        {
                            item.SetProperty(dataType, "IsNavigation", false);
                            if (!item.Update(out erMsg))
                            {
                                goto end;
                            }
                        }
                    }
                }

                foreach (DataRow item in config.Rows)
                {
                    // Rows with an empty nid are skipped; otherwise the navigation gets IsShow1
                    // for this device before its types are handled.
                    if (!string.IsNullOrEmpty(item["nid"].ToString()))
                    {
                        Int64 nid = Shove._Convert.StrToLong(item["nid"].ToString(), -1L);
                        Navigate.Public.Navigate nav = Navigate.Public.Navigate.Create(nid);
                        if (!nav.GetPropertyToBool(dataType, "IsShow1"))
                        {
                            nav.SetProperty(dataType, "IsShow1", true);
                            if (!nav.Update(out erMsg))
                            {
                                goto end;
                            }
                        }
                        string[] typeIds = item["type_ids"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // An empty type_ids only shows the navigation.
                        if (typeIds.Length == 0)
                        {
                            continue;
                        }
                        // A '*' in type_ids aborts the run through the end label, after the
                        // earlier rows have already been written.
                        foreach (string ty in typeIds)
                        {
                            if (ty == "*")
                            {
                                erMsg = "不支持配置 '*'"; goto end;
                            }
                        }
                        // Each id is reparsed and turned back into text so only numbers reach the
                        // filter; unparsable entries become -1. For example, "7,x" gives "Id in
                        // (7,-1)".
                        string[] safeTypeIds = Array.ConvertAll(typeIds, (string ty) => { return Shove._Convert.StrToLong(ty, -1L).ToString(); });
                        // The NavigateId condition limits matches to this navigation's own types,
                        // and each one not yet flagged is set and saved.
                        List<IDataType> typesN = nav.TypeCollection.ChildrensByObject("NavigateId=" + nid + " and Id in (" + string.Join(",", safeTypeIds) + ")", string.Empty, 0, 0);
                        foreach (IDataType itemT in typesN)
                        {
                            if (!itemT.GetPropertyToBool(dataType, "IsNavigation"))
                            {
                                itemT.SetProperty(dataType, "IsNavigation", true);
                                if (!itemT.Update(out erMsg))
                                {
                                    goto end;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ero)
            {
                // An exception closes with CloseFactory(true), is recorded, and returns false with
                // erMsg left as it was.
                CloseFactory(true);
                SitePublicFunction.RecordError(ero);
                return false;
            }
            CloseFactory(false);
            QueryCache.OpenQueryCache = true;
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateShow end, 耗时：" + (DateTime.Now - start).TotalMilliseconds + "\r\n\r\n");
            return true;
        end:
            CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigNavigateShow 失败, 原因：" + erMsg);
            return false;
        }
        /// <summary>
        /// One-shot import of the WeChat columns from Config/ConfigTorneniaWeixin.xml. After success
        /// the file is renamed to .bak, and later calls find only the .bak and return true without
        /// touching the database. A missing file also returns true.
        /// </summary>
        public bool TorneniaConfigWeixin(out string erMsg)
        {
            erMsg = string.Empty;
            SolteVex.Site.Log.RuntimeLog.Write.Info("配置微信栏目数据 开始......");
            DateTime start = DateTime.Now;
            // The file is looked up under the application base directory as
            // Config/ConfigTorneniaWeixin.xml.
            string dPath = AppDomain.CurrentDomain.BaseDirectory;
            dPath += @"Config/ConfigTorneniaWeixin.xml";
            if (!System.IO.File.Exists(dPath))
            {
                if (System.IO.File.Exists(dPath + ".bak"))
                {
                    SitePublicFunction.RecordMsg("微信栏目已配置");
                }
                else
                {
                    SitePublicFunction.RecordMsg("微信栏目配置文件不存在");
                }
                return true;
            }
            // The cloud site-info error flag is checked only when the file exists.
            if (CloudBusinessLogic.IsError_Get_Site_SiteInfo)
            {
                erMsg = "获取云端站点信息时失败";
                SolteVex.Site.Log.RuntimeLog.Write.Info(erMsg);
                return false;
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("nid", typeof(int));
            dt.AcceptChanges();
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            // With XmlResolver set to null, external resources referenced by the document are not
            // fetched during Load.
            xml.XmlResolver = null;
            try
            {
                xml.Load(dPath);
                if (xml == null)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Info("配置微信栏目,加载配置失败"); return true;
                }
                // Each /Weixin/Navigate element adds one row from its Id attribute, and a
                // non-numeric Id becomes -1. A missing attribute throws, which is caught and
                // returns false before the database is opened.
                string path = "/Weixin/Navigate";
                XmlNodeList typeList = xml.SelectNodes(path);
                foreach (XmlNode n in typeList)
                {
                    DataRow r = dt.NewRow();
                    r["nid"] = Shove._Convert.StrToInt(n.Attributes["Id"].Value, -1);
                    dt.Rows.Add(r);
                }
                dt.AcceptChanges();

            }
            catch (Exception ero)
            {
                erMsg = ero.Message;
                SitePublicFunction.RecordError(ero);
                return false;
            }
            finally
            {
                xml = null;
            }

            if (!OpenFactory(true))
            {
                erMsg = "打开数据库失败";
                return false;
            }
            // dTypeIds is the status pattern for the WeChat position, from the same table used by
            // TorneniaConfigNavigateData.
            SitePublicEnum.DeviceDataType dataType = SitePublicEnum.DeviceDataType.微信数据;
            string dTypeIds = ((new string[] { "", "^1.*", "^[01]{1}1.*", "^[01]{2}1.*", "^[01]{3}1.*" }))[(int)dataType];
            try
            {
                // Four option records are emptied first, and a failed update aborts the run.
                List<Site.Service.Option> locals = Site.Service.Option.Create(new Int64[] { 11105, 11106, 11107, 11108 });
                foreach (Site.Service.Option it in locals)
                {
                    it.Value = string.Empty;
                    if (!it.Update(out erMsg))
                    {
                        SolteVex.Site.Log.RuntimeLog.Write.Info("清空微信API设置失败！");
                        goto end;
                    }
                }



                // Every navigation currently flagged for WeChat loses that flag and its WeChat
                // IsManage. One left with none of IsPc, IsMobile or IsApp is also hidden.
                List<Navigate.Public.Navigate> navs = NavigateCollection.Create().ChildrensAll();
                foreach (Navigate.Public.Navigate item in navs)
                {
                    if (item.IsWeixin)
                    {
                        item.SetProperty(SitePublicEnum.DeviceDataType.微信数据, "IsManage", false);
                        item.IsWeixin = false;
                        if (!item.IsPc && !item.IsMobile && !item.IsApp)
                        {
                            item.BackgroundShow = false;
                        }
                        if (!item.Update(out erMsg))
                        {
                            goto end;
                        }
                    }
                }
                foreach (DataRow item in dt.Rows)
                {
                    // Each listed navigation is loaded by nid; an unparsable value gives -1.
                    Navigate.Public.Navigate nav = Navigate.Public.Navigate.Create(Shove._Convert.StrToLong(item["nid"].ToString(), -1L));
                    Navigate.Public.Navigate nav1;
                    // Each ancestor is forced visible with the PC flag set.
                    for (nav1 = nav.Parent; nav1 != null && nav1.ID > 0; nav1 = nav1.Parent)
                    {
                        if (!nav1.BackgroundShow || !nav1.IsPc)
                        {
                            nav1.BackgroundShow = true; nav1.IsPc = true;

                            // The PC IsManage flag is cleared on each ancestor changed here.
                            nav1.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "IsManage", false);
                            if (!nav1.Update(out erMsg))
                            {
                                goto end;
                            }
                        }
                    }
                    // The navigation is flagged and managed for WeChat. When it was hidden, it
                    // also gets IsPc without PC management before it is shown.
                    nav.IsWeixin = true;
                    nav.SetProperty(SitePublicEnum.DeviceDataType.微信数据, "IsManage", true);

                    if (!nav.BackgroundShow)
                    {
                        nav.IsPc = true;
                        nav.SetProperty(SitePublicEnum.DeviceDataType.PC数据, "IsManage", false);
                    }
                    nav.BackgroundShow = true;
                    if (!nav.Update(out erMsg))
                    {
                        goto end;
                    }
                    // Types owned by this navigation whose status matches the WeChat pattern are
                    // flagged and saved, and their ids are collected in sb. sb starts with "," and
                    // gets another "," after the loop, so ids 5 and 9 give ",,5,9,", and the check
                    // below can search for ",5,".
                    List<IDataType> types = nav.TypeCollection.ChildrensAll();
                    StringBuilder sb = new StringBuilder(",");
                    foreach (IDataType it in types)
                    {
                        if (it.NavigateId == nav.ID && System.Text.RegularExpressions.Regex.IsMatch(it.LastDevStatus, dTypeIds))
                        {
                            it.IsWeixin = true;
                            sb.Append(",").Append(it.ID);
                            if (!it.Update(out erMsg))
                            {
                                goto end;
                            }
                        }
                    }
                    List<IDataContent> contents = nav.ContentCollection.ChildrensAll();
                    string str = sb.Append(",").ToString();
                    foreach (IDataContent it in contents)
                    {
                        // A content is flagged when its WeChat TypeId is among the collected ids,
                        // its status matches and it is not flagged yet.
                        if (str.Contains("," + it.GetPropertyToLong(SitePublicEnum.DeviceDataType.微信数据, "TypeId") + ",") && System.Text.RegularExpressions.Regex.IsMatch(it.LastDevStatus, dTypeIds) && !it.IsWeixin)
                        {
                            it.IsWeixin = true;
                            if (!it.Update(out erMsg))
                            {
                                goto end;
                            }
                        }
                    }

                }
            }
            catch (Exception ero)
            {
                CloseFactory(true);
                erMsg = ero.Message;
                SitePublicFunction.RecordError(ero);
                return false;
            }
            // The database work is closed with CloseFactory(false) before the file is renamed.
            CloseFactory(false);
            #region 删除
            try
            {

                // Renaming the file to .bak is what makes later calls skip the import. If the move
                // fails, the method returns false, the file keeps its name, and the next call runs
                // the import again.
                System.IO.File.Move(dPath, dPath + ".bak");
            }
            catch (Exception es)
            {
                CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Info("微信数据库已配置,但备份配置文件失败:" + dPath + ", 原因:" + es.Message);
                return false;
            }
            #endregion

            SolteVex.Site.Log.RuntimeLog.Write.Info("配置微信栏目数据 结束, 耗时：" + (DateTime.Now - start).TotalMilliseconds);
            return true;
        end:
            CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Info("配置微信栏目数据 失败,原因：" + erMsg);
            return false;
        }
        /// <summary>
        /// Stores isMasterSite and isSubSite as bool text ("True" or "False") in options 11153 and
        /// 11115. It adds option 11157 with the current version when that option's ID is below 1,
        /// and adjusts column settings for a master site. A site that is neither has its table
        /// start numbers reset. Admin users and groups are refreshed at the end.
        /// </summary>
        public bool TorneniaConfigSiteType(bool isMasterSite, bool isSubSite, out string erMsg)
        {
            erMsg = string.Empty;
            DateTime start = DateTime.Now;
            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigSiteType begin -- isMasterSite:" + isMasterSite + ",isSubSite:" + isSubSite);
            DBFactory db = DBFactory.Create(true);
            try
            {
                // If either ChangeValue returns false, db is closed with CloseFactory(true) and
                // the method returns false. The second call is not made when the first one fails.
                if (!Site.Service.Option.Create(11153).ChangeValue(isMasterSite.ToString())
                 || !Site.Service.Option.Create(11115).ChangeValue(isSubSite.ToString())
                    )
                {
                    db.CloseFactory(true);
                    erMsg = "更新站点类型时失败";
                    SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigSiteType 更新站点类型时失败");
                    return false;
                }
                // An ID below 1 leads to a row being inserted directly into F8_Options with Id
                // 11157 and SitePublicValue.CurrentVersion as its value.
                if (Site.Service.Option.Create(11157).ID < 1)
                {
                 
                    db.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11157,'系统变量', '创建版本', 'SysValue_CreateVersion', '" + SitePublicValue.CurrentVersion + "', 0, 0, '创建版本');"));
                }

                // For a master site, the IsHide and IsMust rows of T_TableColumns for the listed
                // table ids get isShow true and IsReadOnly false.
                if (isMasterSite)
                {
                    db.Factory.Update("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("isShow", "IsReadOnly"), new Shove.DatabaseFactory.Factory.FieldValueCollect(true, false), "TableId in (18,12,6,3,29,30,28,27,58,72) and ColumnName='IsHide'");
                    db.Factory.Update("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("isShow", "IsReadOnly"), new Shove.DatabaseFactory.Factory.FieldValueCollect(true, false), "TableId in (18,12,6,3,29,30,28,27,58,72) and ColumnName='IsMust'");

                   
                }

            }
            catch (Exception ero)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ero);
                erMsg = ero.Message;
                SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigSiteType 异常失败，原因:" + ero.ToString());
                return false;
            }
            // db is closed on success before the cached SiteConfig is replaced with a new
            // instance, whose flags are reported in the final log line.
            db.CloseFactory(false);
            SitePublicValue.SiteConfig = new SitePublicStruct.SiteConfig();

            // Only a site that is neither master nor sub has its table start numbers reset. A
            // failure there returns false after the options were already stored.
            if (!isMasterSite && !isSubSite)
            {
                if (!SolteVex.Site.Business.Navigate.Field.TableFactory.ResetAllTableStartNO())
                {
                    db.CloseFactory(true);
                    erMsg = "更新站点类型时,重置表行ID失败";
                    SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigSiteType 重置栏目行起始ID失败");
                    return false;
                }
            }
            
           

            SolteVex.Site.Log.RuntimeLog.Write.Info("TorneniaConfigSiteType End 耗时：" + ((DateTime.Now - start).TotalMilliseconds) + " 结果--->IndustryDataMasterSite:" + SitePublicValue.SiteConfig.IsIndustryDataMasterSite + ",IndustryDataSubsite:" + SitePublicValue.SiteConfig.IsIndustryDataSubsite + "\r\n\r\n");

            //刷新后台用户权限
            AdminUser.Refresh();
            // The user and group refreshes run only after every earlier step has succeeded.
            AdminUserGroup.Refresh();

            return true;
        }
  
    }
}
