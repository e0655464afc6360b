/*
 * Keeps the client's system settings and persists each one as it is set, in one of two stores
 * chosen during construction. Init first reads the T_Options table through SQLiteHelper. If the
 * table holds exactly one system_server_version_num row, values are loaded from it and later
 * writes go to table rows prefixed "system_". Otherwise the XML config file is loaded, its values
 * are copied into the table for any missing keys, the table is rebuilt and the object switches to
 * table mode. Each persisted setter updates its backing field before calling SetValue, so the
 * verify_sum checksum from GenVerifySum includes the new value. A separate group of properties
 * reads and writes the XML file directly on every access, whichever store is active.
 */
using SolteVex.MessageClient;
using System;
using System.Security.Cryptography;
using System.IO;

namespace SolteVex.PublicClass
{
    public class SystemConfig
    {
        /// <summary>
        /// Path of the XML config file, used by the XML branch of Init and by the direct file
        /// helpers.
        /// </summary>
        private string ConfigFileName;
        /// <summary>
        /// Appended last to the checksum input in GenVerifySum, so the same settings give a
        /// different verify_sum for a different key.
        /// </summary>
        private string m_Key;
        /// <summary>
        /// Document that SetValue edits in XML mode and that Save writes out; each direct file
        /// helper replaces it with a freshly loaded copy of the file.
        /// </summary>
        private System.Xml.XmlDocument xmldoc;
        /// <summary>
        /// False means the XML document is the store and true means the T_Options table. GetValue
        /// tests the property and SetValue tests this field.
        /// </summary>
        private bool _isUpdate;     //是否已更新到数据库方式
        /// <summary>
        /// Defaults to true, and Init also writes true when the table has no isClosed row.
        /// </summary>
        private bool _isClosed = true;
        private Int16 _isFtpAppend;
        private Boolean _isFtpAllow;
        /// <summary>
        /// These defaults apply until Init loads stored values or writes a default for a missing
        /// row.
        /// </summary>
        private Int32 _max_ftp_thread = 1;
        private Int32 _max_ftp_try = 3;

        public bool isUpdate
        {
            get
            {
                return _isUpdate;
            }
            // The field changes before SetValue runs, so assigning true already takes the table
            // branch and stores system_isUpdate.
            set
            {
                _isUpdate = value;
                this.SetValue<bool>("isUpdate", value);
            }
        }

        public bool isClosed
        {
            get
            {
                return _isClosed;
            }
            set
            {
                _isClosed = value;
                this.SetValue<bool>("isClosed", value);
            }
        }

        public Int16 IsFtpAppend
        {
            get
            {
                return _isFtpAppend;
            }
            set
            {
                _isFtpAppend = value;
                // Stored under the key "isAppend", so in table mode its row is system_isAppend,
                // which is the row Init reads.
                this.SetValue<Int16>("isAppend", value);
            }
        }

        public Boolean IsFtpAllow
        {
            get
            {
                return _isFtpAllow;
            }
            set
            {
                _isFtpAllow = value;
                this.SetValue<bool>("isFtpAllow", value);
            }
        }

        public Int32 Max_Ftp_Thread
        {
            get
            {
                return _max_ftp_thread;
            }
            set
            {
                _max_ftp_thread = value;
                this.SetValue<Int32>("max_ftp_thread", value);
            }
        }

        public Int32 Max_Ftp_Try
        {
            get
            {
                return _max_ftp_try;
            }
            set
            {
                _max_ftp_try = value;
                this.SetValue<Int32>("max_ftp_try", value);
            }
        }

        #region 属性
        private string _version_num = "";
        public string version_num
        {
            get
            {
                return _version_num;
            }
            set
            {
                _version_num = value;
                this.SetValue<string>("version_num", value);
            }
        }

        private string _server_version_num = "";
        public string server_version_num
        {
            get
            {
                return _server_version_num;
            }
            set
            {
                _server_version_num = value;
                this.SetValue<string>("server_version_num", value);
            }
        }

