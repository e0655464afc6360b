/*
 * Shows one application as a desktop tile: an icon above a caption, a hover highlight, and a
 * right-click menu with delete, hide and detail actions. The constructor builds and docks the
 * child controls. InitializeData supplies the install id, instance id and name that every menu
 * handler uses; until it is called they hold FrmDeskAppShop.app_error_id and an empty name. Hide
 * writes is_show_on_desk = 0 to local SQLite tables. Delete confirms, sends an unsubscribe request
 * through a built URL, reads the XML reply and removes the local row. Both then ask the owning
 * desk form to redraw through ReplayThisDesk.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    public class Desk_App_ICO : Panel
    {
        /// <summary>
        /// Top-docked 80-pixel strip that holds the icon panel, so the icon can be placed
        /// horizontally inside it.
        /// </summary>
        public Panel mPanel_ICO_Parent;
        /// <summary>
        /// The 80x80 icon whose stretched background image is read and written through
        /// ImageControl.
        /// </summary>
        public Panel mPanel_ICO;
        public Label mLabel_Text;
        public Panel mPanel_Div;
        /// <summary>
        /// 24x24 overlay placed at (56, 56) inside the icon, so it sits flush with the icon's
        /// bottom-right corner (56 + 24 = 80). It starts hidden and no code here shows it.
        /// </summary>
        public Panel mPanel_Shou;
        public ContextMenuStrip cms;
        
        private FrmApplicationDesk m_frmApplicationDesk;
        /// <summary>
        /// Hidden auto-size label that gets the same text as the caption in the Text setter. It is
        /// never added to Controls here.
        /// </summary>
        public Label temp_tp = new Label();        
        public Desk_App_ICO(FrmApplicationDesk frmDesk)
        {
            // Padding insets the docked children from the 130x150 tile edges.
            Padding = new Padding(8, 20, 8, 20);
            MouseEnter += (Desk_App_ICO_MouseEnter);
            MouseLeave += (Desk_App_ICO_MouseLeave);
            m_frmApplicationDesk = frmDesk;

            temp_tp.Visible = false;
            temp_tp.AutoSize = true;

            mPanel_ICO_Parent = new Panel();
            mPanel_ICO_Parent.BackColor = Color.Transparent;
            mPanel_ICO_Parent.Height = 80;

            this.Size = new Size(130, 150);

            mPanel_ICO = new Panel();
            mPanel_ICO.Height = 80;
            mPanel_ICO.Width = 80;
            mPanel_ICO.Cursor = Cursors.Hand;
            mPanel_ICO.BackgroundImageLayout = ImageLayout.Stretch;
            mPanel_ICO.BackColor = Color.Transparent;

            this.mPanel_Shou = new System.Windows.Forms.Panel();
            this.mPanel_Shou.Height = 24;
            this.mPanel_Shou.Width = 24;
            this.mPanel_Shou.BackgroundImageLayout = ImageLayout.Stretch;
            this.mPanel_Shou.BackColor = Color.Transparent; 
            this.mPanel_Shou.BackgroundImage = SolteVex.Properties.Resources.shou;
            this.mPanel_Shou.Left = 56;
            this.mPanel_Shou.Top = 56;
            this.mPanel_Shou.TabIndex = 6;
            this.mPanel_Shou.Visible = false;
            this.mPanel_ICO.Controls.Add(this.mPanel_Shou);

            mPanel_Div = new Panel();
            mPanel_Div.BackColor = Color.Transparent;
            mPanel_Div.Width = 50;
            mPanel_Div.Height = 10;

            mLabel_Text = new Label();
            mLabel_Text.Width = 80;
            mLabel_Text.Cursor = Cursors.Hand;
            mLabel_Text.Font = new Font("微软雅黑", 9F);
            mLabel_Text.TextAlign = ContentAlignment.MiddleCenter;
            mLabel_Text.ForeColor = Color.FromArgb(114, 114, 114);
            mLabel_Text.BackColor = Color.Transparent;  

            mPanel_ICO_Parent.Controls.Add(mPanel_ICO);
            this.Controls.Add(mPanel_ICO_Parent);

            this.Controls.Add(mPanel_Div);
            this.Controls.Add(mLabel_Text);

            // Dock layout runs from the back of the z-order forward. After the two BringToFront
            // calls below, the order is label, divider, icon strip. So the strip docks to the top
            // first, the 10-pixel divider goes below it, and the label fills the rest.
            mPanel_ICO_Parent.Dock = DockStyle.Top;              
            mPanel_Div.Dock = DockStyle.Top;
            mLabel_Text.Dock = DockStyle.Fill;

            // Centres the icon using the holder's width at this moment. No handler here
            // recalculates it later.
            mPanel_ICO.Left = (mPanel_ICO_Parent.Width - mPanel_ICO.Width) / 2;
            mPanel_Div.BringToFront();
            mLabel_Text.BringToFront();

            // Clicks on the label, the icon and its holder are all forwarded as a Click on the
            // tile itself.
            mLabel_Text.Click += (mLabel_Text_Click);
            mPanel_ICO.Click += (mLabel_Text_Click);
            mPanel_ICO_Parent.Click += (mLabel_Text_Click);
            #region 右键菜单
            cms = new ContextMenuStrip();
            cms.Items.Clear();            
            // Item order matters because cms_Opening reaches the delete entry by index 0.
            cms.Items.Add("删除", SolteVex.Properties.Resources.desk_ico_delete, DeleteAppp);
            cms.Items.Add("隐藏", SolteVex.Properties.Resources.desk_ico_hide, Hide);
            cms.Items.Add("详情", SolteVex.Properties.Resources.desk_icod_detail, View);
            this.ContextMenuStrip = cms;
            #endregion
            cms.Opening += cms_Opening;
        }

        #region 数据保存
        /// <summary>
        /// Ids that the menu handlers act on. They stay at the error id until InitializeData runs.
        /// </summary>
        private long currentOptionAppInstallId = FrmDeskAppShop.app_error_id;
        private long currentOptionAppinstanceId = FrmDeskAppShop.app_error_id;
        private string currentOptionAppName = "";
        #endregion
        #region 鼠标移动离开事件
        private void Desk_App_ICO_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves onto a child control. The position test
            // keeps the highlight in that case. It clears the background only when the client X is
            // zero or less or exactly Width, or Y is zero or less or exactly Height. For example,
            // leaving into the icon at (40, 30) keeps the highlight.
            mLabel_Text.ForeColor = Color.Black;
            int x, y;
            var pt = PointToClient(Control.MousePosition);
            x = pt.X;
            y = PointToClient(MousePosition).Y;

            if ((x <= 0 || x == Width) || (y <= 0 || y == Height))
            {
                BackgroundImage = null;
            }
        }
        #endregion

        #region 鼠标移动进入事件
        private void Desk_App_ICO_MouseEnter(object sender, EventArgs e)
        {
            BackgroundImage = SolteVex.Properties.Resources.frm_desk_app_bg_2;
        }
        #endregion

        #region 右键菜单功能
        /// <summary>
        /// 右键菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cms_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //当是系统和自动安装的时候处理
            if (UC_App_Installed.LocalAppIsAutoInstall(currentOptionAppInstallId) ||  
                UC_App_Installed.LocalAppIsSystem(currentOptionAppInstallId))
            {
                // For apps that are system or auto-installed, judged by install id, the delete
                // entry is both disabled and hidden before the menu shows.
                cms.Items[0].Enabled = false;
                cms.Items[0].Visible = false;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="appId">应用id</param>
        /// <param name="appInstanceId">应用实例id</param>
        /// <param name="appName">应用名称</param>
        public void InitializeData(long appId, long appInstanceId, string appName)
        {
            // Must run before any menu action, or the handlers act on the error id.
            currentOptionAppInstallId = appId;
            currentOptionAppinstanceId = appInstanceId;
            currentOptionAppName = appName;
        }

        /// <summary>
        /// 桌面右键菜单中的删除操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DeleteAppp(object sender, EventArgs e)
        {
            // The deletion itself, including confirmation and the remote request, happens in
            // DeleteItem.
            DeleteItem();
        }
        /// <summary>
        /// 右键菜单栏中的隐藏操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Hide(object sender, EventArgs e)
        {
            // An instance id of 3 or less updates T_Applications keyed by the install id, with no
            // user argument. Any higher id updates both t_sites and t_usesites keyed by the
            // instance id, passing the logged-in user's ID to ExecuteNonQuery.
            if (currentOptionAppinstanceId <= 3)//隐藏系统应用或自动安装应用
            {
                var sql = string.Format("update T_Applications set is_show_on_desk = 0 where UnifyId = {0}", currentOptionAppInstallId);
                SQLiteHelper.ExecuteNonQuery(sql);
            }
            else
            {
                var sql = string.Format("update t_sites set is_show_on_desk = 0 where UnifyId = {0}", currentOptionAppinstanceId);
                SQLiteHelper.ExecuteNonQuery(sql, PublicValue.currentLoginedUser.ID);

                sql = string.Format("update t_usesites set is_show_on_desk = 0 where UnifyId = {0}", currentOptionAppinstanceId);
                SQLiteHelper.ExecuteNonQuery(sql, PublicValue.currentLoginedUser.ID);
            }
            // Redraws the desk so the hidden tile no longer appears.
            m_frmApplicationDesk.ReplayThisDesk();
        }
        /// <summary>
        /// 右键菜单中的详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void View(object sender, EventArgs e)
        {
            DetailItem();
        }

        #region 删除订阅操作
        private void DeleteItem()
        {          
            // Only a Yes answer goes on. Any other answer returns without a request and without a
            // redraw.
            ShoveMessageBox smb = new ShoveMessageBox(string.Format("请问您确定要删除，名称是 {0} 的应用", currentOptionAppName), "系统提示", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (smb.ShowDialog() == DialogResult.Yes)
            {
                #region 退订用户选择的应用
                // The request parameters are kept in key-sorted order when handed to BuildUrl. The
                // owner id is looked up from the instance id, and the create id from the install
                // id.
                SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
                sPara.Add("application_id", currentOptionAppInstallId.ToString());
                sPara.Add("instance_id", currentOptionAppinstanceId.ToString());
                sPara.Add("create_id", IsvClientFunction.GetApplicationCreateId(currentOptionAppInstallId).ToString());
                sPara.Add("owner_id", IsvClientFunction.GetInstallOwnerId(currentOptionAppinstanceId).ToString());
                sPara.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
                sPara.Add("explain", "无");
                sPara.Add("ver", "1.0");
                sPara.Add("action", "803");

                string sHtml = EimsNet.PaySubmit.BuildUrl(EimsNet.PayConfig.IsvJumpPageUrl, sPara);
                // Fetches the unsubscribe reply, which is expected to be XML.
                string strResult = FrmDeskSiteAdmin.GetURlHTML(sHtml);

                XmlDocument XMLDoc = new XmlDocument();
                // Parse errors are swallowed, leaving an empty document. The chained
                // SelectSingleNode("isv") call below then returns null and the next call throws,
                // which lands in the catch that shows the failure message.
                try
                {
                    XMLDoc.LoadXml(strResult);
                }
                catch (Exception)
                {

                }

                if (XMLDoc == null)
                {
                    ShoveMessageBox msn = new ShoveMessageBox("应用退订失败！", "失败");
                    msn.ShowDialog();
                }
                else
                {
                    try
                    {
                       // The expected reply shape is isv/head/result. Its inner text decides the
                       // outcome.
                       string sResult = XMLDoc.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("result").InnerXml;
                       var temp= XMLDoc.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("description").InnerXml;

                        // Result -1 and -2 each show their own error message. Any other value is
                        // treated as a successful remote unsubscribe.
                        if (sResult == "-1")
                        {
                            ShoveMessageBox msn = new ShoveMessageBox("对不起, 安装文件数据丢失，请获取最新客户端或重装EIMS客户端", "失败");
                            msn.ShowDialog();
                        }
                        else if (sResult == "-2")
                        {
                            ShoveMessageBox msn = new ShoveMessageBox("您当前的身份为应用使用权，无权限删除！", "失败");
                            msn.ShowDialog(); 
                        }
                        else
                        {
                            //退订应用后操作
                            bool sUsSites = false;
                            bool sSites = false;

                            // Deletes the row from t_usesites when ExistsAppUser reports the
                            // current user for this app, otherwise from t_sites. Both are keyed by
                            // the instance id, and only one table is touched.
                            if(IsvClientFunction.ExistsAppUser(currentOptionAppInstallId, PublicValue.currentLoginedUser.ID))
                            {
                                sUsSites = SQLiteHelper.ExecuteNonQuery("delete from t_usesites where unifyId = " + currentOptionAppinstanceId,
                                       PublicValue.currentLoginedUser.ID);
                            }
                            else
                            {
                                sSites = SQLiteHelper.ExecuteNonQuery("delete from t_sites where unifyId = " + currentOptionAppinstanceId, 
                                       PublicValue.currentLoginedUser.ID);
                            }

                            // Reports a local failure only when the one delete that ran returned
                            // false.
                            if (!sSites && !sUsSites)
                            {
                                ShoveMessageBox msn = new ShoveMessageBox("本地数据退订失败！", "请重新登录");
                                msn.ShowDialog();   
                            }
                            else
                            {
                                ShoveMessageBox msn = new ShoveMessageBox("退订成功", "操作结果");
                                msn.ShowDialog();  
                            }
                        }
                    }
                    catch (Exception)
                    {
                        ShoveMessageBox msn = new ShoveMessageBox("应用退订失败！", "失败");
                        msn.ShowDialog();                 
                    }
                }
                
                #endregion
                // Runs after every outcome of a confirmed delete, including failures, so the desk
                // always reloads.
                m_frmApplicationDesk.ReplayThisDesk();
            }
        }
        #endregion

        #region 查看详情
        private void DetailItem()
        {
            // The item is named and tagged "label_app_installed|" plus the install id, for example
            // "label_app_installed|42". It is then passed to SubAppItemsClick as if the user had
            // clicked it in the opened shop form.
            Sub_UC_App_List uc = new Sub_UC_App_List(currentOptionAppinstanceId);
            uc.Name = string.Format("label_app_installed|{0}", currentOptionAppInstallId);
            uc.Tag = string.Format("label_app_installed|{0}", currentOptionAppInstallId);
            FrmDeskAppShop appShopFrm = m_frmApplicationDesk.Open_App_Shop();
            appShopFrm.SubAppItemsClick(uc, new EventArgs());
        }
        #endregion
        #endregion
        /// <summary>
        /// 标签的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mLabel_Text_Click(object sender, EventArgs e)
        {
            // Raises this tile's own Click, so subscribers to the tile receive clicks made on its
            // children.
            OnClick(e);
        }
        #region Property

        [Description("应用图标")]
        [Category("外观")]
        [Browsable(true)]
        public Image ImageControl
        {
            // The icon image lives on the inner icon panel, not on the tile's own background,
            // which the hover handlers replace.
            get { return mPanel_ICO.BackgroundImage; }
            set { mPanel_ICO.BackgroundImage = value; }
        }

        [Browsable(true)]
        [Category("外观")]
        [Description("应用文本")]
        public override string Text
        {
            get { return mLabel_Text.Text; }
            // Writes the value to both the visible caption and the hidden temp_tp label. The
            // getter reads only the caption.
            set
            {
                var a = value;             
                    temp_tp.Text = a;
                    mLabel_Text.Text = a;                
            }
        }

        #endregion
    }
}
