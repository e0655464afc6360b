/*
 * Reads partner link rows from the VF8_CPSUrl view and splits them by UrlType: type 1 rows are the
 * ordinary links and type 2 rows are the red-packet links. Both queries use the factory and
 * transaction flag fixed at construction. Each opens a connection through FactoryTranscation and
 * closes it on both the success and the failure path. The third close argument is true only when
 * the query threw.
 */
using System;
using System.Data;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// CPS类
        /// </summary>
        public partial class CPS : SiteBackGroundLogic.CPS
        {
            /// <summary>
            /// Factory handed in by the caller and also passed to the base class; it is null when
            /// the parameterless constructor is used.
            /// </summary>
            Shove.DatabaseFactory.Factory _factory;
            bool _isOpenTransaction = false;

            /// <summary>
            /// CPS类初始化
            /// </summary>
            public CPS(){}

            /// <summary>
            /// CPS类初始化，非事务性类型
            /// </summary>
            /// <param name="factory"></param>
            public CPS(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
                : base(factory, isOpenTransaction)
            {
                // A transaction is kept only when a factory was supplied, so a null factory always
                // forces the non-transactional mode.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }
            /// <summary>
            /// 得到所有联盟协议的链接列表
            /// </summary>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetUrlByCondition(string condition,out string erMsg)
            {
                erMsg = string.Empty;
                // Appends the type filter, so a caller condition such as "Id>5" becomes "Id>5 and
                // UrlType=1", while a null or empty condition becomes just " UrlType=1".
                condition += string.IsNullOrEmpty(condition) ? " UrlType=1" : " and UrlType=1";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnValue = null;
                try
                {
                    returnValue = factory.Open("VF8_CPSUrl", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    // On failure the connection is closed with true in the third argument, the
                    // full exception text is returned through erMsg and logged, and null is
                    // returned.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return returnValue;
            }
            /// <summary>
            /// 得到所有联盟协议的抢红包链接列表
            /// </summary>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetRedPacketUrlByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                // Same filter building as the ordinary link list, but restricted to UrlType=2 so
                // only red-packet links come back.
                condition += string.IsNullOrEmpty(condition) ? " UrlType=2" : " and UrlType=2";
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnValue = null;
                try
                {
                    returnValue = factory.Open("VF8_CPSUrl", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return returnValue;
            }
        }
    }
}
