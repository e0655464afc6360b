/*
 * Implements the store form's behaviour on top of its designer layout. Startup marks types and
 * controls whose server and client versions differ, then builds an accordion of top categories,
 * the search combo and the downloaded and pending counts. Choosing a subcategory or searching
 * loads twelve rows per page into a tile grid; CurrentPage, pageCounts and IsSearchFromButton let
 * the first, previous, next, last and go-to links repeat the right query. Clicking a tile fills
 * the detail labels and remembers the folder id. The use button turns that into inserted HTML, and
 * the update links fetch, unpack and register missing controls.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Resources;
using SolteVex.UControl;
using SolteVex.UControl.Detail;
using TelviRen;
namespace SolteVex
{
    /// <summary>
    /// 控件商店
    /// </summary>
    public partial class ControlShop :  Form
    {
        /// <summary>
        /// 当前控件ID
        /// </summary>
        string sysControlID = ""; 
        /// <summary>
        /// 控件名称
        /// </summary>
        string ControlName = "";
        /// <summary>
        /// 所选控件的名称_Id
        /// </summary>
        string ControlNameId = "";
        /// <summary>
        /// 控件的描述
        /// </summary>
        string ControlText = ""; 
        /// <summary>
        /// 自动生成Id
        /// </summary>
        string ControlAutoID = "";
        /// <summary>
        /// 搜索时选择的种类
        /// </summary>
        int m_ForSearchCurrent_TypeID = -2;
        /// <summary>
        /// 搜索时的结果集
        /// </summary>
        DataTable m_ForSeachCurrent_Result = new DataTable();
     
        /// <summary>
        /// True while FormState has the window maximized; the hover and leave handlers use it to
        /// choose between the Mid and Max images.
        /// </summary>
        bool isMax = false;
        /// <summary>
        ///控件条件显示画板
        /// </summary>
        Panel panel_Controls;
        /// <summary>
        /// 当前选中的控件分类ID
        /// </summary>
        int ControlID;
        /// <summary>
        /// 当前窗体实例
        /// </summary>
        public static ControlShop m_Initialize;
        #region 公共方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public ControlShop()
        {
            // The designer controls must exist before Initialize_Form touches cbselect,
            // panelleftmenu and the labels.
            InitializeComponent();
            this.DoubleBuffered = true;
            Initialize_Form();
            // The static instance is set after initialization, so code reaching it from this point
            // sees a populated menu.
            m_Initialize = this;
            // Narrowed from the designer's 550 px so the four buttons at X 60, 155, 250 and 374 do
            // not overlap; 84 px each leaves gaps of 11, 11 and 40.
            shoveButton1.Size = new System.Drawing.Size(84, 24);
            shoveButton2.Size = new System.Drawing.Size(84, 24);
            shoveButton3.Size = new System.Drawing.Size(84, 24);
            shoveButton4.Size = new System.Drawing.Size(84, 24);
            tb_search_key.GotFocus += new EventHandler(tb_search_key_GotFocus);

            // The painting flags are set together and applied with UpdateStyles, so the form draws
            // in a single buffered pass.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
            // Replaces the CenterParent set in InitializeComponent.
            this.StartPosition = FormStartPosition.CenterScreen;
        }
        #endregion

        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void Initialize_Form()
        {
            // Rerun after a local rescan or a finished download, so it resets the search state and
            // rebuilds everything that is built from the database.
            m_ForSearchCurrent_TypeID = -2;
            // Index 0 selects the keywords-or-name filter.
            cbselect.SelectedIndex = 0;
            m_ForSeachCurrent_Result = new DataTable();
            //left控件
            panelleftmenu.Controls.Clear();
            // panelleftmenu is emptied just before this call, because LeftMenu_Initialize only
            // appends.
            LeftMenu_Initialize();
            //获取所有控件
            GetAllControls();

            // Only CurrentPage is reset; ControlID and IsSearchFromButton keep their values.
            CurrentPage = 0;
        }

        /// <summary>
        /// 检测本地控件路径 是否与数据库中控件编号 相匹配
		/// </summary>
		/// <returns>如果控件为本地控件 则 返回对应 的控件编号 否则返回 -1</returns>
        private long SystemControlExists(string control_name)
        {
            // EIMS_C_123 becomes 123. Text that is not a number gives -1, as does a missing folder
            // or a missing EIMS_C_123\EIMS_C_123.txt.
            string tempId = control_name.Replace("EIMS_C_", "");
            long UnifyID = Shove._Convert.StrToLong(tempId, -1);
            if (UnifyID == -1)
            {
                return -1;
            }


            // Paths are joined by concatenation, so App_System_Control_Path needs a trailing
            // separator.
            if (!Directory.Exists(AppConfig.App_System_Control_Path + control_name))
            {
                return -1;
            }
            if (!File.Exists(AppConfig.App_System_Control_Path + control_name + "\\" + control_name + ".txt"))
            {
                return -1;
            }

            return UnifyID;
        }

        /// <summary>
        /// 读取本地所有控件 并更新数据库本地下载值
        /// </summary>
        private void Initialize_Controls() {
            try {

                // Only sets ISDOWNOVER to 1; folders that have disappeared are not reset to 0.
                DirectoryInfo di = new DirectoryInfo(AppConfig.App_System_Control_Path);
                DirectoryInfo[] dirs = di.GetDirectories();
                foreach (DirectoryInfo dir in dirs)
                {
                    string control = Path.GetFileNameWithoutExtension(dir.FullName);   //获取控件名称   EIMS_C_123
                    long controlid = SystemControlExists(control);                      //读id         123
                    if (controlid > 0)
                    {

                        //更新控件本地下载为1
                        SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1 WHERE UNIFYID = " + controlid);
                    }
                }
            } catch (Exception ex) {
                // The first failing folder or query stops the scan and shows the exception.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        ///搜索框的提示文字
        /// </summary>
        void tb_search_key_GotFocus(object sender, EventArgs e)
        {
            // Exact comparison with the placeholder set in InitializeComponent, so typed text
            // stays.
            if (tb_search_key.Text == "请输入关键字")
            {
                tb_search_key.Text = "";
            }
        }

        /// <summary>
        /// 获取控件 下载和需要更新的 总数，并 显示出来
        /// </summary>
        private void GetAllControls()
        {
            // The two counts fill the status sentence: downloaded into lbcount, pending into
            // lbcount2; values of 0 or less print as 0.
            int down_count = SQLiteHelper.ExecuteScalar("SELECT COUNT(1) FROM T_Controls WHERE ISDOWNOVER = 1");

            lbcount.Text = down_count <= 0 ? "0" : down_count.ToString();

            int up_count = SQLiteHelper.ExecuteScalar("SELECT COUNT(1) FROM T_Controls WHERE ISDOWNOVER = 0");

            lbcount2.Text = up_count <= 0 ? "0" : up_count.ToString();

        }

        /// <summary>
        /// 控件类型目录生成
        /// </summary>
        private void LeftMenu_Initialize()
        {
            //获取新控件
            GetAllNewControl();
            // GetAllNewControl ran first, so the badge check below sees current data.
            // panel_Controls becomes the Fill area that holds the subcategory buttons.
            panel_Controls = new Panel();
            panel_Controls.Dock = DockStyle.Fill;
            panel_Controls.BackColor = Color.White;

            panelleftmenu.Controls.Add(panel_Controls);
            //获取控件目录
            DataTable dt = SQLiteHelper.GetDataTable("SELECT [ID],[NAME] FROM T_ControlTypes WHERE ParentId=-1  and IsShow=1");


            // The combo source is a copy with an extra row, ID -1 with the all-controls caption,
            // at the top; BtSearchEvent recognises that row by its text.
            DataTable dt_clone = dt.Copy();
            DataRow newRow = dt_clone.NewRow();
            newRow[0] = -1;
            newRow[1] = "所有控件";
            dt_clone.Rows.InsertAt(newRow,0);
            cb_search_all.DisplayMember = "NAME";
		    cb_search_all.ValueMember = "ID";
            cb_search_all.DataSource = dt_clone;
            
            
            // i becomes each button's TabIndex, the order that the click handler compares.
            int i = 0;
            if (dt == null || dt.Rows.Count <= 0)
            {
                return;
            }

            foreach (DataRow controlType in dt.Rows)
            {
                ShoveLeftButton slb = new ShoveLeftButton();
                slb.TabIndex = i++;
                slb.Tag = controlType[0].ToString();
                // The caption is the name plus the downloaded count across all its subcategories,
                // for example "Forms(12)".
                slb.Text = controlType[1].ToString() +"("+ GetControls( controlType["Id"].ToString(),true) + ")";
                slb.HandleLeftButton += new EventHandler<LeftButtonEventArgs>(shoveLeftButton1_HandleLeftButton);
                // A top category gets the animated marker if any of its subcategories has a
                // control with differing versions.
                if (htNewBigTypes != null)
                {
                    if (htNewBigTypes.ContainsKey(controlType["Id"].ToString()))
                    {
                        PictureBox pic = new PictureBox();
                        pic.Image = SolteVex.Properties.Resources.gif_0233;
                        pic.Size = new Size(9, SolteVex.Properties.Resources.gif_0233.Height);
                        pic.BringToFront();
                        pic.BackColor = Color.Transparent;
                        slb.AddNewImg(pic);
                    }
                }
                // Top docking with BringToFront stacks the buttons in query order.
                panelleftmenu.Controls.Add(slb);
                slb.Dock = DockStyle.Top;
                slb.BringToFront();
            }

            panel_Controls.AutoScroll = true;


            // Brought to the front last, the Fill panel docks after the Top buttons and takes the
            // remaining height.
            panel_Controls.BringToFront();
            panel_Controls.BorderStyle = BorderStyle.None;
           
        }

        /// <summary>
        /// Static, so it is shared by every store instance; sp_MouseEnter overwrites it with the
        /// last panel entered.
        /// </summary>
        static ShovePanel sp_mouse_config = new ShovePanel();
       
       
        /// <summary>
        /// 控件分类 控件点击事件
        /// </summary>
      
        private void shoveLeftButton1_HandleLeftButton(object sender, LeftButtonEventArgs e)
        {
            // Hiding the menu while docks change avoids drawing each intermediate layout.
            this.panelleftmenu.Hide();
            ShoveLeftButton slb = (ShoveLeftButton)(sender);
            // The clicked position. Buttons after it go to the bottom, while it and the ones
            // before it stay on top: clicking the second of five leaves two on top and three
            // below, with the subcategories in between.
            int temp_order = slb.TabIndex;
            foreach (Control c in panelleftmenu.Controls)
            {
                if (c is ShoveLeftButton)
                {
                    ShoveLeftButton ct = (ShoveLeftButton)c;
                    // All buttons are reset to unselected; the one whose text matches the clicked
                    // text is set back to selected.
                    ct._BackImage = ShoveLeftButton.BackImage.未选中;
                    if (ct.TabIndex > temp_order)
                    {
                        if (ct.Dock != DockStyle.Bottom)
                        {
                            ct.Dock = DockStyle.Bottom;
                            // BringToFront is called only when the dock side changes, so buttons
                            // already in place keep their relative order.
                            ct.BringToFront();
                        }

                    }
                    else
                    {
                        if (ct.Dock != DockStyle.Top)
                        {
                            ct.Dock = DockStyle.Top;
                            ct.BringToFront();
                        }

                        if (ct.Text == e.Text)
                        {
                            ct._BackImage = ShoveLeftButton.BackImage.选中;
                        }

                    }


                }
            }
          
            // Fills the middle panel for this category, then raises it again so it docks last.
            CreateZipList(slb);
            panel_Controls.BringToFront();
            this.panelleftmenu.Show();
        }

        private void CreateZipList(ShoveLeftButton result)
        {
          
            // Old subcategory buttons are removed first; AutoScroll lets a long list scroll inside
            // the middle area.
            panel_Controls.Controls.Clear();
            panel_Controls.AutoScroll = true;

            int temp_id = Shove._Convert.StrToInt(result.Tag.ToString(),0);//其实是TypeId          

            // Rows whose ParentId equals the clicked category's Tag, or 0 when the Tag does not
            // parse.
            DataTable dt_type = SQLiteHelper.GetDataTable("SELECT [Id],[Name] FROM T_ControlTypes where ParentId=" + temp_id);
            if (dt_type == null || dt_type.Rows.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < dt_type.Rows.Count; i++)
            {
                ShoveButton sb = new ShoveButton(true);
                sb.BackgroundImage = SolteVex.Properties.Resources.lan_0;
                sb.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                sb.BackImage = (System.Drawing.Image)SolteVex.Properties.Resources.lan_0;
                sb.Width = 122;
                sb.Text = dt_type.Rows[i][1].ToString()+"("+  GetControls(dt_type.Rows[i]["Id"].ToString(),false) + ")";
                sb.Tag = dt_type.Rows[i][0].ToString();
                sb.LeftSpaces = 2;
                sb.TopSpaces = 2;
                // Manual stacking with 2 px margins: y = 2 + i*2 + i*Height. With a 24 px height
                // the buttons sit at 2, 28 and 54.
                sb.Location = new System.Drawing.Point(sb.LeftSpaces, sb.TopSpaces 
                    + i * sb.TopSpaces + i * sb.Height);
                sb.HoverImage = (System.Drawing.Image)SolteVex.Properties.Resources.lv_2;
                // Marker when this subcategory holds a control whose server and client versions
                // differ.
                if (htNewSamllTypes != null)
                {
                    if (htNewSamllTypes.Contains(dt_type.Rows[i]["Id"].ToString()))
                    {
                        PictureBox pic = new PictureBox();
                        pic.Image = SolteVex.Properties.Resources.gif_0233;
                        pic.Size = new Size(9, SolteVex.Properties.Resources.gif_0233.Height);
                        pic.BringToFront();
                        sb.AddNewImg(pic);
                    }
                }
                panel_Controls.Controls.Add(sb);
                // The click handler is attached after the button is in the panel.
                sb.HandleClick += new EventHandler<LeftButtonEventArgs>(sb_HandleClick);
               
            }
        }

        /// <summary>
        /// 选择控件事件
        /// </summary>
      
        void sb_HandleClick(object sender, LeftButtonEventArgs e)
        {
            // Category browsing replaces search mode for the paging links.
            IsSearchFromButton = false;
            set_web.Hide();
            set_web.BringToFront();
            ShoveButton sb = (ShoveButton)sender;
            ControlText = sb.Text;
            // The Tag holds the subcategory id; short.Parse throws on anything non-numeric or
            // outside short range.
            ControlID =  short.Parse ( sb.Tag.ToString().Trim());

            
            // A new subcategory always opens at page 0.
            CurrentPage = 0;
            CreateControls(ControlID,e, CurrentPage);
            set_web.Show();
        }
        int CurrentPage;
        /// <summary>
		/// 从数据库中读取某分类下已下载的控件
		/// </summary>
		/// <param name="ID">控件分类ID</param>
		/// <param name="e">分类按钮事件参数</param>
		/// <param name="page">页码</param>
        private void CreateControls(int ID, LeftButtonEventArgs e, int page)
		{
			// The panels are hidden for the rebuild and shown again in finally, even when
			// something throws.
			Panel_Web.Hide();
			Panel_Web.Visible = false;
            panel11.Hide();
            try
            {
                // pageCounts first holds the row count, then the page count: 13 rows give 13/12 =
                // 1, and the remainder of 1 adds one, so 2 pages (0 and 1).
                pageCounts = SQLiteHelper.ExecuteScalar("SELECT COUNT(1) FROM T_Controls WHERE TypeId=" + ID+" AND ISDOWNOVER = 1");

                int controlCount = pageCounts;
                pageCounts /= 12;
                if (controlCount % 12 > 0) pageCounts++;
                DataTable temp = new DataTable();
                temp.Columns.Add("ID");
                temp.Columns.Add("NAME");
                for (int i = 0; i < pageCounts; i++)
                {
                    DataRow dr = temp.NewRow();
                    dr["ID"] = i.ToString();
                    // Page captions use the zero-based number, the same as the ID value the go-to
                    // link parses.
                    dr["NAME"] = "第 " + i.ToString() + " 页";
                    temp.Rows.Add(dr);
                }
                cbPages.DisplayMember = "NAME";
                cbPages.ValueMember = "ID";
                cbPages.DataSource = temp;
               
                    // Twelve rows from offset page*12. The table is kept so the use button can
                    // remove a deleted row and redraw.
                    m_ForSeachCurrent_Result = SQLiteHelper.GetDataTable("SELECT * FROM T_Controls WHERE TypeId=" + ID +" AND ISDOWNOVER = 1"+ " limit " + (page * 12) + ",12 ");

                    set_web_addControl(m_ForSeachCurrent_Result);

                    // Paging calls pass e = null. If the panel holds any button, e.Text then
                    // throws into the empty catch after the grid is drawn, and the highlight from
                    // the last click remains.
                    foreach (Control c in panel_Controls.Controls)
                    {
                        if (c is ShoveButton)
                        {
                            ShoveButton slb = (ShoveButton)c;
                            if (slb.Text == e.Text)
                            {
                                slb.IsSelected = true;
                                slb.BackgroundImage = SolteVex.Properties.Resources.lv_2;
                            }
                            else
                            {
                                slb.IsSelected = false;
                                slb.BackgroundImage = SolteVex.Properties.Resources.lan_0;
                                slb.ShoveButtonForeColor = System.Drawing.Color.FromArgb(102,102,102);
                            }
                        }
                    }
              
            }
            catch (Exception e2)
            {
            }
            finally
            {
                panel11.Show();
                Panel_Web.Show();
                Panel_Web.Visible = true;
            }
		}
       

        /// <summary>
        /// 给浏览器添加控件
        /// </summary>
        private void set_web_addControl(DataTable dt)
        {
            // Null or empty input only clears the area; the pager visibility and the detail panel
            // keep their previous state.
            set_web.Controls.Clear();
            if (dt == null || dt.Rows.Count <= 0)
            {
                return;
            }
          
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Row and column of a three-column grid: tile 5 is row 1, column 2, at x = 10 +
                // 2*238 + 25 = 511 and y = 10 + 1*198 + 25 = 233.
                int temp_value1 = i / 3;
                int temp_value2 = i % 3;
              
                    ShovePanel sp = new ShovePanel();
                    sp.SetOutWidth = 8;
                    sp.SetOutColor = Color.FromArgb(231,231,231);
                     sp.Size=new System.Drawing.Size(230,190);
                    sp.Location = new System.Drawing.Point(10 + temp_value2 * (sp.SetOutWidth + sp.Width)+25, 
                        10 + temp_value1 * (sp.SetOutWidth + sp.Height)+25);
                    sp.Cursor = Cursors.Hand;
                // Marker in the bottom-right corner for controls listed in htNewControls.
                if (htNewControls != null)
                {
                    if(htNewControls.Contains(dt.Rows[i]["Id"].ToString())){
                        PictureBox pic = new PictureBox();
                        pic.Image = SolteVex.Properties.Resources.gif_0315;
                        pic.Size = new Size(SolteVex.Properties.Resources.gif_0315.Width, SolteVex.Properties.Resources.gif_0315.Height);
                        pic.Location = new Point(sp.Width - pic.Width, sp.Height - pic.Height);
                        pic.BringToFront();
                        sp.Controls.Add(pic);

                    }
                }
                    set_web.Controls.Add(sp);
                    ControlView cv = new ControlView();
                    cv.Size = new System.Drawing.Size(210, 175);
                    cv.BorderStyle = BorderStyle.None;
                    // The thumbnail comes from the control's folder, named by UNIFYID, and the
                    // resource picture is used otherwise. Image.FromFile holds the file open while
                    // the image is in use.
                    string curr = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + "EIMS_C_" + dt.Rows[i]["UNIFYID"].ToString().Trim() + "\\Small.jpg";
                    if (System.IO.File.Exists(curr))
                    {
                        cv.ImageControl = System.Drawing.Image.FromFile(curr);
                    }
                    else
                    {
                        cv.ImageControl = SolteVex.Properties.Resources.pic1;
                    }

                    cv.Location = new System.Drawing.Point(10, 10);
                    cv.ImageStyle = ImageLayout.Stretch;
                    cv.Click += new EventHandler(cv_Click);
                    // The Id column (0) becomes the tile's ControlID, the key cv_HandleClick
                    // queries by; short.Parse limits it to short range.
                    cv.ControlID =  short.Parse (dt.Rows[i][0].ToString());
                    cv.Text = dt.Rows[i]["Introduce"] == null ? "" : dt.Rows[i]["Introduce"].ToString();
                    cv.HandleClick += new EventHandler<ControlViewEventAreg>(cv_HandleClick);
                    sp.Controls.Add(cv);
            }
            // Adding the pager to set_web takes it out of Panel_Web. It is shown only when at
            // least one page exists.
            set_web.Controls.Add(panelChangePage);
            if (pageCounts > 0) panelChangePage.Visible = true;
            else panelChangePage.Visible = false;
            ShowControlInformation.Visible = true;
            // Bottom dock for the pager and Fill for set_web, then z-order, so the pager stays
            // visible above the tiles.
            panelChangePage.Dock = DockStyle.Bottom;
            set_web.Dock = DockStyle.Fill;
            set_web.BringToFront();
            panelChangePage.BringToFront();
		}

		void sp_MouseEnter(object sender, System.EventArgs e)
		{
			// Toggles the entered panel's flag each time: the first entry draws a blue border, the
			// next a grey one, and so on.
			sp_mouse_config = (ShovePanel) sender;
			sp_mouse_config.IsCurrentColor = !sp_mouse_config.IsCurrentColor;
			if(sp_mouse_config.IsCurrentColor)
			{
				sp_mouse_config.SetOutColor = Color.FromArgb(113,189,255);
			}
			else
			{
				sp_mouse_config.SetOutColor = Color.FromArgb(231,231,231);
			}
		}

		/// <summary>
        /// 统计某分类下已下载的控件数
        /// </summary>
        /// <param name="typeId">分类ID</param>
        /// <param name="isParentType">是否为大类</param>
        /// <returns>控件数</returns>
        private int GetControls( string typeId,bool isParentType)
        {
            // Counts by loading the matching Id rows; a null result counts as 0. With
            // isParentType, the type is matched through its subtypes.
            int count=0;
            DataTable dt=null ;
            if (isParentType)
            {
                dt = SQLiteHelper.GetDataTable("SELECT [Id] FROM T_Controls WHERE TypeId in (select [id] from T_ControlTypes where ParentId = " + typeId+") AND ISDOWNOVER = 1");
            }
            else
            {
                dt = SQLiteHelper.GetDataTable("SELECT [Id] FROM T_Controls WHERE TypeId = " + typeId + " AND ISDOWNOVER = 1");
            }
            if(dt!=null)
                count=dt.Rows.Count;
            return count;
        }


        /// <summary>
        /// 更新控件web
        /// </summary>
        /// <param name="controlHTML">控件内容</param>
        /// <param name="controlID">控件ID</param>
		 /// <param name="tempID">控件生成ID</param>
        private void ReplaceControlHTML(ref string controlHTML, string controlID, ref string tempID)
        {
            // Needs the designer's browser to hold a document. Its body HTML is handed to
            // ReplaceId together with the template and the folder name. Result overwrites the
            // template text in place, and AutoID comes back through tempID.
            string e_realId = "EIMS_C_" + controlID.ToString().Trim();
            string document = FrmDesigner.mInitialize.GetWebBrowser().Document.Body.InnerHtml.ToString();

            SolteVex.Public.ReplaceId temp_replaceId = new SolteVex.Public.ReplaceId(controlHTML, e_realId, document);
            controlHTML =  temp_replaceId.Result;
            tempID = temp_replaceId.AutoID;
        }
       
        #region 控制窗体大小
        private void panel3_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
            // A left-button drag inside the strip between y 5 and 24, excluding the last 25 px on
            // the right, asks the designer helper to move the window; the cursor is reset on every
            // move.
            if (e.X > 0 && e.Y > 5 && e.X < this.Width - 25 && e.Y < 24 && e.Button == MouseButtons.Left)
            {
                sendAPI(this.Handle, "M");
            }
        }

        private void sendAPI(IntPtr hWnd, string cmd)
        {
            // Letters in use: M to move, and L, R, T and B from the edge strips.
            FrmDesigner.senderAPI(hWnd, cmd);
        }
        private void panel2_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 最大化按钮鼠标事件
        /// </summary>
        private void toolStripButton2_MouseHover(object sender, System.EventArgs e)
        {
            // Hover shows the _1 image and leave shows the _2 image, of either Mid (maximized) or
            // Max.
            if (isMax == true)
            {
                toolStripButton2.Image = SolteVex.Properties.Resources.Mid_1;
            }
            else
            {
                toolStripButton2.Image = SolteVex.Properties.Resources.Max_1;
            }
        }

        private void toolStripButton2_MouseLeave(object sender, System.EventArgs e)
        {
            if (isMax == true)
            {
                toolStripButton2.Image = SolteVex.Properties.Resources.Mid_2;
            }
            else
            {
                toolStripButton2.Image = SolteVex.Properties.Resources.Max_2;
            }
        }
        /// <summary>
        /// 关闭按钮鼠标事件
        /// </summary>
        private void toolStripButton3_MouseHover(object sender, System.EventArgs e)
        {
            toolStripButton3.Image = SolteVex.Properties.Resources.Close_1;
            this.Cursor = Cursors.Default;
        }

        private void toolStripButton3_MouseLeave(object sender, System.EventArgs e)
        {
            toolStripButton3.Image = SolteVex.Properties.Resources.Close_2;
            this.Cursor = Cursors.Default;
        }


        public void FormState()
        {
            // Flips between Normal and Maximized and keeps isMax in step; the hover and leave
            // handlers pick the image again from isMax.
            if (isMax == true)
            {
                WindowState = FormWindowState.Normal;
                isMax = false;
                ChangeImg("Normal");
            }
            else
            {
                ChangeImg("Max");
                WindowState = FormWindowState.Maximized;
                isMax = true;
            }
        }


        private void ChangeImg(string cmd)
        {
            switch (cmd)
            {
                case "Max" :
                    {
                        toolStripButton2.Image = SolteVex.Properties.Resources.Mid_1;

                        break;
                    }
                case "Normal":
                    {

                        toolStripButton2.Image = SolteVex.Properties.Resources.Mid_1;

                        break;
                    }
            }

        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            FormState();
        }

        /// <summary>
        /// 窗体关闭按钮
        /// </summary>
        private void toolStripButton3_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #endregion

        void cv_Click(object sender, EventArgs e)
        {

            // Shows the tile's Text, which holds the Introduce column.
            MessageBox.Show(((ControlView)sender).Text);
        }

        private void panel1_MouseHover(object sender, EventArgs e)
        {
            // Attached to the search button's hover; leave restores the normal image.
            Panel_Search_OK.BackgroundImage = SolteVex.Properties.Resources.Search2;
        }

        private void Panel_Search_OK_MouseLeave(object sender, EventArgs e)
        {
            Panel_Search_OK.BackgroundImage = SolteVex.Properties.Resources.Search;
        }

        private void Panel_Search_OK_MouseDown(object sender, MouseEventArgs e)
        {
            // Down draws a single border and up removes it, which gives a pressed look.
            Panel_Search_OK.BorderStyle = BorderStyle.FixedSingle;
        }

        private void Panel_Search_OK_MouseUp(object sender, MouseEventArgs e)
        {
            Panel_Search_OK.BorderStyle = BorderStyle.None;
        }
        /// <summary>
        /// True after the search button and false after a subcategory click; the paging links
        /// branch on it.
        /// </summary>
        bool IsSearchFromButton = false;
        private void Panel_Search_OK_MouseClick(object sender, MouseEventArgs e)
        {
            // A new search starts at page 0, the only page call that recounts the matches and
            // rebinds cbPages.
            IsSearchFromButton = true;
            Panel_Search_OK.BorderStyle = BorderStyle.None;
            CurrentPage = 0;
            m_ForSeachCurrent_Result = BtSearchEvent(0);
            set_web_addControl(m_ForSeachCurrent_Result);
        }

        public System.Data.DataTable BtSearchEvent(int page)
        {
            DataTable dt = new DataTable();
            // A negative page returns an empty table without querying; lnkLast on an empty listing
            // arrives here with -1.
            if (page < 0) return dt;
            string sqlstr = "SELECT * FROM T_Controls WHERE ISDOWNOVER = 1";

            try
            {
                // Top-category filter: the all-controls caption means any subtype, and any other
                // choice takes the combo's ID value and matches its subtypes.
                if (cb_search_all.Text.Trim() != "所有控件")
                {
                    int parentType = Shove._Convert.StrToInt(cb_search_all.SelectedValue.ToString(), -1);
                    sqlstr += " AND TYPEID IN (SELECT [ID] FROM  T_CONTROLTYPES WHERE PARENTID= " + parentType + ")";

                }
                else
                {
                    sqlstr += " AND TYPEID IN (SELECT [ID] FROM T_CONTROLTYPES WHERE PARENTID != -1)";
                }

                // Single quotes are doubled so the text stays inside the quoted LIKE pattern.
                string searchKey = tb_search_key.Text.Trim().Replace("'", "''");

                // cbselect index 1 searches keywords, 2 the name, 3 an exact UnifyId (unparsable
                // text becomes -1), and 0 keywords or name.
                if (cbselect.SelectedIndex == 1)
                {
                    sqlstr += " AND KEYWORDS LIKE '%" + searchKey + "%'";

                }
                else if (cbselect.SelectedIndex == 2)
                {
                    sqlstr += " AND NAME LIKE '%" + searchKey + "%'";

                }
                else if (cbselect.SelectedIndex == 3)
                {
                    sqlstr += " and UnifyId = " + Shove._Convert.StrToInt(tb_search_key.Text.Trim(),-1)+"  ";

                }
                else
                {
                    sqlstr += " AND (KEYWORDS LIKE '%" + searchKey + "%' OR NAME LIKE '%" + searchKey + "%')";

                }

                // Page 0 recounts: 37 matches give 3 + 1 = 4 pages, with captions for pages 0 to
                // 3. No matches leave pageCounts as the previous listing set it.
                if (page == 0)
                {
                    DataTable dt1 = SQLiteHelper.GetDataTable(sqlstr);
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        pageCounts = dt1.Rows.Count;
                        int controlCount = pageCounts;
                        pageCounts /= 12;
                        if (controlCount % 12 > 0) pageCounts++;
                        DataTable temp = new DataTable();
                        temp.Columns.Add("ID");
                        temp.Columns.Add("NAME");
                        for (int i = 0; i < pageCounts; i++)
                        {
                            DataRow dr = temp.NewRow();
                            dr["ID"] = i.ToString();
                            dr["NAME"] = "第 " + i.ToString() + " 页";
                            temp.Rows.Add(dr);
                        }
                        cbPages.DisplayMember = "NAME";
                        cbPages.ValueMember = "ID";
                        cbPages.DataSource = temp;
                    }
                }
                // The offset in rows is page*12, so page 3 begins at row 36.
                sqlstr += " LIMIT " + (page * 12) + ",12 ";
                dt = SQLiteHelper.GetDataTable(sqlstr);




            }
            catch (Exception e)
            {
                // Errors are shown and the empty table is returned.
                MessageBox.Show(e.ToString());
                return dt;
            }

            return dt;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Go-to link: the combo's value is the zero-based page number as text, and a parsing
            // failure means page 0.
            try
            {
                if (cbPages.SelectedIndex > -1)
                {
                    this.Cursor = Cursors.Default;
                    int p = 0;
                    int.TryParse(cbPages.SelectedValue.ToString(), out p);
                    CurrentPage = p;
                    if (IsSearchFromButton)
                    {
                        m_ForSeachCurrent_Result = BtSearchEvent(p);
                        set_web_addControl(m_ForSeachCurrent_Result);
                    }
                    else
                    {
                        CreateControls(ControlID, null, p);
                    }
                }
                // Resyncs the combo to CurrentPage; an exception anywhere puts placeholder text in
                // the combo instead.
                cbPages.SelectedIndex = CurrentPage;
            }
            catch
            {
                cbPages.Text = "未知数据";
            }
        }

        private void lnkFirst_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Always page 0, reloaded through the search or the category query.
                CurrentPage = 0;
                if (IsSearchFromButton)
                {
                    m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                    set_web_addControl(m_ForSeachCurrent_Result);
                }
                else
                {
                    CreateControls(ControlID, null, CurrentPage);
                }
                cbPages.SelectedIndex = CurrentPage;
            }
            catch
            {
                cbPages.Text = "未知数据";
            }
        }

        /// <summary>
        /// Page count of the current listing, set by CreateControls and by BtSearchEvent on page 0;
        /// the next and last links clamp against it.
        /// </summary>
        int pageCounts = 0;
        private void lnkPrev_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Floor at 0: on the first page the same page is reloaded.
                CurrentPage--;
                if (CurrentPage < 0)
                {
                    CurrentPage = 0;
                }
                if (IsSearchFromButton)
                {
                    m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                    set_web_addControl(m_ForSeachCurrent_Result);
                }
                else
                {
                    CreateControls(ControlID, null, CurrentPage);
                }
                cbPages.SelectedIndex = CurrentPage;
            }
            catch
            {
                cbPages.Text = "未知数据";
            }
        }

        private void lnkNext_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Ceiling at pageCounts - 1, which is -1 when there are no pages.
                CurrentPage++;
                if (CurrentPage > pageCounts - 1)
                {
                    CurrentPage = pageCounts - 1;
                }
                if (IsSearchFromButton)
                {
                    m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                    // An empty search page stops here, so the grid and combo keep showing the
                    // previous page.
                    if (m_ForSeachCurrent_Result.Rows.Count <= 0)
                    {
                        return;
                    }
                    set_web_addControl(m_ForSeachCurrent_Result);
                }
                else
                {
                    CreateControls(ControlID, null, CurrentPage);
                }
                cbPages.SelectedIndex = CurrentPage;
            }
            catch
            {
                cbPages.Text = "未知数据";
            }

        }

        private void lnkLast_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The last index is derived from pageCounts; with no pages it is -1, and
                // BtSearchEvent returns an empty table for it.
                CurrentPage = pageCounts - 1;
                if (IsSearchFromButton)
                {
                    m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                    if (m_ForSeachCurrent_Result.Rows.Count <= 0)
                    {
                        return;
                    }
                    set_web_addControl(m_ForSeachCurrent_Result);
                }
                else
                {
                    CreateControls(ControlID, null, CurrentPage);
                }
                cbPages.SelectedIndex = CurrentPage;
            }
            catch
            {
                cbPages.Text = "未知数据";
            }
        }

        private void shovePanel_web_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void Panel_Web_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void panelChangePage_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 使用控件
        /// </summary>
        private void shoveButton1_HandleClick_1(object sender, LeftButtonEventArgs e)
        {
          

            // Inserts only into an editable designer page.
            if (!FrmDesigner.mInitialize.IsPageCanEdit()) 
              return;
            
            // Button highlight: the use button blue, the others grey.
            shoveButton1.IsSelected = true;
            shoveButton1.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            shoveButton2.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton3.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton4.BackgroundImage = SolteVex.Properties.Resources.hui_1;

            // No tile has been chosen yet.
            if (ControlName == "" ) 
                return;

            
            

            // If the source label matches this literal, only informational message boxes appear;
            // nothing is fetched or inserted.
            if (lfrom.Text.Trim()=="犀牛云")
            {
                

                DialogResult dr = MessageBox.Show("是否下载此控件", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    DialogResult dr1 = MessageBox.Show("网络已连接!\r\n正在下载...", "现在连接中请稍候!", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                    if (dr1 == DialogResult.OK)
                    {
                        DialogResult dr2 = MessageBox.Show("网络连接失败", "连接超时", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
                        if (dr2 == DialogResult.Retry)
                        {
                            MessageBox.Show("找不到目标地址", "连接失败", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        }
                    }
                }
            }
            else
            {
                // The template file EIMS_C_<id>.txt inside the folder of the same name under the
                // base directory's Data\Templates\Controls\System.
                string Controlsrc = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\" + ControlNameId + ".txt";
                string t =  FrmDesigner.mInitialize.ReadText(Controlsrc);
                // Empty template: after a Yes, the row with the UnifyId shown in lno is deleted
                // and dropped from the current page table. The grid is redrawn and the method
                // returns in any case.
                if (t == "")
                {
                    try
                    {
                        DialogResult dr = MessageBox.Show("该控件内容为空!是否从库中删除?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (dr == DialogResult.Yes)
                        {
                            int id = Shove._Convert.StrToInt(lno.Text, -1);
                            SQLiteHelper.ExecuteNonQuery("DELETE FROM T_CONTROLS WHERE UNIFYID = " + id);
                            for (int i = 0; i < this.m_ForSeachCurrent_Result.Rows.Count; i++)
                            {
                                if (m_ForSeachCurrent_Result.Rows[i]["UnifyId"].ToString() == id.ToString())
                                {
                                    m_ForSeachCurrent_Result.Rows.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                        set_web_addControl(m_ForSeachCurrent_Result);
                        return;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                        return;
                    }
                }
               
                // A local variable with the same name as the field; it receives the id made by
                // ReplaceControlHTML and passes it on to the script setup.
                string ControlAutoID = "";
                ReplaceControlHTML(ref t, sysControlID, ref ControlAutoID);
                // Order: rewrite the ids, insert the HTML, then set up Images, Css and Js for the
                // same control and id, then focus the designer's browser.
                FrmDesigner.mInitialize.InsertTextAndHTML(t);

                string controlName_imagessrc = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Images";
                string controlName_jscsssrc = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Css";
                string controlName_jssrc = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Js";

                FrmDesigner.mInitialize.Controls_Js_Initialize(controlName_imagessrc, controlName_jscsssrc, controlName_jssrc, sysControlID, ControlAutoID);
                FrmDesigner.mInitialize.GetCurrentWebBrowser().Focus();

                //控件使用计数器++
                if (SQLiteHelper.ExecuteNonQuery("update T_Controls set [TempUseCount] = [TempUseCount] + 1 where [UnifyId] = " + sysControlID))
                {
                    // The control version data reloads only when the use counter update succeeded.
                    AppConfig.Initialize_Control_Version();
                }
                // The store closes once the control has been inserted.
                this.Close();
            }
        }
        //显示控件的详细信息
        private void SetLabel(string[] para)
        {
            try
            {
                if (para == null) return;
                // Builds Parent->Child from two type lookups; when the type has no row, the
                // category text stays empty. A type row whose parent id has no row throws, and the
                // catch reports it.
                int typeid = Shove._Convert.StrToInt(para[0], -1);
                DataTable dttype = SQLiteHelper.GetDataTable("SELECT [PARENTID],[NAME] FROM T_CONTROLTYPES WHERE ID=" + typeid);
                string result = "";
                if (dttype != null && dttype.Rows.Count > 0)
                {
                    result = dttype.Rows[0][1].ToString();
                    int parentid = Shove._Convert.StrToInt(dttype.Rows[0][0].ToString(), -2);
                    DataTable dttypep = SQLiteHelper.GetDataTable("SELECT [PARENTID],[NAME] FROM T_CONTROLTYPES WHERE ID=" + parentid);
                    result = dttypep.Rows[0][1].ToString() + "->" + result;
                }

                // Cut to 13 characters plus an ellipsis: "Navigation->Menus" becomes
                // "Navigation->M...".
                lleve.Text = result.Length > 13 ? result.Substring(0, 13) + "..." : result;
                ltest.Text = para[1];
                lfree.Text = para[2];
                lname.Text = para[3].Length > 13 ? para[3].Substring(0, 13) + "..." : para[3];

                // Equal versions show the local version alone; otherwise the not-latest note is
                // appended.
                ltime.Text = para[11] == para[12] ? para[11] : para[11] + "  (当前不是最新版本)";
                lServerTime.Text = para[12];
                lkey.Text = para[5];
                lno.Text = para[6];
                // lfrom shows para[1], the same Developer value as ltest; shoveButton1 compares
                // this label's text.
                lfrom.Text = para[1];
                luser.Text = para[8];

                // Both preview paths are remembered for set_img_Click; only the small image is
                // loaded now.
                imgsmall = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Small.jpg";
                imgbig = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Big.jpg";
                if (System.IO.File.Exists(imgsmall))
                {
                    set_img.BackgroundImage = System.Drawing.Image.FromFile(imgsmall);
                }
                else
                {
                    set_img.BackgroundImage = SolteVex.Properties.Resources.pic1;
                }

                // Eight spaces serve as a first-line indent.
                set_detail.Text = "        " + para[9];
                set_help.Text = "        " + para[10];
            }
            catch (Exception exs)
            {
                MessageBox.Show(exs.ToString());
            }
        }
        /// <summary>
        /// Only moves the selected look to this button.
        /// </summary>
        private void shoveButton2_HandleClick(object sender, LeftButtonEventArgs e)
        {
            shoveButton2.IsSelected = true;
            shoveButton1.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton2.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            shoveButton3.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton4.BackgroundImage = SolteVex.Properties.Resources.hui_1;
        }

        private void shoveButton3_HandleClick(object sender, LeftButtonEventArgs e)
        {

            shoveButton3.IsSelected = true;
            shoveButton4.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            this.shoveButton3.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            shoveButton2.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton1.BackgroundImage = SolteVex.Properties.Resources.hui_1;

            
        }

        /// <summary>
        /// Cancel puts the grid and the pager back above the detail panel and marks the use button
        /// selected.
        /// </summary>
        private void shoveButton4_HandleClick(object sender, LeftButtonEventArgs e)
        {
            shoveButton1.IsSelected = true;
            shoveButton1.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            shoveButton2.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton3.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton4.BackgroundImage = SolteVex.Properties.Resources.hui_1;

            set_web.Dock = DockStyle.Fill;
            panelChangePage.Dock = DockStyle.Bottom;
            set_web.BringToFront();
            panelChangePage.BringToFront();
        }

        private void cv_HandleClick(object sender, ControlViewEventAreg e)
        {
            // Loads the full row by the tile's Id.
            DataTable dtCurrent = SQLiteHelper.GetDataTable("SELECT * FROM  t_controls WHERE ID=" + e.ControlView.ControlID);
            if (dtCurrent != null && dtCurrent.Rows.Count > 0)
            {
                ControlName = dtCurrent.Rows[0]["Name"].ToString();
                // UnifyId selects the folder and is the id used when inserting.
                sysControlID = dtCurrent.Rows[0]["UnifyId"].ToString().Trim();
                ControlNameId = "EIMS_C_" + sysControlID;
                // The order SetLabel depends on: 0 TypeId, 1 Developer, 2 isFree, 3 Name, 4
                // CreateTime, 5 Keywords, 6 UnifyId, 7 IsDownOver, 8 CreaterID, 9 Introduce, 10
                // Help, 11 ClientVersion, 12 ServerVersion.
                string[] labelstr = new string[]{dtCurrent.Rows[0]["TypeId"].ToString (),
                                                                        dtCurrent.Rows[0]["Developer"].ToString(),//Developer就是Author
                                                                        dtCurrent.Rows[0]["isFree"].ToString(),
                                                                        ControlName,
                                                                        dtCurrent.Rows[0]["CreateTime"].ToString(),
                                                                        dtCurrent.Rows[0]["Keywords"].ToString(),
                                                                        dtCurrent.Rows[0]["UnifyId"].ToString(), 
                                                                        dtCurrent.Rows[0]["IsDownOver"].ToString(),
                                                                        dtCurrent.Rows[0]["CreaterID"].ToString(),
                                                                        dtCurrent.Rows[0]["Introduce"].ToString(),
                                                                        dtCurrent.Rows[0]["Help"].ToString(),
                                                                        dtCurrent.Rows[0]["ClientVersion"].ToString(),
                                                                        dtCurrent.Rows[0]["ServerVersion"].ToString()};
                // Index 7 is rewritten to a local or a remote caption from IsDownOver; SetLabel
                // does not display it.
                if (dtCurrent.Rows[0]["IsDownOver"] != null && Convert.ToBoolean(dtCurrent.Rows[0]["IsDownOver"].ToString()))
                {
                    labelstr[7] = "本地";
                }
                else
                {
                    labelstr[7] = "犀牛云";
                }

                // isFree is compared with "true" regardless of letter case.
                if (labelstr[2].ToLower() == "true")
                {
                    labelstr[2] = "免费控件";
                }
                else
                {
                    labelstr[2] = "有偿使用";
                }
                SetLabel(labelstr);
            }

            // The detail panel fills the area above the grid; shoveButton4 undoes this.
            panelChangePage.Dock = DockStyle.None;
            ShowControlInformation.Dock = DockStyle.Fill;
            ShowControlInformation.BringToFront();
        }

        //下面这两行不加 会报错
        string imgsmall = "";
        /// <summary>
        /// Paths set by SetLabel for the preview toggle.
        /// </summary>
        string imgbig = "";

        private void button7_Click(object sender, EventArgs e)
        {
            // Moves set_img onto the form and stretches it over the maximized window, like the
            // enlarge half of set_img_Click but without changing imgIsBrowser or the image.
            this.Controls.Add(set_img);
           
            WindowState = FormWindowState.Maximized;
            this.set_img.Location = new System.Drawing.Point(0, 0);
            this.set_img.Size = new System.Drawing.Size(this.Width, this.Height);
            set_img.BringToFront();
        }

        /// <summary>
        /// True while set_img is shown enlarged on the form.
        /// </summary>
        bool imgIsBrowser = false;

        private void set_img_Click(object sender, EventArgs e)
        {
            // Second click: set_img goes back into panel12 at (51, 0), 414×254, with the small
            // image and a normal window.
            if (imgIsBrowser)
            {
                imgIsBrowser = false;
                if (System.IO.File.Exists(imgsmall))
                {
                    Image i = System.Drawing.Image.FromFile(imgsmall);
                    set_img.BackgroundImage = i;
                }

                panel12.Controls.Add(set_img);
                WindowState = FormWindowState.Normal;
                set_img.Size = new System.Drawing.Size(414, 254);
                set_img.Location = new System.Drawing.Point(51, 0);
                
            }
            else
            {
                // First click: the big image is loaded, set_img is reparented to the form, the
                // window is maximized and the picture is sized to the whole form. A missing file
                // keeps the current image.
                imgIsBrowser = true;
                if (System.IO.File.Exists(imgbig))
                {
                    System.Drawing.Image i = System.Drawing.Image.FromFile(imgbig);
                    set_img.BackgroundImage = i;
                }
                this.Controls.Add(set_img);

                WindowState = FormWindowState.Maximized;
                this.set_img.Location = new System.Drawing.Point(0, 0);
                this.set_img.Size = new System.Drawing.Size(this.Width, this.Height);
                set_img.BringToFront();
            }
        }

        //扩大窗体        
        private void size_left_MouseDown(object sender, MouseEventArgs e)
        {
            // A left button on an edge strip sends its side letter to the designer helper, which
            // resizes the window.
            if (e.Button == MouseButtons.Left)
            {
                sendAPI(this.Handle, "L");
            }
        }
        private void size_r_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                sendAPI(this.Handle, "R");
            }
        }
        private void size_t_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                sendAPI(this.Handle, "T");
            }
        }
        private void size_b_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                sendAPI(this.Handle, "B");
            }
        }

        private void linkupdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // Shared by three links: Tag "2" shows local controls by rescanning folders, "0"
            // downloads all rows not yet downloaded, and "1" checks versions against the server.
            LinkLabel linkupdate = sender as LinkLabel;
            try
            {
                if (linkupdate.Tag.ToString() == "2")
                {
                    // The rescan comes first, so the menu and counts rebuilt by Initialize_Form
                    // reflect the folders.
                    Initialize_Controls();
                    Initialize_Form();
                    return;
                }

                //如果本地更新 删除容器里的控件 
                set_web.Controls.Clear();

                //如果本地更新 删除临时包
                try
                {
                    // The temp folder is emptied by deleting and recreating it, with a 100 ms
                    // pause in between. If that fails, the in-use message is shown and the handler
                    // returns, though finally still unpacks for Tag 0.
                    string temppath = System.Environment.GetEnvironmentVariable("temp") + "\\Eims3Controls";
                    temppath = Path.GetFullPath(temppath);
                    if (Directory.Exists(temppath))
                    {
                        Directory.Delete(temppath, true);
                    }
                    System.Threading.Thread.Sleep(100);
                    Directory.CreateDirectory(temppath);
                }
                catch
                {
                    MessageBox.Show("需要升级的文件被占用!");
                    return;

                }

                if (linkupdate.Tag.ToString() == "0")
                {
                    // Each pending row carries its own FTP host, path, port (21 by default), user
                    // name and password.
                    DataTable dcontrol = SQLiteHelper.GetDataTable("SELECT * FROM T_CONTROLS WHERE ISDOWNOVER = 0");

                    if (dcontrol != null && dcontrol.Rows.Count > 0)
                    {
                        TelviRen.Shove_ProState shove_state = new TelviRen.Shove_ProState();
                        shove_state.Size = new Size(360, 25);
                        shove_state.GoWidth = 0;
                        // Bar step: row count / 360, replaced by 360 when that is 0. For example,
                        // 50 rows fill the 360 px bar on the first step, and 1080 rows move it 3
                        // px each.
                        int gowidthFix = dcontrol.Rows.Count;
                        gowidthFix = gowidthFix / 360;
                        if (gowidthFix <= 0)
                            gowidthFix = 360;
                        //从数据库获取 控件进度信息
                        this.set_web.Controls.Clear();
                        this.set_web.Controls.Add(shove_state);

                        foreach (DataRow dr in dcontrol.Rows)
                        {
                            int unifyid = Shove._Convert.StrToInt(dr["UnifyId"].ToString(), -1);
                            string ftpIP = dr["FtpIp"].ToString();
                            string ftppath = dr["FtpPath"].ToString();
                            int ftpPort = Shove._Convert.StrToInt(dr["FtpPort"].ToString(), 21);
                            string ftpusername = dr["FtpUserName"].ToString();
                            string ftppass = dr["FtpPassword"].ToString();
                            string ftpname = dr["Name"].ToString();

                            Public.FtpInfo ftp = new SolteVex.Public.FtpInfo(ftpIP, ftppath, ftpPort, ftpusername, ftppass, unifyid);//FtpIp,FtpPath,FtpPort,FtpUserName,FtpPassword

                            // Requests the archive EIMS_C_<UnifyId>.rar for each row in turn.
                            ftp.Start("EIMS_C_" + unifyid.ToString() + ".rar");
                            shove_state.GoWidth += gowidthFix;
                        }


                        // Finish button; its caption makes sbok_HandleClick rescan and rebuild.
                        ShoveButton sbok = new ShoveButton();
                        sbok.Text = "更新结束";
                        sbok.Width = 103;
                        sbok.ShoeButtonTextAlign = ContentAlignment.MiddleCenter;
                        sbok.BackgroundImage = SolteVex.Properties.Resources.lan_0;
                        sbok.BackImage = SolteVex.Properties.Resources.lan_0;
                        sbok.HoverImage = SolteVex.Properties.Resources.lv_2;

                        sbok.Location = new System.Drawing.Point(shove_state.Location.X + shove_state.Width / 2, shove_state.Location.Y + 50);  
                        sbok.HandleClick += new EventHandler<LeftButtonEventArgs>(sbok_HandleClick);
                        this.set_web.Controls.Add(sbok);
                    }
                    else
                    {
                        // No pending rows: a close button that only clears the area when clicked.
                        ShoveButton sbok2 = new ShoveButton();
                        sbok2.Tag = "close";
                        sbok2.Text = "没有可用的更新   [关闭]";
                        sbok2.Width = 103;
                        sbok2.ShoeButtonTextAlign = ContentAlignment.MiddleCenter;
                        sbok2.BackgroundImage = SolteVex.Properties.Resources.lan_0;
                        sbok2.BackImage = SolteVex.Properties.Resources.lan_0;
                        sbok2.HoverImage = SolteVex.Properties.Resources.lv_2;

                        sbok2.Location = new System.Drawing.Point(20,10);

                        sbok2.HandleClick += new EventHandler<LeftButtonEventArgs>(sbok_HandleClick);
                        this.set_web.Controls.Add(sbok2);
                    }
                }

            }
            catch (Exception eee)
            {
                MessageBox.Show(eee.ToString(), "更新失败");
            }
            finally
            {
                //更新控件解压
                if (linkupdate.Tag.ToString() == "0")
                {
                    // Runs for Tag 0 whether the downloads succeeded or threw.
                    ControlUnZip(true);
                }
            }

            //更新控件文件
            if (linkupdate.Tag.ToString() == "1")
            {
                // The version comparison gets this form after the temp folder reset.
                SolteVex.Public.ControlMethod.ComparisonVersion(this);
            }
        }

        void sbok_HandleClick(object sender, LeftButtonEventArgs e)
        {
            // Clears the progress area; only the finish caption triggers a rescan and a full
            // rebuild.
            this.set_web.Controls.Clear();
            ShoveButton sbok = (ShoveButton)sender;
            if (sbok != null)
            {
                if (sbok.Text.Trim() == "更新结束")
                {
                    Initialize_Controls();
                    Initialize_Form();
                }
            }
        }


     

        /// <summary>
        /// 解压控件
        /// </summary>
        public void ControlUnZip(bool isDown)
        {
            // Nothing to do without the archive folder. Each file is processed independently, and
            // every failure shows a message and continues with the next file.
            if (!Directory.Exists(AppConfig.App_System_Control_Zipfile_Path))
                return;
            DirectoryInfo di = new DirectoryInfo(AppConfig.App_System_Control_Zipfile_Path);
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo file in files)
            {
                // For example EIMS_C_42 from EIMS_C_42.rar; this name is both the target folder
                // and the source of the id.
                string controlName = Path.GetFileNameWithoutExtension(file.FullName);

                string temppath = Path.GetFullPath(AppConfig.App_System_Control_UnzipFile_Path);
                //移除掉本地的控件
                try
                {
                    // The old folder is deleted with everything in it and recreated empty before
                    // extraction.
                    string controlPath = AppConfig.App_System_Control_Path + controlName;
                    //如果本地更新 删除控件文件夹
                    if (controlName.Length > 0)
                    {
                        if (Directory.Exists(controlPath))
                        {
                            System.IO.Directory.Delete(controlPath, true);
                        }
                    }

                    if (!Directory.Exists(controlPath))
                    {
                        Directory.CreateDirectory(controlPath);
                    }
                }
                catch
                {
                    MessageBox.Show("本机旧版本 " + controlName + "控件删除失败！正在进行替换操作。");
                    continue;
                }

                // Extracts into the control root rather than into the recreated folder.
                try
                {
                    //解压控件
                    TelviRen.UnZipClass.UnZip(file.FullName, AppConfig.App_System_Control_Path, "");
                }
                catch (Exception)
                {
                    MessageBox.Show("更新控件 '" + controlName + "' 失败,请确认文件未被占用");
                    continue;
                }
                //控件解压 更新数据库
                try
                {
                    string s_controlDir = string.Empty; //获取控件名称
                    if (controlName.Contains("_"))
                        s_controlDir= controlName.Substring(controlName.LastIndexOf('_') + 1);
                    // The id is the text after the last underscore: EIMS_C_42 gives 42. Without an
                    // underscore, LastIndexOf returns -1 and the whole name is parsed.
                    int controlid = Shove._Convert.StrToInt(controlName.Substring(controlName.LastIndexOf('_') + 1), -1);
                    if (controlid == -1)
                    {
                        MessageBox.Show("出现无效的控件ID");
                        continue;
                    }
                    // Marks the row downloaded and brings its client version up to the server
                    // version, which removes its new marker on the next GetAllNewControl.
                    SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1,[CLIENTVERSION] = [SERVERVERSION] WHERE UNIFYID = " + controlid);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("提交控件 " + controlName + " 升级结果 失败");
                }
            }
        }

        private void UpSqLite(string p, bool isDown,bool isFile)
        {
            // Skipped while AppConfig reports a download error. .rar names up to the first dot
            // give the id, and isDown chooses between marking the row downloaded and copying the
            // server version.
            if (AppConfig.App_System_Control_IsDown_Error == true) return;
            DirectoryInfo di = new DirectoryInfo(p);
            if (di.Exists)
            {
                FileInfo[] dirs = di.GetFiles("*.rar");
                foreach (FileInfo dir in dirs)
                {
                    if (dir.Name.ToString() != null)
                    {
                        // For example, EIMS_C_9.rar gives EIMS_C_9 and id 9.
                        string control = dir.Name.ToString().Substring(0, dir.Name.IndexOf('.'));
                        int controlid = get_control_id(control);
                        if (controlid != -1)
                        {
                            if (isDown)
                                SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1 WHERE UNIFYID = " + controlid);
                            else
                                SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [CLIENTVERSION] = [SERVERVERSION] WHERE UNIFYID = " + controlid);

                        }
                    }
                }
            }
        }

        private void UpSqLite(string p, bool isDown)
        {
            // The same updates, driven by subfolder names; p must exist, because GetDirectories is
            // called directly.
            if (AppConfig.App_System_Control_IsDown_Error == true) return;
            DirectoryInfo di = new DirectoryInfo(p);
            {
                DirectoryInfo[] dirs = di.GetDirectories();
                foreach (DirectoryInfo dir in dirs)
                {
                    string control = dir.Name; ;
                    int controlid = get_control_id(control);
                    if (controlid != -1)
                    {
                        if (isDown)
                            SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1 WHERE UNIFYID = " + controlid);
                        else
                            SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [CLIENTVERSION] = [SERVERVERSION] WHERE UNIFYID = " + controlid);

                    }
                }
            }
        }

        private int get_control_id(string fileName)
        {
            // Drops the seven-character EIMS_C_ prefix by position only, so any name longer than
            // seven characters is parsed from its eighth character; -1 otherwise.
            if (fileName != null && fileName.Length > 7)
            {
                return Shove._Convert.StrToInt(fileName.Substring(7), -1);
            }
            return -1;
        }

        /// <summary>
        /// 有待更新控件的控件分类的集合 用于显示新标记
        /// </summary>
        Hashtable htNewBigTypes;
        /// <summary>
        /// Subcategory ids with updated controls; htNewControls holds the control Ids themselves.
        /// Both are looked up by string key.
        /// </summary>
        Hashtable htNewSamllTypes;
        Hashtable htNewControls;
        public void GetAllNewControl()
        {
            // htNewControls is new on every call. The two type tables are replaced only when some
            // row has ServerVersion different from ClientVersion; otherwise they keep what they
            // held, which is null at first.
            htNewControls = new Hashtable();
            DataTable dt = SQLiteHelper.GetDataTable("SELECT Id,TypeId FROM  t_controls where ServerVersion!=ClientVersion");
            StringBuilder sb = new StringBuilder();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    htNewControls.Add(dr["Id"].ToString(), true);
                    // Collects TypeIds such as "3,3,8,"; the last comma is removed for the IN
                    // list.
                    sb.Append(dr["TypeId"].ToString()+",");
                }
                sb.Remove(sb.Length-1,1);
            }
            if (sb.ToString() != "")
            {
                htNewSamllTypes = new Hashtable();
                htNewBigTypes = new Hashtable();
                DataTable dt1 = SQLiteHelper.GetDataTable("select Id,ParentId from T_ControlTypes where Id in ("
                    + sb.ToString() + ")");
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    for (int i = 0; i < dt1.Rows.Count; i++)
                    {
                        DataRow dr = dt1.Rows[i];
                        // Each type row appears once in the IN result; parent ids can repeat,
                        // hence the Contains check.
                        htNewSamllTypes.Add(dr["Id"].ToString(), true);
                        if (!htNewBigTypes.Contains(dr["ParentId"].ToString()))
                        {
                            htNewBigTypes.Add(dr["ParentId"].ToString(), true);
                        }
                        
                    }
                }
            }
        }
        /// <summary>
        /// 复制文件夹及其文件，可以复制空文件夹
        /// </summary>
        internal static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
          
            // Subfolders are listed before the existence check. Files are copied with overwrite,
            // and with copySubDirs each subfolder is recreated under the destination and copied
            // recursively.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (!dir.Exists)
            {
                MessageBox.Show("路径不存在");
                return;
            }
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath,true);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }

        }

        public void DelDirs(string path)//删除各级子目录中的Thumbs.db文件
        {
            // Removes Thumbs.db from every folder beneath path but not from path itself.
            // GetDirectories is re-read on each loop step, and DoEvents keeps the UI responsive.
            DirectoryInfo dirinfo = new DirectoryInfo(path);
            FileInfo[] fileinfor = dirinfo.GetFiles();
            for (int i = 0; i < dirinfo.GetDirectories().Length; i++)
            {
                Application.DoEvents();
                //通过GetDirectories()指向子目录,查找子目录中的Thumbs.db文件
                string[] files = Directory.GetFiles(dirinfo.GetDirectories()[i].FullName);
                foreach (string file in files)
                {
                    if (Path.GetFileName(file) == "Thumbs.db")
                    {
                        File.Delete(file);
                    }
                }
                DelDirs(dirinfo.GetDirectories()[i].FullName);
            }

        }


    }
}
