using System;
using System.Collections.Generic;
using System.Drawing;
using SolteVex.UControl.Detail;
using TelviRen;

namespace SolteVex
{
partial class ControlShop
{
    /// <summary>
    /// 必需的设计器变量。
    /// </summary>
    private System.ComponentModel.IContainer components;


    /// <summary>
    /// 清理所有正在使用的资源。
    /// </summary>
    /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows 窗体设计器生成的代码

    /// <summary>
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlShop));
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.shovePanel1 = new SolteVex.UControl.Detail.ShovePanel();
        this.Panel_out_color = new System.Windows.Forms.Panel();
        this.img_Panel_bottom = new System.Windows.Forms.Panel();
        this.size_b = new System.Windows.Forms.Label();
        this.img_Panel_top = new System.Windows.Forms.Panel();
        this.size_t = new System.Windows.Forms.Label();
        this.img_Panel_right = new System.Windows.Forms.Panel();
        this.size_r = new System.Windows.Forms.Label();
        this.img_Panel_left = new System.Windows.Forms.Panel();
        this.size_left = new System.Windows.Forms.Label();
        this.shovePanel2 = new SolteVex.UControl.Detail.ShovePanel();
        this.panel_main = new System.Windows.Forms.Panel();
        this.Panel_Detail = new System.Windows.Forms.Panel();
        this.Panel_Web = new System.Windows.Forms.Panel();
        this.ShowControlInformation = new SolteVex.UControl.Detail.ShovePanel();
        this.set_help = new System.Windows.Forms.Label();
        this.panel10 = new System.Windows.Forms.Panel();
        this.pictureBox3 = new System.Windows.Forms.PictureBox();
        this.label17 = new System.Windows.Forms.Label();
        this.set_detail = new System.Windows.Forms.Label();
        this.panel9 = new System.Windows.Forms.Panel();
        this.pictureBox2 = new System.Windows.Forms.PictureBox();
        this.label16 = new System.Windows.Forms.Label();
        this.panel12 = new System.Windows.Forms.Panel();
        this.set_img = new System.Windows.Forms.PictureBox();
        this.panel8 = new System.Windows.Forms.Panel();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.label14 = new System.Windows.Forms.Label();
        this.label13 = new System.Windows.Forms.Label();
        this.panel11 = new System.Windows.Forms.Panel();
        this.lno = new System.Windows.Forms.Label();
        this.lleve = new System.Windows.Forms.Label();
        this.lname = new System.Windows.Forms.Label();
        this.ltest = new System.Windows.Forms.Label();
        this.ltime = new System.Windows.Forms.Label();
        this.lServerTime = new System.Windows.Forms.Label();
        this.luser = new System.Windows.Forms.Label();
        this.lfree = new System.Windows.Forms.Label();
        this.lkey = new System.Windows.Forms.Label();
        this.lfrom = new System.Windows.Forms.Label();
        this.label12 = new System.Windows.Forms.Label();
        this.label11 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label6 = new System.Windows.Forms.Label();
        this.label9 = new System.Windows.Forms.Label();
        this.label20 = new System.Windows.Forms.Label();
        this.shoveButton4 = new ShoveButton();
        this.panel7 = new System.Windows.Forms.Panel();
        this.shoveButton3 = new ShoveButton();
        this.shoveButton2 = new ShoveButton();
        this.shoveButton1 = new ShoveButton();
        this.panelChangePage = new System.Windows.Forms.Panel();
        this.linkLabel1 = new System.Windows.Forms.LinkLabel();
        this.lnkFirst = new System.Windows.Forms.LinkLabel();
        this.lnkNext = new System.Windows.Forms.LinkLabel();
        this.cbPages = new System.Windows.Forms.ComboBox();
        this.lnkPrev = new System.Windows.Forms.LinkLabel();
        this.lnkLast = new System.Windows.Forms.LinkLabel();
        this.panel2 = new System.Windows.Forms.Panel();
        this.linkLabel2 = new System.Windows.Forms.LinkLabel();
        this.label19 = new System.Windows.Forms.Label();
        this.lbcount2 = new System.Windows.Forms.Label();
        this.label18 = new System.Windows.Forms.Label();
        this.label15 = new System.Windows.Forms.Label();
        this.lbcount = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.panel6 = new System.Windows.Forms.Panel();
        this.Panel_Search = new System.Windows.Forms.Panel();
        this.linkclientcontrol = new System.Windows.Forms.LinkLabel();
        this.linkupdate = new System.Windows.Forms.LinkLabel();
        this.Panel_Search_OK = new System.Windows.Forms.Panel();
        this.cbselect = new System.Windows.Forms.ComboBox();
        this.cb_search_all = new System.Windows.Forms.ComboBox();
        this.tb_search_key = new System.Windows.Forms.TextBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.set_web = new System.Windows.Forms.Panel();
        this.panel4 = new System.Windows.Forms.Panel();
        this.panelleftmenu = new System.Windows.Forms.Panel();
        this.panel3 = new System.Windows.Forms.Panel();
        this.label7 = new System.Windows.Forms.Label();
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
        this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
        this.shoveLeftButton21 = new ShoveLeftButton();
        this.shoveLeftButton22 = new ShoveLeftButton();
        this.shovePanel1.SuspendLayout();
        this.Panel_out_color.SuspendLayout();
        this.img_Panel_bottom.SuspendLayout();
        this.img_Panel_top.SuspendLayout();
        this.img_Panel_right.SuspendLayout();
        this.img_Panel_left.SuspendLayout();
        this.shovePanel2.SuspendLayout();
        this.panel_main.SuspendLayout();
        this.Panel_Detail.SuspendLayout();
        this.Panel_Web.SuspendLayout();
        this.ShowControlInformation.SuspendLayout();
        this.panel10.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
        this.panel9.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
        this.panel12.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.set_img)).BeginInit();
        this.panel8.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.panel11.SuspendLayout();
        this.panelChangePage.SuspendLayout();
        this.panel2.SuspendLayout();
        this.Panel_Search.SuspendLayout();
        this.panel4.SuspendLayout();
        this.panel3.SuspendLayout();
        this.toolStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
        this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList1.Images.SetKeyName(0, "shop_title.gif");
        this.imageList1.Images.SetKeyName(1, "TreeNodeRight.gif");
        // 
        // shovePanel1
        // 
        this.shovePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.shovePanel1.BackColor = System.Drawing.Color.White;
        this.shovePanel1.Controls.Add(this.Panel_out_color);
        this.shovePanel1.IsCurrentColor = false;
        this.shovePanel1.Location = new System.Drawing.Point(0, 0);
        this.shovePanel1.Name = "shovePanel1";
        this.shovePanel1.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.shovePanel1.SetOutWidth = ((byte)(0));
        this.shovePanel1.Size = new System.Drawing.Size(1002, 640);
        this.shovePanel1.TabIndex = 0;
        // 
        // Panel_out_color
        // 
        this.Panel_out_color.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.Panel_out_color.BackColor = System.Drawing.Color.Transparent;
        this.Panel_out_color.Controls.Add(this.img_Panel_bottom);
        this.Panel_out_color.Controls.Add(this.img_Panel_top);
        this.Panel_out_color.Controls.Add(this.img_Panel_right);
        this.Panel_out_color.Controls.Add(this.img_Panel_left);
        this.Panel_out_color.Controls.Add(this.shovePanel2);
        this.Panel_out_color.Location = new System.Drawing.Point(2, 2);
        this.Panel_out_color.Name = "Panel_out_color";
        this.Panel_out_color.Size = new System.Drawing.Size(998, 636);
        this.Panel_out_color.TabIndex = 1;
        // 
        // img_Panel_bottom
        // 
        this.img_Panel_bottom.BackColor = System.Drawing.Color.LightGray;
        this.img_Panel_bottom.Controls.Add(this.size_b);
        this.img_Panel_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.img_Panel_bottom.Location = new System.Drawing.Point(1, 635);
        this.img_Panel_bottom.Name = "img_Panel_bottom";
        this.img_Panel_bottom.Size = new System.Drawing.Size(996, 1);
        this.img_Panel_bottom.TabIndex = 3;
        // 
        // size_b
        // 
        this.size_b.BackColor = System.Drawing.Color.Transparent;
        this.size_b.Cursor = System.Windows.Forms.Cursors.SizeNS;
        this.size_b.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.size_b.Location = new System.Drawing.Point(0, -22);
        this.size_b.Name = "size_b";
        this.size_b.Size = new System.Drawing.Size(996, 23);
        this.size_b.TabIndex = 33;
        this.size_b.MouseDown += new System.Windows.Forms.MouseEventHandler(this.size_b_MouseDown);
        // 
        // img_Panel_top
        // 
        this.img_Panel_top.BackColor = System.Drawing.Color.LightGray;
        this.img_Panel_top.Controls.Add(this.size_t);
        this.img_Panel_top.Dock = System.Windows.Forms.DockStyle.Top;
        this.img_Panel_top.Location = new System.Drawing.Point(1, 0);
        this.img_Panel_top.Name = "img_Panel_top";
        this.img_Panel_top.Size = new System.Drawing.Size(996, 1);
        this.img_Panel_top.TabIndex = 2;
        // 
        // size_t
        // 
        this.size_t.BackColor = System.Drawing.Color.Transparent;
        this.size_t.Dock = System.Windows.Forms.DockStyle.Top;
        this.size_t.Location = new System.Drawing.Point(0, 0);
        this.size_t.Name = "size_t";
        this.size_t.Size = new System.Drawing.Size(996, 23);
        this.size_t.TabIndex = 32;
        this.size_t.MouseDown += new System.Windows.Forms.MouseEventHandler(this.size_t_MouseDown);
        // 
        // img_Panel_right
        // 
        this.img_Panel_right.BackColor = System.Drawing.Color.LightGray;
        this.img_Panel_right.Controls.Add(this.size_r);
        this.img_Panel_right.Dock = System.Windows.Forms.DockStyle.Right;
        this.img_Panel_right.Location = new System.Drawing.Point(997, 0);
        this.img_Panel_right.Name = "img_Panel_right";
        this.img_Panel_right.Size = new System.Drawing.Size(1, 636);
        this.img_Panel_right.TabIndex = 1;
        // 
        // size_r
        // 
        this.size_r.BackColor = System.Drawing.Color.Transparent;
        this.size_r.Cursor = System.Windows.Forms.Cursors.SizeWE;
        this.size_r.Dock = System.Windows.Forms.DockStyle.Right;
        this.size_r.Location = new System.Drawing.Point(0, 0);
        this.size_r.Name = "size_r";
        this.size_r.Size = new System.Drawing.Size(1, 636);
        this.size_r.TabIndex = 32;
        // 
        // img_Panel_left
        // 
        this.img_Panel_left.BackColor = System.Drawing.Color.LightGray;
        this.img_Panel_left.Controls.Add(this.size_left);
        this.img_Panel_left.Dock = System.Windows.Forms.DockStyle.Left;
        this.img_Panel_left.Location = new System.Drawing.Point(0, 0);
        this.img_Panel_left.Name = "img_Panel_left";
        this.img_Panel_left.Size = new System.Drawing.Size(1, 636);
        this.img_Panel_left.TabIndex = 0;
        // 
        // size_left
        // 
        this.size_left.BackColor = System.Drawing.Color.Transparent;
        this.size_left.Cursor = System.Windows.Forms.Cursors.SizeWE;
        this.size_left.Dock = System.Windows.Forms.DockStyle.Left;
        this.size_left.Location = new System.Drawing.Point(0, 0);
        this.size_left.Name = "size_left";
        this.size_left.Size = new System.Drawing.Size(1, 636);
        this.size_left.TabIndex = 0;
        this.size_left.Text = "label20";
        this.size_left.MouseDown += new System.Windows.Forms.MouseEventHandler(this.size_left_MouseDown);
        // 
        // shovePanel2
        // 
        this.shovePanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.shovePanel2.Controls.Add(this.panel_main);
        this.shovePanel2.IsCurrentColor = false;
        this.shovePanel2.Location = new System.Drawing.Point(2, 2);
        this.shovePanel2.Name = "shovePanel2";
        this.shovePanel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.shovePanel2.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        this.shovePanel2.SetOutWidth = ((byte)(0));
        this.shovePanel2.Size = new System.Drawing.Size(994, 632);
        this.shovePanel2.TabIndex = 2;
        // 
        // panel_main
        // 
        this.panel_main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.panel_main.BackColor = System.Drawing.SystemColors.Control;
        this.panel_main.Controls.Add(this.Panel_Detail);
        this.panel_main.Controls.Add(this.panel4);
        this.panel_main.Controls.Add(this.panel3);
        this.panel_main.Location = new System.Drawing.Point(2, 2);
        this.panel_main.Name = "panel_main";
        this.panel_main.Size = new System.Drawing.Size(990, 628);
        this.panel_main.TabIndex = 0;
        // 
        // Panel_Detail
        // 
        this.Panel_Detail.Controls.Add(this.Panel_Web);
        this.Panel_Detail.Dock = System.Windows.Forms.DockStyle.Fill;
        this.Panel_Detail.Location = new System.Drawing.Point(165, 24);
        this.Panel_Detail.Name = "Panel_Detail";
        this.Panel_Detail.Size = new System.Drawing.Size(825, 604);
        this.Panel_Detail.TabIndex = 4;
        // 
        // Panel_Web
        // 
        this.Panel_Web.AutoScroll = true;
        this.Panel_Web.BackColor = System.Drawing.Color.White;
        this.Panel_Web.Controls.Add(this.ShowControlInformation);
        this.Panel_Web.Controls.Add(this.panelChangePage);
        this.Panel_Web.Controls.Add(this.panel2);
        this.Panel_Web.Controls.Add(this.Panel_Search);
        this.Panel_Web.Controls.Add(this.panel1);
        this.Panel_Web.Controls.Add(this.set_web);
        this.Panel_Web.Dock = System.Windows.Forms.DockStyle.Fill;
        this.Panel_Web.Location = new System.Drawing.Point(0, 0);
        this.Panel_Web.Name = "Panel_Web";
        this.Panel_Web.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.Panel_Web.Size = new System.Drawing.Size(825, 604);
        this.Panel_Web.TabIndex = 1;
        this.Panel_Web.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_Web_MouseMove);
        // 
        // ShowControlInformation
        // 
        this.ShowControlInformation.AutoScroll = true;
        this.ShowControlInformation.Controls.Add(this.set_help);
        this.ShowControlInformation.Controls.Add(this.panel10);
        this.ShowControlInformation.Controls.Add(this.set_detail);
        this.ShowControlInformation.Controls.Add(this.panel9);
        this.ShowControlInformation.Controls.Add(this.panel12);
        this.ShowControlInformation.Controls.Add(this.panel8);
        this.ShowControlInformation.Controls.Add(this.panel11);
        this.ShowControlInformation.ForeColor = System.Drawing.SystemColors.ControlText;
        this.ShowControlInformation.IsCurrentColor = false;
        this.ShowControlInformation.Location = new System.Drawing.Point(720, 513);
        this.ShowControlInformation.Name = "ShowControlInformation";
        this.ShowControlInformation.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.ShowControlInformation.SetOutWidth = ((byte)(1));
        this.ShowControlInformation.Size = new System.Drawing.Size(59, 23);
        this.ShowControlInformation.TabIndex = 31;
        this.ShowControlInformation.Visible = false;
        // 
        // set_help
        // 
        this.set_help.Dock = System.Windows.Forms.DockStyle.Top;
        this.set_help.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.set_help.Location = new System.Drawing.Point(0, 555);
        this.set_help.Name = "set_help";
        this.set_help.Size = new System.Drawing.Size(42, 36);
        this.set_help.TabIndex = 17;
        this.set_help.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // panel10
        // 
        this.panel10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
        this.panel10.Controls.Add(this.pictureBox3);
        this.panel10.Controls.Add(this.label17);
        this.panel10.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel10.Location = new System.Drawing.Point(0, 528);
        this.panel10.Name = "panel10";
        this.panel10.Size = new System.Drawing.Size(42, 27);
        this.panel10.TabIndex = 16;
        // 
        // pictureBox3
        // 
        this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
        this.pictureBox3.BackgroundImage = global::SolteVex.Properties.Resources.Control_1;
        this.pictureBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Right;
        this.pictureBox3.Location = new System.Drawing.Point(15, 0);
        this.pictureBox3.Name = "pictureBox3";
        this.pictureBox3.Size = new System.Drawing.Size(27, 27);
        this.pictureBox3.TabIndex = 2;
        this.pictureBox3.TabStop = false;
        // 
        // label17
        // 
        this.label17.AutoSize = true;
        this.label17.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.label17.ForeColor = System.Drawing.SystemColors.Desktop;
        this.label17.Location = new System.Drawing.Point(46, 7);
        this.label17.Name = "label17";
        this.label17.Size = new System.Drawing.Size(70, 12);
        this.label17.TabIndex = 0;
        this.label17.Text = "使用帮助：";
        // 
        // set_detail
        // 
        this.set_detail.Dock = System.Windows.Forms.DockStyle.Top;
        this.set_detail.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.set_detail.Location = new System.Drawing.Point(0, 493);
        this.set_detail.Name = "set_detail";
        this.set_detail.Size = new System.Drawing.Size(42, 35);
        this.set_detail.TabIndex = 1;
        this.set_detail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // panel9
        // 
        this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
        this.panel9.Controls.Add(this.pictureBox2);
        this.panel9.Controls.Add(this.label16);
        this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel9.Location = new System.Drawing.Point(0, 466);
        this.panel9.Name = "panel9";
        this.panel9.Size = new System.Drawing.Size(42, 27);
        this.panel9.TabIndex = 15;
        // 
        // pictureBox2
        // 
        this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
        this.pictureBox2.BackgroundImage = global::SolteVex.Properties.Resources.Control_1;
        this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Right;
        this.pictureBox2.Location = new System.Drawing.Point(15, 0);
        this.pictureBox2.Name = "pictureBox2";
        this.pictureBox2.Size = new System.Drawing.Size(27, 27);
        this.pictureBox2.TabIndex = 2;
        this.pictureBox2.TabStop = false;
        // 
        // label16
        // 
        this.label16.AutoSize = true;
        this.label16.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.label16.ForeColor = System.Drawing.SystemColors.Desktop;
        this.label16.Location = new System.Drawing.Point(46, 7);
        this.label16.Name = "label16";
        this.label16.Size = new System.Drawing.Size(70, 12);
        this.label16.TabIndex = 0;
        this.label16.Text = "控件说明：";
        // 
        // panel12
        // 
        this.panel12.AutoSize = true;
        this.panel12.Controls.Add(this.set_img);
        this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel12.Location = new System.Drawing.Point(0, 209);
        this.panel12.Name = "panel12";
        this.panel12.Size = new System.Drawing.Size(42, 257);
        this.panel12.TabIndex = 19;
        // 
        // set_img
        // 
        this.set_img.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        this.set_img.Cursor = System.Windows.Forms.Cursors.Hand;
        this.set_img.Location = new System.Drawing.Point(57, 0);
        this.set_img.Name = "set_img";
        this.set_img.Size = new System.Drawing.Size(414, 254);
        this.set_img.TabIndex = 14;
        this.set_img.TabStop = false;
        this.set_img.Click += new System.EventHandler(this.set_img_Click);
        // 
        // panel8
        // 
        this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
        this.panel8.Controls.Add(this.pictureBox1);
        this.panel8.Controls.Add(this.label14);
        this.panel8.Controls.Add(this.label13);
        this.panel8.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel8.Location = new System.Drawing.Point(0, 182);
        this.panel8.Name = "panel8";
        this.panel8.Size = new System.Drawing.Size(42, 27);
        this.panel8.TabIndex = 13;
        // 
        // pictureBox1
        // 
        this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
        this.pictureBox1.BackgroundImage = global::SolteVex.Properties.Resources.Control_1;
        this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
        this.pictureBox1.Location = new System.Drawing.Point(15, 0);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(27, 27);
        this.pictureBox1.TabIndex = 2;
        this.pictureBox1.TabStop = false;
        // 
        // label14
        // 
        this.label14.AutoSize = true;
        this.label14.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.label14.Location = new System.Drawing.Point(89, 7);
        this.label14.Name = "label14";
        this.label14.Size = new System.Drawing.Size(101, 12);
        this.label14.TabIndex = 1;
        this.label14.Text = "(点击图片可放大)";
        // 
        // label13
        // 
        this.label13.AutoSize = true;
        this.label13.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.label13.ForeColor = System.Drawing.SystemColors.Desktop;
        this.label13.Location = new System.Drawing.Point(46, 7);
        this.label13.Name = "label13";
        this.label13.Size = new System.Drawing.Size(44, 12);
        this.label13.TabIndex = 0;
        this.label13.Text = "图标：";
        // 
        // panel11
        // 
        this.panel11.Controls.Add(this.lno);
        this.panel11.Controls.Add(this.lleve);
        this.panel11.Controls.Add(this.lname);
        this.panel11.Controls.Add(this.ltest);
        this.panel11.Controls.Add(this.ltime);
        this.panel11.Controls.Add(this.lServerTime);
        this.panel11.Controls.Add(this.luser);
        this.panel11.Controls.Add(this.lfree);
        this.panel11.Controls.Add(this.lkey);
        this.panel11.Controls.Add(this.lfrom);
        this.panel11.Controls.Add(this.label12);
        this.panel11.Controls.Add(this.label11);
        this.panel11.Controls.Add(this.label5);
        this.panel11.Controls.Add(this.label8);
        this.panel11.Controls.Add(this.label10);
        this.panel11.Controls.Add(this.label4);
        this.panel11.Controls.Add(this.label3);
        this.panel11.Controls.Add(this.label6);
        this.panel11.Controls.Add(this.label9);
        this.panel11.Controls.Add(this.label20);
        this.panel11.Controls.Add(this.shoveButton4);
        this.panel11.Controls.Add(this.panel7);
        this.panel11.Controls.Add(this.shoveButton3);
        this.panel11.Controls.Add(this.shoveButton2);
        this.panel11.Controls.Add(this.shoveButton1);
        this.panel11.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel11.Location = new System.Drawing.Point(0, 0);
        this.panel11.Name = "panel11";
        this.panel11.Size = new System.Drawing.Size(42, 182);
        this.panel11.TabIndex = 18;
        // 
        // lno
        // 
        this.lno.AutoSize = true;
        this.lno.Location = new System.Drawing.Point(115, 60);
        this.lno.Name = "lno";
        this.lno.Size = new System.Drawing.Size(23, 12);
        this.lno.TabIndex = 4;
        this.lno.Text = "   ";
        // 
        // lleve
        // 
        this.lleve.AutoSize = true;
        this.lleve.Location = new System.Drawing.Point(115, 89);
        this.lleve.Name = "lleve";
        this.lleve.Size = new System.Drawing.Size(17, 12);
        this.lleve.TabIndex = 7;
        this.lleve.Text = "  ";
        // 
        // lname
        // 
        this.lname.AutoSize = true;
        this.lname.Location = new System.Drawing.Point(115, 118);
        this.lname.Name = "lname";
        this.lname.Size = new System.Drawing.Size(23, 12);
        this.lname.TabIndex = 10;
        this.lname.Text = "   ";
        // 
        // ltest
        // 
        this.ltest.AutoSize = true;
        this.ltest.Location = new System.Drawing.Point(364, 89);
        this.ltest.Name = "ltest";
        this.ltest.Size = new System.Drawing.Size(23, 12);
        this.ltest.TabIndex = 8;
        this.ltest.Text = "   ";
        // 
        // ltime
        // 
        this.ltime.AutoSize = true;
        this.ltime.Location = new System.Drawing.Point(364, 118);
        this.ltime.Name = "ltime";
        this.ltime.Size = new System.Drawing.Size(23, 12);
        this.ltime.TabIndex = 11;
        this.ltime.Text = "   ";
        // 
        // lServerTime
        // 
        this.lServerTime.AutoSize = true;
        this.lServerTime.Location = new System.Drawing.Point(605, 118);
        this.lServerTime.Name = "lServerTime";
        this.lServerTime.Size = new System.Drawing.Size(23, 12);
        this.lServerTime.TabIndex = 9;
        this.lServerTime.Text = "   ";
        // 
        // luser
        // 
        this.luser.AutoSize = true;
        this.luser.Location = new System.Drawing.Point(364, 60);
        this.luser.Name = "luser";
        this.luser.Size = new System.Drawing.Size(23, 12);
        this.luser.TabIndex = 5;
        this.luser.Text = "   ";
        // 
        // lfree
        // 
        this.lfree.AutoSize = true;
        this.lfree.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.lfree.ForeColor = System.Drawing.Color.OliveDrab;
        this.lfree.Location = new System.Drawing.Point(605, 89);
        this.lfree.Name = "lfree";
        this.lfree.Size = new System.Drawing.Size(23, 12);
        this.lfree.TabIndex = 9;
        this.lfree.Text = "   ";
        // 
        // lkey
        // 
        this.lkey.AutoSize = true;
        this.lkey.ForeColor = System.Drawing.SystemColors.Desktop;
        this.lkey.Location = new System.Drawing.Point(115, 149);
        this.lkey.Name = "lkey";
        this.lkey.Size = new System.Drawing.Size(23, 12);
        this.lkey.TabIndex = 12;
        this.lkey.Text = "   ";
        // 
        // lfrom
        // 
        this.lfrom.AutoSize = true;
        this.lfrom.Location = new System.Drawing.Point(605, 60);
        this.lfrom.Name = "lfrom";
        this.lfrom.Size = new System.Drawing.Size(23, 12);
        this.lfrom.TabIndex = 6;
        this.lfrom.Text = "   ";
        // 
        // label12
        // 
        this.label12.AutoSize = true;
        this.label12.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.label12.ForeColor = System.Drawing.Color.OliveDrab;
        this.label12.Location = new System.Drawing.Point(540, 89);
        this.label12.Name = "label12";
        this.label12.Size = new System.Drawing.Size(65, 12);
        this.label12.TabIndex = 9;
        this.label12.Text = "控件分类：";
        // 
        // label11
        // 
        this.label11.AutoSize = true;
        this.label11.ForeColor = System.Drawing.SystemColors.Desktop;
        this.label11.Location = new System.Drawing.Point(44, 148);
        this.label11.Name = "label11";
        this.label11.Size = new System.Drawing.Size(65, 12);
        this.label11.TabIndex = 12;
        this.label11.Text = "关 键 字：";
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(540, 60);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(65, 12);
        this.label5.TabIndex = 6;
        this.label5.Text = "控件来源：";
        // 
        // label8
        // 
        this.label8.AutoSize = true;
        this.label8.Location = new System.Drawing.Point(297, 89);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(65, 12);
        this.label8.TabIndex = 8;
        this.label8.Text = "测    试：";
        // 
        // label10
        // 
        this.label10.AutoSize = true;
        this.label10.Location = new System.Drawing.Point(297, 118);
        this.label10.Name = "label10";
        this.label10.Size = new System.Drawing.Size(65, 12);
        this.label10.TabIndex = 11;
        this.label10.Text = "本地版本：";
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(297, 60);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(65, 12);
        this.label4.TabIndex = 5;
        this.label4.Text = "提 供 方：";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(44, 60);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(65, 12);
        this.label3.TabIndex = 4;
        this.label3.Text = "控件编号：";
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(44, 89);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(65, 12);
        this.label6.TabIndex = 7;
        this.label6.Text = "控件类别：";
        // 
        // label9
        // 
        this.label9.AutoSize = true;
        this.label9.Location = new System.Drawing.Point(44, 118);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(65, 12);
        this.label9.TabIndex = 10;
        this.label9.Text = "控件名称：";
        // 
        // label20
        // 
        this.label20.AutoSize = true;
        this.label20.Location = new System.Drawing.Point(540, 118);
        this.label20.Name = "label20";
        this.label20.Size = new System.Drawing.Size(65, 12);
        this.label20.TabIndex = 20;
        this.label20.Text = "最新版本：";
        // 
        // shoveButton4
        // 
        this.shoveButton4.BackgroundImage = global::SolteVex.Properties.Resources.hui_1;
        this.shoveButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.shoveButton4.BackImage = global::SolteVex.Properties.Resources.hui_1;
        this.shoveButton4.Cursor = System.Windows.Forms.Cursors.Hand;
        this.shoveButton4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
        this.shoveButton4.HoverImage = global::SolteVex.Properties.Resources.lan_1;
        this.shoveButton4.IsLeftButton = true;
        this.shoveButton4.LeftSpaces = 20;
        this.shoveButton4.Location = new System.Drawing.Point(374, 11);
        this.shoveButton4.Name = "shoveButton4";
        this.shoveButton4.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.shoveButton4.SetOutWidth = ((byte)(1));
        this.shoveButton4.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.shoveButton4.ShoveButtonForeColor = System.Drawing.Color.White;
        this.shoveButton4.Size = new System.Drawing.Size(550, 24);
        this.shoveButton4.TabIndex = 13;
        this.shoveButton4.Text = "取消操作";
        this.shoveButton4.TopSpaces = 5;
        this.shoveButton4.HandleClick += new System.EventHandler<LeftButtonEventArgs>(this.shoveButton4_HandleClick);
        // 
        // panel7
        // 
        this.panel7.BackColor = System.Drawing.SystemColors.ControlDarkDark;
        this.panel7.Location = new System.Drawing.Point(32, 41);
        this.panel7.Name = "panel7";
        this.panel7.Size = new System.Drawing.Size(786, 2);
        this.panel7.TabIndex = 3;
        // 
        // shoveButton3
        // 
        this.shoveButton3.BackgroundImage = global::SolteVex.Properties.Resources.hui_1;
        this.shoveButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.shoveButton3.BackImage = SolteVex.Properties.Resources.hui_1;
        this.shoveButton3.Cursor = System.Windows.Forms.Cursors.Hand;
        this.shoveButton3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
        this.shoveButton3.HoverImage = SolteVex.Properties.Resources.lan_1;
        this.shoveButton3.IsLeftButton = true;
        this.shoveButton3.LeftSpaces = 20;
        this.shoveButton3.Location = new System.Drawing.Point(250, 11);
        this.shoveButton3.Name = "shoveButton3";
        this.shoveButton3.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.shoveButton3.SetOutWidth = ((byte)(1));
        this.shoveButton3.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.shoveButton3.ShoveButtonForeColor = System.Drawing.Color.White;
        this.shoveButton3.Size = new System.Drawing.Size(550, 24);
        this.shoveButton3.TabIndex = 2;
        this.shoveButton3.Text = "提交建议";
        this.shoveButton3.TopSpaces = 5;
        this.shoveButton3.HandleClick += new System.EventHandler<LeftButtonEventArgs>(this.shoveButton3_HandleClick);
        // 
        // shoveButton2
        // 
        this.shoveButton2.BackgroundImage = global::SolteVex.Properties.Resources.hui_1;
        this.shoveButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.shoveButton2.BackImage = SolteVex.Properties.Resources.hui_1;
        this.shoveButton2.Cursor = System.Windows.Forms.Cursors.Hand;
        this.shoveButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
        this.shoveButton2.HoverImage = SolteVex.Properties.Resources.lan_1;
        this.shoveButton2.IsLeftButton = true;
        this.shoveButton2.LeftSpaces = 20;
        this.shoveButton2.Location = new System.Drawing.Point(155, 11);
        this.shoveButton2.Name = "shoveButton2";
        this.shoveButton2.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.shoveButton2.SetOutWidth = ((byte)(1));
        this.shoveButton2.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.shoveButton2.ShoveButtonForeColor = System.Drawing.Color.White;
        this.shoveButton2.Size = new System.Drawing.Size(550, 24);
        this.shoveButton2.TabIndex = 1;
        this.shoveButton2.Text = "收藏控件";
        this.shoveButton2.TopSpaces = 5;
        this.shoveButton2.HandleClick += new System.EventHandler<LeftButtonEventArgs>(this.shoveButton2_HandleClick);
        // 
        // shoveButton1
        // 
        this.shoveButton1.BackgroundImage = global::SolteVex.Properties.Resources.hui_1;
        this.shoveButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.shoveButton1.BackImage = SolteVex.Properties.Resources.hui_1;
        this.shoveButton1.Cursor = System.Windows.Forms.Cursors.Hand;
        this.shoveButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
        this.shoveButton1.HoverImage = SolteVex.Properties.Resources.lan_1;
        this.shoveButton1.IsLeftButton = true;
        this.shoveButton1.LeftSpaces = 20;
        this.shoveButton1.Location = new System.Drawing.Point(60, 11);
        this.shoveButton1.Name = "shoveButton1";
        this.shoveButton1.SetOutColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.shoveButton1.SetOutWidth = ((byte)(1));
        this.shoveButton1.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.shoveButton1.ShoveButtonForeColor = System.Drawing.Color.White;
        this.shoveButton1.Size = new System.Drawing.Size(550, 24);
        this.shoveButton1.TabIndex = 0;
        this.shoveButton1.Text = "使用控件";
        this.shoveButton1.TopSpaces = 5;
        this.shoveButton1.HandleClick += new System.EventHandler<LeftButtonEventArgs>(this.shoveButton1_HandleClick_1);
        // 
        // panelChangePage
        // 
        this.panelChangePage.Controls.Add(this.linkLabel1);
        this.panelChangePage.Controls.Add(this.lnkFirst);
        this.panelChangePage.Controls.Add(this.lnkNext);
        this.panelChangePage.Controls.Add(this.cbPages);
        this.panelChangePage.Controls.Add(this.lnkPrev);
        this.panelChangePage.Controls.Add(this.lnkLast);
        this.panelChangePage.Location = new System.Drawing.Point(66, 557);
        this.panelChangePage.Name = "panelChangePage";
        this.panelChangePage.Size = new System.Drawing.Size(638, 29);
        this.panelChangePage.TabIndex = 0;
        this.panelChangePage.Visible = false;
        this.panelChangePage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelChangePage_MouseMove);
        // 
        // linkLabel1
        // 
        this.linkLabel1.AutoSize = true;
        this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
        this.linkLabel1.Location = new System.Drawing.Point(410, 8);
        this.linkLabel1.Name = "linkLabel1";
        this.linkLabel1.Size = new System.Drawing.Size(35, 12);
        this.linkLabel1.TabIndex = 31;
        this.linkLabel1.TabStop = true;
        this.linkLabel1.Tag = "last";
        this.linkLabel1.Text = "转 到";
        this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
        // 
        // lnkFirst
        // 
        this.lnkFirst.AutoSize = true;
        this.lnkFirst.Location = new System.Drawing.Point(200, 8);
        this.lnkFirst.Name = "lnkFirst";
        this.lnkFirst.Size = new System.Drawing.Size(35, 12);
        this.lnkFirst.TabIndex = 24;
        this.lnkFirst.TabStop = true;
        this.lnkFirst.Tag = "first";
        this.lnkFirst.Text = "首 页";
        this.lnkFirst.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFirst_LinkClicked);
        // 
        // lnkNext
        // 
        this.lnkNext.AutoSize = true;
        this.lnkNext.Location = new System.Drawing.Point(290, 8);
        this.lnkNext.Name = "lnkNext";
        this.lnkNext.Size = new System.Drawing.Size(41, 12);
        this.lnkNext.TabIndex = 26;
        this.lnkNext.TabStop = true;
        this.lnkNext.Tag = "next";
        this.lnkNext.Text = "下一页";
        this.lnkNext.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNext_LinkClicked);
        // 
        // cbPages
        // 
        this.cbPages.DropDownHeight = 99;
        this.cbPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbPages.FormattingEnabled = true;
        this.cbPages.IntegralHeight = false;
        this.cbPages.ItemHeight = 12;
        this.cbPages.Location = new System.Drawing.Point(451, 4);
        this.cbPages.Name = "cbPages";
        this.cbPages.Size = new System.Drawing.Size(88, 20);
        this.cbPages.TabIndex = 29;
        // 
        // lnkPrev
        // 
        this.lnkPrev.AutoSize = true;
        this.lnkPrev.Location = new System.Drawing.Point(242, 8);
        this.lnkPrev.Name = "lnkPrev";
        this.lnkPrev.Size = new System.Drawing.Size(41, 12);
        this.lnkPrev.TabIndex = 27;
        this.lnkPrev.TabStop = true;
        this.lnkPrev.Tag = "prev";
        this.lnkPrev.Text = "上一页";
        this.lnkPrev.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrev_LinkClicked);
        // 
        // lnkLast
        // 
        this.lnkLast.AutoSize = true;
        this.lnkLast.Location = new System.Drawing.Point(338, 8);
        this.lnkLast.Name = "lnkLast";
        this.lnkLast.Size = new System.Drawing.Size(35, 12);
        this.lnkLast.TabIndex = 25;
        this.lnkLast.TabStop = true;
        this.lnkLast.Tag = "last";
        this.lnkLast.Text = "末 页";
        this.lnkLast.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLast_LinkClicked);
        // 
        // panel2
        // 
        this.panel2.BackColor = System.Drawing.SystemColors.Control;
        this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.lan_bg1;
        this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.panel2.Controls.Add(this.linkLabel2);
        this.panel2.Controls.Add(this.label19);
        this.panel2.Controls.Add(this.lbcount2);
        this.panel2.Controls.Add(this.label18);
        this.panel2.Controls.Add(this.label15);
        this.panel2.Controls.Add(this.lbcount);
        this.panel2.Controls.Add(this.label1);
        this.panel2.Controls.Add(this.panel6);
        this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel2.Location = new System.Drawing.Point(4, 36);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(821, 25);
        this.panel2.TabIndex = 5;
        // 
        // linkLabel2
        // 
        this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
        this.linkLabel2.Dock = System.Windows.Forms.DockStyle.Left;
        this.linkLabel2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
        this.linkLabel2.LinkColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.linkLabel2.Location = new System.Drawing.Point(363, 0);
        this.linkLabel2.Name = "linkLabel2";
        this.linkLabel2.Size = new System.Drawing.Size(71, 25);
        this.linkLabel2.TabIndex = 8;
        this.linkLabel2.TabStop = true;
        this.linkLabel2.Tag = "0";
        this.linkLabel2.Text = "[现在下载]";
        this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkupdate_LinkClicked);
        // 
        // label19
        // 
        this.label19.BackColor = System.Drawing.Color.Transparent;
        this.label19.Dock = System.Windows.Forms.DockStyle.Left;
        this.label19.Location = new System.Drawing.Point(273, 0);
        this.label19.Name = "label19";
        this.label19.Size = new System.Drawing.Size(90, 25);
        this.label19.TabIndex = 7;
        this.label19.Text = "个控件未下载。";
        this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lbcount2
        // 
        this.lbcount2.AutoSize = true;
        this.lbcount2.BackColor = System.Drawing.Color.Transparent;
        this.lbcount2.Dock = System.Windows.Forms.DockStyle.Left;
        this.lbcount2.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbcount2.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.lbcount2.Location = new System.Drawing.Point(247, 0);
        this.lbcount2.Name = "lbcount2";
        this.lbcount2.Size = new System.Drawing.Size(26, 17);
        this.lbcount2.TabIndex = 3;
        this.lbcount2.Text = "35";
        this.lbcount2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // label18
        // 
        this.label18.BackColor = System.Drawing.Color.Transparent;
        this.label18.Dock = System.Windows.Forms.DockStyle.Left;
        this.label18.Location = new System.Drawing.Point(217, 0);
        this.label18.Name = "label18";
        this.label18.Size = new System.Drawing.Size(30, 25);
        this.label18.TabIndex = 6;
        this.label18.Text = "还有 ";
        this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label15
        // 
        this.label15.BackColor = System.Drawing.Color.Transparent;
        this.label15.Dock = System.Windows.Forms.DockStyle.Left;
        this.label15.Location = new System.Drawing.Point(140, 0);
        this.label15.Name = "label15";
        this.label15.Size = new System.Drawing.Size(77, 25);
        this.label15.TabIndex = 5;
        this.label15.Text = "个功能控件，";
        this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // lbcount
        // 
        this.lbcount.AutoSize = true;
        this.lbcount.BackColor = System.Drawing.Color.Transparent;
        this.lbcount.Dock = System.Windows.Forms.DockStyle.Left;
        this.lbcount.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbcount.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.lbcount.Location = new System.Drawing.Point(96, 0);
        this.lbcount.Name = "lbcount";
        this.lbcount.Size = new System.Drawing.Size(44, 17);
        this.lbcount.TabIndex = 2;
        this.lbcount.Text = "1230";
        this.lbcount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // label1
        // 
        this.label1.BackColor = System.Drawing.Color.Transparent;
        this.label1.Dock = System.Windows.Forms.DockStyle.Left;
        this.label1.Location = new System.Drawing.Point(27, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(69, 25);
        this.label1.TabIndex = 1;
        this.label1.Text = "你本地共有";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // panel6
        // 
        this.panel6.BackColor = System.Drawing.Color.Transparent;
        this.panel6.BackgroundImage = global::SolteVex.Properties.Resources.lb1;
        this.panel6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel6.Location = new System.Drawing.Point(0, 0);
        this.panel6.Name = "panel6";
        this.panel6.Size = new System.Drawing.Size(27, 25);
        this.panel6.TabIndex = 0;
        // 
        // Panel_Search
        // 
        this.Panel_Search.BackColor = System.Drawing.SystemColors.Control;
        this.Panel_Search.BackgroundImage = global::SolteVex.Properties.Resources.Control_BackGround;
        this.Panel_Search.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.Panel_Search.Controls.Add(this.linkclientcontrol);
        this.Panel_Search.Controls.Add(this.linkupdate);
        this.Panel_Search.Controls.Add(this.Panel_Search_OK);
        this.Panel_Search.Controls.Add(this.cbselect);
        this.Panel_Search.Controls.Add(this.cb_search_all);
        this.Panel_Search.Controls.Add(this.tb_search_key);
        this.Panel_Search.Dock = System.Windows.Forms.DockStyle.Top;
        this.Panel_Search.Location = new System.Drawing.Point(4, 0);
        this.Panel_Search.Name = "Panel_Search";
        this.Panel_Search.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.Panel_Search.Size = new System.Drawing.Size(821, 36);
        this.Panel_Search.TabIndex = 3;
        // 
        // linkclientcontrol
        // 
        this.linkclientcontrol.AutoSize = true;
        this.linkclientcontrol.BackColor = System.Drawing.Color.Transparent;
        this.linkclientcontrol.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
        this.linkclientcontrol.Location = new System.Drawing.Point(557, 17);
        this.linkclientcontrol.Name = "linkclientcontrol";
        this.linkclientcontrol.Size = new System.Drawing.Size(77, 12);
        this.linkclientcontrol.TabIndex = 13;
        this.linkclientcontrol.TabStop = true;
        this.linkclientcontrol.Tag = "2";
        this.linkclientcontrol.Text = "显示现有控件";
        this.linkclientcontrol.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkupdate_LinkClicked);
        // 
        // linkupdate
        // 
        this.linkupdate.AutoSize = true;
        this.linkupdate.BackColor = System.Drawing.Color.Transparent;
        this.linkupdate.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
        this.linkupdate.Location = new System.Drawing.Point(463, 17);
        this.linkupdate.Name = "linkupdate";
        this.linkupdate.Size = new System.Drawing.Size(77, 12);
        this.linkupdate.TabIndex = 4;
        this.linkupdate.TabStop = true;
        this.linkupdate.Tag = "1";
        this.linkupdate.Text = "更新本地控件";
        this.linkupdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkupdate_LinkClicked);
        // 
        // Panel_Search_OK
        // 
        this.Panel_Search_OK.BackgroundImage = global::SolteVex.Properties.Resources.Search;
        this.Panel_Search_OK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.Panel_Search_OK.Cursor = System.Windows.Forms.Cursors.Hand;
        this.Panel_Search_OK.Location = new System.Drawing.Point(392, 10);
        this.Panel_Search_OK.Name = "Panel_Search_OK";
        this.Panel_Search_OK.Size = new System.Drawing.Size(48, 20);
        this.Panel_Search_OK.TabIndex = 12;
        this.Panel_Search_OK.MouseLeave += new System.EventHandler(this.Panel_Search_OK_MouseLeave);
        this.Panel_Search_OK.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Panel_Search_OK_MouseClick);
        this.Panel_Search_OK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_Search_OK_MouseDown);
        this.Panel_Search_OK.MouseHover += new System.EventHandler(this.panel1_MouseHover);
        this.Panel_Search_OK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Panel_Search_OK_MouseUp);
        // 
        // cbselect
        // 
        this.cbselect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbselect.FormattingEnabled = true;
        this.cbselect.Items.AddRange(new object[] {
            "筛选条件",
            "搜索关键字",
            "搜索名称",
            "搜索编号"});
        this.cbselect.Location = new System.Drawing.Point(276, 10);
        this.cbselect.Name = "cbselect";
        this.cbselect.Size = new System.Drawing.Size(109, 20);
        this.cbselect.TabIndex = 11;
        // 
        // cb_search_all
        // 
        this.cb_search_all.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cb_search_all.FormattingEnabled = true;
        this.cb_search_all.Location = new System.Drawing.Point(161, 9);
        this.cb_search_all.Name = "cb_search_all";
        this.cb_search_all.Size = new System.Drawing.Size(109, 20);
        this.cb_search_all.TabIndex = 10;
        // 
        // tb_search_key
        // 
        this.tb_search_key.Location = new System.Drawing.Point(8, 9);
        this.tb_search_key.Name = "tb_search_key";
        this.tb_search_key.Size = new System.Drawing.Size(146, 21);
        this.tb_search_key.TabIndex = 9;
        this.tb_search_key.Text = "请输入关键字";
        // 
        // panel1
        // 
        this.panel1.BackColor = System.Drawing.SystemColors.ScrollBar;
        this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(4, 604);
        this.panel1.TabIndex = 0;
        // 
        // set_web
        // 
        this.set_web.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.set_web.AutoScroll = true;
        this.set_web.BackColor = System.Drawing.Color.White;
        this.set_web.Location = new System.Drawing.Point(6, 64);
        this.set_web.Name = "set_web";
        this.set_web.Size = new System.Drawing.Size(815, 535);
        this.set_web.TabIndex = 6;
        this.set_web.MouseMove += new System.Windows.Forms.MouseEventHandler(this.shovePanel_web_MouseMove);
        // 
        // panel4
        // 
        this.panel4.Controls.Add(this.panelleftmenu);
        this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel4.Location = new System.Drawing.Point(0, 24);
        this.panel4.Name = "panel4";
        this.panel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.panel4.Size = new System.Drawing.Size(165, 604);
        this.panel4.TabIndex = 2;
        // 
        // panelleftmenu
        // 
        this.panelleftmenu.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelleftmenu.Location = new System.Drawing.Point(0, 0);
        this.panelleftmenu.Name = "panelleftmenu";
        this.panelleftmenu.Size = new System.Drawing.Size(165, 604);
        this.panelleftmenu.TabIndex = 0;
        // 
        // panel3
        // 
        this.panel3.BackColor = System.Drawing.SystemColors.ControlDark;
        this.panel3.BackgroundImage = global::SolteVex.Properties.Resources.qh_1;
        this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.panel3.Controls.Add(this.label7);
        this.panel3.Controls.Add(this.toolStrip1);
        this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel3.Location = new System.Drawing.Point(0, 0);
        this.panel3.Name = "panel3";
        this.panel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.panel3.Size = new System.Drawing.Size(990, 24);
        this.panel3.TabIndex = 0;
        this.panel3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseMove);
        // 
        // label7
        // 
        this.label7.BackColor = System.Drawing.Color.Transparent;
        this.label7.Dock = System.Windows.Forms.DockStyle.Left;
        this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.label7.ForeColor = System.Drawing.Color.White;
        this.label7.Location = new System.Drawing.Point(0, 0);
        this.label7.Margin = new System.Windows.Forms.Padding(0);
        this.label7.Name = "label7";
        this.label7.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
        this.label7.Size = new System.Drawing.Size(149, 24);
        this.label7.TabIndex = 2;
        this.label7.Text = "控件商店 | Control Store";
        this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // toolStrip1
        // 
        this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.toolStrip1.AutoSize = false;
        this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
        this.toolStrip1.BackgroundImage = global::SolteVex.Properties.Resources.Shop_FormTitle1;
        this.toolStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.toolStrip1.CanOverflow = false;
        this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
        this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton2,
            this.toolStripButton3});
        this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        this.toolStrip1.Location = new System.Drawing.Point(939, 0);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        this.toolStrip1.Size = new System.Drawing.Size(51, 36);
        this.toolStrip1.TabIndex = 1;
        this.toolStrip1.Text = "toolStrip1";
        // 
        // toolStripButton2
        // 
        this.toolStripButton2.BackgroundImage = global::SolteVex.Properties.Resources.qh_1;
        this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
        this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripButton2.Name = "toolStripButton2";
        this.toolStripButton2.Size = new System.Drawing.Size(23, 20);
        this.toolStripButton2.Text = "toolStripButton2";
        this.toolStripButton2.MouseHover += new System.EventHandler(this.toolStripButton2_MouseHover);
        this.toolStripButton2.MouseLeave += new System.EventHandler(this.toolStripButton2_MouseLeave);
        this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
        // 
        // toolStripButton3
        // 
        this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
        this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripButton3.Name = "toolStripButton3";
        this.toolStripButton3.Size = new System.Drawing.Size(23, 20);
        this.toolStripButton3.Text = "toolStripButton3";
        this.toolStripButton3.MouseHover += new System.EventHandler(this.toolStripButton3_MouseHover);
        this.toolStripButton3.MouseLeave += new System.EventHandler(this.toolStripButton3_MouseLeave);
        this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
        // 
        // shoveLeftButton21
        // 
        this.shoveLeftButton21._BackImage = ShoveLeftButton.BackImage.未选中;
        this.shoveLeftButton21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.shoveLeftButton21.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("shoveLeftButton21.BackgroundImage")));
        this.shoveLeftButton21.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.shoveLeftButton21.IsDetail = true;
        this.shoveLeftButton21.Location = new System.Drawing.Point(0, 54);
        this.shoveLeftButton21.Name = "shoveLeftButton21";
        this.shoveLeftButton21.Size = new System.Drawing.Size(138, 30);
        this.shoveLeftButton21.TabIndex = 13;
        this.shoveLeftButton21.Text = "Text4";
        // 
        // shoveLeftButton22
        // 
        this.shoveLeftButton22._BackImage = ShoveLeftButton.BackImage.未选中;
        this.shoveLeftButton22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.shoveLeftButton22.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("shoveLeftButton22.BackgroundImage")));
        this.shoveLeftButton22.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.shoveLeftButton22.IsDetail = true;
        this.shoveLeftButton22.Location = new System.Drawing.Point(0, 18);
        this.shoveLeftButton22.Name = "shoveLeftButton22";
        this.shoveLeftButton22.Size = new System.Drawing.Size(138, 30);
        this.shoveLeftButton22.TabIndex = 12;
        this.shoveLeftButton22.Text = "Text3";
        // 
        // ControlShop
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.LightGray;
        this.ClientSize = new System.Drawing.Size(1002, 640);
        this.Controls.Add(this.shovePanel1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "ControlShop";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "ControlShop";
        this.shovePanel1.ResumeLayout(false);
        this.Panel_out_color.ResumeLayout(false);
        this.img_Panel_bottom.ResumeLayout(false);
        this.img_Panel_top.ResumeLayout(false);
        this.img_Panel_right.ResumeLayout(false);
        this.img_Panel_left.ResumeLayout(false);
        this.shovePanel2.ResumeLayout(false);
        this.panel_main.ResumeLayout(false);
        this.Panel_Detail.ResumeLayout(false);
        this.Panel_Web.ResumeLayout(false);
        this.ShowControlInformation.ResumeLayout(false);
        this.ShowControlInformation.PerformLayout();
        this.panel10.ResumeLayout(false);
        this.panel10.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
        this.panel9.ResumeLayout(false);
        this.panel9.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
        this.panel12.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.set_img)).EndInit();
        this.panel8.ResumeLayout(false);
        this.panel8.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.panel11.ResumeLayout(false);
        this.panel11.PerformLayout();
        this.panelChangePage.ResumeLayout(false);
        this.panelChangePage.PerformLayout();
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        this.Panel_Search.ResumeLayout(false);
        this.Panel_Search.PerformLayout();
        this.panel4.ResumeLayout(false);
        this.panel3.ResumeLayout(false);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.ResumeLayout(false);

    }
 
    #endregion

    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton toolStripButton2;
    private System.Windows.Forms.ToolStripButton toolStripButton3;
    private System.Windows.Forms.Panel panel_main;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel Panel_Detail;
    private System.Windows.Forms.Panel Panel_Search;
    private System.Windows.Forms.Panel Panel_Web;
    private ShoveLeftButton shoveLeftButton21;
    private ShoveLeftButton shoveLeftButton22;
    private System.Windows.Forms.Panel Panel_out_color;
    private System.Windows.Forms.Panel img_Panel_left;
    private System.Windows.Forms.Panel img_Panel_right;
    private System.Windows.Forms.Panel img_Panel_bottom;
    private System.Windows.Forms.Panel img_Panel_top;
    private System.Windows.Forms.TextBox tb_search_key;
    private SolteVex.UControl.Detail.ShovePanel shovePanel1;
    private SolteVex.UControl.Detail.ShovePanel shovePanel2;
    private System.Windows.Forms.ComboBox cbselect;
    private System.Windows.Forms.ComboBox cb_search_all;
    private System.Windows.Forms.Panel Panel_Search_OK;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel6;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lbcount;
    private System.Windows.Forms.Label lbcount2;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox cbPages;
    private System.Windows.Forms.LinkLabel lnkLast;
    private System.Windows.Forms.LinkLabel lnkPrev;
    private System.Windows.Forms.LinkLabel lnkFirst;
    private System.Windows.Forms.LinkLabel lnkNext;
    private SolteVex.UControl.Detail.ShovePanel ShowControlInformation;
    private ShoveButton shoveButton1;
    private ShoveButton shoveButton3;
    private ShoveButton shoveButton2;
    private System.Windows.Forms.Panel panel7;
    private System.Windows.Forms.Label lfree;
    private System.Windows.Forms.Label ltest;
    private System.Windows.Forms.Label lleve;
    private System.Windows.Forms.Label lfrom;
    private System.Windows.Forms.Label luser;
    private System.Windows.Forms.Label lno;
    private System.Windows.Forms.Label lkey;
    private System.Windows.Forms.Label ltime;
    private System.Windows.Forms.Label lServerTime;
    private System.Windows.Forms.Label lname;
    private System.Windows.Forms.Panel panel8;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Panel panel9;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.PictureBox set_img;
    private System.Windows.Forms.Label set_detail;
    private System.Windows.Forms.Panel panel12;
    private System.Windows.Forms.Panel panel11;
    private System.Windows.Forms.Label set_help;
    private System.Windows.Forms.Panel panel10;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.Label label17;
    private ShoveButton shoveButton4;
    private System.Windows.Forms.Panel panelChangePage;
    private System.Windows.Forms.Panel panelleftmenu;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.LinkLabel linkLabel1;
    private System.Windows.Forms.Label size_left;
    private System.Windows.Forms.Label size_t;
    private System.Windows.Forms.Label size_b;
    private System.Windows.Forms.Label size_r;
    private System.Windows.Forms.LinkLabel linkupdate;
    protected internal System.Windows.Forms.Panel set_web;
    private System.Windows.Forms.LinkLabel linkLabel2;
    private System.Windows.Forms.LinkLabel linkclientcontrol;
}
}
