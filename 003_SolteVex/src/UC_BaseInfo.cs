/*
 * Shows one user's profile in a form and lets it be edited and saved. Each constructor calls
 * BindUserInfo, which fetches a data row and fills the controls. When the row belongs to the
 * logged-in user, it also writes the email and verification flags back into the shared
 * PublicValue.currentLoginedUser, and every successful bind ends by refreshing the desk form. The
 * submit handler checks the fields in a fixed order, saves them, and then either rebinds the
 * logged-in user or closes the host form and reloads the created-user list.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using TelviRen;
using SolteVex.Properties;
using SolteVex.UControl.Detail;
using System.Text.RegularExpressions;

#endregion

namespace SolteVex
{
    public partial class UC_BaseInfo : UserControl
    {
        /// <summary>
        /// Desk form whose BindUserInfo is called at the end of every successful bind, so it has to
        /// be set before the first bind in either constructor.
        /// </summary>
        private FrmApplicationDesk m_frmDesk;
        /// <summary>
        /// List that is reloaded after another user's record is saved; the logged-in-user
        /// constructor leaves it null.
        /// </summary>
        private UC_MyCreate_UserList m_uC_myCreate_UserList;
        /// <summary>
        /// Read only in the constructor, where it decides whether the submit handler is attached
        /// and the inputs stay enabled.
        /// </summary>
        private bool isEdit;

        /// <summary>
        /// 构造函数 显示当前用户信息
        /// 可编辑。
        /// </summary>
        /// <param name="frmDesk"></param>
        public UC_BaseInfo(FrmApplicationDesk frmDesk)
        {
            InitializeComponent();
            m_frmDesk = frmDesk;

            // Only the logged-in-user view wires the activation link, and this constructor
            // attaches no Cancel handler.
            lb_BaseInfo_NoActive.Click += lb_BaseInfo_NeedActive;

            bt_baseInfo_Submit.HandleClick += bt_baseInfo_Submit_HandleClick;

            BindUserInfo( PublicValue.currentLoginedUser.ID);
        }


        /// <summary>
        /// 构造函数：显示指定用户
        /// Edit=true，用户管理中心，编辑创建用户用
        ///      =false,用户管理中心，查看用户详细用
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="Edit">指定</param>
        public UC_BaseInfo(long userId,bool Edit,FrmApplicationDesk frmDesk,UC_MyCreate_UserList uC_myCreate_UserList)
        {
            InitializeComponent();
            m_frmDesk = frmDesk;
            m_uC_myCreate_UserList = uC_myCreate_UserList;
            isEdit = Edit;

            // These are hidden before binding, but BindUserInfo shows pl_BaseInfo_NeedActive again
            // if userId is the logged-in user and is not verified.
            lb_BaseInfo_NoActive.Visible = false;
            pl_BaseInfo_NeedActive.Visible = false;

            bt_baseInfo_Cancel.HandleClick += bt_baseInfo_Cancel_HandleClick;

            BindUserInfo(userId);

            // The submit handler is attached after binding and only in edit mode; in view mode the
            // save button is hidden and every input is disabled.
            if(isEdit)
                bt_baseInfo_Submit.HandleClick += bt_baseInfo_Submit_HandleClick;
            else
            {
                bt_baseInfo_Submit.Visible = false;
                lb_BaseInfo_Actived.Visible = false;
                rbt_BaseInfo_girl.Enabled = false;
                rbt_BaseInfo_boy.Enabled = false;
                tb_baseInfo_UserName.Enabled = false;
                tb_baseInfo_Email.Enabled = false;
                tb_baseInfo_Mobile.Enabled = false;
                tb_baseInfo_CooPhone.Enabled = false;
                tb_baseInfo_Address.Enabled = false;
                tb_baseInfo_faxNum.Enabled = false;
                tb_baseInfo_postCode.Enabled = false;
                tb_baseInfo_CompanyName.Enabled = false;
            }
        }

        #region 方法

        /// <summary>
        /// 绑定用户信息
        /// </summary>
        /// <param name="userId">用户ID</param>
        public void BindUserInfo(long userId)
        {
            // Filled by the fetch call through the out parameter and shown only when no row comes
            // back.
            string sErrorInfo = "";
            DataRow r = PublicFunction.Cloud_Get_User_UserInformation(userId,
                                                out sErrorInfo);

            // On a failed fetch the controls keep their previous text and the desk is not
            // refreshed; the submit handler later reads the user ID back from lb_baseInfo_EIMSID,
            // so it depends on a bind having succeeded.
            if (r == null)
            {
                ShoveMessageBox sytazaMessage = new ShoveMessageBox("获取用户信息出错:" + sErrorInfo, "系统提示!", MessageBoxButtons.OK,
                                                                   ShoveMessageBoxIcon.Error);
                sytazaMessage.ShowDialog();
                return;
            }

            lb_baseInfo_EIMSID.Text = userId.ToString();//用户ID
            tb_baseInfo_UserName.Text = r["name"].ToString(); //用户名
            tb_baseInfo_Email.Text = r["email"].ToString();     //EMAIL
            tb_baseInfo_Address.Text = r["home_address"].ToString();//地址
            tb_baseInfo_Mobile.Text = r["mobile"].ToString();//手机
            tb_baseInfo_postCode.Text = r["postcode"].ToString();//邮编
            // A stored fax value of "无" is shown as an empty box; any other value is shown
            // unchanged.
            tb_baseInfo_faxNum.Text = r["fax_number"].ToString()== "无"?string.Empty: r["fax_number"].ToString();//传真
            tb_baseInfo_CooPhone.Text = r["office_telephone"].ToString();//办公电话
            // An unparseable default_identity becomes -1 before the identity text is looked up.
            lb_baseInfo_UserLimit.Text = PublicFunction.GetUserIdentity((short)(Shove._Convert.StrToShort(r["default_identity"].ToString(), -1)));
            rbt_BaseInfo_boy.Checked = r["sex"].ToString() == "1" ? true : false;

            // Keeps the shared session email in step with the server copy, but only when viewing
            // oneself.
            if (userId == PublicValue.currentLoginedUser.ID)
                PublicValue.currentLoginedUser.email = r["email"].ToString();
            tb_baseInfo_CompanyName.Text = r["company_name"].ToString();//公司名
            Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
            label_eimssoftId.Text = r["creater_id"].ToString();//父账号
            lb_baseInfo_UserLimit.Text = PublicFunction.GetUserIdentity((short)(Shove._Convert.StrToShort(r["default_identity"].ToString(), -1)));
            rbt_BaseInfo_boy.Checked = r["sex"].ToString() == "1" ? true : false;
            rbt_BaseInfo_girl.Checked = !rbt_BaseInfo_boy.Checked;

            // For the logged-in user, a mobile_verified value of "1" sets both the email and
            // mobile verified flags on the shared user and swaps the activation panel for the
            // activated label.
            if (userId == PublicValue.currentLoginedUser.ID)
            {
                if (r["mobile_verified"].ToString() == "1")
                {
                    pl_BaseInfo_NeedActive.Visible = false ;
                    lb_BaseInfo_Actived.Visible = true;
                    PublicValue.currentLoginedUser.email_verified = true;
                    PublicValue.currentLoginedUser.mobile_verified = true;
                }
                else
                {
                    PublicValue.currentLoginedUser.email_verified = false;
                    PublicValue.currentLoginedUser.mobile_verified = false;
                    pl_BaseInfo_NeedActive.Visible = true;
                    lb_BaseInfo_Actived.Visible = false;
                }
                    pl_BaseInfo_NeedActive_Show.Visible = false ;
            }
            else
            {
                // For any other user, the status is shown as text only and none of the shared
                // flags change.
                pl_BaseInfo_NeedActive_Show.Visible = true;
                lbl_isEmailVerify.Text = r["mobile_verified"].ToString() == "1" ? "（ 已激活 ）" : "（ 未激活 ）";
            }

            //刷新桌面的时候调用
            m_frmDesk.BindUserInfo();

        }

        #endregion


        /// <summary>
        /// 激活
        /// </summary>
        private void lb_BaseInfo_NeedActive(object sender, EventArgs e)
        {
            // Already-verified users get no dialog.
            if (PublicValue.currentLoginedUser.mobile_verified)
                return;

            // The activation dialog is modal, so the shared flag is re-read only after the dialog
            // returns; the rebind after it then reloads the flags from the server row.
            SoftActive active = new SoftActive();
            active.ShowDialog();
            active.Close();

            if (PublicValue.currentLoginedUser.mobile_verified)
            {
                pl_BaseInfo_NeedActive.Visible = false;
                lb_BaseInfo_Actived.Visible = true;
            }

            BindUserInfo(PublicValue.currentLoginedUser.ID);
        }

        /// <summary>
        /// Returns true when the text contains any printable ASCII character that is not a letter
        /// or digit. For example, "Acme &amp; Co" matches on '&amp;' and is rejected. "Acme Co"
        /// does not match, because a space lies outside the range 0x21 to 0x7E, and non-ASCII
        /// characters never match either.
        /// </summary>
        private bool IsValidComPanyl(String strIn) {
            // 验证失败的时候，返回true；
            return Regex.IsMatch(strIn, @"((?=[\x21-\x7e]+)[^A-Za-z0-9])"); 
        }

        #region 事件

        /// <summary>
        /// 编辑：点击保存
        /// </summary>
        void bt_baseInfo_Submit_HandleClick(object sender, EventArgs e)
        {
            // A single message box variable is reused by every check, and the first failing check
            // shows its message and stops the save.
            ShoveMessageBox sytazaMessage;
            // 判断各文本框的值是否满足要求
            #region 验证错误判断
            if (string.IsNullOrEmpty(tb_baseInfo_UserName.Text))
            {
                // This check and the email checks test the untrimmed text, while the values sent
                // to the server are trimmed.
                sytazaMessage = new ShoveMessageBox("请填写用户名", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_UserName.Focus();
                return;
            }

            // Without this check a record could be saved with neither button checked.
            if (!rbt_BaseInfo_boy.Checked && !rbt_BaseInfo_girl.Checked)
            {
                sytazaMessage = new ShoveMessageBox("请选择性别", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                return;
            }
            // True means the boy button is checked; this is the same rule BindUserInfo uses when
            // reading sex "1".
            bool Sex = rbt_BaseInfo_boy.Checked;

            if (string.IsNullOrEmpty(tb_baseInfo_Mobile.Text.Trim()))
            {
                sytazaMessage = new ShoveMessageBox("请填写手机号码", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_Mobile.Focus();
                return;
            }
            // The mobile number is trimmed before both the empty check and the format check.
            if (!PublicFunction.IsValidMobileNo(tb_baseInfo_Mobile.Text.Trim()))
            {
                sytazaMessage = new ShoveMessageBox("手机格式错误", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_Mobile.Focus();
                return;
            }

            if (string.IsNullOrEmpty(tb_baseInfo_Email.Text))
            {
                sytazaMessage = new ShoveMessageBox("请填写邮箱", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_Email.Focus();
                return;
            }
            if (!Shove._String.Valid.isEmail(tb_baseInfo_Email.Text))
            {
                sytazaMessage = new ShoveMessageBox("email格式错误", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_Email.Focus();
                return;
            }

            if (string.IsNullOrEmpty(tb_baseInfo_CompanyName.Text))
            {
                sytazaMessage = new ShoveMessageBox("请填写公司名称", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_CompanyName.Focus();
                return;
            }
            // IsValidComPanyl returning true means the name holds an ASCII symbol, so true is the
            // rejection case here.
            if (IsValidComPanyl(tb_baseInfo_CompanyName.Text.Trim()))
            {
                sytazaMessage = new ShoveMessageBox("公司名称包含特殊字符", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_CompanyName.Focus();
                return;
            }
            // The length is counted after trimming, so 51 characters are rejected and 50 pass.
            if (tb_baseInfo_CompanyName.Text.Trim().Length>50) {
                sytazaMessage = new ShoveMessageBox("公司名称长度不能超过50", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_CompanyName.Focus();
                return;
            }
            // Fax and postcode are optional: an empty box passes, and an invalid value clears the
            // box before focus moves to it.
            if (!string.IsNullOrEmpty(tb_baseInfo_faxNum.Text.Trim()) && !PublicFunction.IsfaxNum(tb_baseInfo_faxNum.Text.Trim()))
            {
                sytazaMessage = new ShoveMessageBox("传真格式错误", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_faxNum.Text = string.Empty;
                tb_baseInfo_faxNum.Focus();
                return;
            }
            if (!string.IsNullOrEmpty(tb_baseInfo_postCode.Text.Trim()) && !PublicFunction.IspostCode(tb_baseInfo_postCode.Text.Trim()))
            {
                sytazaMessage = new ShoveMessageBox("邮政编码格式错误", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                tb_baseInfo_postCode.Text = string.Empty;
                tb_baseInfo_postCode.Focus();
                return;
            }

            #endregion

            ///获取文本框的值，并更新数据库
            long userId = Shove._Convert.StrToLong(lb_baseInfo_EIMSID.Text, -1);
            string Name = tb_baseInfo_UserName.Text.Trim();
            string email = tb_baseInfo_Email.Text.Trim();
            string mobile = tb_baseInfo_Mobile.Text.Trim();
            string officeTEl = tb_baseInfo_CooPhone.Text.Trim();
            string address = tb_baseInfo_Address.Text.Trim();
            string faxNum = tb_baseInfo_faxNum.Text.Trim();
            string postCode = tb_baseInfo_postCode.Text.Trim();              
            string company = tb_baseInfo_CompanyName.Text.Trim();

            string strErrorMessage = "";
            // On failure the server's message is shown and nothing local is refreshed, so the
            // shared user and the list keep their old values.
            if(!PublicFunction.Cloud_Save_UserInformation(userId, Name, Sex, email, mobile, officeTEl,
                address, faxNum, postCode,company,out strErrorMessage))
            {
                sytazaMessage = new ShoveMessageBox("更新用户信息失败:" + strErrorMessage, "系统提示!", MessageBoxButtons.OK,
                                                   ShoveMessageBoxIcon.Information);
                sytazaMessage.ShowDialog();
                return;
            }

            sytazaMessage = new ShoveMessageBox("保存成功", "系统提示!", MessageBoxButtons.OK,ShoveMessageBoxIcon.success);
            sytazaMessage.ShowDialog();

            // When the saved user is the logged-in user, the shared user is updated from the box
            // texts and the form is rebound from the server.
            if (userId == PublicValue.currentLoginedUser.ID)
            {
                PublicValue.currentLoginedUser.RefreshUser(tb_baseInfo_UserName.Text, tb_baseInfo_Email.Text,
                                                tb_baseInfo_Mobile.Text, tb_baseInfo_CooPhone.Text,
                                                tb_baseInfo_Address.Text, string.Empty, tb_baseInfo_postCode.Text,tb_baseInfo_CompanyName.Text);
                BindUserInfo(PublicValue.currentLoginedUser.ID);
            }
            else
            {
                //如果是创建用户管理，直接调用。
                try
                {
                    //点击tab创建中心=》用户管理=》创建用户管理
                    this.ParentForm.Close();//返回到创建中心=》用户管理=》管理创建用户
                    // Any exception from closing the host form, such as a null ParentForm, is
                    // swallowed together with this reload, so the list is then not rebound.
                    if (m_uC_myCreate_UserList!=null)
                    {
                        m_uC_myCreate_UserList.BindMyCreateUserList(0);//调用绑定方法                        
                    }
                }
                catch
                {

                }
            }
        }
              
        /// <summary>
        /// Attached only by the second constructor; closing errors are ignored.
        /// </summary>
        void bt_baseInfo_Cancel_HandleClick(object sender, EventArgs e)
        {
            try
            {
                this.ParentForm.Close();//返回到创建中心=》用户管理=》管理创建用户
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forces the two sex buttons into a strict either-or state when one is clicked.
        /// </summary>
        private void rbt_BaseInfo_boy_Click(object sender, EventArgs e)
        {            
            rbt_BaseInfo_boy.Checked = true;
            rbt_BaseInfo_girl.Checked = false;
        }

        private void rbt_BaseInfo_girl_Click(object sender, EventArgs e)
        {
            rbt_BaseInfo_boy.Checked = false;
            rbt_BaseInfo_girl.Checked = true;
        }

        #endregion
    }
}