        /// <summary>
        /// Kept in memory only: it is never written to either store and is not part of the
        /// checksum.
        /// </summary>
        private string _siteServer_version_num = "";

        public string siteServer_version_num
        {
            get { return _siteServer_version_num; }
            set { _siteServer_version_num = value; }
        }

        private string _sp_filename = "";
        public string sp_filename
        {
            get
            {
                return _sp_filename;
            }
            set
            {
                _sp_filename = value;
                this.SetValue<string>("sp_filename", value);
            }
        }

        private Int16 _is_auto_update;
        public Int16 is_auto_update
        {
            get
            {
                return _is_auto_update;
            }
            set
            {
                _is_auto_update = value;
                this.SetValue<Int16>("is_auto_update", value);
            }
        }
        private Int16 _soft_type;
        public Int16 soft_type
        {
            get
            {
                return _soft_type;
            }
            set
            {
                _soft_type = value;
                this.SetValue<Int16>("soft_type", value);
            }
        }

        private Int16 _default_form;
        public Int16 default_form
        {
            get
            {
                return _default_form;
            }
            set
            {
                _default_form = value;
                this.SetValue<Int16>("default_form", value);
            }
        }

        private string _last_login_user = "";
        public string last_login_user
        {
            get
            {
                // Returns placeholder prompt text when no user is stored. GenVerifySum and the
                // migration inserts in Init go through this getter, so they see that text rather
                // than an empty string.
                if (System.String.IsNullOrEmpty(_last_login_user))
                {
                    return "蓝鲸帐号/手机";
                }
                else
                {
                    return _last_login_user;
                }
                
            }
            set
            {
                _last_login_user = value;
                this.SetValue<string>("last_login_user", value);
            }
        }

        private string _last_login_password = "";
        public string last_login_password
        {
            get
            {
                return _last_login_password;
            }
            set
            {
                _last_login_password = value;
                this.SetValue<string>("last_login_password", value);
            }
        }


        private Int16 _is_auto_login;
        public Int16 is_auto_login
        {
            get
            {
                return _is_auto_login;
            }
            set
            {
                _is_auto_login = value;
                this.SetValue<Int16>("is_auto_login", value);
            }
        }

        private Int32 _is_auto_open_login;
        public Int32 is_auto_open_login
        {
            get
            {
                // Read straight from the XML file on every get, whichever store is active. A
                // missing file or element gives 0.
                _is_auto_open_login = this.getWindowValue("is_auto_open_login");
                return _is_auto_open_login;
            }
            set
            {
                _is_auto_open_login = value;
                this.SetWindowValue("is_auto_open_login", _is_auto_open_login.ToString());
            }
        }

        private int _currentVersion = 1;
        public Int32 CurrentVersion  
        {
            get
            {
                // Read only, taken from the version_regnum element of the file each time, and 0
                // when absent.
                _currentVersion = this.getWindowValue("version_regnum");
                return _currentVersion;
            }
        }

        private string _displayVersion = "V4.2.6";
        public string DisplayVersion
        {
            get
            {
                // The default is overwritten on each read. Element text "4.3.0,430" gives
                // "V4.3.0", and a missing file or element gives an empty string, not "V4.2.6".
                _displayVersion = this.getWindowValueToString("server_version_num");
                if (!System.String.IsNullOrEmpty(_displayVersion))
                {
                    _displayVersion = "V" + _displayVersion.Split(',')[0];
                }   
                return _displayVersion;
            }
        }

        private Int32 _is_auto_open_update;
        public Int32 is_auto_open_update
        {
            get
            {
                _is_auto_open_update = this.getWindowValue("is_auto_open_update");
                return _is_auto_open_update;
            }
            set
            {
                _is_auto_open_update = value;
                this.SetWindowValue("is_auto_open_update", _is_auto_open_update.ToString());
            }
        }

