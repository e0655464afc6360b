/*
 * Runs the sign-in window and completes a login: it prefills the last account and, when
 * remembering is on, its decrypted password from PublicValue.systemConfig, checks the typed id and
 * password, and sends them to PublicValue.messageLogics.login on a background thread in DoLogin. A
 * success sets up the account's local folder and SQLite database from templates, upgrades the
 * database, saves the settings, fills PublicValue.currentLoginedUser, sets the user state and tray
 * icon, prunes local site, application and notify-type tables against the returned XML, and adds
 * the id to History.xml. Transfer_Pwd is shared by Check_Auto_Login, tbEIMSID_TextChanged and
 * Login to carry a password the box shows only as marker text. Load also starts a background
 * thread that installs and starts a Windows service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SolteVex.MessageClient;
using SolteVex.SystemForms;
using SolteVex.SystemForms.UserSettingControl;
using Shove;
using SolteVex.PublicClass;
using Shove.Database;
using SolteVex.Properties;
using TelviRen;
using TelviRen.Controls;

namespace SolteVex
{
    public partial class FrmUserLogin : Form
    {
        /// <summary>
        /// Most recently constructed login form, overwritten by each constructor so other code can
        /// reach the live instance.
        /// </summary>
        public static FrmUserLogin m_initial;
        private bool isMouseDown = false;
        private Point FormLocation;     //form的location
        private Point mouseOffset;       //鼠标的按下位置
        /// <summary>
        /// Becomes true only at the end of a successful login, after the user state is stored;
        /// nothing here resets it.
        /// </summary>
        protected internal bool flag = false;
        private Image m_Image;

        /// <summary>
        /// Shared across instances: the constructor sets isOpen, UserLogin_FormClosing clears
        /// isOpen and isDisplay and sets isHide, and UserLogin_Load hides a new instance while
        /// isHide is true.
        /// </summary>
        public static bool isHide = false;
        public static bool isOpen = false;
        public static bool isDisplay = false;

        /// <summary>
        /// Password held outside the box, from the decrypted saved password or web auto-login;
        /// Login sends it when the box shows Transfer_Pwd_Static.
        /// </summary>
        protected internal string Transfer_Pwd = "";
        /// <summary>
        /// Marker shown in the password box instead of a web-login password; Login compares the
        /// trimmed box text with it.
        /// </summary>
        protected internal string Transfer_Pwd_Static = "<建议使用鼠标键盘输入>";
        /// <summary>
        /// History.xml beside the executable: one Info element per id with a time stamp, written by
        /// SetHistory and read by LoadUserHistory.
        /// </summary>
        private string logXmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "History.xml");

        private EventHandler evtHandler;
        /// <summary>
        /// Companion skin window, recreated in OnVisibleChanged whenever it is missing or disposed
        /// and closed in OnClosing.
        /// </summary>
        public SkinForm skin;
        bool is_actived = false;

        /// <summary>
        /// These fields are filled through ref by messageLogics.login in DoLogin and passed to
        /// SetLoginedState; SaveAfter reads whatever values the last call left.
        /// </summary>
        private string name = "";
        private string reality_name = "";
        private string last_login_time = "";
        private string last_login_ip = "";
        private short default_identity = -1;
        private short soft_type = -1;
        private string register_time = "";
        private long soft_owner_id = -1;
        private long soft_user_id = -1;
        private long site_owner_id = -1;
        private string company_name = "";
        private string email = "";
        private bool email_verified = false;
        private string telephone = "";
        private string mobile = "";
        private bool mobile_verified = false;
        private string id_card_number = "";
        private string address = "";
        private string postcode = "";
        private string ukey = "";
        /// <summary>
        /// Server failure text shown when login returns a negative value.
        /// </summary>
        private string error_description = "";
        private bool request_siteid_list = true;
        /// <summary>
        /// Raw XML from login; ClearSiteTable extracts its site, application and notify-type
        /// sections after a success.
        /// </summary>
        private string xmlresult = string.Empty;

        /// <summary>
        /// Parameterless delegate for moving calls from the login thread onto the form's thread.
        /// </summary>
        private delegate void Methoddelegate();

        /// <summary>
        /// Builds the controls, publishes itself through m_initial and isOpen, and routes Enter in
        /// either text box and clicks on btChange to Login.
        /// </summary>
        public FrmUserLogin()
        {
            InitializeComponent();
            Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.appico);
            AppConfig.InitializeUI(this);
            FormClosing += UserLogin_FormClosing;
            m_initial = this;
            FrmUserLogin.isOpen = true;
            this.panelTitle.MouseMove += picBanner_MouseMove;
            this.tbPwd.KeyDown += tbPass_KeyDown;
            this.tbEIMSID.KeyDown += tbPass_KeyDown;
            this.btChange.Click += btChange_Click;
        }

        /// <summary>
        /// Attached in the constructor; it starts the same Login as the visible button.
        /// </summary>
        void btChange_Click(object sender, EventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Attached to panelTitle.MouseMove, so it runs on each move over the title panel while the
        /// left button is held.
        /// </summary>
        void picBanner_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                WinAPI.senderAPI(Handle, "M");
            }
        }

        /// <summary>
        /// Does not cancel the close: it clears isOpen and isDisplay, sets isHide so later
        /// instances load hidden, and hides the window first.
        /// </summary>
        void UserLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            isHide = true;
            isOpen = false;
            isDisplay = false;
            this.Hide();
        }

        /// <summary>
        /// Ends the whole application, not just this form.
        /// </summary>
        private void lblClose_Click(object sender, EventArgs e)
        {
            PublicFunction.ApplicationExit();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Fills the id drop-down from History.xml, newest first; SetHistory's stamps are
        /// fixed-width yyyyMMddHHmmss, so ordering by time orders by date. The showCount &gt; 5
        /// test stops after six ids, each adding 30 pixels to the 6 set here, so six ids make a
        /// 186-pixel menu. A missing or unreadable file leaves the menu empty.
        /// </summary>
        private void LoadUserHistory()
        {
            MenuId.Height = 6;
            int itemHeight = 30;
            int showCount = 0;//显示个数
            try
            {
                if (!File.Exists(logXmlPath)) return;

                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(logXmlPath);

                DataTable dt = Shove._Convert.XMLToDataTable(xDoc.InnerXml);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow[] drs = dt.Select("", "time desc");
                    if (drs.Length > 0)
                    {
                        ToolStripMenuItem item;

                        foreach (DataRow dr in drs)
                        {
                            if (showCount > 5) break;

                            item = new ToolStripMenuItem();
                            item.AutoSize = false;
                            item.Padding = new Padding(0, 3, 0, 0);
                            item.Size = new System.Drawing.Size(182, itemHeight);
                            // Tag carries the id so item_Click can put it back into the id box.
                            item.Tag = dr["id"];
                            item.Text = dr["id"].ToString();
                            item.Image = Resources.system_client_login01;
                            item.TextAlign = ContentAlignment.MiddleCenter;
                            item.Click += item_Click;

                            MenuId.Height += itemHeight;
                            MenuId.Items.Add(item);

                            showCount++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Marks an id as just used: a matching Info element gets a new time, otherwise a new
        /// element is added, and the file is saved on every path. v is read with an as cast, so a
        /// value that is not a string becomes null.
        /// </summary>
        public void SetHistory(object v)
        {
            XmlDocument xDoc = new XmlDocument();

            string id = v as string;

            if (!File.Exists(logXmlPath))
            {
                XmlNode xmlNode = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xDoc.AppendChild(xmlNode);
                XmlNode rootNode = xDoc.CreateElement("Data");
                xDoc.AppendChild(rootNode);
            }
            else
            {
                xDoc.Load(logXmlPath);
            }

            try
            {
                XmlNodeList xnl = xDoc.DocumentElement.ChildNodes;

                bool bHave = false;
                foreach (XmlNode xn in xnl)
                {
                    // An Info element without an id attribute throws here; the catch returns, yet
                    // finally still saves the document as loaded.
                    if (id == xn.Attributes["id"].Value)
                    {
                        xn.Attributes["time"].Value = DateTime.Now.ToString("yyyyMMddHHmmss"); ;
                        bHave = true;
                        break;
                    }
                }

                // CreateNode appends the same element to the root on both calls; AppendChild
                // removes a node already in the tree before adding it, so the new Info appears
                // once, at the end.
                if (!bHave)
                {
                    XmlElement element = xDoc.CreateElement("Info");
                    CreateNode(xDoc, element, "id", id);
                    CreateNode(xDoc, element, "time", DateTime.Now.ToString("yyyyMMddHHmmss"));
                }
            }
            catch (Exception e)
            {
                return;
            }
            finally
            {
                // Because the save is in finally, a first call writes a new History.xml with its
                // declaration and Data root.
                xDoc.Save(logXmlPath);
            }
        }

        /// <summary>
        /// Sets or replaces one attribute on parentNode, then appends parentNode to the root; a
        /// second call for the same element moves it rather than duplicating it.
        /// </summary>
        public void CreateNode(XmlDocument xmlDoc, XmlElement parentNode, string name, string value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Attribute, name, null);
            node.Value = value;

            parentNode.Attributes.SetNamedItem(node);
            xmlDoc.DocumentElement.AppendChild(parentNode);
        }

        /// <summary>
        /// Filling the id raises tbEIMSID_TextChanged, which restores the saved password for the
        /// remembered last user and clears it for any other id.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if (item != null)
            {
                tbEIMSID.Text = item.Tag.ToString();
                tbEIMSID.Focus();
                // Puts the caret after the last character of the chosen id.
                tbEIMSID.Select(tbEIMSID.Text.Length, 0);
            }
        }

        /// <summary>
        /// 检查自动登录
        /// </summary>
        private void Check_Auto_Login()
        {
            // This assignment already raises tbEIMSID_TextChanged, which can decrypt the password
            // on its own; the block below decrypts again so that a failure clears both boxes.
            this.tbEIMSID.Text = PublicValue.systemConfig.last_login_user;

            try
            {
                if (PublicValue.systemConfig.is_record_password == 1)
                {
                    this.Transfer_Pwd = MessageClient.Security.DecryptSES(PublicValue.systemConfig.last_login_password, PublicFunction.m_Key);
                    this.cbRember.Checked = true;
                    this.tbPwd.Text = this.Transfer_Pwd;
                }
            }
            catch
            {
                this.tbEIMSID.Text = "";
                this.tbPwd.Text = "";
            }

            if (PublicValue.systemConfig.is_auto_login == 1) //如果自动登录
            {
                cbAutoLogin.Checked = true;

                // With App_Login_IsBack set the box is ticked but no login is started.
                if (AppConfig.App_Login_IsBack) return;

                StartLogin();
            }
            else
            {
                cbAutoLogin.Checked = false;

                // Web login is tried only when auto-login is off, and stops quietly when no
                // parameters are stored.
                if (PublicValue.systemConfig.Is_Web_Login)
                {
                    string para = PublicValue.systemConfig.Web_Login_Parames;
                    if (string.IsNullOrEmpty(para)) return;

                    long _eimsid = 0;
                    string _eims_pwd = string.Empty;
                    string msg = string.Empty;

                    if (!PublicFunction.WebAutoLogin(para, ref _eimsid, ref _eims_pwd, ref msg))
                    {
                       ShoveMessageBox smb = new ShoveMessageBox(msg,"提示",MessageBoxButtons.OK);
                       smb.ShowDialog();
                        return;
                    }

                    // The id goes in before Transfer_Pwd is set, because the id box's TextChanged
                    // empties Transfer_Pwd for an id other than the saved last user; the box then
                    // shows only the marker, which Login swaps back for Transfer_Pwd.
                    tbEIMSID.Text = _eimsid.ToString();
                    Transfer_Pwd = _eims_pwd;
                    tbPwd.Text = Transfer_Pwd_Static;
                    Login();
                }
            }


        }

        #region 自定义工具栏
        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        private void pTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Runs on the form's MouseDown and passes the window handle to senderAPI.
            WinAPI.senderAPI(Handle, "M");
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void pTitle_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// 鼠标放开事件
        /// </summary>
        private void pTitle_MouseUp(object sender, MouseEventArgs e)
        {

        }
        #endregion

        #region 登录处理
        /// <summary>
        /// Shows the loading label, disables both login buttons and hides the password box until
        /// LoaddingOver runs, so no second login thread starts while one is running.
        /// </summary>
        private void Loadding()
        {
            lblLoading.Visible = true;
            this.btok.Enabled = false;
            this.btChange.Enabled = false;
            this.tbPwd.Visible = false;
        }

        /// <summary>
        /// Undoes Loadding; DoLogin queues it only on its failure paths, so after a success the
        /// controls stay as Loadding left them.
        /// </summary>
        private void LoaddingOver()
        {
            lblLoading.Visible = false;
            this.btok.Enabled = true;
            this.btChange.Enabled = true;
            this.tbPwd.Visible = true;
        }

        /// <summary>
        /// Runs on the background thread Login starts, with val = "id,password". Splitting into at
        /// most two parts keeps commas inside the password, e.g. "1001,a,b" gives id 1001 and
        /// password "a,b". login returns a negative value on failure, otherwise a login count, and
        /// fills the ref fields with the user's details.
        /// </summary>
        private void DoLogin(object val)
        {
            PublicFunction.Record("登录", "进入登录方法...");
            // No comma means no password part. On this and the next failure the message box is
            // shown from this thread, and LoaddingOver is queued onto the form's thread.
            if (val == null || val.ToString().Split(',').Length < 2)
            {
               ShoveMessageBox smb = new ShoveMessageBox("登录失败", "错误提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
               smb.ShowDialog();
                this.BeginInvoke(new Methoddelegate(LoaddingOver));
                return;
            }

            long _eimsid = Shove._Convert.StrToLong(val.ToString().Split(',')[0], -1);
            string _password = val.ToString().Split(new char[] { ',' }, 2)[1];

            PublicFunction.Record("登录", "调用ISV方法开始...");
            int re = PublicValue.messageLogics.login(_eimsid, _password, -3, "", request_siteid_list, ref name, ref reality_name, ref is_actived, ref last_login_time, ref last_login_ip, ref register_time, ref default_identity, ref soft_type, ref soft_owner_id, ref soft_user_id, ref site_owner_id, ref company_name, ref email, ref email_verified, ref telephone, ref mobile, ref mobile_verified, ref id_card_number, ref address, ref postcode, ref ukey, ref AppConfig.PublicStrEimsAllUsersCount, ref xmlresult, ref error_description);
            PublicFunction.Record("登录", "调用ISV方法结束," + re.ToString());

            //如果验证失败
            if (re < 0)
            {
               ShoveMessageBox smb = new ShoveMessageBox(error_description, "错误提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
               smb.ShowDialog();
                this.BeginInvoke(new Methoddelegate(LoaddingOver));
                return;
            }

            // From here on the id reported in soft_user_id replaces the typed one for folders,
            // settings and history.
            _eimsid = soft_user_id;

            // Controls are touched on the form's own thread, as this method runs on a worker. The
            // remember box is read before the id goes in, as the id box's TextChanged unticks it
            // for an id other than the saved last user's.
            bool remember = false;
            this.Invoke(new Methoddelegate(delegate { remember = cbRember.Checked; tbEIMSID.Text = _eimsid.ToString(); }));

            // Both counters become one more than the returned count, e.g. 4 gives 5.
            AppConfig.App_Login_Count_Server = Convert.ToInt32(re) + 1;
            AppConfig.App_Login_Count_Client = Convert.ToInt32(re) + 1;
            // Each step fills in only what is missing, so an existing profile keeps its files; a
            // failure anywhere in this block is logged and the login still completes.
            try
            {
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid))
                {
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + _eimsid);
                }
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\sites"))
                {
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\sites");
                }
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\controls"))
                {
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\controls");
                }
                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\RecentFiles.xml"))
                {
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\RecentFiles.xml", AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\RecentFiles.xml", true);
                }
                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\RecentSites.xml"))
                {
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\RecentSites.xml", AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\RecentSites.xml", true);
                }
                string str_des_file_path = AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\" + "eims3.s3db";
                // The template database is also copied over an existing file when UpFileSizeZero
                // reports zero or less for it.
                if (!File.Exists(str_des_file_path) || _FtpC.UpFileSizeZero(str_des_file_path) <= 0)
                {
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\eims3.s3db", AppConfig.Site_User_Sites_Default_Path + _eimsid + "\\" + "eims3.s3db", true);
                }

                //补充升级数据库
                PublicFunction.Record("登录", "增量升级数据库开始...");
                PublicFunction.Record("登录", "用户库路径:" + AppConfig.Site_User_Sites_Default_Path);
                // The client version is stored as "x,n" and only n is used: "x,7" gives 7, a
                // missing row or an unparsable n leaves 4, and a value with no comma throws to the
                // outer catch, which logs it and skips the upgrade.
                DataTable dt_client_ver = SQLiteHelper.GetDataTable("select [Value] from t_options where [Name] = 'client_database_version'", _eimsid);
                int client_ver = 4;
                if (dt_client_ver != null && dt_client_ver.Rows.Count > 0)
                {
                    DataRow dr_client_ver = dt_client_ver.Rows[0];
                    client_ver = Shove._Convert.StrToInt(dr_client_ver["Value"].ToString().Split(',')[1], 4);
                }

                try
                {
                    // The target version is the second comma part of client_server_version_num; a
                    // bad value throws, is logged, and only the upgrade is skipped.
                    PublicFunction.Record("登录", "当前版本:" + client_ver + ",服务器版本:" + int.Parse(PublicValue.systemConfig.client_server_version_num.Split(',')[1]));
                    EimsUpdate.VersionSynchronous(client_ver, int.Parse(PublicValue.systemConfig.client_server_version_num.Split(',')[1]), _eimsid);
                }
                catch (Exception ex)
                {
                    PublicFunction.Record("登录", "升级数据库异常:" + ex.Message);
                }
            }
            catch (Exception e)
            {
                PublicFunction.Record("登录", "升级数据库异常:" + e.Message);
            }

            // These settings are saved after the profile steps, so they are written even when
            // those steps failed.
            PublicValue.systemConfig.last_login_user = _eimsid.ToString();
            // The password is stored encrypted only when remember password is checked, and
            // is_record_password decides whether Check_Auto_Login and tbEIMSID_TextChanged read it back.
            PublicValue.systemConfig.is_record_password = remember ? Int16.Parse("1") : Int16.Parse("0");
            PublicValue.systemConfig.last_login_password = remember ? MessageClient.Security.EncryptSES(_password, PublicFunction.m_Key) : "";
            PublicValue.systemConfig.Save();
            // Registration and last login times that do not parse fall back to the current time.
            PublicValue.currentLoginedUser.SetLoginedState(_eimsid, soft_owner_id, soft_user_id, site_owner_id,
                    name, reality_name, default_identity, soft_type, Shove._Convert.StrToDateTime(register_time, DateTime.Now.ToString()), Shove._Convert.StrToDateTime(last_login_time, DateTime.Now.ToString()), last_login_ip,
                    email, email_verified, telephone, mobile, mobile_verified, id_card_number, address, postcode, company_name, ukey);

            this.flag = true;

            string str = "";
            // State 1 goes out here first; Get_User_Login_State can then replace it with the
            // configured status.
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 1, ref str);


            // Ends the dialog on the form's own thread (a window is closed from the thread that made it);
            // the remaining steps still run on this thread.
            this.Invoke((MethodInvoker)delegate { this.DialogResult = DialogResult.OK; });

            //加载个人信息
            Get_User_Login_State();

            //更新树形菜单
            ClearSiteTable(xmlresult);

            //处理图标
            SolteVex.SystemForms.IsvHelper.MoveAppICO();

            // The history entry is written last, with the server's id rather than the typed one.
            SetHistory(_eimsid.ToString());
            PublicFunction.Record("登录", "登录结束");
        }

        /// <summary>
        /// Checks the inputs on the form's thread and leaves the server call to DoLogin on a
        /// background thread, keeping the window responsive; IsBackground keeps that thread from
        /// holding the process open. The id must parse to at least 1, so the id prompt text, which
        /// gives -1, is rejected.
        /// </summary>
        private void Login()
        {
            long _eimsid = Shove._Convert.StrToLong(tbEIMSID.Text.Trim(), -1);
            if (_eimsid < 1)
            {
               ShoveMessageBox smb = new ShoveMessageBox("请输入正确的犀牛云帐号/手机", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
               smb.ShowDialog();
                return;
            }

            // An empty box and the literal password prompt both count as no password.
            if (tbPwd.Text.Trim() == "" || tbPwd.Text.Trim() == "密码")
            {
               ShoveMessageBox smb = new ShoveMessageBox("密码不能为空。", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
               smb.ShowDialog();
                return;
            }

            Loadding();

            // When the box shows Transfer_Pwd_Static the real password comes from Transfer_Pwd;
            // otherwise the trimmed text is sent, so leading or trailing spaces never reach the
            // server.
            string pwdText = tbPwd.Text.Trim() == Transfer_Pwd_Static ? Transfer_Pwd : tbPwd.Text.Trim();
            string val = string.Format("{0},{1}", tbEIMSID.Text.Trim(), pwdText);

            new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(DoLogin)) { IsBackground = true }.Start(val);
        }

        /// <summary>
        /// 跟新本地
        /// </summary>
        /// <param name="xmlresult"></param>
        private void ClearSiteTable(string xmlresult)
        {
            // Cuts up to five sections out of the login XML by plain text search and prunes the
            // matching local tables; empty XML does nothing and a missing section leaves its table
            // alone.
            if (string.IsNullOrEmpty(xmlresult)) return;

            string get_all_sites = string.Empty, get_all_sites_using = string.Empty, get_all_applications = string.Empty, get_all_application_types = string.Empty, get_notify_types = string.Empty;

            string find_str = "get_all_sites";
            int index_start = xmlresult.IndexOf("<" + find_str + ">");
            // The length reaches the end of the closing tag: for "get_all_sites" (13 characters)
            // it is the closing tag's index minus index_start plus 16, the size of
            // "</get_all_sites>". Including > in the search keeps "<get_all_sites>" from matching
            // "<get_all_sites_using>".
            if (index_start >= 0) get_all_sites = xmlresult.Substring(index_start, xmlresult.IndexOf("</" + find_str + ">") - index_start + find_str.Length + 3);

            find_str = "get_all_sites_using";
            index_start = xmlresult.IndexOf("<" + find_str + ">");
            if (index_start >= 0) get_all_sites_using = xmlresult.Substring(index_start, xmlresult.IndexOf("</" + find_str + ">") - index_start + find_str.Length + 3);

            find_str = "get_all_applications";
            index_start = xmlresult.IndexOf("<" + find_str + ">");
            if (index_start >= 0) get_all_applications = xmlresult.Substring(index_start, xmlresult.IndexOf("</" + find_str + ">") - index_start + find_str.Length + 3);

            find_str = "get_all_application_types";
            index_start = xmlresult.IndexOf("<" + find_str + ">");
            if (index_start >= 0) get_all_application_types = xmlresult.Substring(index_start, xmlresult.IndexOf("</" + find_str + ">") - index_start + find_str.Length + 3);

            find_str = "get_notify_types";
            index_start = xmlresult.IndexOf("<" + find_str + ">");
            if (index_start >= 0) get_notify_types = xmlresult.Substring(index_start, xmlresult.IndexOf("</" + find_str + ">") - index_start + find_str.Length + 3);

            try
            {
                // Each section becomes a DataTable whose ids are kept and everything else deleted;
                // applications also get their counts refreshed after pruning. Failures are
                // ignored.
                if (!string.IsNullOrEmpty(get_all_sites)) ClearTable("t_sites", "UnifyId", Shove._Convert.XMLToDataTable(get_all_sites));
                if (!string.IsNullOrEmpty(get_all_sites_using)) ClearTable("t_usesites", "UnifyId", Shove._Convert.XMLToDataTable(get_all_sites_using));
                if (!string.IsNullOrEmpty(get_all_applications))
                {
                    ClearTableModels("t_applications", "UnifyId", Shove._Convert.XMLToDataTable(get_all_applications));
                    UpdateTableAppModels(Shove._Convert.XMLToDataTable(get_all_applications));
                }
                if (!string.IsNullOrEmpty(get_all_application_types)) ClearTableModels("T_ApplicationTypes", "UnifyId", Shove._Convert.XMLToDataTable(get_all_application_types));
                if (!string.IsNullOrEmpty(get_notify_types)) ClearTableModels("T_NotifyType", "UnifyId", Shove._Convert.XMLToDataTable(get_notify_types));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 更新用户站点状态
        /// </summary>
        private void GetSiteStatus()
        {
            // Sets status 0 on every application 1 row of t_site and t_usesites whose status is
            // null, one UPDATE per unifyid in the current user's database.
            string sql = string.Format("");

            DataTable dt = SQLiteHelper.GetDataTable("select unifyid from t_site where status is null and application_id = 1", PublicValue.currentLoginedUser.ID);
            DataTable dt_usesite = SQLiteHelper.GetDataTable("select unifyid from t_usesites where status is null and application_id = 1", PublicValue.currentLoginedUser.ID);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    SQLiteHelper.ExecuteNonQuery(string.Format("update t_site set status = 0 where unifyid ={0}", Shove._Convert.StrToLong(dr["unifyid"].ToString(), -1)), PublicValue.currentLoginedUser.ID);
                }
            }

            if (dt_usesite != null && dt_usesite.Rows.Count > 0)
            {
                foreach (DataRow dr in dt_usesite.Rows)
                {
                    SQLiteHelper.ExecuteNonQuery(string.Format("update t_usesites set status = 0 where unifyid ={0}", Shove._Convert.StrToLong(dr["unifyid"].ToString(), -1)), PublicValue.currentLoginedUser.ID);
                }
            }
        }

        /// <summary>
        /// 删除本地数据库
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="dt_temp"></param>
        private void ClearTable(string tableName, string fieldName, DataTable dt_temp)
        {
            // A null table deletes every row of tableName in the current user's database.
            // Otherwise the Id values form a keep list, e.g. Ids 3 and 8 give "delete from t_sites
            // where UnifyId not in (3,8)"; an Id that does not parse enters as -1. Any failure
            // shows a message box.
            try
            {
                string Ids = "";
                if (dt_temp == null)
                {
                    Ids = string.Format("delete from {0}", tableName);
                    SQLiteHelper.ExecuteNonQuery(Ids, PublicValue.currentLoginedUser.ID);
                }
                else
                {
                    foreach (DataRow dr in dt_temp.Rows)
                    {
                        Ids += string.Format("{0},", Shove._Convert.StrToLong(dr["Id"].ToString(), -1));
                    }
                    Ids = Ids.TrimEnd(',');
                }

                if (dt_temp != null)
                {
                    Ids = string.Format("delete from {0} where {1} not in ({2})", tableName, fieldName, Ids);
                    SQLiteHelper.ExecuteNonQuery(Ids, PublicValue.currentLoginedUser.ID);
                }
            }
            catch
            {
                MessageBox.Show("删除数据库失败！");
            }
        }

        /// <summary>
        /// 删除本地数据库
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="dt_temp"></param>
        private void ClearTableModels(string tableName, string fieldName, DataTable dt_temp)
        {
            // Prunes like ClearTable but reads the lowercase id column and sends the type-table
            // statements through the ExecuteNonQuery overload without a user id. A null table
            // empties the table, plus t_notifys for T_NotifyType; a list that comes out empty
            // deletes nothing.
            try
            {
                if (dt_temp == null)
                {
                    SQLiteHelper.ExecuteNonQuery(string.Format("delete from {0}", tableName));
                    if (tableName == "T_NotifyType") SQLiteHelper.ExecuteNonQuery(string.Format("delete from t_notifys"), PublicValue.currentLoginedUser.ID);
                    return;
                }

                string Ids = "";
                foreach (DataRow dr in dt_temp.Rows)
                {
                    Ids += string.Format("{0},", Shove._Convert.StrToLong(dr["id"].ToString(), -1));
                }
                Ids = Ids.TrimEnd(',');
                if (Ids.Trim() != "")
                {
                    // Notifications whose type is gone are removed before the types, in the
                    // current user's database; user messages (TypeId 0, no notify type) stay. The
                    // type tables themselves go through the overload without a user id.
                    if (tableName == "T_NotifyType") SQLiteHelper.ExecuteNonQuery(string.Format("delete from t_notifys where `TypeId` > 0 and `TypeId` not in ({0})", Ids), PublicValue.currentLoginedUser.ID);
                    Ids = string.Format("delete from {0} where {1} not in ({2})", tableName, fieldName, Ids);
                    SQLiteHelper.ExecuteNonQuery(Ids);
                }

            }
            catch
            {
                MessageBox.Show("删除数据库失败！");
            }
        }

        /// <summary>
        /// 修改已安装信息
        /// </summary>
        /// <param name="dt_temp"></param>
        private void UpdateTableAppModels(DataTable dt_temp)
        {
            // Builds one string of semicolon-ended UPDATEs and runs it in one call; e.g. a row
            // with Id 5, install_count 12 and all_user_count 40 adds "update t_applications set
            // install_count = 12, all_users_count = 40 where UnifyId = 5;". Counts that do not
            // parse become 0; errors are ignored.
            try
            {
                if (dt_temp == null || dt_temp.Rows.Count < 1) return;

                StringBuilder sb = new StringBuilder();
                foreach (DataRow dr in dt_temp.Rows)
                {
                    sb.Append(string.Format("update t_applications set install_count = {0}, all_users_count = {1} where UnifyId = {2};", Shove._Convert.StrToLong(dr["install_count"].ToString(), 0), Shove._Convert.StrToLong(dr["all_user_count"].ToString(), 0), Shove._Convert.StrToLong(dr["Id"].ToString(), -1)));
                }

                SQLiteHelper.ExecuteNonQuery(sb.ToString());
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// 获取登录状态
        /// </summary>
        public void Get_User_Login_State()
        {
            // Sends the configured login_status (1, 2 or 3) as the user state and, only when the
            // server reports no error, sets the tray icon to match; 2 also removes the window from
            // the taskbar and 3 also hides it. Other values change nothing.
            try
            {
                string err_msg = "";

                switch (PublicValue.systemConfig.login_status)
                {
                    case 1:
                        PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 1, ref err_msg);
                        if (string.IsNullOrEmpty(err_msg))
                        {
                            PublicValue.notifyIcon1.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.online);
                        }
                        break;
                    case 2:
                        this.ShowInTaskbar = false;
                        PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 2, ref err_msg);
                        if (string.IsNullOrEmpty(err_msg))
                        {
                            PublicValue.notifyIcon1.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.hide);
                        }
                        break;
                    case 3:
                        this.Hide();
                        this.ShowInTaskbar = false;
                        PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 3, ref err_msg);
                        if (string.IsNullOrEmpty(err_msg))
                        {
                            PublicValue.notifyIcon1.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.exit);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 登录按键盘响应事件函数
        /// </summary>
        private void tbPass_KeyDown(object sender, KeyEventArgs e)
        {
            // Shared by both text boxes: Enter starts Login, then for any key the id prompt text
            // is stripped from the box if still present, keeping only what was typed.
            if (e.KeyCode == Keys.Return)
            {
                Login();
            }

            TextBox tb = (TextBox)sender;
            if (tb.Text.IndexOf("犀牛云帐号/手机") > -1) tb.Text = tb.Text.Replace("犀牛云帐号/手机", "");
        }

        #region 业务处理
        /// <summary>
        /// The flags are saved as soon as Login returns, before DoLogin has finished; DoLogin later
        /// writes is_record_password again from the remember box.
        /// </summary>
        private void StartLogin()
        {
            Login();
            PublicValue.systemConfig.is_auto_login = cbAutoLogin.Checked ? (short)1 : (short)0;
            PublicValue.systemConfig.is_record_password = cbRember.Checked ? (short)1 : (short)0;
            PublicValue.systemConfig.Save();
        }

        /// <summary>
        /// The new id goes in first, since its TextChanged sets the password box to the default
        /// text; the registered password written after it is what Login sends.
        /// </summary>
        private void lblRegister_Click(object sender, EventArgs e)
        {
            UserRegister reg = new UserRegister();

            if (reg.ShowDialog() == DialogResult.OK)
            {
                FrmRegisterSuccess ccb = new FrmRegisterSuccess(reg);
                if (ccb.ShowDialog() == DialogResult.OK)
                {
                    long eimsid = reg.eimsid;
                    tbEIMSID.Text = eimsid.ToString();
                    tbPwd.Text = reg.password;
                    Login();
                }
            }
        }

        /// <summary>
        /// A failure to open ForgetUrl through the shell is reported in a message box owned by this
        /// form.
        /// </summary>
        private void lblFindPass_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(AppConfig.ForgetUrl);
            }
            catch (Exception ex)
            {
                new ShoveMessageBox("打开网址失败：" + ex.Message, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information).ShowDialog(this);
            }
        }
        #endregion

        #region 记住密码 自动登录
        /// <summary>
        /// Sets Checked itself: an unticked box becomes ticked and turns auto-login off, a ticked
        /// one becomes unticked.
        /// </summary>
        private void cbRember_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbRember.Checked)
            {
                cbRember.Checked = true;
                cbAutoLogin.Checked = false;
            }
            else
            {
                cbRember.Checked = false;
            }
        }

        /// <summary>
        /// Turning auto-login on also ticks remember and disables it; turning it off unticks both
        /// and enables remember again, so auto-login is never on without remember.
        /// </summary>
        private void cbAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbAutoLogin.Checked)
            {
                cbAutoLogin.Checked = true;
                cbRember.Checked = true;
                cbRember.Enabled = false;
            }
            else
            {
                cbRember.Checked = false;
                cbAutoLogin.Checked = false;
                cbRember.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on every change, including the code's own assignments. The saved last user with
        /// remember on gets the decrypted password back into Transfer_Pwd and the masked box; any
        /// other id clears Transfer_Pwd, unticks remember and shows AppConfig.TbPWDDefaultStr
        /// unmasked. A decryption failure is swallowed.
        /// </summary>
        private void tbEIMSID_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (tbEIMSID.Text == PublicValue.systemConfig.last_login_user && PublicValue.systemConfig.is_record_password == 1)
                {
                    this.Transfer_Pwd = MessageClient.Security.DecryptSES(PublicValue.systemConfig.last_login_password, PublicFunction.m_Key);
                    this.cbRember.Checked = true;
                    this.tbPwd.PasswordChar = '●';
                    this.tbPwd.Text = this.Transfer_Pwd;
                }
                else
                {
                    this.Transfer_Pwd = "";
                    this.cbRember.Checked = false;
                    this.tbPwd.Text = AppConfig.TbPWDDefaultStr;
                    this.tbPwd.PasswordChar = (char)0;
                }
            }
            catch
            {
            }
        }
        #endregion

        private void weldeTix1_HandleClick(object sender, EventArgs e)
        {
            StartLogin();
        }

        private void weldeTix2_HandleClick(object sender, EventArgs e)
        {
            PublicFunction.ApplicationExit();
        }

        private void lblClose_MouseHover(object sender, EventArgs e)
        {
            lblClose.Image = Resources.sc_2;
        }

        private void lblClose_MouseLeave(object sender, EventArgs e)
        {
            lblClose.Image = Resources.sc_1;
        }

        /// <summary>
        /// The label3 handlers swap lb_title_min's image on hover and leave.
        /// </summary>
        private void label3_MouseHover(object sender, EventArgs e)
        {
            lb_title_min.Image = Resources.system_client_login_min_1;
        }

        private void label3_MouseLeave(object sender, EventArgs e)
        {
            lb_title_min.Image = Resources.system_client_login_min_0;
        }

        /// <summary>
        /// Makes the form fully transparent and hides the skin instead of minimizing; the window
        /// itself stays open.
        /// </summary>
        private void lb_title_min_Click(object sender, EventArgs e)
        {
            this.Opacity = 0;
            skin.Visible = false;
        }

        /// <summary>
        /// Check_Auto_Login runs before the prompt texts are set, so the id box may already hold
        /// the last user, and a login thread may already be running, by the time the checks below
        /// run.
        /// </summary>
        private void UserLogin_Load(object sender, EventArgs e)
        {
            PublicFunction.Record("登录", "登录初始化...");
            Check_Auto_Login();
            // isHide is set by UserLogin_FormClosing and never cleared in this class, so a login
            // window created after one has closed loads hidden.
            if (isHide)
            {
                this.Hide();
                this.ShowInTaskbar = false;
            }
            if (tbEIMSID.Text == "犀牛云帐号/手机")
            {
                tbPwd.PasswordChar = (char)0;
            }
            else if (tbEIMSID.Text == "")
            {
                tbEIMSID.Text = "犀牛云帐号/手机";
                tbPwd.Text = "密码";
            }
            LoadUserHistory();
            SetStyles();
            WyzcSearch();
            // Gives lblLoading the height it shows at when Loadding makes it visible.
            lblLoading.Height = 110;

            // The Windows service setup runs on its own background thread, so the form finishes
            // loading without waiting for it.
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(CheckCloudTask));
            th.IsBackground = true;
            th.Start();
        }

        /// <summary>
        /// Any exception from the BrareLin call is swallowed so it never stops loading.
        /// </summary>
        public void WyzcSearch()
        {
            try
            {
                BrareLin.ConsoleTotal total = new BrareLin.ConsoleTotal();
                total.getConsle();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Owner painting with double buffering for the custom-drawn form, then AutoScaleMode None
        /// so the pixel layout is not rescaled later.
        /// </summary>
        private void SetStyles()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Finishes a login like DoLogin's success path but on the calling thread: it takes the
        /// login count as result, reads the fields an earlier login call filled, and touches
        /// controls directly, so it needs the form's thread. The remember box and Transfer_Pwd
        /// decide what password is stored.
        /// </summary>
        public void SaveAfter(object result)
        {

            long _eimsid = _Convert.StrToLong(tbEIMSID.Text.Trim(), -1);
            _eimsid = soft_user_id;
            // Read before the id goes in: the id box's TextChanged unticks remember and clears
            // Transfer_Pwd for an id other than the saved last user's.
            bool remember = cbRember.Checked;
            string password = Transfer_Pwd;
            tbEIMSID.Text = _eimsid.ToString();

            // Convert.ToInt32 throws if result cannot be converted, before any profile step runs.
            AppConfig.App_Login_Count_Server = Convert.ToInt32(result) + 1;
            AppConfig.App_Login_Count_Client = Convert.ToInt32(result) + 1;

            try
            {
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim()))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim());
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\sites"))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\sites");
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\controls"))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\controls");

                string eimsschema = AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\eims3.s3db";
                if (!File.Exists(eimsschema) || _FtpC.UpFileSizeZero(eimsschema) <= 0)
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\eims3.s3db", AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\eims3.s3db", true);

                DataTable dt = SQLiteHelper.GetDataTable("select [Value] from t_options where [Name] = 'client_database_version'", _eimsid);
                int version = 4;
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    version = _Convert.StrToInt(row["Value"].ToString().Split(',')[1], 4);
                }
                try
                {
                    // A failed upgrade is ignored here without logging.
                    EimsUpdate.VersionSynchronous(version, int.Parse(PublicValue.systemConfig.server_version_num.Split(',')[1]), _eimsid);
                }
                catch
                {
                }

                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentFiles.xml"))
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\RecentFiles.xml", AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentFiles.xml", true);

                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentSites.xml"))
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\RecentSites.xml", AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentSites.xml", true);
            }
            catch
            { }

            PublicValue.systemConfig.last_login_user = tbEIMSID.Text;
            PublicValue.systemConfig.is_record_password = remember ? Int16.Parse("1") : Int16.Parse("0");
            PublicValue.systemConfig.last_login_password = remember ? MessageClient.Security.EncryptSES(password, PublicFunction.m_Key) : "";
            PublicValue.systemConfig.Save();

            _eimsid = _Convert.StrToLong(tbEIMSID.Text.Trim(), -1);
            PublicValue.currentLoginedUser.SetLoginedState(_eimsid, soft_owner_id, soft_user_id,
           site_owner_id, name, reality_name, default_identity, soft_type, _Convert.StrToDateTime(register_time, DateTime.Now.ToString()),
           _Convert.StrToDateTime(last_login_time, DateTime.Now.ToString()), last_login_ip, email, email_verified, telephone,
           mobile, mobile_verified, id_card_number, address, postcode, company_name, ukey);
            flag = true;

            string error = "";
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 1, ref error);
            // Setting DialogResult ends the form when it was opened with ShowDialog.
            this.DialogResult = DialogResult.OK;
            Get_User_Login_State();
            ClearSiteTable(xmlresult);
            SolteVex.SystemForms.IsvHelper.MoveAppICO();
            SetHistory(tbEIMSID.Text.Trim());
        }

        /// <summary>
        /// Returns a new list of the nine file names held in fileArray, so a caller can change it
        /// without touching the array.
        /// </summary>
        private List<string> InitCloudList()
        {
            string[] fileArray = { "DataSetSurrogate.dll", "HtmlAgilityPack.dll", "Shove.dll", "Shove.Components.dll", "BrareLin.dll", "SolteVex.Business.exe", "SolteVex.Task.exe", "System.Data.SQLite.dll", "SolteVex.Task.exe.config" };

            List<string> listCloud = new List<string>();
            listCloud.AddRange(fileArray);
            return listCloud;
        }

        /// <summary>
        /// 计算md5方法1
        /// </summary>
        /// <param name="fileName">文件的完整路径</param>
        /// <returns></returns>
        private static string GetMD5HashFromFile(string fileName)
        {
            // Returns the file's MD5 as 32 lowercase hex characters, two per byte, or an empty
            // string if the file cannot be opened or read.
            try
            {
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 判断需要复制的文件是否存在
        /// </summary>
        /// <param name="listFile"></param>
        private bool Md5CheckFileName(List<string> listFile, string dirCloudTask)
        {
            // Returns true only when every listed file exists both in the application folder and
            // in dirCloudTask with equal hashes; the first missing or differing file stops the
            // loop with false, and an empty list also gives false. Exceptions are logged and give
            // false.
            bool result = false;
            try
            {
                string sourcePath;
                string destPath;
                foreach (string fileName in listFile)
                {
                    sourcePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                    destPath = Path.Combine(dirCloudTask, fileName);
                    if (!File.Exists(destPath) || !File.Exists(sourcePath))
                    {
                        result = false;
                        break;
                    }

                    if (GetMD5HashFromFile(sourcePath) != GetMD5HashFromFile(destPath))
                    {
                        result = false;
                        break;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                PublicFunction.Record("云赞检测异常信息", ex.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private long GetFileSize(string filepath)
        {
            // Length in bytes, or 0 when the file does not exist.
            if (File.Exists(filepath))
            {
                FileInfo fileInfo = new FileInfo(filepath);
                return fileInfo.Length;
            }

            return 0;
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        private void CheckCloudTask()
        {
            // Runs on the thread started by UserLogin_Load; an exception from the service install
            // is logged rather than reaching the form.
            try
            {
                PublicFunction.InstallStartWindowsService();
            }
            catch (Exception ex)
            {
                PublicFunction.Record("云赞服务", "升级云赞服务异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Creates a new skin whenever the form becomes visible and the old one is missing or
        /// disposed, then lets the base class run; no fade animation is played here.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                if (!this.DesignMode)
                {
                    if (skin == null || skin.IsDisposed)
                    {
                        skin = new SkinForm(this);
                        skin.Show(this);
                    }
                }
                base.OnVisibleChanged(e);
            }
            else
            {
                base.OnVisibleChanged(e);
            }

        }

        /// <summary>
        /// Closes the skin and forces a garbage collection before the fade-out animation.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (skin != null)
            {
                skin.Close();
                GC.Collect();
            }

            PublicClass.Win32.AnimateWindow(Handle, 150, 0x10000 | 0x80000); //AW_HIDE | AW_BLEND
        }

        /// <summary>
        /// Adds the minimize-box style to each window handle this form creates.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams @params = base.CreateParams;
                @params.Style |= 0x20000; //WS_MINIMIZEBOX
                return @params;
            }
        }

        /// <summary>
        /// Returns whether the local title image existed and was set as panelTitle's background.
        /// </summary>
        private bool LoadTitleImgFromLocation()
        {
            string filePath = AppConfig.App_Pic_Login_Path_Location;
            if (System.IO.File.Exists(filePath))
            {
                this.panelTitle.Image = null;
                this.panelTitle.BackgroundImage = Image.FromFile(filePath);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Starts an asynchronous load into picBanner; the title image is taken afterwards from the
        /// temp path in picBanner_LoadCompleted, not from picBanner.
        /// </summary>
        private void LoadTitleImgFromWeb()
        {
            this.picBanner.LoadCompleted += picBanner_LoadCompleted;
            this.picBanner.ImageLocation = AppConfig.App_Pic_Login_Path;
        }

        /// <summary>
        /// Runs when picBanner's load ends, whatever its outcome: it creates the temp directory
        /// when needed and uses the temp file only if it exists, ignoring read errors.
        /// </summary>
        private void picBanner_LoadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            string filePath = AppConfig.App_Pic_Login_Path_Location_Temp;
            if (string.IsNullOrEmpty(filePath)) return;

            string defaultDirectory = System.IO.Path.GetDirectoryName(filePath);
            if (!System.IO.Directory.Exists(defaultDirectory))
            {
                System.IO.Directory.CreateDirectory(defaultDirectory);
            }

            try
            {
                if (System.IO.File.Exists(filePath))
                {
                    this.panelTitle.Image = null;
                    this.panelTitle.BackgroundImage = Image.FromFile(filePath);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each activation with an empty id or the prompt text refocuses the id box and writes the
        /// prompt back, which raises TextChanged and resets the password box to its default text.
        /// </summary>
        private void FrmUserLogin_Activated(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbEIMSID.Text) || tbEIMSID.Text == "犀牛云帐号/手机")
            {
                tbEIMSID.Focus();
                tbEIMSID.Text = "犀牛云帐号/手机";
            }
        }

        private void lbsitecomList_MouseHover(object sender, EventArgs e)
        {
            lbsitecomList.BackgroundImage = Resources.login_bg_cob1;
        }

        /// <summary>
        /// Shows the history menu just below the id box, 28 pixels left of its left edge, in screen
        /// coordinates taken from the form's position.
        /// </summary>
        private void lbsitecomList_MouseDown(object sender, MouseEventArgs e)
        {
            lbsitecomList.BackgroundImage = Resources.login_bg_cob2;
            MenuId.Show(new System.Drawing.Point(this.Left + tbEIMSID.Left - 28, this.Top + tbEIMSID.Bottom));
        }

        /// <summary>
        /// Opens the on-screen keyboard for tbPwd just below the password box, then clears any text
        /// containing the password prompt and turns masking on.
        /// </summary>
        private void lbkeyboard_Click(object sender, EventArgs e)
        {
            KeyBoardForm kb = new KeyBoardForm(this.Left + tbPwd.Left - 28, this.Top + tbPwd.Bottom, tbPwd);
            kb.Show(this);

            if (this.tbPwd.Text.IndexOf("密码") > -1) this.tbPwd.Text = string.Empty;
            this.tbPwd.PasswordChar = '●';
        }

        /// <summary>
        /// Restores the drop-down arrow's normal image when the history menu closes.
        /// </summary>
        private void MenuId_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            this.lbsitecomList.BackgroundImage = Resources.login_bg_cob;
        }
    }
}
