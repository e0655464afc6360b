/*
 * Offers the logged-in user two account-creation choices and hands the chosen one to
 * FrmPopupUserAdd as a type code, 1 for the software-user option and 2 for the site-owner option,
 * with -1 as the third argument. The confirm button is hidden, so only the two option panels and
 * cancel act. Load hides the software-user option unless the current user's default_identity is 1.
 */
using System;
using Shove;

namespace SolteVex
{
    public partial class FrmPopupCreatUserSelect : FrmPopupWindowBase
    {
        public FrmPopupCreatUserSelect()
        {
            this.InitializeComponent();

            btnConfirm.Visible = false;
            btnCencel.HandleClick += new EventHandler<EventArgs>(this.btnCencel_HandleClick);
         
            // Panel and label share one handler, so a click on the text or on the panel around it
            // opens the same dialog.
            pCreateSoftUse.Click += new EventHandler(this.lblCreateSoftUse_Click);
            lblCreateSoftUse.Click += new EventHandler(this.lblCreateSoftUse_Click);
            pCreateSoftUse.MouseMove += new System.Windows.Forms.MouseEventHandler(this.button_MouseMove);
            pCreateSoftUse.MouseLeave += new System.EventHandler(this.button_MouseLeave);

            pCreateSiteOwner.Click += new EventHandler(this.lblCreateSiteOwner_Click);
            lblCreateSiteOwner.Click += new EventHandler(this.lblCreateSiteOwner_Click);
            pCreateSiteOwner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.button_MouseMove);
            pCreateSiteOwner.MouseLeave += new System.EventHandler(this.button_MouseLeave);

            this.labTitle.Text = "选择创建用户类型";
            this.Load += new EventHandler(this.FrmPopupCreatUserSelect_Load);
        }

        private void FrmPopupCreatUserSelect_Load(object sender,EventArgs e)
        {
            // Runs on each Load and reads PublicValue.currentLoginedUser at that moment; any value
            // other than 1 hides this option, while the site-owner panel is never hidden here.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                pCreateSoftUse.Visible = true;
            }
            else
            {
                pCreateSoftUse.Visible = false;
            }
        }

        #region 按键鼠标移动相关

        private void button_MouseMove(object sender, EventArgs e)
        {
            // Sets the cursor on the whole form rather than the panel, which is why MouseLeave
            // must reset it to Default.
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        #endregion

        #region 按键响应

        private void btnCencel_HandleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was shown modally.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void lblCreateSoftUse_Click(object sender, EventArgs e)
        {
            // This form stays open after the add dialog returns, so another account can be
            // created; the success message appears only on OK.
            FrmPopupUserAdd usersAdd = new FrmPopupUserAdd(PublicValue.currentLoginedUser, 1, -1);
            if (usersAdd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.MessageBox.Show("软件使用者创建成功");
            }
        }

        private void lblCreateSiteOwner_Click(object sender, EventArgs e)
        {
            FrmPopupUserAdd usersAdd = new FrmPopupUserAdd(PublicValue.currentLoginedUser, 2, -1);
            if (usersAdd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.MessageBox.Show("网站拥有者用户创建成功");
            }
        }

        #endregion

    }
}
