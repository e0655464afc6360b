/*
 * Profile panel that loads a user's record from the cloud business logic into text boxes, sex
 * buttons and status labels, and saves edits back. BindUserInfo is the central path. Both
 * constructors call it, Submit calls it again after saving one's own profile, and the activation
 * link calls it after its dialog. For the signed-in user it also updates the cached user in
 * PublicValue, and on every successful load it asks the desk form to rebind. The user id kept in
 * lb_baseInfo_EIMSID connects the load to the later save.
 */
namespace SolteVex
{
    using global::SolteVex.Business;
    using global::SolteVex.Properties;
    using global::SolteVex.UControl.Detail;
    using TelviRen;
    using TelviRen.Controls;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Profile panel for one user. The first constructor opens the signed-in user's own profile.
    /// The second opens any user, read-only or editable. Fields load from the cloud service when
    /// the panel is constructed.
    /// </summary>
    public class UC_BaseInfo : UserControl
    {
        /// <summary>
        /// Stays null, and Dispose checks for that.
        /// </summary>
        private IContainer components = null;
        private Panel panel_C_BaseInfo;
        private Label lb_BaseInfo_Actived;
        private Panel pl_BaseInfo_NeedActive;
        private Label label37;
        private Label lb_BaseInfo_NoActive;
        private Label label13;
        private ShoveTextBox2 tb_baseInfo_UserName;
        private Label lbUserName;
        public WeldeTix bt_baseInfo_Cancel;
        public WeldeTix bt_baseInfo_Submit;
        private Label lb_baseInfo_EIMSID;
        public Label lb_baseInfo_UserLimit;
        private ShoveTextBox2 tb_baseInfo_Address;
        private ShoveTextBox2 tb_baseInfo_postCode;
        private ShoveTextBox2 tb_baseInfo_Mobile;
        private ShoveTextBox2 tb_baseInfo_faxNum;
        private ShoveTextBox2 tb_baseInfo_CooPhone;
        private ShoveTextBox2 tb_baseInfo_Email;
        private Label lbStatus;
        private Label label36;
        private Label lbMobile;
        private Label lbConPhone;
        private Label lbAddress;
        private Label label5;
        private Label lbCompany;
        private Label lbEmail;
        private Label label3;
        private Label lbUserInfo;
        private Panel panel_spline;
        private Label label_default_loginsetting;
        private Label label6;
        private Label label4;
        private Label label2;
        private Label label1;
        private Label label_eimssoftId;
        private Label label7;
        private ShoveTextBox2 tb_baseInfo_CompanyName;
        private Label lbCompanyName;
        private Panel pl_BaseInfo_NeedActive_Show;
        private Label lbl_isEmailVerify;
        private Label label11;
        private Label label8;
        private Label label9;
        private SytazaRadioButton rbt_BaseInfo_girl;
        private Label label10;
        private SytazaRadioButton rbt_BaseInfo_boy;
        /// <summary>
        /// Desk form whose BindUserInfo is called after every successful load. It must not be null.
        /// </summary>
        private FrmApplicationDesk m_frmDesk = null;
        /// <summary>
        /// List to rebind after saving another user. It is null in own-profile mode and is checked
        /// before use.
        /// </summary>
        private UC_MyCreate_UserList m_uC_myCreate_UserList = null;
        /// <summary>
        /// Edit flag from the second constructor. It stays false in own-profile mode.
        /// </summary>
        private bool isEdit = false;

        /// <summary>
        /// Own-profile mode. Submit and the activation link are wired here, but Cancel is not.
        /// </summary>
        public UC_BaseInfo(FrmApplicationDesk frmDesk)
        {
            // Controls must exist before handlers are attached and before BindUserInfo writes to
            // them.
            this.InitializeComponent();
            this.m_frmDesk = frmDesk;
            // The activation link reacts only in this mode. The second constructor hides it and
            // attaches no handler.
            this.lb_BaseInfo_NoActive.Click += new EventHandler(this.lb_BaseInfo_NeedActive);
            this.bt_baseInfo_Submit.HandleClick += new EventHandler<EventArgs>(this.bt_baseInfo_Submit_HandleClick);
            // Loading the signed-in user makes the activation panel and the cached flags follow
            // the server's mobile_verified.
            this.BindUserInfo(PublicValue.currentLoginedUser.ID);
        }

        /// <summary>
        /// Other-user mode. Submit is wired only when Edit is true. Otherwise Submit is hidden and
        /// every input is disabled.
        /// </summary>
        public UC_BaseInfo(long userId, bool Edit, FrmApplicationDesk frmDesk, UC_MyCreate_UserList uC_myCreate_UserList)
        {
            // Follows the same order as the first constructor: controls are created, references
            // stored and visibility set before the load.
            this.InitializeComponent();
            this.m_frmDesk = frmDesk;
            this.m_uC_myCreate_UserList = uC_myCreate_UserList;
            this.isEdit = Edit;
            // BindUserInfo runs after this and can show pl_BaseInfo_NeedActive again when userId
            // is the signed-in user.
            this.lb_BaseInfo_NoActive.Visible = false;
            this.pl_BaseInfo_NeedActive.Visible = false;
            // Cancel closes the enclosing form and is wired in this mode whether or not editing is
            // allowed.
            this.bt_baseInfo_Cancel.HandleClick += new EventHandler<EventArgs>(this.bt_baseInfo_Cancel_HandleClick);
            this.BindUserInfo(userId);
            if (this.isEdit)
            {
                this.bt_baseInfo_Submit.HandleClick += new EventHandler<EventArgs>(this.bt_baseInfo_Submit_HandleClick);
            }
            else
            {
                // Hiding lb_BaseInfo_Actived here, after BindUserInfo, overrides the value
                // BindUserInfo set when userId is the signed-in user.
                this.bt_baseInfo_Submit.Visible = false;
                this.lb_BaseInfo_Actived.Visible = false;
                this.rbt_BaseInfo_girl.Enabled = false;
                this.rbt_BaseInfo_boy.Enabled = false;
                this.tb_baseInfo_UserName.Enabled = false;
                this.tb_baseInfo_Email.Enabled = false;
                this.tb_baseInfo_Mobile.Enabled = false;
                this.tb_baseInfo_CooPhone.Enabled = false;
                this.tb_baseInfo_Address.Enabled = false;
                this.tb_baseInfo_faxNum.Enabled = false;
                this.tb_baseInfo_postCode.Enabled = false;
                this.tb_baseInfo_CompanyName.Enabled = false;
            }
        }

