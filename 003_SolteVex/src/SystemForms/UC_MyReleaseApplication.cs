/*
 * Form for publishing an application. The constructor builds the controls, then fills the category
 * list from GetAppItemsList, keeping each row's Name as display text and UnifyId as value.
 * Clicking release checks the name, category and price, then sends the form values and the
 * logged-in user's ID and company name to try_release_application, and shows the outcome in
 * lbMessage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 发布我的应用：填写应用的名称、分类、介绍、地址和价格，提交到消息服务器（try_release_application）。
    /// </summary>
    public class UC_MyReleaseApplication : UserControl
    {
        private Label lbTitle;
        private TextBox tbName;
        private ComboBox cbType;
        private TextBox tbBrief;
        private TextBox tbDescription;
        private TextBox tbUrl;
        private TextBox tbPrice;
        private TextBox tbPriceUnit;
        private CheckBox cbPrivate;
        private Button btnRelease;
        private Label lbMessage;
        private readonly FrmDeskAppShop shop;

        public UC_MyReleaseApplication(FrmDeskAppShop shop)
        {
            this.shop = shop;
            // Must run before the category loop, because cbType is only created inside
            // InitializeComponent.
            InitializeComponent();
            System.Data.DataTable types = PublicClass.IsvClientFunction.GetAppItemsList();
            if (types != null)
            {
                foreach (System.Data.DataRow dr in types.Rows)
                {
                    // The UnifyId stored as Value is read back in btnRelease_Click as the type id.
                    cbType.Items.Add(new System.Web.UI.WebControls.ListItem(dr["Name"].ToString(), dr["UnifyId"].ToString()));
                }
            }
            // With no categories loaded, SelectedItem stays null and the click handler refuses to
            // submit.
            if (cbType.Items.Count > 0) cbType.SelectedIndex = 0;
        }

        private void btnRelease_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Trim() == "" || cbType.SelectedItem == null)
            {
                lbMessage.Text = "请填写应用名称并选择分类";
                return;
            }
            // A blank price is sent as 0, "12.5" as 12.5, and "abc" stops submission.
            float price = 0;
            if (tbPrice.Text.Trim() != "" && !float.TryParse(tbPrice.Text.Trim(), out price))
            {
                lbMessage.Text = "价格应为数字";
                return;
            }
            Users user = PublicValue.currentLoginedUser;
            string error = "";
            int typeId = Shove._Convert.StrToInt(((System.Web.UI.WebControls.ListItem)cbType.SelectedItem).Value, -1);
            int result = PublicValue.messageLogics.try_release_application(user.ID, tbName.Text.Trim(), typeId, -1, -1, tbBrief.Text.Trim(),
                tbDescription.Text, "", "", "1.0", price, tbPriceUnit.Text.Trim(), "", user.company_name, "", "", "", "", tbUrl.Text.Trim(), "",
                cbPrivate.Checked ? 1 : 0, 0, 1, Guid.NewGuid().ToString(), "", ref error);
            // Only a negative result counts as failure, with the text that try_release_application
            // wrote into error; zero or positive is reported as submitted for review.
            lbMessage.Text = result < 0 ? "发布失败：" + error : "应用已提交，审核通过后出现在应用商店中";
        }

        /// <summary>
        /// The label sits 3 px lower than its box so their text lines up; any height over 21, such
        /// as the 80 used for the description, gives a multiline box.
        /// </summary>
        private TextBox Row(string text, int top, int height)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(20, top + 3);
            label.Text = text;
            TextBox box = new TextBox();
            box.Location = new Point(110, top);
            box.Size = new Size(360, height);
            box.Multiline = height > 21;
            this.Controls.Add(label);
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lbTitle = new Label();
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lbTitle.ForeColor = Color.FromArgb(0, 53, 100);
            this.lbTitle.Location = new Point(20, 15);
            this.lbTitle.Text = "发布我的应用";
            this.Controls.Add(this.lbTitle);
            this.tbName = Row("应用名称：", 50, 21);
            Label typeLabel = new Label();
            typeLabel.AutoSize = true;
            typeLabel.Location = new Point(20, 83);
            typeLabel.Text = "应用分类：";
            this.Controls.Add(typeLabel);
            this.cbType = new ComboBox();
            this.cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbType.Location = new Point(110, 80);
            this.cbType.Size = new Size(200, 21);
            this.Controls.Add(this.cbType);
            this.tbBrief = Row("简介：", 110, 21);
            this.tbDescription = Row("介绍：", 140, 80);
            this.tbUrl = Row("应用地址：", 230, 21);
            this.tbPrice = Row("价格：", 260, 21);
            this.tbPriceUnit = Row("计价单位：", 290, 21);
            this.cbPrivate = new CheckBox();
            this.cbPrivate.AutoSize = true;
            this.cbPrivate.Location = new Point(110, 320);
            this.cbPrivate.Text = "私有应用（只有授权的用户可以安装）";
            this.Controls.Add(this.cbPrivate);
            this.btnRelease = new Button();
            this.btnRelease.Location = new Point(110, 350);
            this.btnRelease.Size = new Size(80, 25);
            this.btnRelease.Text = "发 布";
            this.btnRelease.Click += new EventHandler(this.btnRelease_Click);
            this.Controls.Add(this.btnRelease);
            this.lbMessage = new Label();
            this.lbMessage.ForeColor = Color.Red;
            this.lbMessage.Location = new Point(20, 385);
            this.lbMessage.Size = new Size(500, 20);
            this.Controls.Add(this.lbMessage);
            this.BackColor = Color.White;
            this.Name = "UC_MyReleaseApplication";
            this.Size = new Size(800, 500);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
