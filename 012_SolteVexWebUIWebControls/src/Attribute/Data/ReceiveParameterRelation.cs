using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    /// <summary>
    /// 关系类型
    /// </summary>
    public enum ReceiveParameterRelation
    {
        /// <summary>
        /// 全满足
        /// </summary>
        全满足,
        /// <summary>
        /// 一个满足
        /// </summary>
        一个满足,
    }
}
