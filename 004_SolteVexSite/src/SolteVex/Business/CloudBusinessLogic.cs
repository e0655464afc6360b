/*
 * Wraps a message-client service in one facade class. Most public methods make one call on the
 * shared `Logics` instance and treat a negative return code or a thrown exception as failure, with
 * the message placed in `erMsg`. XML payloads become `DataTable` or `DataRow` results through
 * `Shove._Convert`. The site-information read also keeps an encrypted local copy of its last good
 * result. In a web host it falls back to that copy for up to seven days when the service reports a
 * code below -1000. Some list reads substitute an empty table with a fixed column set when the XML
 * cannot be converted.
 */
using System;
using System.Data;
using System.Xml;
using Shove;
using System.IO;
using System.Web;
using SolteVex.MessageClient;
using SolteVex.Site.Business;

namespace SolteVex.Business
{
    /// <summary>
    /// The class works through one `Logics` client for its whole life. Every method reads
    /// `_messageLogics` directly, so a single instance can serve any mix of calls in any order
    /// until the reference is cleared by `Dispose` or the finalizer.
    /// </summary>
    public class CloudBusinessLogic : IDisposable
    {
        /// <summary>
        /// This flag is true only when the client was handed in through the second constructor.
        /// `Dispose` checks it before dropping the reference.
        /// </summary>
        private bool _inMessageLogic = false;
        /// <summary>
        /// This is the single client that every method calls. Once it is cleared, calls made inside
        /// a try block report the resulting exception message in `erMsg` and fail. The resource
        /// reads have no try block around their call, so the exception reaches their caller.
        /// </summary>
        private SolteVex.MessageClient.Logics _messageLogics = null;

        #region "错误标记变量"
        /// <summary>
        /// 站点信息错误标记
        /// </summary>
        public static bool IsError_Get_Site_SiteInfo = false;
        #endregion

        /// <summary>
        /// 业务逻辑类构造函数
        /// </summary>
        public CloudBusinessLogic()
        {
            // The class builds its own client keyed with `SitePublicFunction.PublicKey`, the same
            // key that encrypts and decrypts the local site cache. `_inMessageLogic` stays false
            // here.
            _messageLogics = new SolteVex.MessageClient.Logics(SitePublicFunction.PublicKey);
        }

        /// <summary>
        /// 业务逻辑类构造函数
        /// </summary>
        /// <param name="messageLogics">消息业务逻辑类型驱动</param>
        public CloudBusinessLogic(SolteVex.MessageClient.Logics messageLogics)
        {
            // The caller's client is stored as given, so several facades can share one connection.
            _messageLogics = messageLogics;
            // This marks the client as supplied from outside, which is the only case in which
            // `Dispose` clears it.
            _inMessageLogic = true;
        }
        #region "站点管理"

