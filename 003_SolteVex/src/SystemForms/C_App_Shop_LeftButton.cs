/*
 * Panel that serves as one entry in the left list of the FrmDeskAppShop window. One constructor
 * builds an app entry, labelled with the name from FrmDeskAppShop.GetAppNameByAppId and tagged
 * with the app id; the other builds a category entry showing the caller's text. Pointer enter and
 * leave on the full-size label swap the background image and text colour. IsSelected sets the
 * selected look, which the leave handler keeps while isSelected is true.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 应用商店左侧按钮
    /// </summary>
    class C_App_Shop_LeftButton : Panel
    {
        private FrmDeskAppShop mShopDesk;

        /// <summary>
        /// A value of app_error_id means this button is not for an app; the category constructor
        /// leaves it at that value.
        /// </summary>
        private long mApp_Id = FrmDeskAppShop.app_error_id;  //子应用ID

        /// <summary>
        /// Written only by the category constructor; an app entry keeps app_error_id here.
        /// </summary>
        private long m_appTypeid = FrmDeskAppShop.app_error_id;//应用类型ID

        /// <summary>
        /// Read only by InitializeData during construction, so changing it later does not relabel
        /// the entry.
        /// </summary>
        public bool IsPrivate = false;   //是否私密应用

        /// <summary>
        /// Carries the shown text and, for an app entry, the app id in Tag.
        /// </summary>
        public Label mLabel_Text;     //应用名称标签

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="app_id">应用ID</param>
        /// <param name="shopDesk">应用商店窗口</param>
        public C_App_Shop_LeftButton(long app_id, FrmDeskAppShop shopDesk, bool isPrivatek)
        {
            // IsPrivate must be stored before InitializeData, which reads it to choose the suffix.
            mApp_Id = app_id;
            mShopDesk = shopDesk;
            IsPrivate = isPrivatek;
            // Both constructors give the same fixed 147 by 28 size.
            this.Size = new Size(147, 28);
            mLabel_Text = new Label();
            mLabel_Text.Cursor = Cursors.Hand;
            mLabel_Text.TextAlign = ContentAlignment.MiddleLeft;
            mLabel_Text.ForeColor = Color.White;
            mLabel_Text.BackColor = Color.Transparent;
            mLabel_Text.MouseEnter += new EventHandler(mPanel_Img_MouseHover);
            mLabel_Text.MouseLeave += new EventHandler(mPanel_Img_MouseLeave);
            this.Controls.Add(mLabel_Text);
            mLabel_Text.Dock = DockStyle.Fill;
            // The label is docked to fill the whole panel and sits on top, so it receives the
            // pointer events; this is why the hover and leave handlers are attached to the label
            // and not to the panel.
            mLabel_Text.BringToFront();
            // This overrides the white set above, so an unselected button starts with the same
            // grey that the leave handler restores.
            mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);
            // Starts with the unselected background in Center layout, matching what the leave
            // handler restores.
            BackgroundImage = SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            BackgroundImageLayout = ImageLayout.Center;
            // This must run after mLabel_Text is created, because it writes the app name into the
            // label.
            InitializeData();
        }

        /// <summary>
        /// Constructor for a category label. mApp_Id stays at app_error_id, so InitializeData is
        /// not called and the given text is shown unchanged.
        /// </summary>
        public C_App_Shop_LeftButton(long appTypeid, FrmDeskAppShop shopDesk,string text)
        {
            // appTypeid is stored, but the shown text comes only from the text argument.
            m_appTypeid = appTypeid;
            mShopDesk = shopDesk;
            this.Size = new Size(147, 28);
            mLabel_Text = new Label();
            mLabel_Text.Cursor = Cursors.Hand;
            mLabel_Text.TextAlign = ContentAlignment.MiddleLeft;
            mLabel_Text.ForeColor = Color.White;
            mLabel_Text.BackColor = Color.Transparent;
            mLabel_Text.MouseEnter += new EventHandler(mPanel_Img_MouseHover);
            mLabel_Text.MouseLeave += new EventHandler(mPanel_Img_MouseLeave);
            // A null text leaves the label empty, since a WinForms control's Text reads back as an
            // empty string.
            mLabel_Text.Text = text;
            this.Controls.Add(mLabel_Text);
            mLabel_Text.Dock = DockStyle.Fill;
            mLabel_Text.BringToFront();
            mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);
            BackgroundImage = SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            BackgroundImageLayout = ImageLayout.Center;
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitializeData()
        {
            //如果应用ID有效
            if (mApp_Id != FrmDeskAppShop.app_error_id)
            {
                //初始化应用名称
                string viewName = FrmDeskAppShop.GetAppNameByAppId(mApp_Id);
                
                // An empty name still yields "  ", or "  (私)" for a private app.
                if (IsPrivate)
                {
                    // The two leading spaces indent the name away from the left edge. Private apps
                    // get the "(私)" suffix, for example "  Notes(私)".
                    mLabel_Text.Text =string.Format("  {0}(私)", viewName);
                }
                else
                {
                    mLabel_Text.Text = string.Format("  {0}", viewName);
                }
                // The Tag holds the app id as a string, for example "42".
                mLabel_Text.Tag = mApp_Id.ToString();
            }
        }
        //事件方法
        #region
        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPanel_Img_MouseLeave(object sender, EventArgs e)
        {
            //不是选中状态
            if (!isSelected)
            {
                //设置界面
                mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);

                // Only the unselected look is restored here, so a selected button is not reset
                // when the pointer leaves it.
                this.BackgroundImage = SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
                this.BackgroundImageLayout = ImageLayout.Center;
            }

        }

        /// <summary>
        /// 鼠标悬浮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPanel_Img_MouseHover(object sender, EventArgs e)
        {
            // The hover look is applied whether or not the button is selected.
            mLabel_Text.ForeColor = Color.FromArgb(45, 45, 45);
            // On a selected entry this turns the white text dark grey and switches Stretch to
            // Center, and leaving does not restore them.
            this.BackgroundImage = SolteVex.Properties.Resources.app_shop_left_button_1;
            this.BackgroundImageLayout = ImageLayout.Center;
        }

        /// <summary>
        /// Declared here but shared by the leave handler and IsSelected; it starts false, so a new
        /// entry is unselected.
        /// </summary>
        bool isSelected = false;
        /// <summary>
        /// 设置/获取是否选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The look is applied on every set, even when the value is unchanged.
                isSelected = value;

                if (isSelected)
                {
                    this.BackgroundImage = SolteVex.Properties.Resources.app_shop_left_button_1;
                    // Selection uses a Stretch layout, while hover and leave use Center.
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                    mLabel_Text.ForeColor = Color.White;
                }
                else
                {
                    // Deselecting applies the unselected image with Stretch layout, which stays
                    // until a pointer handler switches it back to Center.
                    this.BackgroundImage = SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                    mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);
                }
            }
        }
        #endregion

        /// <summary>
        /// 控件文字描述
        /// </summary>
        [Description("应用图标"), Category("外观"), Browsable(true)]
        public override string Text
        {
            // The panel's own Text is not used; reads and writes go to the label, and Browsable
            // lets the designer show and set it.
            set
            {
                this.mLabel_Text.Text = value;
            }
            get
            {
                return this.mLabel_Text.Text;
            }
        }
    }
}
