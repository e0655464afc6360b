/*
 * Manages site navigation columns (栏目) in the back office: removing a column for one device
 * version, filtering its category and content rows by the logged-in user's permissions, counting
 * and paging content, locating a record's page, and maintaining category hierarchy data. Each
 * column stores the T_Tables ids of its category and content tables as RelatedType and
 * RelatedContent on VT_Navigates, and every query first swaps those ids for the real table names
 * held in T_Tables. The integer dataType selects a device version, and GetDataTypeColumn turns it
 * into a Device flag column and a field prefix such as M_ or W_. Permission filtering compares the
 * login id with the first comma-separated field of the ownerInfo cookie, and any other user has
 * the category ids listed for them in T_BPower excluded. Most methods open their connection
 * through FactoryTranscation with the shared _factory and _isOpenTransaction fields, and close it
 * on every exit path.
 */
using System;
using System.Data;
using System.Web;
using System.Security.Cryptography;
using System.Net.Mail;
using Shove;
using Shove.DatabaseFactory;
using SITE = SolteVex.Site.Business.SitePublicFunction;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 后台功能处理
    /// </summary>
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 后台逻辑处理类
        /// </summary>
        public partial class BackLogic
        {
            /// <summary>
            /// 删除栏目
            /// </summary>
            /// <param name="navigateId">栏目ID</param>
            /// <param name="dataType">数据类型 1 PC 2 手机</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>删除成功返回true 失败返回false</returns>
            public bool DeleteNavigate(int navigateId, int dataType, out string erMsg)
            {
                // The connection is opened with true as its second argument, which matches the
                // fourth CloseConnection argument on every exit. Every failure exit passes true as
                // the third argument, and only the single success exit passes false.
                erMsg = string.Empty;

                Factory fty = FactoryTranscation.OpenConnection(_factory, true);

                try
                {
                    //获取栏目对应的内容和类别表
                    DataTable dtNav = fty.Open("VT_Navigates",
                        new Factory.FieldCollect(
                        "RelatedContent as RelatedContent", "RelatedType as RelatedType",
                        "TypeID as TypeID", "DeviceW as DeviceW"), "[Id]=" + navigateId.ToString(), "", 0, 0);

                    if (dtNav == null || dtNav.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, true);

                        erMsg = "栏目不存在";

                        return false;
                    }

                    // RelatedContent and RelatedType hold T_Tables ids, not table names. The two
                    // lookups below replace them with the Name stored in T_Tables, so later SQL
                    // can address the real tables.
                    string contentId = dtNav.Rows[0]["RelatedContent"].ToString(); //关联内容表
                    string typeId = dtNav.Rows[0]["RelatedType"].ToString(); //关联类别表
                    int realTypeId = Shove._Convert.StrToInt(dtNav.Rows[0]["TypeID"].ToString(), -1); //从属栏目
                    bool deviceW = Shove._Convert.StrToBool(dtNav.Rows[0]["DeviceW"].ToString(), false);//手机定制

                    //获取内容表的真实表名称
                    if (!string.IsNullOrEmpty(contentId))
                        dtNav = fty.Open("T_Tables", null, "Id=" + contentId, "", 0, 0);

                    // When the id is empty, the lookup is skipped, so this check only catches an
                    // id that matches no T_Tables row.
                    if (dtNav == null || dtNav.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, true);

                        erMsg = "未知的内容数据";

                        return false;
                    }

                    contentId = dtNav.Rows[0]["Name"].ToString();

                    //获取类别表的真实表名称
                    if (!string.IsNullOrEmpty(typeId))
                        dtNav = fty.Open("T_Tables", null, "Id=" + typeId, "", 0, 0);

                    if (dtNav == null || dtNav.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, true);
                        erMsg = "未知的类别数据";

                        return false;
                    }

                    typeId = dtNav.Rows[0]["Name"].ToString();

                    string condition = string.Empty;
                    // option selects this column's type and content layout rows in
                    // T_ColumnsConfig. For dataTypes 2 and 3 it is narrowed to that device's
                    // DataType, so the layout rows of other versions survive.
                    string option = "NavigateId=" + navigateId + " and ([Option]='type' or [Option]='content')";
                    string columnsNames = "Name";
                    string deviceTag = string.Empty;
                    // cnt starts at -1 and is set only by the device-only deletes in branches 2
                    // and 3. For dataType 1 the whole column is removed: content rows whose TypeId
                    // belongs to one of its categories, then the categories, then its layout rows
                    // and finally the T_Navigates row. Content must go before the categories
                    // because the content delete's subquery reads the category table to find the
                    // TypeIds.
                    long cnt = -1;

                    //设备
                    if (dataType == 1)
                    {
                        //删除内容数据
                        fty.Delete(contentId, "TypeId in (select Id from " + typeId + " where NavigateId =" + navigateId.ToString() + ")");

                        //删除类别数据
                        fty.Delete(typeId, "NavigateId =" + navigateId.ToString());
                    }
                    else if (dataType == 2)
                    {
                        // For the content model and dataType 2, GetDataTypeColumn returns
                        // deviceTag 'M_'. 'M_' + 'Name' gives the column M_Name, and splitting
                        // 'M_' on '_' leaves 'M', which later forms DeviceM and M_IsShow on
                        // T_Navigates.
                        condition = GetDataTypeColumn(SitePublicEnum.Model.content, navigateId, dataType, out deviceTag);

                        if (!string.IsNullOrEmpty(condition))
                            condition = " and " + condition;

                        columnsNames = deviceTag + columnsNames;
                        deviceTag = deviceTag.Contains("_") ? deviceTag.Split('_')[0] : string.Empty;
                        option += " and DataType=" + dataType;

                        // Content shown only on mobile is deleted outright. Rows also flagged for
                        // PC are kept but lose DeviceM and M_IsShow, so the PC version keeps its
                        // content. Categories are never deleted for mobile: those with DeviceM=1
                        // get M_Name blanked and both mobile flags cleared.
                        cnt = fty.Delete(contentId, "DeviceM=1 and DeviceP=0 and DeviceW=0 and TypeId in (select Id from " + typeId + " where NavigateId =" + navigateId.ToString() + ")");

                        // The delete count is only checked for being non-negative, so the
                        // follow-up update also runs when nothing was deleted.
                        if (cnt >= 0)
                            fty.Update(contentId, new Factory.FieldCollect("DeviceM", "M_IsShow"), new Factory.FieldValueCollect(false, false), "TypeId in (select Id from " + typeId + " where NavigateId =" + navigateId.ToString() + ") and DeviceP=1");

                        //根据手机版类别
                        fty.Update(typeId, new Factory.FieldCollect(columnsNames, "DeviceM", "M_IsShow"), new Factory.FieldValueCollect("", false, false), "NavigateId =" + navigateId.ToString() + " and DeviceM=1");
                    }
                    else if (dataType == 3)
                    {
                        // With the content model and dataType 3, the tag is 'W_', so the same
                        // steps yield W_Name and the bare tag 'W' for DeviceW and W_IsShow.
                        condition = GetDataTypeColumn(SitePublicEnum.Model.content, navigateId, dataType, out deviceTag);

                        if (!string.IsNullOrEmpty(condition))
                            condition = " and " + condition;

                        columnsNames = deviceTag + columnsNames;
                        deviceTag = deviceTag.Contains("_") ? deviceTag.Split('_')[0] : string.Empty;
                        option += " and DataType=" + dataType;

                        // Unlike the mobile branch, WAP-only content is deleted and content also
                        // on PC loses DeviceW and W_IsShow. Categories flagged DeviceW=1 are
                        // deleted rather than cleared.
                        cnt = fty.Delete(contentId, "DeviceM=0 and DeviceP=0 and DeviceW=1 and TypeId in (select Id from " + typeId + " where NavigateId =" + navigateId.ToString() + ")");

                        if (cnt >= 0)
                            fty.Update(contentId, new Factory.FieldCollect("DeviceW", "W_IsShow"), new Factory.FieldValueCollect(false, false), "TypeId in (select Id from " + typeId + " where NavigateId =" + navigateId.ToString() + ") and DeviceP=1");

                        fty.Delete(typeId, "DeviceW=1 and NavigateId =" + navigateId.ToString());
                    }


                    // Layout rows are removed before the navigate row is touched. With dataType 1,
                    // option has no DataType clause, so the type and content layout rows for every
                    // device go.
                    fty.Delete("T_ColumnsConfig", option);

                    //根据数据类型更新导航数据
                    if (dataType == 1)
                    {
                        // Only dataType 1 deletes the navigate row itself. The other versions keep
                        // it and clear only the prefixed name, the Device flag and the _IsShow
                        // flag built from deviceTag, for example M_Name, DeviceM and M_IsShow for
                        // mobile.
                        fty.Delete("T_Navigates", "Id=" + navigateId.ToString());
                    }
                    else
                    {
                        fty.Update("T_Navigates", new Factory.FieldCollect(columnsNames, "Device" + deviceTag, deviceTag + "_IsShow"), new Factory.FieldValueCollect("", false, false), "Id=" + navigateId.ToString());
                    }

                }
                catch (Exception e)
                {
                    // erMsg receives the full exception text including the stack, and the error is
                    // also passed to SITE.RecordError. The catch blocks below follow the same
                    // pattern.
                    FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, true);

                    erMsg = e.ToString();

                    SITE.RecordError(e);

                    return false;
                }

                // Reached only when no statement threw. Individual delete and update counts are
                // not checked, so affecting zero rows still returns true.
                FactoryTranscation.CloseConnection(fty, _isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 根据条件过滤类别数据
            /// </summary>
            /// <param name="tableName">类别表</param>
            /// <param name="condition">条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>返回符合条件的数据结果集，失败时返回null值</returns>
            public DataTable GetTypeDataByCondition(string tableName, int navigateId, string condition, out string erMsg)
            {
                // Returns the column's category rows from tableName, limited to this column and,
                // for anyone but the owner, stripped of denied categories. The NavigateId clause
                // is always appended, so condition is never empty afterwards. For example, with
                // navigateId 12, "" becomes "NavigateId=12" and "Status=1" becomes "Status=1 and
                // NavigateId=12".
                erMsg = string.Empty;

                condition += string.IsNullOrEmpty(condition) ? "NavigateId=" + navigateId.ToString() : " and NavigateId=" + navigateId.ToString();

                //获取当前登陆的用户ID
                string loginedId = GetLoginedId();

                // The login id and the ownerInfo cookie must both be present. If either is
                // missing, the method returns null with a message before any query runs.
                if (string.IsNullOrEmpty(loginedId))
                {
                    erMsg = "用户未登陆";

                    return null;
                }

                //获取管理者ID
                string ownerInfo = SITE.GetCookieParas("ownerInfo");

                // ownerInfo is read as a comma-separated value whose first field is the owner's
                // user id. A different login id has the condition wrapped in parentheses and ANDed
                // with Id not in the PowerId values that T_BPower lists for that user with Type
                // 'navigate' and ParentId equal to this column. A non-numeric login id becomes -1
                // in that subquery.
                if (string.IsNullOrEmpty(ownerInfo))
                {
                    erMsg = "未知的管理者";

                    return null;
                }

                //如果属性登陆用户为管理者，则不需要进行权限过滤
                if (loginedId != ownerInfo.Split(',')[0])
                    condition = string.IsNullOrEmpty(condition) ? condition : "(" + condition + ") and Id not in (select PowerId from T_BPower where UserId=" + Shove._Convert.StrToLong(loginedId, -1).ToString() + " and Type='navigate' and [ParentId]=" + navigateId.ToString() + ")";

                // The query itself is left to GetTableByNameWithCondition, and its erMsg is passed
                // back unchanged.
                return GetTableByNameWithCondition(tableName, condition, out erMsg);
            }

            /// <summary>
            /// 根据条件过滤类别数据
            /// </summary>
            /// <param name="navigateId">栏目ID</param>
            /// <param name="condition">检索条件</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>返回符合过滤条件的数据，失败则返回null</returns>
            public DataTable GetTypeDataByCondition(int navigateId, string condition, out string erMsg)
            {
                // Resolves the column's category table name from T_Tables through the RelatedType
                // id on VT_Navigates. It then delegates to the overload above, which adds the
                // column scope and the permission filtering.
                erMsg = string.Empty;

                // This lookup uses its own FactoryManager connection rather than _factory. The
                // connection is closed on both paths before delegating, so none stays open across
                // the call.
                Factory fctory = new FactoryManager().factory;

                DataTable dt = null;

                try
                {
                    dt = fctory.Open("T_Tables", new Factory.FieldCollect("name"), "Id in (select RelatedType from VT_Navigates where Id=" + navigateId.ToString() + ")", "", 0, 0);
                }
                catch (Exception e)
                {
                    fctory.Close();

                    erMsg = e.ToString();

                    SITE.RecordError(e);

                    return null;
                }

                fctory.Close();

                // A column with no related category table yields null and a message rather than an
                // empty table.
                if (dt == null || dt.Rows.Count == 0)
                {
                    erMsg = "栏目无类别数据";

                    return null;
                }

                return GetTypeDataByCondition(dt.Rows[0]["name"].ToString(), navigateId, condition, out erMsg);
            }

            /// <summary>
            /// 根据条件过滤内容并进行分页处理
            /// </summary>
            /// <param name="navigateId">栏目ID</param>
            /// <param name="contentTable">内容表</param>
            /// <param name="dataType">栏目数据类型</param>
            /// <param name="condition">过滤条件</param>
            /// <param name="beginIndex">起始记录数</param>
            /// <param name="pageSize">布局数</param>
            /// <param name="erMsg">返回的错误消息</param>
            /// <returns>返回符合过滤条件的数据结果集，失败时为null值</returns>
            public DataTable GetContentDataByCondition(int navigateId, string contentTable, int dataType, string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Returns one page of content rows, passing beginIndex and pageSize straight to
                // fty.Open. The column's category table name is resolved first. If it cannot be
                // found, the content table is paged as-is with the caller's condition, which skips
                // the login checks, permission filtering, joins, ordering and the extra count
                // columns.
                erMsg = string.Empty;

                // Opened with false, and each CloseConnection below passes false as its fourth
                // argument to match.
                Factory fty = FactoryTranscation.OpenConnection(_factory,false);

                DataTable dt = null;

                try
                {
                    dt = fty.Open("T_Tables", new Factory.FieldCollect("Name"), "Id in (select RelatedType from VT_Navigates where Id=" + navigateId.ToString() + ")", "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                    erMsg = e.ToString();

                    SITE.RecordError(e);

                    return null;
                }

                if (dt == null || dt.Rows.Count == 0)
                {
                    dt = fty.Open(contentTable, new Factory.FieldCollect("*"), condition, "", beginIndex, pageSize);
                }
                else
                {

                    //获取当前登陆的用户ID
                    string loginedId = GetLoginedId();

                    // These login and owner checks mirror GetTypeDataByCondition, but each early
                    // exit here must also close the connection opened above.
                    if (string.IsNullOrEmpty(loginedId))
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                        erMsg = "用户未登陆";

                        return null;
                    }

                    //获取管理者ID
                    string ownerInfo = SITE.GetCookieParas("ownerInfo");

                    if (string.IsNullOrEmpty(ownerInfo))
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                        erMsg = "未知的管理者";

                        return null;
                    }

                    //如果属性登陆用户为管理者，则不需要进行权限过滤
                    condition = loginedId != ownerInfo.Split(',')[0] ? (string.IsNullOrEmpty(condition) ? "" : "(" + condition + ") and ") + "TypeId not in (select PowerId from T_BPower where UserId=" + Shove._Convert.StrToLong(loginedId, -1).ToString() + " and [Type]='navigate' and [ParentId]=" + navigateId.ToString() + ")" : condition;

                    // By this point, a user other than the owner has TypeId not in their denied
                    // T_BPower ids ANDed onto condition; with an empty condition, the filter
                    // stands alone. typeColumn picks which category name is joined in: Name as
                    // TypeName by default, M_Name as M_TypeName for dataType 2 and App_Name as
                    // App_TypeName for dataType 4. dataType 3 keeps TypeName and also adds the
                    // category's W_IsEnbaledUrl.
                    string sTable = string.Empty;
                    string deviceW = string.Empty;
                    string typeColumn = "b.[Name] as TypeName";

                    //数据类型（1：PC版，2：手机版，3：WAP版, 4：PAD版）
                    if (dataType == 2)
                        typeColumn = "b.M_Name as M_TypeName";
                    else if (dataType == 3)
                        deviceW = "b.W_IsEnbaledUrl as W_IsEnbaledUrl,";
                    else if (dataType == 4)
                        typeColumn = "b.App_Name as App_TypeName";

                    try
                    {
                        // Each shape is wrapped as derived table x, so condition and ordering can
                        // refer to joined columns by their alias. OrderBy turns a null Order into
                        // 999999999, so rows without an explicit order sort after all ordered
                        // ones. Products start from T_ProductMaster and left-join the product row
                        // whose Id equals SPId.
                        if ("T_Products" == contentTable)
                        {
                            sTable = @"(
                                select 
                                    a.*," + typeColumn + "," + deviceW + @"c.[Name] as UserName,
                                    case when a.[Order] is null then 999999999 else a.[Order] end as [OrderBy] 
                                from T_ProductMaster
                                left join " + contentTable + @" as a on a.Id=T_ProductMaster.SPId
                                left join " + dt.Rows[0]["Name"].ToString() + @" as b on a.[TypeId] = b.Id
                                left join T_Users as c on c.Id = a.UserId) as x";

                        }
                        else if (",T_News,T_Links,".Contains("," + contentTable + ","))
                        {
                            // The table name is wrapped in commas before the Contains test, so
                            // only exact names match; for example ',T_New,' is not found inside
                            // ',T_News,T_Links,'. News and links left-join their category and
                            // their author from T_Users.
                            sTable = @"(
                                select 
                                    a.*," + typeColumn + "," + deviceW + @"c.[Name] as UserName,
                                    case when a.[Order] is null then 999999999 else a.[Order] end as [OrderBy] 
                                from " + contentTable + @" as a
                                left join " + dt.Rows[0]["Name"].ToString() + @" as b on a.[TypeId] = b.Id
                                left join T_Users as c on c.Id = a.UserId) as x";
                        }
                        else
                        {
                            // Any other content table inner-joins its category, so rows whose
                            // TypeId matches no category row are left out.
                            sTable = @"(
                                    select 
                                        a.*," + typeColumn + @",
                                        case when a.[Order] is null then 999999999 else a.[Order] end as [OrderBy] 
                                    from " + contentTable + " as a," + dt.Rows[0]["Name"].ToString() + @" as b
                                    where a.[TypeId] = b.Id) as x";
                        }

                        // WAP content files rows under W_TypeId. Every TypeId in the built query
                        // and in condition is therefore rewritten to W_TypeId, including
                        // a.[TypeId] in the joins and the permission subquery. Rows whose category
                        // has W_IsEnbaledUrl set are excluded. The plain string Replace also
                        // rewrites any other identifier that contains TypeId.
                        if (dataType == 3)
                        {
                            sTable = sTable.Replace("TypeId", "W_TypeId");

                            condition = condition.Replace("TypeId", "W_TypeId");

                            condition += string.IsNullOrEmpty(condition) ? "W_IsEnbaledUrl=0" : " and W_IsEnbaledUrl=0";
                        }

                        // Rows are sorted by OrderBy ascending, then by DateTime newest first.
                        // GetPageIndexById counts positions under this same ordering.
                        dt = fty.Open(sTable, null, condition, "[OrderBy],[DateTime] desc", beginIndex, pageSize);

                        #region 取得评论数
                        // Only dataTypes 1 and 2 get comment counts. commentCount counts top-level
                        // comments (ParentId null or -1) whose Status is 1 or null, and sumCount
                        // counts all top-level comments whatever their status. Both are grouped
                        // per item across the whole comment table, not just this page. For tables
                        // other than T_Products and T_News, both count tables stay null, so every
                        // row gets 0.
                        if (dataType == 1 || dataType == 2)
                        {
                            string str = string.Empty;
                            foreach (DataRow drw in dt.Rows)
                            {
                                str += drw["Id"] + ",";
                            }
                            str = str.TrimEnd(',');
                            DataTable commentCount = null;
                            DataTable sumCount = null;
                            if ("T_Products" == contentTable)
                            {
                                commentCount = fty.ExecuteQuery("select count(Id) AS commentCount,ProductID AS Id from T_ProductComments WHERE (Status=1 OR Status IS NULL) and (ParentId IS NULL OR ParentId=-1) GROUP BY (ProductID)");

                                sumCount = fty.ExecuteQuery("select count(Id) AS sumCount,ProductID AS Id from T_ProductComments WHERE ParentId IS NULL OR ParentId=-1 GROUP BY (ProductID)");

                            }
                            else if ("T_News" == contentTable)
                            {
                                commentCount = fty.ExecuteQuery("select count(Id) AS commentCount,NewsId AS Id from T_NewsComments WHERE (Status=1 OR Status IS NULL) and (ParentId IS NULL OR ParentId=-1) GROUP BY (NewsId)");

                                sumCount = fty.ExecuteQuery("select count(Id) AS sumCount,NewsId AS Id from T_NewsComments WHERE ParentId IS NULL OR ParentId=-1 GROUP BY (NewsId)");
                            }
                            dt.Columns.Add(new DataColumn("commentCount", typeof(Int64)));
                            dt.Columns.Add(new DataColumn("sumCount", typeof(Int64)));
                            foreach (DataRow drw in dt.Rows)
                            {
                                // Select matches on the row's Id, so an item with no comment group
                                // falls through to 0.
                                DataRow[] commentCountSelect = commentCount == null ? null : commentCount.Select("Id=" + drw["Id"]);
                                if (commentCountSelect != null && commentCountSelect.Length > 0)
                                {
                                    drw["commentCount"] = commentCountSelect[0]["commentCount"];
                                }
                                else
                                {
                                    drw["commentCount"] = "0";
                                }
                                DataRow[] sumCountSelect = sumCount == null ? null : sumCount.Select("Id=" + drw["Id"]);
                                if (sumCountSelect != null && sumCountSelect.Length > 0)
                                {
                                    drw["sumCount"] = sumCountSelect[0]["sumCount"];
                                }
                                else
                                {
                                    drw["sumCount"] = "0";
                                }
                            }
                        }
                        #endregion

                        #region
                        // For products, Quantity is replaced by the total over all T_Products rows
                        // that share the row's MasterId, with null quantities counted as 0. Ids
                        // are gathered with a leading comma that TrimStart removes, so ',5,5,7'
                        // becomes IN (5,5,7), and repeated ids do no harm inside IN. Rows without
                        // a MasterId, or whose MasterId has no group, keep their own Quantity.
                        if ("T_Products" == contentTable && dt != null)
                        {
                            string masterIds = string.Empty;

                            foreach (DataRow drw in dt.Rows)
                            {
                                if (!string.IsNullOrEmpty(drw["MasterId"].ToString()))
                                {
                                    masterIds += "," + drw["MasterId"].ToString();
                                }
                            }

                            if (!string.IsNullOrEmpty(masterIds))
                            {
                                DataTable dtProductCountList = fty.ExecuteQuery("select MasterId,sum(case when Quantity is null then 0 else Quantity end) as Quantity from T_Products where MasterId in (" + masterIds.TrimStart(',') + ") group by MasterId");

                                foreach (DataRow drw in dt.Rows)
                                {
                                    if (!string.IsNullOrEmpty(drw["MasterId"].ToString()))
                                    {
                                        DataRow[] drList = dtProductCountList.Select("MasterId=" + drw["MasterId"].ToString());

                                        if (drList.Length > 0)
                                        {
                                            drw["Quantity"] = drList[0]["Quantity"];
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception e)
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                        SITE.RecordError(e);

                        erMsg = e.ToString();

                        return null;
                    }
                }

                FactoryTranscation.CloseConnection(fty, _isOpenTransaction, false, false);

                // WAP rows copy W_TypeId back into TypeId, so callers can read the category from
                // TypeId whatever the dataType.
                if (dataType == 3)
                {
                    foreach (DataRow drw in dt.Rows)
                    {
                        drw["TypeId"] = drw["W_TypeId"];
                    }
                }

                // AcceptChanges marks the added counts, the quantities and the TypeId copies as
                // unchanged, so the table does not report them as pending edits.
                dt.AcceptChanges();

                return dt;
            }

            /// <summary>
            /// 根据条件获取缩影数
            /// </summary>
            /// <param name="navigateId">栏目ID</param>
            /// <param name="contentTable">内容表</param>
            /// <param name="dataType">栏目数据类型</param>
            /// <param name="condition">过滤条件</param>
            /// <param name="erMsg">返回的错误消息</param>
            /// <returns>返回符合过滤条件的索引数</returns>
            public long GetContentDataByCondition(int navigateId, string contentTable, int dataType, string condition, out string erMsg)
            {
                // Counts the rows the paged overload would return for the same column, table,
                // dataType and condition. It returns 0 on every failure as well as on an empty
                // result, and only erMsg tells these apart. The query shapes mirror the paged
                // overload without the OrderBy column and without the per-device category name
                // column.
                erMsg = string.Empty;

                Factory fty = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;

                try
                {
                    dt = fty.Open("T_Tables", new Factory.FieldCollect("Name"), "Id in (select RelatedType from VT_Navigates where Id=" + navigateId.ToString() + ")", "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                    erMsg = e.ToString();

                    SITE.RecordError(e);

                    return 0;
                }

                if (dt == null || dt.Rows.Count == 0)
                {
                    // Without a category table, the raw content table is counted with the caller's
                    // condition and no permission filter.
                    dt = fty.Open(contentTable, new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                else
                {

                    //获取当前登陆的用户ID
                    string loginedId = GetLoginedId();

                    if (string.IsNullOrEmpty(loginedId))
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                        erMsg = "用户未登陆";

                        return 0;
                    }

                    //获取管理者ID
                    string ownerInfo = SITE.GetCookieParas("ownerInfo");

                    if (string.IsNullOrEmpty(ownerInfo))
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                        erMsg = "未知的管理者";

                        return 0;
                    }

                    //如果属性登陆用户为管理者，则不需要进行权限过滤
                    condition = loginedId != ownerInfo.Split(',')[0] ? (string.IsNullOrEmpty(condition) ? "" : "(" + condition + ") and ") + "TypeId not in (select PowerId from T_BPower where UserId=" + Shove._Convert.StrToLong(loginedId, -1).ToString() + " and [Type]='navigate' and [ParentId]=" + navigateId.ToString() + ")" : condition;

                    // As in the paged overload, a user other than the owner already has their
                    // denied categories excluded from condition at this point.
                    string sTable = string.Empty;
                    string deviceW = string.Empty;

                    //数据类型（1：PC版，2：手机版，3：WAP版）
                    if (dataType == 3)
                        deviceW = "b.W_IsEnbaledUrl as W_IsEnbaledUrl,";

                    try
                    {
                        if ("T_Products" == contentTable)
                        {
                            sTable = @"(
                                select 
                                    a.*,
                                    b.[Name] as TypeName," + deviceW + @"c.[Name] as UserName
                                from T_ProductMaster 
                                left join " + contentTable + @" as a on a.Id=T_ProductMaster.SPId
                                left join " + dt.Rows[0]["Name"].ToString() + @" as b on a.[TypeId] = b.Id
                                left join T_Users as c on c.Id = a.UserId
                            ) as x";
                        }
                        else if (",T_News,T_Links,".Contains("," + contentTable + ","))
                        {
                            sTable = @"(
                                select 
                                    a.*,
                                    b.[Name] as TypeName," + deviceW + @"c.[Name] as UserName
                                from " + contentTable + @" as a
                                left join " + dt.Rows[0]["Name"].ToString() + @" as b on a.[TypeId] = b.Id
                                left join T_Users as c on c.Id = a.UserId) as x";
                        }
                        else
                        {
                            sTable = @"(
                                select 
                                    a.*,
                                    b.[Name] as TypeName
                                from " + contentTable + @" as a," + dt.Rows[0]["Name"].ToString() + @" as b 
                                where a.[TypeId] = b.Id) as x";
                        }

                        // The same TypeId to W_TypeId rewrite and the W_IsEnbaledUrl=0 filter keep
                        // WAP counts consistent with WAP pages.
                        if (dataType == 3)
                        {
                            sTable = sTable.Replace("TypeId", "W_TypeId");

                            condition = condition.Replace("TypeId", "W_TypeId");

                            condition += string.IsNullOrEmpty(condition) ? "W_IsEnbaledUrl=0" : " and W_IsEnbaledUrl=0";
                        }

                        dt = fty.Open(sTable, new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                    }
                    catch (Exception e)
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, false);

                        SITE.RecordError(e);

                        erMsg = e.ToString();

                        return 0;
                    }
                }

                FactoryTranscation.CloseConnection(fty, _isOpenTransaction, false, false);

                if (dt == null || dt.Rows.Count == 0)
                    return 0;

                // An unparsable RowCount falls back to 0.
                return Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 根据ID获取指定ID记录在当前列表所处的页码数
            /// </summary>
            /// <param name="navigateId">栏目ID</param>
            /// <param name="contentTable">内容表</param>
            /// <param name="condition">过滤条件</param>
            /// <param name="id">指定ID</param>
            /// <param name="pageSize">分页大小</param>
            /// <returns>页码</returns>
            public int GetPageIndexById(int navigateId, string contentTable, string condition, long id, int pageSize)
            {
                // Returns the 1-based page on which record id appears under the content list
                // ordering. A missing login, a missing owner, a missing record or a query failure
                // all return page 1. It uses its own FactoryManager connection and closes it on
                // every exit.
                Factory fty = new FactoryManager().factory;

                DataTable dt = null;

                string strSql = string.Empty;

                try
                {
                    dt = fty.Open("T_Tables", new Factory.FieldCollect("name"), "Id in (select RelatedType from VT_Navigates where Id=" + navigateId.ToString() + ")", "", 0, 0);

                    // Permission filtering applies only when a category table exists, the caller
                    // passed a non-empty condition and the user is not the owner.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //获取当前登陆的用户ID
                        string loginedId = GetLoginedId();

                        if (string.IsNullOrEmpty(loginedId))
                        {
                            fty.Close();

                            return 1;
                        }

                        //获取管理者ID
                        string ownerInfo = SITE.GetCookieParas("ownerInfo");

                        if (string.IsNullOrEmpty(ownerInfo))
                        {
                            fty.Close();

                            return 1;
                        }

                        //如果属性登陆用户为管理者，则不需要进行权限过滤
                        condition = !string.IsNullOrEmpty(condition) && loginedId != ownerInfo.Split(',')[0] ? "(" + condition + ") and TypeId not in (select PowerId from T_BPower where UserId=" + Shove._Convert.StrToLong(loginedId, -1).ToString() + " and [Type]='navigate' and [ParentId]=" + navigateId.ToString() + ")" : condition;
                    }

                    // The target record's DateTime and its effective OrderBy, with a null Order
                    // read as 999999999, fix its place in the sort.
                    DataTable dtTemp = fty.Open(contentTable, new Factory.FieldCollect("DateTime", "case when [Order] is null then 999999999 else [Order] end as OrderBy"), "Id=" + id, "", 0, 0);

                    if (dtTemp == null || dtTemp.Rows.Count == 0)
                    {
                        fty.Close();

                        return 1;
                    }

                    // Counts the rows under condition that sort before the target in the list's
                    // order: a smaller OrderBy, or the same OrderBy with a later DateTime. Adding
                    // 1 gives the target's position, so 23 preceding rows give RowIndex 24. Rows
                    // that share both OrderBy and DateTime with the target are not counted. An
                    // unparsable stored DateTime falls back to the current time before
                    // SITE.FormatDateTimeToString formats it.
                    strSql = @"
                            select count(OrderBy)+1 as RowIndex from (
                                select [DateTime] as [DateTime],case when [Order] is null then 999999999 else [Order] end as OrderBy 
                                from " + contentTable + " where " + condition + @" order by [OrderBy],[DateTime] desc) as x 
                            where OrderBy<" + dtTemp.Rows[0]["OrderBy"].ToString() + " or (OrderBy=" + dtTemp.Rows[0]["OrderBy"].ToString() + " and [DateTime]>'" + SITE.FormatDateTimeToString(Shove._Convert.StrToDateTime(dtTemp.Rows[0]["DateTime"].ToString(), DateTime.Now.ToString())) + "')";

                    // The SQL is passed through SITE.ConvertSqlForDbs before it runs.
                    dt = fty.ExecuteQuery(SITE.ConvertSqlForDbs(strSql));
                }
                catch (Exception e)
                {
                    fty.Close();

                    SITE.RecordError(e);

                    return 1;
                }

                fty.Close();

                if (dt == null || dt.Rows.Count == 0)
                    return 1;

                long recordCount = Shove._Convert.StrToLong(dt.Rows[0]["RowIndex"].ToString(), 0);

                int pageBegin = 1;

                int pageEndIndex = 0;

                // pageBegin starts at 1, and the position and pageSize are handed to
                // SITE.SplitPage. The page returned is its pageEndIndex out value.
                SITE.SplitPage(recordCount, pageSize, ref pageBegin, out pageEndIndex);

                return pageEndIndex;
            }

            /// <summary>
            /// 虚拟栏目数据获取
            /// </summary>
            /// <param name="naviagteId">栏目ID</param>
            /// <param name="erMsg">返回的错误</param>
            /// <returns>返回内容列表</returns>
            public DataTable GetVirtualNavigateContent(int naviagteId, out string erMsg)
            {
                erMsg = string.Empty;

                return null;
            }

            /// <summary>
            /// 更新父级列表中的【ParentIDList】字段
            /// </summary>
            /// <param name="typeName">父类表名</param>
            /// <param name="parentId">PARENT_ID </param>
            /// <param name="parentIdList">将要更新至PARENT_ID_LIST 的值 </param>
            /// <param name="level">表示当前递归调用的深度，禁止外部方法调用时传递此参数值，以防止产生无限循环调用</param>
            /// <returns></returns>
            public bool UpdateParentIDList(Factory fctory, DataTable type, string typeName, string parentId, string parentIdList, int level)
            {
                // Walks the category tree held in memory in type and writes each row's ancestor
                // list through fctory, which the caller opens and closes. Recursion stops at depth
                // 21 and returns true, leaving deeper rows unchanged. A null or empty table also
                // counts as success.
                if (level > 20) return true;

                if (type == null || type.Rows.Count == 0) return true;
                
                try
                {
                    DataRow[] drTem;
                    // A root is matched by ParentId -1 or null, any other row by its exact
                    // ParentId. DataTable.Select reads the in-memory rows, so the updates made
                    // here are not reflected in type.
                    if (string.IsNullOrEmpty(parentId) || parentId == "-1")
                    {
                        parentId = "ParentId=-1 or ParentId is null";
                    }
                    else
                    {
                        parentId = "ParentId=" + parentId;
                    }
                    drTem = type.Select(parentId);
                    foreach (DataRow dr in drTem)
                    {
                        #region 循环栏目
                        //更新当前Id的ParentIdList至parentIdList
                        if (dr["ParentIDList"].ToString().Trim() != parentIdList)
                        {
                            // Only rows whose stored list, trimmed, differs from parentIdList are
                            // written, with DataVersion set to the current time as a file time. An
                            // update that touches no row aborts the whole walk with false.
                            if (fctory.Update(typeName, new Factory.FieldCollect("ParentIDList", "DataVersion"), new Factory.FieldValueCollect(parentIdList, DateTime.Now.ToFileTime()), "Id=" + dr["Id"].ToString()) <= 0)
                            {
                                return false;
                            }
                        }

                        // Each child's list is its parent's id followed by the parent's own list,
                        // nearest ancestor first and wrapped in commas. For example, root 3 passes
                        // ',3,' to its children, and its child 8 passes ',8,3,' to its own
                        // children.
                        string curParentidList = string.IsNullOrEmpty(parentIdList) ? "," + dr["Id"].ToString() + "," : "," + dr["Id"].ToString() + parentIdList; ;

                        //以当前ID递归
                        if (!UpdateParentIDList(fctory, type, typeName, dr["Id"].ToString(), curParentidList, level + 1))
                        {
                            return false;
                        }
                        #endregion 
                    }
                }
                catch
                {
                    // Any exception, including one from the database update, returns false. This
                    // method leaves rows already written in place.
                    return false;
                }

                return true;
            }

            /// <summary>
            /// 更新指定表内容
            /// </summary>
            /// <param name="tableName">表名</param>
            /// <param name="fields">字段信息</param>
            /// <param name="values">值信息</param>
            /// <param name="condition">限定条件</param>
            /// <param name="erMsg">返回的错误消息</param>
            /// <returns>更新成功返回true 失败返回false</returns>
            public bool UpdateTableByCondition(string tableName, Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
            {
                // Opens and closes with _isOpenTransaction for both flag arguments. A negative
                // update count is a failure, but zero affected rows still returns true.
                erMsg = string.Empty;

                Factory fty = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                long cc = -1;

                try
                {
                    cc = fty.Update(tableName, fields, values, condition);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, _isOpenTransaction);

                    erMsg = e.ToString();

                    SITE.RecordError(e);

                    return false;
                }

                if (cc < 0)
                {
                    FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, _isOpenTransaction);

                    erMsg = "更新数据失败";

                    return false;
                }

                FactoryTranscation.CloseConnection(fty, _isOpenTransaction, false, _isOpenTransaction);

                return true;
            }

            /// <summary>
            /// 继承上级分类设置项
            /// </summary>
            /// <param name="typeTable">分类表</param>
            /// <param name="lineId">分类表ID</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>操作成功返回true 失败返回False</returns>
            public bool InheritParentTypeSet(string typeTable, long lineId, out string erMsg)
            {
                // Copies a fixed set of settings onto category row lineId from its nearest
                // ancestor flagged ResetConfig=1.
                erMsg = string.Empty;

                Factory fty = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    DataTable dt = fty.Open(typeTable, new Factory.FieldCollect("ParentIDList"), "Id=" + lineId, "", 0, 0);

                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, _isOpenTransaction);

                        erMsg = "无效的类别行";

                        return false;
                    }

                    // ParentIDList lists the nearest ancestor first, as UpdateParentIDList writes
                    // it. So ',8,3,' splits into 8 then 3, and the loop stops at the first
                    // ancestor with ResetConfig=1.
                    string[] parentIdList = dt.Rows[0]["ParentIDList"].ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string parentId in parentIdList)
                    {
                        dt = fty.Open(typeTable, null, "Id=" + parentId + " and ResetConfig=1", "", 0, 0);

                        if (dt != null && dt.Rows.Count > 0)
                            break;
                    }

                    // When no ancestor qualifies, dt holds the last, empty lookup and nothing is
                    // copied. When ParentIDList is empty, the loop never runs and dt still holds
                    // the row's own ParentIDList column; none of the listed fields match it, so no
                    // update runs. Both cases return true.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string fieldList = "isAllowComments,isAllowReplyComments,ismitorder,isEncryption,setEncryption,IsAllowAdvisory,IsAllowReplyAdvisory,isOpenChecked,AuditBrowsePage,ShowLevel,NameLevel,PropertyLabel,isOpenDiscount,DiscountParentId,CoverContentDis,SubInheritDis,PayInstalment,GroupDisParentId,PropertyKeys";

                        string[] fList = fieldList.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                        Factory.FieldCollect fields = new Factory.FieldCollect();

                        Factory.FieldValueCollect values = new Factory.FieldValueCollect();

                        // Only listed fields that exist in the ancestor's table are copied. Empty
                        // values are written as empty strings, Boolean columns as bool, UInt64
                        // columns as long and everything else as its string form.
                        foreach (string field in fList)
                        {
                            if (dt.Columns.Contains(field))
                            {
                                fields.Add(field);

                                if (string.IsNullOrEmpty(dt.Rows[0][field].ToString()))
                                    values.Add(string.Empty);
                                else if (dt.Columns[field].DataType.Name == "Boolean")
                                    values.Add(Shove._Convert.StrToBool(dt.Rows[0][field].ToString(), false));
                                else if (dt.Columns[field].DataType.Name == "UInt64")
                                    values.Add(Shove._Convert.StrToLong(dt.Rows[0][field].ToString(), 0));
                                else
                                    values.Add(dt.Rows[0][field].ToString());
                            }
                        }

                        // An update that affects no row is a failure. When no fields matched, the
                        // update is skipped.
                        if (fields.Count > 0 && fty.Update(typeTable, fields, values, "Id=" + lineId) <= 0)
                        {
                            FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, _isOpenTransaction);

                            erMsg = "继承上级类别设置失败";

                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(fty, _isOpenTransaction, true, _isOpenTransaction);

                    erMsg = e.ToString();

                    SITE.RecordError(e);

                    return false;
                }

                FactoryTranscation.CloseConnection(fty, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 得到执行数据类型的字段名
            /// </summary>
            /// <param name="option">栏目模型</param>
            /// <param name="nId">栏目ID</param>
            /// <param name="dataType">数据类型</param>
            /// <param name="deviceTag">设备标识</param>
            /// <returns>返回数据源字段信息</returns>
            public string GetDataTypeColumn(SitePublicEnum.Model option, int nId, int dataType, out string deviceTag)
            {
                // Maps a column model and a dataType to a device flag condition and a field
                // prefix. The bdtype model always yields 'DeviceP = 1' with an empty tag. The
                // models type, content, selecttype and data map dataType 1 to DeviceP with no tag,
                // 2 to DeviceM with 'M_', 3 to DeviceW and 4 to DeviceApp with 'App_'. Any other
                // model or dataType returns an empty string.
                string column = string.Empty;

                deviceTag = string.Empty;

                if (option == SitePublicEnum.Model.bdtype)
                {
                    return "DeviceP = 1";
                }

                // The enum value is turned into its member name by string concatenation and looked
                // up in a comma-wrapped list, so member names must match exactly; for example,
                // content gives ',content,'.
                if (",type,content,selecttype,data,".Contains("," + option + ","))
                {
                    if (dataType == 1)
                    {
                        column = "DeviceP";
                    }
                    else if (dataType == 2)
                    {
                        column = "DeviceM";
                        deviceTag = "M_";
                    }
                    else if (dataType == 3)
                    {
                        column = "DeviceW";

                        // For dataType 3, only the type and selecttype models get an empty tag.
                        // content and data get 'W_', which DeleteNavigate turns into W_Name and W.
                        if (option == SitePublicEnum.Model.type || option == SitePublicEnum.Model.selecttype)
                        {
                            deviceTag = string.Empty;
                        }
                        else
                        {
                            deviceTag = "W_";
                        }
                    }
                    else if (dataType == 4)
                    {
                        column = "DeviceApp";
                        deviceTag = "App_";
                    }
                }
                else
                {
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(column))
                    return string.Empty;

                // The result reads like 'DeviceM = 1'.
                return column + " = 1";
            }
        }
    }
}
