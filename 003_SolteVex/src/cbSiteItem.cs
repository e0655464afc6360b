/*
 * One clickable entry in the site list shown by FrmSiteCbList, holding a site's id, name and
 * company. Hovering over the control or either label first resets the background and text colour
 * of every control in the same parent, then gives this item a stretched highlight image, so only
 * one entry looks highlighted at a time. Clicking the control or the name label copies the site
 * into PublicValue.nowSite, clears isShowAllSite, closes the list form and asks the application
 * desk to redisplay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolteVex;

namespace SolteVex
{
    public class cbSiteItem : UserControl
    {
        /// <summary>  
        /// 必需的设计器变量。  
        /// </summary>  
        private IContainer components = null;
        public System.Windows.Forms.Label lbSiteName;
        public System.Windows.Forms.Label lbLeft;
        private FrmSiteCbList _fsc;
        private string _siteId = "";
        private string _company = "";
        private FrmApplicationDesk _frm_application;
        private Color defaultcolor;

        /// <summary>  
        /// 清理所有正在使用的资源。  
        /// </summary>  
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>  
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>  
        /// 设计器支持所需的方法 - 不要修改  
        /// 使用代码编辑器修改此方法的内容。  
        /// </summary>  
        private void InitializeComponent()
        {
            this.lbSiteName = new System.Windows.Forms.Label();
            this.lbLeft = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbSiteName
            // 
            this.lbSiteName.AutoEllipsis = true;
            this.lbSiteName.BackColor = System.Drawing.Color.Transparent;
            this.lbSiteName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSiteName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lbSiteName.Location = new System.Drawing.Point(8, 3);
            this.lbSiteName.Name = "lbSiteName";
            this.lbSiteName.Size = new System.Drawing.Size(45, 19);
            this.lbSiteName.TabIndex = 1;
            this.lbSiteName.Text = "label2";
            this.lbSiteName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbLeft
            // 
            this.lbLeft.AutoSize = true;
            this.lbLeft.BackColor = System.Drawing.Color.Transparent;
            this.lbLeft.Location = new System.Drawing.Point(-1, 7);
            this.lbLeft.Name = "lbLeft";
            this.lbLeft.Size = new System.Drawing.Size(11, 12);
            this.lbLeft.TabIndex = 0;
            this.lbLeft.Text = " ";
            // 
            // cbSiteItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.lbSiteName);
            this.Controls.Add(this.lbLeft);
            this.DoubleBuffered = true;
            this.Name = "cbSiteItem";
            this.Size = new System.Drawing.Size(71, 24);
            this.MouseLeave += new System.EventHandler(this.cbSiteItem_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cbSiteItem_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public cbSiteItem(string itemName, string siteId, string company, FrmSiteCbList fsc, FrmApplicationDesk frm_aplication)
        {
            
            InitializeComponent();

            _frm_application = frm_aplication;
            lbSiteName.Text = itemName;
            // SiteName reads Tag rather than Text, so the name must be stored here as well.
            lbSiteName.Tag = itemName;
            _siteId = siteId;
            _company = company;
            _fsc = fsc;
            // Captured after InitializeComponent, so it holds the designer grey (106,106,106) that
            // the hover code restores on sibling controls.
            defaultcolor = this.lbSiteName.ForeColor;

            // Child labels receive mouse events in place of the control under them, so each label
            // forwards its moves to both the highlight handler and the cursor handler, making the
            // whole item react.
            lbLeft.MouseMove += new MouseEventHandler(cbSiteItem_MouseMove);
            lbLeft.MouseMove += new MouseEventHandler(lbSite_MouseMove);
            lbSiteName.MouseMove += new MouseEventHandler(cbSiteItem_MouseMove);
            lbSiteName.MouseMove += new MouseEventHandler(lbSite_MouseMove);
            lbSiteName.MouseLeave += new EventHandler(cbSiteItem_MouseLeave);
            lbLeft.MouseLeave += new EventHandler(cbSiteItem_MouseLeave);
            lbSiteName.MouseLeave += new EventHandler(lbSite_MouseLeave);
            // Only the name label and the control itself take clicks; lbLeft does not.
            lbSiteName.Click += new EventHandler(item_Click);

            MouseMove += new MouseEventHandler(lbSite_MouseMove);
            MouseLeave += new EventHandler(lbSite_MouseLeave);
            Click += new EventHandler(item_Click);
        }

        public string SiteName
        {
            get { return lbSiteName.Tag.ToString(); }
        }
        public string SiteId
        {
            get { return _siteId; }
        }
        public string Company
        {
            get { return _company; }
        }

        private void cbSiteItem_MouseMove(object sender, MouseEventArgs e)
        {

            // If the item has no parent, reading Parent.Controls throws. The message box is then
            // shown and the highlight is skipped.
            try
            {
                //清除全部
                Control.ControlCollection parents = this.Parent.Controls;
                if (parents != null)
                {
                    foreach (Control parent in parents)
                    {
                        parent.BackgroundImage = null;
                        parent.ForeColor = defaultcolor;
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("错误信息:" + ex.Message);
                return;
            }

            //再显示
            BackgroundImage = SolteVex.Properties.Resources.desk_sitelist_center_move;
            BackgroundImageLayout = ImageLayout.Stretch;

            // Only a label sender turns light; a move over the bare control highlights the
            // background but leaves the text grey.
            if (sender is Label)
            {
                Label lb = sender as Label;
                lb.ForeColor = Color.FromArgb(250, 250, 250);
            }

        }

        /// <summary>
        /// Registered for the control and both labels, so leaving any of them clears the highlight
        /// until the next MouseMove sets it again.
        /// </summary>
        private void cbSiteItem_MouseLeave(object sender, EventArgs e)
        {
            BackgroundImage = null;
            lbSiteName.ForeColor = Color.FromArgb(106, 106, 106);
        }

        private void lbSite_MouseMove(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void lbSite_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void item_Click(object sender, EventArgs e)
        {
            // The selection is written to shared state before the list closes and DisplayDesk
            // runs.
            PublicValue.nowSite.SiteId = SiteId;
            PublicValue.nowSite.SiteName = SiteName;
            PublicValue.nowSite.Company = Company;
            PublicValue.isShowAllSite = false;
            _fsc.Close();
            _frm_application.DisplayDesk();
        }
    }
}
