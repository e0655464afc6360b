namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据内容扩展接口
    /// </summary>
    public interface IDataContentExtend : IDataExtend
    {
        /// <summary>
        /// 栏目类型
        /// </summary>
        long TypeId { get; set; }

        /// <summary>
        /// 栏目类型对象
        /// </summary>
        IDataType Type { get; }
    }
}
