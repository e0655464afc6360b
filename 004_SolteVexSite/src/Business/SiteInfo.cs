using System;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站公共信息结构体
    /// </summary>
    public partial class SitePublicStruct
    {
        /// <summary>
        /// 网站部分基本信息结构体
        /// </summary>
        public struct SiteInfo
        {
            /// <summary>
            /// 行业
            /// </summary>
            public int Industry;
            /// <summary>
            /// 网站所有者ID
            /// </summary>
            public int OwnerId;
            /// <summary>
            /// 网站名称
            /// </summary>
            public string SiteName;
            /// <summary>
            /// IPC 备案号
            /// </summary>
            public string IPC;
            /// <summary>
            /// 域名
            /// </summary>
            public string Domain;
            /// <summary>
            /// 公司全称
            /// </summary>
            public string Company;
            /// <summary>
            /// 公司简称
            /// </summary>
            public string CompanyShortName;
            /// <summary>
            /// 所在省ID
            /// </summary>
            public int ProvinceId;
            /// <summary>
            /// 所在市ID
            /// </summary>
            public int CityId;
            /// <summary>
            /// 所在区ID
            /// </summary>
            public int AreaId;
            /// <summary>
            /// 电话
            /// </summary>
            public string Telephone;
            /// <summary>
            /// 传真
            /// </summary>
            public string Fax;
            /// <summary>
            /// 邮编
            /// </summary>
            public string PostCode;
            /// <summary>
            /// 地址
            /// </summary>
            public string Address;
            /// <summary>
            /// 设计来源 1: 新创建, 2: 来源于模板, 3: 其他来源
            /// </summary>
            public int DesignFrom;
            /// <summary>
            /// 开放日期
            /// </summary>
            public DateTime OpenTime;
            /// <summary>
            /// 到期日期
            /// </summary>
            public DateTime ExpireTime;
            /// <summary>
            /// 手机装机数
            /// </summary>
            public int AppInstallCount;
            /// <summary>
            /// 商城PC端已经测试并预览站点
            /// </summary>
            public bool IsBuyPreview;
            /// <summary>
            /// 商城生成页面统一验证口令
            /// </summary>
            public string CountPassword;
            /// <summary>
            /// 手机端访问域名
            /// </summary>
            public string MobileDomain;
            /// <summary>
            /// 是否在EBUY上注册了站点(-1:失败 0:否 1:是)
            /// </summary>
            public int IsEBusiness;
            /// <summary>
            /// 手机商城是否运行中
            /// </summary>
            public bool MobileSiteRuning;
            /// <summary>
            /// PC商城是否运行中
            /// </summary>
            public bool PCSiteRuning;
        }
    }
}
