/*
 * Resolves back-office module options to the table or view and extra filter each one reads. It
 * also wraps the Shove Factory data layer to read lookup tables, navigation data, table metadata
 * and any table by name, to check whether tables and columns exist, and to add columns. Every data
 * method follows one pattern: it opens a connection from the shared _factory through
 * FactoryTranscation and runs a single query or update inside try. On an exception it closes the
 * connection, copies the exception text into erMsg, logs it with SitePublicFunction.RecordError
 * and returns null, false or -1. Otherwise it closes normally and returns the result, so callers
 * have to check the return value and erMsg instead of catching exceptions. AddTableColumn is the
 * only method that opens with a transaction, and it chains ExistsTableColumn, a nested BackLogic,
 * a T_TableColumns insert and SiteRefreshView before the final close.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using Shove;
using Shove.DatabaseFactory;

/*****************************************
 * 说明：网站后台应用逻辑类
*****************************************/

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        public partial class BackLogic
        {
            #region 公共方法集合

            /// <summary>
            /// Returns the table or view name for a module option, and through differentiateTag a
            /// SQL fragment starting with " and " that the caller appends to its where condition.
            /// nId is read only for the users, financial and financereport options. For example,
            /// option financial with nId 24 gives "F8_Orders" and " and (DifferentiateTag=0 or
            /// DifferentiateTag=24)", and an unknown option gives an empty name and an error
            /// message.
            /// </summary>
            public String GetTableNameByParas(SitePublicEnum.Model option, int nId, out String differentiateTag, out String erMsg)
            {
                // All three outputs start empty so that every path, including an unmatched option,
                // returns defined strings.
                erMsg = String.Empty;
                String tableName = String.Empty;
                differentiateTag = string.Empty;
                //基本设置类
                if (option == SitePublicEnum.Model.users && nId == 1 || nId == 3)//系统管理员及其他用户表
                {
                    tableName = "T_Users";
                }
                // This starts a new if chain, so a T_Users result from the users check above is
                // kept whenever none of the branches below match.
                if (option == SitePublicEnum.Model.usergroups)//系统用户组
                {
                    tableName = "T_UserGroup";
                }

                //订单类
                else if (option == SitePublicEnum.Model.notpayorder || option == SitePublicEnum.Model.waitorder || option == SitePublicEnum.Model.sendorder || option == SitePublicEnum.Model.finishorder || option == SitePublicEnum.Model.invalidorder || option == SitePublicEnum.Model.accountsreceivable)//订单不带用户信息
                {
                    // All six order-status options read the same orders table and differ only in
                    // how the caller filters them further.
                    tableName = "F8_Orders";
                    // Restricts these order views to rows whose DifferentiateTag is 0.
                    differentiateTag = " and DifferentiateTag=0";
                }
                else if (option == SitePublicEnum.Model.carriageway)//配送方式
                {
                    tableName = "F8_CarriageWay";
                }
                else if (option == SitePublicEnum.Model.carriagecompany)//物流公司
                {
                    tableName = "F8_CarriageCompany";
                }
                else if (option == SitePublicEnum.Model.paywayset)//支付方式
                {
                    tableName = "F8_Banks";
                }
                else if (option == SitePublicEnum.Model.innerletter)//站内短消息
                {
                    tableName = "F8_InnerLetter";
                }
                else if (option == SitePublicEnum.Model.carriagecostview)//运费设置
                {
                    tableName = "F8_CarriageCost";
                }
                //CPS管理
                else if (option == SitePublicEnum.Model.cpsregisteruser)//CPS注册用户
                {
                    // CPS registered users and CPS statistics both read T_Users and are told apart
                    // only by DifferentiateTag 0 or 1.
                    tableName = "T_Users";
                    differentiateTag = " and DifferentiateTag=0";
                }
                else if (option == SitePublicEnum.Model.cpsstatistics)//CPS统计
                {
                    tableName = "T_Users";
                    differentiateTag = " and DifferentiateTag=1";
                }

                //销售统计
                else if (option == SitePublicEnum.Model.prolist)//商品销售统计
                {
                    tableName = "T_OrderDetails";
                }


                //财务管理
                else if (option == SitePublicEnum.Model.financial)
                {
                    // Inside the financial option, nId picks the report. Any nId other than 23,
                    // 24, 26 or 27 leaves both outputs empty, so the caller gets the
                    // invalid-option message.
                    if (nId == 23)//会员缴费统计
                    {
                        tableName = "F8_UserPayDetails";
                    }
                    else if (nId == 24)//提现明细
                    {
                        tableName = "F8_Orders";
                        differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=24)";
                    }
                    else if (nId == 26)//退款明细
                    {
                        // nId 26 takes rows tagged 26 or 27, and nId 27 below takes only the rows
                        // tagged 27 from the same view.
                        tableName = "VF8_Orders";
                        differentiateTag = " and (DifferentiateTag=26 or DifferentiateTag=27)";
                    }
                    else if (nId == 27)//退款明细-》补货
                    {
                        tableName = "VF8_Orders";
                        differentiateTag = " and (DifferentiateTag=27)";
                    }
                }
                else if (option == SitePublicEnum.Model.financereport)
                {
                    // Same scheme for finance reports: nId 28 to 31 pick the view and tag set, and
                    // any other nId leaves the name empty.
                    if (nId == 28)//商品销售对账明细
                    {
                        tableName = "VF8_OrderDetails";
                        differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=28)";
                    }
                    else if (nId == 29)//商品退货退款明细
                    {
                        tableName = "VF8_OrderDetails";
                        differentiateTag = " and (DifferentiateTag=0 or DifferentiateTag=29)";
                    }
                    else if (nId == 30)//会员提现对账明细
                    {
                        tableName = "VF8_Orders";
                        differentiateTag = " and (DifferentiateTag=30)";
                    }
                    else if (nId == 31)//会员拒绝退款对账明细
                    {
                        tableName = "VF8_Orders";
                        differentiateTag = " and (DifferentiateTag=30)";
                    }
                }
                else if (option == SitePublicEnum.Model.financeredetail)
                {
                    // The finance detail option always reads the order-details view limited to
                    // rows tagged 50, whatever nId is.
                    tableName = "VF8_OrderDetails";
                    differentiateTag = " and (DifferentiateTag=50)";
                }
                //问卷调查
                else if (option == SitePublicEnum.Model.questionnaire)
                {
                    tableName = "V_Questionnaires";
                }

                //访问统计
                else if (option == SitePublicEnum.Model.visit_datetime)
                {
                    tableName = "VT_VisitDataTime";
                }
                else if (option == SitePublicEnum.Model.visit_areas)
                {
                    tableName = "VT_VisitArea";
                }
                else if (option == SitePublicEnum.Model.visit_ip)
                {
                    tableName = "VT_VisitIp";
                }

                //生成静态代码
                else if (option == SitePublicEnum.Model.seohtml)
                {
                    tableName = "T_EimsToHtml";
                }
                //会员设置
                else if (option == SitePublicEnum.Model.departmenttype)
                {
                    tableName = "F8_DepartmentsTypes";
                }
                else if (option == SitePublicEnum.Model.departmentdetail)
                {
                    tableName = "F8_Departments";
                }
                //风格套系设置
                else if (option == SitePublicEnum.Model.userpwsquestion)//退换货问题类型
                {
                    tableName = "F8_ProtectPWSQuestion";
                }
                //优惠券管理
                else if (option == SitePublicEnum.Model.couponcontent)//优惠券号码
                {
                    tableName = "F8_Coupons";
                }
                else if (option == SitePublicEnum.Model.coupontype)//优惠券类型
                {
                    tableName = "F8_CouponTypes";
                }
                //提现管理
                else if (option == SitePublicEnum.Model.drawmoney)
                {
                    tableName = "F8_DrawMoney";
                }
                else if (option == SitePublicEnum.Model.returnorder)
                {
                    tableName = "F8_ReturnOrder";
                }
                else if (option == SitePublicEnum.Model.exchangeorder)
                {
                    tableName = "F8_ExChangeOrder";
                }
                else if (option == SitePublicEnum.Model.orderdetail)//修改联系人信息
                {
                    tableName = "F8_OrderDetails";
                }
                //网页评论
                else if (option == SitePublicEnum.Model.content)
                {
                    // The content option sets only a filter and no table, so the method returns an
                    // empty name together with the "no table name" message.
                    differentiateTag = " and DifferentiateTag=0";
                }

                //基本信息设置
                else if (option == SitePublicEnum.Model.type)
                {
                    // Same as content: a filter but no table name.
                    differentiateTag = " and DifferentiateTag=0";
                }

                // erMsg is set only when no table was chosen. An empty filter as well means the
                // option matched nothing, while a filter alone means an option that has no table.
                if (String.IsNullOrEmpty(tableName))
                {
                    if (String.IsNullOrEmpty(differentiateTag))
                    {
                        erMsg = "提供的 option参数不正确";
                    }
                    else
                    {
                        erMsg = "无表名";
                    }
                }

                // May be empty, so callers must test the name or erMsg before building a query
                // from it.
                return tableName;
            }

            #region 地区管理
            /// <summary>
            /// Reads every row of T_System_Country, with no condition, no ordering and both paging
            /// arguments zero.
            /// </summary>
            public DataTable GetCountryList(out string erMsg)
            {
                erMsg = string.Empty;
                // false opens the connection without a transaction, as every read-only method here
                // does.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable table = null;
                try
                {
                    table = factory.Open("T_System_Country", null, string.Empty, "", 0, 0);
                }
                catch (Exception ex)
                {
                    // The failure close passes true as its third argument, while the success close
                    // below passes false. The same pairing is used throughout the file.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    // null signals failure, and erMsg then holds the full exception text.
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return table;
            }

            /// <summary>
            /// Shared reader for T_System_Provinces. The condition string is inserted into the
            /// query unchanged.
            /// </summary>
            private DataTable GetProvincesByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable table = null;
                try
                {
                    table = factory.Open("T_System_Provinces", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return table;
            }

            public DataTable GetProvincesByCountryId(int countryId, out string erMsg)
            {
                erMsg = string.Empty;
                // Builds a condition such as "CountryId=5" from the integer. The erMsg assigned
                // above is overwritten by the helper's out value.
                return GetProvincesByCondition("CountryId=" + countryId, out erMsg);
            }
            #endregion

            #region 导航操作

            /// <summary>
            /// Reads the VT_Navigates view with the caller's condition, unpaged and unordered.
            /// </summary>
            public DataTable GetNavigatesByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable navigates = null;
                try
                {
                    navigates = factory.Open("VT_Navigates", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return navigates;
            }
            #endregion


            #region 表数据

            /// <summary>
            ///根据条件得到T_Tables中的一行记录
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataRow GetTableInfoByCondition(string condition, out string erMsg)
            {
                // Returns only the first matching row. null means either an error, with erMsg set,
                // or no match, with erMsg empty.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tableInfo = null;
                try
                {
                    tableInfo = factory.Open("T_Tables", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // An empty result is returned as null, not as an empty row, so callers null-check
                // before indexing.
                if (tableInfo == null || tableInfo.Rows.Count == 0)
                {
                    return null;
                }
                return tableInfo.Rows[0];
            }

            /// <summary>
            /// 更改字段配置
            /// </summary>
            /// <param name="Fields"></param>
            /// <param name="values"></param>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool UpdateTableColumnsByLineId(Factory.FieldCollect Fields, Factory.FieldValueCollect values, string condition, out string erMsg)
            {
                // Writes the given fields and values to the T_TableColumns rows selected by
                // condition.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                long result = -1;
                try
                {
                    result = factory.Update("T_TableColumns", Fields, values, condition);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // A negative count from Update counts as failure and closes with the failure flag
                // even though nothing was thrown. Zero affected rows still returns true.
                if (result < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = "更改字段配置失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// 从Cookie中获取登录用户Id
            /// </summary>
            /// <returns></returns>
            public string GetLoginedId()
            {
                // Reads the "loginid" cookie through SitePublicFunction. A null or empty value
                // becomes string.Empty, so this method never returns null.
                string isLogin = SitePublicFunction.GetCookieParas("loginid");
                if (string.IsNullOrEmpty(isLogin))
                {
                    return string.Empty;
                }
                return isLogin;
            }
            #endregion


            /// <summary>
            ///栏目管理-导航类型类
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetNaviagesTypeByCondition(string condition, out string erMsg)
            {
                // Reads T_NavigateTypes with the caller's condition, unpaged.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable naviagesType = null;
                try
                {
                    naviagesType = factory.Open("T_NavigateTypes", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return naviagesType;
            }

            /// <summary>
            /// 根据表名和条件得到结果集
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetTableByNameWithCondition(string tableName, string condition, out string erMsg)
            {
                // Generic read of any table or view by name. The name and condition go into the
                // query as given, all columns are selected and both paging arguments are zero.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                try
                {
                    tables = factory.Open(tableName, null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return tables;
            }

            /// <summary>
            /// 根据表名和条件得到结果集
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="condition"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetTableByNameWithCondition(string tableName, string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Paged variant: beginIndex and pageSize go to Factory.Open unchanged, with no
                // ordering.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                try
                {
                    tables = factory.Open(tableName, null, condition, "", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return tables;
            }

            /// <summary>
            /// 根据表名和条件得到部分结果集
            /// </summary> 
            /// <param name="tableName"></param>
            /// <param name="fields"></param>
            /// <param name="condition"></param>
            /// <param name="orderBy"></param>
            /// <param name="beginIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetTableByNameWithCondition(string tableName, string fields, string condition, string orderBy, int beginIndex, int pageSize, out string erMsg)
            {
                // The comma-separated field list is split as is, so "Id,Name" selects two columns.
                // Unlike the unpaged overloads below, empty entries from a trailing comma are kept
                // here.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                try
                {
                    // Column list, condition, orderBy and paging are all forwarded to one
                    // Factory.Open call.
                    tables = factory.Open(tableName, new Factory.FieldCollect(fields.Split(new char[] { ',' })), condition, orderBy, beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return tables;
            }

            /// <summary>
            /// 根据表名和条件得到部分结果集
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="fields"></param>
            /// <param name="condition"></param>
            /// <param name="BeginIndex"></param>
            /// <param name="PageSize"></param>
            /// <returns></returns>
            public DataTable GetTableByNameWithCondition(string tableName, string fields, string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Same as the overload above without ordering: the order argument is an empty
                // string.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                try
                {
                    tables = factory.Open(tableName, new Factory.FieldCollect(fields.Split(new char[] { ',' })), condition, "", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return tables;
            }

            /// <summary>
            /// 根据表名和条件得到部分结果集
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="fields"></param>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetTableByNameWithCondition(string tableName, string fields, string condition, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                // Empty entries are dropped, so "Id,Name," selects just Id and Name. This split
                // runs before the try block.
                string[] fieldsArray = fields.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    tables = factory.Open(tableName, new Factory.FieldCollect(fieldsArray), condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return tables;
            }

            /// <summary>
            /// 根据表名和条件得到部分结果集—排序
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="fields"></param>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetTableByNameWithCondition(string tableName, string fields, string condition, string orderBy, out string erMsg)
            {
                // Unpaged column read with caller-supplied ordering. The fields are split the same
                // way as in the overload above.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                string[] fieldsArray = fields.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    // Paging arguments are zero here, as in the other unpaged reads.
                    tables = factory.Open(tableName, new Factory.FieldCollect(fieldsArray), condition, orderBy, 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                return tables;
            }

            /// <summary>
            /// 检查表是否存在
            /// </summary>
            /// <param name="tablename"></param>
            /// <returns></returns>
            public bool ExistsTable(string tableName, out string erMsg)
            {
                // Checks the database catalog for a table named tableName, using a different
                // catalog query for each configured provider. Returns true only when a row is
                // found.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable tables = null;
                // null becomes empty and single quotes are doubled because the name is placed
                // inside quoted literals below; for example, a'b becomes a''b.
                string safeTableName = (tableName ?? string.Empty).Replace("'", "''");
                try
                {


                    // The provider name comes from configuration. Its out message becomes this
                    // method's erMsg, unless a later branch replaces it.
                    string databaseprovider = SitePublicFunction.GetDataProvider(out erMsg);
                    if (databaseprovider == "sqlite")
                    {
                        // SQLite: looks for a row in sqlite_Master of type 'table' with this name,
                        // fetching at most one row.
                        tables = factory.Open("sqlite_Master", null, "[name]='" + safeTableName + "' and [type]='table'", "", 0, 1);
                    }
                    else if (databaseprovider == "mysql")
                    {
                        // MySQL: the schema name is taken from the configured connection string,
                        // because information_schema is filtered by schema.
                        string mysqlconnectinfo = SitePublicFunction.GetConfigKeyValue("ConnectionString");
                        // Keeps the text from the first "database" onward. For
                        // "server=h;database=shop;uid=u" this gives "database=shop;uid=u".
                        mysqlconnectinfo = mysqlconnectinfo.Substring(mysqlconnectinfo.IndexOf("database"));
                        if (mysqlconnectinfo.Contains(";"))
                        {
                            // Cuts at the first semicolon, giving "database=shop" in the example.
                            mysqlconnectinfo = mysqlconnectinfo.Split(new char[] { ';' })[0];
                        }
                        // The text after '=' is trimmed and used as table_schema, which is "shop"
                        // in the example.
                        tables = factory.ExecuteQuery("select table_name from information_schema.`tables` where table_schema='" + mysqlconnectinfo.Split(new char[] { '=' })[1].ToString().Trim() + "' and table_name='" + safeTableName + "'");

                    }
                    else if (databaseprovider == "mssql")
                    {
                        // SQL Server: sysobjects rows of type 'U' are user tables, and only the
                        // name column is read.
                        tables = factory.Open("sysobjects", new Factory.FieldCollect(new string[] { "name" }), "[name]='" + safeTableName + "' and [type]='U'", "", 0, 1);
                    }
                    else
                    {
                        // An unrecognised provider closes the connection, logs the error and
                        // reports the table as missing, with erMsg set.
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                        erMsg = "无效的数据库配置";
                        SitePublicFunction.RecordError(new Exception("无效的数据库配置"));
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // A failing catalog query also returns false. Callers tell an error apart from
                    // a missing table only by a non-empty erMsg.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // Any returned row means the table exists; zero rows or no table means it does
                // not.
                if (tables == null || tables.Rows.Count == 0)
                {
                    return false;
                }
                tables.Dispose();
                return true;
            }

            /// <summary>
            /// 检查字段是否存在
            /// </summary>
            /// <param name="tablename"></param>
            /// <param name="columnName"></param>
            /// <returns></returns>
            public bool ExistsTableColumn(string tableName, string columnName, out string erMsg)
            {
                // Tests for columns by selecting them, capped at one row. columnName may be a
                // comma list, and every listed column must exist for the query to succeed.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                DataTable columns = null;
                try
                {
                    columns = factory.Open(tableName, new Factory.FieldCollect(columnName.Split(new char[] { ',' })), "", "", 0, 1);
                }
                catch
                {
                    // Any exception, including one for a missing table, means false. erMsg stays
                    // empty and nothing is logged.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);
                // Success of the query alone gives true, even when the table holds no rows.
                return true;
            }

            /// <summary>
            /// 添加表字段
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="columnName"></param>
            /// <param name="columnAliasName"></param>
            /// <param name="columnType"></param>
            /// <param name="columnLength"></param>
            /// <param name="config"></param>
            /// <param name="editType"></param>
            /// <param name="isSystem"></param>
            /// <returns></returns>
            public long AddTableColumn(string tableName, string columnName, string columnAliasName, string columnType, int columnLength, string config, string editType, bool isSystem, out string erMsg)
            {
                // Adds a physical column and its metadata row. The steps run in order: duplicate
                // check, ALTER TABLE, T_Tables lookup, T_TableColumns insert, view refresh.
                // Returns the insert result, or -1 with erMsg on any failure.
                erMsg = string.Empty;
                // true opens this connection with a transaction. The closes marked with the
                // transaction comment pass true in their last argument.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                long result = -1;
                try
                {
                    // Refuses a column that already exists and returns -1. The duplicate check
                    // runs through a separate call that opens its own connection from _factory.
                    if (ExistsTableColumn(tableName, columnName, out erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);//一旦出现异常事务回滚
                        erMsg = "字段已存在,不能添加重复的字段";
                        return result;
                    }
                    // The type name "long", in any letter case, is written as bigint except under
                    // SQLite. The provider here is read from SitePublicValue.DataProvider.
                    if (columnType.ToLower() == "long" && SitePublicValue.DataProvider != "sqlite")
                    {
                        columnType = "bigint";
                    }
                    string sql = string.Empty;
                    // A length of zero or less leaves out the "(n)" suffix. Text columns also get
                    // no "default null" clause.
                    if (columnLength <= 0)
                    {
                        sql = "ALTER TABLE " + tableName + " ADD " + SitePublicFunction.ConvertFieldsForDbs(columnName) + " " + columnType + ((columnType.ToLower() == "text") ? "" : " default null");
                    }
                    else
                    {
                        // For example, table T_X, column Price, type decimal and length 10 build
                        // "ALTER TABLE T_X ADD <converted Price> decimal(10) default null", where
                        // the name is converted by ConvertFieldsForDbs.
                        sql = "ALTER TABLE " + tableName + " ADD " + SitePublicFunction.ConvertFieldsForDbs(columnName) + " " + columnType + "(" + columnLength + ")" + ((columnType.ToLower() == "text") ? "" : " default null");
                    }
                    // The statement passes through ConvertToOtherSQL before it runs on the open
                    // factory.
                    factory.ExecuteNonQuery(ConvertToOtherSQL(sql));
                    // The nested BackLogic is built on this same factory object, so the metadata
                    // lookup below runs through it.
                    BackLogic siteLogic = new BackLogic(factory, true);
                    // Finds the metadata row by table name, with single quotes doubled as in
                    // ExistsTable.
                    DataRow tableInfo = siteLogic.GetTableInfoByCondition("Name='" + (tableName ?? string.Empty).Replace("'", "''") + "'", out erMsg);
                    // When T_Tables has no row for this table, nothing is inserted and result
                    // stays -1. After the view refresh the method then takes the failure close and
                    // returns -1 with "操作失败".
                    if (tableInfo != null)
                    {
                        // With no length, the metadata stores null instead of "0".
                        string length = columnLength <= 0 ? null : columnLength.ToString();
                        int sort = 900;
                        // Reads the highest existing Order among this table's column rows.
                        DataTable tbls = factory.Open("T_TableColumns", new Factory.FieldCollect(new string[] { "max([Order])" }), "TableId=" + tableInfo["Id"].ToString(), "", 0, 0);
                        if (tbls != null && tbls.Rows.Count > 0)
                        {
                            // sort (900) is the fallback value for the conversion. If the maximum
                            // is 12 the new column gets 13, and a null maximum with no columns yet
                            // gives 901.
                            sort = Shove._Convert.StrToInt(tbls.Rows[0][0].ToString(), sort);
                        }
                        sort++;
                        // The mobile, Weixin and App column names all start equal to columnName.
                        // The value returned by Insert becomes the method result.
                        result = factory.Insert("T_TableColumns", new Factory.FieldCollect(new string[] { "TableId", "ColumnName", "ColumnAliasName", "ColumnType", "ColumnLength", "ColumnInitValue", "ColumnEditType", "isSystem", "Order", "MColumnName", "WeixinColumnName", "AppColumnName" }), new Factory.FieldValueCollect(new object[] { tableInfo["Id"].ToString(), columnName, columnAliasName, columnType, length, config, editType, isSystem, sort, columnName, columnName, columnName }));//创建表字段配置记录
                    }
                    // Refreshes the views that depend on this table, using the same factory. A
                    // failed refresh closes with the transaction flags and returns -1, replacing
                    // erMsg.
                    SiteRefreshView siteView = new SiteRefreshView(factory, true);
                    if (!siteView.Refresh(tableName, out erMsg))//刷新关联表
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);//一旦出现异常事务回滚
                        erMsg = "更新关联表数据失败";
                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    // An exception in any step returns -1 with the exception text in erMsg, and
                    // the error is logged.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return -1;
                }

                // A negative result here comes from a missing metadata row or a failed insert.
                if (result < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);//一旦出现异常事务回滚
                    erMsg = "操作失败";
                    return result;
                }
                // Only this path closes with the success flag while keeping the transaction
                // argument true, after every step has passed.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return result;
            }
            #endregion
        }
    }
}
