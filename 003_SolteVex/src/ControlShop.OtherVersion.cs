/*
 * Runs the control store window: a category menu built from T_ControlTypes, a twelve-tile grid of
 * downloaded controls from T_Controls with paging and search, a detail panel, and actions that
 * insert a control's template into the designer page or download and unpack missing controls. The
 * constructor builds the menu, the search choices and the counts. A subcategory click or the
 * search button fills the grid and sets IsSearchFromButton, which each paging link reads to choose
 * the query to repeat. A tile click stores sysControlID, ControlNameId and the preview paths,
 * which the use and preview handlers read later.
 */
using SolteVex.MessageClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TelviRen;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using SolteVex.UControl;
using SolteVex.UControl.Detail;

using System.Data.SQLite;
using SolteVex.Public;

namespace SolteVex
{
    public partial class ControlShop : Form
    {
        /// <summary>
        /// 为搜索准备 参数 控件类型默认 -2表示没选
        /// </summary>
        int m_ForSearchCurrent_TypeID;
        /// <summary>
        /// 为搜索准备 的搜索结果
        /// </summary>
        DataTable m_ForSeachCurrent_Result;

        /// <summary>
        /// 左键菜单，用于显示所有的类别
        /// </summary>
        Panel panel_Controls;
        /// <summary>
        /// 分页相关要素
        /// </summary>
        private int CurrentPage = 0;
        /// <summary>
        /// Number of 12-row pages in the current category listing or search result. The paging
        /// links keep CurrentPage within 0..pageCounts-1, and a value of 0 makes the last and next
        /// links compute page -1.
        /// </summary>
        private int pageCounts = 0;

        /// <summary>
        /// Flipped only by FormState; the hover and leave handlers of the maximize button read it
        /// to pick the Mid or the Max image.
        /// </summary>
        bool isMax = false;       //indicated the form is whether maxsize or normalsize
        /// <summary>
        /// Set true by the search button and false by a subcategory click; every paging link
        /// branches on it to call either BtSearchEvent or CreateControls.
        /// </summary>
        bool IsSearchFromButton = false;    //indicated the operation is whether searching form search button,if true it is the pagination of searching result


        /// <summary>
        /// Subcategory id taken from the Tag of the last clicked subcategory button; CreateControls
        /// is rerun with it when paging outside a search.
        /// </summary>
        int ControlID = 0;
        /// <summary>
        /// UnifyId of the tile last clicked, set in cv_HandleClick; it is the id used in the
        /// template replacement and in the TempUseCount update.
        /// </summary>
        string sysControlID = "";
        /// <summary>
        /// Name of the selected control; the use button returns early until cv_HandleClick has set
        /// it to a non-empty value.
        /// </summary>
        string ControlName = "";
        /// <summary>
        /// Folder name built as "EIMS_C_" + sysControlID under Data\Templates\Controls\System,
        /// where the template .txt, Small.jpg, Big.jpg and the Images, Css and Js folders are
        /// looked up.
        /// </summary>
        string ControlNameId = "";
        string ControlText = "";
        string ControlAutoID = "";//标识每次加入的唯一值。

        //控件截图 预览
        bool imgIsBrowser = false;
        /// <summary>
        /// Preview paths written by SetLabel and read by set_img_Click; imgIsBrowser records
        /// whether set_img currently shows the big image over the whole form.
        /// </summary>
        string imgbig = "";
        string imgsmall = "";

