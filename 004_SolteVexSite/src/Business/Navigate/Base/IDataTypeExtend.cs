namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据类型扩展接口
    /// </summary>
    public interface IDataTypeExtend : IDataExtend
    {
    }
}
