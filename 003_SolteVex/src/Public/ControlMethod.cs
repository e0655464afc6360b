/*
 * Reads the local SQLite table T_CONTROLS for controls whose server version is newer than the
 * client version, and fills the panel of the given ControlShop with two update buttons and one
 * checkbox per such control. The panel is stored in the static mset_web so the click handlers can
 * reach it, so AddControls has to run before either handler. A click collects the chosen boxes,
 * swaps the panel contents for a progress bar and starts an FTP download for each chosen control.
 * It then calls ControlUnZip(false) and shows a finish button whose click empties the panel.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Shove;
using TelviRen;
using System.Drawing;

namespace SolteVex.Public
{
    public class ControlMethod
    {
        /// <summary>
        /// 版本比较
        /// </summary>
        public static bool ComparisonVersion(ControlShop cshop)
        {
            DataTable control = SQLiteHelper.GetDataTable("SELECT * FROM T_CONTROLS WHERE SERVERVERSION > CLIENTVERSION");
            if (control != null && control.Rows.Count > 0)
            {
                if (cshop != null)
                {
                    // Clearing first keeps repeated calls from stacking a second set of buttons
                    // and checkboxes on the panel.
                    cshop.set_web.Controls.Clear();
                    AddControls(cshop.set_web, control);
                }
            }
            // The result is false on every path, so callers cannot tell from it whether any
            // updates were found.
            return false;
        }
        
        /// <summary>
        /// Only one panel is tracked at a time. It is assigned on every AddControls call, even when
        /// the table turns out to be empty.
        /// </summary>
        private static Panel mset_web;
        /// <summary>
        /// 添加操作按钮和需要更新的控件
        /// </summary>
        /// <param name="set_web"></param>
        /// <param name="dt"></param>
        private static void AddControls(Panel set_web,DataTable dt)
        {
            mset_web = set_web;
            if (dt == null || dt.Rows.Count <= 0)
            {
                return;
            }
            ShoveButton sball = new ShoveButton();
            // The loading image shows while the checkboxes are built and is replaced by lan_1 once
            // the loop finishes.
            sball.BackgroundImage = global::SolteVex.Properties.Resources.loading;
            sball.BackImage = global::SolteVex.Properties.Resources.loading;
            sball.HoverImage = global::SolteVex.Properties.Resources.lan_2;
            sball.Text = "更新选定控件";
            sball.Location = new System.Drawing.Point(20, 10);
            sball.Width = 80;
            sball.HandleClick += new EventHandler<LeftButtonEventArgs>(sball_HandleClick);
            sball.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            set_web.Controls.Add(sball);

            ShoveButton sbAll = new ShoveButton();
            sbAll.Text = "更新所有控件";
            sbAll.BackgroundImage = global::SolteVex.Properties.Resources.loading;
            sbAll.BackImage = global::SolteVex.Properties.Resources.loading;
            sbAll.HoverImage = global::SolteVex.Properties.Resources.lan_2;
            sbAll.Location = new System.Drawing.Point(130, 10);
            sbAll.Width = 80;
            sbAll.HandleClick += new EventHandler<LeftButtonEventArgs>(sball_HandleClick);
            sbAll.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            set_web.Controls.Add(sbAll);

            int i = 0;
            int j = 0;
            for (int DataIndex = 0; DataIndex < dt.Rows.Count; DataIndex++)
            {
                CheckBox cbControls = new CheckBox();
                // Checkboxes are laid out seven per row. For example, DataIndex 9 gives row i=1
                // and column j=2, so x = 10 + 2*(Width+5) + 25 and y = 10 + 1*(Height+5) + 50.
                i = DataIndex / 7;
                j = DataIndex % 7;
                
                cbControls.Text = dt.Rows[DataIndex]["Name"].ToString();
                // The Tag carries the UnifyId as a string, which the click handler parses back to
                // find the FTP row.
                cbControls.Tag = dt.Rows[DataIndex]["UnifyId"].ToString();
                
                cbControls.Location = new System.Drawing.Point(
                    10 + j * (cbControls.Width + 5) + 25,
                    10 + i * (cbControls.Height + 5) + 50);
                set_web.Controls.Add(cbControls);
            }

            sball.BackgroundImage = global::SolteVex.Properties.Resources.lan_1;
            sball.BackImage = global::SolteVex.Properties.Resources.lan_1;
            sbAll.BackgroundImage = global::SolteVex.Properties.Resources.lan_1;
            sbAll.BackImage = global::SolteVex.Properties.Resources.lan_1;

        }
        /// <summary>
        /// 添加更新进度条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void sball_HandleClick(object sender, LeftButtonEventArgs e)
        {
            List<CheckBox> lstCheckBoxs = new List<CheckBox>();
            lstCheckBoxs.Clear();
            // If the sender is not a ShoveButton, the list stays empty: the progress bar and
            // finish button still appear, but no download starts.
            ShoveButton shoved = sender as ShoveButton;
            if (shoved != null)
            {
                foreach (System.Windows.Forms.Control c in mset_web.Controls)
                {
                    CheckBox ckbox = c as CheckBox;
                    if (ckbox != null)
                    {
                        // The select-all button takes every box. The other button takes only
                        // checked boxes.
                        if (shoved.Text != "更新所有控件" && ckbox.Checked == false)
                        {
                            continue;
                        }
                        lstCheckBoxs.Add(ckbox);
                    }
                }
            }
            

            #region 加载显示进度条
            Shove_ProState pns = new Shove_ProState();
            pns.Size = new Size(360, 25);
            pns.GoWidth = 0;
            // goche is the per-item progress step. Integer division gives 0 for fewer than 360
            // boxes (for example, 5/360 = 0), and 0 is then replaced by 360. With 720 boxes the
            // step is 2.
            int goche = lstCheckBoxs.Count; 
            goche /= 360;
            if (!(goche > 0))
                goche = 360;
            // The checkboxes are removed from the panel here, but they stay reachable through
            // lstCheckBoxs, which the loop below still reads.
            mset_web.Controls.Clear();
            mset_web.Controls.Add(pns);
            pns.Location = new Point(mset_web.Width / 2 - pns.Width, mset_web.Height / 2 - pns.Height);
            #endregion
            pns.GoWidth = 0;

            foreach (CheckBox ckb in lstCheckBoxs)
            {
                // A tag that does not parse becomes -1 and is still used in the query.
                int unifyid = Shove._Convert.StrToInt(ckb.Tag.ToString(), -1);
                DataTable dt = Shove.SQLiteHelper.GetDataTable("SELECT * FROM T_CONTROLS WHERE UNIFYID = " + unifyid);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    string ip = dr["FtpIp"].ToString();
                    string path = dr["FtpPath"].ToString();
                    // The port falls back to 21 when the stored value does not parse.
                    int port = Shove._Convert.StrToInt(dr["FtpPort"].ToString(), 21);
                    string userName = dr["FtpUserName"].ToString();
                    string password = dr["FtpPassword"].ToString();
                    // For UnifyId 12 this gives "EIMS_C_12", and "EIMS_C_12.rar" is requested.
                    string fileName = "EIMS_C_" + unifyid;
                    FtpInfo Ftp = new FtpInfo(ip, path, port, userName, password,unifyid);
                    Ftp.Start(fileName + ".rar");
                    
                }
                // Progress advances for every box, including ones whose row was not found.
                pns.GoWidth += goche;
            }
            #region 显示结束按钮
            ShoveButton sbok = new ShoveButton();
            sbok.Text = "更新结束";
            sbok.Width = 103;
            sbok.ShoeButtonTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            sbok.BackgroundImage = global::SolteVex.Properties.Resources.lan_0;
            sbok.BackImage = global::SolteVex.Properties.Resources.lan_0;
            sbok.HoverImage = global::SolteVex.Properties.Resources.lv_2;
            sbok.Location = new Point(pns.Location.X + pns.Width / 2, pns.Location.Y + 50);
            sbok.HandleClick += new EventHandler<LeftButtonEventArgs>(sbok_HandleClick);
            // A new ControlShop is created here rather than reusing the one passed to
            // ComparisonVersion, and ControlUnZip(false) runs only after Start has been called for
            // every selected control.
            Public.ControlShop cs = new ControlShop();
            cs.ControlUnZip(false);
            mset_web.Controls.Add(sbok);
            #endregion
        }
        /// <summary>
        /// 更新UI数据访问接口
        /// </summary>
        /// <param name="data"></param>
        public static void UpDateControl(DataTable data)
        {
        }
        /// <summary>
        /// 单击确定 清除提示界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void sbok_HandleClick(object sender, LeftButtonEventArgs e)
        {
            // This removes everything on the panel, including the progress bar and the finish
            // button itself.
            mset_web.Controls.Clear();
        }

        
    }
}
