using System.Collections.Generic;

namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// 数据服务接口: a row of a data table as Service exposes it (its fields through IData, and the
    /// names of the fields changed since it was read).
    /// </summary>
    public interface IService : DataHelper.IData
    {
        /// <summary>
        /// 记录变更字段
        /// </summary>
        List<string> ChangedAttribute { get; }
    }
}
