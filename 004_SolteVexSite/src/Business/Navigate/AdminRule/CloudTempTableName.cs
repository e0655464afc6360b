/*
 * Names the temporary tables that hold cloud-synced data; AppList queries T_TempAppList by that
 * literal name.
 */
namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 云端数据临时表名
    /// </summary>
    public enum CloudTempTableName
    {
        T_TempImpowerUser,
        T_TempSiteUserGroup,
        T_TempAppList,
        T_TempGroupUserList,
        T_TempIndustry,
        T_TempProductType
    }
}
