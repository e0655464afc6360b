/*
 * Fills the upgrade dialog with version labels and decides which of three parts can be upgraded:
 * the client itself, the site on the server, and the local site files. On load, the code checks
 * that a site is selected, loads its record, fills the labels from the server's latest version and
 * the local config, and then starts a background thread. That thread looks up the remote site and
 * cloud versions and updates the labels on the UI thread through Invoke. Each version label keeps
 * its full "display,number" string in Tag, and UpCmd_Click compares the number parts of those
 * Tags. The upgrade button stays locked until the thread sets _RunFinish, and closing the form
 * aborts the thread.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.Properties;
using Shove;
using Shove.Database;
using SolteVex.Business;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    public partial class FrmUpgradeFirst : FrmUpgradeBase
    {
        /// <summary>
        /// The Dispose override in the designer half disposes this when it is non-null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 记录是否正在下载云网站客户端
        /// </summary>
        bool _UpdateESWeb = false;

        /// <summary>
        /// 记录所有程序是否检查完毕
        /// </summary>
        private bool _RunFinish = false;

        /// <summary>
        /// 协程：负责获取云网站客户端的版本
        /// </summary>
        System.Threading.Thread checkESWebVersion = null;

        /// <summary>
        /// Set only by InitData. The background thread reads it in its finally block to decide
        /// whether to append the no-permission marker.
        /// </summary>
        Sites site = null;

        /// <summary>
        /// Has the same signature as SetText and SetLabelText, so the worker thread can pass either
        /// one to Control.Invoke with a label and a version string.
        /// </summary>
        private delegate void setLabelText(Label sender, string version);

        #region 构造函数
        public FrmUpgradeFirst()
        {
            // Must run first, because the handlers wired below attach to controls that this call
            // creates. The hover and leave handlers are wired inside it.
            InitializeComponent();
            this.CorporationName.Text = "";
            UpCmd.Click += new System.EventHandler(UpCmd_Click);
            Cancel.Click += new System.EventHandler(Cancel_Click);
            this.FormClosing += new FormClosingEventHandler(FrmUpgradeFirst_FormClosing);
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The version checks start when the form loads, not when it is constructed.
            InitData();
        }

        #region 初始化数据
        /// <summary>
        /// Replaces the base handler with an empty one, so double-clicking the title does nothing
        /// on this form.
        /// </summary>
        public override void pTitle_MouseDoubleClick(object sender, MouseEventArgs e) { }
        /// <summary>
        /// When no site is selected or no site record is found, no thread is started and _RunFinish
        /// stays false. The upgrade button then only ever shows the "still checking" message.
        /// </summary>
        private void InitData()
        {
            this.pContentTop.Controls.Add(CorporationName);
            CorporationName.BackColor = Color.Transparent;

            if (PublicValue.nowSite.SiteId == "-1" || string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
            {
                ShoveMessageBox shoveBox = new ShoveMessageBox("请在左上角选择需要升级的网站!", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                shoveBox.ShowDialog(this);
            }
            else
            {
                // Convert.ToInt64 throws FormatException if SiteId is not numeric. The "-1" and
                // empty cases were filtered out above.
                site = Sites.GetSiteInformationByUnifyId(Convert.ToInt64(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);

                if (site == null)
                {
                    this.CorporationName.Text = "";
                }
                else
                {
                    this.CorporationName.Text = site.Company + ":";
                    // Runs only when the site record exists, so the company label is filled before
                    // any version is shown.
                    CheckUpdateCondition();
                }
            }
        }

        /// <summary>
        /// 检查是否可以升级
        /// </summary>
        private void CheckUpdateCondition()
        {
            long siteId = long.Parse(PublicValue.nowSite.SiteId);

            //获取服务器的犀牛宝升级信息
            string msg;
            // Versions come as "display,number". For example, "3.2.7,46" shows "V3.2.7", and the
            // whole string goes into Tag for the number comparisons in UpCmd_Click.
            string serverVersion = UpgradeClass.GetServerLastVersion(out msg);
            // When the lookup returns nothing but gives a message, ESVersion keeps its designer
            // text and a null Tag. UpCmd_Click then treats both web parts as not upgradable.
            if (string.IsNullOrEmpty(serverVersion) && !string.IsNullOrEmpty(msg))
            {
                serverVersion = msg;
            }
            else
            {
                this.ESVersion.Text = "V" + serverVersion.Split(',')[0];
                this.ESVersion.Tag = serverVersion;
                // Stored globally because the terminal comparison in UpCmd_Click and
                // FrmUpgradeSecend read it from here.
                PublicValue.systemConfig.server_version_num = serverVersion;
            }

            this.ECVersion.Text = "V" + PublicValue.systemConfig.version_num.Split(',')[0];
            ECVersion.Tag = PublicValue.systemConfig.version_num;

            // This fills DSVersion with the local client version for now. If the remote lookup
            // later returns no "." and "," version, the text is replaced but this Tag is kept.
            this.DSVersion.Text = "D" + PublicValue.systemConfig.version_num.Split(',')[0];
            this.DSVersion.Tag = PublicValue.systemConfig.version_num;

            Sites site = Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                FDVersion.Text = "无网站文件";
                this.DSVersion.Text = "无网站FTP信息";
            }
            else
            {
                this.FDVersion.Text = "D" + site.SiteBuilderVersion.Split(',')[0];
                FDVersion.Tag = site.SiteBuilderVersion;
                // A null Tag makes UpCmd_Click skip the local site files when deciding whether an
                // upgrade is needed.
                if (string.IsNullOrEmpty(site.DirectoryPath))
                {
                    FDVersion.Text = "无网站文件";
                    FDVersion.Tag = null;
                }
                else
                {
                    // The project path is DirectoryPath\Name.eims passed through UpDateProj. Only
                    // the existence of the returned path is checked here.
                    string oldProj = PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims");
                    if (!System.IO.File.Exists(oldProj))
                    {
                        FDVersion.Text = "网站文件无效";
                        FDVersion.Tag = null;
                    }
                }
                // Started only when the site exists. Because it is a background thread, it does
                // not keep the process alive on exit.
                checkESWebVersion = new System.Threading.Thread(GetRemoteWebVersion);
                checkESWebVersion.IsBackground = true;
                checkESWebVersion.Start();
            }

        }

        /// <summary>
        /// 获取远程站点的版本信息
        /// </summary>
        private void GetRemoteWebVersion()
        {
            //此时，网站还没有升级，那么需要获得网站的最新版本
            //获取服务器的最新版本<一>
            UpgradeClass.GetVersionErrorMsg msg;
            // The first lookup takes no site id. The lookup by site id below is used only if this
            // one returns nothing.
            string v = UpgradeClass.GetRemoteWebVersion(out msg);
            long siteId;

            //获取服务器最新版本<二>
            UpgradeClass.GetVersionErrorByURL msg2;
            if (string.IsNullOrEmpty(v))
            {
                siteId = long.Parse(PublicValue.nowSite.SiteId);
                v = UpgradeClass.GetRemoteWebVersion(siteId, out msg2);
                if (string.IsNullOrEmpty(v))
                {
                    // These are the error texts shown. A first failure of "no info" or "connection
                    // failed" is shown alone. Otherwise, two different messages are joined with
                    // "或", and matching messages are shown once.
                    if (msg == UpgradeClass.GetVersionErrorMsg.无可用信息
                        || msg == UpgradeClass.GetVersionErrorMsg.连接失败)
                    {
                        v = msg.ToString();
                    }
                    else if (msg.ToString() != msg2.ToString())
                    {
                        v = msg.ToString() + "或" + msg2.ToString();
                    }
                    else
                    {
                        v = msg.ToString();
                    }
                }
                // A second lookup that succeeds keeps the full "display,number" string in v;
                // SetLabelText formats it.

            }
            setLabelText setText = SetLabelText;
            // Invoke runs SetLabelText on the UI thread and blocks until it is done. SetLabelText
            // always sets _RunFinish, so the upgrade button unlocks here, before the cloud lookup
            // below.
            this.Invoke(setText, DSVersion, v);

            //读取当前云的最新版本
            CloudBusinessLogic cbl = new CloudBusinessLogic();
            string desc = string.Empty;
            // An unparsable SiteId becomes -1. An empty result returns before the try block, so
            // the no-permission marker is not appended.
            DataTable dt_param = cbl.Cloud_Get_TorneniaVersion(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), out desc);
            if (dt_param == null || dt_param.Rows.Count == 0)
            {
                return;
            }
            try
            {
                setLabelText setText2 = SetText;
                // Both values go through SetText, which puts only the number part into Tag.
                // FSVersion and FCVersion are display-only, because UpCmd_Click never reads them.
                this.Invoke(setText2, FSVersion, dt_param.Rows[0]["server"].ToString());
                this.Invoke(setText2, FCVersion, dt_param.Rows[0]["site"].ToString());
            }
            catch { }
            finally
            {
                // Runs even if reading the rows or Invoke throws, since the catch above swallows
                // every exception.
                if (site != null)
                {//非自己的网站，则只能升级一次，之后无法再次升级
                    if (!PublicFunction.IsWebUpdate(site.Source, site.OwnerId))
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            this.FCVersion.Text = this.FCVersion.Text + "(无权限升级)";
                            this.FDVersion.Text = this.FDVersion.Text + "(无权限升级)";
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 设置label的值
        /// </summary>
        private void SetText(Label sender, string version)
        {
            // An empty version leaves the label unchanged. With exactly two comma parts,
            // "3.2.7,46" gives the text "3.2.7" and the Tag "46". Any other shape is shown as is,
            // without setting _RunFinish.
            if (string.IsNullOrEmpty(version)) return;
            string[] splits = version.Split(',');
            if (splits.Length != 2)
            {
                sender.Text = version;
            }
            else
            {
                sender.Text = splits[0];
                sender.Tag = splits[1];
                _RunFinish = true;
            }
        }

        /// <summary>
        /// 设置label的值
        /// </summary>
        private void SetLabelText(Label sender, string version)
        {
            // Parenthesised lookup errors are shown raw. A string with both "." and "," becomes
            // "D" plus its first part, with the full string kept in Tag, so "3.2.7,46" shows
            // "D3.2.7". Anything else is shown raw and keeps the earlier Tag.
            if (version.Contains("(" + UpgradeClass.GetVersionErrorMsg.无可用信息 + ")")
                || version.Contains("(" + UpgradeClass.GetVersionErrorMsg.连接失败 + ")"))
            {
                sender.Text = version;
            }
            else if (version.Contains(".") && version.Contains(","))
            {
                sender.Text = "D" + version.Split(',')[0];
                sender.Tag = version;
            }
            else
            {
                sender.Text = version;
            }
            _RunFinish = true;
        }
        #endregion

        #region 升级按钮
        private void UpCmd_Click(object sender, EventArgs e)
        {
            // _RunFinish is written by the worker thread and read here on the UI thread. Until the
            // thread has set DSVersion, every click only shows this notice.
            if (!_RunFinish)
            {
                ShoveMessageBox shoveBox = new ShoveMessageBox("正在检查版本中,请稍后...", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                shoveBox.ShowDialog(this);
                return;
            }

            // Becomes true if any of the three parts below is behind. It decides between the
            // "already latest" path and the upgrade form.
            bool BeUpdate = false;

            FrmUpgradeSecend.UpdateMessage terminalMsg = new FrmUpgradeSecend.UpdateMessage();

            FrmUpgradeSecend.UpdateMessage serverWebMsg = new FrmUpgradeSecend.UpdateMessage();

            FrmUpgradeSecend.UpdateMessage clientWebMsg = new FrmUpgradeSecend.UpdateMessage();

            // Compares the number parts, with -1 used when a part cannot be parsed. For example, a
            // server "3.2.7,46" against a local "3.2.6,45" gives 46 > 45, so the client is
            // upgraded.
            if (ECVersion.Tag != null
                && Shove._Convert.StrToInt(PublicValue.systemConfig.server_version_num.Split(',')[1], -1) > Shove._Convert.StrToInt(ECVersion.Tag.ToString().Split(',')[1], -1))
            {
                terminalMsg.BeUpdate = true;
                terminalMsg.Message = "";
                terminalMsg.FullVersion = ECVersion.Tag.ToString();
                terminalMsg.Version = ECVersion.Text;
                BeUpdate = true;
            }
            else
            {
                // When the numbers differ or the Tag is missing, the displayed text goes into
                // Message and Version is left unset. When they are equal, Version is set and
                // Message stays empty.
                if (ECVersion.Tag == null
                    || Shove._Convert.StrToInt(PublicValue.systemConfig.server_version_num.Split(',')[1], -1) != Shove._Convert.StrToInt(ECVersion.Tag.ToString().Split(',')[1], -1))
                {
                    terminalMsg.Message = ECVersion.Text;
                    terminalMsg.FullVersion = ECVersion.Tag.ToString();
                    terminalMsg.BeUpdate = false;
                }
                else
                {
                    terminalMsg.Message = "";
                    terminalMsg.FullVersion = ECVersion.Tag.ToString();
                    terminalMsg.Version = ECVersion.Text;
                    terminalMsg.BeUpdate = false;
                }
            }

            if (terminalMsg.BeUpdate)
            {
                // Answering No here abandons the whole upgrade, including both web parts.
                ShoveMessageBox shoveMessageBox = new ShoveMessageBox("升级过程中将会重启客户端是否继续?", "系统提示", MessageBoxButtons.YesNo);
                if (shoveMessageBox.ShowDialog() == DialogResult.No)
                {
                    return;
                }
            }

            // ESVersion holds the server's latest version and DSVersion holds the remote site's
            // version. Both Tags must be present for the site to count as behind.
            if (DSVersion.Tag != null && ESVersion.Tag != null
                && Shove._Convert.StrToInt(ESVersion.Tag.ToString().Split(',')[1], -1) > Shove._Convert.StrToInt(DSVersion.Tag.ToString().Split(',')[1], -1))
            {
                serverWebMsg.BeUpdate = true;
                serverWebMsg.Message = "";
                serverWebMsg.FullVersion = DSVersion.Tag.ToString();
                serverWebMsg.Version = DSVersion.Text;
                BeUpdate = true;
            }
            else
            {
                if (DSVersion.Tag == null || ESVersion.Tag == null
                    || Shove._Convert.StrToInt(ESVersion.Tag.ToString().Split(',')[1], -1) != Shove._Convert.StrToInt(DSVersion.Tag.ToString().Split(',')[1], -1))
                {
                    serverWebMsg.Message = DSVersion.Text;
                    serverWebMsg.BeUpdate = false;
                }
                else
                {
                    serverWebMsg.Message = "";
                    serverWebMsg.FullVersion = DSVersion.Tag.ToString();
                    serverWebMsg.Version = DSVersion.Text;
                    serverWebMsg.BeUpdate = false;
                }
            }

            // Same rule as above, but checks the local site files in FDVersion against the
            // server's latest version.
            if (FDVersion.Tag != null && ESVersion.Tag != null
                && Shove._Convert.StrToInt(ESVersion.Tag.ToString().Split(',')[1], -1) > Shove._Convert.StrToInt(FDVersion.Tag.ToString().Split(',')[1], -1))
            {
                clientWebMsg.BeUpdate = true;
                clientWebMsg.Message = "";
                clientWebMsg.FullVersion = FDVersion.Tag.ToString();
                clientWebMsg.Version = FDVersion.Text;
                BeUpdate = true;
            }
            else
            {
                if (FDVersion.Tag == null || ESVersion.Tag == null
                    || Shove._Convert.StrToInt(ESVersion.Tag.ToString().Split(',')[1], -1) != Shove._Convert.StrToInt(FDVersion.Tag.ToString().Split(',')[1], -1))
                {
                    clientWebMsg.Message = FDVersion.Text;
                    clientWebMsg.BeUpdate = false;
                }
                else
                {
                    clientWebMsg.Message = "";
                    clientWebMsg.FullVersion = FDVersion.Tag.ToString();
                    clientWebMsg.Version = FDVersion.Text;
                    clientWebMsg.BeUpdate = false;
                }
            }

            // Loaded again for the FTP upload offer and the ownership check below.
            Sites site = Sites.GetSiteInformationByUnifyId(Convert.ToInt64(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
            if (!BeUpdate)
            {
                //web版本修复，上云的网站，以不修复网站运行的云IDE，当网站上传到FTP后，继续显示“无网站文件”提示
                if (DSVersion.Text.Trim() == "无网站文件")
                {
                    // The upload is offered only when the local project file exists. On Yes, the
                    // form closes before the whole-site upload starts.
                    if (site != null && System.IO.File.Exists(PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims")))
                    {
                        ShoveMessageBox msgBox = new ShoveMessageBox("FTP上没有网站文件，是否将本地网站文件传到FTP？", "FTP上的网站文件不存在！", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (msgBox.ShowDialog() == DialogResult.Yes)
                        {
                            this.Close();
                            SiteOptionHelp optionHelp = new SiteOptionHelp();
                            optionHelp.InitializeData(site, null, 1);
                            optionHelp.DataTransfer(SiteOptionHelp.TransfType.上传整站文件);
                        }
                    }
                }

                // Shown on every path through this branch, including after the upload offer.
                ShoveMessageBox shoveBox = new ShoveMessageBox("当前已经是最新版本!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                shoveBox.ShowDialog(this);
            }
            else
            {
                // The client already matches the server's latest version, and IsWebUpdate refuses
                // this site's source and owner, so the upgrade form is not opened.
                if (ESVersion.Text.Equals(ECVersion.Text) && !PublicFunction.IsWebUpdate(site.Source, site.OwnerId))
                {
                    ShoveMessageBox shoveBox = new ShoveMessageBox(" 对不起，您不是网站拥有者，不能升级", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    shoveBox.ShowDialog();
                }
                else
                {
                    // Receives the company text, the server version string and the three part
                    // messages. The form is hidden while it runs, then closed.
                    FrmUpgradeSecend fus = new FrmUpgradeSecend(this.CorporationName.Text, PublicValue.systemConfig.server_version_num, terminalMsg, serverWebMsg, clientWebMsg, false);
                    this.Hide();
                    fus.ShowDialog();
                    // 撤销升级时 fus 取消了关闭、隐藏自己来结束 ShowDialog；Mono 这时不发它的 FormClosed，
                    // 它的 ShowDialog 停用的本窗体不会重新启用，停用的窗体 Close 不掉，桌面也就一直停用
                    this.Enabled = true;
                    Close();
                }
            }
        }
        #endregion

        #region 关闭按钮
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // When the form was shown with ShowDialog, setting DialogResult ends the dialog, and
            // that raises FormClosing.
            this.DialogResult = DialogResult.Yes;
        }
        #endregion

        #region 窗体关闭事件
        void FrmUpgradeFirst_FormClosing(object sender, EventArgs e)
        {
            // Stops the version thread if it was started. Any exception from Abort is swallowed,
            // so closing continues.
            if (this.checkESWebVersion != null)
            {
                try
                {
                    checkESWebVersion.Abort();
                }
                catch { }
            }
        }
        #endregion

        #region 按钮状态控制
        /// <summary>
        /// The hover and leave handlers swap BackgroundImage between the highlighted and normal
        /// resources. The Image set in the designer is not changed.
        /// </summary>
        private void UpCmd_MouseHover(object sender, System.EventArgs e)
        {
            this.UpCmd.BackgroundImage = global::SolteVex.Properties.Resources.clinent_up_begin_1;
        }

        private void UpCmd_MouseLeave(object sender, System.EventArgs e)
        {
            this.UpCmd.BackgroundImage = global::SolteVex.Properties.Resources.client_up_begin;
        }

        private void Cancel_MouseHover(object sender, System.EventArgs e)
        {
            this.Cancel.BackgroundImage = global::SolteVex.Properties.Resources.client_up_cancel_1;
        }

        private void Cancel_MouseLeave(object sender, System.EventArgs e)
        {
            this.Cancel.BackgroundImage = global::SolteVex.Properties.Resources.client_up_cancel;
        }
        #endregion
    }
}
