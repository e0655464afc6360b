/*
 * Runs a four-step upgrade (terminal patch, local site, server site, result check) and shows its
 * progress. Each step raises the shared _CurrentStep and does its work through _UpgradeClass. It
 * reports through UpgradeSurcess or ShowMsg, which choose the row by _CurrentStep, and then starts
 * the next step on a new thread. The terminal step downloads a patch polled by a timer, writes
 * HoldOnWork.ini and launches the starter; a window built with isContinue resumes at the local
 * site. A nonzero step makes closing ask to cancel and roll back; zero lets the window close.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Shove._IO;
using TelviRen;
using SolteVex.PublicClass;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 升级程序过程显示界面
    /// </summary>
    public class FrmUpgradeSecend : FrmUpgradeBase
    {
        #region 升级信息

        /// <summary>
        /// This holds the version check result for one part (terminal, local site or server site)
        /// and whether that part's upgrade succeeded.
        /// </summary>
        public struct UpdateMessage
        {
            //更新版本
            public string FullVersion;

            /// <summary>
            /// Set to _EServerVersion when the part's step succeeds. FullVersion, passed in, is
            /// what the final check and the result dialog use.
            /// </summary>
            public string Version;

            //更新信息
            public string Message;

            //是否需要更新
            public bool BeUpdate;

            //更新是否成功
            public bool UpdateSucess;
        }

        /// <summary>
        /// This delegate lets worker threads run UpgradeSurcess on the UI thread through Invoke.
        /// </summary>
        private delegate void UpdateSucess();

        #endregion

        #region 变量定义

        /// <summary>
        /// 总步骤宽度
        /// </summary>
        private int _StepWidth;

        /// <summary>
        /// 当前进行步数
        /// </summary>
        private int _CurrentStep;

        /// <summary>
        /// 是否已经取消
        /// </summary>
        private bool _CancelUpdate;

        /// <summary>
        /// 取消是否完成
        /// </summary>
        private bool _Cancelfinish;

        /// <summary>
        /// 服务器集群站群版本
        /// </summary>
        private readonly String _EServerVersion;

        /// <summary>
        /// 客户端升级信息
        /// </summary>
        private UpdateMessage _eCMsg;

        /// <summary>
        /// 服务器端升级信息
        /// </summary>
        private UpdateMessage _eSWebMsg;
        /// <summary>
        /// 本地网站升级信息
        /// </summary>
        private UpdateMessage _eCWebMsg;
        //上级更新步骤是否成功
        private Boolean _isContinue;

        /// <summary>
        /// Patch name from GetUpdatePacherName. It is empty until the terminal step runs, and the
        /// tick handler skips progress while it is empty.
        /// </summary>
        private string _UpgradePatherName;
        /// <summary>
        /// Passed on only to FrmUpgrdeStop after a cancel finishes.
        /// </summary>
        private string _CorporationName;

        #endregion

        #region 构造函数

        /// <summary>
        /// UpdateMessage is a struct, so the three messages are copied; later changes to the fields
        /// here never reach the caller's values.
        /// </summary>
        public FrmUpgradeSecend(string corporationName, String eServerVersion, UpdateMessage eCMsg, UpdateMessage eSWebMsg,
            UpdateMessage eCWebMsg, Boolean isContinue)
        {

            _UpgradePatherName = "";
            _CorporationName = corporationName;
            _EServerVersion = eServerVersion;
            _eCMsg = eCMsg;
            _eSWebMsg = eSWebMsg;
            _eCWebMsg = eCWebMsg;
            _isContinue = isContinue;
            InitializeComponent();
            UpProgress.MaximumSize = new Size(344, 18);
            // The designer text "升级中..." is cleared on these rows, so a row shows text only once
            // its step reports.
            UpdateSTerrace.Text = "";
            UpdateSClientWeb.Text = "";
            UpdateSServerWeb.Text = "";
            CheckSUpdate.Text = "";
            // UpgradeClass is handed TotallProgress for progress, ShowMsg for status text, and the
            // three BeUpdate flags.
            showProcess = new UpgradeClass.ShowProcess(TotallProgress);
            showState = new UpgradeClass.ShowState(ShowMsg);
            _UpgradeClass = new UpgradeClass(this, showProcess, showState, eCMsg.BeUpdate, eCWebMsg.BeUpdate, eSWebMsg.BeUpdate);
            // The tray button and the base class's minimize picture share one handler.
            MiniCmd.HandleClick += MiniCmd_Click;
            pic_min.Click += MiniCmd_Click;
            Cancel.HandleClick += Cancel_Click;
            FormClosing += FrmUpgradeSecend_FormClosing;
            // The bar is split into four equal steps (terminal, local site, server site, check);
            // with the 344-pixel maximum width each step is 344 / 4 = 86 pixels.
            _StepWidth = (UpProgress.MaximumSize.Width / 4);
        }

        #endregion

        #region 变量

        //升级进度条
        public TelviRen.Shove_ProState UpProgress;


        //重绘制进度条
        private Timer RefreshProgress;
        //终端软件线程
        private ThreadUpdate threadUpdateETerrace;

        //客户端网站线程
        private Thread _UpdateEClientWeb;

        //服务器端网站线程
        private Thread _UpdateEServerWeb;

        //刷新线程
        private Thread _CheckUpdated;

        /// <summary>
        /// Runs RollbackOption after a confirmed close; ShowMsg aborts it once "已撤销操作" arrives.
        /// </summary>
        private Thread _CancelThread;

        //终端显示检测
        private UpgradeClass.ShowProcess showProcess;

        /// <summary>
        /// Also given to FrmUpgrdeCancel, and invoked from the step threads to put text on the
        /// current row.
        /// </summary>
        private UpgradeClass.ShowState showState;
        //取消信息
        private FrmUpgrdeCancel _FrmCancel;

        /// <summary>
        /// Shared by all steps. The closing handler checks its CancelUpdate flag so that it asks
        /// only once.
        /// </summary>
        private UpgradeClass _UpgradeClass;

        #endregion

        #region 控件

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label UpdateProgress;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox UpdateTerrace;
        private System.Windows.Forms.Label UpdateSTerrace;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label UpdateSClientWeb;
        private System.Windows.Forms.PictureBox UpdateClientWeb;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox UpdateServerWeb;
        private System.Windows.Forms.Label UpdateSServerWeb;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox CheckUpdate;
        private System.Windows.Forms.Label CheckSUpdate;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.Panel panel1;
        protected internal SolteVex.UControl.Detail.WeldeTix Cancel;
        protected internal SolteVex.UControl.Detail.WeldeTix MiniCmd;

        #endregion

        /// <summary>
        /// components owns the RefreshProgress timer, so disposing it here releases that timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out an eight-row table under the base title bar: header image, title and percent,
        /// bar, the four step rows, and the button panel. The terminal row and the Cancel button
        /// start hidden, and the base close picture is moved to (343, 3).
        /// </summary>
        private void InitializeComponent()
        {
              this.components = new System.ComponentModel.Container();
              System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpgradeSecend));
              this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
              this.UpProgress = new TelviRen.Shove_ProState();
              this.pictureBox1 = new System.Windows.Forms.PictureBox();
              this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
              this.label1 = new System.Windows.Forms.Label();
              this.UpdateProgress = new System.Windows.Forms.Label();
              this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
              this.pictureBox6 = new System.Windows.Forms.PictureBox();
              this.label2 = new System.Windows.Forms.Label();
              this.UpdateTerrace = new System.Windows.Forms.PictureBox();
              this.UpdateSTerrace = new System.Windows.Forms.Label();
              this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
              this.pictureBox7 = new System.Windows.Forms.PictureBox();
              this.label4 = new System.Windows.Forms.Label();
              this.UpdateClientWeb = new System.Windows.Forms.PictureBox();
              this.UpdateSClientWeb = new System.Windows.Forms.Label();
              this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
              this.pictureBox8 = new System.Windows.Forms.PictureBox();
              this.label5 = new System.Windows.Forms.Label();
              this.UpdateServerWeb = new System.Windows.Forms.PictureBox();
              this.UpdateSServerWeb = new System.Windows.Forms.Label();
              this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
              this.pictureBox9 = new System.Windows.Forms.PictureBox();
              this.label6 = new System.Windows.Forms.Label();
              this.CheckUpdate = new System.Windows.Forms.PictureBox();
              this.CheckSUpdate = new System.Windows.Forms.Label();
              this.panel1 = new System.Windows.Forms.Panel();
              this.Cancel = new SolteVex.UControl.Detail.WeldeTix();
              this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
              this.RefreshProgress = new System.Windows.Forms.Timer(this.components);
              ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
              this.tableLayoutPanel2.SuspendLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
              this.flowLayoutPanel1.SuspendLayout();
              this.flowLayoutPanel2.SuspendLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).BeginInit();
              this.flowLayoutPanel3.SuspendLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.UpdateClientWeb)).BeginInit();
              this.flowLayoutPanel4.SuspendLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).BeginInit();
              this.flowLayoutPanel5.SuspendLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.CheckUpdate)).BeginInit();
              this.panel1.SuspendLayout();
              this.SuspendLayout();
              // 
              // pic_min
              // 
              this.pic_min.Location = new System.Drawing.Point(272, 0);
              this.pic_min.Size = new System.Drawing.Size(31, 47);
              // 
              // pic_max
              // 
              this.pic_max.Location = new System.Drawing.Point(303, 0);
              this.pic_max.Size = new System.Drawing.Size(31, 47);
              // 
              // pbClose
              // 
              this.pbClose.Location = new System.Drawing.Point(343, 3);
              // 
              // tableLayoutPanel2
              // 
              this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
              this.tableLayoutPanel2.ColumnCount = 1;
              this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
              this.tableLayoutPanel2.Controls.Add(this.UpProgress, 0, 2);
              this.tableLayoutPanel2.Controls.Add(this.pictureBox1, 0, 0);
              this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 1);
              this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 3);
              this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel3, 0, 4);
              this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel4, 0, 5);
              this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel5, 0, 6);
              this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 7);
              this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
              this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 36);
              this.tableLayoutPanel2.Name = "tableLayoutPanel2";
              this.tableLayoutPanel2.RowCount = 8;
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 38.48551F));
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20.20489F));
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
              this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 41.3096F));
              this.tableLayoutPanel2.Size = new System.Drawing.Size(381, 248);
              this.tableLayoutPanel2.TabIndex = 24;
              // 
              // UpProgress
              // 
              this.UpProgress.Display_Progress = false;
              this.UpProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
              this.UpProgress.GoWidth = 0;
              this.UpProgress.Location = new System.Drawing.Point(15, 86);
              this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
              this.UpProgress.Name = "UpProgress";
              this.UpProgress.P_Left = 2;
              this.UpProgress.P_Left_Mid = 0;
              this.UpProgress.P_Right = 2;
              this.UpProgress.P_Right_Mid = 349;
              this.UpProgress.Size = new System.Drawing.Size(351, 10);
              this.UpProgress.TabIndex = 42;
              // 
              // pictureBox1
              // 
              this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
              this.pictureBox1.Location = new System.Drawing.Point(0, 0);
              this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
              this.pictureBox1.Name = "pictureBox1";
              this.pictureBox1.Size = new System.Drawing.Size(381, 20);
              this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.pictureBox1.TabIndex = 33;
              this.pictureBox1.TabStop = false;
              // 
              // flowLayoutPanel1
              // 
              this.flowLayoutPanel1.Controls.Add(this.label1);
              this.flowLayoutPanel1.Controls.Add(this.UpdateProgress);
              this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
              this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 20);
              this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
              this.flowLayoutPanel1.Name = "flowLayoutPanel1";
              this.flowLayoutPanel1.Size = new System.Drawing.Size(381, 52);
              this.flowLayoutPanel1.TabIndex = 35;
              // 
              // label1
              // 
              this.label1.BackColor = System.Drawing.Color.Transparent;
              this.label1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
              this.label1.ForeColor = System.Drawing.Color.DimGray;
              this.label1.Location = new System.Drawing.Point(8, 0);
              this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
              this.label1.Name = "label1";
              this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
              this.label1.Size = new System.Drawing.Size(149, 40);
              this.label1.TabIndex = 1;
              this.label1.Text = "升级进行中...";
              this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // UpdateProgress
              // 
              this.UpdateProgress.BackColor = System.Drawing.Color.Transparent;
              this.UpdateProgress.Location = new System.Drawing.Point(163, 0);
              this.UpdateProgress.Name = "UpdateProgress";
              this.UpdateProgress.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
              this.UpdateProgress.Size = new System.Drawing.Size(91, 35);
              this.UpdateProgress.TabIndex = 2;
              this.UpdateProgress.Text = "已完成 0%";
              // 
              // flowLayoutPanel2
              // 
              this.flowLayoutPanel2.AutoSize = true;
              this.flowLayoutPanel2.Controls.Add(this.pictureBox6);
              this.flowLayoutPanel2.Controls.Add(this.label2);
              this.flowLayoutPanel2.Controls.Add(this.UpdateTerrace);
              this.flowLayoutPanel2.Controls.Add(this.UpdateSTerrace);
              this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
              this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 99);
              this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
              this.flowLayoutPanel2.Name = "flowLayoutPanel2";
              this.flowLayoutPanel2.Size = new System.Drawing.Size(381, 23);
              this.flowLayoutPanel2.TabIndex = 36;
              this.flowLayoutPanel2.Visible = false;
              // 
              // pictureBox6
              // 
              this.pictureBox6.Image = global::SolteVex.Properties.Resources.client_up_ljup;
              this.pictureBox6.Location = new System.Drawing.Point(20, 6);
              this.pictureBox6.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
              this.pictureBox6.Name = "pictureBox6";
              this.pictureBox6.Size = new System.Drawing.Size(13, 10);
              this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.pictureBox6.TabIndex = 33;
              this.pictureBox6.TabStop = false;
              // 
              // label2
              // 
              this.label2.AutoSize = true;
              this.label2.Dock = System.Windows.Forms.DockStyle.Left;
              this.label2.Location = new System.Drawing.Point(39, 2);
              this.label2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.label2.Name = "label2";
              this.label2.Size = new System.Drawing.Size(41, 19);
              this.label2.TabIndex = 1;
              this.label2.Text = "犀牛云";
              this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // UpdateTerrace
              // 
              this.UpdateTerrace.Dock = System.Windows.Forms.DockStyle.Left;
              this.UpdateTerrace.InitialImage = null;
              this.UpdateTerrace.Location = new System.Drawing.Point(88, 3);
              this.UpdateTerrace.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
              this.UpdateTerrace.Name = "UpdateTerrace";
              this.UpdateTerrace.Size = new System.Drawing.Size(17, 17);
              this.UpdateTerrace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.UpdateTerrace.TabIndex = 2;
              this.UpdateTerrace.TabStop = false;
              // 
              // UpdateSTerrace
              // 
              this.UpdateSTerrace.AutoSize = true;
              this.UpdateSTerrace.Dock = System.Windows.Forms.DockStyle.Left;
              this.UpdateSTerrace.Location = new System.Drawing.Point(111, 2);
              this.UpdateSTerrace.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.UpdateSTerrace.Name = "UpdateSTerrace";
              this.UpdateSTerrace.Size = new System.Drawing.Size(59, 19);
              this.UpdateSTerrace.TabIndex = 32;
              this.UpdateSTerrace.Text = "升级中...";
              this.UpdateSTerrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // flowLayoutPanel3
              // 
              this.flowLayoutPanel3.AutoSize = true;
              this.flowLayoutPanel3.Controls.Add(this.pictureBox7);
              this.flowLayoutPanel3.Controls.Add(this.label4);
              this.flowLayoutPanel3.Controls.Add(this.UpdateClientWeb);
              this.flowLayoutPanel3.Controls.Add(this.UpdateSClientWeb);
              this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
              this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 122);
              this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
              this.flowLayoutPanel3.Name = "flowLayoutPanel3";
              this.flowLayoutPanel3.Size = new System.Drawing.Size(381, 23);
              this.flowLayoutPanel3.TabIndex = 37;
              // 
              // pictureBox7
              // 
              this.pictureBox7.Image = global::SolteVex.Properties.Resources.client_up_ljup;
              this.pictureBox7.Location = new System.Drawing.Point(20, 6);
              this.pictureBox7.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
              this.pictureBox7.Name = "pictureBox7";
              this.pictureBox7.Size = new System.Drawing.Size(13, 10);
              this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.pictureBox7.TabIndex = 33;
              this.pictureBox7.TabStop = false;
              // 
              // label4
              // 
              this.label4.AutoSize = true;
              this.label4.Dock = System.Windows.Forms.DockStyle.Left;
              this.label4.Location = new System.Drawing.Point(39, 2);
              this.label4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.label4.Name = "label4";
              this.label4.Size = new System.Drawing.Size(125, 19);
              this.label4.TabIndex = 0;
              this.label4.Text = "升级本地网站管理系统";
              this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
              // 
              // UpdateClientWeb
              // 
              this.UpdateClientWeb.Dock = System.Windows.Forms.DockStyle.Left;
              this.UpdateClientWeb.InitialImage = null;
              this.UpdateClientWeb.Location = new System.Drawing.Point(172, 3);
              this.UpdateClientWeb.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
              this.UpdateClientWeb.Name = "UpdateClientWeb";
              this.UpdateClientWeb.Size = new System.Drawing.Size(17, 17);
              this.UpdateClientWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.UpdateClientWeb.TabIndex = 3;
              this.UpdateClientWeb.TabStop = false;
              // 
              // UpdateSClientWeb
              // 
              this.UpdateSClientWeb.AutoSize = true;
              this.UpdateSClientWeb.Dock = System.Windows.Forms.DockStyle.Left;
              this.UpdateSClientWeb.Location = new System.Drawing.Point(195, 2);
              this.UpdateSClientWeb.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.UpdateSClientWeb.Name = "UpdateSClientWeb";
              this.UpdateSClientWeb.Size = new System.Drawing.Size(59, 19);
              this.UpdateSClientWeb.TabIndex = 33;
              this.UpdateSClientWeb.Text = "升级中...";
              this.UpdateSClientWeb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // flowLayoutPanel4
              // 
              this.flowLayoutPanel4.AutoSize = true;
              this.flowLayoutPanel4.Controls.Add(this.pictureBox8);
              this.flowLayoutPanel4.Controls.Add(this.label5);
              this.flowLayoutPanel4.Controls.Add(this.UpdateServerWeb);
              this.flowLayoutPanel4.Controls.Add(this.UpdateSServerWeb);
              this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
              this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 145);
              this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
              this.flowLayoutPanel4.Name = "flowLayoutPanel4";
              this.flowLayoutPanel4.Size = new System.Drawing.Size(381, 23);
              this.flowLayoutPanel4.TabIndex = 38;
              // 
              // pictureBox8
              // 
              this.pictureBox8.Image = global::SolteVex.Properties.Resources.client_up_ljup;
              this.pictureBox8.Location = new System.Drawing.Point(20, 6);
              this.pictureBox8.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
              this.pictureBox8.Name = "pictureBox8";
              this.pictureBox8.Size = new System.Drawing.Size(13, 10);
              this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.pictureBox8.TabIndex = 33;
              this.pictureBox8.TabStop = false;
              // 
              // label5
              // 
              this.label5.AutoSize = true;
              this.label5.Dock = System.Windows.Forms.DockStyle.Left;
              this.label5.Location = new System.Drawing.Point(39, 2);
              this.label5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.label5.Name = "label5";
              this.label5.Size = new System.Drawing.Size(137, 19);
              this.label5.TabIndex = 0;
              this.label5.Text = "升级服务器网站管理系统";
              this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
              // 
              // UpdateServerWeb
              // 
              this.UpdateServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
              this.UpdateServerWeb.InitialImage = null;
              this.UpdateServerWeb.Location = new System.Drawing.Point(184, 3);
              this.UpdateServerWeb.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
              this.UpdateServerWeb.Name = "UpdateServerWeb";
              this.UpdateServerWeb.Size = new System.Drawing.Size(17, 17);
              this.UpdateServerWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.UpdateServerWeb.TabIndex = 4;
              this.UpdateServerWeb.TabStop = false;
              // 
              // UpdateSServerWeb
              // 
              this.UpdateSServerWeb.AutoSize = true;
              this.UpdateSServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
              this.UpdateSServerWeb.Location = new System.Drawing.Point(207, 2);
              this.UpdateSServerWeb.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.UpdateSServerWeb.Name = "UpdateSServerWeb";
              this.UpdateSServerWeb.Size = new System.Drawing.Size(59, 19);
              this.UpdateSServerWeb.TabIndex = 34;
              this.UpdateSServerWeb.Text = "升级中...";
              this.UpdateSServerWeb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // flowLayoutPanel5
              // 
              this.flowLayoutPanel5.AutoSize = true;
              this.flowLayoutPanel5.Controls.Add(this.pictureBox9);
              this.flowLayoutPanel5.Controls.Add(this.label6);
              this.flowLayoutPanel5.Controls.Add(this.CheckUpdate);
              this.flowLayoutPanel5.Controls.Add(this.CheckSUpdate);
              this.flowLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
              this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 168);
              this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
              this.flowLayoutPanel5.Name = "flowLayoutPanel5";
              this.flowLayoutPanel5.Size = new System.Drawing.Size(381, 23);
              this.flowLayoutPanel5.TabIndex = 39;
              // 
              // pictureBox9
              // 
              this.pictureBox9.Image = global::SolteVex.Properties.Resources.client_up_ljup;
              this.pictureBox9.Location = new System.Drawing.Point(20, 6);
              this.pictureBox9.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
              this.pictureBox9.Name = "pictureBox9";
              this.pictureBox9.Size = new System.Drawing.Size(13, 10);
              this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.pictureBox9.TabIndex = 33;
              this.pictureBox9.TabStop = false;
              // 
              // label6
              // 
              this.label6.AutoSize = true;
              this.label6.Dock = System.Windows.Forms.DockStyle.Left;
              this.label6.Location = new System.Drawing.Point(39, 2);
              this.label6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.label6.Name = "label6";
              this.label6.Size = new System.Drawing.Size(101, 19);
              this.label6.TabIndex = 35;
              this.label6.Text = "检查网站升级结果";
              this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
              // 
              // CheckUpdate
              // 
              this.CheckUpdate.Dock = System.Windows.Forms.DockStyle.Left;
              this.CheckUpdate.InitialImage = null;
              this.CheckUpdate.Location = new System.Drawing.Point(148, 3);
              this.CheckUpdate.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
              this.CheckUpdate.Name = "CheckUpdate";
              this.CheckUpdate.Size = new System.Drawing.Size(17, 17);
              this.CheckUpdate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
              this.CheckUpdate.TabIndex = 36;
              this.CheckUpdate.TabStop = false;
              // 
              // CheckSUpdate
              // 
              this.CheckSUpdate.AutoSize = true;
              this.CheckSUpdate.Dock = System.Windows.Forms.DockStyle.Left;
              this.CheckSUpdate.Location = new System.Drawing.Point(171, 2);
              this.CheckSUpdate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
              this.CheckSUpdate.Name = "CheckSUpdate";
              this.CheckSUpdate.Size = new System.Drawing.Size(59, 19);
              this.CheckSUpdate.TabIndex = 37;
              this.CheckSUpdate.Text = "升级中...";
              this.CheckSUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
              // 
              // panel1
              // 
              this.panel1.BackColor = System.Drawing.SystemColors.Window;
              this.panel1.Controls.Add(this.Cancel);
              this.panel1.Controls.Add(this.MiniCmd);
              this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
              this.panel1.Location = new System.Drawing.Point(0, 191);
              this.panel1.Margin = new System.Windows.Forms.Padding(0);
              this.panel1.Name = "panel1";
              this.panel1.Size = new System.Drawing.Size(381, 57);
              this.panel1.TabIndex = 41;
              // 
              // Cancel
              // 
              this.Cancel.BackColor = System.Drawing.Color.Transparent;
              this.Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenter")));
              this.Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenterHover")));
              this.Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeft")));
              this.Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeftHover")));
              this.Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRight")));
              this.Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRightHover")));
              this.Cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
              this.Cancel.FontHoverColor = System.Drawing.Color.Black;
              this.Cancel.FontLeaveColor = System.Drawing.Color.Black;
              this.Cancel.ForeColor = System.Drawing.Color.Black;
              this.Cancel.Location = new System.Drawing.Point(301, 8);
              this.Cancel.Name = "Cancel";
              this.Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
              this.Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
              this.Cancel.setFontColor = System.Drawing.Color.Black;
              this.Cancel.Size = new System.Drawing.Size(58, 24);
              this.Cancel.TabIndex = 40;
              this.Cancel.Text = "取 消";
              this.Cancel.Visible = false;
              // 
              // MiniCmd
              // 
              this.MiniCmd.BackColor = System.Drawing.Color.Transparent;
              this.MiniCmd.BgCenter = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenter")));
              this.MiniCmd.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenterHover")));
              this.MiniCmd.BgLeft = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeft")));
              this.MiniCmd.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeftHover")));
              this.MiniCmd.BgRight = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRight")));
              this.MiniCmd.BgRightHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRightHover")));
              this.MiniCmd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
              this.MiniCmd.FontHoverColor = System.Drawing.Color.White;
              this.MiniCmd.FontLeaveColor = System.Drawing.Color.White;
              this.MiniCmd.ForeColor = System.Drawing.Color.White;
              this.MiniCmd.Location = new System.Drawing.Point(194, 8);
              this.MiniCmd.Name = "MiniCmd";
              this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
              this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
              this.MiniCmd.setFontColor = System.Drawing.Color.Black;
              this.MiniCmd.Size = new System.Drawing.Size(90, 24);
              this.MiniCmd.TabIndex = 40;
              this.MiniCmd.Text = "最小化到托盘";
              // 
              // RefreshProgress
              // 
              this.RefreshProgress.Interval = 30;
              // 
              // FrmUpgradeSecend
              // 
              this.ClientSize = new System.Drawing.Size(388, 293);
              this.Controls.Add(this.tableLayoutPanel2);
              this.Name = "FrmUpgradeSecend";
              this.TopMost = true;
              this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
              ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
              this.tableLayoutPanel2.ResumeLayout(false);
              this.tableLayoutPanel2.PerformLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
              this.flowLayoutPanel1.ResumeLayout(false);
              this.flowLayoutPanel2.ResumeLayout(false);
              this.flowLayoutPanel2.PerformLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).EndInit();
              this.flowLayoutPanel3.ResumeLayout(false);
              this.flowLayoutPanel3.PerformLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.UpdateClientWeb)).EndInit();
              this.flowLayoutPanel4.ResumeLayout(false);
              this.flowLayoutPanel4.PerformLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).EndInit();
              this.flowLayoutPanel5.ResumeLayout(false);
              this.flowLayoutPanel5.PerformLayout();
              ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.CheckUpdate)).EndInit();
              this.panel1.ResumeLayout(false);
              this.ResumeLayout(false);

        }

        #region 窗口显示

        #region OnLoad

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load before any step starts.
            base.OnLoad(e);
            PublicFunction.Record("升级:", "开始升级.......");
            // Continuing means the terminal patch was already applied before a restart. Step 1 is
            // marked done, the bar is set to 25%, and the flow resumes at the local site.
            if (_isContinue)
            {
                UpdateSTerrace.Text = "";
                UpdateTerrace.Image = Properties.Resources.client_up_sucess;
                // Recording the version and the success here lets the result dialog report the
                // terminal as upgraded with the configured version.
                _eCMsg.Version = _EServerVersion;
                _eCMsg.UpdateSucess = true;
                _UpgradeClass.UpTerraceSucess = true;
                // 86 of 344 pixels is exactly a quarter, which matches the 25% text.
                UpProgress.GoWidth = _StepWidth;
                UpdateProgress.Text = "已完成 25%";
                // The step is set to 1 so that UpdateEClientWeb's increment lands on step 2.
                _CurrentStep = 1;
                _UpdateEClientWeb = new Thread(UpdateEClientWeb);
                _UpdateEClientWeb.Start();
                // As a background thread, it does not keep the process running when the
                // application exits.
                _UpdateEClientWeb.IsBackground = true;
            }
            else
            {
                // OnLoad runs on the UI thread, so the terminal step starts there and its Invoke
                // calls run synchronously.
                UpdateClientTerrace();
            }
        }

        #endregion
     
        /// <summary>
        /// Double-clicking the title bar is overridden to do nothing.
        /// </summary>
        public override void pTitle_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        private void UpdateClientTerrace()
        {
            // The first call moves the step from 0 to 1, the terminal step.
            _CurrentStep++;
            // When the terminal needs no upgrade there is nothing to download, and the chain moves
            // straight on to the local site.
            if (_eCMsg.BeUpdate)
            {
                string Remsg;
                // When a newer server version is returned, it is saved in the config before the
                // patch name is fetched.
                string newVersion = UpgradeClass.GetServerLastVersion(out Remsg);
                // A null result leaves server_version_num as it was.
                if (newVersion != null)
                {
                    PublicValue.systemConfig.server_version_num = newVersion;
                    PublicValue.systemConfig.Save();
                }
                _UpgradePatherName = UpgradeClass.GetUpdatePacherName();
                // With no patch name, neither the download nor the polling timer starts; the
                // failure is shown and the window closes.
                if (!String.IsNullOrEmpty(_UpgradePatherName))
                {
                    // The same ThreadUpdate object is handed to UpgradeClass below and read by the
                    // tick handler for RunState and FileTotallSize. This is how the two sides
                    // share the download state.
                    threadUpdateETerrace = new ThreadUpdate();
                    // This timer polls the download state every 50 ms on the UI thread. It stops
                    // itself on cancel, on completion or on a receive error.
                    Timer t = new Timer();
                    // This local timer, not RefreshProgress, drives the download progress; the
                    // handler reaches it only through sender.
                    t.Interval = 50;
                    t.Tick += ReceiveProgress_Tick;
                    t.Start();
                    _UpgradeClass.UpdateClientTerrace(threadUpdateETerrace);
                }
                else
                {
                    ShowMsg("升级失败");
                    new ShoveMessageBox("升级失败", "系统提示!", MessageBoxButtons.OK).ShowDialog();
                    // Zeroing the step lets Close pass the closing handler without the cancel
                    // prompt.
                    _CurrentStep = 0;
                    Close();
                }
            }
            else
            {
                // UpgradeSurcess has no case for step 1, so at this step the call changes nothing
                // on screen.
                Invoke(new UpdateSucess(UpgradeSurcess));
                // Each step raises the step counter and then starts the next step's thread, so the
                // steps run strictly one after another.
                _UpdateEClientWeb = new Thread(UpdateEClientWeb);
                // The chain starts from the UI thread; every later step runs on a worker thread.
                _UpdateEClientWeb.Start();
                _UpdateEClientWeb.IsBackground = true;
            }
        }

        /// <summary>
        /// 升级本地网站系统
        /// </summary>
        private void UpdateEClientWeb()
        {
            try
            {
                PublicFunction.Record("升级:", "开始升级本地网站文件.......");
                //杀死进程
                Process[] tasks = Process.GetProcessesByName("SolteVex.WebServer");
                // Every process named SolteVex.WebServer is killed before the local-site step. The
                // empty catch ignores any failure to list or kill, and the step goes on.
                if (tasks != null && tasks.Length > 0)
                {
                    foreach (Process P in tasks)
                    {
                        P.Kill();
                    }
                }
            }
            catch
            {
            }
            // The step becomes 2 before any status is shown, so ShowMsg and UpgradeSurcess address
            // the local-site row.
            _CurrentStep++;
            if (_eCWebMsg.BeUpdate)
            {
                // Int64.Parse requires PublicValue.nowSite.SiteId to hold a decimal number.
                Sites nowSite = Sites.GetSiteInformationByUnifyId(Int64.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                // Every early return in a step ends the chain, so later steps and the result check
                // never run.
                if (nowSite == null) return;
                PublicFunction.Record("升级:", "开始进入网站文件升级.......");
                if (!_UpgradeClass.UpdateEClientWeb())
                {
                    return;
                }
                // Invoke waits until UpgradeSurcess has run on the UI thread. The step-2 row is
                // therefore marked before the next thread raises the step to 3.
                Invoke(new UpdateSucess(UpgradeSurcess));
                _UpdateEServerWeb = new Thread(UpdateEServerWeb);
                // The server-site thread is started at the highest priority.
                _UpdateEServerWeb.Priority = ThreadPriority.Highest;
                _UpdateEServerWeb.Start();
                _UpdateEServerWeb.IsBackground = true;
            }
            else
            {
                // A non-empty message from the version check is shown on the row in place of the
                // success mark.
                if (_eCWebMsg.Message == null || string.IsNullOrEmpty(_eCWebMsg.Message))
                    Invoke(new UpdateSucess(UpgradeSurcess));
                else
                    Invoke(showState, _eCWebMsg.Message);
                _UpdateEServerWeb = new Thread(UpdateEServerWeb);
                _UpdateEServerWeb.Priority = ThreadPriority.Highest;
                _UpdateEServerWeb.Start();
                _UpdateEServerWeb.IsBackground = true;
            }
        }

        /// <summary>
        /// 升级服务端网站系统
        /// </summary>
        private void UpdateEServerWeb()
        {
            PublicFunction.Record("升级:", "开始升级服务端网站文件.......");
            // The step becomes 3, so messages now go to the server-site row.
            _CurrentStep++;
            if (_eSWebMsg.BeUpdate)
            {
                //先获取站点信息
                Sites nowSite = Sites.GetSiteInformationByUnifyId(Int64.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (nowSite == null) return;
                // A server-site upgrade needs an FTP address, user and password. If any of them is
                // empty the step shows a message and the flow moves on to the check.
                if (String.IsNullOrEmpty(nowSite.FtpIp) || string.IsNullOrEmpty(nowSite.FtpUser)
                    ||string.IsNullOrEmpty(nowSite.FtpPass))
                {
                    // The message is kept in _eSWebMsg so the result dialog shows it as ErrorMsg.
                    // UpdateSucess stays false because UpgradeSurcess is not called for this step.
                    _eSWebMsg.Message = "服务器FTP信息不完整";
                    Invoke(showState, _eSWebMsg.Message);
                    // Missing FTP data does not stop the chain; the check still runs.
                    _CheckUpdated = new Thread(CheckUpdated);
                    _CheckUpdated.Start();
                    _CheckUpdated.IsBackground = true;
                    return;
                }
                PublicFunction.Record("升级:", "开始进入远程服务器.......");
                if (!_UpgradeClass.UpdateEServerWeb())
                {
                    return;
                }
                Invoke(new UpdateSucess(UpgradeSurcess));
                _CheckUpdated = new Thread(CheckUpdated);
                _CheckUpdated.Start();
                _CheckUpdated.IsBackground = true;
            }
            else
            {
                // A skipped server site counts as successful unless the version check left a
                // message for it.
                if (_eSWebMsg.Message == null || string.IsNullOrEmpty(_eSWebMsg.Message))
                    Invoke(new UpdateSucess(UpgradeSurcess));
                else
                    Invoke(showState, _eSWebMsg.Message);
                _CheckUpdated = new Thread(CheckUpdated);
                _CheckUpdated.Start();
                _CheckUpdated.IsBackground = true;
            }
        }

        /// <summary>
        /// 检查升级是否成功 
        /// </summary>
        private void CheckUpdated()
        {
            // Step 4 is the last row. On success, UpgradeSurcess case 4 shows the result dialog
            // and closes the window.
            _CurrentStep++;
            // If the installed version does not match the expected local-site version, everything
            // is rolled back and the failure is shown on the check row.
            if (!_UpgradeClass.CheckUpdated(_eCWebMsg.FullVersion))
            {
                // Rollback runs synchronously on this check thread before the failure text is
                // shown. _CurrentStep stays 4, so closing afterwards still goes through the cancel
                // prompt.
                _UpgradeClass.RollbackOption();
                PublicFunction.Record("升级:", "升级失败");
                Invoke(showState, "升级失败");
            }
            else
            {
                Invoke(new UpdateSucess(UpgradeSurcess));
            }
        }

        //显示信息
        private void ShowMsg(string msg)
        {
            // "完成" marks a finished step; the row text is blanked so that only the success image
            // shows.
            if (msg == "完成") msg = "";
            // Status text goes to the row of the current step: 1 terminal, 2 local site, 3 server
            // site, 4 check.
            if (_CurrentStep == 1) UpdateSTerrace.Text = msg;
            if (_CurrentStep == 2) UpdateSClientWeb.Text = msg;
            if (_CurrentStep == 3) UpdateSServerWeb.Text = msg;
            if (_CurrentStep == 4) CheckSUpdate.Text = msg;
            // The cancel dialog and the stop dialog are handled only when this window started the
            // cancel itself.
            if (msg.Contains("已撤销操作"))
            {
                if (_CancelUpdate)
                {
                    try
                    {
                        // The rollback thread has reported completion, so it is stopped here if it
                        // is still alive.
                        if (_CancelThread != null) _CancelThread.Abort();
                    }
                    catch
                    {
                    }
                    // Closes the cancel dialog that the closing handler showed.
                    _FrmCancel.Close();
                    _Cancelfinish = true;
                    // A zero step lets the Close below finish instead of starting another cancel.
                    _CurrentStep = 0;
                    // The stop dialog is modal, so Close runs only after it is dismissed. With the
                    // step at zero, the closing handler lets that Close through.
                    var frm = new FrmUpgrdeStop(_CorporationName);
                    frm.ShowDialog();
                    Close();
                }
            }
        }

        /// <summary>
        /// 升级成功 显示成功图片
        /// </summary>
        private void UpgradeSurcess()
        {
            // The step number selects the row whose success image and flags are updated.
            switch (_CurrentStep)
            {
                case 2:
                    // The success image appears only for an upgraded part, but the success flag is
                    // set either way, so a skipped local site is reported as successful.
                    if (_eCWebMsg.BeUpdate)
                    {
                        UpdateClientWeb.Image = Properties.Resources.client_up_sucess;
                    }
                    // This records the server version on the terminal message, not on the
                    // local-site message.
                    _eCMsg.Version = _EServerVersion;
                    _eCWebMsg.UpdateSucess = true;
                    break;
                case 3:
                    if (_eSWebMsg.BeUpdate)
                    {
                        UpdateServerWeb.Image = Properties.Resources.client_up_sucess;
                    }
                    // The same rule applies to the server site: its version becomes
                    // _EServerVersion and its flag becomes true even when it was skipped.
                    _eSWebMsg.Version = _EServerVersion;
                    _eSWebMsg.UpdateSucess = true;
                    break;
                case 4:
                    // Zeroing the step before Close lets the closing handler pass without asking
                    // to cancel.
                    _CurrentStep = 0;
                    CheckUpdate.Image = Properties.Resources.client_up_sucess;
                    // The bar is filled to the full 344 pixels regardless of the progress reported
                    // so far.
                    UpProgress.GoWidth = UpProgress.MaximumSize.Width;
                    //打开成功框
                    FrmUpgrdeSucess.UpdateResult erminalMsg = new FrmUpgrdeSucess.UpdateResult();
                    // Each part's message goes to ErrorMsg unchanged, so a message from the
                    // version check or the FTP check reaches the dialog.
                    erminalMsg.ErrorMsg = _eCMsg.Message;

                    // A part that was upgraded successfully reports the configured version;
                    // otherwise it reports the version it already had.
                    if (_eCMsg.BeUpdate && _eCMsg.UpdateSucess)
                    {
                        // The configured version_num is the same for all three parts, so every
                        // upgraded part reports one number.
                        erminalMsg.CurrentVersion = PublicValue.systemConfig.version_num;
                    }
                    else
                    {
                        erminalMsg.CurrentVersion = _eCMsg.FullVersion;
                    }
                    erminalMsg.BeUpdate = _eCMsg.BeUpdate;
                    erminalMsg.UpdateSucess = _eCMsg.UpdateSucess;
                    FrmUpgrdeSucess.UpdateResult eSWebMsg = new FrmUpgrdeSucess.UpdateResult();
                    eSWebMsg.ErrorMsg = _eSWebMsg.Message;
                    if (_eSWebMsg.BeUpdate && _eSWebMsg.UpdateSucess)
                    {
                        eSWebMsg.CurrentVersion = PublicValue.systemConfig.version_num;
                    }
                    else
                    {
                        eSWebMsg.CurrentVersion = _eSWebMsg.FullVersion;
                    }
                    eSWebMsg.BeUpdate = _eSWebMsg.BeUpdate;
                    eSWebMsg.UpdateSucess = _eSWebMsg.UpdateSucess;
                    FrmUpgrdeSucess.UpdateResult eWebMsg = new FrmUpgrdeSucess.UpdateResult();
                    eWebMsg.ErrorMsg = _eCWebMsg.Message;
                    if (_eCWebMsg.BeUpdate && _eCWebMsg.UpdateSucess)
                    {
                        eWebMsg.CurrentVersion = PublicValue.systemConfig.version_num;
                    }
                    else
                    {
                        eWebMsg.CurrentVersion = _eCWebMsg.FullVersion;
                    }
                    eWebMsg.BeUpdate = _eCWebMsg.BeUpdate;
                    eWebMsg.UpdateSucess = _eCWebMsg.UpdateSucess;
                    // The three results go in as terminal, server site, local site, in that order.
                    FrmUpgrdeSucess frmUpgrdeSucess = new FrmUpgrdeSucess(erminalMsg, eSWebMsg, eWebMsg);
                    //打开成功信息
                    Hide();
                    // The result dialog is owned by this hidden window. Close and the removal of
                    // the resume file happen only after the dialog is dismissed.
                    frmUpgrdeSucess.ShowDialog(this);
                    Close();
                    string filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                    _UpgradeClass.DelFile(filepath);
                    break;
            }
        }

        //显示终端总进度
        private void TotallProgress(Double process)
        {
            // Finished steps fill whole slices and the current step fills its share. For example,
            // step 2 at 0.5 gives (2 - 1) * 86 + 43 = 129 pixels.
            UpProgress.GoWidth = (_CurrentStep - 1) * _StepWidth + (int)(process * _StepWidth);
            // The rate is measured against MaximumSize.Width rather than the control's own width.
            // 129 / 344 = 0.375, which rounds to 0.38 and shows "已完成38%".
            double rate = ((double)UpProgress.GoWidth) / ((double)UpProgress.MaximumSize.Width);
            var rate2= System.Math.Round(rate, 2)*100;
            UpdateProgress.Text = "已完成" + rate2 + "%";
            // Once cancelling, the bar is pinned to full and the refresh timer is stopped, so
            // later progress calls cannot move it back.
            if (_CancelUpdate || UpProgress.GoWidth >= UpProgress.MaximumSize.Width)
            {
                // This also clamps any overshoot: a computed width above 344 is set back to 344.
                UpProgress.GoWidth = UpProgress.MaximumSize.Width;
                RefreshProgress.Stop();
            }
        }

        //关闭触发
        private void FrmUpgradeSecend_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A step of zero or less means no upgrade is running, or success or cancel has already
            // cleared it. The close then goes through without a prompt or a rollback.
            if (_CurrentStep <= 0) return;
            
            //最小化
            if (WindowState == FormWindowState.Minimized)
            {
                // A minimized window refuses to close, so the upgrade keeps running in the
                // background.
                e.Cancel = true;
                return;
            }
            //取消
            if (!_UpgradeClass.CancelUpdate)
            {
                // The user is asked only the first time. Once CancelUpdate is set, a second close
                // goes straight to the rollback path.
                ShoveMessageBox frm = new ShoveMessageBox("升级程序正在进行中...您确定要取消吗?", "系统提示!", MessageBoxButtons.YesNo);
                // The prompt is owned by this window. Any answer other than Yes keeps the window
                // open and the upgrade running.
                if (frm.ShowDialog(this) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // The cancel flag is set before the rollback thread starts, so that rollback and the
            // progress tick both see the cancel.
            _UpgradeClass.CancelUpdate = true;
            // The resume file is removed so the starter will not pick up a cancelled upgrade.
            string filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
            _UpgradeClass.DelFile(filepath);
            // The cancel dialog is given showState, the same ShowMsg callback the steps use.
            _FrmCancel = new FrmUpgrdeCancel(showState);
            _FrmCancel.StartPosition = FormStartPosition.CenterScreen;
            // _CancelUpdate stops the tick handler's polling and pins the bar in TotallProgress;
            // ShowMsg checks it before closing.
            _CancelUpdate = true;
            // RollbackOption runs on its own background thread, so the UI stays responsive while
            // the cancel dialog is shown.
            _CancelThread = new Thread(_UpgradeClass.RollbackOption);
            _CancelThread.IsBackground = true;
            _CancelThread.Start();
            // Resetting the step routes later status text to no row, and lets the final Close in
            // ShowMsg pass this handler.
            _CurrentStep = 0;
            // The form is kept alive and only hidden. ShowMsg closes it once the rollback reports
            // "已撤销操作".
            e.Cancel = true;
            // The step threads are aborted after rollback has started. Abort exceptions are
            // swallowed because a thread may already have finished.
            if (_UpdateEClientWeb != null)
            {
                try
                {
                    _UpdateEClientWeb.Abort();
                }
                catch
                {
                }
            }
            if (_UpdateEServerWeb != null)
            {
                try
                {
                    _UpdateEServerWeb.Abort();
                }
                catch
                {
                }
            }
            if (_CheckUpdated != null)
            {
                try
                {
                    _CheckUpdated.Abort();
                }
                catch
                {
                }
            }
            // The window hides, and the cancel dialog opens modelessly with this window as its
            // owner.
            Hide();
            _FrmCancel.Show(this);
        }

        //最小化进行界面
        private void MiniCmd_Click(object sender, EventArgs e)
        {
            // ShowInTaskbar is turned on so the minimized window can be restored from the taskbar.
            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = true;
        }

        /// <summary>
        /// Without a call to base.OnResize, the Resize event is not raised for this form.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Goes through the closing handler, so the same prompt and rollback apply as for the
            // title-bar close.
            Close();
        }

        //接收进度条
        private void ReceiveProgress_Tick(object sender, EventArgs e)
        {
            //正在取消 停止刷新
            if (_CancelUpdate)
            {
                ((Timer) sender).Stop();
                return;
            }
            // RunState is read from the shared ThreadUpdate on every 50 ms tick.
            switch (threadUpdateETerrace.RunState)
            {
                case (TransmitStateType.C目录文件发送):
                    // Download progress only fills the first step, so updates stop once the bar
                    // passes one step's width.
                    if (UpProgress.GoWidth > _StepWidth) break;
                    if (String.IsNullOrEmpty(_UpgradePatherName)) break;
                    // The fraction is the patch file's current size on disk divided by the
                    // expected total size.
                    Double rate = ((Double)_UpgradeClass.GetFileSize(_UpgradePatherName)) / ((Double)threadUpdateETerrace.FileTotallSize);
                    // During the download _CurrentStep is 1, so only the first 86 pixels move.
                    // With a quarter of the patch on disk, the rate is 0.25, and the bar reaches
                    // (int)(0.25 * 86) = 21 pixels, about 6%.
                    TotallProgress(rate);
                    break;
                case (TransmitStateType.接收文件):
                    // These states change nothing, and the timer keeps polling.
                    break;
                case (TransmitStateType.未初始化):
                    break;
                case (TransmitStateType.文件接收完毕):
                case (TransmitStateType.文件发送完毕):
                    // Stopping the timer first makes this completion branch run only once.
                    try
                    {
                        ((Timer)sender).Stop();
                        // A cancel that arrived between ticks skips the resume file and the
                        // starter entirely.
                        if (_CancelUpdate) break;
                        //保证下载进度条能够显示完全
                        TotallProgress(1.0);
                        //创建ini  存储升级信息
                        string initFilepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                        // The site, user, versions and messages are written to HoldOnWork.ini so
                        // the starter can continue the remaining steps after the client restarts.
                        IniFile UpdateInfo = new IniFile(initFilepath);
                        // The keys are written under section UpdateInfomation. The terminal step
                        // is not recorded, because a resumed run marks it done by itself in
                        // OnLoad.
                        UpdateInfo.Write("UpdateInfomation", "SiteId", PublicValue.nowSite.SiteId);
                        UpdateInfo.Write("UpdateInfomation", "UserId", PublicValue.currentLoginedUser.ID.ToString());
                        UpdateInfo.Write("UpdateInfomation", "LocalVersion", _eCWebMsg.FullVersion);
                        UpdateInfo.Write("UpdateInfomation", "LocalMessage", _eCWebMsg.Message);
                        UpdateInfo.Write("UpdateInfomation", "RemoteVersion", _eSWebMsg.FullVersion);
                        UpdateInfo.Write("UpdateInfomation", "RemotMessage", _eSWebMsg.Message);
                        UpdateInfo = null;
                        //打开更新进程
                        String appPath = AppDomain.CurrentDomain.BaseDirectory + "SolteVex.Starter.exe";
                        // The starter program is launched to apply the patch and restart the
                        // client.
                        WinAPI.simpleRun(appPath);
                    }
                    catch (Exception ex)
                    {
                        // The full exception is logged before the failure text is posted to the
                        // current row.
                        PublicFunction.Record("更新操作", "下载补丁包，执行更新操作异常:" + ex.ToString());
                        // BeginInvoke posts the failure text instead of waiting for it.
                        BeginInvoke(showState, "升级失败，当前操作已撤销!");
                        string filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                        try
                        {
                            // A half-written resume file is removed so the starter does not resume
                            // from it.
                            if (File.Exists(filepath)) File.Delete(filepath);
                        }
                        catch
                        {
                        }
                    }
                    break;
                case (TransmitStateType.接收文件异常):
                    ((Timer)sender).Stop();
                    // Marking the upgrade as cancelled stops the polling and pins the bar before
                    // the network hint is shown.
                    _CancelUpdate = true;
                    // The hint goes to the step-1 row. It lacks "已撤销操作", so ShowMsg does no cancel
                    // handling, and _CurrentStep stays 1.
                    ShowMsg("请检查网络设备工作是否正常。");
                    break;
            }
        }

        #endregion
    }
}
