/*
 * Shows the logged-in user's installed applications as a paged DataGridView whose data cells are
 * all painted here, and runs the row actions drawn in its last column. BindMyAppList is the
 * refresh path: it rebuilds the columns, has RefReshAllUserList count every match and load one
 * page into dtAppList, then fills the page labels and the drop-down. The constructor, the paging
 * labels, the drop-down, resizes, unsubscribes and visibility changes all go through it. MouseMove
 * reports the pointer to SiteOptionHelp, and CellClick reads SiteOptionHelp.GetOptionItem back to
 * show details, unsubscribe remotely and then delete locally, or toggle the desk flag in SQLite.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using SolteVex.PublicClass;
using SolteVex.Properties;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 已安装的用户列表
    /// </summary>
    public partial class UC_App_Installed : UserControl
    {
        /// <summary>
        /// Zero-based index of the page on screen. Only BindMyAppList sets it, and it feeds the
        /// page query offset, the first row number and the drop-down selection.
        /// </summary>
        private int m_currentPage;	//当前页号
        /// <summary>
        /// Page count: the row count divided by m_OncePageRowsCount, rounded up, in
        /// RefReshAllUserList, or forced to 1 for type -11. It keeps its last value when the count
        /// query returns null.
        /// </summary>
        private int m_AllPageCount;	//总页数
        /// <summary>
        /// Type filter passed to both list queries on every refresh. The values -11 and -10 also
        /// make RefReshAllUserList replace the fetched page with rows it builds itself.
        /// </summary>
        private long m_appTypeId = -1;
        /// <summary>
        /// These three ids and the name describe the row last clicked in the action column.
        /// CellClick fills them before dispatching, and DeleteItem, Do and DetailItem read them
        /// instead of taking parameters.
        /// </summary>
        private long currentOptionAppinstanceId = FrmDeskAppShop.app_error_id;
        private long currentOptionAppInstallId = FrmDeskAppShop.app_error_id;
        private long currentOptionAppTypeId = FrmDeskAppShop.app_error_id;
        private string currentOptionAppName = "";
        /// <summary>
        /// Public copy of the constructor's type argument. The queries use m_appTypeId, which
        /// receives the same value.
        /// </summary>
        public long type_id_for_search = -1;
        /// <summary>
        /// Keyword passed to both GetInstalledApp calls in RefReshAllUserList. The constructor
        /// stores the search box placeholder as no keyword.
        /// </summary>
        public string select_for_search = "";

        /// <summary>
        /// Owning shop window. The action handlers ask it to open details, replay the desk, and
        /// refresh its installed count and list after an unsubscribe.
        /// </summary>
        FrmDeskAppShop _frmDeskAppShop = null;

        /// <summary>
        /// 每个页面显示的行数
        /// </summary>
        private int m_OncePageRowsCount = 7;

        /// <summary>
        /// 列表总行数
        /// </summary>
        private int m_AllRowsCount = 0;
        /// <summary>
        /// Page of rows bound to the grid. RefReshAllUserList replaces it on each refresh and
        /// appends the Index, IsFree and Price columns before binding.
        /// </summary>
        DataTable dtAppList = null;

        /// <summary>
        /// Passed unchanged to SiteOptionHelp.SetLocation on every mouse move over the grid.
        /// </summary>
        int ImageType = 4;
        /// <summary>
        /// Scratch values written by CellPainting for the row being painted. Each paint overwrites
        /// them, so they only hold the ids and name of the cell drawn last.
        /// </summary>
        long runatAppId = FrmDeskAppShop.app_error_id;
        long runatUnifyId = FrmDeskAppShop.app_error_id; string appName = string.Empty;
        /// <summary>
        /// 应用商店
        /// </summary>
        /// <param name="frm">应用商店窗体</param>
        /// <param name="appTypeId">应用类型</param>
        /// <param name="select_for_search">搜索关键词</param>
        public UC_App_Installed(FrmDeskAppShop frm, long appTypeId, string select_for_search)
        {
            // Must run first: it creates the grid, the labels and the drop-down that the rest of
            // the constructor wires and fills, and it sizes the control to 848 by 438.
            InitializeComponent();

            type_id_for_search = appTypeId;
            // The placeholder text of the search box becomes an empty keyword, so it is not sent
            // as a search term.
            this.select_for_search = select_for_search == "请输入关键词" ? "" : select_for_search;

            m_appTypeId = appTypeId;
            // Rows per page come from the control height by whole-number division. With the
            // designer height of 438 this gives (438 - 59) / 62 = 6. RefReshAllUserList raises a
            // result below 1 to 1.
            m_OncePageRowsCount = (this.Height - 59) / 62;

            _frmDeskAppShop = frm;

            //引发窗体的 SizeChanged 事件
            this.SizeChanged += new System.EventHandler(UC_App_Installed_SizeChanged);
            //引发控件的 MouseMove 事件
            dgv_App_Installed.MouseMove += new MouseEventHandler(dgv_App_Installed_MouseMove);
            //引发控件的 CellClick 事件
            dgv_App_Installed.CellClick += new DataGridViewCellEventHandler(dgv_App_Installed_CellClick);
            //添加事件
            lb_App_First.Click += new EventHandler(pageChange);
            // All four paging labels share pageChange, which tells them apart by the Tag set in
            // the designer: first, last, next and prev.
            lb_App_Last.Click += new EventHandler(pageChange);
            lb_App_Next.Click += new EventHandler(pageChange);
            lb_App_Prev.Click += new EventHandler(pageChange);

            //显示首页
            BindMyAppList(0);
            // Runs after the first bind so the paging labels match page 0 and the page count just
            // loaded; the designer creates all four disabled.
            ChangePageCodeEnable();
        }

        /// <summary>
        /// 执行高度改变的委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UC_App_Installed_SizeChanged(object sender, EventArgs e)
        {
            //高度改变时 重新计算每页行数
            m_OncePageRowsCount = (this.Height - 59) / 62;
            // Reloads the page chosen in the drop-down with the new rows-per-page value. When the
            // drop-down holds no pages, ChangePage does nothing.
            ChangePage();
        }
        /// <summary>
        /// 执行页面数跳转的委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGo_Click(object sender, EventArgs e)
        {
            // Wired in the designer to the drop-down's SelectionChangeCommitted, which the
            // ComboBox raises only for a user's choice, so the SelectedIndex assignment in
            // BindMyAppList does not come back here.
            ChangePage();
        }
        private void ChangePage()
        {
            // A negative index means nothing is selected, as after a refresh that found no rows
            // and left the drop-down empty.
            if (comboBox_pageNumList.SelectedIndex < 0)
                return;
            // The drop-down index is zero-based like m_currentPage, so item "3" at index 2 loads
            // the third page. Any exception is shown as text, and the paging labels are still
            // updated.
            try
            {
                //重新绑定列表
                BindMyAppList(comboBox_pageNumList.SelectedIndex);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }

            ChangePageCodeEnable(); //修改分页按钮状态
        }

        /// <summary>
        /// Acts only on clicks in the column headed 操作. The action comes from
        /// SiteOptionHelp.GetOptionItem, which reflects the last position MouseMove passed to
        /// SetLocation, so the click is interpreted by where the pointer last moved.
        /// </summary>
        private void dgv_App_Installed_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgv_App_Installed.Columns[e.ColumnIndex].HeaderText.Trim() != "操作")
                return;

            // Clicks on the column header row arrive with RowIndex -1 and have no row data to
            // read.
            if (e.RowIndex == -1)
            {
                return;
            }

            // UnifyId and application_id come from hidden columns of the bound row and fall back
            // to FrmDeskAppShop.app_error_id when they do not parse. Rows built for types -11 and
            // -10 carry UnifyId -1.
            currentOptionAppinstanceId = Shove._Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["UnifyId"].Value.ToString(), FrmDeskAppShop.app_error_id);
            currentOptionAppInstallId = Shove._Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["application_id"].Value.ToString(), FrmDeskAppShop.app_error_id);
            // The type id is looked up from the application id and kept with the other fields of
            // the clicked row.
            currentOptionAppTypeId = IsvClientFunction.GetAppTypeByAppId(currentOptionAppInstallId);
            currentOptionAppName = dgv_App_Installed.Rows[e.RowIndex].Cells["site_alias"].Value.ToString();

            // Case 1 opens the detail view, case 2 unsubscribes and case 3 toggles desk
            // visibility. Any other value does nothing.
            switch (SiteOptionHelp.GetOptionItem)
            {
                case 1://详情

                    DetailItem();
                    break;
                case 2://删除
                    // Both checks look up the application id in T_Applications. CellPainting draws
                    // the greyed delete image for the same rows, so a refused click matches what
                    // the user sees.
                    if (!LocalAppIsAutoInstall(currentOptionAppInstallId) && !LocalAppIsSystem(currentOptionAppInstallId))
                    {
                        //删除
                        DeleteItem();

                        //重新生成所有应用ico状态文件。
                        RefreshAppIcoState();

                        //重新加载当前桌面
                        _frmDeskAppShop.Frm_ApplicationDesk.ReplayThisDesk();

                        //刷新已安装中心应用数目
                        _frmDeskAppShop.BindInstallCount();
                        //刷新我的应用页列表
                        _frmDeskAppShop.LoadAppInstalledItemList(-1);

                        //还原鼠标状态
                        this.Cursor = Cursors.Default;
                    }
                    break;

                // A UnifyId of -1 marks a row without an instance, so visibility is toggled on the
                // T_Applications row found by application id (isSystem 1). Other rows toggle by
                // instance id in t_sites and t_usesites (isSystem 0).
                case 3://隐藏显示
                    //隐藏显示
                    if (currentOptionAppinstanceId == -1)
                    {
                        ChangeLocalAppDisplay(currentOptionAppInstallId, 1);
                    }
                    else
                    {
                        ChangeLocalAppDisplay(currentOptionAppinstanceId, 0);
                    }
                    //重新加载当前桌面
                    _frmDeskAppShop.Frm_ApplicationDesk.ReplayThisDesk();

                    break;
            }
        }



        /// <summary>
        /// Creates a fresh AppInformation and calls Refresh on it; the object is a local and is
        /// dropped afterwards.
        /// </summary>
        private void RefreshAppIcoState()
        {
            AppInformation ai = new AppInformation();
            ai.Refresh();
        }


        /// <summary>
        /// 退订实现
        /// </summary>
        /// <param name="appTypeId"></param>
        private void Do(long appTypeId)
        {
            #region 在线
            //参数排序
            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
            //应用ID
            sParaTemp.Add("application_id", currentOptionAppInstallId.ToString());
            //实例ID
            sParaTemp.Add("instance_id", currentOptionAppinstanceId.ToString());
            //应用创建者UserId
            sParaTemp.Add("create_id", IsvClientFunction.GetApplicationCreateId(currentOptionAppInstallId).ToString());
            //实例拥有者UserId
            sParaTemp.Add("owner_id", IsvClientFunction.GetInstallOwnerId(currentOptionAppinstanceId).ToString());
            //退订用户UserId
            sParaTemp.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
            //备注
            sParaTemp.Add("explain", "无");
            //版本
            sParaTemp.Add("ver", "1.0");
            // The parameters sit in a SortedDictionary, so BuildUrl receives them ordered by key,
            // not in Add order. application_id and instance_id come from the clicked row, and the
            // creator and owner ids are looked up from them.
            sParaTemp.Add("action", "803");


            //生成请求URL
            string Url = EimsNet.PaySubmit.BuildUrl(EimsNet.PayConfig.IsvJumpPageUrl, sParaTemp);

            // The call returns the reply text before parsing starts. The reply is read as XML with
            // isv/head/result and isv/head/description nodes.
            string myhtm = FrmDeskSiteAdmin.GetURlHTML(Url);
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // A parse failure is dropped here. If the document then lacks the isv/head nodes, a
            // SelectSingleNode call in the chain below returns null, the next call throws, and the
            // catch shows the failure box.
            try
            {
                doc.LoadXml(myhtm);
            }
            catch
            {
            }
            if (doc == null)
            {
                ShoveMessageBox frm = new ShoveMessageBox("应用退订失败！", "失败");
                frm.ShowDialog();
            }
            else
            {
                try
                {
                    // The result node's inner XML is compared as text. "-1" and "-2" stop with a
                    // message and leave local data alone; any other value goes on to the local
                    // delete.
                    string status_code = doc.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("result").InnerXml;
                    string messgae = doc.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("description").InnerXml;
                    if (status_code == "-1")
                    {
                        ShoveMessageBox frm = new ShoveMessageBox("对不起, 安装文件数据丢失，请获取最新客户端或重装EIMS客户端", "失败");
                        frm.ShowDialog();
                    }
                    else if (status_code == "-2")
                    {
                        ShoveMessageBox frm = new ShoveMessageBox("您当前的身份为应用使用权，无权限删除！", "失败");
                        frm.ShowDialog();
                    }
                    else
                    {
                        // The local row is removed next. If ExistsAppUser finds the current user
                        // as a user of the application, the t_usesites row is deleted; otherwise
                        // the t_sites row is deleted. Only one delete runs, and its bool result
                        // picks the message.
                        bool private_user = false;
                        bool private_owner = false;
                        if (IsvClientFunction.ExistsAppUser(currentOptionAppInstallId, PublicValue.currentLoginedUser.ID))
                        {
                            // Both deletes match the instance id against unifyId and pass the
                            // current user's ID to SQLiteHelper.
                            private_user = SQLiteHelper.ExecuteNonQuery("delete from t_usesites where unifyId = " + currentOptionAppinstanceId.ToString(), PublicValue.currentLoginedUser.ID);
                        }
                        else
                        {
                            private_owner = SQLiteHelper.ExecuteNonQuery("delete from t_sites where unifyId = " + currentOptionAppinstanceId.ToString(), PublicValue.currentLoginedUser.ID);
                        }
                        // Both flags are false only when the delete that ran reported failure, and
                        // the message then asks the user to log in again.
                        if (!private_owner && !private_user)
                        {
                            ShoveMessageBox frm = new ShoveMessageBox("本地数据退订失败！", "请重新登录");
                            frm.ShowDialog();
                        }
                        else
                        {
                            ShoveMessageBox _frm = new ShoveMessageBox("退订成功", "操作结果");
                            _frm.ShowDialog();
                        }
                    }
                }
                catch
                {
                    // Any exception while reading the reply or deleting, including a null node
                    // from an unparsed reply, lands here and only shows a failure box.
                    ShoveMessageBox _frm = new ShoveMessageBox("应用退订失败！", "失败");
                    _frm.ShowDialog();
                }


            }

            #endregion

            // The list is rebound on the same page in every outcome, so the grid and the page
            // counts reflect whatever the local delete did.
            BindMyAppList(m_currentPage);
        }

        /// <summary>
        /// 删除应用
        /// </summary>
        private void DeleteItem()
        {
            //判断是否已经激活本人手机，如果没有激活则不允许退订
            if (!PublicValue.currentLoginedUser.mobile_verified)
            {
                // Without a verified mobile number nothing is sent. The notice uses Show, not
                // ShowDialog, and the method returns at once.
                ShoveMessageBox _frm = new ShoveMessageBox("您的 犀牛云账号 未激活, 无法退订应用");
                _frm.Show();
                return;
            }

            // Only a Yes in this modal confirmation sends the unsubscribe request through Do. Any
            // other answer returns without changes.
            ShoveMessageBox frm = new ShoveMessageBox(string.Format("请确定需要退订，名称是 {0} 的应用", currentOptionAppName), "系统提示", MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);
            if (frm.ShowDialog() == DialogResult.Yes)
            {
                // Do runs on the UI thread before DeleteItem returns, so the refresh steps that
                // follow DeleteItem in the CellClick handler see the result.
                Do(-1);
            }
        }

        /// <summary>
        /// 详情
        /// </summary>
        private void DetailItem()
        {
            //显示详细应用
            Sub_UC_App_List _sub_UC_App_List = new Sub_UC_App_List(this.currentOptionAppinstanceId);
            // The detail item is built from the instance id, and its private flag is checked by
            // instance id, while Name and Tag carry the application id after a "|".
            // SubAppItemsClick then receives it as if it had been clicked, with
            // is_view_detail_application set first.
            _sub_UC_App_List.IsPrivate = IsvClientFunction.CheckIsPrivateApp(currentOptionAppinstanceId);
            _sub_UC_App_List.Name = string.Format("label_app_installed|{0}", currentOptionAppInstallId);
            _sub_UC_App_List.Tag = string.Format("label_app_installed|{0}", currentOptionAppInstallId);
            _frmDeskAppShop.is_view_detail_application = true;
            _frmDeskAppShop.SubAppItemsClick(_sub_UC_App_List, new EventArgs());
        }

        /// <summary>
        /// 根据  行列的鼠标所在位置改变鼠标样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_App_Installed_MouseMove(object sender, MouseEventArgs e)
        {
            //获取鼠标位置的详细信息
            DataGridView.HitTestInfo objHitInfo = this.dgv_App_Installed.HitTest(e.X, e.Y);
            //获取鼠标所在列位置
            int colindex = objHitInfo.ColumnX;
            //获取鼠标所在行位置
            int rowindex = objHitInfo.RowY;

            // HitTest gives -1 for column and row when the pointer is outside the cells.
            // SetLocation receives those indexes with the raw coordinates and ImageType, and the
            // GetOptionItem value read afterwards decides both the cursor here and the action in
            // CellClick.
            SiteOptionHelp.SetLocation(colindex, rowindex, e.X, e.Y, ImageType);

            if (SiteOptionHelp.GetOptionItem > 0)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

        }

        #region 分页
        /// <summary>
        /// 跳转页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void pageChange(object sender, EventArgs e)
        {
            // The Tag strings come from the designer. A label with any other Tag reloads nothing
            // but still refreshes the button states.
            string paras = ((Label)sender).Tag.ToString();
            switch (paras)
            {
                case "next":	//下一页，下页，下翻
                    // Moves forward only while a later page exists. On page 2 of 3 (index 1) the
                    // test is 2 <= 2, so index 2 loads; on the last page nothing changes.
                    if ((m_currentPage + 1) <= m_AllPageCount - 1)
                        BindMyAppList(m_currentPage + 1);
                    break;
                case "prev":	//上一页，上页，上翻
                    // Moves back only from an index above 0.
                    if (m_currentPage > 0)
                        BindMyAppList(m_currentPage - 1);
                    break;
                case "first":	//第一页
                    BindMyAppList(0);
                    break;
                case "last":	//最后一页
                    // Loads index m_AllPageCount - 1. ChangePageCodeEnable disables this label
                    // when the current page is the last or there are no pages, and a disabled
                    // Label raises no Click.
                    BindMyAppList(m_AllPageCount - 1);
                    break;
                default:
                    break;
            }
            ChangePageCodeEnable();	//修改分页按钮状态
        }

        /// <summary>
        /// 重绘列表
        /// </summary>
        /// <param name="pageNum">绘制的页数</param>
        private void BindMyAppList(int pageNum)
        {
            string btnText = "详情";
            // The columns are rebuilt before each bind, with AutoGenerateColumns off. Only the
            // named columns that CellPainting and CellClick look up exist, whatever columns the
            // returned table has.
            InitGridViewColumn();
            // The drop-down is emptied first and refilled only when the page has rows. After an
            // empty result it has no selection, and ChangePage ignores resizes.
            comboBox_pageNumList.Items.Clear();
            m_currentPage = pageNum;
            // Row number shown for the first row of the page: index 2 at 6 rows per page starts at
            // 2 * 6 + 1 = 13. It is computed before RefReshAllUserList clamps the page size.
            int startId = m_currentPage * m_OncePageRowsCount + 1;

            //生成表 公共部分
            //生成dtAppList
            if (!RefReshAllUserList(startId, m_appTypeId))
            {
                lb_UserList_Total.Text = "共0页 0条记录";
                lb_rows_count.Text = "0";
                //绑定分页绑定到分页列
                dgv_App_Installed.DataSource = dtAppList;
                return;
            }

            //绑定到DATAGRIDVIEW
            dgv_App_Installed.DataSource = dtAppList;

            // The totals are reset before the empty check, so a page with no rows shows zero pages
            // and zero records instead of the previous figures.
            lb_UserList_Total.Text = "共0页 0条记录";
            lb_rows_count.Text = "0";
            if (dtAppList == null || dtAppList.Rows.Count <= 0)
            {
                return;
            }

            // lb_UserList_Total is hidden in the designer. The visible figure is lb_rows_count,
            // placed between the 共 and 页 labels, which gets the page count.
            lb_UserList_Total.Text = "共" + m_AllPageCount.ToString() + "页 " + m_AllRowsCount.ToString() + "条记录";
            lb_rows_count.Text = m_AllPageCount.ToString();
            // One entry per page, numbered from 1, so the item index equals the zero-based page
            // index that ChangePage passes back.
            for (int i = 1; i <= m_AllPageCount; i++)
                comboBox_pageNumList.Items.Add(i.ToString());

            // Setting SelectedIndex outside the item range throws. The exception is swallowed, and
            // the drop-down is left without a selection.
            try
            {
                comboBox_pageNumList.SelectedIndex = m_currentPage;
            }
            catch
            {
            }

            // Fits the grid to the page. Each row is 63 pixels, the RowTemplate height set in
            // InitGridViewColumn, plus 25 for the header height set in the designer, so 6 rows
            // give 6 * 63 + 25 = 403.
            dgv_App_Installed.Height = dgv_App_Installed.Rows.Count * 63 + 25;
        }

        /// <summary>
        /// 查询显示应用,便于查找INSTALL值
        /// </summary>
        /// <param name="startId"></param>
        /// <returns></returns>
        private bool RefReshAllUserList(int startId, long appTypeId)
        {
            string strErr = "";

            //添加所有的记录
            DataTable dt;
            //绑定所有的记录,为了分页
            dt = IsvClientFunction.GetInstalledApp(PublicValue.currentLoginedUser.ID, false, true, false, appTypeId, select_for_search);
            // The first query returns every matching row and is used only for counting. A null
            // result leaves m_AllRowsCount and m_AllPageCount at their previous values.
            if (dt != null)
            {
                // Protects the divisions below. A control shorter than 121 pixels gives (Height -
                // 59) / 62 = 0 rows per page, which is raised to 1.
                if (m_OncePageRowsCount < 1) m_OncePageRowsCount = 1;

                m_AllRowsCount = dt.Rows.Count;
                // Page count is the row count divided by the page size, rounded up. 13 rows at 6
                // per page give 13 / 6 = 2 with remainder 1, so 3 pages; 12 rows give exactly 2.
                m_AllPageCount = m_AllRowsCount / m_OncePageRowsCount;

                if ((m_AllRowsCount % m_OncePageRowsCount) > 0)
                {
                    m_AllPageCount++;
                }
            }

            // The second query loads only the current page. It passes offset m_currentPage *
            // m_OncePageRowsCount and the page size, so index 2 at 6 per page uses offset 12.
            dtAppList = IsvClientFunction.GetInstalledApp(PublicValue.currentLoginedUser.ID, m_currentPage * m_OncePageRowsCount, m_OncePageRowsCount, false, appTypeId, select_for_search);

            // A null page still returns true. BindMyAppList then binds null and shows zero pages
            // and records.
            if (dtAppList == null)
                return true;

            // For type -11 the fetched rows are discarded but the schema is kept. The table is
            // refilled from GetApplications with one row per application, and the page count is
            // fixed at 1. These rows get UnifyId -1, which sends their visibility toggles to
            // T_Applications.
            if (appTypeId == -11)
            {
                m_AllPageCount = 1; dtAppList.Clear();
                DataRow dr = null;
                DataTable dt1 = IsvClientFunction.GetApplications(IsvClientFunction.GetAppType.正常, true, false, appTypeId, null);
                if (dt1 != null)
                {
                    foreach (DataRow dr1 in dt1.Rows)
                    {
                        // NewRow uses the cleared table's columns, so the page table must have
                        // site_alias, UnifyId, OwnerId, CreateDate, application_id and is_system
                        // columns, or the assignments throw.
                        dr = dtAppList.NewRow();

                        dr["site_alias"] = dr1["name"];
                        dr["UnifyId"] = "-1";
                        dr["OwnerId"] = "10000";
                        dr["CreateDate"] = dr1["DateTime"];
                        dr["application_id"] = dr1["Id"];
                        dr["is_system"] = "1";
                        dtAppList.Rows.Add(dr);
                    }
                }
            }
            // For type -10 the page is likewise replaced by rows from a local SQLite query, mapped
            // the same way. m_AllPageCount keeps the value from the count query.
            if (appTypeId == -10)
            {
                dtAppList.Clear();
                DataRow dr = null;
                string sql_ = string.Format("{0}{1}", "", "");
                DataTable dt1 = SQLiteHelper.GetDataTable(sql_);
                foreach (DataRow dr1 in dt1.Rows)
                {
                    dr = dtAppList.NewRow();
                    dr["site_alias"] = dr1["name"];
                    dr["UnifyId"] = "-1";
                    dr["OwnerId"] = "10000";
                    dr["CreateDate"] = dr1["DateTime"];
                    dr["application_id"] = dr1["Id"];
                    dr["is_system"] = "1";
                    dtAppList.Rows.Add(dr);
                }
            }
            // The derived columns are added after the rows exist, so every row starts with them
            // empty and the loop fills them. IsFree and Price are created as string columns.
            dtAppList.Columns.Add("Index", Type.GetType("System.Int64"));
            dtAppList.Columns.Add("IsFree");
            dtAppList.Columns.Add("Price");
            if (dtAppList != null && dtAppList.Rows.Count > 0)
            {
                //绑定显示排序序号
                int i = startId;
                foreach (DataRow dr1 in dtAppList.Rows)
                {
                    // Index numbers run on from startId, so numbering continues across pages: the
                    // second page at 6 per page starts at 7.
                    dr1["Index"] = i++;
                    // The application id keys both price lookups in T_Applications. An id that
                    // does not parse becomes FrmDeskAppShop.app_error_id.
                    long appInstanceId = Shove._Convert.StrToLong(dr1["application_id"].ToString(), FrmDeskAppShop.app_error_id);
                    string connectionString = PublicValue.currentLoginedUser.SystemLevelConnectionString;
                    string options = "";
                    string priceUnit = "";

                    // Each row costs two scalar queries on the system-level connection string, one
                    // for Price and one for PriceUnit. A null result leaves that row's IsFree or
                    // Price empty.
                    object o = Shove.Database.SQLite.ExecuteScalar(connectionString, string.Format("select Price from T_Applications where UnifyId = {0}", appInstanceId));
                    if (o != null)
                    {
                        options = o.ToString();
                        // After trimming, a blank price or one written as 0, 0.0 or 0.00 counts as
                        // free. Any other text, such as "0.000" or "5", counts as paid.
                        if (options.Trim() == "" || options.Trim() == "0" || options.Trim() == "0.0" || options.Trim() == "0.00")
                        {
                            //应用是免费使用
                            dr1["IsFree"] = "免费";
                        }
                        else
                        {
                            //应用需要收费
                            dr1["IsFree"] = "收费";
                        }
                    }

                    object _o = Shove.Database.SQLite.ExecuteScalar(connectionString, string.Format("select PriceUnit from T_Applications where UnifyId = {0}", appInstanceId));
                    if (_o != null)
                    {
                        priceUnit = _o.ToString();
                        // Price shows the price and the unit joined by a slash, so 5 and 年 give
                        // "5/年". When the price query returned null, the text before the slash is
                        // empty.
                        dr1["Price"] = string.Format("{0}/{1}", options, priceUnit);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 初始化表结构
        /// </summary>
        private void InitGridViewColumn()
        {
            // Clearing also removes the columns built by the designer, so after the first bind
            // only the set defined below is in use.
            dgv_App_Installed.Columns.Clear();

            // With automatic generation off, table columns without a grid column stay out of the
            // grid. DataPropertyName alone links each column below to the table.
            dgv_App_Installed.AutoGenerateColumns = false;

            #region 设置数据控件表格行高
            //设置数据控件表格行高
            dgv_App_Installed.RowTemplate.Height = 63;

            #endregion



            #region 定义一个列
            //定义一个列
            DataGridViewTextBoxColumn column = null;  //定义一个列
            #endregion

            #region 序号
            //序号
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "序号";
            column.DataPropertyName = "index";
            column.Name = "index";
            column.ReadOnly = true;
            column.Width = 40;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region application_id
            //固定显示的列，绑定显示信息
            column = new DataGridViewTextBoxColumn();
            // The hidden application_id and UnifyId columns carry the ids that CellClick and
            // CellPainting read from each row, so they must exist even though they are never
            // shown.
            column.HeaderText = "序号";
            column.Name = "application_id";
            column.DataPropertyName = "application_id";
            column.ReadOnly = true;
            column.Width = 40;
            column.Visible = false;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 编号
            //编号
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "编号";
            column.Name = "UnifyId";
            column.DataPropertyName = "UnifyId";
            column.ReadOnly = true;
            column.Width = 60;
            column.Visible = false;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 应用名称
            //应用名称
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "应用名称";
            column.DataPropertyName = "site_alias";
            column.Name = "site_alias";
            column.ReadOnly = true;
            column.Width = 220;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 启用时间
            //启用时间
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "启用时间";
            column.DataPropertyName = "CreateDate";
            column.Name = "CreateDate";
            column.ReadOnly = true;
            column.Width = 120;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 拥有者ID
            //拥有者ID
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "拥有权ID";
            column.DataPropertyName = "OwnerId";
            column.Name = "OwnerId";
            column.ReadOnly = true;
            column.Width = 85;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 收费方式
            //收费方式
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "收费方式";
            column.DataPropertyName = "IsFree";
            column.Name = "IsFree";
            column.ReadOnly = true;
            column.Width = 66;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 价格
            //价格
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "价格";
            column.DataPropertyName = "Price";
            column.Name = "Price";
            column.ReadOnly = true;
            column.Width = 80;
            dgv_App_Installed.Columns.Add(column);
            #endregion

            #region 操作
            //操作
            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "操作";
            column.DataPropertyName = "options";
            column.Name = "options";
            column.ReadOnly = true;
            column.Width = 40;
            // Fill gives the action column all the width the fixed columns leave, room for the
            // three 47-pixel images CellPainting draws 60 pixels apart.
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv_App_Installed.Columns.Add(column);
            #endregion
        }

        /// <summary>
        /// 更改翻页按钮状态
        /// </summary>
        private void ChangePageCodeEnable()
        {
            // First and previous are enabled only past index 0; next and last only before the
            // final index. On index 0 of 3 pages the first pair is off and the second on. With 0
            // pages all four are off, since 0 < -1 is false.
            lb_App_Prev.Enabled = lb_App_First.Enabled = (m_currentPage > 0) && (m_AllPageCount > 0);
            lb_App_Last.Enabled = lb_App_Next.Enabled = m_currentPage < (m_AllPageCount - 1);
            // The drop-down and its 第 and 页 labels are enabled only when there is more than one
            // page to choose.
            comboBox_pageNumList.Enabled = lstart.Enabled = lend.Enabled = comboBox_pageNumList.Items.Count > 1;
        }
        #endregion

        /// <summary>
        /// 绘制单元格（主要绘制指定列）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_App_Installed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells come with RowIndex -1. They return before Handled is set, so the grid
            // paints them itself.
            if (e.RowIndex == -1)
            {
                return;
            }
            // The ids are reread from the hidden columns for every cell painted, because both the
            // icon and the action images depend on them.
            runatAppId = Shove._Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["application_id"].Value.ToString(), FrmDeskAppShop.app_error_id);
            runatUnifyId = Shove._Convert.StrToLong(dgv_App_Installed.Rows[e.RowIndex].Cells["UnifyId"].Value.ToString(), FrmDeskAppShop.app_error_id);
            //输入图标

            if (dgv_App_Installed.Columns["site_alias"].Index == e.ColumnIndex && e.RowIndex >= 0)
            {
                // The icon goes in a 35 by 35 box, 10 pixels from the left and 15 from the top of
                // the 63-pixel row. The name is drawn at x + 50, y + 25, to the right of it.
                Rectangle cellArea = new Rectangle(e.CellBounds.X + 10, e.CellBounds.Y + 15, 35, 35);
                // The background is filled first because Handled is set, so none of the grid's own
                // painting is under the custom content.
                using (Brush gridBrush = new SolidBrush(this.dgv_App_Installed.GridColor), backColorBrush = new SolidBrush(e.CellStyle.BackColor))
                using (Pen gridLinePen = new Pen(gridBrush))
                {
                    // 填充单元格背景色  
                    e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
                    // 获取并绘制图标  
                    Image img = IsvHelper.GetAppICO(runatAppId);
                    if (img != null)
                    {
                        e.Graphics.DrawImage(img, cellArea);
                    }

                    //绘制应用名称和是否私有状态
                    appName = (string)e.Value;

                    // The name width is measured with the control's Font and no padding so the red
                    // (私) mark can follow it. A cell at x 100 with a 60-pixel name puts the mark
                    // at 100 + 46 + 60 = 206.
                    int width = TextRenderer.MeasureText(appName, Font, new Size(Int32.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Width;
                    //绘制应用名称
                    e.Graphics.DrawString(appName, e.CellStyle.Font, Brushes.Black, e.CellBounds.X + (int)50, (float)(e.CellBounds.Y + 25), StringFormat.GenericDefault);
                    // The private check, like the icon lookup, runs on every paint of this cell
                    // and uses the application id, not the instance id.
                    if (IsvClientFunction.CheckIsPrivateApp(runatAppId))
                    {
                        //绘制私有标志
                        e.Graphics.DrawString("(私)", e.CellStyle.Font, Brushes.Red, e.CellBounds.X + (int)46 + width, (float)(e.CellBounds.Y + 25), StringFormat.GenericDefault);
                    }

                    e.Handled = true;

                    // 绘制单元格边界  
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(224, 224, 224)), e.CellBounds.Left, e.CellBounds.Bottom - 3, e.CellBounds.Right - 1, e.CellBounds.Bottom - 3);
                    // Two one-pixel lines at Bottom - 3 and Bottom - 2 form the row separator. The
                    // second uses the same colour as the designer's GridColor.
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 249, 251)), e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);

                }

            }
            else if (dgv_App_Installed.Columns["Options"].Index == e.ColumnIndex && e.RowIndex >= 0)
            {
                // The action images are 47 by 20, 20 pixels down: content at x + 10, delete at x +
                // 70 and show/hide at x + 130.
                Rectangle cellArea = new Rectangle(e.CellBounds.X + 10, e.CellBounds.Y + 20, 47, 20);
                using (Brush gridBrush = new SolidBrush(this.dgv_App_Installed.GridColor), backColorBrush = new SolidBrush(e.CellStyle.BackColor))
                using (Pen gridLinePen = new Pen(gridBrush))
                {
                    // 填充单元格背景色  
                    e.Graphics.FillRectangle(backColorBrush, e.CellBounds);

                    // 获取并绘制图标  
                    e.Graphics.DrawImage(SolteVex.Properties.Resources.option_content, cellArea);

                    // System and auto-install applications get the disabled delete image, the same
                    // test CellClick uses to refuse the unsubscribe.
                    if (LocalAppIsSystem(runatAppId) || LocalAppIsAutoInstall(runatAppId))
                    {
                        e.Graphics.DrawImage(SolteVex.Properties.Resources.option_delete_disable, cellArea.X + 60, cellArea.Y, 47, 20);
                    }
                    else
                    {
                        e.Graphics.DrawImage(SolteVex.Properties.Resources.option_delete, cellArea.X + 60, cellArea.Y, 47, 20);
                    }


                    //绘制隐藏显示
                    bool isShow = false;
                    // Visibility is read from T_Applications by application id when the row has no
                    // instance (UnifyId -1), and from the instance tables otherwise. isShow ends
                    // up true when the application is currently hidden.
                    if (runatUnifyId == -1)
                    {
                        if (LocalAppIsShow(runatAppId, 1))
                        {
                            isShow = false;
                        }
                        else
                        {
                            isShow = true;
                        }
                    }
                    else
                    {
                        if (LocalAppIsShow(runatUnifyId, 0))
                        {
                            isShow = false;
                        }
                        else
                        {
                            isShow = true;
                        }
                    }

                    // A visible application shows option_hide and a hidden one option_show, so the
                    // image offers the change ChangeLocalAppDisplay will make.
                    if (isShow == false)
                    {
                        e.Graphics.DrawImage(SolteVex.Properties.Resources.option_hide, cellArea.X + 60 + 60, cellArea.Y, 47, 20);
                    }
                    else
                    {
                        e.Graphics.DrawImage(SolteVex.Properties.Resources.option_show, cellArea.X + 60 + 60, cellArea.Y, 47, 20);
                    }

                    //绘制应用名称
                    if (e.Value != null)
                    {
                        e.Graphics.DrawString((string)e.Value, e.CellStyle.Font, Brushes.Black, e.CellBounds.X + (int)50, (float)(e.CellBounds.Y + 25), StringFormat.GenericDefault);
                    }

                    e.Handled = true;

                    // 绘制单元格边界  
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(224, 224, 224)), e.CellBounds.Left, e.CellBounds.Bottom - 3, e.CellBounds.Right - 1, e.CellBounds.Bottom - 3);
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 249, 251)), e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);

                }
            }
            else if ((dgv_App_Installed.Columns["UnifyId"].Index == e.ColumnIndex || dgv_App_Installed.Columns["Index"].Index == e.ColumnIndex || dgv_App_Installed.Columns["application_id"].Index == e.ColumnIndex || dgv_App_Installed.Columns["CreateDate"].Index == e.ColumnIndex || dgv_App_Installed.Columns["OwnerId"].Index == e.ColumnIndex || dgv_App_Installed.Columns["IsFree"].Index == e.ColumnIndex || dgv_App_Installed.Columns["Price"].Index == e.ColumnIndex) && e.RowIndex >= 0)
            {

                using (Brush gridBrush = new SolidBrush(this.dgv_App_Installed.GridColor), backColorBrush = new SolidBrush(e.CellStyle.BackColor))
                using (Pen gridLinePen = new Pen(gridBrush))
                {
                    // 填充单元格背景色  
                    e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
                    if (dgv_App_Installed.Columns["CreateDate"].Index == e.ColumnIndex && e.RowIndex >= 0)
                    {
                        // CreateDate must hold a DateTime, since it is cast before formatting with
                        // a two-digit year, month, day, hour and minute.
                        e.Graphics.DrawString(((DateTime)e.Value).ToString("yy-MM-dd HH:mm"), e.CellStyle.Font, Brushes.Black, e.CellBounds.X + (int)10, (float)(e.CellBounds.Y + 25), StringFormat.GenericDefault);
                    }
                    else if ((dgv_App_Installed.Columns["UnifyId"].Index == e.ColumnIndex || dgv_App_Installed.Columns["Index"].Index == e.ColumnIndex || dgv_App_Installed.Columns["application_id"].Index == e.ColumnIndex || dgv_App_Installed.Columns["OwnerId"].Index == e.ColumnIndex) && e.RowIndex >= 0)
                    {
                        // The id and number columns are unboxed as Int64, so their cell values
                        // must be boxed longs; the Index column is added as Int64.
                        e.Graphics.DrawString(((Int64)e.Value).ToString(), e.CellStyle.Font, Brushes.Black, e.CellBounds.X + (int)10, (float)(e.CellBounds.Y + 25), StringFormat.GenericDefault);
                    }
                    else
                    {
                        // IsFree and Price are DBNull when a price lookup returned null, and those
                        // cells are left blank.
                        if (e.Value != System.DBNull.Value)
                            e.Graphics.DrawString((string)e.Value, e.CellStyle.Font, Brushes.Black, e.CellBounds.X + (int)10, (float)(e.CellBounds.Y + 25), StringFormat.GenericDefault);
                    }

                    // 绘制单元格边界  
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(224, 224, 224)), e.CellBounds.Left, e.CellBounds.Bottom - 3, e.CellBounds.Right - 1, e.CellBounds.Bottom - 3);
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 249, 251)), e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);

                }
            }

            // Every data cell ends with Handled set, so the grid paints no cell content or borders
            // of its own. All visible text and lines come from the branches above.
            e.Handled = true;
        }

        #region 针对控件定义委托函数
        private delegate void MethodThread(long appTypeId);
        #endregion



        #region 其他方法

        /// <summary>
        /// 判断本地应用是否是被设置为私有应用(收费)
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool LocalAppIsPrivate(long appId)
        {
            // Returns true when T_Applications has at least one row with is_private = 1 for this
            // UnifyId. A null table or no row gives false.
            bool found = false;

            string _sql = string.Format("select id from T_Applications where  is_private = 1 and UnifyId = {0}", appId);
            DataTable dt = SQLiteHelper.GetDataTable(_sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                found = true;
            }

            return found;
        }
        /// <summary>
        /// 判断本地应用是否是平台所必须的应用（系统后台程序【包括心跳】）
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool LocalAppIsSystem(long appId)
        {
            // Same pattern with is_system = 1. CellClick uses it to block the unsubscribe, and
            // CellPainting uses it to grey out the image.
            bool found = false;

            string _sql = string.Format("select id from T_Applications where is_system = 1 and UnifyId = {0}", appId);
            DataTable dt = SQLiteHelper.GetDataTable(_sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// 判断本地应用是否是自动安装的应用（系统后台程序【包括心跳】）
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool LocalAppIsAutoInstall(long appId)
        {
            // Same pattern with is_auto_install = 1, checked together with LocalAppIsSystem
            // wherever unsubscribe is offered.
            bool found = false;

            string _sql = string.Format("select id from T_Applications where is_auto_install = 1 and UnifyId = {0}", appId);
            DataTable dt = SQLiteHelper.GetDataTable(_sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// 判断本地应用是否显示图标到桌面
        /// </summary>
        /// <param name="unifyid"></param>
        /// <param name="isSystem"></param>
        /// <returns></returns>
        public static bool LocalAppIsShow(long unifyid, short isSystem)
        {
            bool found = false;

            string _sql = "";
            DataTable dt = null;

            // isSystem 0 checks the instance tables with the current user's ID: t_sites first, and
            // t_usesites only when t_sites has no visible match. Any other value checks
            // T_Applications through the overload without a user ID.
            if (isSystem == 0)
            {
                _sql = string.Format("select id from t_sites where is_show_on_desk = 1 and UnifyId = {0}", unifyid);
                dt = SQLiteHelper.GetDataTable(_sql, PublicValue.currentLoginedUser.ID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    found = true;
                }
                else
                {
                    _sql = string.Format("select id from t_usesites where is_show_on_desk = 1 and UnifyId = {0}", unifyid);
                    dt = SQLiteHelper.GetDataTable(_sql, PublicValue.currentLoginedUser.ID);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        found = true;
                    }
                }
            }
            else
            {
                _sql = string.Format("select id from T_Applications where is_show_on_desk = 1 and UnifyId = {0}", unifyid);
                dt = SQLiteHelper.GetDataTable(_sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// 当前用户是否为当前实例的主人
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static bool LocalInstanceIsOwner(long instanceId)
        {
            bool found = false;

            // True only when t_sites holds this instance with the current user as OwnerId. An
            // instance present only in t_usesites never counts.
            string _sql = string.Format("select id from t_sites where UnifyId = {0} and OwnerId = {1}", instanceId, PublicValue.currentLoginedUser.ID);
            DataTable dt = null;
            dt = SQLiteHelper.GetDataTable(_sql, PublicValue.currentLoginedUser.ID);
            if (dt != null && dt.Rows.Count > 0)
            {
                found = true;
            }

            return found;
        }
        /// <summary>
        /// 设置本地应用为在桌面显示
        /// </summary>
        /// <param name="unifyId"></param>
        /// <param name="isSystem"></param>
        private void SetLocalAppIsShow(long unifyId, short isSystem)
        {
            string _sql = "";
            // isSystem 1 updates T_Applications. Otherwise the same update runs on both t_sites
            // and t_usesites, so the flag is set in whichever table holds the instance. The list
            // is then rebound so the action image redraws.
            if (isSystem == 1)
            {
                _sql = string.Format("update T_Applications set is_show_on_desk = 1 where UnifyId = {0}", unifyId);
                SQLiteHelper.ExecuteNonQuery(_sql);
            }
            else
            {
                _sql = string.Format("update t_sites set is_show_on_desk = 1 where UnifyId = {0}", unifyId);
                SQLiteHelper.ExecuteNonQuery(_sql, PublicValue.currentLoginedUser.ID);

                _sql = string.Format("update t_usesites set is_show_on_desk = 1 where UnifyId = {0}", unifyId);
                SQLiteHelper.ExecuteNonQuery(_sql, PublicValue.currentLoginedUser.ID);

            }

            //刷新列表
            BindMyAppList(m_currentPage);
        }

        /// <summary>
        /// 设置本地应用为桌面不显示
        /// </summary>
        /// <param name="unifyId"></param>
        /// <param name="isSystem"></param>
        private void SetLocalAppIsHide(long unifyId, short isSystem)
        {
            string _sql = "";
            // Mirrors SetLocalAppIsShow, writing 0 instead of 1, with the same table choice and
            // the same rebind of the current page.
            if (isSystem == 1)
            {
                _sql = string.Format("update T_Applications set is_show_on_desk = 0 where UnifyId = {0}", unifyId);
                SQLiteHelper.ExecuteNonQuery(_sql);
            }
            else
            {
                _sql = string.Format("update t_sites set is_show_on_desk = 0 where UnifyId = {0}", unifyId);
                SQLiteHelper.ExecuteNonQuery(_sql, PublicValue.currentLoginedUser.ID);

                _sql = string.Format("update t_usesites set is_show_on_desk = 0 where UnifyId = {0}", unifyId);
                SQLiteHelper.ExecuteNonQuery(_sql, PublicValue.currentLoginedUser.ID);

            }

            //刷新列表
            BindMyAppList(m_currentPage);
        }

        /// <summary>
        /// 设置本地应用显示和隐藏
        /// </summary>
        /// <param name="unifyId"></param>
        /// <param name="isSystem"></param>
        private void ChangeLocalAppDisplay(long unifyId, short isSystem)
        {
            // Toggles by reading the flag with LocalAppIsShow and writing the opposite. CellClick
            // passes only isSystem 0 or 1, which the reader and both writers split the same way.
            if (LocalAppIsShow(unifyId, isSystem))
            {
                //在桌面显示 -> 在桌面隐藏
                SetLocalAppIsHide(unifyId, isSystem);
            }
            else
            {
                //在桌面隐藏 -> 在桌面显示
                SetLocalAppIsShow(unifyId, isSystem);
            }
        }
        #endregion
    }
}
