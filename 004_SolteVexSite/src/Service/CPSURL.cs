/*
 * Holds a CPS URL record as a Service subtype: creation time, money amount, status, URL, URL type
 * and user id, all as plain auto-properties. Instances come from three Create overloads that
 * forward to protected constructors taking nothing, an id or a DataRow.
 */
using System;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using System.Data;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;

namespace SolteVex.Site.Service
{
    public class CPSURL : Base.Service
    {
        public DateTime DateTime { get; set; }

        public double Money { get; set; }

        public SitePublicEnum.CPSUrlStatus Status { get; set; }

        public string Url { get; set; }

        public SitePublicEnum.CPSUrlType UrlType { get; set; }

        public long UserId { get; set; }

        #region 构造函数 -- CPSURL(修改暂缓使用)

        /// <summary>
        /// The parameterless constructor chains to the id constructor with -1.
        /// </summary>
        protected CPSURL()
            : this(-1)
        {
        }

        protected CPSURL(long id)
        {
        }

        protected CPSURL(System.Data.DataRow rowInfo)
        {

        }

        #endregion

        #region 静态方法

        public static CPSURL Create()
        {
            return new CPSURL();
        }

        public static CPSURL Create(long id)
        {
            return new CPSURL(id);
        }

        public static CPSURL Create(DataRow rowInfo)
        {
            return new CPSURL(rowInfo);
        }

        #endregion

        public void Update(out string erMsg)
        {
            erMsg = string.Empty;
            ///暂无任何代码
        }
    }
}
