/*
 * Holds the signed-in user's profile as public fields, all starting at -1, empty, false or
 * DateTime.MinValue. SetLoginedState overwrites every field and marks the user logged in,
 * RefreshUser changes only the editable contact fields, and SetLogoutState returns every field to
 * its starting value.
 */
using System;

namespace SolteVex
{
    /// <summary>
    /// 当前登录用户（PublicValue.currentLoginedUser）：登录成功时由 SetLoginedState 填入服务器返回的资料，
    /// 修改资料后由 RefreshUser 更新，退出时 SetLogoutState 清空。
    /// </summary>
    public class Users
    {
        public long ID = -1;
        public long soft_owner_id = -1;
        public long soft_user_id = -1;
        public long site_owner_id = -1;
        public string name = "";
        public string reality_name = "";
        public short default_identity = -1;
        public short soft_type = -1;
        public DateTime register_time = DateTime.MinValue;
        public DateTime last_login_time = DateTime.MinValue;
        public string last_login_ip = "";
        public string email = "";
        public bool email_verified = false;
        public string telephone = "";
        public string mobile = "";
        public bool mobile_verified = false;
        public string id_card_number = "";
        public string address = "";
        public string postcode = "";
        public string company_name = "";
        public string ukey = "";
        public bool is_logined = false;

        /// <summary>
        /// 本机系统级数据库（程序目录 Data/Templates/Models.s3db：应用目录 T_Applications 等，与 SQLiteHelper 不带用户编号的调用同一个库）的连接串
        /// </summary>
        public string SystemLevelConnectionString
        {
            get
            {
                // Built from the application base directory: with a base of D:\app\ the result is
                // Data Source=D:\app\Data/Templates/Models.s3db, with the mixed separators
                // produced by the concatenation.
                return "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "Data/Templates/Models.s3db";
            }
        }

        public void SetLoginedState(long id, long soft_owner_id, long soft_user_id, long site_owner_id,
            string name, string reality_name, short default_identity, short soft_type, DateTime register_time, DateTime last_login_time, string last_login_ip,
            string email, bool email_verified, string telephone, string mobile, bool mobile_verified, string id_card_number, string address, string postcode, string company_name, string ukey)
        {
            this.ID = id;
            this.soft_owner_id = soft_owner_id;
            this.soft_user_id = soft_user_id;
            this.site_owner_id = site_owner_id;
            this.name = name;
            this.reality_name = reality_name;
            this.default_identity = default_identity;
            this.soft_type = soft_type;
            this.register_time = register_time;
            this.last_login_time = last_login_time;
            this.last_login_ip = last_login_ip;
            this.email = email;
            this.email_verified = email_verified;
            this.telephone = telephone;
            this.mobile = mobile;
            this.mobile_verified = mobile_verified;
            this.id_card_number = id_card_number;
            this.address = address;
            this.postcode = postcode;
            this.company_name = company_name;
            this.ukey = ukey;
            // Any call, including the blank one from SetLogoutState, leaves is_logined true until
            // the caller resets it.
            this.is_logined = true;
        }

        public void RefreshUser(string name, string email, string mobile, string telephone, string address, string id_card_number, string postcode, string company_name)
        {
            this.name = name;
            this.email = email;
            this.mobile = mobile;
            this.telephone = telephone;
            this.address = address;
            // A null or empty ID card number keeps the stored one; every other field is
            // overwritten, even with an empty string.
            if (!string.IsNullOrEmpty(id_card_number)) this.id_card_number = id_card_number;
            this.postcode = postcode;
            this.company_name = company_name;
        }

        public void SetLogoutState()
        {
            // Reuses SetLoginedState to reset every field to the same values the field
            // initializers use. That call also sets is_logined to true, so the next line must
            // follow it.
            SetLoginedState(-1, -1, -1, -1, "", "", -1, -1, DateTime.MinValue, DateTime.MinValue, "", "", false, "", "", false, "", "", "", "", "");
            this.is_logined = false;
        }
    }
}
