/*
 * Base for search-engine ranking handlers. Initialize runs once per job, with a ManualResetEvent
 * as its argument, and prepares everything a subclass's ProessData needs. It asks the subclass for
 * its XPaths, waits 5 to 9 seconds, claims one keyword job for SearchType, loads the reference
 * tables, resets the flags and the year/week stamp, and then calls ProessData. The protected
 * tables, keyword list, record list and the isSuccess and isNull flags are the state shared with
 * the subclass. An early return or an exception skips ProessData, but the event is still set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using System.Web.Services;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Threading;
using Shove;

namespace BrareLin
{
    public abstract class HandlerBase
    {
        //版本
        const int EDITION = 21;
        
        private int _iType;

        /// <summary>
        /// Backing field of RankingPath, filled by the subclass in FillXPath.
        /// </summary>
        private BrareLin.seldatroSwy.RankingPathModel b = null;
        /// <summary>
        /// 子类中实现数据的提取方法
        /// </summary>
        public abstract bool FillXPath(BrareLin.seldatroSwy.CloudGrabService web);
        /// <summary>
        /// 数据提取并处理
        /// </summary>
        /// <param name="o"></param>
        protected abstract void ProessData(ManualResetEvent o);

        /// <summary>
        /// 发布页网址DataTable
        /// </summary>
        protected DataTable dt_release = new DataTable();
        /// <summary>
        /// 合作平台DataTable
        /// </summary>
        protected DataTable dt_cooperation_platform = new DataTable();
        /// <summary>
        /// word _前缀DataTable
        /// </summary>
        protected DataTable dt_word_prefix = new DataTable();
        /// <summary>
        /// word _后缀DataTable
        /// </summary>
        protected DataTable dt_word_suffix = new DataTable();
        /// <summary>
        /// word -前缀_DataTable
        /// </summary>
        protected DataTable dt_word_title = new DataTable();
        /// <summary>
        /// 省份DataTable
        /// </summary>
        protected DataTable dt_provinces = new DataTable();
        /// <summary>
        /// 城市DataTable
        /// </summary>
        protected DataTable dt_citys = new DataTable();
        /// <summary>
        /// 关键词DataTable
        /// </summary>
        protected DataTable dt_key_word = new DataTable();
        /// <summary>
        /// 要匹配的title DataTable
        /// </summary>
        protected DataTable dt_tilte = new DataTable();
        /// <summary>
        /// 关键词结果集
        /// </summary>
        protected Dictionary<string, string> di_title = new Dictionary<string, string>();
        /// <summary>
        /// 关键词结果集
        /// </summary>
        protected List<BrareLin.seldatroSwy.KeyWordMD> l_KeyWord = new List<BrareLin.seldatroSwy.KeyWordMD>();
        
        
        //第几周
        protected int iWeek = 0;
        //第几年
        protected int iYear = 0;
        /// <summary>
        /// 是否成功
        /// </summary>
        protected bool isSuccess = false;
        /// <summary>
        /// Set by a subclass when a page or record fails. While it is true, the run is not marked
        /// successful and nothing is uploaded.
        /// </summary>
        protected bool isNull = false;

        /// <summary>
        /// Records produced by ProessData. Handle360 replaces this list at its first keyword.
        /// </summary>
        protected List<BrareLin.seldatroSwy.t_title_search_count> l_search_count = null;

        public HandlerBase()
        {
            l_search_count = new List<BrareLin.seldatroSwy.t_title_search_count>();
        }

        private string _strId = "";
        /// <summary>
        /// 关键词主Id
        /// </summary>
        public string StrId
        {
            get { return _strId; }
            set { _strId = value; }
        }

        private string _strRelease_Id = "";
        /// <summary>
        /// 发布网站类别
        /// </summary>
        public string StrRelease_Id
        {
            get { return _strRelease_Id; }
            set { _strRelease_Id = value; }
        }

        private string _strSite_Id = "";
        /// <summary>
        /// 发布网站
        /// </summary>
        public string StrSite_Id
        {
            get { return _strSite_Id; }
            set { _strSite_Id = value; }
        }

        /// <summary>
        /// 关键词或品牌词
        /// </summary>
        public int IType
        {
            get { return _iType; }
            set { _iType = value; }
        }

        public BrareLin.seldatroSwy.RankingPathModel RankingPath
        {
            get { return b; }
            set { b = value; }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="o"></param>
        public void Initialize(object o)
        {
            // o must be a ManualResetEvent, because both the call to ProessData and the finally
            // block cast it.
            try
            {
                BrareLin.seldatroSwy.CloudGrabService web = new BrareLin.seldatroSwy.CloudGrabService();

                // Without a ranking path, nothing further is loaded and ProessData is not called.
                if (!FillXPath(web))
                {
                    return;
                }
                Random rnd = new Random();
                // Waits 5 to 9 whole seconds (Next excludes 10) before claiming a job.
                Thread.Sleep(rnd.Next(5, 10) * 1000);
                if (!GetDataFromDatabase())
                {
                    return;
                }

                // Each reference table comes from the DataSource cache first. Only when the cache
                // is null or empty is the table fetched from the service, decompressed with
                // Compression.RetrieveDataSet and taken from the first table. If the service
                // returns no table, the field keeps the cache's value.
                dt_release = DataSource.dt_release;
                if (dt_release == null || dt_release.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetResoucesList());
                    if (ds.Tables.Count > 0)
                    {
                        dt_release = ds.Tables[0];
                    }
                }

                // A release table that exists but has no rows ends the job before ProessData.
                if (dt_release != null && dt_release.Rows.Count <= 0) { return; }

                dt_cooperation_platform = DataSource.dt_cooperation_platform;
                if (dt_cooperation_platform == null || dt_cooperation_platform.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetCooperationPlatform());
                    if (ds.Tables.Count > 0)
                    {
                        dt_cooperation_platform = ds.Tables[0];
                    }
                }

                dt_word_prefix = DataSource.dt_WordPrefix;
                if (dt_word_prefix == null || dt_word_prefix.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetSynthWordPrefixList());
                    if (ds.Tables.Count > 0)
                    {
                        dt_word_prefix = ds.Tables[0];
                    }
                }

                dt_word_suffix = DataSource.dt_WordSuffix;
                if (dt_word_suffix == null || dt_word_suffix.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetSynthWordSuffixList());
                    if (ds.Tables.Count > 0)
                    {
                        dt_word_suffix = ds.Tables[0];
                    }
                }

                dt_word_title = DataSource.dt_WordTitle;
                if (dt_word_title == null || dt_word_title.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetSynthWordTitleList());
                    if (ds.Tables.Count > 0)
                    {
                        dt_word_title = ds.Tables[0];
                    }
                }

                dt_provinces = DataSource.dt_Provinces;
                if (dt_provinces == null || dt_provinces.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetSynthProvincesList());
                    if (ds.Tables.Count > 0)
                    {
                        dt_provinces = ds.Tables[0];
                    }
                }

                dt_citys = DataSource.dt_Citys;
                if (dt_citys == null || dt_citys.Rows.Count <= 0)
                {
                    DataSet ds = Compression.RetrieveDataSet(web.GetSynthCitysList());
                    if (ds.Tables.Count > 0)
                    {
                        dt_citys = ds.Tables[0];
                    }
                }

                // The keyword table is always fetched, with no cache, for the release-site
                // category that GetDataFromDatabase set.
                DataSet _ds = Compression.RetrieveDataSet(web.GetSynthKeyWordList(StrRelease_Id));
                if (_ds.Tables.Count > 0)
                {
                    dt_key_word = _ds.Tables[0];
                }

                // The flags are reset for each job so ProessData starts clean. Year and week stamp
                // every record.
                isSuccess = false;
                isNull = false;
                iYear = DateTime.Now.Year;
                iWeek = Common.GetWeekOfYear(DateTime.Now);
                ProessData((ManualResetEvent)o);
            }
            catch (Exception ex)
            {
                // Exceptions only reach the console. The finally block then sets the event, so a
                // waiting caller is released on every path.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                ((ManualResetEvent)o).Set();
            }

        }

        /// <summary>
        /// Defaults to 1, and Handle360 sets 2. The value is passed to GetKeyWordMD.
        /// </summary>
        private int searchType = 1;
        /// <summary>
        /// 获取数据表搜索类型
        /// 1：百度
        /// 2：360
        /// 3：搜狗
        /// </summary>
        public int SearchType
        {
            get
            {
                return searchType;
            }
            set
            {
                searchType = value;
            }
        }

        /// <summary>
        /// Claims one keyword job from the service and makes it the only entry in l_KeyWord. It
        /// returns false when no job is available or a required field is empty.
        /// </summary>
        protected bool GetDataFromDatabase()
        {
            try
            {
                //清空以前数据
                di_title.Clear();
                l_KeyWord.Clear();
                BrareLin.seldatroSwy.CloudGrabService web = new BrareLin.seldatroSwy.CloudGrabService();
                BrareLin.seldatroSwy.KeyWordMD md = new BrareLin.seldatroSwy.KeyWordMD();
                //获取关键词及对应信息
                md = web.GetKeyWordMD(searchType, EDITION);
                // Name, site URL, company name and short name must all be non-empty, because
                // Handle360 compares result text and hosts against them.
                if (md != null
                 && !string.IsNullOrEmpty(md.StrName)
                 && !string.IsNullOrEmpty(md.StrSiteUrl)
                 && !string.IsNullOrEmpty(md.StrCompanyName)
                 && !string.IsNullOrEmpty(md.StrCompanyShortName))
                {
                    // A null serial number, release site id or site id makes Trim throw, and the
                    // catch turns that into false.
                    this.StrId = md.StrSerialNumber.Trim();
                    this.StrRelease_Id = md.StrReleaseSiteId.Trim();
                    this.StrSite_Id = md.StrStrSiteId.Trim();
                    // IType takes the job's IIsShort value. Handle360 later stores it in is_short
                    // and passes it to RemoveSearchRelease.
                    this.IType = md.IIsShort;
                    this.l_KeyWord.Add(md);
                    Common.SetLog("EDITION", string.Format("searchType：{0}，EDITION：{1},URL:{2},NAME:{3}", searchType, EDITION, web.Url, md.StrName));

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
