/*
 * Keeps the desktop client's settings, such as versions, last login, auto-update and FTP upload
 * options, and persists each change as soon as a property is set. Storage is either the XML file
 * System.config or the SQLite table T_Options, and _isUpdate chooses between them. Init reads
 * T_Options; when it holds a system_server_version_num row everything loads from there, otherwise
 * the XML file is read, its values are copied into T_Options and the object switches to SQLite.
 * GetValue, SetValue and Save route each operation by that flag, and every write also refreshes a
 * verify sum computed by GenVerifySum. Two values instead bypass the flag and are read and written
 * directly in the XML file on every access.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Data;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// Each constructor runs Init immediately, so construction may query SQLite, contact the server
    /// for a version, and throw when neither store holds a usable configuration.
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// Path of the XML configuration; it defaults to System.config in the application base
        /// directory.
        /// </summary>
        private string ConfigFileName;
        /// <summary>
        /// Key mixed into the verify sum. It stays null with the parameterless constructor, and
        /// GenVerifySum treats null as empty.
        /// </summary>
        private string m_Key;

        #region  属性区
        private int _is_auto_open_login = 0;
        /// <summary>
        /// Every persisted property follows this pattern: the setter updates the field and then
        /// calls SetValue with the name shown. In SQLite mode that name is stored with a system_
        /// prefix.
        /// </summary>
        public int is_auto_open_login
        {
            get { return _is_auto_open_login; }
            set
            {
                _is_auto_open_login = value;
                SetValue("is_auto_open_login", value);
            }
        }
        /// <summary>
        /// 是否有更新
        /// </summary>
        private bool _isUpdate = false;
        /// <summary>
        /// Besides flagging an update, this field selects storage: false sends GetValue, SetValue
        /// and Save to the XML document, true sends them to T_Options. The setter assigns the field
        /// before calling SetValue, so the flag itself is written to the store it has just
        /// selected.
        /// </summary>
        public bool isUpdate
        {
            get { return _isUpdate; }
            set
            {
                _isUpdate = value;
                SetValue("isUpdate", value);
            }
        }
        /// <summary>
        /// 是否退出系统
        /// </summary>
        private bool _isClosed = true;
        /// <summary>
        /// Starts true. Init replaces it from system_isClosed, or writes true when that key is
        /// absent.
        /// </summary>
        public bool isClosed
        {
            get { return _isClosed; }
            set
            {
                _isClosed = value;
                SetValue("isClosed", value);
            }
        }
        /// <summary>
        /// 上传文件是否采用文件续传
        /// </summary>
        private short _isFtpAppend = 0;

        /// <summary>
        /// Persisted under isAppend rather than under the property name.
        /// </summary>
        public short IsFtpAppend
        {
            get { return _isFtpAppend; }
            set
            {
                _isFtpAppend = value;
                SetValue("isAppend", value);
            }
        }

        /// <summary>
        /// FTP新建图片是否多线程上传
        /// </summary>
        private bool _isFtpAllow = false;

        public bool IsFtpAllow
        {
            get { return _isFtpAllow; }
            set
            {
                _isFtpAllow = value;
                SetValue("isFtpAllow", value);
            }
        }
        /// <summary>
        /// FTP多线程个数
        /// </summary>
        private int _max_ftp_thread = 1;

        /// <summary>
        /// Starts at 1, and Init also uses 1 when system_max_ftp_thread is absent.
        /// </summary>
        public int Max_Ftp_Thread
        {
            get { return _max_ftp_thread; }
            set
            {
                _max_ftp_thread = value;
                SetValue("max_ftp_thread", value);
            }
        }
        /// <summary>
        /// FTP上传尝试次数
        /// </summary>
        private int _max_ftp_try = 3;

        /// <summary>
        /// Starts at 3, but in SQLite mode Init uses 1 when system_max_ftp_try is absent.
        /// </summary>
        public int Max_Ftp_Try
        {
            get { return _max_ftp_try; }
            set
            {
                _max_ftp_try = value;
                SetValue("max_ftp_try", value);
            }
        }
        private string _version_num = "";
        /// <summary>
        /// IsNewVersion compares this with server_version_num, and GetSiteServerLastVersion sends
        /// it to the server.
        /// </summary>
        public string version_num
        {
            get { return _version_num; }
            set
            {
                _version_num = value;
                SetValue("version_num", value);
            }
        }
        /// <summary>
        /// 服务器最新版本
        /// </summary>
        private string _server_version_num = "";
        public string server_version_num
        {
            get { return _server_version_num; }
            set
            {
                _server_version_num = value;
                SetValue("server_version_num", value);
            }
        }

        /// <summary>
        /// 站点服务器最新的版本
        /// </summary>
        private string _siteServer_version_num = "";
        /// <summary>
        /// Held in memory only. In SQLite mode Init fills it from the server through
        /// GetSiteServerLastVersion.
        /// </summary>
        public string siteServer_version_num
        {
            get { return _siteServer_version_num; }
            set { _siteServer_version_num = value; }
        }

        private string _sp_filename = "";
        public string sp_filename
        {
            get { return _sp_filename; }
            set
            {
                _sp_filename = value;
                SetValue("sp_filename", value);
            }
        }
        /// <summary>
        /// 启动时自动更新软件
        /// </summary>
        private short _is_auto_update = 0;
        public short is_auto_update
        {
            get { return _is_auto_update; }
            set
            {
                _is_auto_update = value;
                SetValue("is_auto_update", value);
            }
        }
        /// <summary>
        /// 软件类型
        /// </summary>
        private short _soft_type = 0;
        public short soft_type
        {
            get { return _soft_type; }
            set
            {
                _soft_type = value;
                SetValue("soft_type", value);
            }
        }
        /// <summary>
        /// 默认主窗口样式  0: 缺省样式 1: MDI样式1（带导航条） 2: MDI样式2（不带导航条）
        /// </summary>
        private short _default_form = 0;
        public short default_form
        {
            get { return _default_form; }
            set
            {
                _default_form = value;
                SetValue("default_form", value);
            }
        }
        /// <summary>
        /// 上次登录用户名
        /// </summary>
        private string _last_login_user = "";
        /// <summary>
        /// When nothing is stored, the getter returns a fixed prompt text instead of an empty
        /// string, and GenVerifySum hashes that text too.
        /// </summary>
        public string last_login_user
        {
            get
            {
                if (string.IsNullOrEmpty(_last_login_user))
                    return "示例平台帐号/手机";
                else
                    return _last_login_user;
            }
            set
            {
                _last_login_user = value;
                SetValue("last_login_user", value);
            }
        }
        /// <summary>
        /// 上次登录使用的密码
        /// </summary>
        private string _last_login_password = "";
        public string last_login_password
        {
            get { return _last_login_password; }
            set
            {
                _last_login_password = value;
                SetValue("last_login_password", value);
            }
        }
        /// <summary>
        /// 登录时自动连接服务器
        /// </summary>
        private int _is_auto_login = 0;
        public int is_auto_login
        {
            get { return _is_auto_login; }
            set
            {
                _is_auto_login = value;
                SetValue("is_auto_login", value);
            }
        }
        /// <summary>
        /// 记录最后一次登录的密码
        /// </summary>
        private short _is_record_password = 0;
        public short is_record_password
        {
            get { return _is_record_password; }
            set
            {
                _is_record_password = value;
                SetValue("is_record_password", value);
            }
        }
        private short _login_status = 0;
        /// <summary>
        /// In SQLite mode Init writes 0 when system_login_status is absent.
        /// </summary>
        public short login_status
        {
            get { return _login_status; }
            set
            {
                _login_status = value;
                SetValue("login_status", value);
            }
        }

        private int _is_auto_open_update = 0;
        /// <summary>
        /// Bypasses _isUpdate. The getter re-reads the XML file on every access through
        /// getWindowValue, and the setter writes the file at once through SetWindowValue. The value
        /// reads 0 when the file or element is missing.
        /// </summary>
        public int is_auto_open_update
        {
            get
            {
                _is_auto_open_update = getWindowValue("is_auto_open_update");
                return _is_auto_open_update;
            }
            set
            {
                _is_auto_open_update = value;
                SetWindowValue("is_auto_open_update", _is_auto_open_update.ToString());
            }
        }

        private int _is_update_remind = 0;
        /// <summary>
        /// Uses the same direct file storage as is_auto_open_update.
        /// </summary>
        public int is_update_remind
        {
            get
            {
                _is_update_remind = getWindowValue("is_update_remind");
                return _is_update_remind;
            }
            set
            {
                _is_update_remind = value;
                SetWindowValue("is_update_remind", _is_update_remind.ToString());
            }
        }

        /// <summary>
        /// 保存桌面具有是否可以升级或者全新安装状态
        /// </summary>
        private string _client_server_version_num = string.Empty;
        /// <summary>
        /// Falls back to the server version while no separate value has been set; it is held in
        /// memory only.
        /// </summary>
        public string client_server_version_num
        {
            get { return string.IsNullOrEmpty(_client_server_version_num) ? _server_version_num : _client_server_version_num; }
            set { _client_server_version_num = value; }
        }

        /// <summary>
        /// Reloads the configuration file, replaces the first matching element's text and saves
        /// immediately. It does nothing when the file or the element is absent. It also reassigns
        /// the shared xmldoc, so a later Save writes this freshly loaded document.
        /// </summary>
        private void SetWindowValue(string key, string value)
        {
            if (System.IO.File.Exists(ConfigFileName) == true)
            {
                xmldoc = new System.Xml.XmlDocument();

                xmldoc.Load(ConfigFileName);

                System.Xml.XmlNodeList xmlnode;
                xmlnode = xmldoc.GetElementsByTagName(key);
                if (xmlnode.Count == 0)
                {
                    return;
                }
                xmlnode[0].InnerText = value.ToString();
                xmldoc.Save(ConfigFileName);
            }
        }

        /// <summary>
        /// Reloads the file on each call and returns the first matching element as an int. A
        /// missing file or element, or empty text, gives 0, while non-numeric text makes
        /// Convert.ToInt32 throw. Like SetWindowValue, it replaces the shared xmldoc.
        /// </summary>
        private int getWindowValue(string key)
        {
            int result = 0;

            if (System.IO.File.Exists(ConfigFileName) == true)
            {
                xmldoc = new System.Xml.XmlDocument();

                xmldoc.Load(ConfigFileName);

                System.Xml.XmlNodeList xmlnode;
                xmlnode = xmldoc.GetElementsByTagName(key);
                if (xmlnode.Count > 0)
                {
                    result = string.IsNullOrEmpty(xmlnode[0].InnerText) ? 0 : Convert.ToInt32(xmlnode[0].InnerText);
                }
            }

            return result;
        }

        /// <summary>
        /// 客户端是否显示站点设计模块
        /// </summary>
        private short _client_desk_site_design = 0;
        /// <summary>
        /// Init sets these three display flags through their properties, so each value it reads or
        /// defaults is also written back through SetValue.
        /// </summary>
        public short client_desk_site_design
        {
            get { return _client_desk_site_design; }
            set
            {
                _client_desk_site_design = value;
                SetValue("client_desk_site_design", value);
            }
        }

        /// <summary>
        /// 客户端是否显示站点分析模块
        /// </summary>
        private short _client_desk_analysis = 0;
        public short client_desk_analysis
        {
            get { return _client_desk_analysis; }
            set
            {
                _client_desk_analysis = value;
                SetValue("client_desk_analysis", value);
            }
        }

        /// <summary>
        /// 客户端是否显示站点管理模块
        /// </summary>
        private short _client_desk_site_manage = 0;
        public short client_desk_site_manage
        {
            get { return _client_desk_site_manage; }
            set
            {
                _client_desk_site_manage = value;
                SetValue("client_desk_site_manage", value);
            }
        }

        private bool _is_web_login = false;
        /// <summary>
        /// The web-login flag and its parameters are held in memory only and never persisted.
        /// </summary>
        public bool Is_Web_Login
        {
            get { return _is_web_login; }
            set { _is_web_login = value; }
        }
        private string _web_login_parames = string.Empty;
        public string Web_Login_Parames
        {
            get { return _web_login_parames; }
            set { _web_login_parames = value; }
        }
        #endregion

        /// <summary>
        /// The loaded XML configuration, used while _isUpdate is false. It stays null until Init or
        /// one of the window-value helpers loads the file.
        /// </summary>
        System.Xml.XmlDocument xmldoc = null;

        /// <summary>
        /// Every constructor sets the file path, optionally the key, and then runs Init, so any
        /// exception from Init escapes the constructor.
        /// </summary>
        public SystemConfig()
        {
            ConfigFileName = AppDomain.CurrentDomain.BaseDirectory + "System.config";
            Init();
        }

        public SystemConfig(string key)
        {
            ConfigFileName = AppDomain.CurrentDomain.BaseDirectory + "System.config";
            m_Key = key;
            Init();
        }

        /// <summary>
        /// Lets the caller use a configuration file other than System.config in the base directory.
        /// </summary>
        public SystemConfig(string FileName ,string key)
        {
            ConfigFileName = FileName;
            m_Key = key;
            Init();
        }

        /// <summary>
        /// Asks the server for the latest version after _version_num, through a new Logics built
        /// with MessageClientFunction.m_Key rather than this instance's key. It returns the version
        /// text, which stays empty when nothing is returned. A negative result sets erMsg, while an
        /// exception is only logged and leaves erMsg empty.
        /// </summary>
        public string GetSiteServerLastVersion(out string erMsg)
        {
            string version = "";
            erMsg = "";
            string updateContent = "";
            string updateTime = "";

            try
            {
                Logics MClient = new Logics(MessageClientFunction.m_Key);

                int rtn = MClient.get_update_information_db(_version_num, ref  version, ref updateContent, ref updateTime);

                if (rtn < 0)
                {
                    erMsg = "获取版本失败!";
                }
            }
            catch (Exception ex)
            {
                new Shove._IO.Log("Error").Write(ex.ToString());
            }

            return version;
        }

        /// <summary>
        /// Chooses and loads the storage. Exactly one system_server_version_num row in T_Options
        /// means SQLite mode. A failed query or any other row count falls back to migrating from
        /// the XML file.
        /// </summary>
        private void Init()
        {

            DataTable dTable = null;

            string sql = "";

            string erMsg = string.Empty; ;

            try
            {
                // Rows with an empty key are skipped. A query exception is only logged and leaves
                // dTable null.
                sql = "select [key],value from T_Options where [key] != ''";

                dTable = SQLiteHelper.GetDataTable(sql);

            }
            catch (Exception err)
            {
                new Shove._IO.Log("Error").Write("SystemConfig init failed!" + err.Message);
            }

            if (dTable != null && dTable.Select("[key]='system_server_version_num'").Length == 1)
            {
                // Set through the property so the flag is also stored; the field changes first, so
                // that write goes to T_Options.
                isUpdate = true;
                try
                {
                    // These keys are required. A missing row makes Select return an empty array
                    // and the [0] index throw, and a non-numeric value makes Convert throw. In
                    // either case the catch below replaces the error with a generic
                    // invalid-configuration exception.
                    this._version_num = dTable.Select("key='system_version_num'")[0]["value"].ToString();
                    this._server_version_num = dTable.Select("key='system_server_version_num'")[0]["value"].ToString();
                    // An empty stored sp_filename is kept in memory as a single space.
                    this._sp_filename = dTable.Select("key='system_sp_filename'")[0]["value"].ToString() == "" ? " " : dTable.Select("key='system_sp_filename'")[0]["value"].ToString();
                    this._is_auto_update = Convert.ToInt16(dTable.Select("key='system_is_auto_update'")[0]["value"].ToString());
                    this._soft_type = Convert.ToInt16(dTable.Select("key='system_soft_type'")[0]["value"].ToString());
                    this._default_form = Convert.ToInt16(dTable.Select("key='system_default_form'")[0]["value"].ToString());
                    this._last_login_user = dTable.Select("key='system_last_login_user'")[0]["value"].ToString();
                    this._last_login_password = dTable.Select("key='system_last_login_password'")[0]["value"].ToString();
                    this._is_auto_login = Convert.ToInt16(dTable.Select("key='system_is_auto_login'")[0]["value"].ToString());
                    this._is_record_password = Convert.ToInt16(dTable.Select("key='system_is_record_password'")[0]["value"].ToString());
                    // Loading in this mode includes a server request, so the constructor's cost
                    // depends on that call.
                    this._siteServer_version_num = GetSiteServerLastVersion(out erMsg);
                    // The keys from here on are optional: when one is absent a default is written
                    // through SetValue and used in memory, otherwise the stored value is
                    // converted.
                    if (dTable.Select("key='system_login_status'").Length == 0)
                    {
                        SetValue("login_status", 0);
                        this._login_status = 0;
                    }
                    else
                    {
                        this._login_status = Convert.ToInt16(dTable.Select("key='system_login_status'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_isClosed'").Length == 0)
                    {
                        SetValue("isClosed", true);
                        this._isClosed = true;
                    }
                    else
                    {
                        this._isClosed = Convert.ToBoolean(dTable.Select("key='system_isClosed'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_isAppend'").Length == 0)
                    {
                        SetValue("system_isAppend", 0);
                        this._isFtpAppend = 0;
                    }
                    else
                    {
                        this._isFtpAppend = Convert.ToInt16(dTable.Select("key='system_isAppend'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_isFtpAllow'").Length == 0)
                    {
                        SetValue("system_isFtpAllow", true);
                        this._isFtpAllow = true;
                    }
                    else
                    {
                        this._isFtpAllow = Convert.ToBoolean(dTable.Select("key='system_isFtpAllow'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_max_ftp_thread'").Length == 0)
                    {
                        SetValue("system_max_ftp_thread", 1);
                        this._max_ftp_thread = 1;
                    }
                    else
                    {
                        this._max_ftp_thread = Convert.ToInt16(dTable.Select("key='system_max_ftp_thread'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_max_ftp_try'").Length == 0)
                    {
                        SetValue("system_max_ftp_try", 1);
                        this._max_ftp_try = 1;
                    }
                    else
                    {
                        this._max_ftp_try = Convert.ToInt16(dTable.Select("key='system_max_ftp_try'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_client_desk_site_design'").Length == 0)
                    {
                        SetValue("client_desk_site_design", 1);
                        this.client_desk_site_design = 1;
                    }
                    else
                    {
                        this.client_desk_site_design = Convert.ToInt16(dTable.Select("key='system_client_desk_site_design'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_client_desk_analysis'").Length == 0)
                    {
                        SetValue("client_desk_analysis", 1);
                        this.client_desk_analysis = 1;
                    }
                    else
                    {
                        this.client_desk_analysis = Convert.ToInt16(dTable.Select("key='system_client_desk_analysis'")[0]["value"]);
                    }
                    if (dTable.Select("key='system_client_desk_site_manage'").Length == 0)
                    {
                        SetValue("client_desk_site_manage", 1);
                        this.client_desk_site_manage = 1;
                    }
                    else
                    {
                        this.client_desk_site_manage = Convert.ToInt16(dTable.Select("key='system_client_desk_site_manage'")[0]["value"]);
                    }
                    // Confirms SQLite mode at the end of loading.
                    this._isUpdate = true;

                }
                catch
                {
                    throw new Exception("无效的系统配置。请与系统开发商联系。");
                }
            }
            else
            {
                // Migration path: without a usable T_Options the XML file must exist, otherwise
                // construction fails with a missing-file exception.
                if (System.IO.File.Exists(ConfigFileName) == true)
                {

                    xmldoc = new System.Xml.XmlDocument();

                    xmldoc.Load(ConfigFileName);

                    // GetValue reads from xmldoc here because _isUpdate is still false. Missing
                    // elements yield empty strings or 0.
                    this._version_num = GetValue<string>("version_num");
                    this._server_version_num = GetValue<string>("server_version_num");
                    this._sp_filename = GetValue<string>("sp_filename");
                    this._is_auto_update = GetValue<short>("is_auto_update");
                    this._soft_type = GetValue<short>("soft_type");
                    this._default_form = GetValue<short>("default_form");
                    this._last_login_user = GetValue<string>("last_login_user");
                    this._last_login_password = GetValue<string>("last_login_password");
                    this._is_auto_login = GetValue<short>("is_auto_login");
                    this._is_record_password = GetValue<short>("is_record_password");

                    // Each statement inserts a system_-prefixed row only when none exists yet, so
                    // values already in T_Options are kept. String values pass through SqlEscape,
                    // and numbers are formatted directly.
                    sql = string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "version_num", SqlEscape(version_num));
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "server_version_num", SqlEscape(server_version_num));
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "sp_filename", SqlEscape(sp_filename));
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "is_auto_update", is_auto_update);
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "soft_type", soft_type);
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "default_form", default_form);
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "last_login_user", SqlEscape(last_login_user));
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "last_login_password", SqlEscape(last_login_password));
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "is_auto_login", is_auto_login);
                    sql += string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "is_record_password", is_record_password);
                    SQLiteHelper.ExecuteScalar(sql);
                    // Rebuilds T_Options as a new table with an autoincrement Id, a required
                    // 50-character Key and a nullable VALUE. It copies every key and value across,
                    // drops the old table and renames the new one in its place.
                    sql = "CREATE TABLE T_Options_T("
                            + "	[Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,"
                            + "	[Key] NVARCHAR(50)  NOT NULL,"
                            + "	VALUE  NVARCHAR (50) NULL "
                            + ");"

                            + "INSERT INTO t_options_T (\"key\",\"value\") SELECT \"key\",\"value\" from T_Options;"
                            + "drop TABLE T_Options;"
                            + "ALTER TABLE T_Options_T RENAME TO T_Options;";

                    SQLiteHelper.ExecuteScalar(sql);

                    // From here on GetValue, SetValue and Save use SQLite.
                    this._isUpdate = true;
                }
                else
                {
                    throw new Exception("系统配置文件丢失。请与系统开发商联系。");
                }
            }
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled so the value fits inside a
        /// quoted SQL literal; for example, it's becomes it''s.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Reads a raw value from the store selected by _isUpdate, then converts it to T. In SQLite
        /// mode the key is matched exactly as given, with no system_ prefix added. A string is
        /// returned as read, and long and short fall back to 0 when parsing fails. bool falls back
        /// to true, so an empty value reads as true, and any other T, including int, returns its
        /// default.
        /// </summary>
        private T GetValue<T>(string key)
        {
            string result = "";
            if (isUpdate == false)
            {
                System.Xml.XmlNodeList xmlnode;
                xmlnode = xmldoc.GetElementsByTagName(key);
                if (xmlnode.Count > 0)
                {
                    result = string.IsNullOrEmpty(xmlnode[0].InnerText) ? "" : xmlnode[0].InnerText;
                }
            }
            else
            {
                string sql = "select value from t_options where key='" + SqlEscape(key) + "'";
                System.Data.DataTable dtm = SQLiteHelper.GetDataTable(sql);
                if (dtm.Rows.Count > 0)
                {
                    result = dtm.Rows[0]["value"].ToString();
                }
            }
            T val = default(T);

            //判定返回类型信息进行转换
            if (typeof(T) == typeof(string))
            {
                val = (T)(object)(result);
            }
            else if (typeof(T) == typeof(long))
            {

                long res;

                if (!long.TryParse(result, out res))
                {
                    res = 0;
                }

                val = (T)(object)(res);
            }
            else if (typeof(T) == typeof(short))
            {
                short res;

                if (!short.TryParse(result, out res))
                {
                    res = 0;
                }

                val = (T)(object)(res);

            }
            else if (typeof(T) == typeof(bool))
            {
                bool res;

                if (!bool.TryParse(result, out res))
                {
                    res = true;
                }

                val = (T)(object)res;
            }

            return val;
        }

        /// <summary>
        /// 设置配置值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool SetValue(string key, object value)
        {
            // XML mode edits only the first element named key and returns false when there is
            // none; the change stays in memory until Save. Every successful edit recomputes the
            // verify_sum element, and a file without that element is treated as damaged and
            // throws.
            if (isUpdate == false)
            {
                System.Xml.XmlNodeList xmlnode;
                xmlnode = xmldoc.GetElementsByTagName(key);
                if (xmlnode.Count == 0)
                {
                    return false;
                }
                xmlnode[0].InnerText = value.ToString();

                xmlnode = xmldoc.GetElementsByTagName("verify_sum");
                if (xmlnode.Count == 0)
                {
                    throw new Exception("配置文件损坏，请与系统开发商联系。");
                }
                xmlnode[0].InnerText = GenVerifySum();
            }
            else
            {
                // SQLite mode stores the key with a system_ prefix. It inserts the row first when
                // it is missing and then updates it, so the result is the same whether or not the
                // row existed.
                string sql = string.Format("select * from T_Options where key='system_{0}'", key);

                if (SQLiteHelper.GetDataTable(sql).Rows.Count == 0)
                {
                    sql = string.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}'", key, SqlEscape(value));
                    SQLiteHelper.ExecuteNonQuery(sql);
                }

                sql = string.Format("UPDATE T_Options SET VALUE='{1}' where key ='system_{0}';", key, SqlEscape(value));
                SQLiteHelper.ExecuteScalar(sql);

                // The verify sum is refreshed after the value because GenVerifySum reads the
                // current properties. This UPDATE only changes a system_verify_sum row that
                // already exists.
                sql = string.Format("UPDATE T_Options SET VALUE='{1}' where key ='system_{0}'", "verify_sum", GenVerifySum());
                SQLiteHelper.ExecuteScalar(sql);
            }
            // Returns true in SQLite mode, and in XML mode whenever the element was found.
            return true;
        }

        /// <summary>
        /// 保存修改
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Only XML mode needs saving. SQLite writes already happened in SetValue, so in that
            // mode this returns true without doing anything.
            if (isUpdate == false)
            {
                this.xmldoc.Save(ConfigFileName);
            }
            return true;
        }

        /// <summary>
        /// 判断是否有新版本
        /// </summary>
        /// <returns></returns>
        public bool IsNewVersion()
        {
            // Compares the second comma-separated part of each version as an integer; for 1,25
            // against 1,30 it compares 25 with 30 and returns true. Split always returns at least
            // one element, so a version without a comma makes index 1 throw. Any parse or index
            // error therefore returns false.
            try
            {
                int ver1, ver2 = 0;
                ver1 = (version_num.Split(',').Length > 0) ? Convert.ToInt32(version_num.Split(',')[1]) : 0;
                ver2 = (server_version_num.Split(',').Length > 0) ? Convert.ToInt32(server_version_num.Split(',')[1]) : 0;

                if (ver2 > ver1)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// 签名加密计算
        /// </summary>
        /// <returns></returns>
        private string GenVerifySum()
        {

            // The sum covers the main persisted settings in a fixed order, as trimmed strings and
            // decimal numbers, followed by the constructor key or an empty string. Changing the
            // order or the fields changes every stored sum.
            string input = version_num.Trim() +
                server_version_num.Trim() +
                sp_filename.Trim() +
                is_auto_update.ToString() +
                soft_type.ToString() +
                default_form.ToString() +
                last_login_user.Trim() +
                last_login_password.Trim() +
                is_auto_login.ToString() +
                is_record_password.ToString() +
                (m_Key ?? string.Empty).Trim();
            // The MD5 comes from Shove, with MessageClientFunction.encode_Server as its second
            // argument.
            return Shove._Security.Encrypt.MD5(
                input, MessageClientFunction.encode_Server);
        }
    }

    /// <summary>
    /// Simple holder for an IP address and a port.
    /// </summary>
    internal class mcTcpParam
    {
        public string ip;
        public int port;
    }
}
