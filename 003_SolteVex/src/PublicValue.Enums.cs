/*
 * These numbers are stored in systemConfig, and the status values are also sent to the message
 * server, so each number must stay fixed.
 */
namespace SolteVex
{
    public static partial class PublicValue
    {
        /// <summary>
        /// 登录后默认打开的窗体（systemConfig.default_form）
        /// </summary>
        public enum Enum_DefaultForm
        {
            Desk = 0,
            SiteManage = 1,
            DesignManage = 2
        }

        /// <summary>
        /// 登录状态（systemConfig.login_status，也发给消息服务器）
        /// </summary>
        public enum Enum_UserStatus
        {
            Online = 1,
            Hide = 2,
            Away = 3
        }
    }
}
