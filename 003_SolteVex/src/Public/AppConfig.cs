/*
 * Builds the control-update panel. ControlMethod lists T_CONTROLS rows whose server version is
 * above the client version as checkboxes, and its two buttons fetch either the checked rows or all
 * of them. Each row's FTP host, path, port and credentials go into an FtpInfo, whose Start
 * downloads EIMS_C_<UnifyId>.rar into AppConfig.App_System_Control_Zipfile_Path;
 * ControlShop.ControlUnZip runs after all downloads. The panel is kept in a static field that the
 * click handlers share. So ComparisonVersion must build the panel before any button is clicked,
 * and only one panel is served at a time.
 */
using SolteVex.MessageClient;
namespace SolteVex.Public
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using SolteVex.UControl.Detail;
    using TelviRen;

    /// <summary>
    /// Property bag for a control's UnifyId, name, and source and target paths; the setters do no
    /// checking.
    /// </summary>
    public class ControlInfo
    {
        private int unifyid;
        private string controlName;
        private string srcPath;
        private string targetPath;

        public string ControlName
        {
            get { return controlName; }
            set { controlName = value; }
        }

        public int UnifyId
        {
            get { return unifyid; }
            set { unifyid = value; }
        }

        public string SrcPath
        {
            get { return srcPath; }
            set { srcPath = value; }
        }

        public string TargetPath
        {
            get { return targetPath; }
            set { targetPath = value; }
        }
    }

    /// <summary>
    /// FTP details for one control download, filled from a T_CONTROLS row. FtpURL holds the remote
    /// file path that Start fetches.
    /// </summary>
    public class FtpInfo : ControlInfo
    {
        protected internal LumiSoft.Net.FTP.Client.FTP_Client ftpClient;
        protected internal System.IO.FileStream targetAllPath;
        private string ftp_ip = "";
        private string ftppath = "";
        private int ftp_port = 21;
        private string ftp_username = "";
        private string ftp_password = "";
        private string clientpath = "";

        protected internal FtpInfo(string ftp_ip, string ftppath, int ftp_port, string ftp_username, string ftp_password, int unifid)
        {
            this.ftp_ip = ftp_ip;
            this.ftppath = ftppath;
            this.ftp_port = ftp_port;
            this.ftp_username = ftp_username;
            this.ftp_password = ftp_password;
            this.UnifyId = unifid;
        }

        /// <summary>
        /// Clears App_System_Control_IsDown_Error, deletes any earlier download of the same name,
        /// then fetches FtpURL through an FtpClass keyed "control_00" with an empty root folder.
        /// The error flag is set, and a message box shown, when the old file cannot be deleted or
        /// anything throws. A false result from ChokeDownFile only writes a log record and leaves
        /// the flag clear.
        /// </summary>
        protected internal void Start(string controlName)
        {
            try
            {
                AppConfig.App_System_Control_IsDown_Error = false;

                if (!System.IO.Directory.Exists(AppConfig.App_System_Control_Zipfile_Path))
                {
                    System.IO.Directory.CreateDirectory(AppConfig.App_System_Control_Zipfile_Path);
                }
                string localpath = System.IO.Path.Combine(AppConfig.App_System_Control_Zipfile_Path,
                                                              controlName);

                if (System.IO.File.Exists(localpath))
                {
                    try
                    {
                        System.IO.File.Delete(localpath);
                    }
                    catch
                    {
                        AppConfig.App_System_Control_IsDown_Error = true;
                        MessageBox.Show("清除缓存时失败,请确认系统权限", "下载失败!");
                        return;
                    }
                }



                SystemForms.FtpClass csc = new SystemForms.FtpClass("control_00",
                    this.FtpIp, this.FtpPort, "", FtpUserName, FtpPassword, true);

                if (!csc.ChokeDownFile(ftppath, localpath))
                {
                    PublicFunction.Record("下载控件", "下载控件文件:" + localpath);
                }
                csc.Dispose();
                System.Threading.Thread.Sleep(100);
            }
            catch
            {
                AppConfig.App_System_Control_IsDown_Error = true;
                System.Windows.Forms.MessageBox.Show("请确认已经连接上网络或FTP用户名及密码是否使用正确.", "网络连接失败!");

            }
        }
        protected internal int FtpPort
        {
            get { return this.ftp_port; }
            set { this.ftp_port = value; }
        }
        protected internal string FtpIp
        {
            get { return this.ftp_ip; }
            set { this.ftp_ip = value; }
        }
        protected internal string ClientPath
        {
            get { return this.clientpath; }
            set { this.clientpath = value; }
        }
        protected internal string FtpUserName
        {
            get { return this.ftp_username; }
            set { this.ftp_username = value; }
        }
        protected internal string FtpPassword
        {
            get { return this.ftp_password; }
            set { this.ftp_password = value; }
        }
        protected internal string FtpURL
        {
            get { return this.ftppath; }
            set { this.ftppath = value; }
        }
    }

    public class ControlMethod
    {

        /// <summary>
        /// The panel last passed to AddControls. Both click handlers read and clear it, so it must
        /// be set before they fire.
        /// </summary>
        private static Panel mset_web;
        /// <summary>
        /// Rebuilds cshop.set_web from the rows where SERVERVERSION is greater than CLIENTVERSION.
        /// The panel is left untouched when no rows match or cshop is null. The result is false on
        /// every path.
        /// </summary>
        public static bool ComparisonVersion(ControlShop cshop)
        {
            var dt = SQLiteHelper.GetDataTable("SELECT * FROM T_CONTROLS WHERE SERVERVERSION > CLIENTVERSION");
            if (dt != null && dt.Rows.Count > 0)
            {
                var theControlShop = cshop;

                if (theControlShop != null)
                {
                    theControlShop.set_web.Controls.Clear();

                    AddControls(theControlShop.set_web, dt);

                }
            }
            return false;
        }

        private static void AddControls(Panel set_web, System.Data.DataTable dt)
        {
            mset_web = set_web;
            if (dt == null || dt.Rows.Count <= 0)
            {
                return;
            }

            // Both buttons share sball_HandleClick, which tells them apart by their Text, so any
            // change to a caption must be matched there.
            ShoveButton button_update = new ShoveButton();
            // The buttons start with the loading image and switch to lan_1 once all checkboxes are
            // added.
            button_update.BackgroundImage = SolteVex.Properties.Resources.loading;
            button_update.BackImage = SolteVex.Properties.Resources.loading;
            button_update.HoverImage = SolteVex.Properties.Resources.lan_2;
            button_update.Text = "更新选定控件";
            button_update.Location = new System.Drawing.Point(20, 10);
            button_update.Width = 80;
            button_update.HandleClick += new EventHandler<LeftButtonEventArgs>(sball_HandleClick);
            button_update.ShoeButtonTextAlign = ContentAlignment.MiddleCenter;
            
            
            set_web.Controls.Add(button_update);

            ShoveButton sball = new ShoveButton();//建立全选按钮
            sball.Text = "更新所有控件";
            sball.BackgroundImage = SolteVex.Properties.Resources.loading;
            sball.BackImage = SolteVex.Properties.Resources.loading;
            sball.HoverImage = SolteVex.Properties.Resources.lan_2;
            sball.Location = new System.Drawing.Point(130, 10);
            sball.Width = 80;
            sball.HandleClick += new EventHandler<LeftButtonEventArgs>(sball_HandleClick);
            sball.ShoeButtonTextAlign = ContentAlignment.MiddleCenter;
            set_web.Controls.Add(sball);
            int line = 0;
            int column = 0;
            for (int i = 0; i < dt.Rows.Count; i++)//添加checkbox
            {

                CheckBox checkbox = new CheckBox();
                line = i / 7;
                column = i % 7;
                checkbox.Text = dt.Rows[i]["Name"].ToString();
                // Tag carries the row's UnifyId as text; the click handler parses it back to look
                // the row up again.
                checkbox.Tag = dt.Rows[i]["UnifyId"].ToString();
                checkbox.Location = new System.Drawing.Point(10 + column * (checkbox.Width + 5) + 25, 10 + line * (checkbox.Height + 5) + 50);
                set_web.Controls.Add(checkbox);
            }

            button_update.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            button_update.BackImage = SolteVex.Properties.Resources.lan_1;
            sball.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            sball.BackImage = SolteVex.Properties.Resources.lan_1;
        }

        /// <summary>
        /// Collects the checkboxes, replaces the panel content with a progress bar, and downloads
        /// each control in turn on the calling thread. It then unzips the downloads and shows a
        /// closing button.
        /// </summary>
        private static void sball_HandleClick(object sender, LeftButtonEventArgs e)
        {
            System.Collections.Generic.List<CheckBox> checkboxs = new System.Collections.Generic.List<CheckBox>(); ;
            checkboxs.Clear();
            ShoveButton s1 = sender as ShoveButton;
            if (s1 != null)
                foreach (Control c in mset_web.Controls)//所有控件中搜索选中的checkbox
                {
                    CheckBox check = c as CheckBox;
                    if (check != null)
                    {
                        if (s1.Text == "更新所有控件")//判断所点击的按钮是全部更新还是选中的控件
                        {
                            checkboxs.Add(check);
                        }
                        else//点击了更新选定控件
                        {
                            if (check.Checked)
                            {
                                checkboxs.Add(check);
                            }
                        }
                    }
                }
            TelviRen.Shove_ProState ss = new TelviRen.Shove_ProState();
            ss.Size = new System.Drawing.Size(360, 25);
            ss.GoWidth = 0;
            // The progress step is the count divided by 360 in integer division, so any list under
            // 360 entries gives 0, and the step falls back to 360, the bar's width.
            int gowidth = checkboxs.Count;
            gowidth = gowidth / 360;
            if (gowidth <= 0)
                gowidth = 360;
            mset_web.Controls.Clear();

            mset_web.Controls.Add(ss);
            ss.Location = new System.Drawing.Point(mset_web.Width / 2 - ss.Width
                , mset_web.Height / 2 - ss.Height);

            ss.GoWidth = 0;

            System.Data.DataTable dt;
            System.Data.DataRow dr;
            string s_ftpip, s_ftppath, s_ftpusername, s_ftppassword;
            int s_ftpport;
            string file_name;
            FtpInfo ft;
            int uniifyid;
            foreach (CheckBox c in checkboxs)//下载并解压选中的控件
            {
                uniifyid = Shove._Convert.StrToInt(c.Tag.ToString(), -1);
                // A row no longer found is skipped, but the progress bar still advances for it.
                dt = SQLiteHelper.GetDataTable("SELECT * FROM T_CONTROLS WHERE UNIFYID = " + uniifyid);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dr = dt.Rows[0];

                    s_ftpip = dr["FtpIp"].ToString();
                    s_ftppath = dr["FtpPath"].ToString();
                    s_ftpport = Shove._Convert.StrToInt(dr["FtpPort"].ToString(), 21);
                    s_ftpusername = dr["FtpUserName"].ToString();
                    s_ftppassword = dr["FtpPassword"].ToString();
                    file_name = "EIMS_C_" + uniifyid.ToString();
                    ft = new FtpInfo(s_ftpip, s_ftppath, s_ftpport, s_ftpusername, s_ftppassword, uniifyid);
                    ft.Start(file_name + ".rar");
                }
                ss.GoWidth += gowidth;
            }
            // Unzipping runs once after all downloads, on a new ControlShop rather than the one
            // passed to ComparisonVersion.
            ControlShop cs = new ControlShop();
            cs.ControlUnZip(false);
            ShoveButton bok = new ShoveButton();
            bok.Text = "更新结束";
            bok.Width = 103;
            bok.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            bok.BackgroundImage = SolteVex.Properties.Resources.lan_0;
            bok.BackImage = SolteVex.Properties.Resources.lan_0;
            bok.HoverImage = SolteVex.Properties.Resources.lv_2;
            bok.Location = new System.Drawing.Point(ss.Location.X + ss.Width / 2,
                    ss.Location.Y + 50);
            bok.HandleClick += new EventHandler<LeftButtonEventArgs>(sbok_HandleClick);
            mset_web.Controls.Add(bok);
        }//按钮


        public static void UpDateControl(System.Data.DataTable data)
        { }


        /// <summary>
        /// Closes the result view by emptying the shared panel.
        /// </summary>
        private static void sbok_HandleClick(object sender, LeftButtonEventArgs e)
        {
            mset_web.Controls.Clear();
        }//按钮
    }
}
