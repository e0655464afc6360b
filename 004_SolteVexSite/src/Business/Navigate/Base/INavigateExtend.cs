namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 栏目扩展接口
    /// </summary>
    public interface INavigateExtend : IDataExtend
    {
    }
}
