/*
 * Runs the sign-in window: it prefills the last account and, when remembering is on, its decrypted
 * password from PublicValue.systemConfig, checks the typed id and password, and hands them to
 * DoLogin on a background thread that calls PublicValue.messageLogics.login. On success DoLogin
 * builds the account's local folder and SQLite database from templates, upgrades the database,
 * saves the remember-password settings, fills PublicValue.currentLoginedUser, prunes local site,
 * application and notify-type tables against the XML the server returned, and records the id in
 * History.xml for the drop-down. Check_Auto_Login, tbEIMSID_TextChanged and Login share
 * Transfer_Pwd, a password the password box may only stand for through marker text. Static flags
 * and m_initial let other code find the live instance and know whether one has closed.
 */
using System;
using System.Windows.Forms;
using SolteVex.PublicClass;
using System.Data;
using System.Drawing;
using SolteVex.MessageClient;
using System.Data.SQLite;
using System.IO;
using System.Web;
using System.Threading;
using System.Xml;
using SolteVex.SystemForms;
using System.ComponentModel;
using System.Text;
using _Convert = Shove._Convert;
namespace SolteVex
{
    /// <summary>
    /// Borderless form whose BackColor is also its TransparencyKey in InitializeComponent, so only
    /// its images and controls show.
    /// </summary>
    public class FrmUserLogin : System.Windows.Forms.Form
    {
        /// <summary>
        /// AnimateWindow flags: AW_BLEND makes the change a fade, paired with AW_ACTIVATE when the
        /// window appears and with AW_HIDE when it goes.
        /// </summary>
        private const int AW_HIDE = 0x00010000;
        private const int AW_ACTIVATE = 0x00020000;
        private const int AW_BLEND = 0x00080000;
        /// <summary>
        /// Added to the window style in CreateParams; InitializeComponent sets MinimizeBox to false
        /// and the border style to None.
        /// </summary>
        private const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// Companion window created on the first visible change outside the designer and closed
        /// from OnClosing; null until then.
        /// </summary>
        private SolteVex.SystemForms.UserSettingControl.SkinForm skin;

        /// <summary>
        /// Besides building the controls, it publishes itself through m_initial and isOpen, sends
        /// Enter in either text box and clicks on the off-screen btChange to Login, and routes
        /// mouse moves over the title panel to picBanner_MouseMove.
        /// </summary>
        public FrmUserLogin()
        {
            InitializeComponent();
            this.Icon = SolteVex.AppConfig.ICO_From_Ftp(AppConfig.NotifyState.appico);
            AppConfig.InitializeUI(this);
            this.FormClosing += new FormClosingEventHandler(UserLogin_FormClosing);
            m_initial = this;
            isOpen = true;
            panelTitle.MouseMove += new MouseEventHandler(picBanner_MouseMove);
            tbPwd.KeyDown += new KeyEventHandler(tbPass_KeyDown);
            tbEIMSID.KeyDown += new KeyEventHandler(tbPass_KeyDown);
            btChange.Click += new EventHandler(btChange_Click);
        }
        /// <summary>
        /// Turned true only at the end of a successful login, after the user state has been stored;
        /// nothing in this class clears it.
        /// </summary>
        protected internal bool flag = false;
        /// <summary>
        /// Password kept outside the text box: set from the decrypted saved password or from web
        /// auto-login, and sent by Login whenever the password box shows Transfer_Pwd_Static.
        /// </summary>
        protected internal string Transfer_Pwd = "";
        /// <summary>
        /// Marker text the password box shows in place of a web-login password; Login compares the
        /// trimmed box text with it to decide whether to send Transfer_Pwd.
        /// </summary>
        protected internal string Transfer_Pwd_Static = "<建议使用鼠标键盘输入>";

        /// <summary>
        /// History.xml next to the executable, holding one Info element per id with a time stamp;
        /// SetHistory writes it and LoadUserHistory reads it into MenuId.
        /// </summary>
        private string logXmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "History.xml");
        /// <summary>
        /// These fields receive the ref results of messageLogics.login in DoLogin and are passed on
        /// to SetLoginedState; SaveAfter reads them too, so they hold whatever the last call left.
        /// </summary>
        private string name = "";
        private string reality_name = "";
        private bool is_actived = false;
        private string last_login_time = "";
        private string last_login_ip = "";
        private short default_identity = -1;
        private short soft_type = 0;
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
        /// Failure text from the server, shown by DoLogin when login returns a negative value.
        /// </summary>
        private string error_description = "";
        private bool request_siteid_list = true;
        /// <summary>
        /// Raw XML returned by login; ClearSiteTable cuts the site, application and notify-type
        /// sections out of it after a success.
        /// </summary>
        private string xmlresult = string.Empty;

        /// <summary>
        /// Check_Auto_Login runs before the prompt texts are set, so the id box may already hold
        /// the last user, and a login thread may already be running, by the time the checks below
        /// look at it.
        /// </summary>
        private void UserLogin_Load(object sender, EventArgs e)
        {
            PublicFunction.Record("登录", "登录初始化...");
            Check_Auto_Login();
            // isHide is set by UserLogin_FormClosing and never cleared in this class, so a login
            // window created after one has closed loads hidden and out of the taskbar.
            if (isHide)
            {
                this.Hide();
                this.ShowInTaskbar = false;
            }
            // An id box that still shows the id prompt keeps the password prompt readable by
            // turning masking off; an empty one gets both prompts back.
            if (tbEIMSID.Text == "犀牛云帐号/手机")
            {
                tbPwd.PasswordChar = '\0';
            }
            else if (tbEIMSID.Text == "")
            {
                tbEIMSID.Text = "犀牛云帐号/手机";
                tbPwd.Text = "密码";
            }
            LoadUserHistory();
            SetStyles();
            WyzcSearch();
            // InitializeComponent gives lblLoading a height of 0; 110 lets it cover from y 171 to
            // y 281 of the 321-pixel form whenever Loadding makes it visible.
            lblLoading.Height = 110;
        }

