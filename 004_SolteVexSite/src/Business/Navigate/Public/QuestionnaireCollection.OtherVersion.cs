/*
 * Adds questionnaire content and builds two survey reports. Add validates the object, derives
 * LastDevStatus and inserts into the bound table. It then saves per-device data and updates the
 * query cache. GetQuestionnaireByCondition groups answer rows, finds each group's root type,
 * scores answers against the type's AnswerIds, and then collapses the rows to one per TypeId with
 * summed scores, paged by that id. GetQuestionnaireByCondition2 lists questionnaire items for the
 * given type ids. It fills in answer counts and percentages, and adds the parent type name when
 * the first questionnaire's type has a grandparent.
 */
using System;
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 问卷调查集合
    /// </summary>
    public class QuestionnaireCollection :SolteVex.Site.Business.Navigate.Base.ContentCollection, IContentCollection
    {
        protected QuestionnaireCollection() 
        {
            // Ties this collection to Questionnaire's table id, which the base class keeps.
            TableID = Questionnaire.TableID;
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <returns></returns>
        public static QuestionnaireCollection Create() 
        {
            return new QuestionnaireCollection();
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Callers must pass a Questionnaire: any other type gives null here, and VerifyAdd is
            // then called on it.
            Questionnaire content = obj as Questionnaire;
            if (!content.VerifyAdd(out erMsg))
            {
                return null;
            }
            // One digit per flag in Pc, Mobile, Weixin, App order, so Pc and Weixin set give
            // "1010".
            content.LastDevStatus = (content.IsPc ? "1" : "0") + (content.IsMobile ? "1" : "0") + (content.IsWeixin ? "1" : "0") + (content.IsApp ? "1" : "0");
            FieldCollect fields = new FieldCollect("DateTime", "IsAudited", 
                                    "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp",
                                    "Name","Score");
            // Values match the field names by position, with DateTime formatted to a string first.
            FieldValueCollect values = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(content.DateTime), content.IsAudited, 
                                    content.ReleVirtualType, content.HtmlFileName, content.UpdateHTML, content.HtmlSaveDirectory, content.LastDevStatus, content.IsPc, content.IsMobile, content.IsWeixin, content.IsApp,
                                    content.Name,content.Score);
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnType.ServerError);
                return null;
            }
            try
            {
                content.ID = Factory.Insert(TableName, fields, values);
                // An id below 1 counts as a failed insert.
                if (content.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnType.ServerError);
                    return null;
                }
            }
            catch (Exception exp)
            {
                CloseFactory(true);
                erMsg = exp.Message;
                SitePublicFunction.RecordError(exp);
                return null;
            }
            // Needs the new ID, so it runs after the insert; on failure ID is reset to 0 and the
            // factory closes with true.
            if (!content.SaveDeviceData(out erMsg))
            {
                content.ID = 0;
                CloseFactory(true);
                return null;
            }
            CloseFactory(false);
            // The cache is updated only after a successful close.
            QueryCacheProxy.Update(content);
            return content;
        }

        /// <summary>
        /// 获取问卷信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="beginIndex">开始行索引</param>
        /// <param name="pageSize">页大小,如为0则返回所有数据</param>
        /// <param name="erMsg">返回错误信息</param>
        public virtual DataTable GetQuestionnaireByCondition(String condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory dbFactory = DBFactory.Create(false);
            DataTable QuestionnaireDetail = null;
            DataTable QuestionnaireTypes = null;
            try
            {
                // Groups answers by Name, RelatedId, TypeId and AnswerId, summing Score and
                // counting rows; the subquery is passed as the table source with no field list,
                // and CountNumbers and MaxNumbers hold the same count.
                QuestionnaireDetail = dbFactory.Factory.Open(@"
                                (SELECT 
                                    Name,
                                    RelatedId, -- 调查项目类别ID
                                    TypeId, -- 所在类别
                                    AnswerId, --回答答案ID
                                    Sum(Score) AS SumScore, -- 积分
                                    Count(Name) AS CountNumbers, -- 按名称分的数量
                                    Count(Name) AS MaxNumbers
				                FROM T_QuestionnaireDetail
				                GROUP BY Name,RelatedId,TypeId,AnswerId) as x", (FieldCollect)null, "", "", 0, 0);
                if (QuestionnaireDetail == null)
                {
                    dbFactory.CloseFactory(false);
                    return null;
                }

                // These three columns are filled in memory below; Id and ParentId are Int16
                // columns, so they hold values up to 32767.
                QuestionnaireDetail.Columns.Add(new DataColumn("Id", System.Type.GetType("System.Int16")));
                QuestionnaireDetail.Columns.Add(new DataColumn("ParentName", System.Type.GetType("System.String")));
                QuestionnaireDetail.Columns.Add(new DataColumn("ParentId", System.Type.GetType("System.Int16")));
                QuestionnaireDetail.AcceptChanges();
                // The whole types table is loaded once and searched in memory with Select for each
                // detail row.
                QuestionnaireTypes = dbFactory.Factory.Open("T_QuestionnaireTypes", (FieldCollect)null, "", "", 0, 0);
            }
            catch (Exception e)
            {
                dbFactory.CloseFactory(true);
                erMsg = e.ToString();
                SitePublicFunction.RecordError(e);
                return null;
            }
            // The connection is closed here; everything below works only on the two in-memory
            // tables.
            dbFactory.CloseFactory(false);
            try
            {
                foreach (System.Data.DataRow x in QuestionnaireDetail.Rows)
                {
                    // A row whose TypeId has no matching type keeps null ParentId and ParentName
                    // and its summed score unchanged.
                    DataRow[] curCatalogConvert = QuestionnaireTypes.Select("Id=" + x["TypeId"]);
                    if (curCatalogConvert.Length != 0)
                    {
                        // The walk starts at the parent; if the parent row is missing, the type
                        // itself is the start and its own Id is the root candidate.
                        DataRow[] tmp1CatalogConvert = QuestionnaireTypes.Select("Id=" + curCatalogConvert[0]["ParentId"]);
                        string condition1 = curCatalogConvert[0]["ParentId"].ToString();
                        if (tmp1CatalogConvert.Length == 0)
                        {
                            tmp1CatalogConvert = curCatalogConvert;
                            condition1 = curCatalogConvert[0]["Id"].ToString();
                        }

                        // Climbs until a type whose ParentId is "-1", leaving condition1 as the
                        // top-level id and tmp1CatalogConvert on that row; for example, type 7
                        // under 3 under 1 (ParentId -1) gives ParentId 1 and type 1's name, while
                        // a top-level type 7 gives 7.
                        while (tmp1CatalogConvert[0]["ParentId"].ToString() != "-1")
                        {
                            condition1 = tmp1CatalogConvert[0]["ParentId"].ToString();
                            tmp1CatalogConvert = QuestionnaireTypes.Select("Id=" + tmp1CatalogConvert[0]["ParentId"]);
                        }

                        x["ParentId"] = condition1;
                        // DataRow column lookup ignores case when names are unique, so
                        // "parentName" writes the ParentName column.
                        x["parentName"] = tmp1CatalogConvert[0]["Name"];
                        // Only groups with no positive summed score are rescored: their answer ids
                        // must form the same set as the type's AnswerIds to earn the type's Score,
                        // otherwise they get 0.
                        if (Shove._Convert.StrToInt(x["SumScore"].ToString(), 0) <= 0)
                        {
                            string tmp1sSoucrce = curCatalogConvert[0]["AnswerIds"].ToString();
                            string tmp1s = x["AnswerId"].ToString();
                            string[] oStr = tmp1sSoucrce.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] cStr = tmp1s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // A different number of ids fails at once.
                            if (oStr.Length != cStr.Length)
                            {
                                x["SumScore"] = 0;
                            }
                            else
                            {
                                // Wrapping in commas makes Contains match whole ids only: ",2,13,"
                                // contains ",13," but not ",1,"; so AnswerIds "13,2" against
                                // answer "2,13" matches and takes the type's Score.
                                tmp1s = "," + tmp1s + ",";
                                bool allMatched = true;
                                foreach (string c in oStr)
                                {
                                    if (!tmp1s.Contains("," + c + ","))
                                    {
                                        x["SumScore"] = 0;
                                        allMatched = false;
                                        break;
                                    }
                                }
                                if (allMatched)
                                {
                                    x["SumScore"] = curCatalogConvert[0]["Score"];
                                }
                            }
                        }                        
                    }
                }
                QuestionnaireDetail.AcceptChanges();
                // The caller's condition is applied as a RowFilter over these columns, including
                // the computed ParentId and ParentName, and sorting by TypeId puts equal types
                // next to each other for the grouping loop.
                QuestionnaireDetail.DefaultView.RowFilter = condition;
                QuestionnaireDetail.DefaultView.Sort = "TypeId";
                QuestionnaireDetail = QuestionnaireDetail.DefaultView.ToTable();
                // An empty filtered result returns null rather than an empty table.
                if (QuestionnaireDetail == null || QuestionnaireDetail.Rows.Count == 0)
                {
                    return null;
                }
                // Copy then clear gives an empty table with the same columns.
                DataTable newDt = QuestionnaireDetail.Copy();
                newDt.Rows.Clear();
                newDt.AcceptChanges();

                string conStr = QuestionnaireDetail.Rows[0]["TypeId"].ToString();
                DataRow stemp = QuestionnaireDetail.Rows[0];
                DataRow dtemp = null;
                // Emits one row per run of equal TypeId: while the type repeats, stemp tracks the
                // latest row; when it changes, that row is copied, its SumScore replaced by the
                // run total and Id set to its TypeId.
                foreach (DataRow temp in QuestionnaireDetail.Rows)
                {
                    if (temp["TypeId"].ToString() == conStr) { stemp = temp; }
                    else
                    {
                        dtemp = newDt.NewRow();
                        for (int i = 0; i < QuestionnaireDetail.Columns.Count; i++)
                        {
                            dtemp[i] = stemp[i];
                        }
                        // Compute sums over the whole filtered table for that TypeId, which equals
                        // the run total because rows are sorted by TypeId.
                        object row = QuestionnaireDetail.Compute("sum(SumScore)", "TypeId=" + conStr);
                        dtemp["SumScore"] = row.ToString();
                        dtemp["Id"] = dtemp["TypeId"];
                        newDt.Rows.Add(dtemp);
                        conStr = temp["TypeId"].ToString();
                    }
                }
                // The loop emits a run only when the type changes, so the final run is added here
                // from the last row.
                stemp = QuestionnaireDetail.Rows[QuestionnaireDetail.Rows.Count - 1];
                dtemp = newDt.NewRow();
                for (int i = 0; i < QuestionnaireDetail.Columns.Count; i++)
                {
                    dtemp[i] = stemp[i];
                }
                object row1 = QuestionnaireDetail.Compute("sum(SumScore)", "TypeId=" + conStr);
                dtemp["SumScore"] = row1.ToString();
                dtemp["Id"] = dtemp["TypeId"];
                newDt.Rows.Add(dtemp);
                newDt.AcceptChanges();

                // Only both zero returns every row; otherwise the rows kept have an Id, now the
                // TypeId, in [beginIndex, beginIndex+pageSize), so 10 and 5 keep Ids 10 through
                // 14.
                if (beginIndex == 0 && pageSize == 0)  //页大小为0,返回所有行
                    return newDt;
                else
                {
                    newDt.DefaultView.RowFilter = "Id>=" + beginIndex.ToString() + " and Id<" + (pageSize + beginIndex).ToString();
                    return newDt.DefaultView.ToTable();
                }               
            }
            catch(Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                erMsg = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// 获取问卷信息2
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="erMsg">返回错误信息</param>
        public virtual DataTable GetQuestionnaireByCondition2(String condition, out string erMsg)
        {
            erMsg = string.Empty;
            string relateType = string.Empty;
            bool isNotParent = true;
            long answerNumber = 0;
            DBFactory dbFactory = DBFactory.Create(false);
            DataTable dtFrom = null;
            DataTable dtInfo = null;
            DataTable dtAn = null;
            try
            {
                // Reads only the first questionnaire row's TypeId (page size 1) to decide whether
                // parent type names are shown.
                dtFrom = dbFactory.Factory.Open("T_Questionnaires", new FieldCollect("TypeId"), "", "", 0, 1);
                if(dtFrom==null||dtFrom.Rows.Count==0){
                    dbFactory.CloseFactory(false);
                    return null;
                }
                // Fetches the ParentId of that type's parent, its grandparent id; if the parent
                // row does not exist the method returns null.
                dtFrom = dbFactory.Factory.Open("T_QuestionnaireTypes", new FieldCollect("ParentId"), "Id in (select ParentId from T_QuestionnaireTypes where Id=" + dtFrom.Rows[0]["TypeId"].ToString() + ")", "", 0, 0);
                if (dtFrom == null || dtFrom.Rows.Count == 0)
                {
                    dbFactory.CloseFactory(false);
                    return null;
                }
                // An empty or -1 grandparent leaves isNotParent false, so NameType stays a single
                // space on every row.
                if ((string.IsNullOrEmpty(dtFrom.Rows[0]["ParentId"].ToString()) || dtFrom.Rows[0]["ParentId"].ToString() == "-1"))
                {
                    isNotParent = false;
                }

                // The caller's condition goes inside "in (...)", so it must be a list of type ids
                // or a subquery; NameType, AnswerPerson and AnswerPercent start as spaces and
                // AnswerNumber as 0, and all are filled per row below.
                dtInfo = dbFactory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                        select 
                            ' ' as NameType,
                            b.[Name] as Question,
	                        a.[Name],0 as AnswerNumber,
                            ' ' as AnswerPerson,
                            ' ' as AnswerPercent,
                            b.ParentId,
                            a.TypeId,
                            a.Id
                        from T_Questionnaires as a
                        left join T_QuestionnaireTypes as b on a.TypeId=b.Id
                        where a.typeId in (" + condition + ")"));
                
                foreach (System.Data.DataRow row in dtInfo.Rows)
                {
                    if (isNotParent)
                    {
                        // Takes Rows[0] without a check, so a missing parent type throws and the
                        // catch returns null.
                        dtFrom = dbFactory.Factory.Open("T_QuestionnaireTypes", new FieldCollect("Name"), "Id = " + row["ParentId"].ToString(), "", 0, 0);
                        row["NameType"] = dtFrom.Rows[0]["Name"].ToString();
                    }
                    // Counts every detail row for the item's type, which is how many answers the
                    // question got; the group by clause is appended to the condition.
                    dtFrom = dbFactory.Factory.Open("T_QuestionnaireDetail", new FieldCollect("count(Id) as answerCount"), "TypeId = " + row["TypeId"].ToString()+" group by TypeId", "", 0, 0);
                    // No answers gives "0" people and "0%", and AnswerNumber keeps its initial 0.
                    if (dtFrom == null || dtFrom.Rows.Count==0)
                    {
                        answerNumber = 0;
                        row["AnswerPerson"] = "0";
                        row["AnswerPercent"] = "0%";
                    }
                    else
                    {
                        answerNumber = Shove._Convert.StrToLong(dtFrom.Rows[0]["answerCount"].ToString(), 0);
                        row["AnswerNumber"] = answerNumber;
                        // Counts detail rows whose comma-separated AnswerId contains this item's
                        // Id as a whole entry, by wrapping the column in commas in each provider's
                        // syntax.
                        string strTemp = "select count(Id) as num from T_QuestionnaireDetail where ";
                        if (SitePublicValue.DataProvider == "sqlite")
                        {
                            strTemp += "',' || [AnswerId] || ','  like '%," + row["Id"].ToString() + ",%'";
                        }
                        else if (SitePublicValue.DataProvider == "mysql")
                        {
                            strTemp += "concat(',',`AnswerId`,',') like '%," + row["Id"].ToString() + ",%'";
                        }
                        else if (SitePublicValue.DataProvider == "mssql")
                        {
                            strTemp += "',' + rtrim([AnswerId]) + ','  like '%," + row["Id"].ToString() + ",%'";
                        }
                        dtAn = dbFactory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(strTemp));
                        if (dtAn == null || dtAn.Rows.Count == 0)
                        {
                            row["AnswerPerson"] = "0";
                            row["AnswerPercent"] = "0%";
                        }
                        else
                        {
                            double peopleNumber = Shove._Convert.StrToDouble(dtAn.Rows[0]["num"].ToString(), 0);
                            row["AnswerPerson"] = peopleNumber.ToString();
                            // The share of the question's answers that picked this item, so 3 of
                            // 12 gives "25%".
                            double percentage = (peopleNumber*100 / answerNumber);
                            row["AnswerPercent"] = percentage.ToString()+"%";
                        }
                    }
                }
                // Closed only after every row is filled, because the loop keeps querying through
                // this factory.
                dbFactory.CloseFactory(false);
            }
            catch (Exception exp)
            {
                dbFactory.CloseFactory(true);
                erMsg = exp.Message;
                SitePublicFunction.RecordError(exp);
                return null;
            }
            return dtInfo;
        }
    }
}
