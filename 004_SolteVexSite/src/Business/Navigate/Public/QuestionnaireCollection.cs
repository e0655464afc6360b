/*
 * Adds questionnaire content and builds two statistics tables from the questionnaire detail and
 * type tables. Add writes the master row, then the device data, and updates the query cache only
 * when both succeed. GetQuestionnaireByCondition totals scores per question: it groups detail rows
 * in SQL, fills in each row's top-level category and a fallback score in memory, filters, folds
 * the rows into one per TypeId and pages on Id. GetQuestionnaireByCondition2 lists each answer
 * option of the given types with how many detail rows chose it and its percentage of the answers
 * recorded for its question.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 问卷调查 集合
    /// </summary>
    public class QuestionnaireCollection : Base.ContentCollection, Base.IContentCollection
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected QuestionnaireCollection()
        {
            TableID = Questionnaire.TableID;
        }

        /// <summary>
        /// 实例化一个对象操作
        /// </summary>
        /// <returns>下一级栏目集合对象操作</returns>
        public static QuestionnaireCollection Create()
        {
            return new QuestionnaireCollection();
        }

        #region IDataCollection 成员

        /// <summary>
        ///插入一个新的内容
        /// </summary> 
        /// <param name="obj">内容对像</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>业务对象实例</returns>
        public Base.IDataContent Add(Base.IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Callers must pass a Questionnaire; the as-cast yields null for anything else, and
            // the next line would then throw.
            Questionnaire contentNew = obj as Questionnaire;
            if (!contentNew.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Four characters, one per device in PC, mobile, Weixin, App order; for example PC and
            // mobile enabled gives "1100".
            contentNew.LastDevStatus = (contentNew.IsPc ? "1" : "0") + (contentNew.IsMobile ? "1" : "0") + (contentNew.IsWeixin ? "1" : "0") + (contentNew.IsApp ? "1" : "0");
            // Field names and the values on the next line pair up by position, so both arrays must
            // keep the same order and count.
            // TypeId and Order (the device edited) also go on the master row, where 统计 and 导出数据 read them.
            Shove.DatabaseFactory.Factory.FieldCollect typeFields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Name", "Score", "TypeId", "Order" });
            Shove.DatabaseFactory.Factory.FieldValueCollect typeValues = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(contentNew.DateTime), contentNew.IsAudited, contentNew.ReleVirtualType, contentNew.HtmlFileName, contentNew.UpdateHTML, contentNew.HtmlSaveDirectory, contentNew.LastDevStatus, contentNew.IsPc, contentNew.IsMobile, contentNew.IsWeixin, contentNew.IsApp, contentNew.Name, contentNew.Score, contentNew.TypeId, contentNew.GetPropertyToInteger("Order") });
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // The new key must exist before SaveDeviceData runs on the same open factory; if
                // that fails, ID is reset to 0.
                contentNew.ID = Factory.Insert(TableName, typeFields, typeValues);
                if (contentNew.ID < 1) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg(1); return null; }
                if (!contentNew.SaveDeviceData(out erMsg)) { contentNew.ID = 0; CloseFactory(true); return null; }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            CloseFactory(false);
            Query.QueryCacheProxy.Update(contentNew);
            return contentNew as Base.IDataContent;
        }

        /// <summary>
        /// 投票统计表
        /// </summary>
        /// <returns></returns>
        public virtual DataTable GetQuestionnaireByCondition(string condition, int beginIndex, int pageSize,out string erMsg)
        {
            // condition is a DataView RowFilter expression, applied in memory after scoring;
            // beginIndex and pageSize both 0 mean no paging.
            erMsg = string.Empty;
            //格式化详细表(T_QuestionnaireDetail) 中的数据
            SolteVex.Site.Service.Base.DBFactory factory = SolteVex.Site.Service.Base.DBFactory.Create(false);
            DataTable DetailTable = null;
            DataTable typeTable = null;
            try
            {
                // Each result row is one Name/RelatedId/TypeId/AnswerId combination with its
                // summed Score; CountNumbers and MaxNumbers hold the same count.
                DetailTable = factory.Factory.Open(@"
                                (SELECT 
                                    Name,
                                    RelatedId, -- 调查项目类别ID
                                    TypeId, -- 所在类别
                                    AnswerId, --回答答案ID
                                    Sum(Score) AS SumScore, -- 积分
                                    Count(Name) AS CountNumbers, -- 按名称分的数量
                                    Count(Name) AS MaxNumbers
				                FROM T_QuestionnaireDetail
				                GROUP BY Name,RelatedId,TypeId,AnswerId) as x", null, string.Empty, string.Empty, 0, 0);

                // A null result returns null with erMsg left empty.
                if (DetailTable == null)
                {
                    factory.CloseFactory(false);
                    return null;
                }
                // Id and ParentId are Int16 columns, so values written into them must lie between
                // -32768 and 32767.
                DetailTable.Columns.Add(new DataColumn("Id", System.Type.GetType("System.Int16")));
                DetailTable.Columns.Add(new DataColumn("ParentName", System.Type.GetType("System.String")));
                DetailTable.Columns.Add(new DataColumn("ParentId", System.Type.GetType("System.Int16")));
                DetailTable.AcceptChanges();

                //取出所有的类别的数据
                typeTable = factory.Factory.Open("T_QuestionnaireTypes", null, string.Empty, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                factory.CloseFactory(true);
                erMsg = e.ToString();
                SitePublicFunction.RecordError(e);
                return null;
            }

            // The connection closes here; everything below works only on the two in-memory tables.
            factory.CloseFactory(false);
            try
            {
                foreach (DataRow row in DetailTable.Rows)
                {
                    // A detail row whose TypeId has no type row keeps empty ParentId and
                    // ParentName and gets no score fallback.
                    DataRow[] rows = typeTable.Select("Id=" + row["TypeId"].ToString());
                    if (rows.Length == 0)
                    {
                        continue;
                    }
                    //逐级向上取出父级的数据，直到 ParentId 为 -1 的顶级类别
                    DataRow[] father = typeTable.Select("Id=" + rows[0]["ParentId"].ToString());
                    // Walk example: type 12 has parent 5, type 5 has parent 2, type 2 has parent
                    // -1; father starts at 5, moves to 2 and stops, so ParentId becomes 2 and
                    // ParentName is the name of type 2. Each parent reached must exist in
                    // typeTable, since father[0] is read without a length check.
                    string fatherId = rows[0]["ParentId"].ToString();
                    while (father[0]["ParentId"].ToString() != "-1")
                    {
                        fatherId = father[0]["ParentId"].ToString();
                        father = typeTable.Select("Id=" + father[0]["ParentId"].ToString());
                    }

                    row["ParentId"] = fatherId;
                    row["parentName"] = father[0]["Name"];

                    /**
                     * 分过滤，如果出现投票得分为空的情况，需要转换为0，因为完全匹配才能得分报错多选的地方得分为0，有的题目有分值，需要考虑
                     */
                    if (Shove._Convert.StrToInt(row["SumScore"].ToString(), 0) <= 0)
                    {
                        // The type row's AnswerIds and this row's AnswerId are compared as comma
                        // lists: both need the same number of entries, and every AnswerIds entry
                        // must appear in AnswerId, in any order.
                        string sourceId = rows[0]["AnswerIds"].ToString();
                        string targetId = row["AnswerId"].ToString();

                        string[] source = sourceId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] target = targetId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                        if (source.Length != target.Length)
                        {
                            row["SumScore"] = 0;
                        }
                        else
                        {
                            // Wrapping in commas makes Contains match whole entries: in ",13,7,"
                            // the item 13 is found but 3 is not.
                            targetId = "," + targetId + ",";
                            bool matched = true;
                            foreach (string item in source)
                            {
                                if (!targetId.Contains("," + item + ","))
                                {
                                    matched = false;
                                    break;
                                }
                            }
                            // Example: AnswerIds "3,7" and AnswerId "7,3" match, so SumScore takes
                            // the type's Score; "3" against "3,7" differs in length and scores 0.
                            row["SumScore"] = matched ? rows[0]["Score"] : (object)0;
                        }
                    }
                }
                DetailTable.AcceptChanges();

                //取出所有的数据
                DetailTable.DefaultView.RowFilter = condition;
                // Sorting by TypeId puts rows of one type next to each other, which the folding
                // loop below depends on.
                DetailTable.DefaultView.Sort = "TypeId";
                // ToTable copies only the rows that pass the filter, in sorted order; when none
                // pass, null is returned.
                DetailTable = DetailTable.DefaultView.ToTable();
                if (DetailTable == null || DetailTable.Rows.Count == 0) { return null; }

                #region 相当于分组操作，计算最后一行的分的总和
                //最后一行为上一级分的总和
                DataTable newt = DetailTable.Copy();
                // newt keeps DetailTable's columns but starts with no rows.
                newt.Rows.Clear();
                newt.AcceptChanges();


                // The loop emits a row for a TypeId when the next TypeId begins; the final group
                // is emitted after the loop. Each output row copies the group's last detail row,
                // replaces SumScore with the group total and sets Id to the TypeId. Example:
                // filtered rows with TypeId 4, 4, 9 and SumScore 2, 3, 5 give two rows: TypeId 4
                // with 5 and TypeId 9 with 5.
                string typeIdNow = DetailTable.Rows[0]["TypeId"].ToString();
                DataRow lastRow = DetailTable.Rows[0];
                DataRow newRow = null;
                foreach (DataRow row in DetailTable.Rows)
                {
                    if (row["TypeId"].ToString() == typeIdNow)
                    {
                        lastRow = row;
                        continue;
                    }
                    newRow = newt.NewRow();
                    for (int i = 0; i < DetailTable.Columns.Count; i++)
                    {
                        newRow[i] = lastRow[i];
                    }
                    /**
                     * 计算上一行的总和
                     */
                    object obj = DetailTable.Compute("sum(SumScore)", "TypeId=" + typeIdNow);
                    newRow["SumScore"] = obj.ToString();
                    newRow["Id"] = newRow["TypeId"];
                    newt.Rows.Add(newRow);
                    typeIdNow = row["TypeId"].ToString();
                    lastRow = row;
                }
                // Emits the last group, which the loop never closes because no later TypeId
                // follows it.
                lastRow = DetailTable.Rows[DetailTable.Rows.Count - 1];
                newRow = newt.NewRow();
                for (int i = 0; i < DetailTable.Columns.Count; i++)
                {
                    newRow[i] = lastRow[i];
                }
                object obj2 = DetailTable.Compute("sum(SumScore)", "TypeId=" + typeIdNow);
                newRow["SumScore"] = obj2.ToString();
                newRow["Id"] = newRow["TypeId"];
                newt.Rows.Add(newRow);
                newt.AcceptChanges();
                #endregion
                if (beginIndex == 0 && pageSize == 0)
                {
                    return newt;
                }
                else
                {
                    // The filter works on Id, which now equals TypeId, so beginIndex 10 with
                    // pageSize 5 keeps TypeIds 10 to 14 rather than the 10th to 14th rows.
                    newt.DefaultView.RowFilter = "Id>=" + beginIndex.ToString() + " and Id<" + (pageSize + beginIndex).ToString();
                    return newt.DefaultView.ToTable();
                }
            }
            catch(Exception e)
            {
                // Any error in the in-memory steps, such as a parent missing during the walk, is
                // logged and returns null with the exception text in erMsg.
                SitePublicFunction.RecordError(e);
                erMsg = e.ToString();
                return null;
            }
        }
        /// <summary>
        /// 调查结果统计
        /// </summary>
        /// <param name="condition">调查项目类别ID</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual DataTable GetQuestionnaireByCondition2(string condition, out string erMsg)
        {
            // condition is a comma-separated list of type IDs.
            erMsg = string.Empty;
            string sql = string.Empty;
            bool hasParent = true;
            long answerCount = 0;
            SolteVex.Site.Service.Base.DBFactory factory = SolteVex.Site.Service.Base.DBFactory.Create(false);
            DataTable nameTable = null;
            try
            {
                // Only the first row returned is used; its type decides, for every row below,
                // whether NameType is filled.
                DataTable test = factory.Factory.Open("T_Questionnaires", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "TypeId" }), "", "", 0, 1);
                if (test == null || test.Rows.Count == 0) { factory.CloseFactory(false); return null; }

                // Reads the ParentId of that type's parent; when it is empty or -1 the parent is
                // top-level, there is no extra category level, and hasParent becomes false.
                test = factory.Factory.Open("T_QuestionnaireTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "ParentId" }), "Id in (select ParentId from T_QuestionnaireTypes where Id=" + test.Rows[0]["TypeId"].ToString() + ")", string.Empty, 0, 0);
                if (test == null || test.Rows.Count == 0) { factory.CloseFactory(false); return null; }
                if (string.IsNullOrEmpty(test.Rows[0]["ParentId"].ToString())||test.Rows[0]["ParentId"].ToString()=="-1")
                {
                    hasParent = false;
                }

                // Each ID is trimmed and parsed to a long, with non-numbers becoming 0, before
                // going into the IN list; for example " 5, x,7" becomes "5,0,7".
                string typeIds = string.Join(",", condition.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => Shove._Convert.StrToLong(id.Trim(), 0).ToString()).ToArray());
                // NameType, AnswerPerson and AnswerPercent start as blanks and AnswerNumber as 0;
                // the loop below fills them in for each row.
                sql = @"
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
                        where a.typeId in (" + typeIds + ")";
                nameTable = factory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
                foreach (DataRow row in nameTable.Rows)
                {
                    if (hasParent)
                    {
                        // One extra query per row fetches the name of the question's parent type.
                        test = factory.Factory.Open("T_QuestionnaireTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name" }), "Id = " + row["ParentId"].ToString(), string.Empty, 0, 0);
                        row["NameType"] = test.Rows[0]["Name"].ToString();
                    }

                    #region 填充数据：填写总人数，选择该项的人数，百分比的计算
                    // answerCount is the number of detail rows recorded for this row's TypeId,
                    // that is, the answers given to the question.
                    test = factory.Factory.Open("T_QuestionnaireDetail", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(Id) as answerCount" }), "TypeId = " + row["TypeId"].ToString() + " group by TypeId", string.Empty, 0, 0);
                    if (test == null || test.Rows.Count == 0)
                    {
                        // With no detail rows for the question, AnswerNumber stays 0 and both the
                        // person count and the percentage show 0.
                        answerCount = 0;
                        row["AnswerPerson"] = "0";
                        row["AnswerPercent"] = "0%";
                    }
                    else
                    {
                        answerCount = Shove._Convert.StrToLong(test.Rows[0]["answerCount"].ToString(), 0);
                        row["AnswerNumber"] = answerCount;
                        // Counts detail rows whose comma-separated AnswerId contains this option's
                        // Id; wrapping the column in commas lets LIKE '%,12,%' match "3,12" but
                        // not "3,120". The concatenation syntax differs for each provider.
                        sql = "select count(Id) as num from T_QuestionnaireDetail where ";
                        if (SitePublicValue.DataProvider == "sqlite")
                        {
                            sql += "',' || [AnswerId] || ','  like '%," + row["Id"].ToString() + ",%'";
                        }
                        else if (SitePublicValue.DataProvider == "mysql")
                        {
                            sql += "concat(',',`AnswerId`,',') like '%," + row["Id"].ToString() + ",%'";
                        }
                        else if (SitePublicValue.DataProvider == "mssql")
                        {
                            sql += "',' + rtrim([AnswerId]) + ','  like '%," + row["Id"].ToString() + ",%'";
                        }
                        test = factory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
                        if (test == null || test.Rows.Count == 0)
                        {
                            row["AnswerPerson"] = "0";
                            row["AnswerPercent"] = "0%";
                        }
                        else
                        {
                            double personCount = Shove._Convert.StrToDouble(test.Rows[0]["num"].ToString(), 0);
                            row["AnswerPerson"] = personCount.ToString();
                            // Example: 3 of 8 answers gives 37.5%; the value is not rounded, so
                            // some fractions print many decimal places.
                            double ps = (personCount * 100) / answerCount;
                            row["AnswerPercent"] = ps.ToString() + "%";
                        }
                    }
                    #endregion
                }
                factory.CloseFactory(false);
            }
            catch (Exception e)
            {
                // On an exception the error is logged, erMsg stays empty, and nameTable is
                // returned as far as it was filled, or null if the query never ran.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(e);
            }
            return nameTable;
        }
        #endregion
    }
}
