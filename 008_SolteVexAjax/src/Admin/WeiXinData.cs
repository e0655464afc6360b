/*
 * Static query helpers for the admin statistics pages about WeChat followers and messages: QR code
 * follower counts, follower spread by city, monthly follower growth, outgoing messages per staff
 * member and monthly incoming messages, plus two admin checks. Most statistics come as a pair of
 * overloads with one name: the one with only a condition returns the total row count used for
 * paging, the other returns one page (beginIndex, pageSize) as a DataTable with computed columns
 * added. Each query opens a DBFactory, runs SQL built by joining text around the caller's
 * condition, and closes the factory with true after an exception or false otherwise; exceptions
 * are logged and turned into 0 or null. Month grouping uses an expression chosen per database
 * provider.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using DataHelper;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Web.UI.WebControls;
using System.Text;

namespace SolteVex.Ajax.Admin
{
    public class WeiXinData
    {
        /// <summary>
        /// 获取二维码数据总和
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static long GetTDimStatistics(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory Base = null;
            DataTable dataTable = null;
            // The caller's condition is ANDed onto a filter keeping only attentions from users
            // with Status 1, and the Replace chain prefixes bare columns with the a alias so they
            // refer to T_WXTwoDimension, e.g. "[CityId]=5" becomes "a.[CityId]=5".
            condition = string.IsNullOrEmpty(condition) ? "WHERE T_WXUsers.Status=1" : "WHERE T_WXUsers.Status=1 and " + condition;
            condition = condition.Replace("[Name]", "a.[Name]").Replace("[ProvinceId]", "a.[ProvinceId]").Replace("[CityId]", "a.[CityId]").Replace("[AreaId]", "a.[AreaId]").Replace("[DateTime]", "a.[DateTime]");

            Base = DBFactory.Create(false);
            try
            {
                // The inner query groups by TDimId, giving one row per QR code with its follower
                // count, and the outer FieldCollect counts those rows, so the result is the number
                // of codes, not of followers. Because the WHERE tests T_WXUsers.Status, codes with
                // no follower of Status 1 drop out of the result.
                dataTable = Base.Factory.Open(@"(SELECT 
			                            a.*,
			                            count(TDimId) as TDimIdCount,
			                            T_System_Country.Name as CountryName,
			                            T_System_Provinces.Name as ProvincesName,
			                            T_System_Citys.Name as CityName,
			                            T_System_Areas.Name as AreaName
                            FROM T_WXTwoDimension as a 
                            left outer join T_WXTDimAttention on a.Id= T_WXTDimAttention.TDimId
                            left outer join T_WXUsers on T_WXUsers.Id=T_WXTDimAttention.WXUserId 
                            left outer join T_System_Country on a.CountryId=T_System_Country.Id
                            left outer join T_System_Provinces on a.ProvinceId=T_System_Provinces.Id
                            left outer join T_System_Citys on a.CityId=T_System_Citys.Id
                            left outer join T_System_Areas on a.AreaId=T_System_Areas.Id 
                            " + condition + @" 
                            GROUP BY TDimId ) AS X",
                                new FieldCollect("count(*) as [RowCount]"), "", "", 0, 0);
            }
            catch (Exception e)
            {
                // Any failure closes the factory with true, logs the exception and reports zero
                // codes.
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return 0;
            }

            Base.CloseFactory(false);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return 0;
            }

            // The count arrives as a single RowCount cell; text that does not parse gives 0.
            return _Convert.StrToLong(dataTable.Rows[0]["RowCount"].ToString(), 0);
        }

        /// <summary>
        /// 获取二维码数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static DataTable GetTDimStatistics(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory Base = null;
            DataTable dataTable = null;
            // Same condition handling as the count overload, so the page and the total count the
            // same set of QR codes.
            condition = string.IsNullOrEmpty(condition) ? "WHERE T_WXUsers.Status=1" : "WHERE T_WXUsers.Status=1 and " + condition;
            condition = condition.Replace("[Name]", "a.[Name]").Replace("[ProvinceId]", "a.[ProvinceId]").Replace("[CityId]", "a.[CityId]").Replace("[AreaId]", "a.[AreaId]").Replace("[DateTime]", "a.[DateTime]");

            Base = DBFactory.Create(true);
            try
            {
                // Same grouped query as the count overload, but the rows themselves are returned,
                // paged by beginIndex and pageSize.
                dataTable = Base.Factory.Open(@"(SELECT 
			                                a.*,
			                                count(TDimId) as TDimIdCount,
			                                T_System_Country.Name as CountryName,
			                                T_System_Provinces.Name as ProvincesName,
			                                T_System_Citys.Name as CityName,
			                                T_System_Areas.Name as AreaName
                                FROM T_WXTwoDimension as a 
                                left outer join T_WXTDimAttention on a.Id= T_WXTDimAttention.TDimId
                                left outer join T_WXUsers on T_WXUsers.Id=T_WXTDimAttention.WXUserId 
                                left outer join T_System_Country on a.CountryId=T_System_Country.Id
                                left outer join T_System_Provinces on a.ProvinceId=T_System_Provinces.Id
                                left outer join T_System_Citys on a.CityId=T_System_Citys.Id
                                left outer join T_System_Areas on a.AreaId=T_System_Areas.Id 
                                " + condition + @" 
                                GROUP BY TDimId ) AS X
                        ", null, "", "", beginIndex, pageSize);
                // An empty page gives null, not an empty table, so callers must check for null
                // before binding.
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    Base.CloseFactory(false);
                    return null;
                }

                #region 处理有没有关注机关粉丝总数
                // Three follower columns are added to every row and filled by one extra query per
                // QR code below.
                dataTable.Columns.Add("ManCount", typeof(int));
                dataTable.Columns.Add("GirlCount", typeof(int));
                dataTable.Columns.Add("MsCount", typeof(int));
                DataTable funTable = null;
                foreach (DataRow item in dataTable.Rows)
                {
                    // For each code, counts its followers with Status 1 split by Sex 1, 2 and 0
                    // into sum1, sum2 and sum3, copied into ManCount, GirlCount and MsCount. If
                    // the query returns nothing the columns stay DBNull.
                    funTable = Base.Factory.Open(@"(SELECT 
                                            sum(case when Sex=1 then 1 else 0 end) as sum1,
                                            sum(case when Sex=2 then 1 else 0 end) as sum2,
                                            sum(case when Sex=0 then 1 else 0 end) as sum3
                                        FROM T_WXUsers 
                                        WHERE Status=1 and Id IN (SELECT WXUserId FROM T_WXTDimAttention WHERE TDimId=" + item["Id"].ToString() + ")) AS X", null, "", "", 0, 0);
                    if (funTable != null && funTable.Rows.Count != 0)
                    {
                        item["ManCount"] = funTable.Rows[0]["sum1"].ToString();
                        item["GirlCount"] = funTable.Rows[0]["sum2"].ToString();
                        item["MsCount"] = funTable.Rows[0]["sum3"].ToString();
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // A failure in any per-row query discards the whole page and returns null.
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return null;
            }

            Base.CloseFactory(false);
            return dataTable;
        }


        //统计粉丝在用户中分布情况begin

        /// <summary>
        /// 获取分布情况总数
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public static long GetStatisticsUsers(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            long sum = -1;
            // A non-empty condition is prefixed with "where " and every "where" is then removed
            // again inside the try, so the text passed on is the condition itself; an empty one
            // becomes " 1=1 ", and a null one throws there and ends in 0.
            if (!string.IsNullOrEmpty(condition))
            {
                condition = "where " + condition;
            }

            try
            {
                condition = condition.Replace("where", "");
                if(string.IsNullOrEmpty(condition))
                {
                    condition = " 1=1 ";
                }
                // GroupCount is asked to group by CityId; zero, negative results and failures are
                // all reported as 0.
                sum = WXUsersCollection.Create().GroupCount(condition,new string[] {"CityId"});
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
                return 0;
            }
            if(sum <= 0)
            {
                return 0;
            }
            return sum;

            
        }

        /// <summary>
        /// 获取统计-粉丝在城市中的分布情况集合
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="beginIndex">起始</param>
        /// <param name="pageSize">大小</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public static DataTable GetStatisticsUsers(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable table = null;
            double sumUsersCount = 0;  //关注用户总数
            double percentage = 0;     //当前城市数量百分比

            // The total number of users matching the raw condition, with no status filter added,
            // is the denominator for every city's percentage.
            sumUsersCount = WXUsersCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0, out erMsg).Count;

            DBFactory Base = DBFactory.Create(false);

            try
            {
                // Only users with the Positive status are grouped here, with the caller's
                // condition ANDed on when present.
                if(!string.IsNullOrEmpty(condition))
                {
                    condition = "where Status=" + (int)SitePublicEnum.WXUsersStatus.Positive + " and " + condition;
                }
                else
                {
                    condition = "where Status=" + (int)SitePublicEnum.WXUsersStatus.Positive;
                }

                // One row per CityId with its user count, largest first; rows without a city name
                // get the label 未知 (unknown).
                table = Base.Factory.Open(@"(SELECT Id,CASE when CityName IS NULL THEN '未知' ELSE CityName end as CityName,count(*) as rowCount FROM VT_WXUsers " + condition+ @"
                            GROUP BY CityId ORDER BY rowCount DESC) as X",
                                null, "", "", beginIndex, pageSize);

                if(table ==null || table.Rows.Count == 0)
                {
                    Base.CloseFactory(false);
                    return null;
                }

                table.Columns.Add("AccountedRatio", typeof(string));
                foreach(DataRow item in table.Rows)
                {
                    // Each city's share of the total, rounded to two places with midpoint values
                    // rounded away from zero: 25 of 200 gives "12.5%", 1 of 3 gives "33.33%".
                    percentage = _Convert.StrToDouble(item["rowCount"].ToString(), 0) / sumUsersCount *100;
                    percentage = Math.Round(percentage, 2, MidpointRounding.AwayFromZero);
                    item["AccountedRatio"] = percentage.ToString() + "%";
                }

            }
            catch(Exception e)
            {
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return null;
            }

            Base.CloseFactory(false);
            return table;
        }

        //统计粉丝在用户中分布情况end

        //粉丝发展情况统计begin
        public static long GetStatisticsUsersYears(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
            long sum = -1;
            string convert = string.Empty;

            // Picks an expression reducing DateTime to year-month text (YYYY-MM) for grouping:
            // style 120 cut to seven characters on mssql, DATE_FORMAT on mysql, strftime on
            // sqlite; any other provider groups by the full DateTime value.
            if (dataProvider == @"mssql")
            {
                convert = @"CONVERT(nchar(7),[DateTime],120)";
            }
            else if (dataProvider == @"mysql")
            {
                convert = @"DATE_FORMAT(`DateTime`,'%Y-%m')";
            }
            else if (dataProvider == @"sqlite")
            {
                convert = @"strftime('%Y-%m',[DateTime])";
            }
            else
            {
                convert = @"[DateTime]";
            }

            


            // The condition is matched as part of the DateTime text with single quotes doubled,
            // and the month GROUP BY is appended to the same filter text given to Count; results
            // of zero or less become 0.
            sum = WXUsersCollection.Create().Count(@"DateTime LIKE '%" + (condition ?? string.Empty).Replace("'", "''") + @"%' GROUP BY "+ convert);

            if(sum<=0)
            {
                return 0;
            }

            return sum;
        }

        public static DataTable GetStatisticsUsersYears(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
            string convert = string.Empty;

            // Same provider switch as the count overload, so both group by the same month
            // expression.
            if (dataProvider == @"mssql")
            {
                convert = @"CONVERT(nchar(7),[DateTime],120)";
            }
            else if (dataProvider == @"mysql")
            {
                convert = @"DATE_FORMAT(`DateTime`,'%Y-%m')";
            }
            else if (dataProvider == @"sqlite")
            {
                convert = @"strftime('%Y-%m',[DateTime])";
            }
            else
            {
                convert = @"[DateTime]";
            }


            // An empty condition becomes 1=1 so the GROUP BY below always follows a valid filter.
            if (string.IsNullOrEmpty(condition))
            {
                condition = @"1=1";
            }


            DataTable dataTable = new DataTable();

            DBFactory Base = DBFactory.Create(true);
            try
            {
                // One row per month holding that month's latest DateTime, newest month first,
                // paged by beginIndex and pageSize.
                dataTable = Base.Factory.Open(@"T_WXUsers", new FieldCollect("max(DateTime) as DateTime"), condition + @" GROUP BY "+ convert +"", @"[DateTime] DESC", beginIndex, pageSize);
                if (dataTable == null && dataTable.Rows.Count == 0)
                {
                    Base.CloseFactory(false);
                    return null;
                }
            }
            catch (Exception e)
            {
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return null;
            }

            // Computed columns filled per month below; Id is a running number 1, 2, 3… in page
            // order.
            dataTable.Columns.Add("Id", typeof(int));
            dataTable.Columns.Add("Year", typeof(int));
            dataTable.Columns.Add("Month", typeof(int));
            dataTable.Columns.Add("NewAttentionCount", typeof(string));
            dataTable.Columns.Add("CancelAttentionCount", typeof(string));
            dataTable.Columns.Add("NetIncAttentionCount", typeof(string));
            dataTable.Columns.Add("AccumulateSumCount", typeof(string));
            DataTable accumulateData = null;

            int Ids = 1;
            DateTime dt = DateTime.Now;
            string year = string.Empty;
            int netIncAtten = -1;

            foreach (DataRow item in dataTable.Rows)
            {
                item["Id"] = Ids;
                // A DateTime that does not parse falls back to the current time, so the row is
                // counted under the current month.
                dt = _Convert.StrToDateTime(item["DateTime"].ToString(), System.DateTime.Now.ToString());
                item["Year"] = dt.Year;
                item["Month"] = dt.Month;
                // Builds the month key as year, dash and two-digit month, so month 4 becomes
                // "<year>-04", matching the text form the LIKE filters below expect.
                if (dt.Month < 10)
                {
                    year = @"" + dt.Year + @"-0" + dt.Month;
                }
                else
                {
                    year = @"" + dt.Year + @"-" + dt.Month;
                }

                //加载用户统计
                try
                {
                    // sum1 counts all users whose DateTime text contains the month key and sum2
                    // counts those of them with the Negative status; the net increase is sum1
                    // minus sum2.
                    accumulateData = Base.Factory.Open(@"T_WXUsers", new FieldCollect("count(Id) as sum1",  @"sum(case when Status=" + (int)SitePublicEnum.WXUsersStatus.Negative + " then 1 else 0 end) as sum2"), "[DateTime] LIKE '%" + year + "%'", "", 0, 0);
                    if (accumulateData == null && accumulateData.Rows.Count == 0)
                    {
                        Base.CloseFactory(false);
                        return null;
                    }
                    item["NewAttentionCount"] = accumulateData.Rows[0]["sum1"].ToString();
                    item["CancelAttentionCount"] = accumulateData.Rows[0]["sum2"].ToString();
                    netIncAtten = _Convert.StrToInt(accumulateData.Rows[0]["sum1"].ToString(), 0) - _Convert.StrToInt(accumulateData.Rows[0]["sum2"].ToString(), 0);
                    item["NetIncAttentionCount"] = netIncAtten;

                    // The running total is the number of Status 1 users dated before the first day
                    // of the month plus that month's net increase: 100 earlier, 30 new and 5
                    // cancelled give a net of 25 and a total of 125.
                    year = @"AND [DateTime] < '" + year + @"-01T00:00:00'";
                    accumulateData = Base.Factory.Open(@"T_WXUsers", new FieldCollect("count(*) as count"), @"Status=1 " + year, "", 0, 0);
                    if (accumulateData == null && accumulateData.Rows.Count == 0)
                    {
                        Base.CloseFactory(false);
                        return null;
                    }
                    item["AccumulateSumCount"] = _Convert.StrToInt(accumulateData.Rows[0]["count"].ToString(), 0) + netIncAtten;

                }
                catch (Exception e)
                {
                    // A failure for any month discards the whole page and returns null.
                    Base.CloseFactory(true);
                    SitePublicFunction.RecordError(e);

                    return null;
                }
                Ids++;
            }

            Base.CloseFactory(false);
            return dataTable;
        }

        

        //粉丝发展情况统计end

        //消息统计按客服begin
        /// <summary>
        /// 获取消息统计按客服统计数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static long GetStatisticsMessageGM(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory Base = null;
            DataTable dataTable = null;

            // The condition must be "filter|sortType"; anything that does not split into exactly
            // two parts is rejected with an error message. For "cond|2" the filter becomes " and
            // cond", and this count overload ignores the sort part.
            string[] args = condition.Split('|');
            if (args.Length != 2)
            {
                erMsg = "微信按客服统计信息：无效的条件";
                return 0;
            }

            if (!string.IsNullOrEmpty(args[0]))
            {
                condition = (@" and " + args[0]);
            }
            else
            {
                condition = string.Empty;
            }

            Base = DBFactory.Create(false);
            try
            {

                // Groups outgoing messages by ReadUserId, joined to T_TempImpowerUser for the
                // staff name; the outer count is the number of staff members with messages under
                // the filter.
                dataTable = Base.Factory.Open(@"(
	                                SELECT 
		                                A.ReadUserId AS Id,
		                                B.name AS Name,
		                                count(*) as MesCount
	                                FROM T_WXMessage as A 
	                                LEFT JOIN T_TempImpowerUser as B ON A.ReadUserId=B.Id 
	                                WHERE MsgDirection="+ (int)SitePublicEnum.WXMsgDirection.DirectionOut + @" " + condition + @"  
	                                GROUP BY A.ReadUserId
                                ) AS X",
                                new FieldCollect("count(*) as [RowCount]"), "", "", 0, 0);
            }
            catch (Exception e)
            {
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return 0;
            }

            Base.CloseFactory(false);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return 0;
            }

            return _Convert.StrToLong(dataTable.Rows[0]["RowCount"].ToString(), 0);
        }

        /// <summary>
        /// 获取微信消息统计按客服列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static DataTable GetStatisticsMessageGM(string condition, int beginIndex, int pageSize, out string erMsg )
        {
            erMsg = string.Empty;
            DBFactory Base = null;
            DataTable dataTable = null;
            int Ids = 1;

            // Same "filter|sortType" format as the count overload; here the second part chooses
            // the sort order.
            string[] args = condition.Split('|');
            if (args.Length != 2)
            {
                erMsg = "微信按客服统计信息：无效的条件";
                return null;
            }

            if(!string.IsNullOrEmpty(args[0]))
            {
                condition = (@" and " + args[0]);
            }
            else
            {
                condition = string.Empty;
            }

            // A sort part that does not parse becomes -1, which matches neither sort option below.
            int sortType = _Convert.StrToInt(args[1], -1);

            Base = DBFactory.Create(false);

            try
            {
                // Same grouped query as the count overload, returning each staff member's Id, Name
                // and MesCount for the requested page.
                dataTable = Base.Factory.Open(@"(SELECT 
		                                A.ReadUserId AS Id,
		                                B.name AS Name,
		                                count(*) as MesCount
	                                FROM T_WXMessage as A 
	                                LEFT JOIN T_TempImpowerUser as B ON A.ReadUserId=B.Id 
	                                WHERE MsgDirection="+ (int)SitePublicEnum.WXMsgDirection.DirectionOut + @" " + condition + @"
	                                GROUP BY A.ReadUserId
                                ) AS X",
                                null, "", "", beginIndex, pageSize);
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    Base.CloseFactory(false);
                    return null;
                }

                dataTable.Columns.Add("GMCount", typeof(int));
                DataTable mGRCountTable = null;
                foreach (DataRow item in dataTable.Rows)
                {
                    // For each staff member, counts the distinct WXUserId groups among messages
                    // with that ReadUserId under the same extra filter, stored as GMCount.
                    mGRCountTable = Base.Factory.Open(@"(SELECT * FROM T_WXMessage 
                            WHERE ReadUserId=" + item["Id"].ToString()+ condition + @" GROUP BY WXUserId) AS X",
                                new FieldCollect("count(*) AS count"), "", "", 0, 0);
                    if (mGRCountTable != null && mGRCountTable.Rows.Count != 0)
                    {
                        item["GMCount"] = _Convert.StrToInt(mGRCountTable.Rows[0]["count"].ToString(), 0);
                    }
                }
            }
            catch (Exception e)
            {
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return null;
            }

            Base.CloseFactory(false);
            #region 排序
            #region 排序获取排序字段
            // GMCount or MesCount is sorted descending depending on the sort type; any other value
            // leaves the sort empty and keeps the query order.
            string _sort = string.Empty;
            if (sortType == (int)SitePublicEnum.WXMsgGMSortType.SortByAccountsServed)
            {
                _sort = @"GMCount DESC";
            }
            else if (sortType == (int)SitePublicEnum.WXMsgGMSortType.SortByCustomerServiceReplay)
            {
                _sort = @"MesCount DESC";
            }
            #endregion

            // The sort runs on the fetched page only, so rankings are positions within this page,
            // not across all pages.
            dataTable.DefaultView.Sort = _sort;
            dataTable = dataTable.DefaultView.ToTable();

            // Ranking numbers the rows 1, 2, 3… in their sorted order.
            dataTable.Columns.Add("Ranking", typeof(int));
            foreach (DataRow item in dataTable.Rows)
            {
                item["Ranking"] = Ids;
                Ids++;
            }
            #endregion
            return dataTable;
        }
        //消息统计按客服end

        //消息统计begin

        /// <summary>
        /// 获取消息统计数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static long GetStatisticsMessage(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
            string convert = string.Empty;

            if (dataProvider == @"mssql")
            {
                convert = @"CONVERT(nchar(7),[DateTime],120)";
            }
            else if (dataProvider == @"mysql")
            {
                convert = @"DATE_FORMAT(`DateTime`,'%Y-%m')";
            }
            else if (dataProvider == @"sqlite")
            {
                convert = @"strftime('%Y-%m',[DateTime])";
            }
            else
            {
                convert = @"[DateTime]";
            }


            // With no condition, counts incoming messages with IsDeleted Negative; with a
            // condition, incoming messages whose DateTime text contains it, with quotes doubled
            // and no IsDeleted filter. Both are grouped by month.
            condition = string.IsNullOrEmpty(condition) ? 
                @"WHERE MsgDirection=" + (int)SitePublicEnum.WXMsgDirection.DirectionIn + @" and IsDeleted =" + (int)SitePublicEnum.WXMsgIsDeleted.Negative + @" GROUP BY " + convert :
                @"WHERE [DateTime] like '%" + condition.Replace("'", "''") + @"%' and MsgDirection="+ (int)SitePublicEnum.WXMsgDirection.DirectionIn + @" GROUP BY " + convert;

            DataTable dataTable = null;
            DBFactory Base = DBFactory.Create(false);
            
            try
            {
                // The outer count over the grouped rows gives the number of months, the total the
                // paged overload pages through.
                dataTable = Base.Factory.Open(@"(SELECT Id
                                        FROM T_WXMessage 
                                " + condition+ @") as X ",
                                new FieldCollect("count(*) as [RowCount]"), "", "", 0, 0);
            }
            catch (Exception e)
            {
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return 0;
            }

            Base.CloseFactory(false);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return 0;
            }

            return _Convert.StrToLong(dataTable.Rows[0]["RowCount"].ToString(), 0);
        }

        /// <summary>
        /// 获取微信消息统计列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static DataTable GetStatisticsMessage(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
            string convert = string.Empty;

            if (dataProvider == @"mssql")
            {
                convert = @"CONVERT(nchar(7),[DateTime],120)";
            }
            else if (dataProvider == @"mysql")
            {
                convert = @"DATE_FORMAT(`DateTime`,'%Y-%m')";
            }
            else if (dataProvider == @"sqlite")
            {
                convert = @"strftime('%Y-%m',[DateTime])";
            }
            else
            {
                convert = @"[DateTime]";
            }
            DataTable dataTable = null;
            // Same filters as the count overload, written without WHERE because Open takes the
            // filter as its own argument.
            condition = string.IsNullOrEmpty(condition) ? @"MsgDirection=" + (int)SitePublicEnum.WXMsgDirection.DirectionIn + @" and IsDeleted =" + (int)SitePublicEnum.WXMsgIsDeleted.Negative + @" GROUP BY " + convert :
                @"[DateTime] like '%" + condition.Replace("'", "''") + @"%' and MsgDirection="+ (int)SitePublicEnum.WXMsgDirection.DirectionIn + @" GROUP BY " + convert;

            DBFactory Base = DBFactory.Create(false);
            try
            {
                // Returns, per month, an Id, the month text in a column named DateTime, and the
                // number of messages as MesCount.
                dataTable = Base.Factory.Open(@"T_WXMessage", new FieldCollect( "Id",convert + @" as [DateTime]","count(*) as MesCount"), condition, "", beginIndex, pageSize);
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    Base.CloseFactory(false);
                    return null;
                }

                dataTable.Columns.Add("rowCount", typeof(int));
                DataTable dTable = null;
                foreach (DataRow item in dataTable.Rows)
                {
                    // For each month, counts the distinct WXUserId groups among incoming messages
                    // whose DateTime contains the month text, stored as rowCount; unlike the
                    // grouped query, this count has no IsDeleted filter.
                    dTable = Base.Factory.Open(@"(SELECT * FROM T_WXMessage WHERE MsgDirection="+ (int)SitePublicEnum.WXMsgDirection.DirectionIn + @" AND [DateTime] LIKE '%" + item["DateTime"].ToString() + @"%' GROUP BY WXUserId) as X", new FieldCollect("count(Id) as personCount"), "", "", 0, 0);
                    if (dTable != null && dTable.Rows.Count != 0)
                    {
                        item["rowCount"] = _Convert.StrToInt(dTable.Rows[0]["personCount"].ToString(), 0);                    
                    }
                }
            }
            catch (Exception e)
            {
                Base.CloseFactory(true);
                SitePublicFunction.RecordError(e);

                return null;
            }

            Base.CloseFactory(false);

            return dataTable;
        }

        //消息统计end

        /// <summary>
        /// 检查是否可以在添加显示栏目
        /// </summary>
        /// <param name="tableType">表类型</param>
        /// <param name="dataType">数据类型</param>
        /// <param name="nId">导航id</param>
        /// <param name="id">当前显示栏目id</param>
        /// <returns></returns>
        public static bool IsCanAddShowLine(SitePublicEnum.TableType tableType, SitePublicEnum.DeviceDataType dataType, int nId, long id)
        {
            //最多显示3个一级导航
            if (tableType == SitePublicEnum.TableType.NavigateTable)
            {
                // At most three top-level navigates may be shown; the item being edited is left
                // out of the count, so if three are shown including id the sum is 2 and adding is
                // still allowed.
                List<Site.Business.Navigate.Public.Navigate> navigates = NavigateCollection.Create().ChildrensByObject(dataType, @"IsShow", string.Empty, 0, 0);
                int sum = 0;
                foreach (Site.Business.Navigate.Public.Navigate item in navigates)
                {
                    if (item.ID != id)
                    {
                        sum++;
                    }
                }
                if (sum >= 3)
                {
                    return false;
                }
            }
            //最多显示5个二级导航
            else if (tableType == SitePublicEnum.TableType.TypeTable)
            {
                // At most five shown types may sit under navigate nId, again leaving out the
                // current item id.
                List<Site.Business.Navigate.Base.IDataType> types = Site.Business.Navigate.Public.Navigate.Create(nId).TypeCollection.ChildrensByObject(dataType, @"NavigateId = " + nId + @" and IsShow", string.Empty, 0, 0);
                int sum = 0;
                foreach (Site.Business.Navigate.Base.IDataType item in types)
                {
                    if (item.ID != id)
                    {
                        sum++;
                    }
                }
                if (sum >= 5)
                {
                    return false;
                }
            }
            else
            {
                // Any other table type may never add a shown line.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证是否已配置开发者相关设置
        /// </summary>
        /// <returns></returns>
        public static bool CheckCompleteAppSet() 
        {
            string AppAccessToken;
            // The stored access token is decrypted with the site public key; an empty result means
            // the developer settings were never filled in.
            AppAccessToken = Shove._Security.Encrypt.DecryptSES(SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.GeneralWeChatOption.AppAccessToken), SitePublicFunction.PublicKey, "utf-8");
            //如果未配置开发者设置，提示设置
            if (string .IsNullOrEmpty(AppAccessToken))
            {
                // Sends the admin to the setup page, passing the connection option and the data
                // type in the query string.
                HttpContext.Current.Response.Redirect(@"/Admin/WeiXin/WeiXinSetupAPI.aspx?option=" + (int)SitePublicEnum.DeviceSetPublic.SetupWXAppConn+ "&dataType=" + (int)SitePublicEnum.DeviceDataType.WeChat);
                return false;
            }
            return true;
        }
    }
}