        /// <summary>
        /// 根据站点编号获得站点信息
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>站点信息列表</returns>
        public DataRow Cloud_Get_Site_SiteInfo(long siteId, out string erMsg)
        {
            // `erMsg` is assigned first so the out parameter always holds a value, even on the
            // success paths that never touch it again.
            erMsg = string.Empty;
            // `resoultInt` starts at -1 so a thrown exception leaves a failure code. Because -1 is
            // not below -1000, an exception never triggers the cache fallback.
            string outString = string.Empty; int resoultInt = -1;
            DataTable dt = null;
            // `is_page` is true inside a live request or when the process runs from a `web.config`
            // file; the comparison lowercases the file name first. Both the cache fallback and the
            // cache write happen only when it is true.
            bool is_page = HttpContext.Current != null || AppDomain.CurrentDomain.SetupInformation.ConfigurationFile.ToLower().EndsWith("web.config");
            // The cache path hangs off the application base directory. For example, a base of
            // `D:\site\` gives `D:\site\Config/SiteInfo.txt`.
            string file_path = AppDomain.CurrentDomain.BaseDirectory + "Config/SiteInfo.txt";
            try
            {
                // On success the service fills `outString` with the site XML. It may also write
                // its own message into `erMsg`.
                resoultInt = _messageLogics.get_site_information_by_id(siteId, ref outString, ref erMsg);
            }
            catch (Exception ex)
            {
                // The exception text replaces any service message and is also logged, so the
                // failure stays traceable after `erMsg` is reused.
                erMsg = ex.Message;
                //注册操作日志
                SitePublicFunction.RecordMsg("Cloud_Get_Site_SiteInfo:" + ex.Message);
            }

            // This static flag is shared by every instance and thread, and it reflects only the
            // live service outcome. A later cache hit does not clear it, and the empty-result
            // branch below can set it as well.
            IsError_Get_Site_SiteInfo = resoultInt < 0;

            // The local copy is consulted only in a web host and only for service codes below
            // -1000. For example, -1001 tries the cache, while -1 or -500 go straight to the null
            // return.
            if (is_page && resoultInt < -1000)
            {
                string _xml_local_ = string.Empty;
                try
                {
                    // Read errors are swallowed, and a missing file leaves `_xml_local_` empty, so
                    // the fallback is silently skipped in both cases.
                    if (File.Exists(file_path))
                    {
                        //读取文件
                        _xml_local_ = File.ReadAllText(file_path);
                    }
                }
                catch { }

                // The cache is used only when the service left no error text. A code below -1000
                // that arrives with a message still returns null.
                if (string.IsNullOrEmpty(erMsg) && !string.IsNullOrEmpty(_xml_local_))
                {
                    try
                    {
                        // Decrypts with the public key and utf-8, the reverse of the write further
                        // down. Any decryption or format failure lands in the empty catch and
                        // leaves the failure code in place.
                        string _xml_decode_ = Shove._Security.Encrypt.DecryptSES(_xml_local_, SitePublicFunction.PublicKey, "utf-8");
                        // The separator array repeats the same character, so the split breaks on
                        // every single `'|'` and drops empty pieces. `"xml||||time"` yields
                        // `["xml","time"]`, but a `'|'` inside the XML produces more than two
                        // parts, and then the cache is ignored.
                        string[] _xml_spl_ = _xml_decode_.Split(new char[] { '|', '|', '|', '|' }, StringSplitOptions.RemoveEmptyEntries);
                        if (_xml_spl_.Length == 2)
                        {
                            string _time_ = _xml_spl_[1];
                            DateTime _config_time_ = DateTime.Now;
                            // If the stored time cannot be parsed, the default is the current
                            // time, which then passes the freshness test below.
                            DateTime _execute_time_ = Shove._Convert.StrToDateTime(_time_, _config_time_.ToString());
                            // The copy stays valid for seven days after it was written. A copy
                            // written 6 days 23 hours ago is used, one written 7 days 1 hour ago
                            // is not.
                            if (_execute_time_.AddDays(7.0) >= DateTime.Now)
                            {
                                // A cache hit is dressed up as a service success so the same XML
                                // conversion and row return below run unchanged.
                                erMsg = string.Empty;
                                outString = _xml_spl_[0];
                                resoultInt = 1;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    // A conversion failure records its message and leaves `dt` null, which sends
                    // control to the empty-result branch.
                    dt = Shove._Convert.XMLToDataTable(outString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // Only a table with at least one row counts as site information; the first row is
                // what the caller receives.
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (is_page)
                    {
                        // The cache text is the raw XML, then `"||||"`, then the current time. The
                        // appended time is what the seven-day check reads back later.
                        string _xml_local_ = outString + "||||" + DateTime.Now.ToString();
                        string _xml_localpath_ = string.Empty;
                        try
                        {
                            // `FileInfo` provides both the existence test and the folder name
                            // needed on first use.
                            FileInfo _fileinfo_ = new FileInfo(file_path);
                            if (_fileinfo_.Exists)
                            {
                                _xml_localpath_ = File.ReadAllText(file_path);
                            }
                            else if (!Directory.Exists(_fileinfo_.DirectoryName))
                            {
                                // The `Config` folder is created on the first write, so a fresh
                                // deployment does not need it in place.
                                Directory.CreateDirectory(_fileinfo_.DirectoryName);
                            }

                            // The file content is compared against the new plain text, and the
                            // file is written only when they differ.
                            if (!_xml_localpath_.Equals(_xml_local_))
                            {
                                // The old file is removed and the encrypted text written in its
                                // place. Every IO or encryption error is swallowed, so caching
                                // never changes the row returned to the caller.
                                _fileinfo_.Delete();
                                File.WriteAllText(file_path, Shove._Security.Encrypt.EncryptSES(_xml_local_, SitePublicFunction.PublicKey, "utf-8"));
                            }
                        }
                        catch { }
                    }
                    //返回数据行
                    return dt.Rows[0];
                }
                else
                {
                    // Reached when the service (or cache) reported success but the XML was empty
                    // or did not convert. The shared error flag is raised and the event logged
                    // before the null return.
                    IsError_Get_Site_SiteInfo = true;
                    SitePublicFunction.RecordMsg("Cloud_Get_Site_SiteInfo,数据错误为空");
                }
            }
            // Null means either a negative code with no usable cache or an unusable payload.
            // `erMsg` may still be empty in the latter case if conversion produced an empty table.
            return null;
        }

        #endregion

        #region "用户管理"

        /// <summary>
        /// 获取我能够管理的用户
        /// </summary>
        /// <param name="condition">查询条件语句（1=1）</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="currentPage">当前页码数</param>
        /// <param name="rowCount">返回总记录数</param>
        /// <param name="pageCount">返回总页码数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable Cloud_Get_User_MyFamilyUserList(long siteId, long userId, string condition, int pageSize, ref int currentPage
            , out long rowCount, out int pageCount, out string erMsg)
        {
            // All out values are set up front so every exit path leaves them defined. A failure
            // leaves `rowCount` and `pageCount` at 0.
            erMsg = string.Empty;
            string xmlString = string.Empty;
            int resoultInt = -1;
            pageCount = 0;
            rowCount = 0;

            try
            {
                // The `false` flag is the only argument that differs from
                // `Cloud_Get_User_MyCreateUserList`. `currentPage` goes in once by value as the
                // requested page and once by ref, so the service can write back the page it
                // actually served, along with the totals.
                resoultInt = _messageLogics.get_all_users(userId, false, condition, pageSize, currentPage, ref rowCount, ref pageCount, ref currentPage, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    // On success the XML becomes the page table. A conversion error returns null
                    // with the exception text, while a negative service code returns null with
                    // whatever message the service set.
                    return Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取我能够管理的用户
        /// </summary>
        /// <param name="condition">查询条件语句（1=1）</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="currentPage">当前页码数</param>
        /// <param name="rowCount">返回总记录数</param>
        /// <param name="pageCount">返回总页码数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public DataTable Cloud_Get_User_MyCreateUserList(long siteId, long userId, string condition, int pageSize, ref int currentPage
            , out long rowCount, out int pageCount, out string erMsg)
        {
            erMsg = string.Empty;
            string xmlString = string.Empty;
            int resoultInt = -1;
            pageCount = 0;
            rowCount = 0;

            try
            {
                // This is the same call as the family list, but with the flag set to `true`.
                // Paging values flow back through the same ref parameters.
                resoultInt = _messageLogics.get_all_users(userId, true, condition, pageSize, currentPage, ref rowCount, ref pageCount, ref currentPage, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    return Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// 读取用户信息
        /// </summary>
        /// <param name="userId">用户编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>用户信息</returns>
        public DataRow Cloud_Get_User_UserInformation(long userId, out string erMsg)
        {
            erMsg = string.Empty;
            string xmlString = string.Empty;
            int resoultInt = -1;
            DataTable dt = null;

            try
            {
                // The service writes the user XML into `xmlString`. `Cloud_Get_User_ImpowerList`
                // also relies on this method to build a missing owner row.
                resoultInt = _messageLogics.get_user_information_by_id(userId, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // Only the first row is returned. An empty or unconvertible payload yields null,
                // with `erMsg` set only in the conversion-error case.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //返回数据行
                    return dt.Rows[0];
                }
            }

            return null;
        }
        #endregion

        #region "权限管理"

        /// <summary>
        /// 获得站点有权限的用户
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>有权限的用户列表</returns>
        public DataTable Cloud_Get_User_ImpowerList(long siteId, long ownerId, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            int resoultInt = -1;
            string xmlString = string.Empty;

            try
            {
                // The owner id goes first and the site id second. The returned XML lists the users
                // who hold rights on the site.
                resoultInt = _messageLogics.get_all_users_by_site_using(ownerId, siteId, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // When the XML does not convert, an empty table with the full user schema is built
                // so callers can still bind to it. That schema includes the three computed right
                // columns, and the owner row may still be added below.
                if (dt == null)
                {
                    dt = new DataTable();
                    dt.Columns.Add(new DataColumn("id", Type.GetType("System.Int64")));
                    dt.Columns.Add(new DataColumn("name", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("reality_name", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("register_time", Type.GetType("System.DateTime")));
                    dt.Columns.Add(new DataColumn("is_allow_login", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("login_count", Type.GetType("System.Int32")));
                    dt.Columns.Add(new DataColumn("last_login_time", Type.GetType("System.DateTime")));
                    dt.Columns.Add(new DataColumn("last_login_ip", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("is_online", Type.GetType("System.Boolean")));
                    dt.Columns.Add(new DataColumn("is_actived", Type.GetType("System.Boolean")));
                    dt.Columns.Add(new DataColumn("default_identity", Type.GetType("System.Int32")));
                    dt.Columns.Add(new DataColumn("soft_type", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("soft_owner_id", Type.GetType("System.Int64")));
                    dt.Columns.Add(new DataColumn("soft_user_id", Type.GetType("System.Int64")));
                    dt.Columns.Add(new DataColumn("site_owner_id", Type.GetType("System.Int64")));
                    dt.Columns.Add(new DataColumn("company_name", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("email", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("telephone", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("mobile", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("id_card_number", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("address", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("postcode", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("is_allow_design", Type.GetType("System.Boolean")));
                    dt.Columns.Add(new DataColumn("is_allow_edit_data", Type.GetType("System.Boolean")));
                    dt.Columns.Add(new DataColumn("group_id", Type.GetType("System.Int64")));
                    dt.Columns.Add(new DataColumn("group_name", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("impowerproduct"));
                    dt.Columns.Add(new DataColumn("softpower"));
                    dt.Columns.Add(new DataColumn("sitepower"));
                }
                else
                {
                    // The three computed columns are added without a type, so they hold strings.
                    // The XML must not already carry these names, because adding a duplicate
                    // column name throws out of this method.
                    dt.Columns.Add(new DataColumn("impowerproduct"));
                    dt.Columns.Add(new DataColumn("softpower"));
                    dt.Columns.Add(new DataColumn("sitepower"));
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The ids are compared as text. A row with id `"42"` and `ownerId` 42 gets
                        // "拥有权"; every other row gets "使用权". The XML table must contain an `id`
                        // column for this indexing to work.
                        if (dr["id"].ToString() == ownerId.ToString())
                        {
                            dr["softpower"] = "拥有权";
                        }
                        else
                        {
                            dr["softpower"] = "使用权";
                        }

                        // `default_identity` "1" maps to "软件注册者" and "2" to "软件使用者". Any other
                        // value leaves `sitepower` as `DBNull`.
                        switch (dr["default_identity"].ToString())
                        {
                            case "1":
                                dr["sitepower"] = "软件注册者";
                                break;
                            case "2":
                                dr["sitepower"] = "软件使用者";
                                break;
                            default:
                                break;
                        }
                    }
                    // Accepting the changes marks the filled-in values as original data, so later
                    // change tracking on the table starts clean.
                    dt.AcceptChanges();
                }

                // The owner is listed whenever the owner's record can be read. If the service did
                // not return the owner, a row is built from the owner's own user record.
                DataRow[] drs = dt.Select("Id=" + ownerId);
                if (drs.Length == 0)
                {
                    // If the owner lookup fails, the table is returned without the owner; erMsg
                    // is overwritten by this lookup.
                    DataRow _drInfo = Cloud_Get_User_UserInformation(ownerId, out erMsg);
                    if (_drInfo == null)
                    {
                        return dt;
                    }

                    // Only a handful of owner fields are copied, passed as text so the column type
                    // converts them. The remaining columns of the new row stay `DBNull`.
                    DataRow dr = dt.NewRow();
                    dr["id"] = ownerId;
                    dr["name"] = _drInfo["name"].ToString();
                    dr["register_time"] = _drInfo["register_time"].ToString();
                    dr["softpower"] = "拥有权";
                    // Uses the same identity-to-label mapping as the loop above, so an added owner
                    // row reads like the others.
                    switch (_drInfo["default_identity"].ToString())
                    {
                        case "1":
                            dr["sitepower"] = "软件注册者";
                            break;
                        case "2":
                            dr["sitepower"] = "软件使用者";
                            break;
                        default:
                            break;
                    }
                    dr["login_count"] = _drInfo["login_count"].ToString();
                    dr["last_login_time"] = _drInfo["last_login_time"].ToString();
                    dt.Rows.Add(dr);
                    // Commits the added owner row so it does not show as a pending insert.
                    dt.AcceptChanges();
                }
            }

            // Null is returned only when the service call failed. Every successful call returns a
            // table, even if it is empty.
            return dt;
        }

        #endregion

        #region "用户群组"
        /// <summary>
        /// 获得站点所有的群组
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>群组列表</returns>
        public DataTable Cloud_Get_UserGroup_GroupList(long siteId, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            string xmlString = string.Empty;
            int resoultInt = -1;

            try
            {
                // The service writes every group of the site into `xmlString` as XML.
                resoultInt = _messageLogics.get_all_group_by_site_id(siteId, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // On a conversion failure an empty group table is returned instead of null. The
                // `menber_counts` column name is kept exactly as spelled, since callers bind to it
                // by name.
                if (dt == null)
                {
                    dt = new DataTable();
                    dt.Columns.Add(new DataColumn("id", typeof(long)));
                    dt.Columns.Add(new DataColumn("name", typeof(string)));
                    dt.Columns.Add(new DataColumn("menber_counts", typeof(int)));
                    dt.Columns.Add(new DataColumn("site_id", typeof(long)));
                    dt.Columns.Add(new DataColumn("description", typeof(string)));
                    dt.Columns.Add(new DataColumn("user_id", typeof(long)));
                    dt.Columns.Add(new DataColumn("create_date", typeof(DateTime)));
                    dt.Columns.Add(new DataColumn("site_name", typeof(string)));
                    dt.AcceptChanges();
                }
            }

            return dt;
        }

        /// <summary>
        /// 获得站点指定群组的中的所有用户
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="groupId">群组编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>群组中的所有用户</returns>
        public DataTable Cloud_Get_UserGroup_UserInList(long siteId, long loginUserId, long groupId, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            string xmlString = string.Empty;
            int resoultInt = -1;


            try
            {
                // The first argument is a fixed 1 and the group id follows. `siteId` is not part
                // of this call.
                resoultInt = _messageLogics.get_group_menber_by_site_or_group(1, groupId, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            if (resoultInt >= 0)
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // The fallback schema already includes `addInId`, so both branches hand back the
                // same column set.
                if (dt == null)
                {
                    dt = new DataTable();

                    dt.Columns.Add(new DataColumn("id", typeof(long)));
                    dt.Columns.Add(new DataColumn("name", typeof(string)));
                    dt.Columns.Add(new DataColumn("create_date", typeof(DateTime)));
                    dt.Columns.Add(new DataColumn("login_count", typeof(int)));
                    dt.Columns.Add(new DataColumn("last_login_time", typeof(DateTime)));
                    dt.Columns.Add(new DataColumn("addInId", typeof(long)));
                    dt.AcceptChanges();
                }
                else
                {
                    // `addInId` is typed `long` and stamped with `loginUserId` on every row, tying
                    // each member row to the user who made the request.
                    dt.Columns.Add(new DataColumn("addInId", typeof(long)));
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["addInId"] = loginUserId;
                    }
                    // Commits the stamped values so they are not reported as row modifications.
                    dt.AcceptChanges();
                }
            }

            return dt;
        }
        #endregion

        #region "基础业务"

        /// <summary>
        /// 获取站点模版资源文件路径
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="error_description">异常信息</param>
        /// <returns>模版资源文件</returns>
        public DataTable Cloud_Get_Default_Resource(long siteId, out string error_description)
        {
            string xmlString = string.Empty;
            error_description = string.Empty;

            DataTable dt = null;
            //读取模版文件
            this._messageLogics.eplus_get_resoures_path(siteId, ref xmlString, ref error_description);

            if (string.IsNullOrEmpty(error_description) && !string.IsNullOrEmpty(xmlString))
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    error_description = ex.Message;
                }

                // A payload that converts to an empty table is treated like no payload and returns
                // null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //返回数据行
                    return dt;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取站点模版资源文件路径
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="error_description">异常信息</param>
        /// <returns>模版资源文件</returns>
        public DataTable GetSkinDefaultResources(long siteId, out string error_description)
        {
            string xmlString = string.Empty;
            error_description = string.Empty;

            DataSet dt = null;
            //读取模版文件
            this._messageLogics.eplus_get_resoures_path(siteId, ref xmlString, ref error_description);

            if (string.IsNullOrEmpty(error_description) && !string.IsNullOrEmpty(xmlString))
            {
                try
                {
                    // This method shares its service call with `Cloud_Get_Default_Resource`, but
                    // the XML is loaded as a `DataSet` because it can hold several tables.
                    dt = SitePublicFunction.ConvertXMLToDataSet(xmlString);
                }
                catch (Exception ex)
                {
                    error_description = ex.Message;
                }

                // Only the table named `page` is returned. If the set has tables but none has that
                // name, the indexer yields null.
                if (dt != null && dt.Tables.Count > 0)
                {
                    //返回数据行
                    return dt.Tables["page"];
                }
            }

            return null;
        }

        /// <summary>
        /// 获取站点产品分类
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public DataTable Cloud_Get_Config_ProductType(out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            string xmlString = string.Empty;
            int resoultInt = -1;

            try
            {
                // The service returns the category list as XML with its own column names, which
                // the rename block below maps to the names callers use.
                resoultInt = _messageLogics.get_trade_orders(ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            if (resoultInt >= 0)
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // On a conversion failure an empty table with `Id`, `Name` and `IndustryId` is
                // returned, matching the renamed schema.
                if (dt == null)
                {
                    dt = new DataTable();

                    dt.Columns.Add(new DataColumn("Id", typeof(int)));
                    dt.Columns.Add(new DataColumn("Name", typeof(string)));
                    dt.Columns.Add(new DataColumn("IndustryId", typeof(int)));
                    dt.AcceptChanges();
                }
                else
                {
                    try
                    {
                        // If any of the three source columns is missing, the lookup returns null
                        // and the rename throws. The catch then discards the whole table, partial
                        // renames included, and the method returns null.
                        dt.Columns["order_id"].ColumnName = "Id";
                        dt.Columns["trade_id"].ColumnName = "IndustryId";
                        dt.Columns["name"].ColumnName = "Name";
                        dt.AcceptChanges();
                    }
                    catch
                    {
                        dt = null;
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// 读取用户行业
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>用户行业</returns>
        public DataTable Cloud_Get_Industry(out string erMsg)
        {
            erMsg = string.Empty;
            string xmlString = string.Empty;
            DataTable dt = null;
            // `parentId` 0 and `resetTotalRows` 1 are the fixed inputs for this query.
            // `resetTotalRows` is passed by ref, so the service may overwrite it.
            int parentId = 0;
            long resetTotalRows = 1;
            int resoultInt = -1;

            try
            {
                resoultInt = _messageLogics.get_trade_types(parentId, ref resetTotalRows, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resoultInt >= 0)
            {
                try
                {
                    dt = Shove._Convert.XMLToDataTable(xmlString);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                }

                // A conversion failure returns an empty `Id`/`Name` table instead of null. A
                // failed service call still returns null.
                if (dt == null)
                {
                    dt = new DataTable();
                    dt.Columns.Add(new DataColumn("Id", typeof(int)));
                    dt.Columns.Add(new DataColumn("Name", typeof(string)));
                    dt.AcceptChanges();
                }
            }

            return dt;
        }

        /// <summary>
        /// 获得送牛版本信息
        /// </summary>
        /// <param name="siteId">站点标识</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>用户信息列表</returns>
        public DataTable Cloud_Get_TorneniaVersion(long siteId, out string erMsg)
        {
            erMsg = string.Empty;
            string xmlString = string.Empty;
            int resoultInt = -1;
            // The two-column result table is built before the service call, so every successful
            // return has the same fixed schema.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("site", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("server", Type.GetType("System.String")));

            try
            {
                resoultInt = _messageLogics.eplus_get_site_versions(siteId, ref xmlString, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            // A negative service code returns null at once. The prepared table is discarded.
            if (resoultInt < 0)
            {
                return null;
            }

            // Exactly one row is produced. When the XML is empty it is still added, with both
            // columns left `DBNull`.
            DataRow dr = dt.NewRow();
            if (!string.IsNullOrEmpty(xmlString))
            {
                XmlDocument xmlDoc = new XmlDocument();
                try
                {
                    xmlDoc.LoadXml(xmlString);
                    // These two paths read the site's own version. The second pair reads the
                    // server version from the sibling `version` element.
                    XmlNodeList xnlID = xmlDoc.SelectNodes("/get_site_version/site/version_id");
                    XmlNodeList xnlIN = xmlDoc.SelectNodes("/get_site_version/site/name");
                    if (xnlID.Count > 0 && xnlIN.Count > 0)
                    {
                        // Only the first matching node of each list is used. For example, name
                        // `"Std"` and version_id `"3"` give `"Std,3"`.
                        dr["site"] = xnlIN[0].InnerText + "," + xnlID[0].InnerText;
                    }
                    xnlID = xmlDoc.SelectNodes("/get_site_version/version/version_id");
                    xnlIN = xmlDoc.SelectNodes("/get_site_version/version/name");
                    if (xnlID.Count > 0 && xnlIN.Count > 0)
                    {
                        dr["server"] = xnlIN[0].InnerText + "," + xnlID[0].InnerText;
                    }
                }
                catch (Exception e)
                {
                    // Malformed XML or a bad path returns null with the parser message, even
                    // though the service call succeeded.
                    xmlDoc = null;
                    erMsg = e.Message;
                    return null;
                }

                xmlDoc = null;
            }
            // Adds the filled row and commits it, so the caller gets a one-row table with no
            // pending changes.
            dt.Rows.Add(dr);
            dt.AcceptChanges();
            return dt;
        }
        #endregion

        #region "站点管理"
        /// <summary>
        /// 保存站点的配置
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="siteOwenerId">拥有者编号</param>
        /// <param name="openMemeberservice">是否开放会员服务</param>
        /// <param name="openShoppingCar">是否开放购物车</param>
        /// <param name="openIntegral">是否开放购物积分</param>
        /// <param name="openInnerLetter">是否开放站内信息</param>
        /// <param name="financeMgr">是否开放财务管理服务</param>
        /// <param name="financeReport">是否开放财务报表服务</param>
        /// <param name="visitTotall">是否开放浏览量统计</param>
        /// <param name="cps">是否开放CPS应用</param>
        /// <param name="userGroupLevel">是否开放用户分组与级别</param>
        /// <param name="department">是否开放部门与职员服务</param>
        /// <param name="cashCoupon">是否开放代金券服务</param>
        /// <param name="giftCoupon">是否开放礼品券服务</param>
        /// <param name="messagenotify">是否开放消息提醒</param>
        /// <param name="openOrderservice">是否开放订单</param>
        /// <param name="openCommentservice">是否开放点评</param>
        /// <param name="openPagePassword">是否开放密码保护</param>
        /// <param name="openContentCheck">是否开放内容审核</param>
        /// <param name="openAspxToHtml">是否开放生成静态化</param>
        /// <param name="opendiscount">是否账户折扣</param>
        /// <param name="orderAssistDetail">是否开放订单明细管理</param>
        /// <param name="saleStorage">是否自动扣减库存</param>
        /// <param name="openAdvisory">是否开放客服咨询</param>
        /// <param name="instalment">是否分批交货</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>保存是否成功</returns>
        public bool Cloud_Save_ServiceSet(long siteId, long siteOwenerId, bool openMemeberservice, bool openShoppingCar, bool openIntegral, bool openInnerLetter, bool financeMgr, bool financeReport
            , bool visitTotall, bool cps, bool userGroupLevel, bool department, bool cashCoupon, bool giftCoupon, bool messagenotify, bool openOrderservice, bool openCommentservice, bool openPagePassword
            , bool openContentCheck, bool openAspxToHtml, bool opendiscount, bool orderAssistDetail, bool saleStorage, bool openAdvisory, bool instalment, bool pgDiscount, out string erMsg)
        {
            erMsg = string.Empty;
            try
            {
                // `Convert.ToInt16` turns `true` into 1 and `false` into 0. The flags are passed
                // in the service's positional order, not the parameter order of this method, so
                // any new flag must be placed by position. Only a negative code counts as failure.
                if (_messageLogics.set_site_services(siteOwenerId, siteId, Convert.ToInt16(openMemeberservice), Convert.ToInt16(openOrderservice), Convert.ToInt16(openCommentservice), Convert.ToInt16(openPagePassword), Convert.ToInt16(openContentCheck), Convert.ToInt16(openAspxToHtml), Convert.ToInt16(opendiscount), Convert.ToInt16(orderAssistDetail), Convert.ToInt16(openShoppingCar), Convert.ToInt16(openIntegral), Convert.ToInt16(openInnerLetter), Convert.ToInt16(financeMgr), Convert.ToInt16(financeReport), Convert.ToInt16(visitTotall), Convert.ToInt16(cps), Convert.ToInt16(saleStorage), Convert.ToInt16(userGroupLevel), Convert.ToInt16(department), Convert.ToInt16(openAdvisory), Convert.ToInt16(cashCoupon), Convert.ToInt16(giftCoupon), Convert.ToInt16(instalment), Convert.ToInt16(pgDiscount), Convert.ToInt16(messagenotify), ref erMsg) < 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                // An exception returns false directly with its message, the same outcome as a
                // negative code.
                return false;
            }

            return true;
        }
        #endregion

        #region "用户"
        /// <summary>
        /// 通过自主注册创建软件用户
        /// </summary>
        /// <param name="creatorId">创建者编号</param>
        /// <param name="userName">软件名称</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="userEmail">邮箱地址</param>
        /// <param name="userSex">用户性别</param>
        /// <param name="companyName">公司名称</param>
        /// <param name="userShortCompanyName">公司简称</param>
        /// <param name="createdId">创建者编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>创建软件用户是否成功</returns>
        public bool Cloud_Create_SoftUserByRegister(long creatorId, string userName, string userPassword, string userEmail, bool userSex,
            string companyName, string userShortCompanyName, out long createdId, out string erMsg)
        {
            // `createdId` starts at -1, so a failed or thrown call still leaves a defined id for
            // the caller.
            erMsg = string.Empty;
            createdId = -1;
            int resultInt = -1;

            string userMobile = string.Empty;
            string userTel = string.Empty;
            string userAdress = string.Empty;
            string param3 = string.Empty;
            string param4 = string.Empty;
            try
            {
                // Fields this overload does not collect are sent as empty strings. The sex flag
                // becomes 1 for `true` and 0 for `false`, and on success the service writes the
                // new id into `createdId`.
                resultInt = _messageLogics.create_soft_user(creatorId, userName, userPassword, companyName, userEmail, userMobile, userTel, userSex ? (short)1 : (short)0, userShortCompanyName, userAdress,
                    param4, param3, ref createdId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message.ToString();
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                // Any non-negative code counts as a created user; the new id is read from
                // `createdId`.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 通过自主注册创建软件用户
        /// </summary>
        /// <param name="creatorId">创建者编号</param>
        /// <param name="userName">软件名称</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="mobile">手机号码</param>
        /// <param name="userEmail">邮箱地址</param>
        /// <param name="userSex">用户性别</param>
        /// <param name="companyName">公司名称</param>
        /// <param name="userShortCompanyName">公司简称</param>
        /// <param name="createdId">创建者编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>创建软件用户是否成功</returns>
        public bool Cloud_Create_SoftUserByRegister(long creatorId, string userName, string userPassword, string mobile, string userEmail, bool userSex,
            string companyName, string userShortCompanyName, out long createdId, out string erMsg)
        {
            erMsg = string.Empty;
            createdId = -1;
            int resultInt = -1;

            string param1 = string.Empty;
            string param2 = string.Empty;
            string param4 = string.Empty;
            string param5 = string.Empty;
            try
            {
                // The mobile number is passed in the seventh position, the slot the email-only
                // overload fills with `userTel`. The sixth slot receives an empty string.
                resultInt = _messageLogics.create_soft_user(creatorId, userName, userPassword, companyName, userEmail, param1, mobile, userSex ? (short)1 : (short)0, userShortCompanyName, param2,
                    param4, param5, ref createdId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message.ToString();
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 通过自主注册创建软件用户
        /// </summary>
        /// <param name="creatorId">创建者编号</param>
        /// <param name="userName">软件名称</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="userEmail">邮箱地址</param>
        /// <param name="userSex">用户性别</param>
        /// <param name="companyName">公司名称</param>
        /// <param name="userShortCompanyName">公司简称</param>
        /// <param name="createdId">创建者编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>创建软件用户是否成功</returns>
        public bool Cloud_Create_SoftUserByUser(long creatorId, string userName, string userPassword, string userEmail, bool userSex,
            string companyName, string userShortCompanyName, out long createdId, out string erMsg)
        {
            erMsg = string.Empty;
            createdId = -1;
            int resultInt = -1;

            string userMobile = string.Empty;
            string userTel = string.Empty;
            string userAdress = string.Empty;
            string param3 = string.Empty;
            string param4 = string.Empty;
            try
            {
                // Passes the same arguments as the email-only register variant. Only the public
                // name differs.
                resultInt = _messageLogics.create_soft_user(creatorId, userName, userPassword, companyName, userEmail, userMobile, userTel, userSex ? (short)1 : (short)0, userShortCompanyName, userAdress,
                    param4, param3, ref createdId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 通过自主注册创建软件用户
        /// </summary>
        /// <param name="creatorId">创建者编号</param>
        /// <param name="userName">软件名称</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="mobile">手机号码</param>
        /// <param name="userEmail">邮箱地址</param>
        /// <param name="userSex">用户性别</param>
        /// <param name="companyName">公司名称</param>
        /// <param name="userShortCompanyName">公司简称</param>
        /// <param name="createdId">创建者编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>创建软件用户是否成功</returns>
        public bool Cloud_Create_SoftUserByUser(long creatorId, string userName, string userPassword, string mobile, string userEmail, bool userSex,
            string companyName, string userShortCompanyName, out long createdId, out string erMsg)
        {
            erMsg = string.Empty;
            createdId = -1;
            int resultInt = -1;

            string param1 = string.Empty;
            string param2 = string.Empty;
            string param4 = string.Empty;
            string param5 = string.Empty;
            try
            {
                // Passes the same arguments as the register variant with a mobile, so `mobile`
                // again lands in the seventh position.
                resultInt = _messageLogics.create_soft_user(creatorId, userName, userPassword, companyName, userEmail, param1, mobile, userSex ? (short)1 : (short)0, userShortCompanyName, param2,
                    param4, param5, ref createdId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 保存用户资料
        /// </summary>
        /// <param name="userId">用户编号</param>
        /// <param name="userName">用户昵称</param>
        /// <param name="userSex">用户性别</param>
        /// <param name="userEmail">用户邮箱</param>
        /// <param name="mobile">移动电话</param>
        /// <param name="officePhone">办公电话</param>
        /// <param name="address">联系地址</param>
        /// <param name="faxNumber">传真号码</param>
        /// <param name="postCode">邮政编码</param>
        /// <param name="company_name">公司名称</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>保存是否成功标记</returns>
        public bool Cloud_Save_UserInformation(long userId, string userName, bool userSex, string userEmail, string mobile,
            string officePhone, string address, string faxNumber, string postCode, string company_name, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;
            try
            {
                // Every field is passed through in the service's order, with the sex flag
                // converted to 1 or 0. Success is any non-negative code.
                resultInt = _messageLogics.update_user_information_by_id(userId, userName, userSex ? (short)1 : (short)0, userEmail, mobile, officePhone, address, faxNumber, postCode, company_name, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region "权限"

        /// <summary>
        /// 对用户进行授权操作
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">登陆者编号</param>
        /// <param name="userId">被授权者编号</param>
        /// <param name="sitepower">操作者在此站点的权限</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>对用户进行授权操作是否成功</returns>
        public bool Cloud_Save_ImpowerUser(long siteId, long loginUserId, long userId, BusinessEnum.SitePower sitepower, out string erMsg)
        {
            erMsg = string.Empty;
            sitepower = BusinessEnum.SitePower.使用权;
            int resultInt = -1;

            try
            {
                // The login user, site and target user go in that order, followed by two fixed
                // `true` flags. A negative code or an exception means the grant failed.
                resultInt = _messageLogics.add_site_user(loginUserId, siteId, userId, true, true, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 对用户群组进行授权操作
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">登陆者编号</param>
        /// <param name="groupId">群组编号</param>
        /// <param name="sitepower">操作者在此站点的权限</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>对用户群组进行授权操作是否成功</returns>
        public bool Cloud_Save_ImpowerGroup(long siteId, long loginUserId, long groupId, BusinessEnum.SitePower sitepower, out string erMsg)
        {
            erMsg = string.Empty;
            sitepower = BusinessEnum.SitePower.使用权;
            int resultInt = -1;

            try
            {
                // The group id goes first, with the login user last. A negative code or an
                // exception makes the method return false.
                resultInt = _messageLogics.add_group_in_application_instances(groupId, siteId, loginUserId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion

        #region "群组"

        /// <summary>
        /// 通过群组名称创建群组
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">当前用户编号</param>
        /// <param name="groupName">群组名称</param>
        /// <param name="groupDesciption">群组备注</param>
        /// <param name="sitepower">操作者在此站点的权限</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>添加群组是否成功</returns>
        public long Cloud_Save_CreatePowerGroup(long siteId, long loginUserId, string groupName, string groupDesciption, BusinessEnum.SitePower sitepower, out string erMsg)
        {
            erMsg = string.Empty;
            sitepower = BusinessEnum.SitePower.使用权;
            long group_id = -1;

            try
            {
                // The return code is ignored here. The new id comes only through `group_id`, which
                // stays -1 when the service does not set it or the call throws, so callers test
                // the returned value against -1.
                _messageLogics.create_group_by_userid_and_siteid(loginUserId, siteId, groupName, groupDesciption, ref group_id, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            return group_id;
        }

        /// <summary>
        /// 通过群组标识修改群组
        /// </summary>
        /// <param name="loginUserId">当前用户编号</param>
        /// <param name="groupId">群组编号</param>
        /// <param name="groupName">群组名称</param>
        /// <param name="groupDescription">群组备注</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>修改群组是否成功</returns>
        public bool Cloud_Edit_UpdatePowerGroup(long loginUserId, long groupId, string groupName, string groupDescription, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // The group id comes before the login user in this call. Any non-negative code
                // counts as a successful edit.
                resultInt = _messageLogics.edit_group_information_by_group_id(groupId, loginUserId, groupName, groupDescription, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region "删除"

        /// <summary>
        /// 删除有权限的用户
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">当前操作者编号</param>
        /// <param name="groupId">群组编号</param>
        /// <param name="deleteId">被删除者标识</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>删除授权用户是否成功</returns>
        public bool Cloud_Delete_ImpowerUser(long siteId, long loginUserId, long groupId, long deleteId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;
            try
            {
                // A positive `groupId` means the user is removed from that group rather than from
                // the site. The group method catches its own exceptions and sets `erMsg`.
                if (groupId > 0)
                {
                    //通过群组删除
                    return Cloud_Delete_RemoveUserFromGroup(siteId, loginUserId, groupId, deleteId, out  erMsg);
                }

                // -1 is replaced by 1 before the call; every other id is passed unchanged.
                if (deleteId == -1)
                {
                    deleteId = 1;
                }
                // Removes the user's site rights directly. A negative code or an exception gives
                // false.
                resultInt = _messageLogics.remove_site_user(loginUserId, siteId, deleteId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }
            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        ///  通过群组标识删除群组
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">当前操作者编号</param>
        /// <param name="deleteId">群组标识</param>
        /// <param name="erMsg">错信息</param>
        /// <returns>删除群组是否成功</returns>
        public bool Cloud_Delete_UserGroup(long siteId, long loginUserId, long deleteId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // Only the login user and group id reach the service. Success is any non-negative
                // code.
                resultInt = _messageLogics.delete_group_by_group_id(loginUserId, deleteId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 从群组中移出用户
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">当前操作用户ID</param>
        /// <param name="groupId">群组编号</param>
        /// <param name="removeUserId">被移出者的标识</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>从群组中移出用户是否成功</returns>
        public bool Cloud_Delete_RemoveUserFromGroup(long siteId, long loginUserId, long groupId, long removeUserId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // The argument order here is group, login user, removed user, then site. This
                // differs from the add-to-group call, so keep the two in sync by position when
                // editing.
                resultInt = _messageLogics.delete_user_in_site_group(groupId, loginUserId, removeUserId, siteId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region 站点所有者交回

        /// <summary>
        /// 变更站点所有者，所有者被变更需要取消授权
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">登陆者编号</param>
        /// <param name="oldOwnerId">旧用户编号</param>
        /// <param name="newOwnerId">新用户编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>变更站点所有者是否成功</returns>
        public bool Cloud_Save_ChangeSiteOwner(long siteId, long loginUserId, long oldOwnerId, long newOwnerId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // Transfers ownership from `oldOwnerId` to `newOwnerId` with no extra grant for
                // the previous owner.
                resultInt = _messageLogics.transfer_site_owner(loginUserId, siteId, oldOwnerId, newOwnerId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 变更站点所有者，所有者被变更继续使用权限
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">登陆者编号</param>
        /// <param name="oldOwnerId">旧用户编号</param>
        /// <param name="newOwnerId">新用户编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>变更站点所有者是否成功</returns>
        public bool Cloud_Save_ChangeSiteOwnerKeepUse(long siteId, long loginUserId, long oldOwnerId, long newOwnerId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // Uses a different service operation from `Cloud_Save_ChangeSiteOwner`. Per its
                // summary, it also keeps the previous owner on the site as a user.
                resultInt = _messageLogics.transfer_and_add_user_for_site(loginUserId, siteId, oldOwnerId, newOwnerId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 把用户添加到群组
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">登陆者编号</param>
        /// <param name="groupId">群组编号</param>
        /// <param name="addUserId">被添加者编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>把用户添加到群组是否成功</returns>
        public bool Cloud_Save_AddUserToGroup(long siteId, long loginUserId, long groupId, long addUserId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // The argument order here is site, login user, added user, then group, the reverse
                // of the removal call's group-first order.
                resultInt = _messageLogics.add_user_in_site_group(siteId, loginUserId, addUserId, groupId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                // This returns false directly from the catch. The result is the same as a negative
                // code, but it does not rely on `resultInt` staying -1.
                return false;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region "删除"

        /// <summary>
        /// 删除站点
        /// </summary>
        /// <param name="siteId">站点编号</param>
        /// <param name="loginUserId">登陆者编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>删除站点是否成功</returns>
        public bool Cloud_Delete_DeleteSite(long siteId, long loginUserId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;

            try
            {
                // Any non-negative code counts as a deleted site.
                resultInt = _messageLogics.delete_site(loginUserId, siteId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        
        #region "站点"

        /// <summary>
        /// 保存站点信息
        /// </summary>
        /// <param name="ownerId">站点所有者编号</param>
        /// <param name="siteId">站点编号</param>
        /// <param name="siteName">站点名称</param>
        /// <param name="companyName">站点公司名称</param>
        /// <param name="shortCompanyName">站点公司简称</param>
        /// <param name="domainName">域名</param>
        /// <param name="cityId">城市编号</param>
        /// <param name="provincesId">省编号</param>
        /// <param name="industryId">行业编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>保存站点信息是否成功</returns>
        public bool Colud_Save_SiteInformation(long ownerId, long siteId,
            string siteName, string companyName, string shortCompanyName, string domainName, string mobileDomainName,
            string titlephone, string fax, string postcode, string ipcNumber,
           string address, int industryId, int provincesId, int cityId, int areaId, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;
            try
            {
                // All site fields are passed through in order, with no local validation. An
                // exception returns false with its message.
                resultInt = _messageLogics.edit_site_infomation(ownerId, siteId, siteName, companyName, shortCompanyName,
                     domainName, mobileDomainName, titlephone, fax, postcode, ipcNumber, address, industryId, provincesId, cityId, areaId, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 更改站点的功能模块配置
        /// </summary>
        /// <param name="siteId">站点标识</param>
        /// <param name="ownerId">操作者标识</param>
        /// <param name="siteFunctionVersion">更改站点的功能模块配置编号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>更改站点的功能模块配置是否成功</returns>
        public bool Colud_Save_SiteFunctionVersion(long siteId, long ownerId, int siteFunctionVersion, out string erMsg)
        {
            erMsg = string.Empty;
            int resultInt = -1;
            try
            {
                // The numeric version selector is passed unchanged to the service, owner first.
                resultInt = _messageLogics.eplus_set_site_versions(ownerId, siteId, siteFunctionVersion, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }
            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 验证

        /// <summary>
        /// 发送邮箱验证码
        /// </summary>
        /// <param name="userId">验证者标识</param>
        /// <param name="emailTo">接收邮箱</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>发送邮箱验证码是否成功</returns>
        public bool Cloud_Msg_SendEmailCode(long userId, string emailTo, out string erMsg)
        {
            erMsg = string.Empty;
            // An empty address is rejected locally with a fixed message, without contacting the
            // service.
            if (string.IsNullOrEmpty(emailTo))
            {
                erMsg = "接收邮箱为空";
                return false;
            }

            int resultInt = -1;
            try
            {
                // This only asks the service to send a code. Checking the code is done by
                // `Cloud_Msg_VerifyEmailCode`.
                resultInt = _messageLogics.try_email_only_verify(userId, emailTo, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 发送手机验证码
        /// </summary>
        /// <param name="userId">验证者标识</param>
        /// <param name="mobileTo">接收手机号码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>发送手机验证码是否成功</returns>
        public bool Cloud_Msg_SendMobileCode(long userId, string mobileTo, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(mobileTo))
            {
                erMsg = "手机号码为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // Sends the code to the given mobile number. Success is any non-negative code.
                resultInt = _messageLogics.try_mobile_only_verify(userId, mobileTo, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 校验邮箱验证码
        /// </summary>
        /// <param name="userId">用户编号</param>
        /// <param name="code">验证码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>校验验证码是否成功</returns>
        public bool Cloud_Msg_VerifyEmailCode(long userId, string code, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(code))
            {
                erMsg = "验证码不能为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // Unlike the send methods, only a code of exactly 0 is accepted here. For example,
                // 1 counts as a failed check even though it is not negative.
                resultInt = _messageLogics.email_only_verify(userId, code, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 校验手机验证码
        /// </summary>
        /// <param name="userId">用户编号</param>
        /// <param name="code">验证码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>校验验证码是否成功</returns>
        public bool Cloud_Msg_VerifyMobileCode(long userId, string code, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(code))
            {
                erMsg = "验证码不能为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // Uses the same exact-zero rule as the email check, so any positive code is a
                // mismatch.
                resultInt = _messageLogics.mobile_only_verify(userId, code, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 发送验证邮箱
        /// </summary>
        /// <param name="verifyUserId">验证者标识</param>
        /// <param name="emailTo">接收邮箱</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>发送邮箱验证是否成功</returns>
        public bool Cloud_Msg_SendVerifyEmail(long verifyUserId, string emailTo, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(emailTo))
            {
                erMsg = "邮箱为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // This uses a different service operation from the code-only send above, and the
                // result must be checked with `Cloud_Msg_VerifyEmail`. Any non-negative code
                // counts as sent.
                resultInt = _messageLogics.try_email_verify(verifyUserId, emailTo, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 发送验证手机
        /// </summary>
        /// <param name="verifyUserId">验证者标识</param>
        /// <param name="mobile">接收手机号</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>发送手机验证是否成功</returns>
        public bool Cloud_Msg_SendVerifyMobile(long verifyUserId, string mobile, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(mobile))
            {
                erMsg = "手机为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // This is the mobile counterpart of `Cloud_Msg_SendVerifyEmail`, and it has the
                // same non-negative success rule.
                resultInt = _messageLogics.try_mobile_verify(verifyUserId, mobile, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 验证邮箱
        /// </summary>
        /// <param name="verifyUserId">用户编号</param>
        /// <param name="code">验证码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>校验验证是否成功</returns>
        public bool Cloud_Msg_VerifyEmail(long verifyUserId, string code, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(code))
            {
                erMsg = "验证码不能为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // Only exactly 0 means the email is verified. Any other code returns false, with
                // the service text in `erMsg`.
                resultInt = _messageLogics.email_verify(verifyUserId, code, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 验证手机
        /// </summary>
        /// <param name="verifyUserId">用户编号</param>
        /// <param name="code">验证码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>校验验证是否成功</returns>
        public bool Cloud_Msg_VerifyMobile(long verifyUserId, string code, out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(code))
            {
                erMsg = "验证码不能为空";
                return false;
            }
            int resultInt = -1;

            try
            {
                // Only exactly 0 means the mobile is verified, the same rule as the other three
                // checks.
                resultInt = _messageLogics.mobile_verify(verifyUserId, code, ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = ex.Message;
                return false;
            }

            //返回记录集结果值
            if (resultInt == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region 释放
        /// <summary>
        /// The finalizer clears the client reference regardless of who created it. It does not call
        /// any method on the client.
        /// </summary>
        ~CloudBusinessLogic()
        {
            this._messageLogics = null;
        }

        /// <summary>
        /// `Dispose` does not call anything on the client. It only drops the reference, and only
        /// for a client that was supplied from outside.
        /// </summary>
        public void Dispose()
        {
            // When the class built the client itself, `Dispose` leaves the reference in place and
            // the instance stays usable.
            if (this._inMessageLogic)
            {
                this._messageLogics = null;
            }
        }
        #endregion
    }
}
