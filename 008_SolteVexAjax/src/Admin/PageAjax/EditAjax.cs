/*
 * Serves admin AJAX requests: each public void method reads its values from the request held in
 * the HttpContext, does its database or business-object work, and writes a plain-text result or a
 * JavaScript-style array literal straight to the response. Instances come only from Create, and
 * the stored context is the only state the handlers share. Database work follows one pattern: open
 * a DBFactory, call its Factory, close it with true in the catch and with false on the normal
 * path. The score handler builds an in-memory table from grouped answer details, resolves each
 * row's top-level type, fills in scores for zero-scored rows, then collapses the rows into one
 * summed row per TypeId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using Shove;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Others;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove.DatabaseFactory;

using Questionnaire = SolteVex.Site.Business.SiteBackGroundLogic.Questionnaire;
namespace SolteVex.Ajax.Admin.PageAjax
{
    public class EditAjax
    {
        /// <summary>
        /// Request and response that every handler reads from and writes to; set once by the
        /// constructor and never replaced.
        /// </summary>
        private HttpContext _context = null;

        protected EditAjax(HttpContext context)
        {
            this._context = context;
        }
        /// <summary>
        /// The constructor is protected, so callers get a handler bound to a context through this
        /// method; each call returns a new instance.
        /// </summary>
        public static EditAjax Create(HttpContext context)
        {
            return new EditAjax(context);
        }

        /// <summary>
        /// Op "edit" loads the record by id and changes only TypeId and Email, writing "1" or "-1".
        /// Any other op adds a new record with the posted navigate id, type id and email, with the
        /// other fields cleared, and writes the result of Add.
        /// </summary>
        public void AddEmail()
        {
            string op = Utility.FilteSqlInfusion(_context.Request["op"]);

            string email = Utility.FilteSqlInfusion(_context.Request["email"]);
            string nid = Utility.FilteSqlInfusion(_context.Request["nid"]);
            string typeId = Utility.FilteSqlInfusion(_context.Request["typeid"]);
            string id = Utility.FilteSqlInfusion(_context.Request["id"]);

            string erMsg = string.Empty;

            //如果为编辑
            if (op.ToLower() == "edit")
            {
                AdvisoryReceiveList arl = AdvisoryReceiveList.Create(_Convert.StrToLong(id, -1));
                // A missing or non-numeric id converts to -1, and a loaded ID below zero is
                // treated as not found.
                if (arl.ID < 0)
                {
                    _context.Response.Write("-1");
                    return;
                }
                // A non-numeric typeid is stored as -1 rather than rejected.
                arl.TypeId = _Convert.StrToLong(typeId, -1);
                arl.Email = email;
                if (arl.Update(out erMsg))
                {
                    _context.Response.Write("1");
                    return;
                }
                else
                {
                    _context.Response.Write("-1");
                    return;
                }
            }

            // Any op other than "edit" in any letter case reaches this add path.
            AdvisoryReceiveList arl1 = AdvisoryReceiveList.Create();
            arl1.NavigateId = _Convert.StrToLong(nid, -1);
            arl1.TypeId = _Convert.StrToLong(typeId, -1);
            arl1.Email = email;
            arl1.Mobile = "";
            arl1.IsChk = false;
            arl1.IPTime = 0;
            arl1.UserTime = 0;
            arl1.IsUnifyEmail = false;
            arl1.IsSMS = false;
            arl1.IsSystem = false;
            // Only Add's return value is written; erMsg is not sent to the client.
            _context.Response.Write(arl1.Add(out erMsg).ToString());
            
        }

        /// <summary>
        /// 获取子类别列表
        /// </summary>
        public void GetTypeList()
        {
            // A missing or non-numeric ParentId becomes -1, which asks for the types whose parent
            // is -1; the score code below treats those as top-level.
            int parentId = _Convert.StrToInt(_context.Request["ParentId"],-1);
            string erMsg = string.Empty;
            new Questionnaire();
            List<IDataType> dt = GetQuestionnaireType("ParentId="+parentId.ToString(),"",out erMsg);

            if (dt!=null && dt.Count>0)
            {
                // Builds an array of object literals with unquoted keys. Id is numeric, ParentId
                // and Name are single-quoted, and the trailing comma is trimmed, e.g.
                // "[{Id:3,ParentId:'-1',Name:'A'},{Id:4,ParentId:'3',Name:'B'}]".
                StringBuilder sb = new StringBuilder("[");
                foreach (IDataType iData in dt)
                {
                    sb.Append("{");
                    sb.Append("Id:").Append(iData.GetPropertyToLong("Id")).Append(",");
                    sb.Append("ParentId:'").Append(iData.GetPropertyToString("ParentId")).Append("'").Append(",");
                    sb.Append("Name:'").Append(iData.GetPropertyToString("Name")).Append("'");
                    sb.Append("},");
                }
                _context.Response.Write(sb.ToString().TrimEnd(',') + "]");
            }
            else
            {
                // An empty body stands for both no matching types and a failed query, since
                // GetQuestionnaireType returns null on error.
                _context.Response.Write("");
            }
        }

        /// <summary>
        /// 获取显示评分
        /// </summary>
        public void GetViewByCondition()
        {
            // The condition is used as a DataView RowFilter over the computed table (see
            // GetQuestionnaireByCondition), not as SQL sent to the database.
            string condition = Utility.FilteSqlInfusion(_context.Request["condition"]);
            string erMsg = string.Empty;
            // Passing 0 and 0 returns the whole collapsed table without the Id-range filter.
            DataTable dt = GetQuestionnaireByCondition(condition,0,0,out erMsg);

            if (dt!=null && dt.Rows.Count>0)
            {
                StringBuilder sb = new StringBuilder("[");
                foreach (DataRow dr in dt.Rows)
                {
                    sb.Append("{");
                    sb.Append("SumScore:'").Append(dr["SumScore"]).Append("'").Append(",");
                    sb.Append("Name:'").Append(dr["Name"]).Append("'");
                    sb.Append("},");
                }
                _context.Response.Write(sb.ToString().TrimEnd(',') + "]");
            }
            else
            {
                _context.Response.Write("");
            }
        }



        #region 根据条件返回二维业务逻辑层数据库表
        /// <summary>
        /// 根据条件返回二维业务逻辑层数据库表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="orderBy">排序</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>二维业务逻辑层数据库表</returns>
        public List<IDataType> GetQuestionnaireType(string condition, string orderBy, out string erMsg)
        {
            // On an exception the error goes to SysError and erMsg stays empty, so callers can
            // only detect failure through the null result.
            erMsg = string.Empty;
            List<IDataType> data = null;
           
            DBFactory df = DBFactory.Create(true);
            try
            {
                // The type collection runs the query itself; the factory opened above only
                // brackets the call.
                TypeCollection qc = QuestionnaireTypeCollection.Create();
                data = qc.ChildrensByObject(condition, orderBy, 0, 0);
            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                SitePublicFunction.SysError(ex);
            }
            df.CloseFactory(false);
            return data;
        }

        /// <summary>
        /// 获取调查问卷表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="beginIndex">起始行</param>
        /// <param name="pageSize">每页面显示行数</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>返回调查问卷表</returns>
        private DataTable GetQuestionnaireByCondition(string condition,
                                              int beginIndex, int pageSize,
                                              out string erMsg)
        {
            // Works in two phases. The first reads grouped answer details and the whole type table
            // while the factory is open. The second, in memory, fills ParentId and ParentName,
            // recalculates zero scores, filters and sorts, then collapses the rows to one per
            // TypeId. Any exception logs the error, puts its text in erMsg and returns null.
            erMsg = string.Empty;
            DBFactory df = DBFactory.Create(true);
            //作用支持红色排序样式的排序
            DataTable dt = null;
            DataTable itdt = null;

            #region 支持红色排序样式的排序
            try
            {
                // The parenthesised subquery with alias x is passed where a table name goes. It
                // groups T_QuestionnaireDetail by Name, RelatedId, TypeId and AnswerId and sums
                // Score; CountNumbers and MaxNumbers both count the rows in each group.
                dt = df.Factory.Open(@"
                                (SELECT 
                                    Name,
                                    RelatedId, -- 调查项目类别ID
                                    TypeId, -- 所在类别
                                    AnswerId, --回答答案ID
                                    Sum(Score) AS SumScore, -- 积分
                                    Count(Name) AS CountNumbers, -- 按名称分的数量
                                    Count(Name) AS MaxNumbers
				                FROM T_QuestionnaireDetail
				                GROUP BY Name,RelatedId,TypeId,AnswerId) as x", null, "", "", 0, 0
                        );
                if (dt == null)
                {
                    df.CloseFactory(false);
                    return null;
                }
                // These columns are added empty and filled in later: ParentId and ParentName in
                // the first loop, and Id only when a group is collapsed.
                dt.Columns.Add(new DataColumn("Id", Type.GetType("System.Int16")));
                dt.Columns.Add(new DataColumn("ParentName", Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("ParentId", Type.GetType("System.Int16")));
                dt.AcceptChanges();
                // The full type table is kept so that parent lookups can use DataTable.Select
                // without further queries.
                itdt = df.Factory.Open("T_QuestionnaireTypes", null, "", "", 0, 0);//当前类别的表    
            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // The factory is closed here, so nothing after this point touches the database.
            df.CloseFactory(false);
            #endregion
            try
            {
                //支持红色排序的父子关系转换
                foreach (DataRow dr in dt.Rows)
                {
                    // Detail rows whose TypeId has no type row keep empty ParentId and ParentName
                    // and keep their grouped score.
                    DataRow[] drs = itdt.Select("Id=" + dr["TypeId"].ToString());
                    if (drs.Length != 0)
                    {

                        #region 根据子ID获得父ID，使子排序可以按父顺序排
                        // Climbs to the top-level ancestor, marked by ParentId "-1". If the parent
                        // lookup finds nothing, as for a top-level type (Select "Id=-1"), the type
                        // itself is used. Example: type 7 has parent 3 and 3 has parent 1, with 1
                        // at the top. The climb starts at 3, the loop moves to 1, and the row gets
                        // ParentId 1 with the name of type 1.
                        DataRow[] parendrs = itdt.Select("Id=" + drs[0]["ParentId"].ToString());
                        string parentId = drs[0]["ParentId"].ToString();
                        if (parendrs.Length == 0)
                        {
                            parendrs = drs;
                            parentId = drs[0]["Id"].ToString();
                        }
                        while (parendrs[0]["ParentId"].ToString() != "-1")
                        {
                            parentId = parendrs[0]["ParentId"].ToString();
                            parendrs = itdt.Select("Id=" + parendrs[0]["ParentId"].ToString());
                        }
                        dr["ParentId"] = parentId;
                        dr["parentName"] = parendrs[0]["Name"];

                        #endregion

                        #region 积分的计算
                        // Only rows with a sum of zero or below (or a non-numeric sum) are
                        // rescored. The type's AnswerIds list is compared with the row's AnswerId
                        // list as sets: a different count gives 0, and the same count with every
                        // expected id present gives the type's full Score. Example: AnswerIds
                        // "2,5" against AnswerId "5,2" earns the full Score; against "5" it gives
                        // 0.
                        if (_Convert.StrToInt(dr["SumScore"].ToString(), 0) <= 0)
                        {
                            string strLastId = drs[0]["AnswerIds"].ToString();
                            string strCurId = dr["AnswerId"].ToString();

                            string[] lastId = strLastId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                            string[] curId = strCurId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (lastId.Length != curId.Length)
                            {
                                dr["SumScore"] = 0;
                            }
                            else
                            {
                                // Wrapping both ends in commas makes the Contains check match
                                // whole ids, so "2" is not found inside "12".
                                strCurId = "," + strCurId + ",";
                                bool isSame = true;
                                foreach (string s in lastId)
                                {
                                    if (!strCurId.Contains("," + s + ","))
                                    {
                                        dr["SumScore"] = 0;
                                        isSame = false;
                                        break;
                                    }
                                }
                                //如果相同的补录满分
                                if (isSame)
                                {
                                    dr["SumScore"] = drs[0]["Score"];
                                }
                            }

                        } 
                        #endregion

                    }
                }
                dt.AcceptChanges();
                // Filtering by the caller's condition and sorting by TypeId puts each type's rows
                // next to each other, which the collapse loop below depends on.
                dt.DefaultView.RowFilter = condition;
                dt.DefaultView.Sort = "TypeId";

                dt = dt.DefaultView.ToTable();
                // A filter that leaves no rows returns null rather than an empty table.
                if (dt == null || dt.Rows.Count == 0) return null;

                #region 红色排序样式的转换
                // Copy followed by Rows.Clear gives an empty table with the same columns for the
                // collapsed rows.
                DataTable newdt = dt.Copy();
                newdt.Rows.Clear();
                newdt.AcceptChanges();

                // Walks the sorted rows and remembers the last row of the current TypeId in dr0.
                // When TypeId changes, it copies dr0, sets SumScore to the group's sum and Id to
                // its TypeId, then starts the next group. Example: TypeIds 4,4,9 with scores
                // 2,3,5. At the row with TypeId 9 it emits the second row with SumScore "5" and Id
                // 4.
                string TypeId = dt.Rows[0]["TypeId"].ToString();
                DataRow dr0 = dt.Rows[0];
                DataRow dr1 = null;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["TypeId"].ToString() == TypeId)
                    {
                        dr0 = dr;
                        continue;
                    }
                    dr1 = newdt.NewRow();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        dr1[i] = dr0[i];
                    }
                    object obj = dt.Compute("sum(SumScore)", "TypeId=" + TypeId);
                    dr1["SumScore"] = obj.ToString();
                    dr1["Id"] = dr1["TypeId"];
                    newdt.Rows.Add(dr1);

                    TypeId = dr["TypeId"].ToString();

                }

                // The last group never meets a TypeId change inside the loop, so it is emitted
                // here from the final row, with its sum taken over the same TypeId filter.
                dr0 = dt.Rows[dt.Rows.Count - 1];
                dr1 = newdt.NewRow();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dr1[i] = dr0[i];
                }
                object obj1 = dt.Compute("sum(SumScore)", "TypeId=" + TypeId);
                dr1["SumScore"] = obj1.ToString();
                newdt.Rows.Add(dr1);
                newdt.AcceptChanges();
                #endregion

                if (beginIndex == 0 && pageSize == 0)
                {
                    return newdt;
                }
                // Paging filters on the Id value, which holds the TypeId, not on the row position.
                // Example: beginIndex 10 and pageSize 5 keep rows with Id 10 to 14.
                newdt.DefaultView.RowFilter = "Id>=" + beginIndex.ToString() + " and Id<" + (pageSize + beginIndex).ToString();

                return newdt.DefaultView.ToTable();
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                erMsg = ex.ToString();
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 获得所子类别
        /// </summary>
        public void GetTypes()
        {
            // The navigate item supplies the name of the type table to read, and its rows are
            // filtered by the same navigate id; a missing nId becomes -1.
            int nid = _Convert.StrToInt(_context.Request["nId"], -1);
            DataNavigate dn = Navigate.Create(nid);

            string erMsg = string.Empty;
            DataTable dt = GetTableByNameWithCondition(dn.TypeTable, "NavigateId=" + nid.ToString(), out erMsg);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Same literal format as GetTypeList: Id unquoted, ParentId and Name
                // single-quoted.
                StringBuilder sb = new StringBuilder("[");
                foreach (DataRow dr in dt.Rows)
                {
                    sb.Append("{");
                    sb.Append("Id:").Append(dr["Id"]).Append(",");
                    sb.Append("ParentId:'").Append(dr["ParentId"]).Append("'").Append(",");
                    sb.Append("Name:'").Append(dr["Name"]).Append("'");
                    sb.Append("},");
                }
                _context.Response.Write(sb.ToString().TrimEnd(',') + "]");
            }
            else
            {
                _context.Response.Write("");
            }
        }

        /// <summary>
        /// 按表名和条件获取表
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>返回查询的表</returns>
        private DataTable GetTableByNameWithCondition(string tableName, string condition,
                                                      out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory df = DBFactory.Create(true);
            DataTable dt = null;
            try
            {
                // A null field list, empty order and 0,0 read every column of every row that
                // matches the condition.
                dt = df.Factory.Open(tableName, null, condition, "", 0, 0);
            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                erMsg = ex.ToString();
                SitePublicFunction.RecordError(ex);
                return null;
            }
            df.CloseFactory(false);

            return dt;
        }

        /// <summary>
        /// 设置产品加密
        /// </summary>
        public void setEncryption()
        {
            // Sets the setEncryption column to the posted value for the product and, when it has a
            // MasterId, for every product sharing that MasterId. Example: id 12 with MasterId 5
            // updates "Id=12 or MasterId=5".
            string encryption = Utility.FilteSqlInfusion(_context.Request["encryption"]);
            long id = _Convert.StrToLong(Utility.FilteSqlInfusion(_context.Request["id"]), -1);

            long lret = -1;
            string condition = string.Empty;
            DBFactory df = DBFactory.Create(true);
            try
            {
                DataTable dt = df.Factory.Open("T_Products", new Factory.FieldCollect("MasterId"), "Id=" + id.ToString(), "", 0, 0);
                // An unknown or non-numeric id writes "-1" without updating anything.
                if (dt == null || dt.Rows.Count == 0)
                {
                    df.CloseFactory(false);
                    _context.Response.Write("-1");
                    return;
                }
                condition = "Id=" + id.ToString();
                if (!string.IsNullOrEmpty(dt.Rows[0]["MasterId"].ToString()))
                {
                    condition += " or MasterId=" + dt.Rows[0]["MasterId"].ToString();
                }
                lret = df.Factory.Update("T_Products", new Factory.FieldCollect("setEncryption"),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(encryption), condition);

            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                SitePublicFunction.SysError(ex);
                lret = -1;
            }
            df.CloseFactory(false);
            // Writes the value returned by Update, or -1 after an exception.
            _context.Response.Write(lret);
        }

        /// <summary>
        /// 添加推荐商品
        /// </summary>
        public void AddProcuts()
        {
            // Adds the posted products to a virtual type, within the type's ContentCount limit.
            // Each product gets a T_Virtuals row priced from its MemberPrice and a matching
            // T_VirtualExtends row for the device; dataType 2 selects the mobile device, and any
            // other value selects the other device.
            int typeId = _Convert.StrToInt(_context.Request["typeId"], -1);
            int dataType = _Convert.StrToInt(_context.Request["dataType"], -1);
            string ids = Utility.FilteSqlInfusion(_context.Request["ids"]);

            if (typeId <= 0)
            {
                _context.Response.Write("类别错误");
                return;
            }
            BackLogic bll = new BackLogic();
            string erMsg = string.Empty;
            // Uses the business layer's table reader, not this class's private helper, to get the
            // type row and its ContentCount.
            DataTable dt = bll.GetTableByNameWithCondition("T_VirtualTypes", "Id=" + typeId.ToString(), out erMsg);
            if (dt == null || dt.Rows.Count == 0)
            {
                _context.Response.Write("无效的类别");
                return;
            }
            TypeCollection tc = VirtualTypeCollection.Create();
            List<IDataType> types = tc.ChildrensByObject("Id=" + typeId.ToString(), string.Empty, 0, 0);
            if (types.Count <= 0)
            {
                _context.Response.Write("无效的类别");
                return;
            }
            // ContentCount is the most products the type may hold; a non-numeric value becomes 0,
            // which leaves no free slots.
            int count = _Convert.StrToInt(dt.Rows[0]["ContentCount"].ToString(), 0);
            string[] productIds = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            DBFactory df = DBFactory.Create(true);
            int curCount = 0;
            try
            {
                dt = df.Factory.Open("T_Virtuals", new Factory.FieldCollect("count(*) as count"), "TypeId=" + typeId.ToString(), "", 0, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    curCount = _Convert.StrToInt(dt.Rows[0]["Count"].ToString(), 0);
                }
            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                _context.Response.Write("");
                return;
            }
            // curCount becomes the number of free slots. Example: ContentCount 10 with 7 rows
            // stored leaves 3, so posting 4 ids is refused. The check counts the raw posted ids,
            // including ones later skipped as invalid or already present.
            curCount = count-curCount;
            if (productIds.Length > curCount)
            {
                df.CloseFactory(true);
                _context.Response.Write("当前最多只能添加" + count.ToString() + "件商品,还可以添加" + curCount.ToString());
                return;
            }
            long lRet = -1;
            try
            {
                string deviceField = "DeviceP";
                if (dataType == 2)
                {
                    deviceField = "DeviceM";
                }
                foreach (string strId in productIds)
                {
                    long lid = _Convert.StrToLong(strId, -1);
                    // Non-numeric and non-positive ids are skipped without a message.
                    if (lid <= 0) continue;
                    dt = df.Factory.Open("T_Virtuals", new Shove.DatabaseFactory.Factory.FieldCollect("count(*) as count"), "TypeId=" + typeId.ToString() + " and ReleId=" + lid.ToString(), "", 0, 0);
                    // A product already in the type is skipped, and lRet is set to 1 so that a
                    // batch made only of existing products still reports success.
                    if (dt != null && dt.Rows.Count > 0 && _Convert.StrToInt(dt.Rows[0]["count"].ToString(), 0) > 0)
                    {
                        lRet = 1;
                        continue;
                    }
                    // Ids with no product row are skipped; an unparsable MemberPrice is stored as
                    // 0.
                    dt = df.Factory.Open("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect("MemberPrice"), "Id=" + lid.ToString(), "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0) continue;
                    // The value returned by this insert is stored as the MasterId of the extension
                    // row, so the extension row is written only when the insert returns a positive
                    // value.
                    lRet = df.Factory.Insert("T_Virtuals",
                        new Shove.DatabaseFactory.Factory.FieldCollect("TypeId", "DateTime", "ReleId", "Price", "IsShow", deviceField),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(typeId,
                            SitePublicFunction.FormatDateTimeToString(System.DateTime.Now),
                            lid, _Convert.StrToDouble(dt.Rows[0]["MemberPrice"].ToString(), 0), true, true));
                    // The content lists read the device's view (VT_Virtuals_n: the device's T_VirtualExtends row, its TypeId, with the main row).
                    if (lRet <= 0 || df.Factory.Insert("T_VirtualExtends", new Shove.DatabaseFactory.Factory.FieldCollect("MasterId", "DeviceType", "TypeId", "IsShow"),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(lRet, dataType == 2 ? 2 : 1, typeId, true)) <= 0)
                    {
                        // The first product whose insert fails stops the loop and ends the request
                        // with a failure message.
                        df.CloseFactory(true);
                        _context.Response.Write("添加失败");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                _context.Response.Write("");
                return;
            }
            df.CloseFactory(false);
            // The lists' cached queries on the table are read anew, as after a content's own save.
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(Virtual.TableID);
            // lRet reflects the last product handled. If no id was usable, for example an empty
            // ids value, it stays -1 and the failure message is written.
            if (lRet > 0)
            {
                _context.Response.Write("true");
            }
            else
            {
                _context.Response.Write("添加失败");
            }
        }


        /// <summary>
        /// 删除产品评论
        /// </summary>
        public void DelComment()
        {
            // DataTypeId 1 maps to product comments and 2 to news comments; any other navigate
            // type writes "false".
            int nid = _Convert.StrToInt(_context.Request["nId"], -1);
            long lineId = _Convert.StrToLong(_context.Request["lineId"], -1);
            DataNavigate dn = Navigate.Create(nid);

            DBFactory df = DBFactory.Create(false);
            long lret = -1;
            try
            {
                string table = string.Empty;
                if (dn.DataTypeId == 1)
                {
                    table = "T_ProductComments";
                }
                else if (dn.DataTypeId == 2)
                {
                    table = "T_NewsComments";
                }
                else
                {
                    df.CloseFactory(false);
                    _context.Response.Write("false");
                    return;
                }
                // Deletes the comment and its direct replies, the rows whose ParentId equals it. A
                // lineId of zero or below skips the delete and leads to "false".
                lret = lineId > 0 ? df.Factory.Delete(table, "Id=" + lineId + " or ParentId=" + lineId) : -1;
                df.CloseFactory(false);
            }
            catch (Exception ex)
            {
                df.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                _context.Response.Write("false");
                return;
            }
            // Any non-negative result, including a delete that matched no rows, is reported as
            // "true".
            if (lret >= 0)
            {
                _context.Response.Write("true");
                return;
            }
            _context.Response.Write("false");
        }
    }
}