        private Int32 _is_update_remind;
        /// <summary>
        /// 更新是否提醒  1-提醒
        /// </summary>
        public Int32 is_update_remind
        {
            get
            {
                _is_update_remind = this.getWindowValue("is_update_remind");
                return _is_update_remind;
            }
            set
            {
                _is_update_remind = value;
                this.SetWindowValue("is_update_remind", _is_update_remind.ToString());
            }
        }

        private string _client_server_version_num = string.Empty;
        public string client_server_version_num
        {
            get
            {
                // Reads the server_version_num element from the file on every get, and falls back
                // to the in-memory server_version_num when that element is missing or empty.
                _client_server_version_num = this.getWindowValueToString("server_version_num");
                if (System.String.IsNullOrEmpty(_client_server_version_num))
                {
                    _client_server_version_num = server_version_num;
                }
                return _client_server_version_num;
            }
            set
            {
                _client_server_version_num = value;
            }
        }

        /// <summary>
        /// Reloads the file, sets the first element with this tag name and saves the whole file at
        /// once. It does nothing when the file or element is missing, and it replaces xmldoc with
        /// the reloaded copy.
        /// </summary>
        private void SetWindowValue(string key, string value)
        {
            if (File.Exists(ConfigFileName))
            {
                xmldoc = new System.Xml.XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(ConfigFileName);
                System.Xml.XmlNodeList list = xmldoc.GetElementsByTagName(key);
                if (list.Count == 0)
                {
                    return;
                }
                list[0].InnerText = value.ToString();

                xmldoc.Save(ConfigFileName);
            }
        }

        private Int32 getWindowValue(string key)
        {
            int value = 0;
            if (File.Exists(ConfigFileName))
            {
                xmldoc = new System.Xml.XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(ConfigFileName);
                System.Xml.XmlNodeList list = xmldoc.GetElementsByTagName(key);
                if (list.Count > 0)
                {
                    // Empty text gives 0, but non-numeric text such as "yes" makes Convert.ToInt32
                    // throw FormatException to the caller.
                    value = string.IsNullOrEmpty(list[0].InnerText) ? 0 : Convert.ToInt32(list[0].InnerText);
                }
            }
            return value;
        }
        /// <summary>
        /// Same lookup as getWindowValue without conversion, giving an empty string for a missing
        /// file, element or text.
        /// </summary>
        private string getWindowValueToString(string key)
        {
            string value = string.Empty;
            if (File.Exists(ConfigFileName))
            {
                xmldoc = new System.Xml.XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(ConfigFileName);
                System.Xml.XmlNodeList list = xmldoc.GetElementsByTagName(key);
                if (list.Count > 0)
                {
                    value = string.IsNullOrEmpty(list[0].InnerText) ? string.Empty : list[0].InnerText;
                }
            }
            return value;
        }

        private Int16 _is_record_password;
        public Int16 is_record_password
        {
            get
            {
                return _is_record_password;
            }
            set
            {
                _is_record_password = value;
                this.SetValue<Int16>("is_record_password", value);
            }
        }

        private Int16 _login_status;
        /// <summary>
        /// 登录方式
        /// 10 默认方式
        /// 20 数据库管理员方式
        /// </summary>
        public Int16 login_status
        {
            get
            {
                return _login_status;
            }
            set
            {
                _login_status = value;
                this.SetValue<Int16>("login_status", value);
            }
        }

        private Int16 _client_desk_site_design;
        public Int16 client_desk_site_design
        {
            get
            {
                return _client_desk_site_design;
            }
            set
            {
                _client_desk_site_design = value;
                this.SetValue<Int16>("client_desk_site_design", value);
            }
        }

        private Int16 _client_desk_analysis;
        public Int16 client_desk_analysis
        {
            get
            {
                return _client_desk_analysis;
            }
            set
            {
                _client_desk_analysis = value;
                this.SetValue<Int16>("client_desk_analysis", value);
            }
        }

        private Int16 _client_desk_site_manage;
        public Int16 client_desk_site_manage
        {
            get
            {
                return _client_desk_site_manage;
            }
            set
            {
                _client_desk_site_manage = value;
                this.SetValue<Int16>("client_desk_site_manage", value);
            }
        }