        /// <summary>
        /// If the service returns no row, an error dialog is shown and every field keeps its
        /// previous text. That includes lb_baseInfo_EIMSID, which Submit later parses.
        /// </summary>
        public void BindUserInfo(long userId)
        {
            string errorDescription = "";
            // A new business logic wrapper around the shared message logic is made on each call.
            CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics);
            DataRow userRow = logic.Cloud_Get_User_UserInformation(userId, ref errorDescription);
            if (userRow == null)
            {
                // The error dialog is modal, so when this runs from a constructor, construction
                // pauses until the dialog is dismissed.
                ShoveMessageBox messageBox = new ShoveMessageBox("获取用户信息出错:" + errorDescription, "系统提示!", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                messageBox.ShowDialog();
            }
            else
            {
                // Each column is read by name through ToString, so a DBNull value becomes an empty
                // string. A missing column throws.
                this.lb_baseInfo_EIMSID.Text = userId.ToString();
                this.tb_baseInfo_UserName.Text = userRow["name"].ToString();
                this.tb_baseInfo_Email.Text = userRow["email"].ToString();
                this.tb_baseInfo_Address.Text = userRow["home_address"].ToString();
                this.tb_baseInfo_Mobile.Text = userRow["mobile"].ToString();
                this.tb_baseInfo_postCode.Text = userRow["postcode"].ToString();
                this.tb_baseInfo_faxNum.Text = userRow["fax_number"].ToString();
                this.tb_baseInfo_CooPhone.Text = userRow["office_telephone"].ToString();
                // A default_identity that cannot be parsed as a short is passed on as -1.
                this.lb_baseInfo_UserLimit.Text = PublicFunction.GetUserIdentity(Shove._Convert.StrToShort(userRow["default_identity"].ToString(), -1));
                this.rbt_BaseInfo_boy.Checked = userRow["sex"].ToString() == "1";
                // Keeps the cached email in step with the server, but only for the signed-in user.
                if (userId == PublicValue.currentLoginedUser.ID)
                {
                    PublicValue.currentLoginedUser.email = userRow["email"].ToString();
                }
                this.tb_baseInfo_CompanyName.Text = userRow["company_name"].ToString();
                Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1L), PublicValue.currentLoginedUser.ID);
                // This shows the signed-in user's soft_owner_id, even when another user's profile
                // is loaded.
                this.label_eimssoftId.Text = PublicValue.currentLoginedUser.soft_owner_id.ToString();
                this.lb_baseInfo_UserLimit.Text = PublicFunction.GetUserIdentity(Shove._Convert.StrToShort(userRow["default_identity"].ToString(), -1));
                this.rbt_BaseInfo_boy.Checked = userRow["sex"].ToString() == "1";
                // Only the exact string "1" checks the male button. Any other value, including
                // empty, checks the female one, so after a successful load one of the two is
                // always checked.
                this.rbt_BaseInfo_girl.Checked = !this.rbt_BaseInfo_boy.Checked;
                // Only on the user's own profile does mobile_verified drive both cached flags,
                // email_verified and mobile_verified, and the clickable activation panel. Other
                // users get a plain status label.
                if (userId == PublicValue.currentLoginedUser.ID)
                {
                    // Compared as the exact string "1". Any other value, including empty, counts
                    // as not activated.
                    if (userRow["mobile_verified"].ToString() == "1")
                    {
                        this.pl_BaseInfo_NeedActive.Visible = false;
                        this.lb_BaseInfo_Actived.Visible = true;
                        PublicValue.currentLoginedUser.email_verified = true;
                        PublicValue.currentLoginedUser.mobile_verified = true;
                    }
                    else
                    {
                        PublicValue.currentLoginedUser.email_verified = false;
                        PublicValue.currentLoginedUser.mobile_verified = false;
                        this.pl_BaseInfo_NeedActive.Visible = true;
                        this.lb_BaseInfo_Actived.Visible = false;
                    }
                    // The read-only status panel sits at the same spot as the activation panel, so
                    // it is hidden in own-profile mode.
                    this.pl_BaseInfo_NeedActive_Show.Visible = false;
                }
                else
                {
                    // Another user's status is shown as text only, and the signed-in user's cached
                    // flags are left alone.
                    this.pl_BaseInfo_NeedActive_Show.Visible = true;
                    this.lbl_isEmailVerify.Text = (userRow["mobile_verified"].ToString() == "1") ? "（ 已激活 ）" : "（ 未激活 ）";
                }
                // Runs on every successful load in both modes, so the desk form is asked to rebind
                // even when another user's profile was shown.
                this.m_frmDesk.BindUserInfo();
            }
        }

        /// <summary>
        /// Runs only while the cached user is unverified. The closing BindUserInfo reloads
        /// mobile_verified from the service and overwrites the cached flags, so the server's value
        /// decides the final state.
        /// </summary>
        private void lb_BaseInfo_NeedActive(object sender, EventArgs e)
        {
            // When the cached user is already verified, the click does nothing.
            if (!PublicValue.currentLoginedUser.mobile_verified)
            {
                // ShowDialog blocks until the activation dialog closes, and only then is the
                // cached flag checked.
                SoftActive activeForm = new SoftActive();
                activeForm.ShowDialog();
                activeForm.Close();
                // If the dialog left the cached flag set, the link is swapped for the activated
                // label at once, before the reload.
                if (PublicValue.currentLoginedUser.mobile_verified)
                {
                    this.pl_BaseInfo_NeedActive.Visible = false;
                    this.lb_BaseInfo_Actived.Visible = true;
                }
                this.BindUserInfo(PublicValue.currentLoginedUser.ID);
            }
        }

        /// <summary>
        /// Shows a modal information box with the common title. Submit uses it for every validation
        /// message.
        /// </summary>
        private void ShowInformation(string message)
        {
            ShoveMessageBox messageBox = new ShoveMessageBox(message, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
            messageBox.ShowDialog();
        }

        /// <summary>
        /// Checks run in order, and the first failure shows a message and returns without saving.
        /// Mobile, fax and postcode are trimmed before their checks. Email is checked as typed and
        /// trimmed only when it is sent.
        /// </summary>
        private void bt_baseInfo_Submit_HandleClick(object sender, EventArgs e)
        {
            // The name is checked untrimmed here but trimmed when sent, so a name of only spaces
            // passes this check and is saved as empty.
            if (string.IsNullOrEmpty(this.tb_baseInfo_UserName.Text))
            {
                this.ShowInformation("请填写用户名");
                return;
            }
            // Both can be unchecked only if the initial load failed, since BindUserInfo always
            // checks exactly one.
            if (!this.rbt_BaseInfo_boy.Checked && !this.rbt_BaseInfo_girl.Checked)
            {
                this.ShowInformation("请选择性别");
                return;
            }
            // Captured once the sex check has passed, and sent as the male flag.
            bool isMale = this.rbt_BaseInfo_boy.Checked;
            string mobile = this.tb_baseInfo_Mobile.Text.Trim();
            string email = this.tb_baseInfo_Email.Text;
            string companyName = this.tb_baseInfo_CompanyName.Text;
            // Mobile is required, unlike fax and postcode.
            if (string.IsNullOrEmpty(mobile))
            {
                this.ShowInformation("请填写手机号码");
                return;
            }
            if (!PublicFunction.IsValidMobileNo(mobile))
            {
                this.ShowInformation("手机格式错误");
                return;
            }
            if (string.IsNullOrEmpty(email))
            {
                this.ShowInformation("请填写邮箱");
                return;
            }
            if (!Shove._String.Valid.isEmail(email))
            {
                this.ShowInformation("email格式错误");
                return;
            }
            if (string.IsNullOrEmpty(companyName))
            {
                this.ShowInformation("请填写公司名称");
                return;
            }
            // The empty check comes first, so whitespace-only input gets the separate "input
            // error" message.
            if (string.IsNullOrEmpty(companyName.Trim()))
            {
                this.ShowInformation("公司名称输入错误");
                return;
            }
            // The limit is 50 trimmed characters, while the text box's MaxLength is 25.
            if (companyName.Trim().Length > 50)
            {
                this.ShowInformation("公司名称长度输入错误");
                return;
            }
            string faxNum = this.tb_baseInfo_faxNum.Text.Trim();
            // Fax and postcode are optional and are validated only when non-empty.
            if (!string.IsNullOrEmpty(faxNum) && !PublicFunction.IsfaxNum(faxNum))
            {
                this.ShowInformation("传真格式错误");
                return;
            }
            string postCode = this.tb_baseInfo_postCode.Text.Trim();
            if (!string.IsNullOrEmpty(postCode) && !PublicFunction.IspostCode(postCode))
            {
                this.ShowInformation("邮政编码格式错误");
                return;
            }
            // The id comes from the label filled by BindUserInfo. If that text is not numeric, the
            // id is -1.
            long userId = Shove._Convert.StrToLong(this.lb_baseInfo_EIMSID.Text, -1L);
            string errorDescription = "";
            CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics);
            // Sex goes as a boolean, and every text value is sent trimmed, so spaces around the
            // name, phones, address or company are never saved.
            bool saved = logic.Cloud_Save_UserInformation(userId, this.tb_baseInfo_UserName.Text.Trim(), isMale, email.Trim(), mobile, this.tb_baseInfo_CooPhone.Text.Trim(), this.tb_baseInfo_Address.Text.Trim(), faxNum, postCode, companyName.Trim(), ref errorDescription);
            ShoveMessageBox messageBox;
            // On failure the panel stays open with the edits intact, so the user can retry.
            if (!saved)
            {
                messageBox = new ShoveMessageBox("更新用户信息失败:" + errorDescription, "系统提示!", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                messageBox.ShowDialog();
                return;
            }
            // Success is reported before the follow-up steps, so the confirmation shows even if
            // closing the host form later fails.
            messageBox = new ShoveMessageBox("保存成功", "系统提示!", MessageBoxButtons.OK, ShoveMessageBoxIcon.success);
            messageBox.ShowDialog();
            // Own profile: the cached user is refreshed from the raw, untrimmed text box values
            // with "" in the sixth slot, then reloaded from the service. Other users: the host
            // form closes and the list is rebound.
            if (userId == PublicValue.currentLoginedUser.ID)
            {
                PublicValue.currentLoginedUser.RefreshUser(this.tb_baseInfo_UserName.Text, this.tb_baseInfo_Email.Text, this.tb_baseInfo_Mobile.Text, this.tb_baseInfo_CooPhone.Text, this.tb_baseInfo_Address.Text, "", this.tb_baseInfo_postCode.Text, this.tb_baseInfo_CompanyName.Text);
                // The reload replaces the raw values just cached with the server's stored ones,
                // and it also triggers the desk form's rebind.
                this.BindUserInfo(PublicValue.currentLoginedUser.ID);
            }
            else
            {
                // Exceptions from closing or rebinding are swallowed. ParentForm is null when the
                // panel is not inside a form, so Close then throws, and the list refresh is
                // skipped as well.
                try
                {
                    // The form is closed before the list is rebound, so the list refreshes after
                    // the edit form is gone.
                    this.ParentForm.Close();
                    if (this.m_uC_myCreate_UserList != null)
                    {
                        this.m_uC_myCreate_UserList.BindMyCreateUserList(0);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Closes the enclosing form. Exceptions, such as when there is no parent form, are
        /// ignored.
        /// </summary>
        private void bt_baseInfo_Cancel_HandleClick(object sender, EventArgs e)
        {
            try
            {
                this.ParentForm.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// These click handlers keep the two sex buttons mutually exclusive.
        /// </summary>
        private void rbt_BaseInfo_boy_Click(object sender, EventArgs e)
        {
            this.rbt_BaseInfo_boy.Checked = true;
            this.rbt_BaseInfo_girl.Checked = false;
        }

        private void rbt_BaseInfo_girl_Click(object sender, EventArgs e)
        {
            this.rbt_BaseInfo_boy.Checked = false;
            this.rbt_BaseInfo_girl.Checked = true;
        }

        /// <summary>
        /// Disposes the component container only when one exists. InitializeComponent never creates
        /// one, so it stays null here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Every field sits on panel_C_BaseInfo, which fills the control. The
        /// two activation panels share location (268, 144), so BindUserInfo shows one or the other.
        /// The resource manager supplies the button and radio images. Layout is suspended on all
        /// panels while their children are added, then resumed from the inner panels outward.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UC_BaseInfo));
            this.panel_C_BaseInfo = new Panel();
            this.label9 = new Label();
            this.rbt_BaseInfo_girl = new SytazaRadioButton();
            this.label10 = new Label();
            this.rbt_BaseInfo_boy = new SytazaRadioButton();
            this.label8 = new Label();
            this.pl_BaseInfo_NeedActive_Show = new Panel();
            this.lbl_isEmailVerify = new Label();
            this.label11 = new Label();
            this.label7 = new Label();
            this.tb_baseInfo_CompanyName = new ShoveTextBox2();
            this.lbCompanyName = new Label();
            this.label_eimssoftId = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.pl_BaseInfo_NeedActive = new Panel();
            this.label37 = new Label();
            this.lb_BaseInfo_NoActive = new Label();
            this.label13 = new Label();
            this.lb_BaseInfo_Actived = new Label();
            this.tb_baseInfo_UserName = new ShoveTextBox2();
            this.lbUserName = new Label();
            this.bt_baseInfo_Cancel = new WeldeTix();
            this.bt_baseInfo_Submit = new WeldeTix();
            this.lb_baseInfo_EIMSID = new Label();
            this.lb_baseInfo_UserLimit = new Label();
            this.tb_baseInfo_Address = new ShoveTextBox2();
            this.tb_baseInfo_postCode = new ShoveTextBox2();
            this.tb_baseInfo_Mobile = new ShoveTextBox2();
            this.tb_baseInfo_faxNum = new ShoveTextBox2();
            this.tb_baseInfo_CooPhone = new ShoveTextBox2();
            this.tb_baseInfo_Email = new ShoveTextBox2();
            this.lbStatus = new Label();
            this.label36 = new Label();
            this.lbMobile = new Label();
            this.lbConPhone = new Label();
            this.lbAddress = new Label();
            this.label5 = new Label();
            this.lbCompany = new Label();
            this.lbEmail = new Label();
            this.label3 = new Label();
            this.lbUserInfo = new Label();
            this.panel_spline = new Panel();
            this.label_default_loginsetting = new Label();
            this.panel_C_BaseInfo.SuspendLayout();
            this.pl_BaseInfo_NeedActive_Show.SuspendLayout();
            this.pl_BaseInfo_NeedActive.SuspendLayout();
            base.SuspendLayout();
            this.panel_C_BaseInfo.BackColor = SystemColors.Window;
            this.panel_C_BaseInfo.Controls.Add(this.label9);
            this.panel_C_BaseInfo.Controls.Add(this.rbt_BaseInfo_girl);
            this.panel_C_BaseInfo.Controls.Add(this.label10);
            this.panel_C_BaseInfo.Controls.Add(this.rbt_BaseInfo_boy);
            this.panel_C_BaseInfo.Controls.Add(this.label8);
            this.panel_C_BaseInfo.Controls.Add(this.pl_BaseInfo_NeedActive_Show);
            this.panel_C_BaseInfo.Controls.Add(this.label7);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_CompanyName);
            this.panel_C_BaseInfo.Controls.Add(this.lbCompanyName);
            this.panel_C_BaseInfo.Controls.Add(this.label_eimssoftId);
            this.panel_C_BaseInfo.Controls.Add(this.label6);
            this.panel_C_BaseInfo.Controls.Add(this.label4);
            this.panel_C_BaseInfo.Controls.Add(this.label2);
            this.panel_C_BaseInfo.Controls.Add(this.label1);
            this.panel_C_BaseInfo.Controls.Add(this.pl_BaseInfo_NeedActive);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_UserName);
            this.panel_C_BaseInfo.Controls.Add(this.lbUserName);
            this.panel_C_BaseInfo.Controls.Add(this.bt_baseInfo_Cancel);
            this.panel_C_BaseInfo.Controls.Add(this.bt_baseInfo_Submit);
            this.panel_C_BaseInfo.Controls.Add(this.lb_baseInfo_EIMSID);
            this.panel_C_BaseInfo.Controls.Add(this.lb_baseInfo_UserLimit);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_Address);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_postCode);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_Mobile);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_faxNum);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_CooPhone);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_Email);
            this.panel_C_BaseInfo.Controls.Add(this.lbStatus);
            this.panel_C_BaseInfo.Controls.Add(this.label36);
            this.panel_C_BaseInfo.Controls.Add(this.lbMobile);
            this.panel_C_BaseInfo.Controls.Add(this.lbConPhone);
            this.panel_C_BaseInfo.Controls.Add(this.lbAddress);
            this.panel_C_BaseInfo.Controls.Add(this.label5);
            this.panel_C_BaseInfo.Controls.Add(this.lbCompany);
            this.panel_C_BaseInfo.Controls.Add(this.lbEmail);
            this.panel_C_BaseInfo.Controls.Add(this.label3);
            this.panel_C_BaseInfo.Controls.Add(this.lbUserInfo);
            this.panel_C_BaseInfo.Controls.Add(this.panel_spline);
            this.panel_C_BaseInfo.Controls.Add(this.label_default_loginsetting);
            this.panel_C_BaseInfo.Dock = DockStyle.Fill;
            this.panel_C_BaseInfo.Location = new Point(0, 0);
            this.panel_C_BaseInfo.Name = "panel_C_BaseInfo";
            this.panel_C_BaseInfo.Padding = new Padding(0, 0, 4, 0);
            this.panel_C_BaseInfo.Size = new Size(856, 554);
            this.panel_C_BaseInfo.TabIndex = 77;
            this.label9.AutoSize = true;
            this.label9.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label9.ForeColor = SystemColors.ControlText;
            this.label9.Location = new Point(195, 120);
            this.label9.Name = "label9";
            this.label9.Size = new Size(20, 17);
            this.label9.TabIndex = 70;
            this.label9.Text = "女";
            this.rbt_BaseInfo_girl.AutoSize = true;
            this.rbt_BaseInfo_girl.BackgroundImage = ((Image)(resources.GetObject("rbt_BaseInfo_girl.BackgroundImage")));
            this.rbt_BaseInfo_girl.Checked = false;
            this.rbt_BaseInfo_girl.Location = new Point(168, 120);
            this.rbt_BaseInfo_girl.Name = "rbt_BaseInfo_girl";
            this.rbt_BaseInfo_girl.Size = new Size(16, 16);
            this.rbt_BaseInfo_girl.TabIndex = 69;
            this.rbt_BaseInfo_girl.Text = "男";
            this.rbt_BaseInfo_girl.Click += new EventHandler(this.rbt_BaseInfo_girl_Click);
            this.label10.AutoSize = true;
            this.label10.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label10.ForeColor = SystemColors.ControlText;
            this.label10.Location = new Point(142, 120);
            this.label10.Name = "label10";
            this.label10.Size = new Size(20, 17);
            this.label10.TabIndex = 68;
            this.label10.Text = "男";
            this.rbt_BaseInfo_boy.AutoSize = true;
            this.rbt_BaseInfo_boy.BackgroundImage = ((Image)(resources.GetObject("rbt_BaseInfo_boy.BackgroundImage")));
            this.rbt_BaseInfo_boy.Checked = false;
            this.rbt_BaseInfo_boy.Location = new Point(120, 120);
            this.rbt_BaseInfo_boy.Name = "rbt_BaseInfo_boy";
            this.rbt_BaseInfo_boy.Size = new Size(16, 16);
            this.rbt_BaseInfo_boy.TabIndex = 67;
            this.rbt_BaseInfo_boy.Text = "男";
            this.rbt_BaseInfo_boy.Click += new EventHandler(this.rbt_BaseInfo_boy_Click);
            this.label8.AutoSize = true;
            this.label8.ForeColor = Color.Red;
            this.label8.Location = new Point(54, 149);
            this.label8.Name = "label8";
            this.label8.Size = new Size(11, 12);
            this.label8.TabIndex = 66;
            this.label8.Text = "*";
            this.pl_BaseInfo_NeedActive_Show.Controls.Add(this.lbl_isEmailVerify);
            this.pl_BaseInfo_NeedActive_Show.Controls.Add(this.label11);
            this.pl_BaseInfo_NeedActive_Show.Location = new Point(268, 144);
            this.pl_BaseInfo_NeedActive_Show.Name = "pl_BaseInfo_NeedActive_Show";
            this.pl_BaseInfo_NeedActive_Show.Size = new Size(200, 22);
            this.pl_BaseInfo_NeedActive_Show.TabIndex = 60;
            this.lbl_isEmailVerify.AutoSize = true;
            this.lbl_isEmailVerify.Font = new Font("微软雅黑", 9f);
            this.lbl_isEmailVerify.Location = new Point(2, 5);
            this.lbl_isEmailVerify.Name = "lbl_isEmailVerify";
            this.lbl_isEmailVerify.Size = new Size(68, 17);
            this.lbl_isEmailVerify.TabIndex = 0;
            this.lbl_isEmailVerify.Text = "( 未激活 ）";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(4, 5);
            this.label11.Name = "label11";
            this.label11.Size = new Size(53, 12);
            this.label11.TabIndex = 58;
            this.label11.Text = "(已激活)";
            this.label7.AutoSize = true;
            this.label7.ForeColor = Color.Red;
            this.label7.Location = new Point(33, 213);
            this.label7.Name = "label7";
            this.label7.Size = new Size(11, 12);
            this.label7.TabIndex = 65;
            this.label7.Text = "*";
            this.tb_baseInfo_CompanyName.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_CompanyName.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_CompanyName.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_CompanyName.Location = new Point(118, 208);
            this.tb_baseInfo_CompanyName.MaxLength = 25;
            this.tb_baseInfo_CompanyName.Name = "tb_baseInfo_CompanyName";
            this.tb_baseInfo_CompanyName.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_CompanyName.Size = new Size(186, 22);
            this.tb_baseInfo_CompanyName.TabIndex = 46;
            this.tb_baseInfo_CompanyName.Text = "";
            this.lbCompanyName.AutoSize = true;
            this.lbCompanyName.Font = new Font("微软雅黑", 9f);
            this.lbCompanyName.Location = new Point(41, 210);
            this.lbCompanyName.Name = "lbCompanyName";
            this.lbCompanyName.Size = new Size(68, 17);
            this.lbCompanyName.TabIndex = 47;
            this.lbCompanyName.Text = "公司名称：";
            this.label_eimssoftId.AutoSize = true;
            this.label_eimssoftId.Font = new Font("微软雅黑", 9f);
            this.label_eimssoftId.Location = new Point(115, 368);
            this.label_eimssoftId.Name = "label_eimssoftId";
            this.label_eimssoftId.Size = new Size(43, 17);
            this.label_eimssoftId.TabIndex = 64;
            this.label_eimssoftId.Text = "label7";
            this.label6.AutoSize = true;
            this.label6.ForeColor = Color.Red;
            this.label6.Location = new Point(47, 180);
            this.label6.Name = "label6";
            this.label6.Size = new Size(11, 12);
            this.label6.TabIndex = 63;
            this.label6.Text = "*";
            this.label4.AutoSize = true;
            this.label4.ForeColor = Color.Red;
            this.label4.Location = new Point(54, 120);
            this.label4.Name = "label4";
            this.label4.Size = new Size(11, 12);
            this.label4.TabIndex = 62;
            this.label4.Text = "*";
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(40, 92);
            this.label2.Name = "label2";
            this.label2.Size = new Size(11, 12);
            this.label2.TabIndex = 61;
            this.label2.Text = "*";
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(31, 62);
            this.label1.Name = "label1";
            this.label1.Size = new Size(11, 12);
            this.label1.TabIndex = 60;
            this.label1.Text = "*";
            this.pl_BaseInfo_NeedActive.Controls.Add(this.label37);
            this.pl_BaseInfo_NeedActive.Controls.Add(this.lb_BaseInfo_NoActive);
            this.pl_BaseInfo_NeedActive.Controls.Add(this.label13);
            this.pl_BaseInfo_NeedActive.Controls.Add(this.lb_BaseInfo_Actived);
            this.pl_BaseInfo_NeedActive.Location = new Point(268, 144);
            this.pl_BaseInfo_NeedActive.Name = "pl_BaseInfo_NeedActive";
            this.pl_BaseInfo_NeedActive.Size = new Size(200, 22);
            this.pl_BaseInfo_NeedActive.TabIndex = 59;
            this.label37.AutoSize = true;
            this.label37.Location = new Point(125, 5);
            this.label37.Name = "label37";
            this.label37.Size = new Size(11, 12);
            this.label37.TabIndex = 2;
            this.label37.Text = ")";
            this.lb_BaseInfo_NoActive.AutoSize = true;
            this.lb_BaseInfo_NoActive.Cursor = Cursors.Hand;
            this.lb_BaseInfo_NoActive.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.lb_BaseInfo_NoActive.ForeColor = Color.Red;
            this.lb_BaseInfo_NoActive.Location = new Point(94, 5);
            this.lb_BaseInfo_NoActive.Name = "lb_BaseInfo_NoActive";
            this.lb_BaseInfo_NoActive.Size = new Size(31, 12);
            this.lb_BaseInfo_NoActive.TabIndex = 1;
            this.lb_BaseInfo_NoActive.Text = "激活";
            this.label13.AutoSize = true;
            this.label13.Location = new Point(2, 5);
            this.label13.Name = "label13";
            this.label13.Size = new Size(89, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "( 未激活，点击";
            this.lb_BaseInfo_Actived.AutoSize = true;
            this.lb_BaseInfo_Actived.Location = new Point(4, 5);
            this.lb_BaseInfo_Actived.Name = "lb_BaseInfo_Actived";
            this.lb_BaseInfo_Actived.Size = new Size(53, 12);
            this.lb_BaseInfo_Actived.TabIndex = 58;
            this.lb_BaseInfo_Actived.Text = "(已激活)";
            this.tb_baseInfo_UserName.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_UserName.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_UserName.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.tb_baseInfo_UserName.Location = new Point(118, 87);
            this.tb_baseInfo_UserName.MaxLength = 25;
            this.tb_baseInfo_UserName.Name = "tb_baseInfo_UserName";
            this.tb_baseInfo_UserName.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_UserName.Size = new Size(130, 22);
            this.tb_baseInfo_UserName.TabIndex = 42;
            this.tb_baseInfo_UserName.Text = "";
            this.lbUserName.AutoSize = true;
            this.lbUserName.BackColor = SystemColors.Window;
            this.lbUserName.Font = new Font("微软雅黑", 9f);
            this.lbUserName.Location = new Point(53, 90);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new Size(56, 17);
            this.lbUserName.TabIndex = 56;
            this.lbUserName.Text = "用户名：";
            this.bt_baseInfo_Cancel.BackColor = SystemColors.Window;
            this.bt_baseInfo_Cancel.BgCenter = ((Image)(resources.GetObject("bt_baseInfo_Cancel.BgCenter")));
            this.bt_baseInfo_Cancel.BgCenterHover = ((Image)(resources.GetObject("bt_baseInfo_Cancel.BgCenterHover")));
            this.bt_baseInfo_Cancel.BgLeft = ((Image)(resources.GetObject("bt_baseInfo_Cancel.BgLeft")));
            this.bt_baseInfo_Cancel.BgLeftHover = ((Image)(resources.GetObject("bt_baseInfo_Cancel.BgLeftHover")));
            this.bt_baseInfo_Cancel.BgRight = ((Image)(resources.GetObject("bt_baseInfo_Cancel.BgRight")));
            this.bt_baseInfo_Cancel.BgRightHover = ((Image)(resources.GetObject("bt_baseInfo_Cancel.BgRightHover")));
            this.bt_baseInfo_Cancel.Font = new Font("微软雅黑", 9f);
            this.bt_baseInfo_Cancel.FontHoverColor = Color.Black;
            this.bt_baseInfo_Cancel.FontLeaveColor = Color.Black;
            this.bt_baseInfo_Cancel.Location = new Point(206, 411);
            this.bt_baseInfo_Cancel.Name = "bt_baseInfo_Cancel";
            this.bt_baseInfo_Cancel.SetButtonType = WeldeTix.ButtonType.否;
            this.bt_baseInfo_Cancel.setFontAlign = ContentAlignment.MiddleCenter;
            this.bt_baseInfo_Cancel.setFontColor = Color.Black;
            this.bt_baseInfo_Cancel.Size = new Size(60, 24);
            this.bt_baseInfo_Cancel.TabIndex = 53;
            this.bt_baseInfo_Cancel.Text = "取消";
            this.bt_baseInfo_Submit.BackColor = SystemColors.Window;
            this.bt_baseInfo_Submit.BgCenter = ((Image)(resources.GetObject("bt_baseInfo_Submit.BgCenter")));
            this.bt_baseInfo_Submit.BgCenterHover = ((Image)(resources.GetObject("bt_baseInfo_Submit.BgCenterHover")));
            this.bt_baseInfo_Submit.BgLeft = ((Image)(resources.GetObject("bt_baseInfo_Submit.BgLeft")));
            this.bt_baseInfo_Submit.BgLeftHover = ((Image)(resources.GetObject("bt_baseInfo_Submit.BgLeftHover")));
            this.bt_baseInfo_Submit.BgRight = ((Image)(resources.GetObject("bt_baseInfo_Submit.BgRight")));
            this.bt_baseInfo_Submit.BgRightHover = ((Image)(resources.GetObject("bt_baseInfo_Submit.BgRightHover")));
            this.bt_baseInfo_Submit.Font = new Font("微软雅黑", 9f);
            this.bt_baseInfo_Submit.FontHoverColor = Color.White;
            this.bt_baseInfo_Submit.FontLeaveColor = Color.White;
            this.bt_baseInfo_Submit.Location = new Point(118, 411);
            this.bt_baseInfo_Submit.Name = "bt_baseInfo_Submit";
            this.bt_baseInfo_Submit.SetButtonType = WeldeTix.ButtonType.登录;
            this.bt_baseInfo_Submit.setFontAlign = ContentAlignment.MiddleCenter;
            this.bt_baseInfo_Submit.setFontColor = Color.Black;
            this.bt_baseInfo_Submit.Size = new Size(60, 24);
            this.bt_baseInfo_Submit.TabIndex = 52;
            this.bt_baseInfo_Submit.Text = "确定";
            this.lb_baseInfo_EIMSID.AutoSize = true;
            this.lb_baseInfo_EIMSID.Font = new Font("微软雅黑", 9f);
            this.lb_baseInfo_EIMSID.Location = new Point(119, 61);
            this.lb_baseInfo_EIMSID.Name = "lb_baseInfo_EIMSID";
            this.lb_baseInfo_EIMSID.Size = new Size(68, 17);
            this.lb_baseInfo_EIMSID.TabIndex = 45;
            this.lb_baseInfo_EIMSID.Text = "犀牛云账号";
            this.lb_baseInfo_UserLimit.AutoSize = true;
            this.lb_baseInfo_UserLimit.Font = new Font("微软雅黑", 9f);
            this.lb_baseInfo_UserLimit.Location = new Point(304, 89);
            this.lb_baseInfo_UserLimit.Name = "lb_baseInfo_UserLimit";
            this.lb_baseInfo_UserLimit.Size = new Size(92, 17);
            this.lb_baseInfo_UserLimit.TabIndex = 43;
            this.lb_baseInfo_UserLimit.Text = "在网站中的身份";
            this.tb_baseInfo_Address.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_Address.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_Address.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_Address.Location = new Point(118, 304);
            this.tb_baseInfo_Address.MaxLength = 50;
            this.tb_baseInfo_Address.Name = "tb_baseInfo_Address";
            this.tb_baseInfo_Address.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_Address.Size = new Size(256, 22);
            this.tb_baseInfo_Address.TabIndex = 50;
            this.tb_baseInfo_Address.Text = "";
            this.tb_baseInfo_postCode.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_postCode.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_postCode.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_postCode.Location = new Point(118, 336);
            this.tb_baseInfo_postCode.MaxLength = 10;
            this.tb_baseInfo_postCode.Name = "tb_baseInfo_postCode";
            this.tb_baseInfo_postCode.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_postCode.Size = new Size(132, 22);
            this.tb_baseInfo_postCode.TabIndex = 51;
            this.tb_baseInfo_postCode.Text = "";
            this.tb_baseInfo_Mobile.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_Mobile.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_Mobile.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_Mobile.Location = new Point(118, 144);
            this.tb_baseInfo_Mobile.MaxLength = 25;
            this.tb_baseInfo_Mobile.Name = "tb_baseInfo_Mobile";
            this.tb_baseInfo_Mobile.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_Mobile.Size = new Size(130, 22);
            this.tb_baseInfo_Mobile.TabIndex = 43;
            this.tb_baseInfo_Mobile.Text = "0000-000000000000";
            this.tb_baseInfo_faxNum.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_faxNum.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_faxNum.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_faxNum.Location = new Point(118, 272);
            this.tb_baseInfo_faxNum.MaxLength = 25;
            this.tb_baseInfo_faxNum.Name = "tb_baseInfo_faxNum";
            this.tb_baseInfo_faxNum.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_faxNum.Size = new Size(130, 22);
            this.tb_baseInfo_faxNum.TabIndex = 48;
            this.tb_baseInfo_faxNum.Text = "";
            this.tb_baseInfo_CooPhone.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_CooPhone.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_CooPhone.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_CooPhone.Location = new Point(118, 240);
            this.tb_baseInfo_CooPhone.MaxLength = 25;
            this.tb_baseInfo_CooPhone.Name = "tb_baseInfo_CooPhone";
            this.tb_baseInfo_CooPhone.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_CooPhone.Size = new Size(130, 22);
            this.tb_baseInfo_CooPhone.TabIndex = 47;
            this.tb_baseInfo_CooPhone.Text = "";
            this.tb_baseInfo_Email.BackgroundImage = Resources.textbox0;
            this.tb_baseInfo_Email.BackgroundImageLayout = ImageLayout.Stretch;
            this.tb_baseInfo_Email.Font = new Font("微软雅黑", 9f);
            this.tb_baseInfo_Email.Location = new Point(118, 176);
            this.tb_baseInfo_Email.MaxLength = 25;
            this.tb_baseInfo_Email.Name = "tb_baseInfo_Email";
            this.tb_baseInfo_Email.Padding = new Padding(6, 3, 6, 6);
            this.tb_baseInfo_Email.Size = new Size(186, 22);
            this.tb_baseInfo_Email.TabIndex = 45;
            this.tb_baseInfo_Email.Text = "";
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new Font("微软雅黑", 9f);
            this.lbStatus.Location = new Point(264, 89);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(44, 17);
            this.lbStatus.TabIndex = 40;
            this.lbStatus.Text = "身份：";
            this.label36.AutoSize = true;
            this.label36.Font = new Font("微软雅黑", 9f);
            this.label36.Location = new Point(41, 274);
            this.label36.Name = "label36";
            this.label36.Size = new Size(68, 17);
            this.label36.TabIndex = 40;
            this.label36.Text = "传真号码：";
            this.lbMobile.AutoSize = true;
            this.lbMobile.BackColor = SystemColors.Window;
            this.lbMobile.Font = new Font("微软雅黑", 9f);
            this.lbMobile.Location = new Point(65, 146);
            this.lbMobile.Name = "lbMobile";
            this.lbMobile.Size = new Size(44, 17);
            this.lbMobile.TabIndex = 40;
            this.lbMobile.Text = "手机：";
            this.lbConPhone.AutoSize = true;
            this.lbConPhone.Font = new Font("微软雅黑", 9f);
            this.lbConPhone.Location = new Point(41, 242);
            this.lbConPhone.Name = "lbConPhone";
            this.lbConPhone.Size = new Size(68, 17);
            this.lbConPhone.TabIndex = 40;
            this.lbConPhone.Text = "办公电话：";
            this.lbAddress.AutoSize = true;
            this.lbAddress.Font = new Font("微软雅黑", 9f);
            this.lbAddress.Location = new Point(65, 338);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new Size(44, 17);
            this.lbAddress.TabIndex = 40;
            this.lbAddress.Text = "邮编：";
            this.label5.AutoSize = true;
            this.label5.Font = new Font("微软雅黑", 9f);
            this.label5.Location = new Point(29, 367);
            this.label5.Name = "label5";
            this.label5.Size = new Size(80, 17);
            this.label5.TabIndex = 40;
            this.label5.Text = "犀牛父账号：";
            this.lbCompany.AutoSize = true;
            this.lbCompany.Font = new Font("微软雅黑", 9f);
            this.lbCompany.Location = new Point(41, 306);
            this.lbCompany.Name = "lbCompany";
            this.lbCompany.Size = new Size(68, 17);
            this.lbCompany.TabIndex = 40;
            this.lbCompany.Text = "家庭住址：";
            this.lbEmail.AutoSize = true;
            this.lbEmail.BackColor = SystemColors.Window;
            this.lbEmail.Font = new Font("微软雅黑", 9f);
            this.lbEmail.Location = new Point(58, 178);
            this.lbEmail.Name = "lbEmail";
            this.lbEmail.Size = new Size(51, 17);
            this.lbEmail.TabIndex = 40;
            this.lbEmail.Text = "Email：";
            this.label3.AutoSize = true;
            this.label3.BackColor = SystemColors.Window;
            this.label3.Font = new Font("微软雅黑", 9f);
            this.label3.Location = new Point(65, 118);
            this.label3.Name = "label3";
            this.label3.Size = new Size(44, 17);
            this.label3.TabIndex = 40;
            this.label3.Text = "性别：";
            this.lbUserInfo.AutoSize = true;
            this.lbUserInfo.Font = new Font("微软雅黑", 9f);
            this.lbUserInfo.Location = new Point(41, 61);
            this.lbUserInfo.Name = "lbUserInfo";
            this.lbUserInfo.Size = new Size(68, 17);
            this.lbUserInfo.TabIndex = 39;
            this.lbUserInfo.Text = "犀牛账号：";
            this.panel_spline.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel_spline.BackColor = SystemColors.Window;
            this.panel_spline.BackgroundImage = Resources.client_desk_sub_spline;
            this.panel_spline.Location = new Point(93, 38);
            this.panel_spline.Name = "panel_spline";
            this.panel_spline.Size = new Size(730, 1);
            this.panel_spline.TabIndex = 7;
            this.label_default_loginsetting.AutoSize = true;
            this.label_default_loginsetting.BackColor = SystemColors.Window;
            this.label_default_loginsetting.Font = new Font("微软雅黑", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.label_default_loginsetting.ForeColor = Color.FromArgb(50, 50, 50);
            this.label_default_loginsetting.Location = new Point(29, 29);
            this.label_default_loginsetting.Name = "label_default_loginsetting";
            this.label_default_loginsetting.Size = new Size(61, 19);
            this.label_default_loginsetting.TabIndex = 6;
            this.label_default_loginsetting.Text = "基本资料";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = SystemColors.Window;
            base.Controls.Add(this.panel_C_BaseInfo);
            base.Name = "UC_BaseInfo";
            base.Size = new Size(856, 554);
            this.panel_C_BaseInfo.ResumeLayout(false);
            this.panel_C_BaseInfo.PerformLayout();
            this.pl_BaseInfo_NeedActive_Show.ResumeLayout(false);
            this.pl_BaseInfo_NeedActive_Show.PerformLayout();
            this.pl_BaseInfo_NeedActive.ResumeLayout(false);
            this.pl_BaseInfo_NeedActive.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
