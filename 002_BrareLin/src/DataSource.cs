using System;
using System.Data;

namespace BrareLin
{
    /// <summary>
    /// Lookup tables shared by all handlers. Empty until filled; a handler then asks the web
    /// service for the table itself.
    /// </summary>
    public class DataSource
    {
        /// <summary>
        /// 发布页网址
        /// </summary>
        public static DataTable dt_release = null;
        /// <summary>
        /// 合作平台
        /// </summary>
        public static DataTable dt_cooperation_platform = null;
        public static DataTable dt_WordPrefix = null;
        public static DataTable dt_WordSuffix = null;
        public static DataTable dt_WordTitle = null;
        /// <summary>
        /// 省份
        /// </summary>
        public static DataTable dt_Provinces = null;
        /// <summary>
        /// 城市
        /// </summary>
        public static DataTable dt_Citys = null;
    }
}
