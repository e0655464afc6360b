/*
 * Builds one desktop application tile: an 80-pixel icon with a small hidden overlay, a spacer and
 * a caption, inside a 130×150 panel that shows a highlight image while the pointer is over it.
 * Clicks on the caption or icon are re-raised as the tile's own Click. A right-click menu offers
 * delete, hide and details. These act on the ids and name stored by InitializeData, so that must
 * be called before the menu is used; otherwise they carry FrmDeskAppShop.app_error_id. Hide and
 * delete change local SQLite tables (delete first asks the remote service) and then have the
 * owning FrmApplicationDesk redraw through ReplayThisDesk.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    public class Desk_App_ICO : Panel
    {
        public  Panel mPanel_ICO_Parent;

        public Panel mPanel_ICO;

        public Label mLabel_Text;

        

        public Panel mPanel_Div;

        public Panel mPanel_Shou;

        public ContextMenuStrip cms;

        /// <summary>
        /// Hidden, auto-sized label that receives every Text value along with mLabel_Text; it is
        /// not added to any control here.
        /// </summary>
        public Label temp_tp = new Label();

        /// <summary>
        /// Owning desk form: Hide and DeleteItem call its ReplayThisDesk, and DetailItem uses it to
        /// open the app shop.
        /// </summary>
        private FrmApplicationDesk m_frmApplicationDesk;

        /// <summary>
        /// These hold FrmDeskAppShop.app_error_id and an empty name until InitializeData replaces
        /// them with the tile's install id, instance id and name.
        /// </summary>
        private long currentOptionAppInstallId = FrmDeskAppShop.app_error_id;
        private long currentOptionAppinstanceId = FrmDeskAppShop.app_error_id;
        private string currentOptionAppName = "";

        public Desk_App_ICO(FrmApplicationDesk frmDesk)
        {
            this.Padding = new Padding(8, 20, 8, 20);
            this.MouseEnter += new EventHandler(Desk_App_ICO_MouseEnter);
            this.MouseLeave += new EventHandler(Desk_App_ICO_MouseLeave);
            m_frmApplicationDesk = frmDesk;
            this.temp_tp.Visible = false;
            this.temp_tp.AutoSize = true;
            this.mPanel_ICO_Parent = new Panel();

            this.mPanel_ICO_Parent.BackColor = Color.Transparent;
            this.mPanel_ICO_Parent.Height = 80;
            this.Size = new Size(130, 150);
            this.mPanel_ICO = new Panel();
            this.mPanel_ICO.Height = 80;
            this.mPanel_ICO.Width = 80;
            this.mPanel_ICO.Cursor = Cursors.Hand;
            this.mPanel_ICO.BackgroundImageLayout = ImageLayout.Stretch;
            this.mPanel_ICO.BackColor = Color.Transparent;


            this.mPanel_Shou = new Panel();
            this.mPanel_Shou.Height = 24;
            this.mPanel_Shou.Width = 24;
            this.mPanel_Shou.BackgroundImageLayout = ImageLayout.Stretch;
            this.mPanel_Shou.BackColor = Color.Transparent;
            this.mPanel_Shou.BackgroundImage = Properties.Resources.shou;
            // At 56,56 the 24-pixel overlay sits flush in the bottom-right corner of the 80×80
            // icon (56 + 24 = 80). It starts hidden and nothing in this class shows it.
            this.mPanel_Shou.Left = 56;
            this.mPanel_Shou.Top = 56;
           
            this.mPanel_Shou.TabIndex = 6;
            mPanel_Shou.Visible = false;

            this.mPanel_ICO.Controls.Add(this.mPanel_Shou);

            this.mPanel_Div = new Panel();
            this.mPanel_Div.BackColor = Color.Transparent;
            this.mPanel_Div.Width = 50;
            this.mPanel_Div.Height = 10;

            this.mLabel_Text = new System.Windows.Forms.Label();
            this.mLabel_Text.Width = 80;
            this.mLabel_Text.Cursor = Cursors.Hand;
            this.mLabel_Text.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.mLabel_Text.TextAlign = ContentAlignment.MiddleCenter;
            this.mLabel_Text.ForeColor = System.Drawing.Color.FromArgb(114, 114, 114);
            this.mLabel_Text.BackColor = Color.Transparent;
          

            this.mPanel_ICO_Parent.Controls.Add(this.mPanel_ICO);
            this.Controls.Add(this.mPanel_ICO_Parent);
            this.Controls.Add(this.mPanel_Div);
            this.Controls.Add(this.mLabel_Text);

            this.mPanel_ICO_Parent.Dock = DockStyle.Top;
            this.mPanel_Div.Dock = DockStyle.Top;

            mLabel_Text.Dock = DockStyle.Fill;
            // Centres the icon using the docked parent's width at this moment; it is not
            // recomputed if the tile is resized later. A parent 114 wide (130 minus both 8-pixel
            // paddings) gives Left = (114 − 80) / 2 = 17.
            mPanel_ICO.Left = (mPanel_ICO_Parent.Width - mPanel_ICO.Width) / 2;
            
            // Docking is laid out from the back of the z-order forward. Bringing the spacer and
            // then the caption to the front makes the icon row dock at the top first, the spacer
            // dock below it, and the caption fill what is left. Changing this order changes the
            // stacking.
            this.mPanel_Div.BringToFront();
            this.mLabel_Text.BringToFront();
            // The caption and both icon panels route their clicks to the tile's OnClick, so a
            // handler on the tile's Click fires whichever part is clicked.
            mLabel_Text.Click += new EventHandler(mLabel_Text_Click);
            mPanel_ICO.Click += new EventHandler(mLabel_Text_Click);
            mPanel_ICO_Parent.Click += new EventHandler(mLabel_Text_Click);



            ////右键菜单

            cms = new ContextMenuStrip();
            cms.Items.Clear();
            // Item order matters: cms_Opening addresses this delete entry as Items[0].
            cms.Items.Add("删除", SolteVex.Properties.Resources.desk_ico_delete, new EventHandler(DeleteAppp));
            cms.Items.Add("隐藏", SolteVex.Properties.Resources.desk_ico_hide, new EventHandler(Hide));
            cms.Items.Add("详情", SolteVex.Properties.Resources.desk_icod_detail, new EventHandler(View));

            this.ContextMenuStrip = cms;
            cms.Opening += new CancelEventHandler(cms_Opening);
        }

        private void Desk_App_ICO_MouseLeave(object sender, EventArgs e)
        {
            // The caption turns black on every leave, replacing the gray (114,114,114) set in the
            // constructor.
            this.mLabel_Text.ForeColor = Color.Black;

            // MouseLeave also fires when the pointer moves from the tile onto a child panel or the
            // caption. The highlight is therefore cleared only when the pointer really lies
            // outside the tile, and a position exactly on an edge counts as outside.
            int x = this.PointToClient(Control.MousePosition).X;
            int y = this.PointToClient(Control.MousePosition).Y;

            if (x <= 0 || x >= this.Width || y <= 0 || y >= this.Height)
            {
                this.BackgroundImage = null;
            }
        }

        private void Desk_App_ICO_MouseEnter(object sender, EventArgs e)
        {
            this.BackgroundImage = SolteVex.Properties.Resources.frm_desk_app_bg_2;
        }

        /// <summary>
        /// Runs before each menu display. For auto-installed or system apps the delete entry is
        /// disabled and hidden, and nothing in this class shows it again, so it stays hidden on
        /// later openings.
        /// </summary>
        private void cms_Opening(object sender, CancelEventArgs e)
        {
            //判断删除菜单可用性
            if (UC_App_Installed.LocalAppIsAutoInstall(currentOptionAppInstallId)
                || UC_App_Installed.LocalAppIsSystem(currentOptionAppInstallId))
            {
                cms.Items[0].Enabled = false;
                cms.Items[0].Visible = false;
            }
        }

        /// <summary>
        /// Must run before any menu action. It stores the install id, instance id and display name
        /// that Hide, DeleteItem and DetailItem use.
        /// </summary>
        public void InitializeData(long appId, long appInstanceId, string appName)
        {
            currentOptionAppInstallId = appId;
            currentOptionAppinstanceId = appInstanceId;
            currentOptionAppName = appName;
        }

        public void DeleteAppp(object sender, EventArgs e)
        {
           DeleteItem();
           
        }

        public void Hide(object sender, EventArgs e)
        {
            string sql;
            // Instance ids of 3 or less update T_Applications by the install id. Larger ones
            // update both t_sites and t_usesites by the instance id, passing the logged-in user's
            // ID to SQLiteHelper.
            if (currentOptionAppinstanceId <= 3)
            {
                sql = string.Format("update T_Applications set is_show_on_desk = 0 where UnifyId = {0}"
                          , currentOptionAppInstallId);
                //不是实例 只是安装在本地DB中
                SQLiteHelper.ExecuteNonQuery(sql);
            }
            else
            {
                sql = string.Format("update t_sites set is_show_on_desk = 0 where UnifyId = {0}"
                           , currentOptionAppinstanceId);

                SQLiteHelper.ExecuteNonQuery(sql, PublicValue.currentLoginedUser.ID);

                sql = string.Format("update t_usesites set is_show_on_desk = 0 where UnifyId = {0}"
                   , currentOptionAppinstanceId);
                SQLiteHelper.ExecuteNonQuery(sql, PublicValue.currentLoginedUser.ID);

            }
            
                // The desk is redrawn whichever branch ran.
                m_frmApplicationDesk.ReplayThisDesk();
           
        }

        public void View(object sender, EventArgs e)
        {
            DetailItem();
        }

        /// <summary>
        /// Asks for confirmation and does nothing on No. On Yes it sends an unsubscribe request
        /// built from the app ids, the creator and owner ids, the current user and fixed fields,
        /// then reads the XML reply. On success it removes the local row, and it redraws the desk
        /// whatever the outcome.
        /// </summary>
        private void DeleteItem()
        {
            ShoveMessageBox MyShoveMessageBox = new ShoveMessageBox("请问您确定要删除，名称是 " + this.currentOptionAppName + " 的应用", "系统提示", MessageBoxButtons.YesNo);
            if (MyShoveMessageBox.ShowDialog() == DialogResult.Yes)
            {
                SortedDictionary<string, string> sParams = new SortedDictionary<string, string>();
                sParams.Add("application_id", currentOptionAppInstallId.ToString());
                sParams.Add("instance_id", this.currentOptionAppinstanceId.ToString());
                sParams.Add("create_id", IsvClientFunction.GetApplicationCreateId(currentOptionAppInstallId).ToString());
                sParams.Add("owner_id", IsvClientFunction.GetInstallOwnerId(currentOptionAppinstanceId).ToString());
                sParams.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
                sParams.Add("explain", "无");
                sParams.Add("ver", "1.0");
                sParams.Add("action", "803");
                // The sorted parameters and IsvJumpPageUrl go to BuildUrl, and the resulting
                // string is fetched through GetURlHTML; the reply is then read as XML.
                string strsParams = EimsNet.PaySubmit.BuildUrl(EimsNet.PayConfig.IsvJumpPageUrl, sParams);
                string ret = FrmDeskSiteAdmin.GetURlHTML(strsParams);
                XmlDocument xmldoc = new XmlDocument(); ;
                xmldoc.XmlResolver = null;
                // A parse failure is swallowed here. The lookups below then work on whatever the
                // document holds, and a missing isv/head/result path ends in the catch that
                // reports failure.
                try
                {
                    xmldoc.LoadXml(ret);
                }
                catch
                {
                }
                if (xmldoc == null)
                {
                    ShoveMessageBox IsOK = new ShoveMessageBox("应用退订失败！", "失败");
                    IsOK.ShowDialog();
                }
                else
                {
                    try
                    {
                        // If any element on the isv/head/result or isv/head/description path is
                        // absent, SelectSingleNode returns null and the chained call throws into
                        // the catch below.
                        string strCode = xmldoc.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("result").InnerXml;
                        string strMessage = xmldoc.SelectSingleNode("isv").SelectSingleNode("head").SelectSingleNode("description").InnerXml;

                        //-1 文件缺失 -2 无权限删除
                        if (strCode == "-1")
                        {
                            ShoveMessageBox IsOK1 = new ShoveMessageBox("对不起, 安装文件数据丢失，请获取最新客户端或重装EIMS客户端", "失败");
                            IsOK1.ShowDialog();
                        }
                        else if (strCode == "-2")
                        {
                            ShoveMessageBox IsOK2 = new ShoveMessageBox("您当前的身份为应用使用权，无权限删除！", "失败");
                            IsOK2.ShowDialog();
                        }
                        else
                        {
                            // Any result code other than -1 and -2 leads to removing the local
                            // record, keyed by the instance id. The record comes from t_usesites
                            // when ExistsAppUser reports the current user for this install id, and
                            // otherwise from t_sites.
                            Boolean Oneret = false, Tworet = false;

                            if (SolteVex.PublicClass.IsvClientFunction.ExistsAppUser(currentOptionAppInstallId, PublicValue.currentLoginedUser.ID))
                            {
                                Oneret = SQLiteHelper.ExecuteNonQuery("delete from t_usesites where unifyId = " + this.currentOptionAppinstanceId.ToString(), PublicValue.currentLoginedUser.ID);
                            }
                            else
                            {
                                Tworet = SQLiteHelper.ExecuteNonQuery("delete from t_sites where unifyId = " + this.currentOptionAppinstanceId.ToString(), PublicValue.currentLoginedUser.ID);
                            }

                            // Only the branch that ran can set its flag, so this reports failure
                            // exactly when that single delete returned false.
                            if (Tworet == false && Oneret == false)
                            {
                                ShoveMessageBox IsOK1 = new ShoveMessageBox("本地数据退订失败！", "请重新登录");
                                IsOK1.ShowDialog();
                            }
                            else
                            {
                                ShoveMessageBox IsOK = new ShoveMessageBox("退订成功", "操作结果");
                                IsOK.ShowDialog();
                            }
                        }


                    }

                    catch
                    {
                        ShoveMessageBox IsOK = new ShoveMessageBox("应用退订失败！", "失败");
                        IsOK.ShowDialog();
                    }
                }


                //重绘页面
                m_frmApplicationDesk.ReplayThisDesk();
            }
        }

        private void DetailItem()
        {
            // Builds a list entry for this instance whose Name and Tag are both
            // "label_app_installed|" plus the install id. It opens the app shop through the desk
            // form and calls the shop's SubAppItemsClick with that entry.
            Sub_UC_App_List app_list = new Sub_UC_App_List(currentOptionAppinstanceId);
            app_list.Name = "label_app_installed" + "|" + this.currentOptionAppInstallId;
            app_list.Tag = "label_app_installed" + "|" + this.currentOptionAppInstallId;

            FrmDeskAppShop install_desk = m_frmApplicationDesk.Open_App_Shop();
            install_desk.SubAppItemsClick(app_list, new EventArgs());
        }

        private void mLabel_Text_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }



        /// <summary>
        /// 应用图标
        /// </summary>
        [System.ComponentModel.Description("应用图标")]
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Browsable(true)]
        public Image ImageControl
        {
            get
            {
                // The icon is the icon panel's background image, stretched to 80×80 by the layout
                // set in the constructor.
                return this.mPanel_ICO.BackgroundImage;
            }
            set
            {
                this.mPanel_ICO.BackgroundImage = value;
            }
        }

        /// <summary>
        /// 应用文本
        /// </summary>
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("应用文本")]
        public override string Text
        {
            get
            {
                return this.mLabel_Text.Text;
            }
            set
            {
                // The same string goes unchanged to the hidden temp_tp label and to the visible
                // caption; the getter reads back the caption.
                string str = value;
                temp_tp.Text = str;
                string duan_content_str = str;
                mLabel_Text.Text = duan_content_str;

            }
        }




    }






}
