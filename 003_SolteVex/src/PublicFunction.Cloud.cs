/*
 * Thin static wrappers: each opens a CloudBusinessLogic over the shared PublicValue.messageLogics,
 * forwards one call and disposes the logic object when its using block ends. The paged list calls
 * take currentPage by ref and return row and page counts through out parameters, and every call
 * reports failure text in erMsg. No wrapper keeps state between calls, so they can be made in any
 * order.
 */
using System.Data;
using SolteVex.Business;

namespace SolteVex
{
    /// <summary>
    /// 云端用户资料与用户列表、网站的删除与版本（经消息服务器，由 SolteVex.Business.CloudBusinessLogic 完成）
    /// </summary>
    partial class PublicFunction
    {
        public static DataTable Cloud_Get_User_MyFamilyUserList(long siteId, long userId, string condition, int pageSize, ref int currentPage,
            out long rowCount, out int pageCount, out string erMsg)
        {
            using (CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics))
            {
                // currentPage is passed through by ref, so any change the business layer makes to
                // it reaches the caller along with rowCount and pageCount.
                return logic.Cloud_Get_User_MyFamilyUserList(siteId, userId, condition, pageSize, ref currentPage, out rowCount, out pageCount, out erMsg);
            }
        }

        public static DataTable Cloud_Get_User_MyCreateUserList(long siteId, long userId, string condition, int pageSize, ref int currentPage,
            out long rowCount, out int pageCount, out string erMsg)
        {
            using (CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics))
            {
                return logic.Cloud_Get_User_MyCreateUserList(siteId, userId, condition, pageSize, ref currentPage, out rowCount, out pageCount, out erMsg);
            }
        }

        public static DataRow Cloud_Get_User_UserInformation(long userId, out string erMsg)
        {
            using (CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics))
            {
                return logic.Cloud_Get_User_UserInformation(userId, out erMsg);
            }
        }

        public static bool Cloud_Save_UserInformation(long userId, string userName, bool userSex, string userEmail, string mobile,
            string officePhone, string address, string faxNumber, string postCode, string company_name, out string erMsg)
        {
            using (CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics))
            {
                // Every profile field is forwarded as given; the result and erMsg come straight
                // from the business call.
                return logic.Cloud_Save_UserInformation(userId, userName, userSex, userEmail, mobile, officePhone, address, faxNumber, postCode, company_name, out erMsg);
            }
        }

        /// <summary>
        /// 在云服务器上删除网站；失败时 erMsg 为原因
        /// </summary>
        public static bool Cloud_Delete_DeleteSite(long siteId, long userId, out string erMsg)
        {
            using (CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics))
            {
                return logic.Cloud_Delete_DeleteSite(siteId, userId, out erMsg);
            }
        }

        /// <summary>
        /// 云网站（SELDATRO）的版本：一行，site 为网站版本，server 为服务器版本
        /// </summary>
        public static DataTable DB_Get_TorneniaVersion(long siteId, out string erMsg)
        {
            using (CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics))
            {
                // The public name differs from the business method it forwards to,
                // Cloud_Get_TorneniaVersion.
                return logic.Cloud_Get_TorneniaVersion(siteId, out erMsg);
            }
        }
    }
}