        /// <summary>
        /// Any exception from the BrareLin call is swallowed, so it can never stop the form from
        /// loading.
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
        /// Switches to owner painting with double buffering for the custom-drawn borderless form,
        /// then sets AutoScaleMode to None so the pixel positions from InitializeComponent are not
        /// rescaled afterwards.
        /// </summary>
        private void SetStyles()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Appearing fades the window in and creates the skin only once, owned by this form;
        /// disappearing lets the base class run first and then fades out. The DesignMode checks
        /// keep both the Win32 call and the skin out of the designer.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                if (!this.DesignMode)
                {
                    Win32.AnimateWindow(this.Handle, 150, AW_BLEND | AW_ACTIVATE);
                }
                if (!this.DesignMode && skin == null)
                {
                    skin = new SolteVex.SystemForms.UserSettingControl.SkinForm(this);
                    skin.Show(this);
                }
                base.OnVisibleChanged(e);
            }
            else
            {
                base.OnVisibleChanged(e);
                Win32.AnimateWindow(this.Handle, 150, AW_BLEND | AW_HIDE);
            }
        }

        /// <summary>
        /// Closes the companion skin before fading this window out, so the skin does not stay on
        /// screen after the form.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (skin != null)
            {
                skin.Close();
            }
            Win32.AnimateWindow(this.Handle, 150, AW_BLEND | AW_HIDE);
        }

        /// <summary>
        /// Adds the minimize-box style to every window handle created for this form, which the None
        /// border style and MinimizeBox = false would otherwise leave out.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style = cp.Style | WS_MINIMIZEBOX;
                return cp;
            }
        }

        /// <summary>
        /// Returns whether the local title image existed and was set as panelTitle's background.
        /// </summary>
        private bool LoadTitleImgFromLocation()
        {
            string path = AppConfig.App_Pic_Login_Path_Location;
            if (File.Exists(path))
            {
                panelTitle.BackgroundImage = Image.FromFile(path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts an asynchronous load into the 1x1 picBanner; the image actually shown is read
        /// afterwards from the temp path by picBanner_LoadCompleted, not taken from picBanner.
        /// </summary>
        private void LoadTitleImgFromWeb()
        {
            picBanner.LoadCompleted += new AsyncCompletedEventHandler(picBanner_LoadCompleted);
            picBanner.ImageLocation = AppConfig.App_Pic_Login_Path;
        }

        /// <summary>
        /// Runs when picBanner's load ends, whatever its outcome; it creates the temp directory if
        /// needed and applies the temp file only if it exists, ignoring read errors.
        /// </summary>
        private void picBanner_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string path = AppConfig.App_Pic_Login_Path_Location_Temp;
            if (string.IsNullOrEmpty(path))
                return;
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            try
            {
                if (File.Exists(path))
                    panelTitle.BackgroundImage = Image.FromFile(path);
            }
            catch
            {
            }
        }

        #region 鼠标移动
        private bool isMouseDown = false;

        /// <summary>
        /// btChange is the form's AcceptButton and sits at x 423, past the 390-pixel client width;
        /// its Click starts Login like the visible button.
        /// </summary>
        private void btChange_Click(object sender, EventArgs e)
        {
            Login();
        }
        /// <summary>
        /// Attached to panelTitle.MouseMove in the constructor, so it runs on each mouse move over
        /// the title panel while the left button is held.
        /// </summary>
        private void picBanner_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                TelviRen.WinAPI.senderAPI(this.Handle, "M");
            }
        }
        #endregion
        /// <summary>
        /// The close is not cancelled; the handler clears isOpen and isDisplay, sets isHide for
        /// later instances and hides the window before it closes.
        /// </summary>
        private void UserLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            isHide = true;
            isOpen = false;
            isDisplay = false;
            this.Hide();
        }
        /// <summary>
        /// 点击关闭登录框按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblClose_Click(object sender, EventArgs e)
        {
            // Ends the whole application rather than just this form.
            PublicFunction.ApplicationExit();
        }
        private void btnLogin_Click(object sender, EventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Fills the id drop-down from History.xml, newest first: SetHistory writes fixed-width
        /// yyyyMMddHHmmss stamps, so sorting on time orders them by date. The count &gt; 5 check
        /// stops after six ids, and each adds 30 pixels to the 6 set here, e.g. six ids give a
        /// 186-pixel menu. A missing or unreadable file leaves the menu empty.
        /// </summary>
        private void LoadUserHistory()
        {
            MenuId.Height = 6; //清空手动赋的高度
            int itmeHeight = 30;
            int count = 0;
            try
            {
                if (!File.Exists(logXmlPath))
                    return;
                XmlDocument xmd = new XmlDocument();
                xmd.Load(logXmlPath);
                DataTable dt = _Convert.XMLToDataTable(xmd.InnerXml);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow[] dr = dt.Select("", "time desc");
                    if (dr.Length > 0)
                    {
                        foreach (var item in dr)
                        {
                            if (count > 5)
                                break;
                            var newItem = new ToolStripMenuItem();
                            newItem.AutoSize = false;
                            newItem.Padding = new Padding(0, 3, 0, 0);
                            newItem.Size = new Size(182, itmeHeight);



                            // Tag keeps the id value so item_Click can copy it into the id box.
                            newItem.Tag = item["id"];
                            newItem.Text = item["id"].ToString();
                            newItem.Image = (Image)SolteVex.Properties.Resources.logo01;
                            newItem.TextAlign = ContentAlignment.MiddleCenter;
                            newItem.Click += new EventHandler(item_Click);
                            MenuId.Height += itmeHeight;
                            MenuId.Items.Add(newItem);
                            count++;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Records an id as just used: an existing Info element with that id gets a fresh time,
        /// otherwise a new one is added, and the document is saved either way. v is read with an as
        /// cast, so anything that is not a string becomes null.
        /// </summary>
        public void SetHistory(object v)
        {
            XmlDocument xmd = new XmlDocument();
            string value = v as string;
            if (!File.Exists(logXmlPath))
            {
                XmlNode root1 = xmd.CreateXmlDeclaration("1.0", "utf-8", null);
                xmd.AppendChild(root1);
                XmlNode root = xmd.CreateElement("Data");
                xmd.AppendChild(root);
            }
            else
            {
                xmd.Load(logXmlPath);
            }
            try
            {
                XmlNodeList xnl = xmd.DocumentElement.ChildNodes;
                bool isHaveValue = false;
                foreach (XmlNode xn in xnl)
                {
                    // An Info element without an id attribute throws here; the catch returns, but
                    // finally still saves what was loaded.
                    if (value == xn.Attributes["id"].Value)
                    {
                        xn.Attributes["time"].Value = DateTime.Now.ToString("yyyyMMddHHmmss");
                        isHaveValue = true;
                        break;
                    }
                }
                // CreateNode appends the same element to the root on each of its two calls; as
                // AppendChild first removes a node already in the tree, the new Info ends up once,
                // at the end.
                if (!isHaveValue)
                {
                    XmlElement el = xmd.CreateElement("Info");
                    CreateNode(xmd, el, "id", value);
                    CreateNode(xmd, el, "time", DateTime.Now.ToString("yyyyMMddHHmmss"));

                }
            }
            catch (Exception ex)
            { return; }
            finally
            {
                // Saving in finally writes the file on every path, so the first call creates
                // History.xml with its declaration and Data root.
                xmd.Save(logXmlPath);
            }
        }

        /// <summary>
        /// Sets or replaces the named attribute on parentNode, then appends parentNode to the
        /// document root; a repeated call for the same element moves it rather than copying it.
        /// </summary>
        public void CreateNode(XmlDocument xmlDoc, XmlElement parentNode, string name, string value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Attribute, name, null);
            node.Value = value;
            parentNode.Attributes.SetNamedItem(node);
            xmlDoc.DocumentElement.AppendChild(parentNode);
        }

        /// <summary>
        /// Writing the id raises tbEIMSID_TextChanged, which fills the saved password when the id
        /// is the remembered last user and clears it otherwise.
        /// </summary>
        void item_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                tbEIMSID.Text = item.Tag.ToString();
                tbEIMSID.Focus();
            }
        }

        /// <summary>
        /// Prefills from the saved settings, then starts a login on its own when auto-login is on
        /// or web login parameters are stored.
        /// </summary>
        private void Check_Auto_Login()
        {
            // This assignment already raises tbEIMSID_TextChanged, which may decrypt the password
            // itself; the block below decrypts again so that a failure here clears both boxes.
            tbEIMSID.Text = PublicValue.systemConfig.last_login_user;
            try
            {
                if (PublicValue.systemConfig.is_record_password == 1)
                {
                    Transfer_Pwd = Security.DecryptSES(PublicValue.systemConfig.last_login_password, PublicFunction.m_Key);
                    cbRember.Checked = true;
                    tbPwd.Text = Transfer_Pwd;
                }
            }
            catch
            {
                //解密密码失败=>清空账号与密码
                tbEIMSID.Text = "";
                tbPwd.Text = "";
            }
            // With App_Login_IsBack set, the auto-login box is ticked but no login starts.
            if (PublicValue.systemConfig.is_auto_login == 1)
            {
                cbAutoLogin.Checked = true;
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
                    string parames = PublicValue.systemConfig.Web_Login_Parames;
                    if (string.IsNullOrEmpty(parames)) { return; }
                    long loginId = 0;
                    string loginPwd = string.Empty;
                    string msg = string.Empty;
                    //返回错误信息
                    if (!PublicFunction.WebAutoLogin(parames, ref loginId, ref loginPwd, ref msg))
                    {
                        ShoveMessageBox alert = new ShoveMessageBox(msg, "提示", MessageBoxButtons.OK);
                        alert.ShowDialog();
                        return;
                    }
                    // The id goes in before Transfer_Pwd is set, since the id box's TextChanged
                    // empties Transfer_Pwd for any id other than the saved last user; the password
                    // box then shows only the marker, which Login swaps back for Transfer_Pwd.
                    this.tbEIMSID.Text = loginId.ToString();
                    Transfer_Pwd = loginPwd;
                    tbPwd.Text = Transfer_Pwd_Static;
                    Login();
                }
            }

        }
        /// <summary>
        /// Attached to the form's own MouseDown in InitializeComponent; the title panel uses
        /// picBanner_MouseMove instead.
        /// </summary>
        private void pTitle_MouseDown(object sender, MouseEventArgs e)
        {
            TelviRen.WinAPI.senderAPI(this.Handle, "M");
        }

        private void pTitle_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void pTitle_MouseUp(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Parameterless delegate used to move calls from the login thread onto the form's thread
        /// through Invoke or BeginInvoke.
        /// </summary>
        private delegate void Methoddelegate();
        /// <summary>
        /// Shows the loading label and disables both login buttons so no second login thread starts
        /// while one runs.
        /// </summary>
        private void Loadding()
        {
            lblLoading.Visible = true;
            btok.Enabled = false;
            btChange.Enabled = false;
        }
        /// <summary>
        /// Undoes Loadding; DoLogin queues it only on its failure paths, so after a success the
        /// buttons stay disabled as the dialog ends.
        /// </summary>
        private void LoaddingOver()
        {
            lblLoading.Visible = false;
            btok.Enabled = true;
            btChange.Enabled = true;
        }
        /// <summary>
        /// Callable from the login thread: off the form's thread it calls itself again through
        /// Invoke, which waits until the user dismisses the box.
        /// </summary>
        private void ShowLoginError(string text)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(ShowLoginError), text);
                return;
            }
            ShoveMessageBox box = new ShoveMessageBox(text, "错误提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
            box.ShowDialog();
        }
        /// <summary>
        /// Runs on the background thread started by Login with val = "id,password". Splitting into
        /// at most two parts keeps commas inside the password, e.g. "1001,a,b" gives id 1001 and
        /// password "a,b". login returns a negative value on failure and otherwise a login count,
        /// with the ref fields describing the user.
        /// </summary>
        private void DoLogin(object val)
        {
            ShoveMessageBox mb;
            // No comma means no password part; the message and LoaddingOver both reach the form's
            // thread.
            if (val == null || val.ToString().Split(',').Length < 2)
            { ShowLoginError("登录失败"); this.BeginInvoke(new Methoddelegate(LoaddingOver)); return; }
            long _eimsid = _Convert.StrToLong(val.ToString().Split(',')[0], -1);
            string pwd = val.ToString().Split(new char[] { ',' }, 2)[1];
            int login_count = PublicValue.messageLogics.login(_eimsid, pwd, -3, "", request_siteid_list, ref name, ref reality_name, ref is_actived, ref last_login_time, ref last_login_ip, ref register_time, ref default_identity, ref soft_type, ref soft_owner_id, ref soft_user_id, ref site_owner_id, ref company_name, ref email, ref email_verified, ref telephone, ref mobile, ref mobile_verified, ref id_card_number, ref address, ref postcode, ref ukey, ref AppConfig.PublicStrEimsAllUsersCount, ref xmlresult, ref error_description);
            if (login_count < 0)
            { ShowLoginError(error_description); this.BeginInvoke(new Methoddelegate(LoaddingOver)); return; }
            // From here the id reported by the server in soft_user_id replaces the typed one for
            // the folders, saved settings and history.
            _eimsid = soft_user_id;
            // The remember box is read before the id goes in, as the id box's TextChanged unticks
            // it for an id other than the saved last user's.
            bool remember = false;
            this.Invoke(new Methoddelegate(delegate { remember = cbRember.Checked; tbEIMSID.Text = _eimsid.ToString(); }));

            // Both counters become one more than the count the server returned, e.g. 4 gives 5.
            AppConfig.App_Login_Count_Server = Convert.ToInt32(login_count) + 1;
            AppConfig.App_Login_Count_Client = Convert.ToInt32(login_count) + 1;

            // Each step fills in only what is missing, so an existing profile keeps its files; the
            // final catch swallows any failure and the login still completes.
            try
            {
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + _eimsid);
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\sites"))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\sites");
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\controls"))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\controls");
                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\RecentFiles.xml"))
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\RecentFiles.xml", AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\RecentFiles.xml", true);
                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\RecentSites.xml"))
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\RecentSites.xml", AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\RecentSites.xml", true);
                string fileName = AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\eims3.s3db";
                // The database template is also copied over an existing file when UpFileSizeZero
                // reports zero or less for it.
                if (!File.Exists(fileName) || MoveApplication._FtpC.UpFileSizeZero(fileName) <= 0)
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\eims3.s3db", AppConfig.Site_User_Sites_Default_Path + _eimsid + @"\eims3.s3db", true);

                PublicFunction.Record("登录", "增量升级数据库开始...");
                PublicFunction.Record("登录", "用户库路径:" + AppConfig.Site_User_Sites_Default_Path);
                // The stored version is read as "x,n" and only n is used: "x,7" gives 7, a missing
                // row or an n that does not parse leaves 4, and a value with no comma throws, so
                // the outer catch skips the upgrade.
                DataTable dt = SQLiteHelper.GetDataTable("select [Value] from t_options where [Name] = 'client_database_version'", _eimsid);
                int version = 4;
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    version = _Convert.StrToInt(row["Value"].ToString().Split(',')[1], 4);
                }
                try
                {
                    // The server version is the second comma part of server_version_num; a bad
                    // value throws, is logged, and only the upgrade is skipped.
                    PublicFunction.Record("登录", "当前版本:" + version + ",服务器版本:" + int.Parse(PublicValue.systemConfig.server_version_num.Split(',')[1]));
                    EimsUpdate.VersionSynchronous(version, int.Parse(PublicValue.systemConfig.server_version_num.Split(',')[1]), _eimsid);
                }
                catch (Exception ex)
                {
                    PublicFunction.Record("登录", "升级数据库异常:" + ex.Message);
                }
            }
            catch
            { }

            // These settings are written after the profile steps, so they are saved even if those
            // steps failed.
            PublicValue.systemConfig.last_login_user = _eimsid.ToString();
            PublicValue.systemConfig.is_record_password = remember ? Int16.Parse("1") : Int16.Parse("0");
            // The password is stored encrypted only when remember password is checked, and
            // is_record_password decides whether Check_Auto_Login and tbEIMSID_TextChanged decrypt
            // and show it next time.
            PublicValue.systemConfig.last_login_password = remember ? Security.EncryptSES(pwd, PublicFunction.m_Key) : "";
            PublicValue.systemConfig.Save();

            // Registration and last login times that do not parse fall back to the current time.
            PublicValue.currentLoginedUser.SetLoginedState(_eimsid, soft_owner_id, soft_user_id,
            site_owner_id, name, reality_name, default_identity, soft_type, _Convert.StrToDateTime(register_time, DateTime.Now.ToString()),
            _Convert.StrToDateTime(last_login_time, DateTime.Now.ToString()), last_login_ip, email, email_verified, telephone,
            mobile, mobile_verified, id_card_number, address, postcode, company_name, ukey);
            flag = true;

            string error = "";
            // State 1 is sent here; Get_User_Login_State below can then replace it with the
            // configured status.
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 1, ref error);
            // DialogResult and Get_User_Login_State run on the form's thread, since both change
            // the window; Invoke waits for them before the last steps run here.
            this.Invoke(new Methoddelegate(delegate
            {
                this.DialogResult = DialogResult.OK;
                Get_User_Login_State();
            }));
            // These last steps run on the login thread, after the dialog result has been set.
            ClearSiteTable(xmlresult);
            SolteVex.SystemForms.IsvHelper.MoveAppICO();
            SetHistory(_eimsid.ToString());
        }
        /// <summary>
        /// Checks the inputs on the form's thread and leaves the server call to DoLogin on a
        /// background thread, so the window stays responsive; IsBackground keeps that thread from
        /// holding the process open. The id must parse to at least 1, so the id prompt text, which
        /// gives -1, fails the first check.
        /// </summary>
        private void Login()
        {
            ShoveMessageBox box;
            long _eimsid = _Convert.StrToLong(tbEIMSID.Text.Trim(), -1);
            if (_eimsid < 1)
            {
                box = new ShoveMessageBox("请输入正确的 犀牛云账号。", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                box.ShowDialog();
                return;
            }
            // Both an empty box and the literal password prompt count as no password.
            if (tbPwd.Text.Trim() == "" || tbPwd.Text.Trim() == "密码")
            {
                box = new ShoveMessageBox("密码不能为空。", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                box.ShowDialog();
                return;
            }

            Loadding();
            // When the box shows Transfer_Pwd_Static the real password comes from Transfer_Pwd;
            // otherwise the trimmed text is sent, so leading or trailing spaces never reach the
            // server.
            string pwdText = tbPwd.Text.Trim() == Transfer_Pwd_Static ? Transfer_Pwd : tbPwd.Text.Trim();
            string val = string.Format("{0},{1}", tbEIMSID.Text.Trim(), pwdText);
            new Thread(new ParameterizedThreadStart(DoLogin)) { IsBackground = true }.Start(val);
            return;
        }
        /// <summary>
        /// Finishes a login like the success part of DoLogin, but on the calling thread: it takes
        /// the login count as result, reads the fields filled by an earlier login call, and touches
        /// controls directly, so it needs the form's thread. Here the encrypted password is stored
        /// whether or not remember is ticked; is_record_password still decides whether it is read
        /// back.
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
                // All paths below use the box text, which now holds soft_user_id.
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim()))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim());
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\sites"))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\sites");
                if (!Directory.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\controls"))
                    Directory.CreateDirectory(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\controls");

                string eimsschema = AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\eims3.s3db";
                if (!File.Exists(eimsschema) || MoveApplication._FtpC.UpFileSizeZero(eimsschema) <= 0)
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

                // The history templates are copied after the database upgrade in this method.
                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentFiles.xml"))
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\RecentFiles.xml", AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentFiles.xml", true);

                if (!File.Exists(AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentSites.xml"))
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\RecentSites.xml", AppConfig.Site_User_Sites_Default_Path + tbEIMSID.Text.Trim() + @"\RecentSites.xml", true);
            }
            catch
            { }

            PublicValue.systemConfig.last_login_user = tbEIMSID.Text;
            PublicValue.systemConfig.is_record_password = remember ? Int16.Parse("1") : Int16.Parse("0");
            PublicValue.systemConfig.last_login_password = Security.EncryptSES(password, PublicFunction.m_Key);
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
        /// Cuts up to five sections out of the login XML by plain text search and prunes the
        /// matching local tables; empty XML does nothing, and a missing section leaves its table
        /// untouched.
        /// </summary>
        private void ClearSiteTable(string xmlresult)
        {
            if (string.IsNullOrEmpty(xmlresult))
                return;

            string r1 = string.Empty;
            string r2 = string.Empty;
            string r3 = string.Empty;
            string r4 = string.Empty;
            string r5 = string.Empty;

            string alt = "get_all_sites";
            int idx = xmlresult.IndexOf("<" + alt + ">");
            // The length runs to the end of the closing tag: for "get_all_sites" (13 characters)
            // it is the closing tag's index minus idx plus 16, the size of "</get_all_sites>".
            // Searching with the closing > keeps "<get_all_sites>" from matching
            // "<get_all_sites_using>".
            if (idx >= 0) r1 = xmlresult.Substring(idx, xmlresult.IndexOf("</" + alt + ">") - idx + alt.Length + 3);

            alt = "get_all_sites_using";
            idx = xmlresult.IndexOf("<" + alt + ">");
            if (idx >= 0) r2 = xmlresult.Substring(idx, xmlresult.IndexOf("</" + alt + ">") - idx + alt.Length + 3);

            alt = "get_all_applications";
            idx = xmlresult.IndexOf("<" + alt + ">");
            if (idx >= 0) r3 = xmlresult.Substring(idx, xmlresult.IndexOf("</" + alt + ">") - idx + alt.Length + 3);

            alt = "get_all_application_types";
            idx = xmlresult.IndexOf("<" + alt + ">");
            if (idx >= 0) r4 = xmlresult.Substring(idx, xmlresult.IndexOf("</" + alt + ">") - idx + alt.Length + 3);

            alt = "get_notify_types";
            idx = xmlresult.IndexOf("<" + alt + ">");
            if (idx >= 0) r5 = xmlresult.Substring(idx, xmlresult.IndexOf("</" + alt + ">") - idx + alt.Length + 3);

            // Each section is turned into a DataTable and used as the list of ids to keep;
            // applications also get their counts refreshed after pruning. Any failure is ignored.
            try
            {
                if (!string.IsNullOrEmpty(r1)) ClearTable("t_sites", "UnifyId", _Convert.XMLToDataTable(r1));
                if (!string.IsNullOrEmpty(r2)) ClearTable("t_usesites", "UnifyId", _Convert.XMLToDataTable(r2));
                if (!string.IsNullOrEmpty(r3))
                {
                    ClearTableModels("t_applications", "UnifyId", _Convert.XMLToDataTable(r3));
                    UpdateTableAppModels(_Convert.XMLToDataTable(r3));
                }
                if (!string.IsNullOrEmpty(r4)) ClearTableModels("T_ApplicationTypes", "UnifyId", _Convert.XMLToDataTable(r4));
                if (!string.IsNullOrEmpty(r5)) ClearTableModels("T_NotifyType", "UnifyId", _Convert.XMLToDataTable(r5));
            }
            catch { }
        }

        /// <summary>
        /// Sets status 0 on every application 1 row in t_site and t_usesites whose status is null,
        /// one UPDATE per unifyid in the current user's database.
        /// </summary>
        private void GetSiteStatus()
        {
            string sqlStr = string.Format("");
            DataTable tableSites = SQLiteHelper.GetDataTable("select unifyid from t_site where status is null and application_id = 1", PublicValue.currentLoginedUser.ID);
            DataTable tableUseSites = SQLiteHelper.GetDataTable("select unifyid from t_usesites where status is null and application_id = 1", PublicValue.currentLoginedUser.ID);
            if (tableSites != null && tableSites.Rows.Count > 0)
            {
                foreach (DataRow dr in tableSites.Rows)
                {
                    SQLiteHelper.ExecuteNonQuery(string.Format("update t_site set status = 0 where unifyid ={0}", _Convert.StrToLong(dr["unifyid"].ToString(), -1)), PublicValue.currentLoginedUser.ID);
                }
            }
            if (tableUseSites != null && tableUseSites.Rows.Count > 0)
            {
                foreach (DataRow dr in tableUseSites.Rows)
                {
                    SQLiteHelper.ExecuteNonQuery(string.Format("update t_usesites set status = 0 where unifyid ={0}", _Convert.StrToLong(dr["unifyid"].ToString(), -1)), PublicValue.currentLoginedUser.ID);
                }
            }
        }

        /// <summary>
        /// A null table deletes every row of tableName in the current user's database. Otherwise
        /// the Id values become a keep list, e.g. Ids 3 and 8 give "delete from t_sites where
        /// UnifyId not in (3,8)"; an Id that does not parse enters as -1. Any failure shows a
        /// message box.
        /// </summary>
        private void ClearTable(string tableName, string fieldName, DataTable dt_temp)
        {
            try
            {
                string sqlStr = "";
                if (dt_temp == null)
                {
                    sqlStr = string.Format("delete from {0}", tableName);
                    SQLiteHelper.ExecuteNonQuery(sqlStr, PublicValue.currentLoginedUser.ID);
                }
                else
                {
                    foreach (DataRow dr in dt_temp.Rows)
                    {
                        sqlStr += string.Format("{0},", _Convert.StrToLong(dr["Id"].ToString(), -1));
                    }
                    sqlStr = sqlStr.TrimEnd(',');
                }
                if (dt_temp != null)
                {
                    sqlStr = string.Format("delete from {0} where {1} not in ({2})", tableName, fieldName, sqlStr);
                    SQLiteHelper.ExecuteNonQuery(sqlStr, PublicValue.currentLoginedUser.ID);
                }
            }
            catch
            {
                MessageBox.Show("删除数据库失败！");
            }
        }

        /// <summary>
        /// Prunes like ClearTable but reads the lowercase id column and runs the type-table
        /// statements through the ExecuteNonQuery overload without a user id, while t_notifys goes
        /// to the current user's database. A null table empties the table, plus t_notifys for
        /// T_NotifyType; a list that comes out empty deletes nothing.
        /// </summary>
        private void ClearTableModels(string tableName, string fieldName, DataTable dt_temp)
        {
            try
            {
                if (dt_temp == null)
                {

                    SQLiteHelper.ExecuteNonQuery(string.Format("delete from {0}", tableName));
                    if (tableName == "T_NotifyType")
                    {
                        SQLiteHelper.ExecuteNonQuery("delete from t_notifys", PublicValue.currentLoginedUser.ID);
                    }
                    return;
                }
                string sqlStr = "";
                foreach (DataRow dr in dt_temp.Rows)
                {
                    sqlStr += string.Format("{0},", _Convert.StrToLong(dr["id"].ToString(), -1));
                }
                sqlStr = sqlStr.TrimEnd(',');
                if (sqlStr.Trim() != "")
                {
                    // Notifications whose TypeId is no longer listed are removed before their
                    // types.
                    if (tableName == "T_NotifyType")
                    {
                        SQLiteHelper.ExecuteNonQuery(string.Format("delete from t_notifys where `TypeId` not in ({0})", sqlStr), PublicValue.currentLoginedUser.ID);
                    }
                    sqlStr = string.Format("delete from {0} where {1} not in ({2})", tableName, fieldName, sqlStr);
                    SQLiteHelper.ExecuteNonQuery(sqlStr);
                }
            }
            catch
            {
                MessageBox.Show("删除数据库失败！");
            }
        }
        /// <summary>
        /// Builds one string of UPDATE statements ended by semicolons and runs it in a single call;
        /// e.g. a row with Id 5, install_count 12 and all_user_count 40 adds "update t_applications
        /// set install_count = 12, all_users_count = 40 where UnifyId = 5;". Counts that do not
        /// parse become 0; errors are ignored.
        /// </summary>
        private void UpdateTableAppModels(DataTable dt_temp)
        {
            try
            {
                if (dt_temp == null || dt_temp.Rows.Count < 1)
                {
                    return;
                }
                StringBuilder sqlStr = new StringBuilder();
                foreach (DataRow dr in dt_temp.Rows)
                {
                    sqlStr.Append(string.Format("update t_applications set install_count = {0}, all_users_count = {1} where UnifyId = {2};", new object[] { _Convert.StrToLong(dr["install_count"].ToString(), 0), _Convert.StrToLong(dr["all_user_count"].ToString(), 0), _Convert.StrToLong(dr["Id"].ToString(), -1) }));
                }
                SQLiteHelper.ExecuteNonQuery(sqlStr.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Shared across instances: the constructor sets isOpen, UserLogin_FormClosing clears
        /// isOpen and isDisplay and sets isHide, and UserLogin_Load hides a new instance while
        /// isHide is true.
        /// </summary>
        public static bool isHide = false;
        public static bool isOpen = false;
        public static bool isDisplay = false;
        /// <summary>
        /// Points to the most recently constructed login form; each constructor overwrites it.
        /// </summary>
        public static FrmUserLogin m_initial;

        /// <summary>
        /// 按配置设置用户状态
        /// </summary>
        public void Get_User_Login_State()
        {
            // Sends the configured login_status (1, 2 or 3) to the server as the user state; 2
            // also removes the window from the taskbar and 3 also hides it. Any other value sends
            // nothing, and errormsg is never read.
            try
            {
                string errormsg = "";
                //保存用户状态到配置文件
                switch (PublicValue.systemConfig.login_status)
                {
                    case 1:
                        //now online
                        PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 1, ref errormsg);
                        break;
                    case 2:
                        //busy
                        this.ShowInTaskbar = false;
                        PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 2, ref errormsg);
                        break;
                    case 3:
                        //auto sign out
                        this.Hide();
                        this.ShowInTaskbar = false;
                        PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 3, ref errormsg);
                        break;
                }
            }
            catch { };
        }
        /// <summary>
        /// Shared by both text boxes. Enter starts Login; then, for any key, the id prompt text is
        /// stripped from the box if still present, so typing into the prompt keeps only what was
        /// typed.
        /// </summary>
        private void tbPass_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Login();
            }
            TextBox tb = (TextBox)sender;
            if (tb.Text.IndexOf("犀牛云帐号/手机") > -1)
            {
                tb.Text = tb.Text.Replace("犀牛云帐号/手机", "");
            }
        }
        /// <summary>
        /// IsDetail is set on btok only while Login checks the input and starts the thread. The
        /// flags are saved as soon as Login returns, before DoLogin finishes; DoLogin later writes
        /// is_record_password again from the remember box.
        /// </summary>
        private void StartLogin()
        {
            btok.IsDetail = true;
            Login();
            btok.IsDetail = false;
            PublicValue.systemConfig.is_auto_login = (short)(cbAutoLogin.Checked ? 1 : 0);
            PublicValue.systemConfig.is_record_password = (short)(cbRember.Checked ? 1 : 0);
            PublicValue.systemConfig.Save();
        }
        /// <summary>
        /// The new id goes in first, since its TextChanged sets the password box to the default
        /// text; the registered password written afterwards is the one Login sends.
        /// </summary>
        private void lblRegister_Click(object sender, EventArgs e)
        {
            UserRegister ur = new UserRegister();
            if (ur.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FrmRegisterSuccess frs = new FrmRegisterSuccess(ur);
                if (frs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    long _eimsid = ur.eimsid;
                    tbEIMSID.Text = _eimsid.ToString();
                    tbPwd.Text = ur.password;
                    Login();
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Opens ForgetUrl through the shell; an exception from the call is not caught here.
        /// </summary>
        private void lblFindPass_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(AppConfig.ForgetUrl);
        }

        /// <summary>
        /// Attached to the box's Click in InitializeComponent and sets Checked itself: an unticked
        /// box becomes ticked and turns auto-login off, a ticked one becomes unticked.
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
        /// Turning auto-login on also ticks remember, and turning it off unticks both, so
        /// auto-login is never left on without remember.
        /// </summary>
        private void cbAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbAutoLogin.Checked)
            {
                cbAutoLogin.Checked = true;
                cbRember.Checked = true;
            }
            else
            {
                cbRember.Checked = false;
                cbAutoLogin.Checked = false;
            }
        }

        /// <summary>
        /// Runs on every change, including the code's own assignments from Check_Auto_Login,
        /// item_Click, registration and activation.
        /// </summary>
        private void tbEIMSID_TextChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // The saved last user with remember on gets the decrypted password back into
                    // Transfer_Pwd and the masked box; a decryption failure is swallowed and
                    // leaves both as they were.
                    if (tbEIMSID.Text == PublicValue.systemConfig.last_login_user && PublicValue.systemConfig.is_record_password == 1)
                    {
                        Transfer_Pwd = Security.DecryptSES(PublicValue.systemConfig.last_login_password, PublicFunction.m_Key);
                        cbRember.Checked = true;
                        tbPwd.PasswordChar = '●';
                        tbPwd.Text = Transfer_Pwd;
                    }
                    else
                    {
                        Transfer_Pwd = "";
                        cbRember.Checked = false;
                        tbPwd.Text = AppConfig.TbPWDDefaultStr;
                        tbPwd.PasswordChar = '\0';
                    }
                }
                catch
                {
                }
            }
            finally
            {
            }
        }

        private void weldeTix1_HandleClick(object sender, EventArgs e)
        {
            StartLogin();
        }

        /// <summary>
        /// weldeTix2 is hidden in InitializeComponent; clicking it ends the application.
        /// </summary>
        private void weldeTix2_HandleClick(object sender, EventArgs e)
        {
            PublicFunction.ApplicationExit();
        }

        private void lblClose_MouseHover(object sender, EventArgs e)
        {
            lblClose.Image = (Image)SolteVex.Properties.Resources.sc_2;
        }

        private void lblClose_MouseLeave(object sender, EventArgs e)
        {
            lblClose.Image = (Image)SolteVex.Properties.Resources.sc_1;
        }

        /// <summary>
        /// The label3 handlers are attached to lb_title_min and swap its hover image.
        /// </summary>
        private void label3_MouseHover(object sender, EventArgs e)
        {
            lb_title_min.Image = (Image)SolteVex.Properties.Resources.system_client_login_min_1;
        }
        private void label3_MouseLeave(object sender, EventArgs e)
        {
            lb_title_min.Image = (Image)SolteVex.Properties.Resources.system_client_login_min_0;
        }
        private void lb_title_min_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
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
            lbsitecomList.BackgroundImage = (Image)SolteVex.Properties.Resources.login_bg_cob1;
        }

        /// <summary>
        /// Drops the history menu just under the id box: with the layout values (Left 147, Bottom
        /// 208) it opens at the form's screen position plus (119, 208).
        /// </summary>
        private void lbsitecomList_MouseDown(object sender, MouseEventArgs e)
        {
            lbsitecomList.BackgroundImage = (Image)SolteVex.Properties.Resources.login_bg_cob2;
            this.MenuId.Show(new Point(this.Left + tbEIMSID.Left - 28, this.Top + tbEIMSID.Bottom));
        }

        /// <summary>
        /// Opens the on-screen keyboard for tbPwd under the password box, at the form's position
        /// plus (119, 244) with the layout values, then clears any text containing the password
        /// prompt and turns masking on.
        /// </summary>
        private void lbkeyboard_Click(object sender, EventArgs e)
        {
            KeyBoardForm kb = new KeyBoardForm(this.Left + tbPwd.Left - 28, this.Top + tbPwd.Bottom, tbPwd);
            kb.Show(this);
            if (tbPwd.Text.IndexOf("密码") > -1)
            {
                tbPwd.Text = string.Empty;
            }
            tbPwd.PasswordChar = '●';
        }

        /// <summary>
        /// Restores the arrow's normal image when the history menu closes.
        /// </summary>
        private void MenuId_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            lbsitecomList.BackgroundImage = (Image)SolteVex.Properties.Resources.login_bg_cob;
        }

        #region 窗体设计器生成的代码
        private System.ComponentModel.IContainer components = null;

        protected internal System.Windows.Forms.Label lblRegister;
        protected internal System.Windows.Forms.Label lblFindPass;
        protected internal System.Windows.Forms.Label lblClose;
        protected internal System.Windows.Forms.PictureBox picBanner;
        protected internal SolteVex.UControl.Detail.WeldeTix btok;
        protected internal SolteVex.UControl.Detail.WeldeTix weldeTix2;
        protected internal System.Windows.Forms.Label label1;
        protected internal System.Windows.Forms.Label label2;
        protected internal System.Windows.Forms.Label lb_title_min;
        protected internal TelviRen.ShoveCheckTextBox tbPwd;
        /// <summary>
        /// The form's AcceptButton, placed outside the visible client area.
        /// </summary>
        private System.Windows.Forms.Button btChange;
        private System.Windows.Forms.Panel panelTitle;
        public System.Windows.Forms.PictureBox picBottom;
        protected internal TelviRen.ShoveCheckTextBox tbEIMSID;
        private System.Windows.Forms.Panel lbsitecomList;
        private System.Windows.Forms.Panel lbkeyboard;
        private TelviRen.Controls.ShoveContextMenuStrip MenuId;
        private System.Windows.Forms.ToolTip toolTip1;
        protected internal TelviRen.Controls.SytazaCheckBox cbRember;
        protected internal TelviRen.Controls.SytazaCheckBox cbAutoLogin;
        /// <summary>
        /// Loading overlay; its height stays 0 until UserLogin_Load sets it.
        /// </summary>
        private System.Windows.Forms.Label lblLoading;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 390x321 borderless form: a 168-pixel title panel above a 153-pixel bottom
        /// image, id and password boxes at y 192 and 228, and the two check boxes wired through
        /// their Click events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUserLogin));
            this.lblRegister = new System.Windows.Forms.Label();
            this.lblFindPass = new System.Windows.Forms.Label();
            this.lblClose = new System.Windows.Forms.Label();
            this.picBanner = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_title_min = new System.Windows.Forms.Label();
            this.btChange = new System.Windows.Forms.Button();
            this.picBottom = new System.Windows.Forms.PictureBox();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.lbsitecomList = new System.Windows.Forms.Panel();
            this.lbkeyboard = new System.Windows.Forms.Panel();
            this.tbEIMSID = new TelviRen.ShoveCheckTextBox();
            this.tbPwd = new TelviRen.ShoveCheckTextBox();
            this.MenuId = new TelviRen.Controls.ShoveContextMenuStrip();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbRember = new TelviRen.Controls.SytazaCheckBox();
            this.cbAutoLogin = new TelviRen.Controls.SytazaCheckBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.weldeTix2 = new SolteVex.UControl.Detail.WeldeTix();
            this.btok = new SolteVex.UControl.Detail.WeldeTix();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBottom)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRegister
            // 
            this.lblRegister.AutoSize = true;
            this.lblRegister.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.lblRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRegister.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lblRegister.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblRegister.Location = new System.Drawing.Point(293, 192);
            this.lblRegister.Name = "lblRegister";
            this.lblRegister.Size = new System.Drawing.Size(56, 17);
            this.lblRegister.TabIndex = 6;
            this.lblRegister.Text = "注册账号";
            this.lblRegister.Click += new System.EventHandler(this.lblRegister_Click);
            // 
            // lblFindPass
            // 
            this.lblFindPass.AutoSize = true;
            this.lblFindPass.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.lblFindPass.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblFindPass.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lblFindPass.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblFindPass.Location = new System.Drawing.Point(293, 229);
            this.lblFindPass.Name = "lblFindPass";
            this.lblFindPass.Size = new System.Drawing.Size(56, 17);
            this.lblFindPass.TabIndex = 7;
            this.lblFindPass.Text = "找回密码";
            this.lblFindPass.Click += new System.EventHandler(this.lblFindPass_Click);
            // 
            // lblClose
            // 
            this.lblClose.BackColor = System.Drawing.Color.Transparent;
            this.lblClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblClose.Image = SolteVex.Properties.Resources.sc_1;
            this.lblClose.Location = new System.Drawing.Point(354, 1);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(34, 26);
            this.lblClose.TabIndex = 11;
            this.lblClose.Text = "  ";
            this.lblClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblClose, "关闭");
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            this.lblClose.MouseLeave += new System.EventHandler(this.lblClose_MouseLeave);
            this.lblClose.MouseHover += new System.EventHandler(this.lblClose_MouseHover);
            // 
            // picBanner
            // 
            this.picBanner.BackColor = System.Drawing.Color.Transparent;
            this.picBanner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picBanner.ErrorImage = null;
            this.picBanner.InitialImage = null;
            this.picBanner.Location = new System.Drawing.Point(333, 232);
            this.picBanner.Name = "picBanner";
            this.picBanner.Size = new System.Drawing.Size(1, 1);
            this.picBanner.TabIndex = 16;
            this.picBanner.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label1.Location = new System.Drawing.Point(137, 258);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 19;
            this.label1.Text = "记住密码";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label2.Location = new System.Drawing.Point(218, 257);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 19;
            this.label2.Text = "自动登录";
            // 
            // lb_title_min
            // 
            this.lb_title_min.BackColor = System.Drawing.Color.Transparent;
            this.lb_title_min.Cursor = System.Windows.Forms.Cursors.Default;
            this.lb_title_min.Image = SolteVex.Properties.Resources.system_client_login_min_0;
            this.lb_title_min.Location = new System.Drawing.Point(329, 1);
            this.lb_title_min.Name = "lb_title_min";
            this.lb_title_min.Size = new System.Drawing.Size(34, 26);
            this.lb_title_min.TabIndex = 11;
            this.lb_title_min.Text = "  ";
            this.lb_title_min.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lb_title_min, "最小化");
            this.lb_title_min.Click += new System.EventHandler(this.lb_title_min_Click);
            this.lb_title_min.MouseLeave += new System.EventHandler(this.label3_MouseLeave);
            this.lb_title_min.MouseHover += new System.EventHandler(this.label3_MouseHover);
            // 
            // btChange
            // 
            this.btChange.Location = new System.Drawing.Point(423, 411);
            this.btChange.Name = "btChange";
            this.btChange.Size = new System.Drawing.Size(12, 23);
            this.btChange.TabIndex = 22;
            this.btChange.UseVisualStyleBackColor = true;
            // 
            // picBottom
            // 
            this.picBottom.BackColor = System.Drawing.SystemColors.Window;
            this.picBottom.BackgroundImage = SolteVex.Properties.Resources.login_bg_bottom;
            this.picBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.picBottom.Location = new System.Drawing.Point(0, 168);
            this.picBottom.Name = "picBottom";
            this.picBottom.Size = new System.Drawing.Size(390, 153);
            this.picBottom.TabIndex = 23;
            this.picBottom.TabStop = false;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.Transparent;
            this.panelTitle.BackgroundImage = SolteVex.Properties.Resources.login_bg_top;
            this.panelTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panelTitle.Controls.Add(this.lb_title_min);
            this.panelTitle.Controls.Add(this.lblClose);
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(390, 168);
            this.panelTitle.TabIndex = 24;
            // 
            // lbsitecomList
            // 
            this.lbsitecomList.BackColor = System.Drawing.SystemColors.Window;
            this.lbsitecomList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbsitecomList.BackgroundImage")));
            this.lbsitecomList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.lbsitecomList.Location = new System.Drawing.Point(274, 192);
            this.lbsitecomList.Name = "lbsitecomList";
            this.lbsitecomList.Size = new System.Drawing.Size(14, 18);
            this.lbsitecomList.TabIndex = 25;
            this.lbsitecomList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbsitecomList_MouseDown);
            this.lbsitecomList.MouseHover += new System.EventHandler(this.lbsitecomList_MouseHover);
            // 
            // lbkeyboard
            // 
            this.lbkeyboard.BackColor = System.Drawing.SystemColors.Window;
            this.lbkeyboard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbkeyboard.BackgroundImage")));
            this.lbkeyboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.lbkeyboard.Location = new System.Drawing.Point(268, 227);
            this.lbkeyboard.Name = "lbkeyboard";
            this.lbkeyboard.Size = new System.Drawing.Size(20, 18);
            this.lbkeyboard.TabIndex = 26;
            this.lbkeyboard.Click += new System.EventHandler(this.lbkeyboard_Click);
            // 
            // tbEIMSID
            // 
            this.tbEIMSID.BackColor = System.Drawing.SystemColors.Window;
            this.tbEIMSID.BgText = "犀牛云账号/手机";
            this.tbEIMSID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbEIMSID.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tbEIMSID.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.tbEIMSID.IsPassWord = false;
            this.tbEIMSID.Location = new System.Drawing.Point(147, 192);
            this.tbEIMSID.Name = "tbEIMSID";
            this.tbEIMSID.OnlyNumber = true;
            this.tbEIMSID.PassWordValue = '●';
            this.tbEIMSID.Size = new System.Drawing.Size(125, 16);
            this.tbEIMSID.TabIndex = 20;
            this.tbEIMSID.Text = "犀牛云账号/手机";
            this.tbEIMSID.TextTypes = TelviRen.ShoveCheckTextBox.EnumTextTypes.Number;
            this.tbEIMSID.TextChanged += new System.EventHandler(this.tbEIMSID_TextChanged);
            // 
            // tbPwd
            // 
            this.tbPwd.BackColor = System.Drawing.SystemColors.Window;
            this.tbPwd.BgText = "密码";
            this.tbPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbPwd.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tbPwd.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.tbPwd.IsPassWord = true;
            this.tbPwd.Location = new System.Drawing.Point(147, 228);
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.OnlyNumber = false;
            this.tbPwd.PassWordValue = '●';
            this.tbPwd.Size = new System.Drawing.Size(117, 16);
            this.tbPwd.TabIndex = 21;
            this.tbPwd.Text = "密码";
            this.tbPwd.TextTypes = TelviRen.ShoveCheckTextBox.EnumTextTypes.PassWord;
            // 
            // MenuId
            // 
            this.MenuId.Arrow = System.Drawing.Color.Black;
            this.MenuId.AutoSize = false;
            this.MenuId.Back = System.Drawing.Color.White;
            this.MenuId.BackRadius = 4;
            this.MenuId.Base = System.Drawing.Color.FromArgb(153, 153, 153);
            this.MenuId.DropDownImageSeparator = System.Drawing.Color.FromArgb(197, 197, 197);
            this.MenuId.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MenuId.Fore = System.Drawing.Color.Black;
            this.MenuId.HoverFore = System.Drawing.Color.White;
            this.MenuId.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MenuId.ItemAnamorphosis = false;
            this.MenuId.ItemBorder = System.Drawing.Color.FromArgb(153, 153, 153);
            this.MenuId.ItemBorderShow = false;
            this.MenuId.ItemHover = System.Drawing.Color.FromArgb(153, 153, 153);
            this.MenuId.ItemPressed = System.Drawing.Color.FromArgb(153, 153, 153);
            this.MenuId.ItemRadius = 4;
            this.MenuId.ItemRadiusStyle = TelviRen.RoundStyle.None;
            this.MenuId.ItemSplitter = System.Drawing.Color.FromArgb(153, 153, 153);
            this.MenuId.Name = "MenuId";
            this.MenuId.RadiusStyle = TelviRen.RoundStyle.All;
            this.MenuId.Size = new System.Drawing.Size(170, 26);
            this.MenuId.SkinAllColor = false;
            this.MenuId.TitleAnamorphosis = false;
            this.MenuId.TitleColor = System.Drawing.Color.White;
            this.MenuId.TitleRadius = 4;
            this.MenuId.TitleRadiusStyle = TelviRen.RoundStyle.None;
            this.MenuId.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.MenuId_Closing);
            // 
            // cbRember
            // 
            this.cbRember.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.cbRember.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbRember.BackgroundImage")));
            this.cbRember.Checked = false;
            this.cbRember.IsHightLight = false;
            this.cbRember.Location = new System.Drawing.Point(119, 258);
            this.cbRember.Name = "cbRember";
            this.cbRember.Size = new System.Drawing.Size(15, 15);
            this.cbRember.TabIndex = 27;
            this.cbRember.Click += new System.EventHandler(this.cbRember_CheckedChanged);
            // 
            // cbAutoLogin
            // 
            this.cbAutoLogin.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.cbAutoLogin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbAutoLogin.BackgroundImage")));
            this.cbAutoLogin.Checked = false;
            this.cbAutoLogin.IsHightLight = false;
            this.cbAutoLogin.Location = new System.Drawing.Point(198, 258);
            this.cbAutoLogin.Name = "cbAutoLogin";
            this.cbAutoLogin.Size = new System.Drawing.Size(15, 15);
            this.cbAutoLogin.TabIndex = 28;
            this.cbAutoLogin.Click += new System.EventHandler(this.cbAutoLogin_CheckedChanged);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.lblLoading.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLoading.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblLoading.Location = new System.Drawing.Point(0, 171);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Padding = new System.Windows.Forms.Padding(140, 45, 0, 0);
            this.lblLoading.Size = new System.Drawing.Size(388, 0);
            this.lblLoading.TabIndex = 29;
            this.lblLoading.Text = "正在登录，请稍等 ...";
            this.lblLoading.Visible = false;
            // 
            // weldeTix2
            // 
            this.weldeTix2.BackColor = System.Drawing.Color.Transparent;
            this.weldeTix2.BgCenter = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgCenter")));
            this.weldeTix2.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgCenterHover")));
            this.weldeTix2.BgLeft = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgLeft")));
            this.weldeTix2.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgLeftHover")));
            this.weldeTix2.BgRight = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgRight")));
            this.weldeTix2.BgRightHover = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgRightHover")));
            this.weldeTix2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.weldeTix2.FontHoverColor = System.Drawing.Color.Black;
            this.weldeTix2.FontLeaveColor = System.Drawing.Color.Black;
            this.weldeTix2.Location = new System.Drawing.Point(335, 285);
            this.weldeTix2.Name = "weldeTix2";
            this.weldeTix2.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.weldeTix2.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix2.setFontColor = System.Drawing.Color.Black;
            this.weldeTix2.Size = new System.Drawing.Size(19, 24);
            this.weldeTix2.TabIndex = 18;
            this.weldeTix2.Text = "取 消";
            this.weldeTix2.Visible = false;
            this.weldeTix2.HandleClick += new System.EventHandler<System.EventArgs>(this.weldeTix2_HandleClick);
            // 
            // btok
            // 
            this.btok.BackColor = System.Drawing.SystemColors.Window;
            this.btok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btok.BgCenter = SolteVex.Properties.Resources.btn_login_center;
            this.btok.BgCenterHover = SolteVex.Properties.Resources.btn_login_center_2;
            this.btok.BgLeft = SolteVex.Properties.Resources.btn_login_left;
            this.btok.BgLeftHover = SolteVex.Properties.Resources.btn_login_left_2;
            this.btok.BgRight = SolteVex.Properties.Resources.btn_login_right;
            this.btok.BgRightHover = SolteVex.Properties.Resources.btn_login_right_2;
            this.btok.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btok.FontHoverColor = System.Drawing.Color.White;
            this.btok.FontLeaveColor = System.Drawing.Color.White;
            this.btok.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btok.Location = new System.Drawing.Point(119, 285);
            this.btok.Name = "btok";
            this.btok.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btok.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btok.setFontColor = System.Drawing.Color.Black;
            this.btok.Size = new System.Drawing.Size(152, 24);
            this.btok.TabIndex = 17;
            this.btok.Text = "登 录";
            this.btok.HandleClick += new System.EventHandler<System.EventArgs>(this.weldeTix1_HandleClick);
            // 
            // FrmUserLogin
            // 
            this.AcceptButton = this.btChange;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(249, 249, 240);
            this.ClientSize = new System.Drawing.Size(390, 321);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.cbAutoLogin);
            this.Controls.Add(this.cbRember);
            this.Controls.Add(this.tbEIMSID);
            this.Controls.Add(this.lbkeyboard);
            this.Controls.Add(this.lbsitecomList);
            this.Controls.Add(this.picBanner);
            this.Controls.Add(this.btChange);
            this.Controls.Add(this.tbPwd);
            this.Controls.Add(this.weldeTix2);
            this.Controls.Add(this.btok);
            this.Controls.Add(this.lblFindPass);
            this.Controls.Add(this.lblRegister);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picBottom);
            this.Controls.Add(this.panelTitle);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUserLogin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.TransparencyKey = System.Drawing.Color.FromArgb(249, 249, 240);
            this.Activated += new System.EventHandler(this.FrmUserLogin_Activated);
            this.Load += new System.EventHandler(this.UserLogin_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pTitle_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pTitle_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pTitle_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBottom)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
