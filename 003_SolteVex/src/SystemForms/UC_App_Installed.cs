/*
 * Lists the logged-in user's installed applications one page at a time in a DataGridView that
 * paints every data cell itself, and runs the actions shown in its last column. Each refresh goes
 * through BindMyAppList, which rebuilds the columns, lets RefReshAllUserList count all matches and
 * load the current page into dtAppList, then updates the page labels and the page drop-down. Mouse
 * moves report the pointer position to SiteOptionHelp. A click in the action column reads
 * SiteOptionHelp.GetOptionItem back to open details, unsubscribe through a remote request followed
 * by a local delete, or flip the desk visibility flag in the local SQLite tables.
 */
using SolteVex.MessageClient;
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using EimsNet;
using SolteVex.Properties;
using System.Windows.Forms;
using Shove;

namespace SolteVex.SystemForms
{
    public partial class UC_App_Installed : UserControl
    {
        #region 成员变量

        /// <summary>
        /// Shop window that hosts this list. It is asked to replay the desk after an unsubscribe or
        /// visibility change, to recount and reload its installed items after an unsubscribe, and
        /// DetailItem hands it the detail item.
        /// </summary>
        private FrmDeskAppShop _frmDeskAppShop = null;

        /// <summary>
        /// Type filter used by both list queries. The values -11 and -10 make RefReshAllUserList
        /// discard the fetched page and build its rows itself.
        /// </summary>
        private long m_appTypeId = -1;

        /// <summary>
        /// State of the row last clicked in the action column, filled by CellClick before it
        /// dispatches. DeleteItem, Do and DetailItem take their ids and name from here rather than
        /// from parameters.
        /// </summary>
        private long currentOptionAppinstanceId = FrmDeskAppShop.app_error_id;
        private long currentOptionAppInstallId = FrmDeskAppShop.app_error_id;
        private long currentOptionAppTypeId = FrmDeskAppShop.app_error_id;
        private string currentOptionAppName = "";


        /// <summary>
        /// Public copies of the constructor arguments. select_for_search is also the keyword both
        /// GetInstalledApp calls filter by.
        /// </summary>
        public long type_id_for_search = -1;
        public string select_for_search = "";

        /// <summary>
        /// Paging state. m_currentPage is the zero-based page on screen, m_OncePageRowsCount is
        /// recomputed from the height, and the two totals are set by the count query in
        /// RefReshAllUserList.
        /// </summary>
        private int m_currentPage = 0;
        private int m_OncePageRowsCount = 7;
        private int m_AllPageCount = 0;
        private int m_AllRowsCount = 0;

        /// <summary>
        /// Constant handed to SiteOptionHelp.SetLocation on each mouse move over the grid.
        /// </summary>
        private int ImageType = 4;
        /// <summary>
        /// Per-cell scratch written by CellPainting. After painting they hold the ids and name of
        /// whichever cell was drawn last.
        /// </summary>
        private long runatAppId = FrmDeskAppShop.app_error_id;
        private long runatUnifyId = FrmDeskAppShop.app_error_id;
        private string appName = string.Empty;

        /// <summary>
        /// Current page table bound to the grid. Each refresh replaces it and adds the Index,
        /// IsFree and Price columns.
        /// </summary>
        private DataTable dtAppList;

        private delegate void MethodThread(long appTypeId);

        #endregion

        #region 初始化

        public UC_App_Installed(FrmDeskAppShop frm, long appTypeId ,string select_for_search)
        {
            // Creates the child controls from the designer, including the 848 by 438 size that the
            // rows-per-page formula reads next.
            InitializeComponent();
            type_id_for_search = appTypeId;
            // A keyword equal to the search box placeholder is stored as no keyword.
            this.select_for_search = select_for_search == "请输入关键词" ? "" : select_for_search;
            m_appTypeId = appTypeId;

            // Whole-number division of the height: the designer's 438 gives (438 - 59) / 62 = 6
            // rows. Heights under 121 give 0, which RefReshAllUserList turns into 1 before
            // dividing.
            m_OncePageRowsCount = (Height - 59) / 62;
            _frmDeskAppShop = frm;

            // These handlers are attached after InitializeComponent. The drop-down's
            // SelectionChangeCommitted and the grid's CellPainting are wired in the designer
            // instead.
            SizeChanged += UC_App_Installed_SizeChanged;
            dgv_App_Installed.MouseMove += dgv_App_Installed_MouseMove;
            dgv_App_Installed.CellClick += dgv_App_Installed_CellClick;

            // One handler serves the four paging labels and reads each label's Tag (first, last,
            // next, prev) to know which was clicked.
            lb_App_First.Click += pageChange;
            lb_App_Last.Click += pageChange;
            lb_App_Next.Click += pageChange;
            lb_App_Prev.Click += pageChange;

            // Shows page index 0, then sets the paging labels from the counts just loaded; the
            // designer creates those labels disabled.
            BindMyAppList(0);
            ChangePageCodeEnable();
        }

        #endregion

        #region 事件 事务

        private void UC_App_Installed_SizeChanged(object sender, EventArgs e)
        {
            // Recomputes the page size for the new height and reloads the page chosen in the
            // drop-down. A 500-pixel height gives (500 - 59) / 62 = 7 rows.
            m_OncePageRowsCount = (Height - 59) / 62;
            ChangePage();
        }

        /// <summary>
        /// Runs for SelectionChangeCommitted, which the ComboBox raises only on a user's choice, so
        /// BindMyAppList setting SelectedIndex does not trigger another reload.
        /// </summary>
        private void btnGo_Click(object sender, EventArgs e)
        {
            ChangePage();
        }