        private Boolean _is_web_login = false;

        /// <summary>
        /// Kept in memory only, like Web_Login_Parames below; neither is saved to any store.
        /// </summary>
        public Boolean Is_Web_Login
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


        #region 构造函数
        /// <summary>
        /// 用于客户端构造对象
        /// </summary>
        /// <param name="key">唯一校验码</param>
        public SystemConfig(string key)
        {
            // The client looks for System.config in the application's base directory, and the
            // server constructor takes an explicit path instead.
            ConfigFileName = System.AppDomain.CurrentDomain.BaseDirectory + "System.config";
            m_Key = key;

            // Init may throw when no usable store is found, so construction fails in that case.
            this.Init();
        }
        /// <summary>
        /// 用于服务端构造对象
        /// </summary>
        /// <param name="FileName">配置文件名</param>
        /// <param name="key">唯一校验码</param>
        public SystemConfig(string FileName, string key)
        {
            ConfigFileName = FileName;
            m_Key = key;

            this.Init();
        }
        #endregion

        #region 方法
        /// <summary>
        /// Encoding name passed with the checksum input to the MD5 helper in GenVerifySum.
        /// </summary>
        private string encode_Server = "GB2312";

        /// <summary>
        /// Doubles single quotes so values fit inside SQL string literals: O'Neil becomes O''Neil,
        /// and null becomes an empty string.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 初始化可用的配置对像
        /// </summary>
        private void Init()
        {
            // Picks the store and loads every persisted field, in three cases: table mode when the
            // version row exists, XML migration when only the file exists, and an exception when
            // neither exists.
            System.Data.DataTable dt = null;
            string sql = "";
            try
            {
                sql = "select [key],value from T_Options where [key] != ''";
                // If this query throws, an error box is shown and dt stays null, so the table
                // branch is skipped and the XML file is tried next.
                dt = SQLiteHelper.GetDataTable(sql);
            }
            catch (Exception) 
            {
                ShoveMessageBox messageBox = new ShoveMessageBox("初始化数据失败!", "错误提示",
                    System.Windows.Forms.MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                messageBox.Show();
            }
            // Exactly one matching row is required; zero rows or duplicate rows both fall through
            // to the XML file branch.
            if (dt != null && dt.Select("[key]='system_server_version_num'").Length == 1)
            {
                // Setting the property switches to table mode and writes system_isUpdate before
                // any default rows are written below.
                this.isUpdate = true;
                try
                {
                    // These keys are required: indexing [0] on an empty Select result throws, and
                    // the catch below turns that into the invalid-configuration error. Non-numeric
                    // text in the Int16 keys fails the same way.
                    this._version_num = dt.Select("key='system_version_num'")[0]["value"].ToString();
                    this._server_version_num = dt.Select("key='system_server_version_num'")[0]["value"].ToString();
                    // An empty stored file name is held in memory as a single space.
                    this._sp_filename = (dt.Select("key='system_sp_filename'")[0]["value"].ToString() == "")
                        ? " " : dt.Select("key='system_sp_filename'")[0]["value"].ToString();
                    this._is_auto_update = Convert.ToInt16(dt.Select("key='system_is_auto_update'")[0]["value"].ToString());
                    this._soft_type = Convert.ToInt16(dt.Select("key='system_soft_type'")[0]["value"].ToString());
                    this._default_form = Convert.ToInt16(dt.Select("key='system_default_form'")[0]["value"].ToString());
                    this._last_login_user = dt.Select("key='system_last_login_user'")[0]["value"].ToString();
                    this._last_login_password = dt.Select("key='system_last_login_password'")[0]["value"].ToString();
                    this._is_auto_login = Convert.ToInt16(dt.Select("key='system_is_auto_login'")[0]["value"].ToString());
                    this._is_record_password = Convert.ToInt16(dt.Select("key='system_is_record_password'")[0]["value"].ToString());
                    
                    // From here on, each key is optional: when its row is missing, a default is
                    // written and the field is set to the same default.
                    if (dt.Select("key='system_login_status'").Length == 0)
                    {
                        this.SetValue<Int16>("login_status", 0);
                        this._login_status = 0;
                    }
                    else
                    {
                        this._login_status = Convert.ToInt16(dt.Select("key='system_login_status'")[0]["value"]);
                    }

                    if (dt.Select("key='system_isClosed'").Length == 0)
                    {
                        this.SetValue<bool>("isClosed", true);
                        this._isClosed = true;
                    }
                    else
                    {
                        this._isClosed = Convert.ToBoolean(dt.Select("key='system_isClosed'")[0]["value"]);
                    }
                    if (dt.Select("key='system_isAppend'").Length == 0)
                    {
                        this.SetValue<short>("system_isAppend", 0);
                        this._isFtpAppend = 0;
                    }
                    else
                    {
                        this._isFtpAppend =Convert.ToInt16(dt.Select("key='system_isAppend'")[0]["value"]);
                    }
                    if (dt.Select("key='system_isFtpAllow'").Length == 0)
                    {
                        this.SetValue<bool>("system_isFtpAllow", true);
                        this._isFtpAllow = true;
                    }
                    else
                    {
                        this._isFtpAllow = Convert.ToBoolean(dt.Select("key='system_isFtpAllow'")[0]["value"]);
                    }
                    if (dt.Select("key='system_max_ftp_thread'").Length == 0)
                    {
                        this.SetValue<Int32>("system_max_ftp_thread", 1);
                        this._max_ftp_thread = 1;
                    }
                    else
                    {
                        // The value is converted to Int16, so a stored value above 32767 fails and
                        // is reported as an invalid configuration.
                        this._max_ftp_thread = Convert.ToInt16(dt.Select("key='system_max_ftp_thread'")[0]["value"]);
                    }
                    if (dt.Select("key='system_max_ftp_try'").Length == 0)
                    {
                        this.SetValue<Int32>("system_max_ftp_try", 1);
                        this._max_ftp_try = 1;
                    }
                    else
                    {
                        this._max_ftp_try = Convert.ToInt16(dt.Select("key='system_max_ftp_try'")[0]["value"]);
                    }
                    if (dt.Select("key='system_client_desk_site_design'").Length == 0)
                    {
                        this.SetValue<Int16>("client_desk_site_design", 1);
                        // These three are assigned through the property setters, so each call also
                        // writes its row again, even when the value was just read.
                        this.client_desk_site_design = 1;
                    }
                    else
                    {
                        this.client_desk_site_design = Convert.ToInt16(dt.Select("key='system_client_desk_site_design'")[0]["value"]);
                    }
                    if (dt.Select("key='system_client_desk_analysis'").Length == 0)
                    {
                        this.SetValue<Int16>("client_desk_analysis", 1);
                        this.client_desk_analysis = 1;
                    }
                    else
                    {
                        this.client_desk_analysis = Convert.ToInt16(dt.Select("key='system_client_desk_analysis'")[0]["value"]);
                    }
                    if (dt.Select("key='system_client_desk_site_manage'").Length == 0)
                    {
                        this.SetValue<Int16>("client_desk_site_manage", 1);
                        this.client_desk_site_manage = 1;
                    }
                    else
                    {
                        this.client_desk_site_manage = Convert.ToInt16(dt.Select("key='system_client_desk_site_manage'")[0]["value"]);
                    }
                    this._isUpdate = true;
                }
                catch
                {
                    // The original exception is dropped, so its cause does not reach the caller.
                    throw new Exception("无效的系统配置。请与系统开发商联系。");
                }
            }
            else if (File.Exists(this.ConfigFileName))
            {
                // _isUpdate is still false here, so GetValue reads from this document and not from
                // the table.
                xmldoc = new System.Xml.XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(this.ConfigFileName);
                // Missing elements fall back as GetValue defines: an empty string for text and 0
                // for Int16 values.
                this._version_num = this.GetValue<string>("version_num");
                this._server_version_num = this.GetValue<string>("server_version_num");
                this._sp_filename = this.GetValue<string>("sp_filename");
                this._is_auto_update = this.GetValue<Int16>("is_auto_update");
                this._soft_type = this.GetValue<Int16>("soft_type");               
                this._default_form = this.GetValue<Int16>("default_form");
                this._last_login_user = this.GetValue<string>("last_login_user");
                this._last_login_password = this.GetValue<string>("last_login_password");
                this._is_auto_login = this.GetValue<Int16>("is_auto_login");
                this._is_record_password = this.GetValue<Int16>("is_record_password");
                //增加之前没有的配置项 并初始化对应值========================
                sql = String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "version_num", SqlEscape(this.version_num));
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "server_version_num", SqlEscape(this.server_version_num));
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "sp_filename", SqlEscape(this.sp_filename));
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "is_auto_update", this.is_auto_update);
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "soft_type", this.soft_type);
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "default_form", this.default_form);
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "last_login_user", SqlEscape(this.last_login_user));
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "last_login_password", SqlEscape(this.last_login_password));
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "is_auto_login", this.is_auto_login);
                sql += String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}' where NOT EXISTS (select  value  from T_Options where key ='system_{0}');", "is_record_password", this.is_record_password);                          
                // The inserted system_server_version_num row is what makes the next construction
                // take the table branch.
                SQLiteHelper.ExecuteScalar(sql);
                //================================================

                //修改数据库过期设计
                sql = "CREATE TABLE T_Options_T("
                 + "\t[Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,"
                 + "\t[Key] NVARCHAR(50)  NOT NULL,"
                 + "\tVALUE  NVARCHAR (50) NULL "
                 + ");"
                 + "INSERT INTO t_options_T (\"key\",\"value\") SELECT \"key\",\"value\" from T_Options;"
                 + "drop TABLE T_Options;"
                 + "ALTER TABLE T_Options_T RENAME TO T_Options;";
                SQLiteHelper.ExecuteScalar(sql);
                //End
                this._isUpdate = true;            
            }
            else
            {
                // Thrown when the table has no version row and the config file does not exist
                // either.
                throw new Exception("系统配置文件丢失。请与系统开发商联系。");
            }

        }

        /// <summary>
        /// Reads a raw string from the active store and converts it to T, falling back when the
        /// text does not parse. In XML mode xmldoc must already be loaded, and in table mode the
        /// key is matched exactly as given.
        /// </summary>
        private T GetValue<T>(string key)
        {
            string res = "";
            if (!this.isUpdate)
            {
                System.Xml.XmlNodeList list = xmldoc.GetElementsByTagName(key);
                if (list.Count > 0)
                {
                    res = string.IsNullOrEmpty(list[0].InnerText) ? "" : list[0].InnerText;
                }
            }
            else
            {
                string sql = "select value from t_options where key='" + SqlEscape(key) + "'";
                System.Data.DataTable dt = SQLiteHelper.GetDataTable(sql);
                if (dt.Rows.Count > 0)
                {
                    res = dt.Rows[0]["value"].ToString();
                }
            }

            T t = default(T);
            if (typeof(T) == typeof(string))
            {
                // A missing key gives an empty string, not null.
                t = (T)(res as object);
            }
            else if (typeof(T) == typeof(long))
            {
                long val;
                if (!long.TryParse(res, out val))
                {
                    // Text that does not parse as a number, empty text included, becomes 0: "abc"
                    // and "" both give 0.
                    val = 0;
                }
                t = (T)(val as object);
            }
            else if (typeof(T) == typeof(Int16))
            {
                Int16 val;
                if (!Int16.TryParse(res, out val))
                {
                    val = 0;
                }
                t = (T)(val as object);
            }
            else if (typeof(T) == typeof(bool))
            {
                bool val;
                if (!bool.TryParse(res, out val))
                {
                    // Unlike the numeric cases, the bool fallback is true, so a missing or
                    // unreadable flag reads as set.
                    val = true;
                }
                t = (T)(val as object);
            }
            // Types other than string, long, Int16 and bool return default(T) whatever the stored
            // text.
            return t;

        }

        /// <summary>
        /// Writes one setting to the active store and refreshes verify_sum, and it must run after
        /// the caller has updated the backing field so the checksum includes the new value. In XML
        /// mode it changes only the in-memory document, which Save writes out, and returns false
        /// without touching the checksum when the element is missing.
        /// </summary>
        private bool SetValue<T>(string key, T value)
        {
            if (!this._isUpdate)
            {
                System.Xml.XmlNodeList list = xmldoc.GetElementsByTagName(key);
                if (list.Count == 0)
                {
                    return false;
                }
                list[0].InnerText = value.ToString();

                list = xmldoc.GetElementsByTagName("verify_sum");
                if (list.Count == 0)
                {
                    // A file without a verify_sum element cannot be written to at all, even when
                    // the setting element exists.
                    throw new Exception("配置文件损坏，请与系统开发商联系。");
                }
                list[0].InnerText = this.GenVerifySum();
            }
            else 
            {
                string sql = String.Format("select * from T_Options where key='system_{0}'", SqlEscape(key));
                if (SQLiteHelper.GetDataTable(sql).Rows.Count <= 0)
                {
                    // The row is inserted only when missing, so the UPDATE that follows always
                    // finds exactly the row it targets.
                    sql = String.Format("INSERT INTO T_Options ([key] ,value) SELECT 'system_{0}','{1}'", SqlEscape(key), SqlEscape(value));
                    SQLiteHelper.ExecuteNonQuery(sql);
                }

                sql = String.Format("UPDATE T_Options SET VALUE='{1}' where key ='system_{0}';", SqlEscape(key), SqlEscape(value));
                SQLiteHelper.ExecuteScalar(sql);
                // The checksum goes to the system_verify_sum row. This UPDATE does not create that
                // row, so it changes nothing when the row does not exist.
                sql = String.Format("UPDATE T_Options SET VALUE='{1}' where key ='system_{0}'", "verify_sum", GenVerifySum());
                SQLiteHelper.ExecuteScalar(sql);
            }
            return true;
        }

        /// <summary>
        /// 保存当前的对像为文件
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // In table mode every setter has already written its change, so only XML mode needs to
            // save here; the result is true in both modes.
            if (!this.isUpdate)
            {
                xmldoc.Save(this.ConfigFileName);
            }
            return true;
        }

        /// <summary>
        /// 判断是否是新的版
        /// </summary>
        /// <returns></returns>
        public bool IsNewVersion()
        {
            try
            {
                // Compares the second comma-separated field of each version as an integer:
                // "4.2.6,426" against "4.2.7,427" gives 427 > 426, so true.
                int iOld, iNew = 0;
                iOld = version_num.Split(',').Length <= 0 ? 0:Convert.ToInt32(version_num.Split(',')[1]);
                iNew = server_version_num.Split(',').Length <= 0 ? 0:Convert.ToInt32(server_version_num.Split(',')[1]);
                if (iNew > iOld)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // A version with fewer than two fields, or a non-numeric second field, throws
                // inside the try and is reported as "not newer".
                return false;
            }
            return false;
        }



        private string GenVerifySum()
        {
            // Concatenates the settings in a fixed order, ends with m_Key, and hashes the result.
            // Adding, removing or reordering any part changes every verify_sum, so existing stored
            // checksums will no longer match the computed ones.
            return Shove._Security.Encrypt.MD5(
                this.version_num.Trim() + 
                this.server_version_num.Trim() +
                this.sp_filename.Trim() + 
                this.is_auto_update.ToString() +
                this.soft_type.ToString() +
                this.default_form.ToString() +
                this.last_login_user.Trim() +
                this.last_login_password.Trim() + 
                this.is_auto_login.ToString() + 
                this.is_record_password.ToString() + 
                this.m_Key.Trim(), this.encode_Server);

        }
        #endregion

    }
}
