using System;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Cache;
using System.Data;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用来存储客户点击cps链接记录
    /// </summary>
    public class CPSURL : Service
    {
        /// <summary>
        /// 记录创建日期
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public Double Money { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public CPSUrlStatus Status { get; set; }

        /// <summary>
        /// Url
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Url类型
        /// </summary>
        public CPSUrlType UrlType { get; set; }

        /// <summary>
        /// 创建记录的用户Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Constructors are protected, so instances come only from the Create overloads. This one
        /// chains to the id form with -1.
        /// </summary>
        protected CPSURL()
            : this(-1)
        {
        }

        protected CPSURL(long id)
        {

        }

        protected CPSURL(DataRow rowInfo)
        {

        }

        /// <summary>
        /// 创建StoreMark实体
        /// </summary>
        /// <returns></returns>
        public static CPSURL Create()
        {
            // Create() gives the same result as Create(-1).
            return new CPSURL();
        }

        /// <summary>
        /// 创建StoreMark实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CPSURL Create(long id)
        {
            return new CPSURL(id);
        }

        /// <summary>
        /// 创建StoreMark实体
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static CPSURL Create(DataRow rowInfo)
        {
            return new CPSURL(rowInfo);
        }


        public void Update(out string erMsg)
        {
            erMsg = string.Empty;
        }
    }
}
