namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 接口：站点管理员类
    /// </summary>
    public interface IAdminUser
    {
        /// <summary>
        /// 是否为创建者
        /// </summary>
        bool IsOwer { get; }

        /// <summary>
        /// 是否拥有栏目管理权限
        /// </summary>
        /// <param name="navigateID"></param>
        /// <returns></returns>
        bool HasNavigateRule(long navigateID);

        /// <summary>
        /// Checks whether the admin holds the system permission with this ID.
        /// </summary>
        bool HasSystemRule(long ruleID);

        /// <summary>
        /// 是否拥有指定栏目中指定对象的管理权限
        /// </summary>
        /// <param name="navigateID"></param>
        /// <param name="typeID"></param>
        /// <returns></returns>
        bool HasNavigateRule(long navigateID, long typeID);
    }
}
