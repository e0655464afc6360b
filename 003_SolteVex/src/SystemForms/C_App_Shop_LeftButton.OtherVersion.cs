/*
 * Panel used as one entry in the left list of FrmDeskAppShop. It shows either an app, whose name
 * comes from FrmDeskAppShop.GetAppNameByAppId with "(私)" added for private apps, or a category
 * with text supplied by the caller. A label docked over the whole panel carries the text and the
 * hover and leave handlers, which swap the background image and text colour. IsSelected applies
 * the selected look, and the leave handler checks it so a selected entry keeps that look.
 */
using System;
using Shove.Database;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace SolteVex.SystemForms
{
    class C_App_Shop_LeftButton : Panel
    {
        private FrmDeskAppShop mShopDesk;

        public Label mLabel_Text;

        public bool IsPrivate = false;
 
        /// <summary>
        /// Stays at app_error_id for a category entry, which is how InitializeData tells that there
        /// is no app to name.
        /// </summary>
        private long mApp_Id=FrmDeskAppShop.app_error_id;

        private long m_appTypeid = FrmDeskAppShop.app_error_id;

        private bool isSelected=false;

        // 注册应用程序
        public C_App_Shop_LeftButton(long app_id, FrmDeskAppShop shopDesk,bool isPrivatek)
        {
            mApp_Id = app_id;
            this.mShopDesk = shopDesk;
            this.IsPrivate = isPrivatek;
            this.Size = new Size(147, 28);
            mLabel_Text = new Label();
            mLabel_Text.Cursor = Cursors.Hand;
            mLabel_Text.TextAlign = ContentAlignment.MiddleLeft;
            mLabel_Text.ForeColor = Color.White;
            mLabel_Text.BackColor = Color.Transparent;

            mLabel_Text.MouseEnter += new EventHandler(mPanel_Img_MouseHover);
            mLabel_Text.MouseLeave += new EventHandler(mPanel_Img_MouseLeave);
           
            this.Controls.Add(mLabel_Text);
            // Docked to fill and brought to the front, the label covers the panel and gets the
            // pointer events, so the handlers are hooked on it.
            mLabel_Text.Dock = DockStyle.Fill;
            mLabel_Text.BringToFront();

            // Replaces the white set above, so a new entry starts in the grey that the leave
            // handler restores.
            mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);

            this.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.BackgroundImageLayout = ImageLayout.Center;
      

            InitializeData();
            
        }

        // 注册应用程序类型
        public C_App_Shop_LeftButton(long appTypeid, FrmDeskAppShop shopDesk,string text)
        {
            m_appTypeid = appTypeid;
            this.mShopDesk = shopDesk;
            this.Size = new Size(147, 28);
            mLabel_Text = new Label();
            mLabel_Text.Cursor = Cursors.Hand;
            mLabel_Text.TextAlign = ContentAlignment.MiddleLeft;
            mLabel_Text.ForeColor = Color.White;
            mLabel_Text.BackColor = Color.Transparent;

            mLabel_Text.MouseEnter += new EventHandler(mPanel_Img_MouseHover);
            mLabel_Text.MouseLeave += new EventHandler(mPanel_Img_MouseLeave);

            // The caller's text is shown as given; no name lookup or padding is applied.
            mLabel_Text.Text = text;

            this.Controls.Add(mLabel_Text);
            mLabel_Text.Dock = DockStyle.Fill;
            mLabel_Text.BringToFront();
            mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);

            this.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.BackgroundImageLayout = ImageLayout.Center;
        }


        private void InitializeData()
        {
            if (mApp_Id != FrmDeskAppShop.app_error_id)
            {
                string appName=FrmDeskAppShop.GetAppNameByAppId(mApp_Id);

                if (IsPrivate)
                {
                    // Two leading spaces indent the name; a private app named "Notes" shows as "
                    // Notes(私)".
                    mLabel_Text.Text = string.Format("  {0}(私)", appName);
                }
                else
                {
                    mLabel_Text.Text = string.Format("  {0}", appName);
                }

                // The app id is kept on the label as a string, for example "42".
                this.mLabel_Text.Tag = this.mApp_Id.ToString();
            }
        }

        private void mPanel_Img_MouseLeave(object sender, EventArgs e)
        {
            if (!isSelected)
            {
                this.mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);

                this.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
                this.BackgroundImageLayout = ImageLayout.Center;
            }
        }

        /// <summary>
        /// Hooked to MouseEnter, so it runs as soon as the pointer enters, even on a selected
        /// entry, and it uses Center layout.
        /// </summary>
        private void mPanel_Img_MouseHover(object sender, EventArgs e)
        {
            this.mLabel_Text.ForeColor = Color.FromArgb(45, 45, 45);

            this.BackgroundImage = global::SolteVex.Properties.Resources.app_shop_left_button_1;
            this.BackgroundImageLayout = ImageLayout.Center;
            
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;

                if (isSelected)
                {
                    this.BackgroundImage = global::SolteVex.Properties.Resources.app_shop_left_button_1;
                    // Both the selected and unselected states use Stretch layout, while the
                    // constructors and pointer handlers use Center.
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                    this.mLabel_Text.ForeColor = Color.White;
                }
                else
                {
                    this.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                    this.mLabel_Text.ForeColor = Color.FromArgb(103, 103, 103);
                }
            }
        }
    

        [Browsable(true), Description("应用图标"), Category("外观")]
        public override string Text
        {
            // Text is forwarded to the label, so text set on the control appears in the label.
            set { mLabel_Text.Text = value; }
            get { return mLabel_Text.Text; }
        }

    }
}