        private void ChangePage()
        {
            // After a refresh with no rows the drop-down has no items and no selection, so a
            // resize then leaves the grid as it is.
            if (comboBox_pageNumList.SelectedIndex < 0)   //表示空列表
            {
                return;
            }
            try
            {
                // Drop-down index and page index are both zero-based: item "2" sits at index 1 and
                // loads the second page.
                BindMyAppList(comboBox_pageNumList.SelectedIndex);
            }
            catch (Exception ex)
            {
                // A failing refresh is reported as the full exception text, and the paging labels
                // are still updated from whatever state the refresh reached.
                MessageBox.Show(ex.ToString());
            }
            ChangePageCodeEnable();
        }

        /// <summary>
        /// Reacts only to clicks in the 操作 column. The action comes from SiteOptionHelp, which
        /// holds what the last MouseMove reported; the click position itself is not passed to it.
        /// </summary>
        private void dgv_App_Installed_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgv_App_Installed.Columns[e.ColumnIndex].HeaderText.Trim() != "操作")
                return;

            #region 过滤标题行和分页栏的点击
            if (e.RowIndex == -1) return;
            #endregion

            #region 初始化

            // Ids come from the hidden UnifyId and application_id columns. A value that does not
            // parse becomes FrmDeskAppShop.app_error_id, and rows built for types -11 and -10 hold
            // UnifyId -1.
            currentOptionAppinstanceId = _Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["UnifyId"].Value.ToString(), FrmDeskAppShop.app_error_id);
            currentOptionAppInstallId = _Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["application_id"].Value.ToString(), FrmDeskAppShop.app_error_id);
            currentOptionAppTypeId = SolteVex.PublicClass.IsvClientFunction.GetAppTypeByAppId(currentOptionAppInstallId);
            // The application name is kept for the confirmation text DeleteItem shows.
            currentOptionAppName = dgv_App_Installed.Rows[e.RowIndex].Cells["site_alias"].Value.ToString();

            #endregion

            #region 应用层操作

            // 1 shows details, 2 unsubscribes and 3 toggles desk visibility. Other values pass
            // through the switch without effect.
            int t_o_flas = SiteOptionHelp.GetOptionItem;

            switch (t_o_flas)
            {
                case 1:        //详细信息

                    DetailItem();

                    break;

                // Both checks look up the application id in T_Applications. CellPainting draws the
                // disabled delete image for the same rows.
                case 2:        //退订

                    // 系统区应用和自动安装应用不能退阅

                    if (!LocalAppIsAutoInstall(currentOptionAppInstallId) && !LocalAppIsSystem(currentOptionAppInstallId))
                    {
                        // DeleteItem runs Do before it returns, so the local refresh, desk replay
                        // and list reload below see the answer to the unsubscribe request.
                        DeleteItem();

                        //退订一个应用，仅仅是执行了Sql 删除服务器上的数据，
                        //本地数据库和Ico仍在，需要加载这个动作。
                        RefreshAppIcoState();

                        // After the local state refresh, the shop window replays the current desk,
                        // recounts installed applications and reloads its installed list with -1.
                        _frmDeskAppShop.Frm_ApplicationDesk.ReplayThisDesk();

                        //绑定应用数量
                        _frmDeskAppShop.BindInstallCount();
                        //重新绑定已安装应用列表
                        _frmDeskAppShop.LoadAppInstalledItemList(-1);

                        Cursor = Cursors.Default;
                    }

                    break;

                case 3:      //显示或者隐藏

                    // Rows without an instance (UnifyId -1) toggle the T_Applications flag by
                    // application id with isSystem 1. Other rows toggle the t_sites and t_usesites
                    // flag by instance id with isSystem 0.
                    if (currentOptionAppinstanceId == -1)
                    {
                        ChangeLocalAppDisplay(currentOptionAppInstallId, 1);
                    }
                    else
                    {
                        ChangeLocalAppDisplay(currentOptionAppinstanceId, 0);
                    }

                    // The desk is replayed after the toggle; SetLocalAppIsShow or
                    // SetLocalAppIsHide has already reloaded this list.
                    _frmDeskAppShop.Frm_ApplicationDesk.ReplayThisDesk();

                    break;
            }

            #endregion
        }

        /// <summary>
        /// 刷新一个应用的本地状态信息，如果在远程退订一个应用时执行
        /// </summary>
        private void RefreshAppIcoState()
        {
            // A new AppInformation is created for this call and dropped afterwards; only the
            // effect of its Refresh is kept.
            AppInformation appInformation = new AppInformation();
            appInformation.Refresh();
        }

        /// <summary>
        /// 退订应用操作
        /// </summary>
        /// <param name="appTypeId"></param>
        private void Do(long appTypeId)
        {
            #region 退订Sql

            // SortedDictionary keeps the keys ordered, so BuildUrl receives them sorted by key
            // whatever the order of the Add calls below.
            System.Collections.Generic.SortedDictionary<string, string> sPara = new System.Collections.Generic.SortedDictionary<string, string>();
            sPara.Add("application_id", currentOptionAppInstallId.ToString());
            sPara.Add("instance_id", currentOptionAppinstanceId.ToString());

            //在退阅应用时，增加发送应用开发者Id和用户Id，用于将退阅信息发送到列表上去
            sPara.Add("create_id", SolteVex.PublicClass.IsvClientFunction.GetApplicationCreateId(currentOptionAppInstallId).ToString());
            // The owner id is looked up from the clicked row's instance id, and the creator id
            // from its application id.
            sPara.Add("owner_id", SolteVex.PublicClass.IsvClientFunction.GetInstallOwnerId(currentOptionAppinstanceId).ToString());
            sPara.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());

            sPara.Add("explain", "无");
            sPara.Add("ver", "1.0");
            sPara.Add("action", "803");
            // The request URL is built on PayConfig.IsvJumpPageUrl. GetURlHTML returns the reply
            // as a string before parsing starts.
            string strUrl = PaySubmit.BuildUrl(PayConfig.IsvJumpPageUrl, sPara);
            string sResult = FrmDeskSiteAdmin.GetURlHTML(strUrl);
            var XmlDocInstallResult = new System.Xml.XmlDocument();
            // A parse failure is swallowed. If the document then lacks the isv/head nodes, reading
            // isv/head/result throws on a null node and the catch below reports the failure.
            try
            {
                XmlDocInstallResult.LoadXml(sResult);
            }
            catch
            {
            }
            #endregion

            #region 退订结果
            if (XmlDocInstallResult == null)
            {
                var frmMsgBox = new ShoveMessageBox("应用退订失败！", "失败");
                frmMsgBox.ShowDialog();
            }
            else
            {
                try
                {
                    string s_Result = "";
                    string s_msgInfomation = "";

                    // The answer is the text of isv/head/result, and isv/head/description must
                    // also be present, or the catch runs.
                    s_Result = XmlDocInstallResult.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("result").InnerXml;
                    s_msgInfomation = XmlDocInstallResult.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("description").InnerXml;
                    // "-1" and "-2" end with a message and leave local data untouched. Every other
                    // result text leads to the local delete.
                    if (s_Result == "-1")
                    {
                        var frmMsgBox = new ShoveMessageBox("对不起, 安装文件数据丢失，请获取最新客户端或重装EIMS客户端", "失败");
                        frmMsgBox.ShowDialog();
                    }
                    else if (s_Result == "-2")
                    {
                        var frmMsgBox = new ShoveMessageBox("您当前的身份为应用使用权，无权限删除！", "失败");
                        frmMsgBox.ShowDialog();
                    }
                    else
                    {
                        bool DelOne = false; //是否成功地从usesites删除掉
                        bool DelTwo = false; //是否成功地从sites表删除掉

                        //检查本款应用是否只是当前用户的使用权，如果是删除usesites的记录(收信息安装后附带的使用权)
                        //如果不是就删除sites的记录(超级管理员自己安装的应用就在sites表上)
                        if (PublicClass.IsvClientFunction.ExistsAppUser(currentOptionAppInstallId, PublicValue.currentLoginedUser.ID))
                        {
                            // Each delete matches the instance id against unifyId and passes the
                            // current user's ID to SQLiteHelper. Its bool result is the only
                            // success signal.
                            DelOne = SQLiteHelper.ExecuteNonQuery("delete from t_usesites where unifyId = " + currentOptionAppinstanceId.ToString(), PublicValue.currentLoginedUser.ID);  
                        }
                        else
                        {   
                            DelTwo = SQLiteHelper.ExecuteNonQuery("delete from t_sites where unifyId = " + currentOptionAppinstanceId.ToString(), PublicValue.currentLoginedUser.ID);  
                        }


                        // At most one flag can be set, since only one delete runs. Both false
                        // means that delete reported failure.
                        if (!DelTwo && !DelOne)
                        {
                            var frmMsg = new ShoveMessageBox("本地数据退订失败！", "请重新登录");
                            frmMsg.ShowDialog();
                        }
                        else
                        {
                            var frmMsg = new ShoveMessageBox("退订成功", "操作结果");
                            frmMsg.ShowDialog();
                        }
                    }
                }
                catch
                {
                    // Any exception while reading the reply or deleting locally ends here with a
                    // generic failure message and no rethrow.
                    var frmMsgBox = new ShoveMessageBox("应用退订失败！", "失败");
                    frmMsgBox.ShowDialog();
                }
            }

            #endregion
            // Rebinds the same page after every outcome, so the grid reflects the local tables.
            BindMyAppList(m_currentPage);
        }


        /// <summary>
        /// Stops before any request for an account without a verified mobile number, showing the
        /// notice with Show rather than ShowDialog. Otherwise Do runs only on a Yes in the
        /// confirmation dialog.
        /// </summary>
        private void DeleteItem()
        {
            if (!PublicValue.currentLoginedUser.mobile_verified)
            {
                var frmMsgBox = new ShoveMessageBox("您的 犀牛云账号 未激活, 无法退订应用");
                frmMsgBox.Show();
                return;
            }

            var frmShoveMsgBox = new ShoveMessageBox(string.Format("请确定需要退订，名称是 {0} 的应用", currentOptionAppName), "系统提示", MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);

            if (frmShoveMsgBox.ShowDialog() == DialogResult.Yes)
            {
                // Do runs on the UI thread before DeleteItem returns, so the refresh steps that
                // follow DeleteItem in the CellClick handler see the result.
                Do(-1);
            }
        }

        private void DetailItem()
        {
            #region show app info in SiteBar

            // The detail item gets the instance id in its constructor and for the private check,
            // while Name and Tag take the form label_app_installed|<application id>. The shop
            // window then handles it as a click on that item, after is_view_detail_application is
            // set.
            var frm = new Sub_UC_App_List(currentOptionAppinstanceId);
            frm.IsPrivate = SolteVex.PublicClass.IsvClientFunction.CheckIsPrivateApp(currentOptionAppinstanceId);
            frm.Name = string.Format("label_app_installed|{0}", currentOptionAppInstallId);
            frm.Tag = string.Format("label_app_installed|{0}", currentOptionAppInstallId);
            _frmDeskAppShop.is_view_detail_application = true;
            _frmDeskAppShop.SubAppItemsClick(frm, new EventArgs());

            #endregion
        }

        private void dgv_App_Installed_MouseMove(object sender, MouseEventArgs e)
        {
            // HitTest gives -1 for column and row outside the cells. These indexes, the raw
            // pointer coordinates and ImageType go to SiteOptionHelp, whose GetOptionItem then
            // picks the cursor here and the action on the next click.
            DataGridView.HitTestInfo _hitTest = dgv_App_Installed.HitTest(e.X, e.Y);

            int x_index = _hitTest.ColumnX;
            int y_index = _hitTest.RowY;

            SiteOptionHelp.SetLocation(x_index, y_index, e.X, e.Y, ImageType);
            if (SiteOptionHelp.GetOptionItem > 0)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        public void pageChange(object sender, EventArgs e)
        {

            // A label with an unknown Tag changes no page but still refreshes the button states
            // below.
            switch (((Label)sender).Tag.ToString())
            {
                case "next":

                    // Next loads index m_currentPage + 1 only while it is at most m_AllPageCount -
                    // 1: index 1 of 3 pages moves to 2, and index 2 stays.
                    if (m_currentPage + 1 <= m_AllPageCount - 1)
                    {
                        BindMyAppList(m_currentPage + 1);
                    }
                    break;

                case "prev":

                    // Previous needs an index of at least 1.
                    if (m_currentPage >= 1)
                    {
                        BindMyAppList(m_currentPage - 1);
                    }
                    break;

                case "first":

                    BindMyAppList(0);
                    break;

                case "last":

                    // Last loads index m_AllPageCount - 1. ChangePageCodeEnable disables this
                    // label when the current page is already the last or no pages exist, and a
                    // disabled Label raises no Click.
                    BindMyAppList(m_AllPageCount - 1);
                    break;
            }

            ChangePageCodeEnable();
        }

        private void BindMyAppList(int pageNum)
        {
            // The columns are rebuilt on every bind, replacing the designer's set, so the names
            // CellPainting and CellClick look up refer to the columns defined in
            // InitGridViewColumn.
            InitGridViewColumn();
            // The drop-down is cleared before loading and refilled only for a non-empty page, so
            // it stays empty, with no selection, when nothing matches.
            comboBox_pageNumList.Items.Clear();

            // The new page index is stored before RefReshAllUserList runs, because that method
            // computes its query offset from m_currentPage.
            m_currentPage = pageNum;

            // First row number on the page: index 1 at 6 rows per page gives 1 * 6 + 1 = 7.
            int startId = m_currentPage * m_OncePageRowsCount + 1;

            if (!RefReshAllUserList(startId, m_appTypeId))
            {
                lb_UserList_Total.Text = "共0页 0条记录";
                lb_rows_count.Text = "0";
                dgv_App_Installed.DataSource = dtAppList;
                return;
            }

            // Binding happens before the empty check, so an empty page still replaces the previous
            // rows in the grid.
            dgv_App_Installed.DataSource = dtAppList;
            // The totals are reset to zero first and overwritten only when the page has rows.
            lb_UserList_Total.Text = "共0页 0条记录";
            lb_rows_count.Text = "0";

            if (dtAppList != null && dtAppList.Rows.Count > 0)
            {
                // lb_UserList_Total is hidden in the designer. The visible figure is
                // lb_rows_count, set to the page count between the 共 and 页 labels.
                lb_UserList_Total.Text = "共" + m_AllPageCount.ToString() + "页 " + m_AllRowsCount.ToString() + "条记录";
                lb_rows_count.Text = m_AllPageCount.ToString();
                // Items are the page numbers 1 to m_AllPageCount, so the item index equals the
                // page index.
                for (int i = 1; i <= m_AllPageCount; i++)
                {
                    comboBox_pageNumList.Items.Add(i.ToString());
                }

                // An index outside the item list throws. The exception is dropped, and the
                // drop-down keeps no selection.
                try
                {
                    comboBox_pageNumList.SelectedIndex = m_currentPage;
                }
                catch
                {
                }

                // Fits the grid to the page: 63 pixels per row, matching RowTemplate.Height from
                // InitGridViewColumn, plus the 25-pixel header height from the designer. 7 rows
                // give 7 * 63 + 25 = 466.
                dgv_App_Installed.Height = dgv_App_Installed.Rows.Count * 63 + 25;
            }
        }

        private bool RefReshAllUserList(int startId, long appTypeId)
        {
            //安装的应用总数统计
            DataTable dt = PublicClass.IsvClientFunction.GetInstalledApp(PublicValue.currentLoginedUser.ID, false, true, false, appTypeId, select_for_search);
            // The first GetInstalledApp call returns every match and is used only for counting. If
            // it returns null, the previous totals stay.
            if (dt != null)
            {
                if (m_OncePageRowsCount < 1)
                {
                    m_OncePageRowsCount = 1;
                }
                m_AllRowsCount = dt.Rows.Count;
                // Pages are the row count divided by the page size, rounded up. 20 rows at 7 per
                // page give 20 / 7 = 2 with remainder 6, so 3 pages.
                m_AllPageCount = m_AllRowsCount / m_OncePageRowsCount;

                if (m_AllRowsCount % m_OncePageRowsCount > 0)
                {
                    m_AllPageCount++;
                }
            }

            // The second call loads just the current page. It starts at m_currentPage *
            // m_OncePageRowsCount with the page size as count, so index 2 at 7 per page starts at
            // 14.
            dtAppList = PublicClass.IsvClientFunction.GetInstalledApp(PublicValue.currentLoginedUser.ID, m_currentPage * m_OncePageRowsCount, m_OncePageRowsCount, false, appTypeId, select_for_search);
            // A null page still reports success. BindMyAppList then binds null and shows zero
            // pages and records.
            if (dtAppList == null) return true;

            #region 系统级的应用
            // For -11 the page is cleared and rebuilt from GetApplications, one row per
            // application, with UnifyId -1, OwnerId 10000 and is_system 1. The page count is fixed
            // at 1, while m_AllRowsCount keeps the earlier count.
            if (appTypeId == -11)
            {
                #region 系统级的应用
                m_AllPageCount = 1;
                // Clear removes the rows but keeps the columns that NewRow below needs. The
                // returned table must include every column assigned, is_system included, or the
                // indexer throws.
                dtAppList.Clear();
                DataRow dr = null;
                DataTable d_APPs = PublicClass.IsvClientFunction.GetApplications(PublicClass.IsvClientFunction.GetAppType.正常, true, false, appTypeId, null);
                if (d_APPs != null)
                {
                    foreach (DataRow appRow in d_APPs.Rows)
                    {
                        dr = dtAppList.NewRow();
                        dr["site_alias"] = appRow["name"];
                        dr["UnifyId"] = "-1";
                        dr["OwnerId"] = "10000";
                        dr["CreateDate"] = appRow["DateTime"];
                        dr["application_id"] = appRow["Id"];
                        dr["is_system"] = "1";
                        dtAppList.Rows.Add(dr);
                    }
                }
                #endregion
            }
            #endregion
            #region 自动化安装
            else if (appTypeId == -10)
            {
                #region 自动化安装应用
                // For -10 the page is rebuilt the same way from a local SQLite query, without
                // changing m_AllPageCount.
                dtAppList.Clear();
                DataRow dr = null;
                string sql = string.Format("{0}{1}", "", "");
                DataTable d_APPs = SQLiteHelper.GetDataTable(sql);
                foreach (DataRow appRow in d_APPs.Rows)
                {
                    dr = dtAppList.NewRow();
                    dr["site_alias"] = appRow["name"];
                    dr["UnifyId"] = "-1";
                    dr["OwnerId"] = "10000";
                    dr["CreateDate"] = appRow["DateTime"];
                    dr["application_id"] = appRow["Id"];
                    dr["is_system"] = "1";
                    dtAppList.Rows.Add(dr);
                }
                #endregion
            }
            #endregion


            #region 序号、免费、价格
            // The derived columns are added once the rows are final. Index is typed long so
            // CellPainting can unbox it, and IsFree and Price are created as strings.
            dtAppList.Columns.Add("Index", typeof(long));
            dtAppList.Columns.Add("IsFree");//收费方式
            dtAppList.Columns.Add("Price");//价格
            if (dtAppList != null && dtAppList.Rows.Count > 0)
            {
                int i = startId;
                foreach (DataRow dr in dtAppList.Rows)
                {
                    // Numbers continue from startId across pages, so the first row of index 1 at 7
                    // per page is 8.
                    dr["Index"] = i++;
                    // Both price lookups match T_Applications.UnifyId against this row's
                    // application id, with FrmDeskAppShop.app_error_id for an id that does not
                    // parse.
                    long l_appinstall_id = _Convert.StrToLong(dr["application_id"].ToString(), FrmDeskAppShop.app_error_id);

                    #region 本地数据库操作
                    string connstr = PublicValue.currentLoginedUser.SystemLevelConnectionString;  //当前这个连接串应该是单机的；
                    string returnStr = "";
                    string priceUnit = "";

                    // Price and PriceUnit are read with two separate scalar queries per row. A
                    // null Price leaves IsFree empty and the price text blank.
                    object obj = Shove.Database.SQLite.ExecuteScalar(connstr, string.Format("select Price from T_Applications where UnifyId = {0}", l_appinstall_id));
                    if (obj != null)
                    {
                        returnStr = obj.ToString();
                        // After trimming, blank, 0, 0.0 and 0.00 mean free and anything else means
                        // paid, so 0.000 and 12 both count as paid.
                        if (returnStr.Trim() == "" || returnStr.Trim() == "0" || returnStr.Trim() == "0.0" || returnStr.Trim() == "0.00")
                        {
                            dr["IsFree"] = "免费";
                        }
                        else
                        {
                            dr["IsFree"] = "收费";
                        }
                    }

                    obj = Shove.Database.SQLite.ExecuteScalar(connstr, string.Format("select PriceUnit from T_Applications where UnifyId = {0}", l_appinstall_id));
                    if (obj != null)
                    {
                        priceUnit = obj.ToString();
                        // Price text and unit are joined with a slash, so 12 and 月 give "12/月".
                        // Without a unit result the Price cell stays empty.
                        dr["Price"] = string.Format("{0}/{1}", returnStr, priceUnit);
                    }
                    #endregion
                }
            }


            return true;
            #endregion
        }

        #endregion

        #region 表格显示


        private void InitGridViewColumn()
        {
            // Removes every column, including those the designer created, before defining the set
            // used for binding and painting.
            dgv_App_Installed.Columns.Clear();
            // Only the columns defined here show; other table columns stay out of the grid.
            dgv_App_Installed.AutoGenerateColumns = false;
            // Row height 63 is the per-row figure BindMyAppList uses to size the grid.
            dgv_App_Installed.RowTemplate.Height = 63; //63
            {
                // Displays the running number RefReshAllUserList writes into Index.
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "序号";
                column.DataPropertyName = "Index";
                column.Name = "Index";
                column.ReadOnly = true;
                column.Width = 40;
                dgv_App_Installed.Columns.Add(column);
            }

            #region 隐藏列

            {
                // Hidden columns: CellClick and CellPainting read application_id and UnifyId from
                // them for every row, so they must exist even though they are never shown.
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "序号";
                column.Name = "application_id";
                column.DataPropertyName = "application_id";
                column.ReadOnly = true;
                column.Width = 40;
                column.Visible = false;
                dgv_App_Installed.Columns.Add(column);
            }

            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "编号";
                column.Name = "UnifyId";
                column.DataPropertyName = "UnifyId";
                column.ReadOnly = true;
                column.Width = 60;
                column.Visible = false;
                dgv_App_Installed.Columns.Add(column);
            }
            #endregion

            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "应用名称";
                column.DataPropertyName = "site_alias";
                column.Name = "site_alias";
                column.ReadOnly = true;
                column.Width = 220;
                dgv_App_Installed.Columns.Add(column);
            }

            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "启用时间";
                column.DataPropertyName = "CreateDate";
                column.Name = "CreateDate";
                column.ReadOnly = true;
                column.Width = 120;
                dgv_App_Installed.Columns.Add(column);
            }
            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "拥有权ID";
                column.DataPropertyName = "OwnerId";
                column.Name = "OwnerId";
                column.ReadOnly = true;
                column.Width = 85;
                dgv_App_Installed.Columns.Add(column);
            }
            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "收费方式";
                column.DataPropertyName = "IsFree";
                column.Name = "IsFree";
                column.ReadOnly = true;
                column.Width = 66;
                dgv_App_Installed.Columns.Add(column);
            }
            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "价格";
                column.DataPropertyName = "Price";
                column.Name = "Price";
                column.ReadOnly = true;
                column.Width = 80;
                dgv_App_Installed.Columns.Add(column);
            }
            {
                var column = new DataGridViewTextBoxColumn();
                column.HeaderText = "操作";
                column.DataPropertyName = "options";
                column.Name = "Options";
                column.ReadOnly = true;
                column.Width = 40;
                // Fill gives the action column all the width the fixed columns leave, room for the
                // three action images CellPainting draws 60 pixels apart.
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_App_Installed.Columns.Add(column);
            }
        }
        #endregion

        #region 改变分页
        private void ChangePageCodeEnable()
        {
            // Pages are indexed from 0. First and previous need an index above 0 and at least one
            // page; next and last need an index below the final one. Index 1 of 3 enables all
            // four, and index 0 of 1 disables them.
            lb_App_Prev.Enabled = lb_App_First.Enabled = m_currentPage > 0 && m_AllPageCount > 0;
            lb_App_Next.Enabled = lb_App_Last.Enabled = m_currentPage < m_AllPageCount - 1;
            // The drop-down and its 第 and 页 labels are usable only when more than one page exists.
            comboBox_pageNumList.Enabled = lstart.Enabled = lend.Enabled = comboBox_pageNumList.Items.Count > 1;
        }
        #endregion

        #region 改变表格样式
        private void dgv_App_Installed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            #region 过滤标题行和分页栏
            // Header cells return before Handled is set, so the grid paints them itself.
            if (e.RowIndex == -1) return;
            #endregion


            #region 初始化应用ID和应用实例编号
            // Both ids are reread from the hidden columns for every cell painted and stored in
            // fields that the branches below use.
            runatAppId = _Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["application_id"].Value.ToString(),
                FrmDeskAppShop.app_error_id);
            runatUnifyId = _Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["UnifyId"].Value.ToString(),
                FrmDeskAppShop.app_error_id);
            #endregion

            #region 应用列
            {
                // Name column: background, a 35 by 35 icon at x + 10, y + 15, the name at x + 50,
                // y + 25, a red (私) mark for private applications, then the separator lines. The
                // method returns after this branch.
                if (dgv_App_Installed.Columns["site_alias"].Index == e.ColumnIndex && e.RowIndex >= 0)
                {
                    Rectangle _Rec = e.CellBounds;
                    _Rec = new Rectangle(_Rec.X + 10, e.CellBounds.Y + 15, 35, 35);
                    using (var gridBrush = new SolidBrush(dgv_App_Installed.GridColor))
                    using (var backBrush = new SolidBrush(e.CellStyle.BackColor))
                    using (var gridLinePen = new Pen(gridBrush))
                    {
                        if (e.RowIndex >= 0)
                        {
                            // Erase the cell.
                            e.Graphics.FillRectangle(backBrush, e.CellBounds);

                            #region 加载应用图标

                            Image img = IsvHelper.GetAppICO(runatAppId);
                            if (img != null)
                                e.Graphics.DrawImage(img, _Rec);

                            #endregion

                            #region 加载名称
                            appName = (string)e.Value;
                            // The width is measured in the control's Font without padding so the
                            // mark follows the name. A cell at x 0 with an 80-pixel name places
                            // (私) at 0 + 46 + 80 = 126.
                            int i_width = TextRenderer.MeasureText(appName, Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Width;
                            e.Graphics.DrawString(appName,
                                                  e.CellStyle.Font,
                                                  Brushes.Black,
                                                  e.CellBounds.X + 50,
                                                  e.CellBounds.Y + 25,
                                                  StringFormat.GenericDefault);
                            // Privacy is checked by application id on each paint, like the icon
                            // lookup above.
                            if (PublicClass.IsvClientFunction.CheckIsPrivateApp(runatAppId))
                            {
                                e.Graphics.DrawString("(私)",
                                                  e.CellStyle.Font,
                                                  Brushes.Red,
                                                  e.CellBounds.X + 46 + i_width,
                                                  e.CellBounds.Y + 25,
                                                  StringFormat.GenericDefault);

                            }
                            #endregion

                            e.Handled = true;
                            // The separator is two one-pixel lines: a grey one at Bottom - 3, and
                            // one at Bottom - 2 in the same colour as the designer's GridColor.
                            e.Graphics.DrawLine(new Pen(Color.FromArgb(224, 224, 224)), e.CellBounds.Left, e.CellBounds.Bottom - 3, e.CellBounds.Right - 1, e.CellBounds.Bottom - 3);
                            e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 249, 251)), e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);
                        }
                    }
                    return;
                }
            }
            #endregion

            #region 操作列
            {
                if (dgv_App_Installed.Columns["Options"].Index == e.ColumnIndex && e.RowIndex >= 0)
                {
                    Rectangle _Rec = e.CellBounds;
                    // The action images are 47 by 20 at y + 20: content at x + 10, delete at x +
                    // 70 and show/hide at x + 130, each 60 pixels apart.
                    _Rec = new Rectangle(_Rec.X + 10, e.CellBounds.Y + 20, 47, 20);

                    #region 画表格线 
                    using (var gridBrush = new SolidBrush(dgv_App_Installed.GridColor))
                    using (var backBrush = new SolidBrush(e.CellStyle.BackColor))
                    using (var gridLinePen = new Pen(gridBrush))
                    {
                        // Erase the cell.
                        e.Graphics.FillRectangle(backBrush, e.CellBounds);

                        #region 进行绘制需要的

                        e.Graphics.DrawImage(Resources.option_content, _Rec);
                        // The disabled delete image marks the rows CellClick refuses to
                        // unsubscribe: system or auto-install applications, found by application
                        // id.
                        if (UC_App_Installed.LocalAppIsSystem(runatAppId) || UC_App_Installed.LocalAppIsAutoInstall(runatAppId))
                        {
                            e.Graphics.DrawImage(Resources.option_delete_disable, _Rec.X + 60, _Rec.Y, 47, 20);
                        }
                        else
                        {
                            e.Graphics.DrawImage(Resources.option_delete, _Rec.X + 60, _Rec.Y, 47, 20);
                        }

                        //隐藏或者显示
                        bool b_showOrHide = false;
                        // Rows without an instance (UnifyId -1) read the T_Applications flag by
                        // application id, and other rows read the instance tables by UnifyId.
                        // b_showOrHide is true when the application is hidden.
                        if (runatUnifyId == -1)
                        {
                            if (LocalAppIsShow(runatAppId, 1))
                            {
                                b_showOrHide = false;
                            }
                            else
                            {
                                b_showOrHide = true;
                            }
                        }
                        else
                        {
                            if (LocalAppIsShow(runatUnifyId, 0))
                            {
                                b_showOrHide = false;
                            }
                            else
                            {
                                b_showOrHide = true;
                            }
                        }
                        // A visible application shows the hide image and a hidden one the show
                        // image, so the button offers the toggle ChangeLocalAppDisplay performs.
                        if (!b_showOrHide) //应用图标处于显示状态
                        {
                            e.Graphics.DrawImage(Resources.option_hide, _Rec.X + 60 + 60, _Rec.Y, 47, 20);
                        }
                        else
                        {
                            e.Graphics.DrawImage(Resources.option_show, _Rec.X + 60 + 60, _Rec.Y, 47, 20);
                        }

                        e.Graphics.DrawString((string)e.Value,
                                                      e.CellStyle.Font,
                                                      Brushes.Black,
                                                      e.CellBounds.X + 50,
                                                      e.CellBounds.Y + 25,
                                                      StringFormat.GenericDefault);

                        #endregion

                        e.Handled = true;
                        e.Graphics.DrawLine(new Pen(Color.FromArgb(224, 224, 224)), e.CellBounds.Left, e.CellBounds.Bottom - 3, e.CellBounds.Right - 1, e.CellBounds.Bottom - 3);
                        e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 249, 251)), e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);
                    }
                    #endregion
                    return;
                }
            }
            #endregion

            #region 赋值列
            {
                // Plain value columns: background, text at x + 10, y + 25, and the two separator
                // lines.
                if (dgv_App_Installed.Columns["UnifyId"].Index == e.ColumnIndex ||
                    dgv_App_Installed.Columns["Index"].Index == e.ColumnIndex ||
                    dgv_App_Installed.Columns["application_id"].Index == e.ColumnIndex ||
                    dgv_App_Installed.Columns["CreateDate"].Index == e.ColumnIndex ||
                    dgv_App_Installed.Columns["OwnerId"].Index == e.ColumnIndex ||
                    dgv_App_Installed.Columns["IsFree"].Index == e.ColumnIndex ||
                    dgv_App_Installed.Columns["Price"].Index == e.ColumnIndex)
                {
                    #region 画表格线
                    if (e.RowIndex >= 0)
                    {
                        using (var gridBrush = new SolidBrush(dgv_App_Installed.GridColor))
                        using (var backBrush = new SolidBrush(e.CellStyle.BackColor))
                        using (var gridLinePen = new Pen(gridBrush))
                        {
                            // Erase the cell.
                            e.Graphics.FillRectangle(backBrush, e.CellBounds);


                            if (dgv_App_Installed.Columns["CreateDate"].Index == e.ColumnIndex && e.RowIndex >= 0)
                            {
                                // CreateDate must hold a DateTime value, formatted with a
                                // two-digit year followed by month, day, hour and minute.
                                e.Graphics.DrawString(((DateTime)e.Value).ToString("yy-MM-dd HH:mm"),
                                                     e.CellStyle.Font,
                                                     Brushes.Black,
                                                     e.CellBounds.X + 10,
                                                     e.CellBounds.Y + 25,
                                                     StringFormat.GenericDefault);
                            }
                            else
                            {
                                if (dgv_App_Installed.Columns["UnifyId"].Index == e.ColumnIndex ||
                                        dgv_App_Installed.Columns["Index"].Index == e.ColumnIndex ||
                                        dgv_App_Installed.Columns["application_id"].Index == e.ColumnIndex ||
                                        dgv_App_Installed.Columns["OwnerId"].Index == e.ColumnIndex)
                                {
                                    // Id and number cells are unboxed as long, so their values
                                    // must be boxed Int64.
                                    if(e.RowIndex >= 0)
                                        e.Graphics.DrawString(((long)e.Value).ToString(),
                                                      e.CellStyle.Font,
                                                      Brushes.Black,
                                                      e.CellBounds.X + 10,
                                                      e.CellBounds.Y + 25,
                                                      StringFormat.GenericDefault);
                                }
                                else
                                {
                                    // IsFree and Price stay blank when DBNull, as when a price
                                    // lookup returned null.
                                    if (e.Value != DBNull.Value)
                                        e.Graphics.DrawString((string)e.Value,
                                                      e.CellStyle.Font,
                                                      Brushes.Black,
                                                      e.CellBounds.X + 10,
                                                      e.CellBounds.Y + 25,
                                                      StringFormat.GenericDefault);

                                }
                            }

                            e.Graphics.DrawLine(new Pen(Color.FromArgb(224, 224, 224)), e.CellBounds.Left, e.CellBounds.Bottom - 3, e.CellBounds.Right - 1, e.CellBounds.Bottom - 3);
                            e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 249, 251)), e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);
                        }
                    }
                    #endregion
                }
            }
            #endregion

            // Every data cell ends with Handled set, so the grid draws no content or borders of
            // its own for any row.
            e.Handled = true;
        }
        #endregion

        #region LocalVerify

        /// <summary>
        /// 判断本地应用是不是私有应用
        /// </summary>
        /// <param name="appId">应用编号</param>
        /// <returns></returns>
        public static bool LocalAppIsPrivate(long appId)
        {
            // True when at least one T_Applications row has is_private = 1 for this UnifyId. A
            // null or empty result gives false.
            bool returnValue = false;

            string sqlStr = string.Format("select id from T_Applications where  is_private = 1 and UnifyId = {0}", appId);

            DataTable dt = SQLiteHelper.GetDataTable(sqlStr);
            if (dt != null && dt.Rows.Count > 0)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// 判断本地应用是否是系统区应用
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool LocalAppIsSystem(long appId)
        {
            // Same test on is_system = 1. CellClick and CellPainting use it together with
            // LocalAppIsAutoInstall to block the unsubscribe.
            bool returnValue = false;

            string sqlStr = string.Format("select id from T_Applications where is_system = 1 and UnifyId = {0}", appId);

            DataTable dt = SQLiteHelper.GetDataTable(sqlStr);
            if (dt != null && dt.Rows.Count > 0)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// 判断本地应用是否是自动化安装的应用
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool LocalAppIsAutoInstall(long appId)
        {
            // Same test on is_auto_install = 1.
            bool returnValue = false;

            string sqlStr = string.Format("select id from T_Applications where is_auto_install = 1 and UnifyId = {0}", appId);

            DataTable dt = SQLiteHelper.GetDataTable(sqlStr);
            if (dt != null && dt.Rows.Count > 0)
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// 判断本地应用是否显示在桌面
        /// 该方法只负责查询，说查询出的应用是不是用户工作区和管理员区
        /// </summary>
        /// <param name="unifyid"></param>
        /// <param name="isSystem"></param>
        /// <returns></returns>
        public static bool LocalAppIsShow(long unifyid, short isSystem)
        {
            bool returnValue = false;

            // The instance tables are queried with the current user's ID: t_sites first, and
            // t_usesites only if t_sites has no visible row. Any isSystem other than 0 queries
            // T_Applications through the overload without a user ID.
            if (isSystem == 0) //非系统应用
            {
                string sqlStr = string.Format("select id from t_sites where is_show_on_desk = 1 and UnifyId = {0}", unifyid);

                DataTable dt = SQLiteHelper.GetDataTable(sqlStr, PublicValue.currentLoginedUser.ID);

                if (dt != null && dt.Rows.Count > 0)
                {
                    returnValue = true;
                }
                else
                {
                    sqlStr = string.Format("select id from t_usesites where is_show_on_desk = 1 and UnifyId = {0}", unifyid);

                    dt = SQLiteHelper.GetDataTable(sqlStr, PublicValue.currentLoginedUser.ID);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        returnValue = true;
                    }
                }
            }
            else //系统应用
            {
                string sqlStr = string.Format("select id from T_Applications where is_show_on_desk = 1 and UnifyId = {0}", unifyid);

                DataTable dt = SQLiteHelper.GetDataTable(sqlStr);

                if (dt != null && dt.Rows.Count > 0)
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 判断本地应用实例是否归当前用户所拥有
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static bool LocalInstanceIsOwner(long instanceId)
        {
            bool returnValue = false;

            // An instance counts as owned only when its t_sites row has OwnerId equal to the
            // current user's ID; t_usesites is not consulted.
            string sqlStr = string.Format("select id from t_sites where UnifyId = {0} and OwnerId = {1}", instanceId, PublicValue.currentLoginedUser.ID);

            DataTable dt = SQLiteHelper.GetDataTable(sqlStr, PublicValue.currentLoginedUser.ID);

            //在该链接串下查询得到的结果行数大于0才返回true
            if (dt != null && dt.Rows.Count > 0)
            {
                returnValue = true;
            }

            return returnValue;
        }

        #endregion

        #region private method

        private void SetLocalAppIsShow(long unifyId, short isSystem)
        {
            // isSystem 1 updates T_Applications. Any other value sets the flag in both t_sites and
            // t_usesites, so it reaches the instance in whichever table holds it. The current page
            // is then reloaded so the toggle image redraws.
            if (isSystem == 1)
            {
                string sqlStr = string.Format("update T_Applications set is_show_on_desk = 1 where UnifyId = {0}", unifyId);

                SQLiteHelper.ExecuteNonQuery(sqlStr);
            }
            else
            {
                string sqlStr = string.Format("update t_sites set is_show_on_desk = 1 where UnifyId = {0}", unifyId);

                SQLiteHelper.ExecuteNonQuery(sqlStr, PublicValue.currentLoginedUser.ID);

                sqlStr = string.Format("update t_usesites set is_show_on_desk = 1 where UnifyId = {0}", unifyId);

                SQLiteHelper.ExecuteNonQuery(sqlStr, PublicValue.currentLoginedUser.ID);
            }


            BindMyAppList(m_currentPage);
        }

        private void SetLocalAppIsHide(long unifyId, short isSystem)
        {
            // Clears the flag with the same table choice as SetLocalAppIsShow and reloads the
            // current page.
            if (isSystem == 1)
            {
                string sqlStr = string.Format("update T_Applications set is_show_on_desk = 0 where UnifyId = {0}", unifyId);

                SQLiteHelper.ExecuteNonQuery(sqlStr);
            }
            else
            {
                string sqlStr = string.Format("update t_sites set is_show_on_desk = 0 where UnifyId = {0}", unifyId);

                SQLiteHelper.ExecuteNonQuery(sqlStr, PublicValue.currentLoginedUser.ID);

                sqlStr = string.Format("update t_usesites set is_show_on_desk = 0 where UnifyId = {0}", unifyId);

                SQLiteHelper.ExecuteNonQuery(sqlStr, PublicValue.currentLoginedUser.ID);
            }

            BindMyAppList(m_currentPage);
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// Reads the flag, then writes its opposite. CellClick passes only isSystem 1 or 0, which
        /// LocalAppIsShow and both setters split the same way.
        /// </summary>
        private void ChangeLocalAppDisplay(long unifyId, short isSystem)
        {
            if (LocalAppIsShow(unifyId, isSystem))
            {
                SetLocalAppIsHide(unifyId, isSystem);
            }
            else
            {
                SetLocalAppIsShow(unifyId, isSystem);
            }
        }
        #endregion
    }
}
