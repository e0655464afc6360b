/*
 * Shows the site templates recorded in a local SQLite database (tables T_Sites and T_SiteTypes) as
 * a grid of twelve SiteModel tiles per page, with a category tree, colour labels, a condition box,
 * a keyword search and three model-type tabs as filters. Each filter handler updates one of the
 * string fields color, industry, modelType, other or key. It then calls GetSites to count the
 * matching rows and rebuild the page list, and calls GetCurrPageSite(1) to fill the tiles and hide
 * the unused ones. GetSites must run first, because the paging links are enabled from the page
 * count it stores. The window has no border; it is moved by dragging the title panel, and OpenSite
 * hands a chosen site to the host designer form.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Shove.Database;
using SolteVex.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    public class CreateSiteForm : Form
    {
        #region 变量

        //当前第几页
        private int _currPage = 1;
        //总共几页
        private int _totolPages = 0;

        /// <summary>
        /// Subfolder under Data\Templates\Sites used for thumbnails and site paths; the model-type
        /// handlers keep it paired with modelType (System with "2", Private with "1", VIP with
        /// "3").
        /// </summary>
        private string _dir = "System";

        //颜色
        private string color = "";
        //行业
        private string industry = "";
        //系统模型/个人模型
        private string modelType = "2";
        //其他
        private string other = "";
        //搜索关键字
        private string key = "";
        /// <summary>
        /// True only between a left-button press and the release on panTitle; while it is true,
        /// mouse moves drag the form.
        /// </summary>
        private bool isMouseDown = false;
        #endregion

        /// <summary>
        /// The order matters: the tree and the local count are loaded first, and setting
        /// cbCondition.SelectedIndex raises its handler, which clears the other filter. GetSites
        /// then fills cbPages, and GetCurrPageSite(1) fills the tiles using the default modelType
        /// "2" with the System folder.
        /// </summary>
        public CreateSiteForm(Form app)
        {
            InitializeComponent();
            this.BackColor = Color.FromArgb(145, 145, 145);
            InitMenu();
            this.apForm = app;
            //获取网站模型的总数
            GetSiteCount();
            //默认筛选条件
            cbCondition.SelectedIndex = 0;
            //总共多少个网站模型
            GetSites(); //更新总页数
            //显示网站信息(缩略图)
            GetCurrPageSite(1);
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Container that owns imageList1; Dispose releases it with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private FolderBrowserDialog folderBrowserDialog1;
        private Panel panel1;
        private Panel panel3;
        private Panel panel2;
        private TextBox tbKey;
        private ComboBox cbCondition;
        private ComboBox cbPages;
        private TreeView treeView1;
        private Label lblNo;
        private LinkLabel lnkLast;
        private LinkLabel lnkPrev;
        private LinkLabel lnkFirst;
        private LinkLabel lnkNext;
        private Panel panTitle;
        private PictureBox pbClose;
        private PictureBox pbMax;
        private PictureBox pbMin;
        private Label label7;
        private Label lblPage;
        private Panel pPrivate;
        private Label lblUserModel;
        private Panel pSystem;
        private Label lblSystemModel;
        private Panel pVIP;
        private Label lblVipModel;
        private ImageList imageList1;
        private Button btnSearch;
        private Panel panel8;
        private PictureBox pictureBox1;
        private Label label8;
        private Label label9;
        private Label lblLocal;
        private LinkLabel lnkDownlaod;
        private Label label11;
        private Label lblNoDown;
        private Label label10;
        private Panel pColor;
        private Label lblAll;
        private Label label12;
        private Panel panel11;
        private Panel panel19;
        private Label lblBlack;
        private Panel panel18;
        private Label lblGray;
        private Panel panel17;
        private Label lblWhite;
        private Panel panel16;
        private Label lblPurple;
        private Panel panel15;
        private Label lblBlue;
        private Panel panel14;
        private Label lblGreen;
        private Panel panel13;
        private Label lblOrangle;
        private Panel panel12;
        private Label lblRed;
        private Panel s2;
        private Panel s3;
        private Panel s4;
        private Panel s6;
        private Panel s5;
        private Panel panel20;
        private Panel s9;
        private Panel s8;
        private Panel s7;
        private Panel s10;
        private Panel panel24;
        private Panel panel25;
        private Panel s12;
        private Panel s11;
        private Panel panel29;
        private TreeView tvTypes;
        private SiteModel siteModel2;
        private SiteModel siteModel3;
        private SiteModel siteModel12;
        private SiteModel siteModel11;
        private SiteModel siteModel10;
        private SiteModel siteModel7;
        private SiteModel siteModel9;
        private SiteModel siteModel8;
        private SiteModel siteModel6;
        private Panel s1;
        private SiteModel siteModel1;
        private SiteModel siteModel5;
        private SiteModel siteModel4;
        private Panel panel4;

        /// <summary>
        /// Host form passed to the constructor; OpenSite casts it to FrmDesigner to open a project.
        /// </summary>
        public Form apForm;
        /// <summary>
        /// Screen location of the form when the drag started; it is the base for every move.
        /// </summary>
        private Point FormLocation;
        /// <summary>
        /// Screen mouse position at the start of the drag, not an offset inside the form.
        /// </summary>
        private Point mouseOffset;

        #region 代码自动生成区域
        /// <summary>
        /// Releases the component container only on explicit disposal, then lets the base Form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The tiles s1 to s12 sit in three columns (x = 14, 265, 518) and four
        /// rows inside the scrolling panel20, and ClearSiteInfo finds them by these names, so
        /// renaming them breaks hiding. The colour labels carry Tag "1" to "8" and lblAll an empty
        /// Tag; the paging links carry the Tags first, prev, next and last, which
        /// lnkFirst_LinkClicked switches on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateSiteForm));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tvTypes = new System.Windows.Forms.TreeView();
            this.panel20 = new System.Windows.Forms.Panel();
            this.panel29 = new System.Windows.Forms.Panel();
            this.s12 = new System.Windows.Forms.Panel();
            this.siteModel12 = new SolteVex.SiteModel();
            this.s11 = new System.Windows.Forms.Panel();
            this.siteModel11 = new SolteVex.SiteModel();
            this.s10 = new System.Windows.Forms.Panel();
            this.siteModel10 = new SolteVex.SiteModel();
            this.s7 = new System.Windows.Forms.Panel();
            this.siteModel7 = new SolteVex.SiteModel();
            this.panel24 = new System.Windows.Forms.Panel();
            this.panel25 = new System.Windows.Forms.Panel();
            this.s9 = new System.Windows.Forms.Panel();
            this.siteModel9 = new SolteVex.SiteModel();
            this.s8 = new System.Windows.Forms.Panel();
            this.siteModel8 = new SolteVex.SiteModel();
            this.s2 = new System.Windows.Forms.Panel();
            this.siteModel2 = new SolteVex.SiteModel();
            this.s6 = new System.Windows.Forms.Panel();
            this.siteModel6 = new SolteVex.SiteModel();
            this.s1 = new System.Windows.Forms.Panel();
            this.siteModel1 = new SolteVex.SiteModel();
            this.s5 = new System.Windows.Forms.Panel();
            this.siteModel5 = new SolteVex.SiteModel();
            this.s3 = new System.Windows.Forms.Panel();
            this.siteModel3 = new SolteVex.SiteModel();
            this.s4 = new System.Windows.Forms.Panel();
            this.siteModel4 = new SolteVex.SiteModel();
            this.pColor = new System.Windows.Forms.Panel();
            this.panel19 = new System.Windows.Forms.Panel();
            this.lblBlack = new System.Windows.Forms.Label();
            this.panel18 = new System.Windows.Forms.Panel();
            this.lblGray = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.lblWhite = new System.Windows.Forms.Label();
            this.panel16 = new System.Windows.Forms.Panel();
            this.lblPurple = new System.Windows.Forms.Label();
            this.panel15 = new System.Windows.Forms.Panel();
            this.lblBlue = new System.Windows.Forms.Label();
            this.panel14 = new System.Windows.Forms.Panel();
            this.lblGreen = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this.lblOrangle = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.lblRed = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this.lblAll = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.lnkDownlaod = new System.Windows.Forms.LinkLabel();
            this.label11 = new System.Windows.Forms.Label();
            this.lblNoDown = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblLocal = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panTitle = new System.Windows.Forms.Panel();
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.pbMax = new System.Windows.Forms.PictureBox();
            this.pbMin = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblPage = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSearch = new System.Windows.Forms.Button();
            this.tbKey = new System.Windows.Forms.TextBox();
            this.cbCondition = new System.Windows.Forms.ComboBox();
            this.cbPages = new System.Windows.Forms.ComboBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.lblNo = new System.Windows.Forms.Label();
            this.lnkLast = new System.Windows.Forms.LinkLabel();
            this.lnkPrev = new System.Windows.Forms.LinkLabel();
            this.lnkFirst = new System.Windows.Forms.LinkLabel();
            this.lnkNext = new System.Windows.Forms.LinkLabel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pPrivate = new System.Windows.Forms.Panel();
            this.lblUserModel = new System.Windows.Forms.Label();
            this.pSystem = new System.Windows.Forms.Panel();
            this.lblSystemModel = new System.Windows.Forms.Label();
            this.pVIP = new System.Windows.Forms.Panel();
            this.lblVipModel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel20.SuspendLayout();
            this.s12.SuspendLayout();
            this.s11.SuspendLayout();
            this.s10.SuspendLayout();
            this.s7.SuspendLayout();
            this.s9.SuspendLayout();
            this.s8.SuspendLayout();
            this.s2.SuspendLayout();
            this.s6.SuspendLayout();
            this.s1.SuspendLayout();
            this.s5.SuspendLayout();
            this.s3.SuspendLayout();
            this.s4.SuspendLayout();
            this.pColor.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMin)).BeginInit();
            this.panel2.SuspendLayout();
            this.pPrivate.SuspendLayout();
            this.pSystem.SuspendLayout();
            this.pVIP.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Location = new System.Drawing.Point(32, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(967, 640);
            this.panel1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.tvTypes);
            this.panel3.Controls.Add(this.panel20);
            this.panel3.Controls.Add(this.pColor);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.panel8);
            this.panel3.Controls.Add(this.panTitle);
            this.panel3.Controls.Add(this.lblPage);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.cbPages);
            this.panel3.Controls.Add(this.treeView1);
            this.panel3.Controls.Add(this.lblNo);
            this.panel3.Controls.Add(this.lnkLast);
            this.panel3.Controls.Add(this.lnkPrev);
            this.panel3.Controls.Add(this.lnkFirst);
            this.panel3.Controls.Add(this.lnkNext);
            this.panel3.Location = new System.Drawing.Point(2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(961, 634);
            this.panel3.TabIndex = 31;
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Location = new System.Drawing.Point(186, 136);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(755, 1);
            this.panel4.TabIndex = 40;
            // 
            // tvTypes
            // 
            this.tvTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvTypes.ItemHeight = 28;
            this.tvTypes.Location = new System.Drawing.Point(0, 29);
            this.tvTypes.Name = "tvTypes";
            this.tvTypes.Size = new System.Drawing.Size(180, 604);
            this.tvTypes.TabIndex = 39;
            this.tvTypes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvTypes_AfterSelect);
            // 
            // panel20
            // 
            this.panel20.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel20.AutoScroll = true;
            this.panel20.Controls.Add(this.panel29);
            this.panel20.Controls.Add(this.s12);
            this.panel20.Controls.Add(this.s11);
            this.panel20.Controls.Add(this.s10);
            this.panel20.Controls.Add(this.s7);
            this.panel20.Controls.Add(this.s9);
            this.panel20.Controls.Add(this.s8);
            this.panel20.Controls.Add(this.s2);
            this.panel20.Controls.Add(this.s6);
            this.panel20.Controls.Add(this.s1);
            this.panel20.Controls.Add(this.s5);
            this.panel20.Controls.Add(this.s3);
            this.panel20.Controls.Add(this.s4);
            this.panel20.Location = new System.Drawing.Point(182, 162);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(778, 408);
            this.panel20.TabIndex = 0;
            // 
            // panel29
            // 
            this.panel29.Location = new System.Drawing.Point(504, 662);
            this.panel29.Name = "panel29";
            this.panel29.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panel29.Size = new System.Drawing.Size(10, 155);
            this.panel29.TabIndex = 0;
            // 
            // s12
            // 
            this.s12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s12.Controls.Add(this.siteModel12);
            this.s12.Location = new System.Drawing.Point(518, 625);
            this.s12.Name = "s12";
            this.s12.Size = new System.Drawing.Size(232, 185);
            this.s12.TabIndex = 38;
            // 
            // siteModel12
            // 
            this.siteModel12.Location = new System.Drawing.Point(-1, -1);
            this.siteModel12.Name = "siteModel12";
            this.siteModel12.Size = new System.Drawing.Size(232, 185);
            this.siteModel12.TabIndex = 1;
            // 
            // s11
            // 
            this.s11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s11.Controls.Add(this.siteModel11);
            this.s11.Location = new System.Drawing.Point(265, 625);
            this.s11.Name = "s11";
            this.s11.Size = new System.Drawing.Size(232, 185);
            this.s11.TabIndex = 38;
            // 
            // siteModel11
            // 
            this.siteModel11.Location = new System.Drawing.Point(-1, -1);
            this.siteModel11.Name = "siteModel11";
            this.siteModel11.Size = new System.Drawing.Size(232, 185);
            this.siteModel11.TabIndex = 1;
            // 
            // s10
            // 
            this.s10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s10.Controls.Add(this.siteModel10);
            this.s10.Location = new System.Drawing.Point(14, 625);
            this.s10.Name = "s10";
            this.s10.Size = new System.Drawing.Size(232, 185);
            this.s10.TabIndex = 37;
            // 
            // siteModel10
            // 
            this.siteModel10.Location = new System.Drawing.Point(-1, -1);
            this.siteModel10.Name = "siteModel10";
            this.siteModel10.Size = new System.Drawing.Size(232, 185);
            this.siteModel10.TabIndex = 1;
            // 
            // s7
            // 
            this.s7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s7.Controls.Add(this.siteModel7);
            this.s7.Controls.Add(this.panel24);
            this.s7.Controls.Add(this.panel25);
            this.s7.Location = new System.Drawing.Point(14, 418);
            this.s7.Name = "s7";
            this.s7.Size = new System.Drawing.Size(232, 185);
            this.s7.TabIndex = 36;
            // 
            // siteModel7
            // 
            this.siteModel7.Location = new System.Drawing.Point(-1, -1);
            this.siteModel7.Name = "siteModel7";
            this.siteModel7.Size = new System.Drawing.Size(232, 185);
            this.siteModel7.TabIndex = 40;
            // 
            // panel24
            // 
            this.panel24.Location = new System.Drawing.Point(544, 138);
            this.panel24.Name = "panel24";
            this.panel24.Size = new System.Drawing.Size(232, 185);
            this.panel24.TabIndex = 39;
            // 
            // panel25
            // 
            this.panel25.Location = new System.Drawing.Point(274, 138);
            this.panel25.Name = "panel25";
            this.panel25.Size = new System.Drawing.Size(232, 185);
            this.panel25.TabIndex = 38;
            // 
            // s9
            // 
            this.s9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s9.Controls.Add(this.siteModel9);
            this.s9.Location = new System.Drawing.Point(518, 418);
            this.s9.Name = "s9";
            this.s9.Size = new System.Drawing.Size(232, 185);
            this.s9.TabIndex = 36;
            // 
            // siteModel9
            // 
            this.siteModel9.Location = new System.Drawing.Point(-1, -1);
            this.siteModel9.Name = "siteModel9";
            this.siteModel9.Size = new System.Drawing.Size(232, 185);
            this.siteModel9.TabIndex = 1;
            // 
            // s8
            // 
            this.s8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s8.Controls.Add(this.siteModel8);
            this.s8.Location = new System.Drawing.Point(265, 418);
            this.s8.Name = "s8";
            this.s8.Size = new System.Drawing.Size(232, 185);
            this.s8.TabIndex = 36;
            // 
            // siteModel8
            // 
            this.siteModel8.Location = new System.Drawing.Point(-1, -1);
            this.siteModel8.Name = "siteModel8";
            this.siteModel8.Size = new System.Drawing.Size(232, 185);
            this.siteModel8.TabIndex = 1;
            // 
            // s2
            // 
            this.s2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s2.Controls.Add(this.siteModel2);
            this.s2.Location = new System.Drawing.Point(265, 6);
            this.s2.Name = "s2";
            this.s2.Size = new System.Drawing.Size(232, 185);
            this.s2.TabIndex = 35;
            // 
            // siteModel2
            // 
            this.siteModel2.Location = new System.Drawing.Point(-1, -1);
            this.siteModel2.Name = "siteModel2";
            this.siteModel2.Size = new System.Drawing.Size(232, 185);
            this.siteModel2.TabIndex = 1;
            // 
            // s6
            // 
            this.s6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s6.Controls.Add(this.siteModel6);
            this.s6.Location = new System.Drawing.Point(518, 210);
            this.s6.Name = "s6";
            this.s6.Size = new System.Drawing.Size(232, 185);
            this.s6.TabIndex = 35;
            // 
            // siteModel6
            // 
            this.siteModel6.Location = new System.Drawing.Point(-1, -1);
            this.siteModel6.Name = "siteModel6";
            this.siteModel6.Size = new System.Drawing.Size(232, 185);
            this.siteModel6.TabIndex = 1;
            // 
            // s1
            // 
            this.s1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s1.Controls.Add(this.siteModel1);
            this.s1.Location = new System.Drawing.Point(14, 4);
            this.s1.Name = "s1";
            this.s1.Size = new System.Drawing.Size(232, 185);
            this.s1.TabIndex = 34;
            // 
            // siteModel1
            // 
            this.siteModel1.Location = new System.Drawing.Point(0, -1);
            this.siteModel1.Name = "siteModel1";
            this.siteModel1.Size = new System.Drawing.Size(232, 185);
            this.siteModel1.TabIndex = 0;
            // 
            // s5
            // 
            this.s5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s5.Controls.Add(this.siteModel5);
            this.s5.Location = new System.Drawing.Point(265, 210);
            this.s5.Name = "s5";
            this.s5.Size = new System.Drawing.Size(232, 185);
            this.s5.TabIndex = 35;
            // 
            // siteModel5
            // 
            this.siteModel5.Location = new System.Drawing.Point(-1, -1);
            this.siteModel5.Name = "siteModel5";
            this.siteModel5.Size = new System.Drawing.Size(232, 185);
            this.siteModel5.TabIndex = 1;
            // 
            // s3
            // 
            this.s3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s3.Controls.Add(this.siteModel3);
            this.s3.Location = new System.Drawing.Point(518, 6);
            this.s3.Name = "s3";
            this.s3.Size = new System.Drawing.Size(232, 185);
            this.s3.TabIndex = 35;
            // 
            // siteModel3
            // 
            this.siteModel3.Location = new System.Drawing.Point(-2, -1);
            this.siteModel3.Name = "siteModel3";
            this.siteModel3.Size = new System.Drawing.Size(232, 185);
            this.siteModel3.TabIndex = 2;
            // 
            // s4
            // 
            this.s4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s4.Controls.Add(this.siteModel4);
            this.s4.Location = new System.Drawing.Point(14, 210);
            this.s4.Name = "s4";
            this.s4.Size = new System.Drawing.Size(232, 185);
            this.s4.TabIndex = 35;
            // 
            // siteModel4
            // 
            this.siteModel4.Location = new System.Drawing.Point(-1, -1);
            this.siteModel4.Name = "siteModel4";
            this.siteModel4.Size = new System.Drawing.Size(232, 185);
            this.siteModel4.TabIndex = 39;
            // 
            // pColor
            // 
            this.pColor.Controls.Add(this.panel19);
            this.pColor.Controls.Add(this.lblBlack);
            this.pColor.Controls.Add(this.panel18);
            this.pColor.Controls.Add(this.lblGray);
            this.pColor.Controls.Add(this.panel17);
            this.pColor.Controls.Add(this.lblWhite);
            this.pColor.Controls.Add(this.panel16);
            this.pColor.Controls.Add(this.lblPurple);
            this.pColor.Controls.Add(this.panel15);
            this.pColor.Controls.Add(this.lblBlue);
            this.pColor.Controls.Add(this.panel14);
            this.pColor.Controls.Add(this.lblGreen);
            this.pColor.Controls.Add(this.panel13);
            this.pColor.Controls.Add(this.lblOrangle);
            this.pColor.Controls.Add(this.panel12);
            this.pColor.Controls.Add(this.lblRed);
            this.pColor.Controls.Add(this.panel11);
            this.pColor.Controls.Add(this.lblAll);
            this.pColor.Location = new System.Drawing.Point(286, 101);
            this.pColor.Name = "pColor";
            this.pColor.Size = new System.Drawing.Size(588, 25);
            this.pColor.TabIndex = 33;
            // 
            // panel19
            // 
            this.panel19.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel19.Location = new System.Drawing.Point(442, 7);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(1, 10);
            this.panel19.TabIndex = 4;
            // 
            // lblBlack
            // 
            this.lblBlack.AutoSize = true;
            this.lblBlack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBlack.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlack.Location = new System.Drawing.Point(405, 7);
            this.lblBlack.Name = "lblBlack";
            this.lblBlack.Size = new System.Drawing.Size(29, 12);
            this.lblBlack.TabIndex = 3;
            this.lblBlack.Tag = "8";
            this.lblBlack.Text = "黑色";
            this.lblBlack.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel18
            // 
            this.panel18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel18.Location = new System.Drawing.Point(395, 7);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(1, 10);
            this.panel18.TabIndex = 4;
            // 
            // lblGray
            // 
            this.lblGray.AutoSize = true;
            this.lblGray.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblGray.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblGray.Location = new System.Drawing.Point(358, 7);
            this.lblGray.Name = "lblGray";
            this.lblGray.Size = new System.Drawing.Size(29, 12);
            this.lblGray.TabIndex = 3;
            this.lblGray.Tag = "7";
            this.lblGray.Text = "灰色";
            this.lblGray.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel17
            // 
            this.panel17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel17.Location = new System.Drawing.Point(343, 7);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(1, 10);
            this.panel17.TabIndex = 4;
            // 
            // lblWhite
            // 
            this.lblWhite.AutoSize = true;
            this.lblWhite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblWhite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWhite.Location = new System.Drawing.Point(306, 7);
            this.lblWhite.Name = "lblWhite";
            this.lblWhite.Size = new System.Drawing.Size(29, 12);
            this.lblWhite.TabIndex = 3;
            this.lblWhite.Tag = "6";
            this.lblWhite.Text = "白色";
            this.lblWhite.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel16
            // 
            this.panel16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel16.Location = new System.Drawing.Point(291, 7);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(1, 10);
            this.panel16.TabIndex = 4;
            // 
            // lblPurple
            // 
            this.lblPurple.AutoSize = true;
            this.lblPurple.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPurple.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPurple.Location = new System.Drawing.Point(254, 7);
            this.lblPurple.Name = "lblPurple";
            this.lblPurple.Size = new System.Drawing.Size(29, 12);
            this.lblPurple.TabIndex = 3;
            this.lblPurple.Tag = "5";
            this.lblPurple.Text = "紫色";
            this.lblPurple.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel15
            // 
            this.panel15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel15.Location = new System.Drawing.Point(238, 7);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(1, 10);
            this.panel15.TabIndex = 4;
            // 
            // lblBlue
            // 
            this.lblBlue.AutoSize = true;
            this.lblBlue.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBlue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBlue.Location = new System.Drawing.Point(201, 7);
            this.lblBlue.Name = "lblBlue";
            this.lblBlue.Size = new System.Drawing.Size(29, 12);
            this.lblBlue.TabIndex = 3;
            this.lblBlue.Tag = "4";
            this.lblBlue.Text = "蓝色";
            this.lblBlue.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel14
            // 
            this.panel14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel14.Location = new System.Drawing.Point(191, 7);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(1, 10);
            this.panel14.TabIndex = 4;
            // 
            // lblGreen
            // 
            this.lblGreen.AutoSize = true;
            this.lblGreen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblGreen.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblGreen.Location = new System.Drawing.Point(154, 7);
            this.lblGreen.Name = "lblGreen";
            this.lblGreen.Size = new System.Drawing.Size(29, 12);
            this.lblGreen.TabIndex = 3;
            this.lblGreen.Tag = "3";
            this.lblGreen.Text = "绿色";
            this.lblGreen.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel13
            // 
            this.panel13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel13.Location = new System.Drawing.Point(145, 7);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(1, 10);
            this.panel13.TabIndex = 4;
            // 
            // lblOrangle
            // 
            this.lblOrangle.AutoSize = true;
            this.lblOrangle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOrangle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOrangle.Location = new System.Drawing.Point(108, 7);
            this.lblOrangle.Name = "lblOrangle";
            this.lblOrangle.Size = new System.Drawing.Size(29, 12);
            this.lblOrangle.TabIndex = 3;
            this.lblOrangle.Tag = "2";
            this.lblOrangle.Text = "橙色";
            this.lblOrangle.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel12
            // 
            this.panel12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel12.Location = new System.Drawing.Point(94, 7);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(1, 10);
            this.panel12.TabIndex = 2;
            // 
            // lblRed
            // 
            this.lblRed.AutoSize = true;
            this.lblRed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRed.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRed.Location = new System.Drawing.Point(57, 7);
            this.lblRed.Name = "lblRed";
            this.lblRed.Size = new System.Drawing.Size(29, 12);
            this.lblRed.TabIndex = 2;
            this.lblRed.Tag = "1";
            this.lblRed.Text = "红色";
            this.lblRed.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // panel11
            // 
            this.panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel11.Location = new System.Drawing.Point(43, 7);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(1, 10);
            this.panel11.TabIndex = 1;
            // 
            // lblAll
            // 
            this.lblAll.AutoSize = true;
            this.lblAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAll.ForeColor = System.Drawing.Color.IndianRed;
            this.lblAll.Location = new System.Drawing.Point(8, 7);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(29, 12);
            this.lblAll.TabIndex = 0;
            this.lblAll.Tag = "";
            this.lblAll.Text = "全部";
            this.lblAll.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(195, 108);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 12);
            this.label12.TabIndex = 32;
            this.label12.Text = "按照色彩查看：";
            // 
            // panel8
            // 
            this.panel8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel8.BackgroundImage = global::SolteVex.Properties.Resources.lan_bg;
            this.panel8.Controls.Add(this.lnkDownlaod);
            this.panel8.Controls.Add(this.label11);
            this.panel8.Controls.Add(this.lblNoDown);
            this.panel8.Controls.Add(this.label10);
            this.panel8.Controls.Add(this.label9);
            this.panel8.Controls.Add(this.lblLocal);
            this.panel8.Controls.Add(this.label8);
            this.panel8.Controls.Add(this.pictureBox1);
            this.panel8.Location = new System.Drawing.Point(182, 69);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(777, 26);
            this.panel8.TabIndex = 30;
            // 
            // lnkDownlaod
            // 
            this.lnkDownlaod.AutoSize = true;
            this.lnkDownlaod.BackColor = System.Drawing.Color.Transparent;
            this.lnkDownlaod.Location = new System.Drawing.Point(390, 7);
            this.lnkDownlaod.Name = "lnkDownlaod";
            this.lnkDownlaod.Size = new System.Drawing.Size(65, 12);
            this.lnkDownlaod.TabIndex = 7;
            this.lnkDownlaod.TabStop = true;
            this.lnkDownlaod.Text = "[现在下载]";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(273, 7);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(113, 12);
            this.label11.TabIndex = 6;
            this.label11.Text = "个网站模型未下载。";
            // 
            // lblNoDown
            // 
            this.lblNoDown.AutoSize = true;
            this.lblNoDown.BackColor = System.Drawing.Color.Transparent;
            this.lblNoDown.ForeColor = System.Drawing.Color.Blue;
            this.lblNoDown.Location = new System.Drawing.Point(244, 8);
            this.lblNoDown.Name = "lblNoDown";
            this.lblNoDown.Size = new System.Drawing.Size(23, 12);
            this.lblNoDown.TabIndex = 5;
            this.lblNoDown.Text = "240";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(209, 8);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 12);
            this.label10.TabIndex = 4;
            this.label10.Text = "还有";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(136, 7);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 3;
            this.label9.Text = "网站模型，";
            // 
            // lblLocal
            // 
            this.lblLocal.AutoSize = true;
            this.lblLocal.BackColor = System.Drawing.Color.Transparent;
            this.lblLocal.ForeColor = System.Drawing.Color.Blue;
            this.lblLocal.Location = new System.Drawing.Point(107, 7);
            this.lblLocal.Name = "lblLocal";
            this.lblLocal.Size = new System.Drawing.Size(23, 12);
            this.lblLocal.TabIndex = 2;
            this.lblLocal.Text = "100";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(35, 7);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "您本地共有";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::SolteVex.Properties.Resources.lb;
            this.pictureBox1.Location = new System.Drawing.Point(4, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(19, 18);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panTitle
            // 
            this.panTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panTitle.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panTitle.Controls.Add(this.pbClose);
            this.panTitle.Controls.Add(this.pbMax);
            this.panTitle.Controls.Add(this.pbMin);
            this.panTitle.Controls.Add(this.label7);
            this.panTitle.Location = new System.Drawing.Point(0, 0);
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new System.Drawing.Size(960, 29);
            this.panTitle.TabIndex = 24;
            this.panTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panTitle_MouseDown);
            this.panTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panTitle_MouseMove);
            this.panTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panTitle_MouseUp);
            // 
            // pbClose
            // 
            this.pbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbClose.Image = global::SolteVex.Properties.Resources.b_3;
            this.pbClose.Location = new System.Drawing.Point(916, 0);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(42, 29);
            this.pbClose.TabIndex = 32;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
            this.pbClose.MouseEnter += new System.EventHandler(this.pbClose_MouseEnter);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            // 
            // pbMax
            // 
            this.pbMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbMax.Image = global::SolteVex.Properties.Resources.b_2;
            this.pbMax.Location = new System.Drawing.Point(892, 0);
            this.pbMax.Name = "pbMax";
            this.pbMax.Size = new System.Drawing.Size(26, 30);
            this.pbMax.TabIndex = 31;
            this.pbMax.TabStop = false;
            this.pbMax.Click += new System.EventHandler(this.pbMax_Click);
            this.pbMax.MouseEnter += new System.EventHandler(this.pbMax_MouseEnter);
            this.pbMax.MouseLeave += new System.EventHandler(this.pbMax_MouseLeave);
            // 
            // pbMin
            // 
            this.pbMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbMin.Image = global::SolteVex.Properties.Resources.b_1;
            this.pbMin.Location = new System.Drawing.Point(868, 0);
            this.pbMin.Name = "pbMin";
            this.pbMin.Size = new System.Drawing.Size(26, 30);
            this.pbMin.TabIndex = 30;
            this.pbMin.TabStop = false;
            this.pbMin.MouseEnter += new System.EventHandler(this.pbMin_MouseEnter);
            this.pbMin.MouseLeave += new System.EventHandler(this.pbMin_MouseLeave);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(14, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(144, 14);
            this.label7.TabIndex = 0;
            this.label7.Text = "网站模型商店 | Site Store";
            // 
            // lblPage
            // 
            this.lblPage.AutoSize = true;
            this.lblPage.Location = new System.Drawing.Point(628, 593);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(17, 12);
            this.lblPage.TabIndex = 23;
            this.lblPage.Text = "页";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnSearch);
            this.panel2.Controls.Add(this.tbKey);
            this.panel2.Controls.Add(this.cbCondition);
            this.panel2.Location = new System.Drawing.Point(182, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(777, 40);
            this.panel2.TabIndex = 29;
            // 
            // btnSearch
            // 
            this.btnSearch.ForeColor = System.Drawing.Color.White;
            this.btnSearch.Image = global::SolteVex.Properties.Resources.hui_1;
            this.btnSearch.Location = new System.Drawing.Point(417, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(82, 22);
            this.btnSearch.TabIndex = 28;
            this.btnSearch.Text = "搜 索";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // tbKey
            // 
            this.tbKey.Location = new System.Drawing.Point(19, 6);
            this.tbKey.Name = "tbKey";
            this.tbKey.Size = new System.Drawing.Size(267, 21);
            this.tbKey.TabIndex = 25;
            this.tbKey.Text = "请输入关键字";
            this.tbKey.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbKey_MouseDown);
            // 
            // cbCondition
            // 
            this.cbCondition.FormattingEnabled = true;
            this.cbCondition.Items.AddRange(new object[] {
            "筛选条件",
            "免费模型",
            "收费模型",
            "语言-中文",
            "语言-繁体",
            "语言-英文",
            "语言-日文",
            "语言-韩文",
            "其他语言"});
            this.cbCondition.Location = new System.Drawing.Point(294, 6);
            this.cbCondition.Name = "cbCondition";
            this.cbCondition.Size = new System.Drawing.Size(116, 20);
            this.cbCondition.TabIndex = 27;
            this.cbCondition.SelectedIndexChanged += new System.EventHandler(this.cbCondition_SelectedIndexChanged);
            // 
            // cbPages
            // 
            this.cbPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPages.FormattingEnabled = true;
            this.cbPages.Location = new System.Drawing.Point(572, 589);
            this.cbPages.Name = "cbPages";
            this.cbPages.Size = new System.Drawing.Size(53, 20);
            this.cbPages.TabIndex = 22;
            this.cbPages.SelectedIndexChanged += new System.EventHandler(this.cbPages_SelectedIndexChanged);
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(121, 97);
            this.treeView1.TabIndex = 41;
            // 
            // lblNo
            // 
            this.lblNo.AutoSize = true;
            this.lblNo.Location = new System.Drawing.Point(554, 593);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(17, 12);
            this.lblNo.TabIndex = 21;
            this.lblNo.Text = "第";
            // 
            // lnkLast
            // 
            this.lnkLast.AutoSize = true;
            this.lnkLast.Location = new System.Drawing.Point(514, 592);
            this.lnkLast.Name = "lnkLast";
            this.lnkLast.Size = new System.Drawing.Size(35, 12);
            this.lnkLast.TabIndex = 18;
            this.lnkLast.TabStop = true;
            this.lnkLast.Tag = "last";
            this.lnkLast.Text = "末 页";
            this.lnkLast.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFirst_LinkClicked);
            // 
            // lnkPrev
            // 
            this.lnkPrev.AutoSize = true;
            this.lnkPrev.Location = new System.Drawing.Point(417, 593);
            this.lnkPrev.Name = "lnkPrev";
            this.lnkPrev.Size = new System.Drawing.Size(41, 12);
            this.lnkPrev.TabIndex = 20;
            this.lnkPrev.TabStop = true;
            this.lnkPrev.Tag = "prev";
            this.lnkPrev.Text = "上一页";
            this.lnkPrev.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFirst_LinkClicked);
            // 
            // lnkFirst
            // 
            this.lnkFirst.AutoSize = true;
            this.lnkFirst.Location = new System.Drawing.Point(375, 592);
            this.lnkFirst.Name = "lnkFirst";
            this.lnkFirst.Size = new System.Drawing.Size(35, 12);
            this.lnkFirst.TabIndex = 17;
            this.lnkFirst.TabStop = true;
            this.lnkFirst.Tag = "first";
            this.lnkFirst.Text = "首 页";
            this.lnkFirst.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFirst_LinkClicked);
            // 
            // lnkNext
            // 
            this.lnkNext.AutoSize = true;
            this.lnkNext.Location = new System.Drawing.Point(467, 592);
            this.lnkNext.Name = "lnkNext";
            this.lnkNext.Size = new System.Drawing.Size(41, 12);
            this.lnkNext.TabIndex = 19;
            this.lnkNext.TabStop = true;
            this.lnkNext.Tag = "next";
            this.lnkNext.Text = "下一页";
            this.lnkNext.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFirst_LinkClicked);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "lan_1.gif");
            this.imageList1.Images.SetKeyName(1, "lv_1.gif");
            this.imageList1.Images.SetKeyName(2, "lv_2.gif");
            // 
            // pPrivate
            // 
            this.pPrivate.BackColor = System.Drawing.SystemColors.Control;
            this.pPrivate.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;
            this.pPrivate.Controls.Add(this.lblUserModel);
            this.pPrivate.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pPrivate.ForeColor = System.Drawing.Color.White;
            this.pPrivate.Location = new System.Drawing.Point(2, 1);
            this.pPrivate.Name = "pPrivate";
            this.pPrivate.Size = new System.Drawing.Size(30, 147);
            this.pPrivate.TabIndex = 30;
            // 
            // lblUserModel
            // 
            this.lblUserModel.AutoSize = true;
            this.lblUserModel.BackColor = System.Drawing.Color.Transparent;
            this.lblUserModel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUserModel.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblUserModel.Location = new System.Drawing.Point(4, 46);
            this.lblUserModel.Name = "lblUserModel";
            this.lblUserModel.Size = new System.Drawing.Size(22, 60);
            this.lblUserModel.TabIndex = 30;
            this.lblUserModel.Text = "用\r\n户\r\n模\r\n型";
            this.lblUserModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblUserModel.Click += new System.EventHandler(this.lblUserModel_Click);
            // 
            // pSystem
            // 
            this.pSystem.BackColor = System.Drawing.SystemColors.Control;
            this.pSystem.BackgroundImage = global::SolteVex.Properties.Resources.site1_1;
            this.pSystem.Controls.Add(this.lblSystemModel);
            this.pSystem.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pSystem.Location = new System.Drawing.Point(2, 149);
            this.pSystem.Name = "pSystem";
            this.pSystem.Size = new System.Drawing.Size(30, 147);
            this.pSystem.TabIndex = 31;
            // 
            // lblSystemModel
            // 
            this.lblSystemModel.AutoSize = true;
            this.lblSystemModel.BackColor = System.Drawing.Color.Transparent;
            this.lblSystemModel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSystemModel.Font = new System.Drawing.Font("宋体", 11F);
            this.lblSystemModel.Location = new System.Drawing.Point(3, 41);
            this.lblSystemModel.Name = "lblSystemModel";
            this.lblSystemModel.Size = new System.Drawing.Size(22, 60);
            this.lblSystemModel.TabIndex = 30;
            this.lblSystemModel.Text = "系\r\n统\r\n建\r\n站";
            this.lblSystemModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSystemModel.Click += new System.EventHandler(this.lblSystemModel_Click);
            // 
            // pVIP
            // 
            this.pVIP.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pVIP.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;
            this.pVIP.Controls.Add(this.lblVipModel);
            this.pVIP.Font = new System.Drawing.Font("宋体", 11F);
            this.pVIP.Location = new System.Drawing.Point(2, 297);
            this.pVIP.Name = "pVIP";
            this.pVIP.Size = new System.Drawing.Size(30, 147);
            this.pVIP.TabIndex = 32;
            // 
            // lblVipModel
            // 
            this.lblVipModel.AutoSize = true;
            this.lblVipModel.BackColor = System.Drawing.Color.Transparent;
            this.lblVipModel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblVipModel.Location = new System.Drawing.Point(3, 36);
            this.lblVipModel.Name = "lblVipModel";
            this.lblVipModel.Size = new System.Drawing.Size(22, 75);
            this.lblVipModel.TabIndex = 30;
            this.lblVipModel.Text = "V\r\nI\r\nP\r\n模\r\n型";
            this.lblVipModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblVipModel.Click += new System.EventHandler(this.lblVipModel_Click);
            // 
            // CreateSiteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(999, 640);
            this.Controls.Add(this.pVIP);
            this.Controls.Add(this.pSystem);
            this.Controls.Add(this.pPrivate);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateSiteForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "网站模型商店 | Site Store";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.s12.ResumeLayout(false);
            this.s11.ResumeLayout(false);
            this.s10.ResumeLayout(false);
            this.s7.ResumeLayout(false);
            this.s9.ResumeLayout(false);
            this.s8.ResumeLayout(false);
            this.s2.ResumeLayout(false);
            this.s6.ResumeLayout(false);
            this.s1.ResumeLayout(false);
            this.s5.ResumeLayout(false);
            this.s3.ResumeLayout(false);
            this.s4.ResumeLayout(false);
            this.pColor.ResumeLayout(false);
            this.pColor.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMin)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pPrivate.ResumeLayout(false);
            this.pPrivate.PerformLayout();
            this.pSystem.ResumeLayout(false);
            this.pSystem.PerformLayout();
            this.pVIP.ResumeLayout(false);
            this.pVIP.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region 移动窗体
        /// <summary>
        /// Moves the form by the distance the mouse has travelled since the press. Example: form at
        /// (100,100), press at (300,50), mouse now at (320,70) gives deltas of -20 and -20, so the
        /// new location is (120,120).
        /// </summary>
        private void panTitle_MouseMove(object sender, MouseEventArgs e)
        {
            int deltaX = 0;
            int deltaY = 0;
            if (isMouseDown) {
                Point newMousePosition = MousePosition;
                deltaX = mouseOffset.X - newMousePosition.X;
                deltaY = mouseOffset.Y - newMousePosition.Y;

                Location = new Point(FormLocation.X - deltaX, FormLocation.Y - deltaY);
            }
        }

        /// <summary>
        /// Only the left button starts a drag; both points are recorded in screen coordinates so
        /// the form's own movement does not skew the delta.
        /// </summary>
        private void panTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                isMouseDown = true;
                FormLocation = Location;
                mouseOffset = MousePosition;
            }
        }

        /// <summary>
        /// Ends the drag for any button, so later moves no longer reposition the form.
        /// </summary>
        private void panTitle_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }
        #endregion

        #region 最大最小，关闭
        private void pbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The three MouseEnter handlers swap in the hover images, and the matching MouseLeave
        /// handlers restore the images set in InitializeComponent.
        /// </summary>
        private void pbMin_MouseEnter(object sender, EventArgs e)
        {
            this.pbMin.Image = global::SolteVex.Properties.Resources.b_1_2;
        }

        private void pbMax_MouseEnter(object sender, EventArgs e)
        {
            this.pbMax.Image = global::SolteVex.Properties.Resources.b_2_2;
        }

        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            this.pbClose.Image = global::SolteVex.Properties.Resources.b_3_2;
        }

        private void pbMin_MouseLeave(object sender, EventArgs e)
        {
            this.pbMin.Image = global::SolteVex.Properties.Resources.b_1;
        }

        private void pbMax_MouseLeave(object sender, EventArgs e)
        {
            this.pbMax.Image = global::SolteVex.Properties.Resources.b_2;
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            this.pbClose.Image = global::SolteVex.Properties.Resources.b_3;
        }

        /// <summary>
        /// Toggles between Normal and Maximized; a minimized state also goes back to Normal.
        /// </summary>
        private void pbMax_Click(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal) {
                this.WindowState = FormWindowState.Maximized;
            }
            else {
                this.WindowState = FormWindowState.Normal;
            }
        }
        #endregion

        #region 与数据库相关的操作

        /// <summary>
        /// Counts every row in T_Sites, whatever filter is active, and shows the total in lblLocal.
        /// </summary>
        private void GetSiteCount()
        {
            //获取本地拥有网站数量
            System.Data.DataTable v = SQLiteHelper.GetDataTable("select count(Id) from T_Sites");
            if (v != null && v.Rows.Count > 0) {
                lblLocal.Text = v.Rows[0][0].ToString();
            }
            else {
                // A null table or an empty result shows 0 rather than leaving the designer text.
                lblLocal.Text = "0";
            }
        }

        //生成网站模型菜单列表
        private void InitMenu()
        {
            //读取本地网站模型菜单主节点
            System.Data.DataTable a = SQLiteHelper.GetDataTable("select * from T_SiteTypes where ParentId = -1");
            // Only the top-level categories (ParentId = -1) are loaded here; the children of a
            // node are loaded when that node is selected.
            if (a != null) {
                //根据本地数据库动态生成菜单
                CreateChildNode(null, a);
            }
        }

        /// <summary>
        /// 以递归方式生成树菜单
        /// </summary>
        /// <param name="tn"></param>
        /// <param name="dt"></param>
        private void CreateChildNode(TreeNode tn, System.Data.DataTable dt)
        {
            // Builds one level per call: each row's Name becomes the node text, and its Id, as a
            // string, becomes the Tag that later serves as ParentId and TypeId in queries.
            TreeNode node = null;
            // A null parent means the root level, so the whole tree is replaced. Otherwise only
            // that node's children are cleared and rebuilt, which also drops any grandchildren
            // loaded earlier.
            if (tn == null) {
                tvTypes.Nodes.Clear();
                foreach (System.Data.DataRow dr in dt.Rows) {
                    node = new TreeNode();
                    node.Text = dr["Name"].ToString();
                    node.Tag = dr["Id"].ToString();
                    tvTypes.Nodes.Add(node);
                }
            }
            else {
                tn.Nodes.Clear();
                foreach (System.Data.DataRow dr in dt.Rows) {
                    node = new TreeNode();
                    node.Text = dr["Name"].ToString();
                    node.Tag = dr["Id"].ToString();
                    tn.Nodes.Add(node);
                }
            }
        }
        //选择网站模型菜单，获取该菜单里网站，右侧显示
        private void tvTypes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Each selection reloads the node's children from the database, then filters the grid
            // by that node's own Id.
            if (this.tvTypes.SelectedNode != null) {
                System.Data.DataTable d = SQLiteHelper.GetDataTable("select * from T_SiteTypes where ParentId = " + this.tvTypes.SelectedNode.Tag.ToString());
                //有子接点
                if (d != null && d.Rows.Count > 0) {
                    CreateChildNode(this.tvTypes.SelectedNode, d);
                    this.tvTypes.SelectedNode.Expand();
                }

                // The filter is TypeId equal to the selected node only; sites filed under its
                // child categories are not included.
                industry = this.tvTypes.SelectedNode.Tag.ToString();
                GetSites();
                //显示有网站信息
                GetCurrPageSite(1);
            }
        }
        /// <summary>
        /// 获取网站根据查询条件
        /// </summary>
        private void GetSites()
        {
            #region 拼接SQL条件
            // The first non-empty filter opens the clause with " where" and each later one adds "
            // and". Example: color "3" and modelType "2" give " where Style = 3 and ModelType =
            // 2". GetCurrPageSite builds the same clause, so the page count matches the rows that
            // are paged.
            string where = "";
            if (color != "") {
                where = where + " where Style = " + color;
            }
            if (industry != "") {
                where += where == "" ? " where TypeId = " + industry : " and TypeId = " + industry;
            }
            if (modelType != "") {
                where += where == "" ? " where ModelType = " + modelType : " and ModelType = " + modelType;
            }
            if (other != "") {
                where += where == "" ? " where " + other : " and " + other;
            }
            if (key != "") {
                where += where == "" ? " where " + key : " and " + key;
            }
            #endregion

            // Cleared before the query so that a filter with no matches leaves no page entries.
            cbPages.Items.Clear();
            System.Data.DataTable d = SQLiteHelper.GetDataTable("select Id from T_Sites" + where);
            if (d != null) {
                // Ceiling division by 12 tiles: 25 rows give 25/12 = 2 plus 1 for the remainder,
                // so 3 pages; 24 rows give exactly 2; 0 rows give 0.
                _totolPages = (d.Rows.Count % 12) == 0 ? d.Rows.Count / 12 : d.Rows.Count / 12 + 1;
                if (_totolPages > 0) {
                    // The combo box shows each item's ToString, which for this ListItem is its
                    // text, the page number.
                    System.Web.UI.WebControls.ListItem ls;
                    for (int i = 1; i <= _totolPages; i++) {
                        ls = new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString());
                        this.cbPages.Items.Add(ls);
                    }
                    // Selecting the first entry raises cbPages_SelectedIndexChanged, which sets
                    // _currPage to 1 and loads page 1.
                    cbPages.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 获取网站显示到page页面
        /// </summary>
        private void GetCurrPageSite(int index)
        {
            #region 拼接SQL条件
            // Thumbnails are read from Images\Small under the folder chosen by _dir; each tile's
            // SitePath is the same folder plus the row's SiteName.
            string smallImagePath = AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\Sites\" + _dir + @"\Images\Small\";
            string basePath = AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\Sites\" + _dir + @"\";
            string path = basePath;

            string where = "";
            if (color != "") {
                where = where + " where Style = " + color;
            }
            if (industry != "") {
                where += where == "" ? " where TypeId = " + industry : " and TypeId = " + industry;
            }
            if (modelType != "") {
                where += where == "" ? " where ModelType = " + modelType : " and ModelType = " + modelType;
            }
            if (other != "") {
                where += where == "" ? " where " + other : " and " + other;
            }
            if (key != "") {
                where += where == "" ? " where " + key : " and " + key;
            }
            #endregion

            // SQLite "limit offset, count" with a 12-row page: index 3 gives offset 24, so rows 25
            // to 36 are returned.
            System.Data.DataTable dt = SQLiteHelper.GetDataTable("select * from T_Sites " + where + " limit " + (index - 1) * 12 + " , 12");
            Image img = null;
            if (dt != null && dt.Rows.Count > 0) {
                for (int k = 0; k < dt.Rows.Count; k++) {
                    System.Data.DataRow dr = dt.Rows[k];
                    // Reset for each row so that a missing thumbnail file leaves the tile's
                    // picture empty instead of showing the previous row's image.
                    img = null;
                    //判断文件是否存在
                    if (File.Exists(smallImagePath + dt.Rows[k]["SmallImage"].ToString())) {
                        // Separators are normalised to the platform's path separator before the
                        // file is loaded.
                        img = Image.FromFile((smallImagePath + dt.Rows[k]["SmallImage"].ToString()).Replace('\\', Path.DirectorySeparatorChar));
                    }
                    path = basePath + dr["SiteName"].ToString();

                    #region 显示
                    // Row k goes to tile k+1; a page holds at most 12 rows, so every row has a
                    // tile.
                    switch (k + 1) {
                        case 1:
                                this.siteModel1.pb.Image = img;
                                this.siteModel1.SiteName = dr["SiteName"].ToString();
                                this.siteModel1.SitePath = path;
                                break;
                        case 2:
                                this.siteModel2.pb.Image = img;
                                this.siteModel2.SiteName = dr["SiteName"].ToString();
                                this.siteModel2.SitePath = path;
                                break;
                        case 3:
                                this.siteModel3.pb.Image = img;
                                this.siteModel3.SiteName = dr["SiteName"].ToString();
                                this.siteModel3.SitePath = path;
                                break;
                        case 4:
                                this.siteModel4.pb.Image = img;
                                this.siteModel4.SiteName = dr["SiteName"].ToString();
                                this.siteModel4.SitePath = path;
                                break;
                        case 5:
                                this.siteModel5.pb.Image = img;
                                this.siteModel5.SiteName = dr["SiteName"].ToString();
                                this.siteModel5.SitePath = path;
                                break;
                        case 6:
                                this.siteModel6.pb.Image = img;
                                this.siteModel6.SiteName = dr["SiteName"].ToString();
                                this.siteModel6.SitePath = path;
                                break;
                        case 7:
                                this.siteModel7.pb.Image = img;
                                this.siteModel7.SiteName = dr["SiteName"].ToString();
                                this.siteModel7.SitePath = path;
                                break;
                        case 8:
                                this.siteModel8.pb.Image = img;
                                this.siteModel8.SiteName = dr["SiteName"].ToString();
                                this.siteModel8.SitePath = path;
                                break;
                        case 9:
                                this.siteModel9.pb.Image = img;
                                this.siteModel9.SiteName = dr["SiteName"].ToString();
                                this.siteModel9.SitePath = path;
                                break;
                        case 10:
                                this.siteModel10.pb.Image = img;
                                this.siteModel10.SiteName = dr["SiteName"].ToString();
                                this.siteModel10.SitePath = path;
                                break;
                        case 11:
                                this.siteModel11.pb.Image = img;
                                this.siteModel11.SiteName = dr["SiteName"].ToString();
                                this.siteModel11.SitePath = path;
                                break;
                        case 12:
                                this.siteModel12.pb.Image = img;
                                this.siteModel12.SiteName = dr["SiteName"].ToString();
                                this.siteModel12.SitePath = path;
                                break;
                    }
                    #endregion
                }
            }
            // Tiles past the number of rows are hidden; they keep their old data but cannot be
            // seen.
            ClearSiteInfo(dt.Rows.Count);
            // All four links are enabled first, then handed to PublicFunction.PageEnable together
            // with the page count and the current page.
            lnkFirst.Enabled = true;
            lnkPrev.Enabled = true;
            lnkNext.Enabled = true;
            lnkLast.Enabled = true;
            PublicFunction.PageEnable(_totolPages, _currPage, lnkFirst, lnkPrev, lnkNext, lnkLast);
        }

        /// <summary>
        /// Looks up s1 to s12 anywhere in the control tree. Example: count 5 shows s1 to s5 and
        /// hides s6 to s12.
        /// </summary>
        private void ClearSiteInfo(int count)
        {
            Control[] control = null;
            //网站固定12个
            for (int k = 1; k <= 12; k++) {
                control = Controls.Find("s" + k.ToString(), true);
                if (control != null && control.Length > 0) {
                    if (k <= count) {
                        control[0].Visible = true;
                    }
                    else {
                        control[0].Visible = false;
                    }
                }
            }
        }
        //查询下拉框变化重新查询数据
        private void cbPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the zero-based combo index to the one-based page number.
            _currPage = cbPages.SelectedIndex + 1;
            GetCurrPageSite(_currPage);
        }
        //底部导航变化
        private void lnkFirst_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The clicked link is identified by its Tag, so all four links share this handler.
            string flag = ((LinkLabel)sender).Tag.ToString();
            switch (flag) {
                case "first"://第一页
                        _currPage = 1;
                        break;
                case "prev"://上一页
                        // Clamps at page 1, so Previous on the first page stays on page 1.
                        _currPage = (_currPage - 1) < 1 ? 1 : _currPage - 1;
                        break;
                case "next"://下一页
                        // Clamps at _totolPages, so Next on the last page stays on the last page.
                        _currPage = (_currPage + 1) > _totolPages ? _totolPages : _currPage + 1;
                        break;
                case "last"://最后一页
                        _currPage = _totolPages;
                        break;
            }
            // Setting a different index also raises cbPages_SelectedIndexChanged, which loads the
            // same page.
            cbPages.SelectedIndex = _currPage - 1;
            GetCurrPageSite(_currPage);
        }
        //颜色筛选
        private void lblAll_Click(object sender, EventArgs e)
        {
            // Highlights the clicked label in IndianRed and turns every other label in pColor
            // black, so exactly one colour looks selected.
            Label l = (Label)sender;
            foreach (Control c in this.pColor.Controls) {
                if (c is Label) {
                    if (c.Name == l.Name) {
                        c.ForeColor = Color.IndianRed;
                    }
                    else {
                        c.ForeColor = Color.Black;
                    }
                }
            }

            // The label's Tag becomes the Style filter value; lblAll has an empty Tag, which falls
            // to the default case and removes the colour filter.
            switch (l.Tag.ToString()) {
                case "1"://红色
                        color = "1";
                        break;
                case "2"://橙色
                        color = "2";
                        break;
                case "3"://绿色
                        color = "3";
                        break;
                case "4"://蓝色
                        color = "4";
                        break;
                case "5"://紫色
                        color = "5";
                        break;
                case "6"://白色
                        color = "6";
                        break;
                case "7"://灰色
                        color = "7";
                        break;
                case "8"://黑色
                        color = "8";
                        break;
                default: //全部
                        color = "";
                        break;
            }
            // The colour change resets the view to page 1 of the new result set.
            GetSites();
            GetCurrPageSite(1);
        }
        //关键字搜索框Click
        private void tbKey_MouseDown(object sender, MouseEventArgs e)
        {
            // Clears the placeholder text on the first click so the user types into an empty box.
            if (this.tbKey.Text.Trim() == "请输入关键字") {
                this.tbKey.Text = "";
            }
        }
        //搜索
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // An empty box, or one still holding the placeholder, removes the keyword filter.
            if (tbKey.Text.Trim() == "" || tbKey.Text.Contains("请输入关键字")) {
                key = "";
            }
            else {
                // All spaces are removed and single quotes are doubled for SQL. Example: "blue
                // shop" becomes Introduce like '%blueshop%', and it's becomes 'it''s'.
                key = this.tbKey.Text.Replace(" ", "");
                key = "Introduce like '%" + key.Replace("'", "''") + "%'";
            }

            GetSites();
            GetCurrPageSite(1);
        }
        //筛选列表
        private void cbCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only stores the condition in other; it takes effect at the next search, colour,
            // category or model-type change, which all call GetSites.
            switch (cbCondition.SelectedIndex) {
                case 0:
                    other = "";
                    break;
                case 1:
                    other = "isFree = 1";
                    break;
                case 2:
                    other = "isFree = 0";
                    break;
                case 3:
                    other = "Language = 1";
                    break;
                case 4:
                    other = "Language = 2";
                    break;
                case 5:
                    other = "Language = 3";
                    break;
                case 6:
                    other = "Language = 4";
                    break;
                case 7:
                    other = "Language = 5";
                    break;
                case 8:
                    other = "Language = 6";
                    break;
            }
        }
        /// <summary>
        /// 系统模型菜单Click
        /// </summary>
        private void lblSystemModel_Click(object sender, EventArgs e)
        {
            // The System tab: its panel gets the active background site1_1 and the other two get
            // site1_2. The colour, category, condition and keyword filters are kept.
            _dir = "System";
            modelType = "2";

            pSystem.BackgroundImage = global::SolteVex.Properties.Resources.site1_1;
            pPrivate.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;
            pVIP.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;

            GetSites();
            GetCurrPageSite(1);
        }
        /// <summary>
        /// 个人模型菜单Click
        /// </summary>
        private void lblUserModel_Click(object sender, EventArgs e)
        {
            // Same as the System tab, but for the Private folder and model type 1.
            _dir = "Private";
            modelType = "1";

            pPrivate.BackgroundImage = global::SolteVex.Properties.Resources.site1_1;
            pSystem.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;
            pVIP.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;

            GetSites();
            GetCurrPageSite(1);
        }
        /// <summary>
        /// VIP网站模型菜单Click
        /// </summary>
        private void lblVipModel_Click(object sender, EventArgs e)
        {
            // Same as the System tab, but for the VIP folder and model type 3.
            _dir = "VIP";
            modelType = "3";

            pSystem.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;
            pPrivate.BackgroundImage = global::SolteVex.Properties.Resources.site1_2;
            pVIP.BackgroundImage = global::SolteVex.Properties.Resources.site1_1;

            GetSites();
            GetCurrPageSite(1);
        }

        #endregion

        /// <summary>
        /// 选择网站模式后，打开已经生成项目
        /// </summary>
        /// <param name="ieproj"></param>
        public void OpenSite(string ieproj)
        {
            // An empty or null project path is ignored. Otherwise the host designer opens the
            // project, records the site name, and docks its file panel on the right.
            if (!string.IsNullOrEmpty(ieproj)) {
                if (apForm != null) {
                    //打开项目
                    (apForm as FrmDesigner).OpenProject(ieproj, "");
                    FrmDesigner.mInitialize.SetSiteName(ieproj);
                    FrmDesigner.mInitialize.ffile.DockState = DockState.DockRight;
                }
            }
        }
    }
}