        /// <summary>
        /// All three tables are filled by GetAllNewControl and used only as key lookups:
        /// htNewControls by control Id, htNewSamllTypes by subcategory Id, htNewBigTypes by top
        /// category Id (the subcategory's ParentId). A hit adds the new-marker image.
        /// </summary>
        private Hashtable htNewBigTypes = null;//表示包含子控件更新的大类型
        private Hashtable htNewSamllTypes = null;//表示有更新的子类型
        private Hashtable htNewControls = null;//表示更新的控件
        public ControlShop()
        {
            // Must run first, because Initialize_Form sets cbselect.SelectedIndex and fills
            // panelleftmenu, and both are created here.
            InitializeComponent();

            //是用双缓冲 取消背景刷新
            this.DoubleBuffered = true;

            // Builds the menu, the search drop-down and the counts before the static instance is
            // published.
            Initialize_Form();

            // m_Initialize always points at the most recently constructed store form.
            m_Initialize = this;

            // InitializeComponent lays the four action buttons out 550 px wide. They are narrowed
            // here so they fit side by side at their X positions 60, 155, 250 and 374.
            shoveButton1.Size = new System.Drawing.Size(84, 24);
            shoveButton2.Size = new System.Drawing.Size(84, 24);
            shoveButton3.Size = new System.Drawing.Size(84, 24);
            shoveButton4.Size = new System.Drawing.Size(84, 24);

            // Clears the placeholder text when the box gains focus.
            tb_search_key.GotFocus +=new EventHandler(tb_search_key_GotFocus);

            // Double buffering together with AllPaintingInWmPaint lets the form paint in one pass;
            // UpdateStyles applies the flags right away.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.UpdateStyles();
            // Overrides the CenterParent set in InitializeComponent.
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// 初始化整体的控件 加载状态
        /// </summary>
        void Initialize_Form()
        {
            // Resets the search state. This method is also called again after a rescan or a
            // finished download, so the whole left menu is rebuilt from the database.
            m_ForSearchCurrent_TypeID = -2;
            // Index 0 is the combined keyword-or-name filter in BtSearchEvent.
            cbselect.SelectedIndex = 0;
            m_ForSeachCurrent_Result = new DataTable();
            // Clearing first matters because LeftMenu_Initialize only adds controls; without it, a
            // second call would stack a second menu under the first.
            panelleftmenu.Controls.Clear();

            LeftMenu_Initialize();

            //初始化本地控件数量
            GetAllControls();

            // Only the page index returns to 0; IsSearchFromButton and ControlID keep their
            // values.
            CurrentPage = 0;
        }

        /// <summary>
        /// 从目录结构上读取控件
        /// </summary>
        long SystemControlExists(string control_name)
        {
            // Example: "EIMS_C_42" becomes "42" and parses to 42, while text that is not a number
            // parses to -1 and is rejected. A positive id is returned only if the folder and its
            // same-named .txt template both exist.
            string s_id = control_name.Replace("EIMS_C_", "");
            long i_id = Shove._Convert.StrToLong(s_id, -1);
            if (i_id == -1)
            {
                return -1;
            }

            // Both checks build paths by plain concatenation, so App_System_Control_Path must end
            // with a separator.
            if (!Directory.Exists(AppConfig.App_System_Control_Path + control_name))
            {
                return -1;
            }
            if (!File.Exists(AppConfig.App_System_Control_Path + control_name + "\\" + control_name + ".txt"))
            {
                return -1;
            }

            return i_id;
        }

        /// <summary>
        /// 根据本地控件目录 初始化本地控件状态
        /// </summary>
        void Initialize_Controls()
        {
            try
            {
                // Every subfolder that passes SystemControlExists gets ISDOWNOVER = 1. Rows are
                // never set back to 0 here, so a removed folder still counts as local.
                DirectoryInfo folders = new DirectoryInfo(AppConfig.App_System_Control_Path);

                // 目录下的子目录

                DirectoryInfo[] folds = folders.GetDirectories();

                foreach (DirectoryInfo fold in folds)
                {
                    // GetFileNameWithoutExtension on a folder path returns its last segment,
                    // cutting off anything after a dot in that segment.
                    string name = Path.GetFileNameWithoutExtension(fold.FullName);
                    long i_id = SystemControlExists(name);
                    if (i_id > 0)
                    {
                        SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1 WHERE UNIFYID = " + i_id);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any IO or database error stops the scan at that folder and is shown as text.
                MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Exact match on the placeholder text, so text the user has typed is never wiped.
        /// </summary>
        void tb_search_key_GotFocus(object sender ,EventArgs e)
        {
            if (tb_search_key.Text == "请输入关键字")
            {
                tb_search_key.Text = "";
            }
        }
        
        /// <summary>
        /// 根据目录状态 获取本地有多少控件
        /// </summary>
        void GetAllControls()
        {
            // Counts rows with ISDOWNOVER 1 and 0 for the two numbers in the status strip; a
            // result of zero or below is shown as "0".
            int count = SQLiteHelper.ExecuteScalar("SELECT COUNT(1) FROM T_Controls WHERE ISDOWNOVER = 1");

            lbcount.Text = (count <= 0) ? "0" : count.ToString();

            count = SQLiteHelper.ExecuteScalar("SELECT COUNT(1) FROM T_Controls WHERE ISDOWNOVER = 0");

            lbcount2.Text = (count <= 0) ? "0" : count.ToString();
        }

        /// <summary>
        /// 初始化左边类别的菜单
        /// </summary>
        void LeftMenu_Initialize()
        {
            // Runs first so that htNewBigTypes is ready when each category button decides whether
            // to carry the new-marker image.
            GetAllNewControl();//加载新控件到内存

            // panel_Controls is the fill area between the category buttons; CreateZipList puts the
            // subcategory buttons into it.
            panel_Controls = new Panel();
            panel_Controls.Dock = DockStyle.Fill;
            panel_Controls.BackColor = System.Drawing.Color.White;
            panelleftmenu.Controls.Add(panel_Controls);
            

            // Only visible top-level categories, that is, rows with ParentId = -1.
            DataTable dt = SQLiteHelper.GetDataTable("SELECT [ID],[NAME] FROM T_ControlTypes WHERE ParentId=-1  and IsShow=1");
            //搜索下拉框
            DataTable dtNew = dt.Copy();//搜索所有用的DATATABLE
            // The copy gets an extra first row with ID -1 and the all-controls caption.
            // BtSearchEvent compares the combo text with that caption, so both strings must stay
            // identical.
            DataRow drNew = dtNew.NewRow();
            drNew[0] = -1;
            drNew[1] = "所有控件";
            dtNew.Rows.InsertAt(drNew, 0);
            cb_search_all.DisplayMember = "NAME";
            cb_search_all.ValueMember = "ID";
            cb_search_all.DataSource = dtNew;

            int TabIndex = 0;
            // When no categories exist, the search combo is still bound but no buttons are made.
            if (dt == null || dt.Rows.Count <= 0) return;
            {
                foreach (DataRow dataRow in dt.Rows)
                {
                    ShoveLeftButton shoveButton = new ShoveLeftButton();
                    // TabIndex records each button's position; shoveLeftButton1_HandleLeftButton
                    // compares it to decide which buttons dock above and which below the
                    // subcategory list.
                    shoveButton.TabIndex = TabIndex++;
                    shoveButton.Tag = dataRow[0].ToString();
                    // Caption example: a category "Menus" with 7 downloaded controls across its
                    // subcategories reads "Menus(7)". This costs one count query per category.
                    shoveButton.Text = dataRow[1].ToString() + "(" + GetControls(dataRow["Id"].ToString(), true) + ")";
                    shoveButton.HandleLeftButton += new EventHandler<LeftButtonEventArgs>(shoveLeftButton1_HandleLeftButton);
                    if (htNewBigTypes != null && htNewBigTypes.ContainsKey(dataRow["Id"].ToString()))
                    {
                        PictureBox pb = new PictureBox();
                        pb.Image = SolteVex.Properties.Resources.gif_0233;
                        pb.Size = new Size(9, SolteVex.Properties.Resources.gif_0233.Height);
                        pb.BringToFront();
                        pb.BackColor = Color.Transparent;
                        shoveButton.AddNewImg(pb);
                    }

                    // Each button docks Top and is brought to the front, so later rows stack
                    // beneath earlier ones. The Fill panel is raised after the loop, so it docks
                    // last and takes the height that is left.
                    panelleftmenu.Controls.Add(shoveButton);
                    shoveButton.Dock = DockStyle.Top;
                    shoveButton.BringToFront();
                }

                //在容器中添加滚动
                panel_Controls.AutoScroll = true;

                //再到最前面加入控件类别
                panel_Controls.BringToFront();

                panel_Controls.BorderStyle = BorderStyle.None;
            }

            
        }
        private void shoveLeftButton1_HandleLeftButton(object sender, LeftButtonEventArgs e)
        {
            // The menu is hidden during re-docking and shown again at the end, so it is not
            // redrawn for every intermediate dock change.
            panelleftmenu.Hide();
            ShoveLeftButton sb = (ShoveLeftButton)sender;
            // Example with four categories (TabIndex 0 to 3) and a click on 1: buttons 0 and 1
            // dock Top, buttons 2 and 3 dock Bottom, and the subcategory panel fills the gap
            // between them, which gives an accordion.
            int top = sb.TabIndex;
            foreach (Control c in panelleftmenu.Controls)
            {
                if (c is ShoveLeftButton)
                {
                    ShoveLeftButton shoveButton = (ShoveLeftButton)c;

                    // Every button is reset to unselected first; only a Top button whose text
                    // equals the clicked text is marked selected again.
                    shoveButton._BackImage = ShoveLeftButton.BackImage.未选中;

                    if (shoveButton.TabIndex > top)
                    {
                        if (shoveButton.Dock != DockStyle.Bottom)
                        {
                            shoveButton.Dock = DockStyle.Bottom;
                            shoveButton.BringToFront();
                        }
                    }
                    else if (shoveButton.TabIndex <= top)
                    {
                        if (shoveButton.Dock != DockStyle.Top)
                        {
                            shoveButton.Dock = DockStyle.Top;
                            shoveButton.BringToFront();
                        }
                        if (shoveButton.Text == e.Text)
                        {
                            shoveButton._BackImage = ShoveLeftButton.BackImage.选中;
                        }
                    }
                }
            }

            // Rebuilds the subcategory list for the clicked category before the panel is brought
            // forward.
            CreateZipList(sb);
            //再到最前面加入控件类别
            panel_Controls.BringToFront();
            panelleftmenu.Show();
        }

        private void CreateZipList(ShoveLeftButton result)
        {
            
            // Drops the previous category's buttons. The clicked button's Tag holds its type id,
            // which becomes 0 if it does not parse.
            panel_Controls.Controls.Clear();
            panel_Controls.AutoScroll = true;
            int pid = Shove._Convert.StrToInt(result.Tag.ToString(), 0);

            // Subcategories are the types whose ParentId is the clicked category.
            DataTable dttype = SQLiteHelper.GetDataTable("SELECT [Id],[Name] FROM T_ControlTypes where ParentId=" + pid);

            if (dttype == null || dttype.Rows.Count <= 0) return;
            {

                for (int i = 0; i < dttype.Rows.Count; i++)
                {
                    ShoveButton sleftButton = new ShoveButton(true);
                    sleftButton.BackgroundImage = SolteVex.Properties.Resources.lan_0;
                    sleftButton.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                    sleftButton.BackImage = SolteVex.Properties.Resources.lan_0;
                    sleftButton.Width = 122;

                    // The caption counts the downloaded controls of that one subcategory, for
                    // example "Buttons(3)".
                    sleftButton.Text = dttype.Rows[i][1].ToString() + "(" + GetControls(dttype.Rows[i]["Id"].ToString(), false) + ")";
                    sleftButton.Tag = dttype.Rows[i][0].ToString();

                    sleftButton.LeftSpaces = 2;
                    sleftButton.TopSpaces = 2;
                    // Buttons are placed by hand, 2 px in from the edge and 2 px apart. The i-th
                    // button sits at y = 2 + i*2 + i*Height, so with a 24 px height the third
                    // button (i = 2) is at 54.
                    sleftButton.Location = new Point(sleftButton.LeftSpaces, sleftButton.TopSpaces + i * sleftButton.TopSpaces + i * sleftButton.Height);


                    sleftButton.HoverImage = SolteVex.Properties.Resources.lv_2;
                    //判断是否存在新增的控件类型
                    if (htNewSamllTypes != null && htNewSamllTypes.Contains(dttype.Rows[i]["Id"].ToString()))
                    {
                        // The marker is added only when the subcategory has a control whose server
                        // and client versions differ.
                        PictureBox pb = new PictureBox();
                        pb.Image = SolteVex.Properties.Resources.gif_0233;
                        pb.Size = new Size(9, SolteVex.Properties.Resources.gif_0233.Height);
                        pb.BringToFront();
                        sleftButton.AddNewImg(pb);
                    }

                    panel_Controls.Controls.Add(sleftButton);

                    //再绑定事件
                    sleftButton.HandleClick += new EventHandler<LeftButtonEventArgs>(sb_HandleClick);
                }
            }
        }


        void sb_HandleClick(object sender, LeftButtonEventArgs e)
        {
            // Leaving search mode means the paging links will re-query this subcategory instead of
            // repeating the search.
            IsSearchFromButton = false;
            // set_web stays hidden while its tiles are replaced and is shown again after
            // CreateControls returns.
            set_web.Hide();
            set_web.BringToFront();
            ShoveButton sb = (ShoveButton)sender;
            
            ControlText = sb.Text;
            // short.Parse needs the Tag to be a whole number in short range; the result is kept as
            // the int ControlID.
            ControlID = short.Parse(sb.Tag.ToString());
            CurrentPage = 0;
            CreateControls(ControlID, e,CurrentPage);
            set_web.Show();
        }
        

        //创建控件集
        void CreateControls(int ID,LeftButtonEventArgs e, int page)
        {
            // Panel_Web and the detail header panel are hidden for the rebuild; the finally block
            // shows them again even when the query or the layout throws.
            Panel_Web.Hide();
            Panel_Web.Visible = false;
            this.panel11.Hide();
            try
            {
                int total = SQLiteHelper.ExecuteScalar("SELECT COUNT(1) FROM T_Controls WHERE TypeId=" + ID + " AND ISDOWNOVER = 1");

                // Example: 25 downloaded controls give 25/12 = 2, plus 1 for the remainder, so 3
                // pages numbered 0 to 2. Exactly 24 give 2 pages, and 0 give none and an empty
                // page list.
                pageCounts = total / 12;
                if (total % 12 > 0) pageCounts++;
                DataTable dtPages = new DataTable();
                dtPages.Columns.Add("ID");
                dtPages.Columns.Add("NAME");
                for (int i = 0; i < pageCounts; i++)
                {
                    DataRow dr = dtPages.NewRow();
                    dr["ID"] = i.ToString();
                    // Page captions start at 0, the same number that is stored as the ID and used
                    // to compute the LIMIT offset.
                    dr["NAME"] = "第 " + i.ToString() + " 页";
                    dtPages.Rows.Add(dr);
                }

                //绑定页数
                cbPages.DisplayMember = "NAME";
                cbPages.ValueMember = "ID";
                cbPages.DataSource = dtPages;

                // LIMIT offset,count: page 2 reads rows 24 to 35. The result is kept in
                // m_ForSeachCurrent_Result so the delete path of the use button can edit it.
                m_ForSeachCurrent_Result = SQLiteHelper.GetDataTable("SELECT * FROM T_Controls WHERE TypeId=" + ID + " AND ISDOWNOVER = 1 limit " + page * 12 + ",12 ");
                set_web_addControl(m_ForSeachCurrent_Result);

                // Highlights the subcategory button whose text matches the clicked one. When
                // paging, e is null; if the panel holds any button, e.Text then throws into the
                // empty catch after the grid is already drawn, and the earlier highlight stays.
                foreach (Control c in panel_Controls.Controls)
                {
                    if (c is ShoveButton)
                    {
                        ShoveButton sb = (ShoveButton)c;
                        if (sb.Text == e.Text)
                        {
                            sb.IsSelected = true;
                            sb.BackgroundImage = SolteVex.Properties.Resources.lv_2;
                        }
                        else
                        {
                            sb.IsSelected = false;
                            sb.BackgroundImage = SolteVex.Properties.Resources.lan_0;
                            sb.ShoveButtonForeColor = Color.FromArgb(102, 102, 102);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.panel11.Show();
                Panel_Web.Show();
                Panel_Web.Visible = true;
            }
        }

        /// <summary>
        /// A null or empty table only clears the area and returns, leaving the pager and the detail
        /// panel as they were.
        /// </summary>
        void set_web_addControl(DataTable dt)
        {
            set_web.Controls.Clear();

            if (dt == null || dt.Rows.Count <= 0) return;

            int x = 0;
            int y = 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // x is the row and y the column of a three-wide grid. Tile 4 is row 1, column 1,
                // placed at (10+1*(8+230)+25, 10+1*(8+190)+25) = (273, 233).
                x = i / 3;
                y = i % 3;

                ShovePanel sp = new ShovePanel();
                sp.SetOutWidth = 8;
                sp.SetOutColor = System.Drawing.Color.FromArgb(231, 231, 231);

                sp.Size = new System.Drawing.Size(230, 190);
                sp.Location = new Point(10 + y * (sp.SetOutWidth + sp.Width) + 25, 10 + x * (sp.SetOutWidth + sp.Height) + 25);
                sp.Cursor = Cursors.Hand;

                // Controls whose versions differ get the new-marker image in the tile's
                // bottom-right corner.
                if (htNewControls != null && htNewControls.Contains(dt.Rows[i]["Id"].ToString()))
                {
                    PictureBox pb = new PictureBox();
                    pb.Image = SolteVex.Properties.Resources.gif_0315;
                    pb.Size = new Size(SolteVex.Properties.Resources.gif_0315.Width, SolteVex.Properties.Resources.gif_0315.Height);
                    pb.Location = new Point(sp.Width-pb.Width,sp.Height-pb.Height);
                    pb.BringToFront();
                    sp.Controls.Add(pb);
                }

                set_web.Controls.Add(sp);

                // The thumbnail comes from the control's own folder, and a missing file falls back
                // to the built-in picture. Image.FromFile keeps the file open while the image is
                // alive.
                string normal_img = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\EIMS_C_" + dt.Rows[i]["UNIFYID"].ToString().Trim() + "\\Small.jpg";

                //显示控件截图
                ControlView cv = new ControlView();
                cv.Size = new System.Drawing.Size(210, 175);
                cv.BorderStyle = BorderStyle.None;
                
                if(File.Exists(normal_img))
                    cv.ImageControl = Image.FromFile(normal_img);
                else cv.ImageControl = SolteVex.Properties.Resources.pic1;

                cv.Location = new Point(10, 10);
                cv.ImageStyle = ImageLayout.Stretch;
                cv.Click += new EventHandler(cv_Click);
                // Column 0 is the row's Id, which is the key cv_HandleClick queries with.
                cv.ControlID = short.Parse(dt.Rows[i][0].ToString());
                // A DBNull Introduce becomes an empty string through ToString().
                cv.Text = dt.Rows[i]["Introduce"] == null ? "" : dt.Rows[i]["Introduce"].ToString();

                //再绑定事件
                cv.HandleClick += new EventHandler<ControlViewEventAreg>(cv_HandleClick);
                
                sp.Controls.Add(cv);
                
            }
            //添加翻页控件
            set_web.Controls.Add(panelChangePage);

            // The Add just above moves panelChangePage into set_web, since a control has only one
            // parent. The pager is shown only when the last page count was positive.
            if (pageCounts > 0)
                panelChangePage.Visible = true;
            else
                panelChangePage.Visible = false;

            // Docking the pager Bottom and set_web Fill, then bringing the pager to the front,
            // keeps the pager bar visible above the tiles.
            ShowControlInformation.Visible = true;
            panelChangePage.Dock = DockStyle.Bottom;
            set_web.Dock = DockStyle.Fill;
            set_web.BringToFront();
            panelChangePage.BringToFront();
        }

        void sp_MouseEnter(object sender, EventArgs e)
        {
            // Each call flips the entered panel's flag, so successive entries alternate between
            // the blue highlight border and the grey default. The panel is also stored in the
            // static field shared by all instances.
            sp_mouse_config = (ShovePanel)sender;
            sp_mouse_config.IsCurrentColor = !sp_mouse_config.IsCurrentColor;
            if (sp_mouse_config.IsCurrentColor)
            {
                sp_mouse_config.SetOutColor = System.Drawing.Color.FromArgb(113, 189, 255);
            }
            else
            {
                sp_mouse_config.SetOutColor = System.Drawing.Color.FromArgb(231, 231, 231);
            }
        }

        private int GetControls(string typeId, bool isParentType)
        {
            // Counts by fetching the matching Id rows and taking Rows.Count; a null table counts
            // as 0. For a parent type, the ids of all its subtypes are matched.
            int count = 0;
            DataTable dt=null;

                if (isParentType == true)
                {
                    dt = SQLiteHelper.GetDataTable("SELECT [Id] FROM T_Controls WHERE TypeId in (select [id] from T_ControlTypes where ParentId = " + typeId + ") AND ISDOWNOVER = 1");
                }
                else
                {
                    dt = SQLiteHelper.GetDataTable("SELECT [Id] FROM T_Controls WHERE TypeId = " + typeId + " AND ISDOWNOVER = 1");
                }
                if (dt != null)
                {
                    count = dt.Rows.Count;
                }

            return count;
        }

        void ReplaceControlHTML(ref string controlHTML, string controlID, ref string tempID)
        {
            // ReplaceId gets the template text, the folder-style name and the designer page's
            // current body HTML. Its Result replaces the template in place, and its AutoID is
            // returned through tempID for the script setup call. The designer browser must already
            // hold a loaded document.
            string controlName = "EIMS_C_" + controlID.ToString().Trim();

            string webDOM = FrmDesigner.mInitialize.GetWebBrowser().Document.Body.InnerHtml.ToString();

            ReplaceId ri = new ReplaceId(controlHTML, controlName, webDOM);
            controlHTML = ri.Result;
            tempID = ri.AutoID;
        }

        private void panel3_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Default;
            // Drag zone: x > 0, 5 < y < 24, and left of the last 25 px. While the left button is
            // held there, the move command "M" is sent. Every MouseMove first resets the cursor to
            // default.
            if (e.X > 0 && e.Y > 5)
            {
                if (e.X < this.Width - 25 && e.Y < 24)
                {
                    if (e.Button == MouseButtons.Left) sendAPI(this.Handle, "M");
                }
            }
        }

        /// <summary>
        /// 模仿API 使之拥有窗体拖动功能
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="cmd"></param>
        void sendAPI(IntPtr hWnd, string cmd)
        {

            // The command letter comes from the caller: M from the title strip, and L, T or B from
            // the edge strips.
            FrmDesigner.senderAPI(hWnd, cmd);

        }

        private void panel2_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void toolStripButton2_MouseHover(object sender, EventArgs e)
        {
            // Hover shows the _1 image and leave shows the _2 image: Mid when maximized, Max
            // otherwise.
            if (isMax)
                this.toolStripButton2.Image = SolteVex.Properties.Resources.Mid_1;
            else
                this.toolStripButton2.Image = SolteVex.Properties.Resources.Max_1;
        }

        private void toolStripButton2_MouseLeave(object sender, EventArgs e)
        {
            if (isMax)
                this.toolStripButton2.Image = SolteVex.Properties.Resources.Mid_2;
            else
                this.toolStripButton2.Image = SolteVex.Properties.Resources.Max_2;
        }

        private void toolStripButton3_MouseHover(object sender, EventArgs e)
        {
            this.toolStripButton3.Image = SolteVex.Properties.Resources.Close_1;
            this.Cursor = Cursors.Default;
        }

        private void toolStripButton3_MouseLeave(object sender, EventArgs e)
        {
            this.toolStripButton3.Image = SolteVex.Properties.Resources.Close_2;
            this.Cursor = Cursors.Default;
        }

        public void FormState()
        {
            // Toggles between Normal and Maximized and keeps isMax in step; the next hover or
            // leave on the button picks its image from the new isMax.
            if (isMax)
            {
                this.WindowState = FormWindowState.Normal;
                isMax = false;
                ChangeImg("Normal");
            }
            else
            {
                ChangeImg("Max");
                this.WindowState = FormWindowState.Maximized;
                isMax = true;
            }
        }

        /// <summary>
        /// 改变窗体最大化最小化图片
        /// </summary>
        /// <param name="cmd"></param>
        private void ChangeImg(string cmd)
        {
            switch (cmd)
            {
                case "Max":
                    this.toolStripButton2.Image = SolteVex.Properties.Resources.Mid_1;
                    break;
                case "Normal":
                    this.toolStripButton2.Image = SolteVex.Properties.Resources.Mid_1;
                    break;
            }

        }


        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            FormState();
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cv_Click(object sender, EventArgs e)
        {
            // Shows the tile's Introduce text, which set_web_addControl copied into Text.
            MessageBox.Show(((ControlView)sender).Text);
        }


        /// <summary>
        /// ControlShop 本体对象
        /// </summary>
        public static ControlShop m_Initialize;

        private void panel1_MouseHover(object sender, EventArgs e)
        {
            // Wired to the search button's MouseHover. MouseLeave restores the normal image, and
            // MouseDown and MouseUp toggle a border as a pressed look.
            Panel_Search_OK.BackgroundImage = SolteVex.Properties.Resources.Search2;
        }

        private void Panel_Search_OK_MouseLeave(object sender, EventArgs e)
        {
            Panel_Search_OK.BackgroundImage = SolteVex.Properties.Resources.Search;
        }

        private void Panel_Search_OK_MouseDown(object sender, MouseEventArgs e)
        {
            Panel_Search_OK.BorderStyle = BorderStyle.FixedSingle;
        }

        private void Panel_Search_OK_MouseUp(object sender, MouseEventArgs e)
        {
            Panel_Search_OK.BorderStyle = BorderStyle.None;
        }

        private void Panel_Search_OK_MouseClick(object sender, MouseEventArgs e)
        {
            // Enters search mode and always starts at page 0, which is also the only call that
            // recomputes pageCounts and the page list.
            IsSearchFromButton = true;
            
            Panel_Search_OK.BorderStyle = BorderStyle.None;
            //搜索逻辑 首先判断在大类下的搜索 然后判断搜索条件 筛选条件只改变大类的条件 搜索关键字分全部搜索和大类搜索
            CurrentPage = 0;
            m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                
           set_web_addControl(m_ForSeachCurrent_Result);
            //搜索结果放到展示空间中
        }

        public DataTable BtSearchEvent(int page)
        {
            DataTable dt = new DataTable();
            // A negative page, such as pageCounts - 1 when pageCounts is 0, returns an empty table
            // without querying.
            if (page < 0)
            {
                return dt;
            }
            
            string _strSql = "SELECT * FROM T_Controls WHERE ISDOWNOVER = 1";
            try
            {
                // The all-controls row restricts the search to any type that has a parent;
                // otherwise it restricts to the subtypes of the chosen top category. SelectedValue
                // is the ID column bound in LeftMenu_Initialize.
                if (cb_search_all.Text.Trim() != "所有控件")
                {
                    int TypeId = Shove._Convert.StrToInt(cb_search_all.SelectedValue.ToString(), -1);
                    _strSql += " AND TYPEID IN (SELECT [ID] FROM  T_CONTROLTYPES WHERE PARENTID= " + TypeId + ")";
                }
                else
                {
                    _strSql += " AND TYPEID IN (SELECT [ID] FROM T_CONTROLTYPES WHERE PARENTID != -1)";
                }
 
                // Filter index: 1 searches keywords, 2 the name, 3 an exact UnifyId (text that
                // does not parse becomes -1), and anything else keywords or name. Single quotes
                // are doubled before the text goes inside the LIKE literal.
                if (cbselect.SelectedIndex == 1)
                {
                    _strSql += " AND KEYWORDS LIKE '%" + tb_search_key.Text.Trim().Replace("'", "''") + "%'";
                }
                else if (cbselect.SelectedIndex == 2)
                {
                    _strSql += " AND NAME LIKE '%" + tb_search_key.Text.Trim().Replace("'", "''") + "%'";
                }
                else if (cbselect.SelectedIndex == 3)
                {
                    _strSql = _strSql + " and UnifyId = " + Shove._Convert.StrToInt(tb_search_key.Text.Trim(), -1) + "  ";
                }
                else
                {
                    _strSql += " AND (KEYWORDS LIKE '%" + tb_search_key.Text.Trim().Replace("'", "''") + "%' OR NAME LIKE '%" + tb_search_key.Text.Trim().Replace("'", "''") + "%')";
                }

                // Only page 0 runs the unlimited query to recount: 30 matches give 2 + 1 = 3
                // pages. With no match, pageCounts and the page list stay as the previous listing
                // left them.
                if (page == 0)
                {
                    DataTable dttotal = SQLiteHelper.GetDataTable(_strSql);
                    if (dttotal != null && dttotal.Rows.Count > 0)
                    {
                        int total = dttotal.Rows.Count;
                        pageCounts = total / 12;
                        if (total % 12 > 0)
                        {
                            pageCounts++;
                        }
                        //初始化页数
                        DataTable dtPages = new DataTable();
                        dtPages.Columns.Add("ID");
                        dtPages.Columns.Add("NAME");
                        for (int i = 0; i < pageCounts; i++)
                        {
                            DataRow dr = dtPages.NewRow();
                            dr["ID"] = i.ToString();
                            dr["NAME"] = "第 " + i.ToString() + " 页";
                            dtPages.Rows.Add(dr);
                        }

                        //绑定页数
                        cbPages.DisplayMember = "NAME";
                        cbPages.ValueMember = "ID";
                        cbPages.DataSource = dtPages;
                    }

                }
                // The offset is page*12 rows, so page 1 starts at row 12.
                _strSql += " LIMIT " + page * 12 + ",12 ";
                dt = SQLiteHelper.GetDataTable(_strSql);
                
            }
            catch (Exception ex)
            {
                // On error the message is shown and the empty table is returned, which
                // set_web_addControl treats as nothing to show.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                
            }
            return dt;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Goes to the page chosen in cbPages. Its value is the page number as text, and 0
                // is used if it does not parse.
                if (cbPages.SelectedIndex > -1)
                {
                    Cursor = Cursors.Default;
                    int selectedpage = 0;
                    int.TryParse(cbPages.SelectedValue.ToString(), out selectedpage);
                    CurrentPage = selectedpage;
                    if (IsSearchFromButton)
                    {
                        m_ForSeachCurrent_Result = BtSearchEvent(selectedpage);
                        set_web_addControl(m_ForSeachCurrent_Result);
                    }
                    else
                    {
                        CreateControls(ControlID, null, selectedpage);
                    }
                }
                // Keeps the drop-down in step with CurrentPage; any exception from the page load
                // or from this assignment ends with placeholder text in the combo.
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
                // Page 0, through the same branch as the other paging links: repeat the search or
                // reload the subcategory.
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

        private void lnkPrev_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CurrentPage = CurrentPage - 1;
                // Clamped at 0, so on the first page the same page is loaded again.
                if (CurrentPage < 0) CurrentPage = 0;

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
                CurrentPage = CurrentPage + 1;
                // Clamped at the last page; with pageCounts 0 this gives -1.
                if (CurrentPage > pageCounts - 1) CurrentPage = pageCounts - 1;

                if (IsSearchFromButton)
                {
                    m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                    // An empty search page returns before redrawing, so the old tiles and the
                    // combo selection stay.
                    if (m_ForSeachCurrent_Result.Rows.Count <= 0) return;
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
                // The last page index; -1 when no pages exist, which BtSearchEvent answers with an
                // empty table.
                CurrentPage = pageCounts - 1;

                if (IsSearchFromButton)
                {
                    m_ForSeachCurrent_Result = BtSearchEvent(CurrentPage);
                    if (m_ForSeachCurrent_Result.Rows.Count <= 0) return;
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
            Cursor = Cursors.Default;
        }

        private void Panel_Web_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void panelChangePage_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void shoveButton1_HandleClick_1(object sender, LeftButtonEventArgs e)
        {
            // Nothing happens unless the designer reports that its current page is editable.
            if (!FrmDesigner.mInitialize.IsPageCanEdit()) return;

            // Selection look: this button blue (lan_1), the other three grey (hui_1).
            shoveButton1.IsSelected = true;
            shoveButton1.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            shoveButton2.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton3.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton4.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            // ControlName stays empty until a tile has been clicked.
            if (ControlName == "") return;

            // When the source label holds the literal checked here, only a chain of message boxes
            // is shown and nothing is inserted or downloaded.
            if (lfrom.Text.Trim() == "犀牛云")
            {
                DialogResult dr = MessageBox.Show("是否下载此控件", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    DialogResult dr2 = MessageBox.Show("网络已连接!" + "\r\n" + "正在下载...", "现在连接中请稍候!", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                    if (dr2 == DialogResult.OK)
                    {
                        DialogResult dr2r = MessageBox.Show("网络连接失败", "连接超时", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                        if (dr2r == DialogResult.Retry)
                        {
                            MessageBox.Show("找不到目标地址", "连接失败", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        }
                    }
                }
            }
            else
            {
                // Template path: <base>Data\Templates\Controls\System\EIMS_C_<id>\EIMS_C_<id>.txt.
                string path = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\" + ControlNameId + ".txt";

                string controlHTML = FrmDesigner.mInitialize.ReadText(path);

                // An empty read offers to delete the catalog row whose UnifyId is the lno label's
                // value, and to remove the matching row from the current page table. Either answer
                // redraws the grid and returns.
                if (controlHTML == "")
                { 
                    try
                    { //提示删除
                    DialogResult dr = MessageBox.Show("该控件内容为空!是否从库中删除?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (dr == DialogResult.Yes)
                    {
                        //从数据库中删除该控件
                        int cid = Shove._Convert.StrToInt(lno.Text, -1);
                        //从数据库删除数据
                        SQLiteHelper.ExecuteNonQuery("DELETE FROM T_CONTROLS WHERE UNIFYID = " + cid);

                        //否则面板中的数据也要删除
                        for (int i = 0; i < m_ForSeachCurrent_Result.Rows.Count; i++)
                        {
                            if (m_ForSeachCurrent_Result.Rows[i]["UnifyId"].ToString() == cid.ToString())
                            {
                                m_ForSeachCurrent_Result.Rows.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    //再重新加载该面板上的数据
                    set_web_addControl(m_ForSeachCurrent_Result);
                    return;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                        return;
                    }
                    finally
                    {
                        
                    }
                }

                string tempID = "";
                // Template ids are rewritten against the current page, the HTML is inserted, and
                // then the control's Images, Css and Js folders are set up with the same id pair.
                // The order matters because tempID exists only after the replacement.
                ReplaceControlHTML(ref controlHTML, sysControlID, ref tempID);
                FrmDesigner.mInitialize.InsertTextAndHTML(controlHTML);

                string imgFolder = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Images";
                string cssFolder = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Css";
                string jsFolder = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Js";
               
                FrmDesigner.mInitialize.Controls_Js_Initialize(imgFolder, cssFolder, jsFolder, sysControlID, tempID);

                // Gives focus back to the designer's browser after the insert.
                FrmDesigner.mInitialize.GetCurrentWebBrowser().Focus();

                //记录此临时控件的插入次数
                    if (SQLiteHelper.ExecuteNonQuery("update T_Controls set [TempUseCount] = [TempUseCount] + 1 where [UnifyId] = " + sysControlID))
                    {
                        // Reached only when the TempUseCount increment succeeded.
                        AppConfig.Initialize_Control_Version();
                    }

                
                // The store closes after a successful insert.
                Close();

            }
        }

       
        private void shoveButton2_HandleClick(object sender, LeftButtonEventArgs e)
        {
            // Only changes which action button looks selected.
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
            shoveButton3.BackgroundImage = SolteVex.Properties.Resources.lan_1;
            shoveButton2.BackgroundImage = SolteVex.Properties.Resources.hui_1;
            shoveButton1.BackgroundImage = SolteVex.Properties.Resources.hui_1;
        }
        /// <summary>
        /// Cancel marks the use button as selected and puts the grid and pager back in front of the
        /// detail panel.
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

        //单击控件 显示该控件的详细信息
        void cv_HandleClick(object sender, ControlViewEventAreg e)
        {
            // Reloads the full row by Id rather than reading the page table.
            DataTable dt = SQLiteHelper.GetDataTable("SELECT * FROM  t_controls WHERE ID=" + e.ControlView.ControlID);


            if (dt != null && dt.Rows.Count > 0)
            {
                ControlName = dt.Rows[0]["Name"].ToString();
                // UnifyId, not Id, names the folder and is what the use button inserts.
                sysControlID = dt.Rows[0]["UnifyId"].ToString().Trim();//备份关键标识字段
                ControlNameId = "EIMS_C_" + sysControlID;//文件夹名称标识
                // Array layout read by SetLabel: 0 TypeId, 1 Developer, 2 isFree, 3 Name, 4
                // CreateTime, 5 Keywords, 6 UnifyId, 7 IsDownOver, 8 CreaterID, 9 Introduce, 10
                // Help, 11 ClientVersion, 12 ServerVersion.
                string[] paras = new string[] { dt.Rows[0]["TypeId"].ToString(), dt.Rows[0]["Developer"].ToString(), dt.Rows[0]["isFree"].ToString(), ControlName, dt.Rows[0]["CreateTime"].ToString(), dt.Rows[0]["Keywords"].ToString(), dt.Rows[0]["UnifyId"].ToString(), dt.Rows[0]["IsDownOver"].ToString(), dt.Rows[0]["CreaterID"].ToString(), dt.Rows[0]["Introduce"].ToString(), dt.Rows[0]["Help"].ToString(), dt.Rows[0]["ClientVersion"].ToString(), dt.Rows[0]["ServerVersion"].ToString() };

                bool isDown = dt.Rows[0]["IsDownOver"] == null ? true : false;
                if (isDown)
                {
                    if (Convert.ToBoolean(dt.Rows[0]["IsDownOver"].ToString()))
                    {
                        paras[7] = "本地";
                    }
                    else
                    {
                        paras[7] = "犀牛云";
                    }
                }

                // isFree text "true", in any letter case, becomes the free caption; anything else
                // becomes the paid caption.
                if (paras[2].ToLower() == "true") paras[2] = "免费控件"; else paras[2] = "有偿使用";
                        
                SetLabel(paras);
            }


            // The detail panel fills the area and is raised above the grid; shoveButton4 reverses
            // this.
            panelChangePage.Dock = DockStyle.None;
            ShowControlInformation.Dock = DockStyle.Fill;
            ShowControlInformation.BringToFront();
        }

        //设置面板的 基本属性值
        void SetLabel(string[] para)
        {
            try
            {
                if (para == null) return;
                // The category text is Parent->Child: the type row gives its own name and
                // ParentId, and a second lookup gives the parent's name.
                int cid = Shove._Convert.StrToInt(para[0], -1);//标识编号
                //根据控件类别 显示类标
                DataTable typedt = SQLiteHelper.GetDataTable("SELECT [PARENTID],[NAME] FROM T_CONTROLTYPES WHERE ID=" + cid);

                string level = "";
                if (typedt != null && typedt.Rows.Count > 0)
                {
                    level = typedt.Rows[0][1].ToString();
                    int cid2 = Shove._Convert.StrToInt(typedt.Rows[0][0].ToString(), -2); //标识编号
                    //根据控件类别 显示类标
                    DataTable typedt2 = SQLiteHelper.GetDataTable("SELECT [PARENTID],[NAME] FROM T_CONTROLTYPES WHERE ID=" + cid2);
                    level = typedt2.Rows[0][1].ToString() + "->" + level;
                }

                // Long values are cut to 13 characters plus an ellipsis: "Navigation->Menus" shows
                // as "Navigation->M...".
                lleve.Text = (level.Length > 13) ? level.Substring(0, 13) + "..." : level;
                ltest.Text = para[1];
                lfree.Text = para[2];
                lname.Text = (para[3].Length > 13) ? para[3].Substring(0, 13) + "..." : para[3];
                // Shows the local version alone when it equals the server version, otherwise
                // followed by the not-latest note.
                ltime.Text = (para[11] == para[12]) ? para[11] : para[11] + "  (当前不是最新版本)";
                lServerTime.Text = para[12];
                lkey.Text = para[5];
                lno.Text = para[6];
                // lfrom receives para[1], like ltest; the use button's source check reads this
                // label.
                lfrom.Text = para[1];
                luser.Text = para[8];
                // Both paths are stored for set_img_Click; only the small image is loaded now, and
                // the built-in picture is used if it is missing.
                imgsmall = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Small.jpg";
                imgbig = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Controls\\System\\" + ControlNameId + "\\Big.jpg";
                if (File.Exists(imgsmall))
                    set_img.BackgroundImage = Image.FromFile(imgsmall);
                else set_img.BackgroundImage = SolteVex.Properties.Resources.pic1;

                // Eight leading spaces act as an indent for the description and help text.
                set_detail.Text = "        " + para[9];
                set_help.Text = "        " + para[10];
            }
            catch (Exception ex)
            {
                // Any error, for example a type row whose parent id has no row, is shown and
                // leaves the labels partly updated.
                MessageBox.Show(ex.ToString());
            }
        }

        

        private void button7_Click(object sender, EventArgs e)
        {
            // Same enlarge steps as set_img_Click, but without swapping the image or setting
            // imgIsBrowser.
            this.Controls.Add(set_img);
            this.WindowState = FormWindowState.Maximized;
            set_img.Location = new Point(0,0);
            set_img.Size = new Size(this.Width,this.Height);
            set_img.BringToFront();
        }

        private void set_img_Click(object sender, EventArgs e)
        {
            // Alternates between two views. One click moves set_img onto the form, maximizes the
            // window and stretches the picture over the client area with Big.jpg. The next click
            // puts Small.jpg back, returns set_img to panel12 at (51, 0) in 414×254 and restores
            // Normal. A missing image file keeps the current picture.
            if (imgIsBrowser)//true为浏览大图 而set_img里放到是小图
            {
                imgIsBrowser = false;

                if (File.Exists(imgsmall))
                {
                    Image img = Image.FromFile(imgsmall);
                    set_img.BackgroundImage = img;
                }
                this.panel12.Controls.Add(set_img);
                this.WindowState = FormWindowState.Normal;
                set_img.Size = new Size(414,254);
                set_img.Location = new Point(51,0);
            }
            else
            {
                imgIsBrowser = true;

                if (File.Exists(imgbig))
                {
                    Image img = Image.FromFile(imgbig);
                    set_img.BackgroundImage = img;
                }
                this.Controls.Add(set_img);
                this.WindowState = FormWindowState.Maximized;
                set_img.Location = new Point(0, 0);
                set_img.Size = new Size(this.Width, this.Height);
                set_img.BringToFront();
            }
        }

        #region 窗体拖动实现
        private void size_left_MouseDown(object sender, MouseEventArgs e)
        {
            // Each edge strip sends its letter while the left button is down;
            // FrmDesigner.senderAPI carries out the resize.
            if (e.Button == MouseButtons.Left) sendAPI(this.Handle, "L");
        }
        private void size_r_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) sendAPI(this.Handle, "R");
        }
        private void size_t_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) sendAPI(this.Handle, "T");
        }
        private void size_b_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) sendAPI(this.Handle, "B");
        }
        #endregion

        /// <summary>
        /// 控件升级方法
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e"></param>
        private void linkupdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Three links share this handler and are told apart by Tag: "2" rescans local folders,
            // "0" downloads missing controls, "1" compares versions with the server.
            LinkLabel ll = sender as LinkLabel;

            try
            {
                //如果tag = 2 那么显示现在本地的控件
                if (ll.Tag.ToString() == "2")
                {
                    // Tag 2 marks every valid local folder as downloaded and rebuilds the menu and
                    // counts. The return still runs the finally, which acts only for Tag 0.
                    Initialize_Controls();

                    Initialize_Form();
                    return;
                }
                //控件清理 
                set_web.Controls.Clear();
                try
                {
                    //先清除临时目录，不安全
                    string TempDir = System.Environment.GetEnvironmentVariable("temp") + "\\Eims3Controls";
                    // Tags 0 and 1 reset %temp%\Eims3Controls: delete it recursively, wait 100 ms,
                    // create it empty. Any failure shows the in-use message and returns, but for
                    // Tag 0 the finally still unpacks whatever is already in the archive folder.
                    TempDir = Path.GetFullPath(TempDir);
                    if (Directory.Exists(TempDir)) Directory.Delete(TempDir, true);
                    Thread.Sleep(100);

                    //再生成临时目录
                    Directory.CreateDirectory(TempDir);
                }
                catch
                {
                    MessageBox.Show("需要升级的文件被占用!");
                    return;
                }

                //如果tag = 0 那么下载未下载的控件
                if (ll.Tag.ToString() == "0")
                {
                    // Every row not yet downloaded is fetched, each with its own FTP host, path,
                    // port (21 when it does not parse), user and password.
                    DataTable dt_controls = SQLiteHelper.GetDataTable("SELECT * FROM T_CONTROLS WHERE ISDOWNOVER = 0");

                    if (dt_controls != null && dt_controls.Rows.Count > 0)
                    {
                        Shove_ProState sp = new Shove_ProState();
                        sp.Size = new Size(360, 25);
                        sp.GoWidth = 0;

                        //进度条的宽度
                        int count = dt_controls.Rows.Count;
                        // Progress step per control is rows/360 by integer division, or 360 when
                        // that is 0. With 100 rows each step is 360, so the bar is full after the
                        // first row; with 720 rows each step is 2.
                        count = count / 360;
                        if (count <= 0) count = 360;
                        set_web.Controls.Clear();
                        set_web.Controls.Add(sp);
                        foreach (DataRow dr in dt_controls.Rows)
                        {
                            int unifyid = Shove._Convert.StrToInt(dr["UnifyId"].ToString(), -1);
                            string ftpip = dr["FtpIp"].ToString();

                            string ftppath = dr["FtpPath"].ToString();
                            int ftpport = Shove._Convert.StrToInt(dr["FtpPort"].ToString(), 21);
                            string username = dr["FtpUserName"].ToString();
                            string password = dr["FtpPassword"].ToString();

                            FtpInfo ftpClass = new FtpInfo(ftpip, ftppath, ftpport, username, password, unifyid);
                            // Each download asks for EIMS_C_<UnifyId>.rar; the bar advances once
                            // per row.
                            ftpClass.Start("EIMS_C_" + unifyid.ToString() + ".rar");

                            sp.GoWidth = sp.GoWidth + count;
                        }

                        // The finish button's caption is what sbok_HandleClick tests before
                        // rescanning.
                        ShoveButton sbok = new ShoveButton();
                        sbok.Text = "更新结束";
                        sbok.Width = 103;
                        sbok.ShoeButtonTextAlign = ContentAlignment.MiddleCenter;
                        sbok.BackgroundImage = Properties.Resources.lan_0;

                        sbok.BackImage = Properties.Resources.lan_0;
                        sbok.HoverImage = Properties.Resources.lv_2;
                        sbok.Location = new Point(sp.Location.X + sp.Width / 2, sp.Location.Y + 50);
                        sbok.HandleClick +=new EventHandler<LeftButtonEventArgs>(sbok_HandleClick);

                        set_web.Controls.Add(sbok);
                    }
                    else
                    {
                        // With no pending rows, a close button is added; its caption makes
                        // sbok_HandleClick only clear the area.
                        ShoveButton sb = new ShoveButton();
                        sb.Tag = "close";
                        sb.Text = "没有可用的更新   [关闭]";
                        sb.Width = 103;
                        sb.ShoeButtonTextAlign = ContentAlignment.MiddleCenter;
                        sb.BackgroundImage = Properties.Resources.lan_0;

                        sb.BackImage = Properties.Resources.lan_0;
                        sb.HoverImage = Properties.Resources.lv_2;
                        sb.Location = new Point(20, 10);
                        sb.HandleClick +=new EventHandler<LeftButtonEventArgs>(sbok_HandleClick);
                        set_web.Controls.Add(sb);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(),"更新失败");
            }
            finally
            {
                // Unpacking for Tag 0 runs here even after an exception.
                if(ll.Tag.ToString()=="0")
                   ControlUnZip(true);
            }
            //如果Tag==1 那么检查远程版本
            if (ll.Tag.ToString() == "1")
            {
                // Tag 1 hands this form to the version check after the temp folder reset.
                ControlMethod.ComparisonVersion(this);
            }
        }

        void sbok_HandleClick(object sender, LeftButtonEventArgs e)
        {
            // Clears the progress area; only the finish caption leads to a rescan and a full
            // rebuild.
            set_web.Controls.Clear();
            ShoveButton sb = (ShoveButton)sender;
            if (sb != null)
            {
                if (sb.Text.Trim() == "更新结束")
                {
                    Initialize_Controls();

                    Initialize_Form();
                }
            }
        }

        
        /// <summary>
        /// 解压从ftp 下载的文件到本地目录
        /// </summary>
        public void ControlUnZip(bool isDown)
        {
            // Each file in the archive folder is handled on its own; a failure shows a message and
            // continues with the next file.
            string FtpDown_DirPath = AppConfig.App_System_Control_Zipfile_Path;

            string FtpDown_NextPath = AppConfig.App_System_Control_Path;

            if (Directory.Exists(FtpDown_DirPath))
            {
                DirectoryInfo foldersToZip = new DirectoryInfo(FtpDown_DirPath);

                FileInfo[] filestoZip = foldersToZip.GetFiles();

                foreach (FileInfo foldertoZip in filestoZip)
                {
                    // Name without extension, for example EIMS_C_42 from EIMS_C_42.rar.
                    string ThisFileName = Path.GetFileNameWithoutExtension(foldertoZip.FullName);

                    try
                    {
                        //B-检查目标目录是否存在
                        string TargetFile = AppConfig.App_System_Control_Path + ThisFileName;

                        if (ThisFileName.Length > 0)
                        {
                            if (Directory.Exists(TargetFile))
                            {
                                // The existing control folder is deleted with its contents and
                                // recreated empty, so no files from the previous version remain.
                                Directory.Delete(TargetFile, true);
                                
                            }
                        }

                        if (!Directory.Exists(TargetFile))
                        {
                            Directory.CreateDirectory(TargetFile);
                        }
                      

                    }
                    catch
                    {
                        MessageBox.Show("本机旧版本 " + ThisFileName + "控件删除失败！正在进行替换操作。");
                        continue;
                    }
                    // Extraction targets the control root, not the folder just recreated.
                    try
                    {
                        //F-在目标目录中释放文件
                        UnZipClass.UnZip(foldertoZip.FullName, FtpDown_NextPath, "");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("更新控件 '" + ThisFileName + "' 失败,请确认文件未被占用");
                        continue;
                    }
                    try
                    {
                        // The id is the text after the last underscore: EIMS_C_42 gives 42, and a
                        // name that does not parse gives -1 and is skipped. On success the row is
                        // marked downloaded and its client version set to the server version,
                        // which clears its new marker the next time GetAllNewControl runs.
                        int ServerControlID = Shove._Convert.StrToInt(ThisFileName.Substring(ThisFileName.LastIndexOf('_') + 1), -1);
                        if (ServerControlID == -1)
                        {
                            MessageBox.Show("出现无效的控件ID");
                            continue;
                        }
                        //更新数据库 安装控件的结果
                        SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1,[CLIENTVERSION] = [SERVERVERSION] WHERE UNIFYID = " + ServerControlID);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("提交控件 " + ThisFileName + " 升级结果 失败");
                    }
                }
            }
        }
        private void UpSqLite(string p, bool isDown, bool isFile)
        {
            // Does nothing while AppConfig reports a download error. For each .rar in p, the name
            // before the first dot goes through get_control_id; isDown marks the row downloaded,
            // otherwise its client version is set to the server one.
            if (AppConfig.App_System_Control_IsDown_Error) return;

            DirectoryInfo folders = new DirectoryInfo(p);
            if (folders.Exists)
            {
                //目录下的子目录
                FileInfo[] folds = folders.GetFiles("*.rar");
                foreach (FileInfo fold in folds)
                {
                    string richfileName = fold.Name;
                    if (richfileName == null)
                    {
                        continue;
                    }
                    // Text before the first dot: EIMS_C_7.rar gives EIMS_C_7.
                    string fileName = fold.Name.ToString().Substring(0, fold.Name.IndexOf('.'));
                    int ID = get_control_id(fileName);

                    if (ID == -1)
                    {
                        continue;
                    }
                    if (isDown)
                    {
                        SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1 WHERE UNIFYID = " + ID);
                    }
                    else
                    {
                        SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [CLIENTVERSION] = [SERVERVERSION] WHERE UNIFYID = " + ID);
                    }
                }
            }
        }
        /// <summary>
        /// 更新数据库信息
        /// </summary>
        /// <param name="p">路径</param>
        private void UpSqLite(string p,bool isDown)
        {
            // Same updates, keyed by subfolder names instead of archive files; p must exist, since
            // GetDirectories is called without a check.
            if (AppConfig.App_System_Control_IsDown_Error) return;
            
            DirectoryInfo folders = new DirectoryInfo(p);
            
            //目录下的子目录
            DirectoryInfo[] folds = folders.GetDirectories();

            foreach (DirectoryInfo fold in folds)
            {
                string fileName = fold.Name;

                int ID = get_control_id(fileName);

                if (ID == -1)
                {
                    continue;
                }
                if (isDown)
                {
                    SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [ISDOWNOVER] = 1 WHERE UNIFYID = " + ID);
                }
                else
                {
                    SQLiteHelper.ExecuteNonQuery("UPDATE T_CONTROLS SET [CLIENTVERSION] = [SERVERVERSION] WHERE UNIFYID = " + ID);
                }
            }
        }

        /// <summary>
        /// 获取控件编号
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private int get_control_id(string fileName)
        {
            // Skips the first seven characters, the length of the EIMS_C_ prefix: EIMS_C_123 gives
            // 123. Seven characters or fewer, or a non-numeric rest, give -1.
            if (fileName != null && fileName.Length > 7)
            {
                return Shove._Convert.StrToInt(fileName.Substring(7), -1);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 初始化所有
        /// </summary>

        public void GetAllNewControl()
        {
            // htNewControls is recreated on each call. The two type tables are recreated only when
            // at least one control's versions differ, and otherwise keep their earlier contents.
            htNewControls = new Hashtable();
            DataTable dtNewControl = SQLiteHelper.GetDataTable("SELECT Id,TypeId FROM  t_controls where ServerVersion!=ClientVersion");
            StringBuilder sb=new StringBuilder();
            if (dtNewControl != null && dtNewControl.Rows.Count > 0)
            {
                for (int i = 0; i < dtNewControl.Rows.Count; i++)
                {
                    DataRow dr = dtNewControl.Rows[i];
                    htNewControls.Add(dr["Id"].ToString(),true);
                    // TypeIds are joined with commas: rows with types 5, 5 and 7 give "5,5,7,",
                    // and the trailing comma is removed for the IN list.
                    sb.Append(dr["TypeId"].ToString() + ",");
                    
                }
                sb.Remove(sb.Length - 1, 1);
            }
            if (sb.ToString() != "")
            {
                htNewSamllTypes = new Hashtable();
                htNewBigTypes = new Hashtable();

                // The IN query returns each type once, so adding its Id cannot repeat a key;
                // ParentIds can repeat, hence the Contains check.
                DataTable dtNewTypes = SQLiteHelper.GetDataTable("select Id,ParentId from T_ControlTypes where Id in (" + sb.ToString() + ")");

                if (dtNewTypes != null && dtNewTypes.Rows.Count > 0)
                {
                    for (int i = 0; i < dtNewTypes.Rows.Count; i++)
                    {
                        DataRow dr = dtNewTypes.Rows[i];
                        htNewSamllTypes.Add(dr["Id"].ToString(),true);
                        if (!htNewBigTypes.Contains(dr["ParentId"].ToString()))
                        {
                            htNewBigTypes.Add(dr["ParentId"].ToString(), true);
                        }
                    }
                }
            }
        }
 
        #region 递归文件夹复制
        /// <summary>
        /// Copies every file of the source into the destination, overwriting existing files, and
        /// with copySubDirs recurses into each subfolder under the same name. The subfolder list is
        /// read before the existence check.
        /// </summary>
        internal static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            //如果原文件不存在
            if (!dir.Exists)
            {
                MessageBox.Show("路径不存在");
                return;
            }

            // 如果目标目录不存在就创建
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // 复制目录中的文件
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            //递归复制子文件夹
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        #endregion
        /// <summary>
        /// Deletes files named exactly Thumbs.db in every folder below path, but not in path
        /// itself: each level checks its direct subfolders' files and then recurses into them.
        /// DoEvents keeps the window responsive during long scans.
        /// </summary>
        public void DelDirs(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] f = dir.GetFiles();
            
            
            for (int j = 0; j < dir.GetDirectories().Length; j++)
            {
                Application.DoEvents();
                string[] dirs = Directory.GetFiles(dir.GetDirectories()[j].FullName);
                foreach (string dirfile in dirs)
                {
                    if (Path.GetFileName(dirfile) == "Thumbs.db")
                    {
                        File.Delete(dirfile);
                    }
                }
                DelDirs(dir.GetDirectories()[j].FullName);
            }
        }
    }
}
